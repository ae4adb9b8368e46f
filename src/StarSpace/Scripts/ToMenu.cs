/*
 * Loads the MainMenu scene asynchronously when OnClick is called, yielding each frame until
 * loading finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ToMenu : MonoBehaviour
{
    public void OnClick()
    {
        StartCoroutine(LoadLevelAsync("MainMenu"));
    }
    IEnumerator LoadLevelAsync(string scene)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
