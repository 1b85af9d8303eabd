// Does the engine's part for one level: builds its objects in code with the values its scene would set.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level.Build resets the host to the scene "02a Forest" and then builds every object the level
/// needs in code. It wires each behaviour to the objects and components it refers to, and returns a
/// Level whose fields let callers reach each object directly. Make creates a plain tagged box
/// collider at a given centre. Place does the tagging, positioning and sizing for a collider that
/// already exists, which lets the player use a capsule instead. The four note prefabs come from
/// Host.Prefab, so they stay out of the live objects.
/// </summary>
public class Level {
    /// <summary>
    /// A scene's index here is its build index, so "02a Forest" is 1 and the next level after it is
    /// "02b Forest Night" at 2.
    /// </summary>
    public static readonly string[] BuildOrder = { "01a Start Menu", "02a Forest", "02b Forest Night", "03b Lose Screen" };

    public GameObject levelManager, player, container, camera, healthDisplay, controller, endCage;
    public GameObject ground, hazard, branch, acorn, squirrel, girlfriend;
    /// <summary>
    /// Each array has one slot per note, and the same index i refers to note i + 1 in pickups,
    /// songs and icons.
    /// </summary>
    public GameObject[] pickups = new GameObject[4], songs = new GameObject[4];
    public CanvasGroup[] icons = new CanvasGroup[4];

