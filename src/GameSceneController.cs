/*
 * Reacts to the events the Player raises: opening the goal removes the end cage, and a win or
 * tutorial win shows a message and, three seconds later, loads the next level or the start menu
 * through the LevelManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameSceneController : MonoBehaviour {

    [Header("Game")]
    public Player player;

    [Header("UI")]
    public Text messageText;

    [Header("End Goal")]
    public GameObject endCage;

    LevelManager levelManager;

    void Start() {
        messageText.text = "";
        player.OpenGoal += OnOpenGoal;
        player.OnKill += OnPlayerKill;
        player.OnWin += OnPlayerWin;
        player.OnTutorialWin += OnTutorialWin;
        // Found by object name, so the scene needs an object named LevelManager carrying that
        // component, or this lookup throws.
        levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
    }

    void Update() {

    }

    private void OnOpenGoal() {
        Destroy(endCage, 0f);
    }

    private void OnPlayerKill() {
    }

    private void OnPlayerWin() {
        messageText.text = "You Win!";
        Invoke("LoadNextLevel", 3f);
    }

    private void OnTutorialWin() {
        messageText.text = "Good job! Now go play the real game!";
        Invoke("ToMainMenu", 3f);
    }

    private void ToMainMenu() {
        levelManager.LoadLevel("01a Start Menu");
    }

    private void ResetGame() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void LoadNextLevel() {
        levelManager.LoadNextLevel();
    }
}
