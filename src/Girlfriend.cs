/*
 * Runs a three-key sequence while the player stands in this object's trigger: key 1 sets progress
 * to 1, key 2 after that sets it to 2, and key 3 after that sets it back to 0; the player entering
 * the trigger also starts the victory animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class Girlfriend : MonoBehaviour {

    private Animator girlfriendAnimator;
    private int successInt = 0;
    bool playerDetected = false;

    void Start () {
        girlfriendAnimator = gameObject.GetComponent<Animator>();

    }

    void Update () {
        if (playerDetected == true)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                // A coroutine runs up to its first yield at once, so pressing 1 and 2 in the same
                // frame sets progress to 1 before the next check and ends at 2.
                StartCoroutine(NoteOne());
            }
            if (successInt == 1 && Input.GetKeyDown(KeyCode.Alpha2))
            {
                StartCoroutine(NoteTwo());
            }
            if (successInt == 2 && Input.GetKeyDown(KeyCode.Alpha3))
            {
                StartCoroutine(ResetProgress());
            }
        }
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if(otherCollider.gameObject.tag == "Player")
        {
            playerDetected = true;
            Debug.Log("Player Detected");
            girlfriendAnimator.SetBool("victory", true);
        }
    }

    void OnTriggerExit2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.tag == "Player")
        {
            // Leaving the trigger stops key handling but keeps the progress value.
            playerDetected = false;
            Debug.Log("Player Out of Range");
        }
    }

    IEnumerator NoteOne()
    {
        Debug.Log("Note One Confirmed");
        successInt = 1;
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator NoteTwo()
    {
        Debug.Log("Note Two Confirmed");
        successInt = 2;
        yield return new WaitForSeconds(0.1f);
    }

    IEnumerator ResetProgress()
    {
        if (successInt > 0)
        {
            Debug.Log("Progress Reset");
            successInt = 0;
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return null;
        }
    }
}
