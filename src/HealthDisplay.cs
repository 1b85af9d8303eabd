using UnityEngine;
using UnityEngine.UI;

public class HealthDisplay : MonoBehaviour {

    public Text healthText;
    public Player player;
    // Start is called before the first frame update
    void Start() {
        // Needs a scene object named Health Display with a Text, replacing any inspector value.
        healthText = GameObject.Find("Health Display").GetComponent<Text>();
        // Uses the first Player found in the scene.
        player = FindObjectOfType<Player>();
    }

    // Update is called once per frame
    void Update() {
        healthText.text = "Health: " + player.health;
    }
}
