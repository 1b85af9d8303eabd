/*
 * Eases the camera toward the player plus an offset each physics step, never aiming below
 * minimumY; with smoothness 5 and 0.02-second steps it closes a tenth of the gap per step.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

    public Player player;
    public Vector3 offset;
    public float minimumY;
    public float smoothness;

    void Start() {

    }

    void FixedUpdate() {
        if (player != null) {
            Vector3 targetPosition = new Vector3(offset.x+player.transform.position.x, Mathf.Max(offset.y + player.transform.position.y,minimumY), offset.z+transform.position.z);
            transform.position = Vector3.Lerp(transform.position, targetPosition, smoothness*Time.deltaTime);
        }
    }
}
