// The start: plays the level that Level.Build makes through the stand-in's frame loop with scripted input,
// delivering each contact where the player would meet that object, and prints what the scripts computed.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main builds the level and steps one frame so every Start has run, then exercises one feature
/// after another: walking, jumping, singing at the squirrel, the branch, the acorn, a hazard, the
/// pickups, the girlfriend and her key sequence. Each feature's printout follows the frames that
/// produce it. State carries over from one part to the next, so positions and velocities are reset
/// by hand wherever the next check needs them. The final wait lets the win's scene change happen
/// and shows that loading it removed the live objects.
/// </summary>
public static class Program {
    public static void Main() {
        var level = Level.Build();
        var body = level.player.GetComponent<Rigidbody2D>();
        var animator = level.player.GetComponent<Animator>();
        Host.Step();

        // The last value, 0, shows that facing keeps its last sign (-1) when the player stops.
        foreach (float axis in new[] { 1f, -1f, 0f }) {
            Host.SetAxis("Horizontal", axis);
            Host.Step();
            Console.WriteLine($"Horizontal {axis}: speed {body.velocity.x}, facing scale {level.container.transform.localScale.x}, isWalking {animator.GetBool("isWalking")}");
        }

        // One ground contact comes before the presses: Space jumps to 8, Z gives a second jump,
        // and the final Space prints 1 because no third jump happens.
        Host.Collide(level.player, level.ground);
        foreach (var key in new[] { KeyCode.Space, KeyCode.Z, KeyCode.Space }) {
            Host.Press(key);
            Host.Step();
            Console.WriteLine($"Jump key {key}: vertical speed {body.velocity.y}, jump sound {level.player.GetComponent<AudioSource>().isPlaying}, isJumping {animator.GetBool("isJumping")}");
            // Putting the player back in the air moving up at 1 each time means a printed speed of
            // 1 shows the key changed nothing.
            level.player.transform.position = new Vector3(0f, 3f, 0f);
            body.velocity = new Vector2(0f, 1f);
        }
        level.player.transform.position = new Vector3(0f, 1f, 0f);

        Host.Press(KeyCode.X);
        // Two frames of 0.02; the note is then the only live object tagged PlayerNote.
        Host.Run(0.04f);
        var note = GameObject.FindGameObjectWithTag("PlayerNote");
        Console.WriteLine($"Sang {note.name}: flies at {note.GetComponent<Rigidbody2D>().velocity.x}");
        // The contact is delivered to both the squirrel's and the note's behaviours, and the
        // following step applies any removal.
        Host.Enter(level.squirrel, note);
        Host.Step();
        Console.WriteLine($"It hit the squirrel: its health {level.squirrel.GetComponent<SimpleSquirrel>().health}, the note gone {GameObject.FindGameObjectWithTag("PlayerNote") == null}");

        var branch = level.branch.GetComponent<Rigidbody2D>();
        // The player's bottom, 4.25 - 1 = 3.25, rests on the branch's top, 3 + 0.5 / 2.
        level.player.transform.position = new Vector3(14f, 4.25f, 0f);
        Host.Collide(level.player, level.branch);
        // 25 frames; the branch test shows its gravity turning on between 0.46 and 0.5 seconds
        // after contact.
        Host.Run(0.5f);
        Console.WriteLine($"Branch under the player: gravityScale {branch.gravityScale}");
        // Nothing moves bodies here, so the fall is set by hand: placed below with a downward
        // speed, the branch should be back at (14, 3) and still after 2 seconds.
        level.branch.transform.position = new Vector3(14f, -2f, 0f);
        branch.velocity = new Vector2(0f, -6f);
        Host.Run(2f);
        var at = level.branch.transform.position;
        Console.WriteLine($"Branch back at ({at.x}, {at.y}), gravityScale {branch.gravityScale}, vertical speed {branch.velocity.y}");

        var acorn = level.acorn.GetComponent<Rigidbody2D>();
        Console.Write($"Acorn held: gravityScale {acorn.gravityScale}; ");
        // Directly under the acorn, so the step should release it before the ground contact
        // removes it.
        level.player.transform.position = new Vector3(24f, 1f, 0f);
        Host.Step();
        Host.Collide(level.acorn, level.ground);
        Host.Step();
        Console.WriteLine($"the player below: gravityScale {acorn.gravityScale}; gone on the ground {GameObject.Find("Falling Acorn") == null}");

        // Starting health is 3, so this prints "Health: 2".
        Host.Collide(level.player, level.hazard);
        Host.Step();
        Console.WriteLine(level.healthDisplay.GetComponent<Text>().text);

        for (int i = 0; i < 4; i++) {
            Host.Enter(level.player, level.pickups[i]);
            Host.Step();
            Console.WriteLine($"{level.pickups[i].tag}: icon alpha {level.icons[i].alpha}, pickup gone {GameObject.Find(level.pickups[i].name) == null}");
        }
        Console.WriteLine($"addGlasses {animator.GetBool("addGlasses")}, end cage gone {GameObject.Find("End Cage") == null}");

        // The win is entered while the player holds right; the printout shows the player speed as
        // 0.
        level.player.transform.position = new Vector3(44f, 1f, 0f);
        Host.Enter(level.player, level.girlfriend);
        Host.SetAxis("Horizontal", 1f);
        Host.Step();
        Console.WriteLine($"{level.controller.GetComponent<Text>().text} Player speed {body.velocity.x}, victory {animator.GetBool("victory")}, her victory {level.girlfriend.GetComponent<Animator>().GetBool("victory")}");
        foreach (var key in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 }) {
            Host.Press(key);
            Host.Step();
        }
        // 150 frames, enough for the win's scene change; the load removes every live object at the
        // end of its frame, so "Player" is gone.
        Host.Run(3f);
        Console.WriteLine($"Three seconds later the scene is {SceneManager.GetActiveScene().name}; player gone {GameObject.Find("Player") == null}");
    }
}
