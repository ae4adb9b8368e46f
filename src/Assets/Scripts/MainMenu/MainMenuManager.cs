/*
 * Main menu button handlers. Most of them load a scene asynchronously through one coroutine, while
 * ViewReplay toggles a replay submenu in place. ResumeLevel and LaunchLevel both load the Level
 * scene and differ only in the SaveGameSystem.ResumeGame flag they set first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private GameObject replaySubmenu;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void ResumeLevel() {
        Debug.Log("Resume");
        // Set before the load starts, so the value is already in place when the Level scene runs.
        SaveGameSystem.ResumeGame = true;
        StartCoroutine(LoadLevelAsync("Level"));
    }
    public void LaunchLevel() {
        Debug.Log("Level1");
        SaveGameSystem.ResumeGame = false;
        StartCoroutine(LoadLevelAsync("Level"));
    }
    
    public void LaunchTutorial() {
        Debug.Log("Tutorial");
        StartCoroutine(LoadLevelAsync("Tutorial"));
    }

    public void ViewReplay() {
        Debug.Log("Replays");
        showMySubmenu();
    }

    public void Leaderboards() {
        Debug.Log("Leaderboard");
        StartCoroutine(LoadLevelAsync("Leaderboard"));
    }

    public void Credits() {
        Debug.Log("Credits");
        StartCoroutine(LoadLevelAsync("Credits"));
    }

    public void Exit() {
        Application.Quit();
    }

    private IEnumerator LoadLevelAsync(string scene) {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);
        
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }

    /// <summary>
    /// Each call flips the submenu's active state, so the same button opens and closes it.
    /// </summary>
    private void showMySubmenu() {
        if (replaySubmenu.activeSelf) {
            replaySubmenu.SetActive(false);
        } else {
            replaySubmenu.SetActive(true);
        }
    }
}
