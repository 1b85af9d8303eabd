/*
 * Keeps an acorn still until the player comes near, then drops it and removes it when it touches
 * Ground.
 */
using UnityEngine;

public class FallingAcorn : MonoBehaviour {
    public float horizontalDistance;
    public float verticalDistance;
    private GameObject player;

    void Start() {
        player = GameObject.FindGameObjectWithTag("Player");
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    void Update() {
        if (player != null) {
            if (Mathf.Abs(transform.position.x - player.transform.position.x) <= horizontalDistance) {
                // A player above the acorn gives a negative gap, which also passes; acorn y 10 and
                // player y 4 give 6, too far for a verticalDistance of 5.
                if ((transform.position.y - player.transform.position.y) <= verticalDistance) {
                    gameObject.GetComponent<Rigidbody2D>().gravityScale = 3;
                }
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Ground") {
            Destroy(gameObject);
        }
    }
}
