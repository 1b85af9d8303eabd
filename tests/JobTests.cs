// One test a job of ../shared/JOBS.md, played through the example's level and the stand-in's frame loop.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test calls Level.Build, which resets the host's static world. Because that state is
/// shared, the assembly attribute turns off parallel test runs.
/// </summary>
public class JobTests {
    // The level after its first frame, when every Start has run.
    internal static Level Play() {
        var level = Level.Build();
        // A single 0.02 frame, so every Start runs before the test drives any input.
        Host.Step();
        return level;
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter while act runs, which captures Debug.Log output;
    /// finally restores the old writer even if act throws.
    /// </summary>
    internal static string Logged(Action act) {
        var was = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { act(); } finally { Console.SetOut(was); }
        return log.ToString();
    }

    /// <summary>
    /// Scene loads change the active index at once, so this can be checked right after a load call
    /// without stepping.
    /// </summary>
    internal static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void RunAndFace() {
        var level = Play();
        var body = level.player.GetComponent<Rigidbody2D>();
        var sprite = level.container.transform;
        // The upward 3 has to survive the step: walking sets only the horizontal speed to 5 and
        // leaves the vertical speed alone.
        body.velocity = new Vector2(0f, 3f);
        Host.SetAxis("Horizontal", 1f);
        Host.Step();
        Assert.Equal((5f, 3f, 1f), (body.velocity.x, body.velocity.y, sprite.localScale.x));
        Assert.True(level.player.GetComponent<Animator>().GetBool("isWalking"));
        Host.SetAxis("Horizontal", -1f);
        Host.Step();
        Assert.Equal(-1f, sprite.localScale.x);
        body.velocity = new Vector2(0f, 0f);
        Host.SetAxis("Horizontal", 0f);
        // With no input the speed is 0, but the sprite keeps facing left (-1).
        Host.Step();
        Assert.Equal(-1f, sprite.localScale.x);
        Assert.False(level.player.GetComponent<Animator>().GetBool("isWalking"));
    }

    [Fact]
    public void JumpFromTheGroundTwiceButNotThrice() {
        var level = Play();
        var body = level.player.GetComponent<Rigidbody2D>();
        // One ground contact, then Space jumps to 8. The loop presses Z and then Space in the air
        // with upward speed 1: Z gives a second jump to 8, while Space leaves the speed at 1.
        Host.Collide(level.player, level.ground);
        Host.Press(KeyCode.Space);
        Host.Step();
        Assert.Equal(8f, body.velocity.y);
        Assert.True(level.player.GetComponent<AudioSource>().isPlaying);
        Assert.False(level.player.GetComponent<Animator>().GetBool("isJumping"));
        level.player.transform.position = new Vector3(0f, 3f, 0f);
        foreach (var (key, speed) in new[] { (KeyCode.Z, 8f), (KeyCode.Space, 1f) }) {
            body.velocity = new Vector2(0f, 1f);
            Host.Press(key);
            Host.Step();
            Assert.Equal(speed, body.velocity.y);
        }
        Assert.True(level.player.GetComponent<Animator>().GetBool("isJumping"));
    }

    [Fact]
    public void SingANote() {
        var level = Play();
        var player = level.player.GetComponent<Player>();
        // Facing left, so the note's speed is the prefab speed of 10 negated.
        Host.SetAxis("Horizontal", -1f);
        Host.Press(KeyCode.X);
        Host.Run(0.04f);
        var note = GameObject.FindGameObjectWithTag("PlayerNote");
        Assert.Equal(-10f, note.GetComponent<Rigidbody2D>().velocity.x, 3);
        var sounds = new[] { player.songOne, player.songTwo, player.songThree, player.songFour };
        // Only the song that was sung should be playing, and its index has to match the prefab the
        // note was cloned from.
        Assert.Equal(Array.FindIndex(level.songs, s => note.name == s.name + "(Clone)"), Array.FindIndex(sounds, s => s.isPlaying));
        // 150 more frames; by then the sung note has removed itself.
        Host.Run(3f);
        Assert.Null(GameObject.FindGameObjectWithTag("PlayerNote"));
    }

    [Fact]
    public void CollectTheFourNotesOpensTheGoalOnce() {
        var level = Play();
        int opened = 0;
        level.player.GetComponent<Player>().OpenGoal += () => opened++;
        // All four contacts arrive before any frame runs; the five frames that follow must still
        // raise OpenGoal exactly once.
        foreach (var pickup in level.pickups) Host.Enter(level.player, pickup);
        Host.Run(0.1f);
        Assert.All(level.icons, icon => Assert.Equal(1f, icon.alpha));
        Assert.All(level.pickups, pickup => Assert.Null(GameObject.Find(pickup.name)));
        Assert.True(level.player.GetComponent<Animator>().GetBool("addGlasses"));
        Assert.Null(GameObject.Find("End Cage"));
        Assert.Equal(1, opened);
    }

    [Fact]
    public void HazardsCostHealthUntilTheLoseScreen() {
        var level = Play();
        // The first hit takes health from 3 to 2. Three more contacts before the next frame push
        // it to the point of loss, which loads the lose screen.
        Host.Collide(level.player, level.hazard);
        Host.Step();
        Assert.Equal("Health: 2", level.healthDisplay.GetComponent<Text>().text);
        Host.Collide(level.player, level.hazard);
        Host.Collide(level.player, level.hazard);
        Host.Collide(level.player, level.hazard);
        Host.Step();
        Assert.Equal("03b Lose Screen", Scene);
    }

    [Fact]
    public void GirlfriendWinsAndTheNextSceneLoadsThreeSecondsLater() {
        var level = Play();
        Host.Enter(level.player, level.girlfriend);
        Host.SetAxis("Horizontal", 1f);
        Host.Step();
        Assert.Equal("You Win!", level.controller.GetComponent<Text>().text);
        Assert.Equal(0f, level.player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(level.player.GetComponent<Animator>().GetBool("victory"));
        // Counting the first step, 2.92 seconds have passed here and the scene is unchanged; after
        // 0.1 more (3.02 seconds) the next scene is active.
        Host.Run(2.9f);
        Assert.Equal("02a Forest", Scene);
        Host.Run(0.1f);
        Assert.Equal("02b Forest Night", Scene);
    }

    [Fact]
    public void TutorialEndGoesBackToTheStartMenu() {
        var level = Play();
        // Make adds this object live in the middle of the test; only its tag and the contact
        // matter here.
        Host.Enter(level.player, Level.Make("Tutorial End", "TutorialEnd", 5f, 1f, 1f, 2f));
        Host.Step();
        Assert.Equal("Good job! Now go play the real game!", level.controller.GetComponent<Text>().text);
        Host.Run(3f);
        Assert.Equal("01a Start Menu", Scene);
    }

    [Fact]
    public void GirlfriendStepsTheKeySequence() {
        var level = Play();
        // Contact messages go to both objects, so the argument order doesn't matter; victory is
        // set during the message itself, before any step.
        Host.Enter(level.girlfriend, level.player);
        Assert.True(level.girlfriend.GetComponent<Animator>().GetBool("victory"));
        string log = Logged(() => {
            foreach (var key in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha3 }) {
                Host.Press(key);
                Host.Step();
            }
        });
        // Newlines are replaced with | so the three logged lines can be compared as one string.
        Assert.Equal("Note One Confirmed|Note Two Confirmed|Progress Reset|", log.Replace(Environment.NewLine, "|"));
    }

    [Fact]
    public void CameraClosesPartOfTheGapEachFixedStep() {
        var level = Play();
        // The camera starts at x 0, so the gap is 10; after one frame it is at x 1, while its y
        // and z stay the same.
        level.player.transform.position = new Vector3(10f, 1f, 0f);
        Host.Step();
        Assert.Equal(1f, level.camera.transform.position.x, 4);
        Assert.Equal((2f, -10f), (level.camera.transform.position.y, level.camera.transform.position.z));
    }

    [Fact]
    public void BrokenBranchFallsThenComesBack() {
        var level = Play();
        var body = level.branch.GetComponent<Rigidbody2D>();
        Host.Collide(level.branch, level.player);
        // 23 frames leave gravity off; 2 more frames (0.5 seconds in all) turn it on. After the
        // manual fall, 2 seconds bring the branch back to (14, 3) with gravity 0 and no speed.
        Host.Run(0.46f);
        Assert.Equal(0f, body.gravityScale);
        Host.Run(0.04f);
        Assert.Equal(1f, body.gravityScale);
        level.branch.transform.position = new Vector3(14f, -2f, 0f);
        body.velocity = new Vector2(0f, -6f);
        Host.Run(2f);
        Assert.Equal((14f, 3f, 0f, 0f), (level.branch.transform.position.x, level.branch.transform.position.y, body.gravityScale, body.velocity.y));
    }

    [Fact]
    public void AcornFallsNearThePlayerAndGoesOnTheGround() {
        var level = Play();
        var body = level.acorn.GetComponent<Rigidbody2D>();
        Assert.Equal(0f, body.gravityScale);
        // Half a unit left of the acorn's x of 24, close enough for it to drop at gravity 3.
        level.player.transform.position = new Vector3(23.5f, 1f, 0f);
        Host.Step();
        Assert.Equal(3f, body.gravityScale);
        Host.Collide(level.acorn, level.ground);
        Host.Step();
        Assert.Null(GameObject.Find("Falling Acorn"));
    }

    [Fact]
    public void SquirrelWalksBothWaysAndDiesOfNotes() {
        var level = Play();
        var body = level.squirrel.GetComponent<Rigidbody2D>();
        var squirrel = level.squirrel.GetComponent<SimpleSquirrel>();
        var sprite = squirrel.container.transform;
        squirrel.health = 1.5f;
        // Run(0) steps nothing, so the first check sees the state after Play's frame. 2.02 seconds
        // is 101 frames and the next 2 seconds is 100, with the speed turning to -2 and back to 2.
        // The expected scale is -speed / 2, so a speed of 2 gives a scale of -1.
        foreach (var (seconds, speed) in new[] { (0f, 2f), (2.02f, -2f), (2f, 2f) }) {
            Host.Run(seconds);
            Assert.Equal((speed, -speed / 2), (body.velocity.x, sprite.localScale.x));
        }
        for (int hits = 1; hits <= 2; hits++) {
            // The press is read on the next step, which sings a note; Enter then delivers it to
            // the squirrel, and the second step applies the removal.
            Host.Press(KeyCode.X);
            Host.Step();
            Host.Enter(level.squirrel, GameObject.FindGameObjectWithTag("PlayerNote"));
            Host.Step();
            Assert.Null(GameObject.FindGameObjectWithTag("PlayerNote"));
        }
        Assert.Null(GameObject.Find("Squirrel"));
    }

    [Fact]
    public void LevelManagerAutoloadsAndServesTheMenuButtons() {
        // No Play step here, so the 2 second autoload timer is counted from the first frame: 95
        // frames still show "02a Forest", and 105 frames show "02b Forest Night".
        var manager = Level.Build().levelManager.GetComponent<LevelManager>();
        manager.autoloadNextLevelAfter = 2f;
        Host.Run(1.9f);
        Assert.Equal("02a Forest", Scene);
        Host.Run(0.2f);
        Assert.Equal("02b Forest Night", Scene);
        manager.LoadLevel("01a Start Menu");
        Assert.Equal("01a Start Menu", Scene);
        manager.LoseGameLoadLevel("03b Lose Screen");
        Assert.Equal("03b Lose Screen", Scene);
        manager.LoadLevel("02a Forest");
        // Loading "02a Forest" (index 1) and then the next level gives index 2; reloading keeps
        // that scene and must put timeScale back to 1.
        manager.LoadNextLevel();
        Time.timeScale = 0f;
        manager.ReloadLevel();
        Assert.Equal(("02b Forest Night", 1f), (Scene, Time.timeScale));
        manager.QuitRequest();
        Assert.True(Application.quitRequested);
    }
}
