/*
 * Holds the replay file path for one leaderboard entry. ViewReplay hands that path to ReplayLoader
 * through its static fileToLoad, then loads the Replay scene asynchronously, yielding each frame
 * until loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
    using UnityEngine.SceneManagement;
public class LeaderBoardReplayButtonController : MonoBehaviour
{
    public string path;
    
    public void SetButtonPath(string _path) {
        path = _path;
    }
    public void ViewReplay() {
        //set the replay to load to string path
        Debug.Log("Gonna Load path: " + path);
        ReplayLoader.fileToLoad = path;
        StartCoroutine(LoadLevelAsync("Replay"));
        //load the replay
    }
    private IEnumerator LoadLevelAsync(string scene) {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);
        
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
}
