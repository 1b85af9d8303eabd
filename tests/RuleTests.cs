// The rules and branches that the jobs rest on.
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// xUnit checks of gameplay rules, driven through the static JobTests helpers: a test builds or
/// starts the level, feeds key presses, collisions or elapsed time through Host, then asserts on
/// physics, camera height, logged text or the current scene.
/// </summary>
public class RuleTests {
    [Fact]
    public void NoJumpBeforeTheFirstGroundContact() {
        Play();
        Host.Press(KeyCode.Space);
        Host.Step();
        // Zero vertical velocity after one step means the Space press did nothing before any
        // ground contact.
        Assert.Equal(0f, GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void OnlyThePlayerBreaksABranchAndOnlyGroundRemovesAnAcorn() {
        var level = Play();
        Host.Collide(level.branch, level.hazard);
        Host.Collide(level.acorn, level.player);
        Host.Run(1f);
        // Gravity scale still zero shows the hazard hit left the branch in place.
        Assert.Equal(0f, level.branch.GetComponent<Rigidbody2D>().gravityScale);
        Assert.NotNull(GameObject.Find("Falling Acorn"));
    }

    [Fact]
    public void CameraNeverGoesBelowMinimumY() {
        var level = Play();
        level.player.transform.position = new Vector3(0f, -50f, 0f);
        Host.Run(5f);
        // The camera must end between 0 and 0.01 in y, despite the player sitting at -50.
        Assert.InRange(level.camera.transform.position.y, 0f, 0.01f);
    }

    [Fact]
    public void GirlfriendIgnoresKeyTwoFirstAndKeysOutOfRange() {
        var level = Play();
        Host.Enter(level.girlfriend, level.player);
        string log = Logged(() => {
            Host.Press(KeyCode.Alpha2);
            Host.Step();
            Host.Exit(level.girlfriend, level.player);
            // Key 1 comes only after leaving the trigger, so neither press may confirm.
            Host.Press(KeyCode.Alpha1);
            Host.Step();
        });
        Assert.DoesNotContain("Confirmed", log);
    }

    [Fact]
    public void AutoloadOfZeroOnlyLogs() {
        Level.Build();
        string log = Logged(() => Host.Run(5f));
        Assert.Contains("Level auto load disabled", log);
        // The scene name is unchanged after five seconds, so no other scene was loaded.
        Assert.Equal("02a Forest", Scene);
    }
}
