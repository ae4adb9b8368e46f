/*
 * Toggles a pause overlay by freezing time, and on leaving to the main menu or quitting saves the
 * level first when a player exists in the Level scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so every PauseMenu instance shares it, and it keeps its value across scene loads.
    /// </summary>
    public static bool IsPaused = false;
    public GameObject pauseMenuUI;

    public void OnPause()
    {
        Debug.Log("Switching Pause state");
        if (IsPaused)
        {
            Resume();
        }
        else
        {
            Pause();
        }
    }

    public void Resume()
    {   
        Debug.Log("Resume");
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1;
        IsPaused = false;
    }
    public void Pause()
    {
        Debug.Log("Pause");
        pauseMenuUI.SetActive(true);
        // A time scale of 0 stops physics and time-scaled movement while the menu is shown.
        Time.timeScale = 0;
        IsPaused = true;
    }

    public void OnMenu()
    {
        if( ShouldSave() ){
            SaveGameSystem.SaveGame(SaveGameSystem.saveLevelAsSaveData());
        }
        StartCoroutine(LoadMenuAsync());
    }

    public void OnQuit()
    {
        if(ShouldSave()){
            SaveGameSystem.SaveGame(SaveGameSystem.saveLevelAsSaveData());
        }
        Application.Quit();
    }

    private bool ShouldSave(){
        // Saves only in the scene named "Level" while an object tagged Player still exists.
        return SceneManager.GetActiveScene().name == "Level" && GameObject.FindGameObjectWithTag("Player") != null; 
    }

    IEnumerator LoadMenuAsync()
    {
        // Resuming first restores time scale 1 and clears IsPaused, otherwise the main menu would
        // load frozen and still flagged as paused.
        Resume();
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");

        // Yields one frame at a time until the scene load finishes.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
