/*
 * Loads scenes by name or by build order and can load the next one on a timer set in the
 * inspector; zero or a negative value turns the timer off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

    public float autoloadNextLevelAfter; // In seconds

    void Start () {
        if (autoloadNextLevelAfter <= 0) {
            Debug.Log("Level auto load disabled, use a positive number in seconds");
        } else {
            Invoke("LoadNextLevel", autoloadNextLevelAfter);
        }
    }
	
    public void LoadLevel(string name){
        Debug.Log ("New Level load: " + name);
		SceneManager.LoadScene(name);
	}

	public void QuitRequest(){
		Debug.Log ("Quit requested");
		Application.Quit ();
	}

    public void ReloadLevel() {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Time.timeScale = 1f;
    }

    public void LoadNextLevel(){
        // The next scene is the active scene's build index plus one, so level order follows the
        // build settings list.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void LoseGameLoadLevel(string name) {
        Debug.Log("New Level load: " + name);
        SceneManager.LoadScene(name);
    }
}
