/*
 * Moves a fired note along its own right axis at a fixed speed and destroys it lifetime seconds
 * after Start.
 */
using UnityEngine;

public class SongNote : MonoBehaviour {

    public float speed;
    public float lifetime = 3f;

    private Rigidbody2D noteRigidbody;

    void Start() {
        noteRigidbody = gameObject.GetComponent<Rigidbody2D>();
        Destroy(gameObject, lifetime);
    }

    void Update() {
        noteRigidbody.velocity = transform.right * speed;
    }

    void OnTriggerEnter2D(Collider2D otherCollider) {

    }
}
