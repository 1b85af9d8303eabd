/*
 * Walks an enemy back and forth and removes it once player notes have used up its health; the
 * coroutine flips direction and sprite, and Update turns the direction into velocity every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleSquirrel : MonoBehaviour {

    public float walkingSpeed;
    public float walkingDuration;
    public GameObject container;
    public float health;
 
    private Rigidbody2D squirrelRigidbody;
    private bool lookingRight = true;


    void Start() {
        squirrelRigidbody = gameObject.GetComponent<Rigidbody2D>();
        StartCoroutine(MovementRoutine());
    }

    void Update() {

        squirrelRigidbody.velocity = new Vector2(walkingSpeed * (lookingRight ? 1 : -1) , squirrelRigidbody.velocity.y);

        // Several hits between frames or a fractional starting health can pass zero.
        if(health <= 0)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator MovementRoutine() {
        lookingRight = true;
        container.transform.localScale = new Vector3(-1f, 1f, 1f);
        squirrelRigidbody.velocity = Vector2.right * walkingSpeed;

        // Each leg lasts half of walkingDuration, so a value of 4 gives two seconds right and two
        // seconds left.
        yield return new WaitForSeconds(walkingDuration / 2);

        lookingRight = false;
        container.transform.localScale = new Vector3(1f, 1f, 1f);
        yield return new WaitForSeconds(walkingDuration / 2);

        // Starting a fresh copy before this one ends repeats the patrol for as long as the object
        // lives.
        StartCoroutine(MovementRoutine());
    }

    void OnTriggerEnter2D(Collider2D otherCollider) {

        if (otherCollider.gameObject.tag == "PlayerNote")
        {
            health -= 1;
            Destroy(otherCollider.gameObject);
        }
    }




}