    // A fresh world holding the level "02a Forest"; nothing runs until the first Host.Step.
    public static Level Build() {
        // This call must run before any object is created: it clears the host's object list, so
        // anything made earlier would no longer be live.
        Host.Begin(BuildOrder, "02a Forest");
        var level = new Level();
        level.levelManager = new GameObject("LevelManager");
        // The tests that keep 0 see no automatic scene change;
        // LevelManagerAutoloadsAndServesTheMenuButtons sets 2 to get one.
        level.levelManager.AddComponent<LevelManager>().autoloadNextLevelAfter = 0f;

        // The 1 by 2 box centred at (0, 1) has its bottom at y 0, which is the top of the ground
        // (centre -0.5, height 1).
        level.player = Place(new GameObject("Player").AddComponent<CapsuleCollider2D>(), "Player", 0f, 1f, 1f, 2f);
        level.player.AddComponent<Rigidbody2D>();
        level.player.AddComponent<Animator>();
        var player = level.player.AddComponent<Player>();
        player.runningSpeed = 5f;
        player.jumpingHeight = 8f;
        player.health = 3;
        // The tests read this child's localScale.x for facing: 1 after moving right, -1 after
        // moving left, and unchanged at rest.
        level.container = new GameObject("Player Sprite");
        level.container.transform.parent = level.player.transform;
        player.container = level.container;
        // The jump sound has to be the first AudioSource added, because GetComponent<AudioSource>
        // in Program and the tests returns the first match.
        player.jumpSound = level.player.AddComponent<AudioSource>();
        player.songOne = level.player.AddComponent<AudioSource>();
        player.songTwo = level.player.AddComponent<AudioSource>();
        player.songThree = level.player.AddComponent<AudioSource>();
        player.songFour = level.player.AddComponent<AudioSource>();
        for (int i = 0; i < 4; i++) {
            // As prefabs these notes are not live, so FindGameObjectWithTag("PlayerNote") finds
            // only notes that have actually been sung.
            var song = level.songs[i] = Host.Prefab("Song Note " + (i + 1));
            song.tag = "PlayerNote";
            song.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
            song.AddComponent<Rigidbody2D>().gravityScale = 0f;
            song.AddComponent<SongNote>().speed = 10f;
            level.icons[i] = new GameObject("Note Icon " + (i + 1)).AddComponent<CanvasGroup>();
            // The icons start dim; the pickup test expects each icon at alpha 1 once its note is
            // collected.
            level.icons[i].alpha = 0.3f;
        }
        player.songOnePrefab = level.songs[0];
        player.songTwoPrefab = level.songs[1];
        player.songThreePrefab = level.songs[2];
        player.songFourPrefab = level.songs[3];
        player.canvasNoteOne = level.icons[0];
        player.canvasNoteTwo = level.icons[1];
        player.canvasNoteThree = level.icons[2];
        player.canvasNoteFour = level.icons[3];

        level.camera = new GameObject("Main Camera");
        // With the player at y 1 and an offset of 1, the camera starts at the height y 2 that the
        // camera test expects it to keep.
        level.camera.transform.position = new Vector3(0f, 2f, -10f);
        var camera = level.camera.AddComponent<GameCamera>();
        camera.player = player;
        camera.offset = new Vector3(0f, 1f, 0f);
        camera.minimumY = 0f;
        camera.smoothness = 5f;

        level.healthDisplay = new GameObject("Health Display");
        level.healthDisplay.AddComponent<Text>();
        level.healthDisplay.AddComponent<HealthDisplay>();

        // Spans x -10 to 50 with its top at y 0, which covers every object up to the girlfriend at
        // x 44.
        level.ground = Make("Ground", "Ground", 20f, -0.5f, 60f, 1f);
        level.hazard = Make("Thorns", "Hazard", 6f, 0.25f, 1f, 0.5f);
        string[] noteTags = { "NoteOneBool", "NoteTwoBool", "NoteThreeBool", "NoteFourBool" };
        // The pickups sit at x 10, 14, 18 and 22, all at y 2.
        for (int i = 0; i < 4; i++) level.pickups[i] = Make("Note Pickup " + (i + 1), noteTags[i], 10f + 4f * i, 2f, 0.5f, 0.5f);
        level.endCage = Make("End Cage", "Untagged", 40f, 1f, 3f, 3f);
        level.controller = new GameObject("Game Scene Controller");
        var controller = level.controller.AddComponent<GameSceneController>();
        controller.messageText = level.controller.AddComponent<Text>();
        controller.player = player;
        controller.endCage = level.endCage;

        // Tagged Ground so it counts as floor, and held at (14, 3) by zero gravity; respawnTimer 2
        // is the wait after which the tests expect it back there.
        level.branch = Make("Broken Branch", "Ground", 14f, 3f, 2f, 0.5f);
        level.branch.AddComponent<Rigidbody2D>().gravityScale = 0f;
        level.branch.AddComponent<BrokenBranch>().respawnTimer = 2f;
        // Hangs at (24, 6); the acorn test expects its gravityScale to go from 0 to 3 once the
        // player stands at x 23.5.
        level.acorn = Make("Falling Acorn", "Hazard", 24f, 6f, 0.5f, 0.5f);
        level.acorn.AddComponent<Rigidbody2D>();
        var acorn = level.acorn.AddComponent<FallingAcorn>();
        acorn.horizontalDistance = 1f;
        acorn.verticalDistance = 6f;
        level.squirrel = Make("Squirrel", "Enemy", 30f, 0.5f, 1f, 1f);
        level.squirrel.AddComponent<Rigidbody2D>();
        var squirrel = level.squirrel.AddComponent<SimpleSquirrel>();
        squirrel.walkingSpeed = 2f;
        squirrel.walkingDuration = 4f;
        squirrel.health = 2f;
        // This sprite object is not parented to the squirrel; the tests only read its
        // localScale.x.
        squirrel.container = new GameObject("Squirrel Sprite");
        level.girlfriend = Make("Girlfriend", "Girlfriend", 44f, 1f, 1f, 2f);
        level.girlfriend.AddComponent<Animator>();
        level.girlfriend.AddComponent<Girlfriend>();
        return level;
    }

    /// <summary>
    /// Besides the level itself, tests use this to add extra objects such as "Tutorial End".
    /// </summary>
    public static GameObject Make(string name, string tag, float x, float y, float width, float height) {
        return Place(new GameObject(name).AddComponent<Collider2D>(), tag, x, y, width, height);
    }

    /// <summary>
    /// size is the box's width and height centred on the position, and z is always 0; the object is
    /// returned so calls can be chained.
    /// </summary>
    static GameObject Place(Collider2D collider, string tag, float x, float y, float width, float height) {
        collider.gameObject.tag = tag;
        collider.transform.position = new Vector3(x, y, 0f);
        collider.size = new Vector2(width, height);
        return collider.gameObject;
    }
}
