/*
 * Drops a platform some time after the player lands on it and later puts it back: Start saves its
 * position, a landing leads to Break, and Break leads to Respawn.
 */
using UnityEngine;

public class BrokenBranch: MonoBehaviour {
    public float respawnTimer;
    public float breakTimer = 0.5f;
    public float initialBreakTimer;
    private Rigidbody2D objectRigidbody;
    private Vector3 initialPosition;

    void Start() {
        objectRigidbody = gameObject.GetComponent<Rigidbody2D>();
        initialPosition = gameObject.transform.position;
        initialBreakTimer = breakTimer;
    }

    void Update() {

    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Player" && !IsInvoking("Break")) {
            // A landing while a Break is already waiting schedules no other.
            Invoke("Break", breakTimer);
        }
    }

    private void Break() {
        objectRigidbody.gravityScale = 1;
        Invoke("Respawn", respawnTimer);
    }

    private void Respawn() {
        objectRigidbody.gravityScale = 0;
        breakTimer = initialBreakTimer;
        gameObject.transform.position = initialPosition;
        // With gravity off again, leftover falling speed would keep moving the branch away from
        // its restored spot, so velocity is cleared.
        objectRigidbody.velocity = new Vector3(0f, 0f, 0f);
    }

}
