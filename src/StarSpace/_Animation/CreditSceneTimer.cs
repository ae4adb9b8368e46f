/*
 * Returns from the credits to MainMenu either after 25 seconds or when OnExit is called, and the
 * loading flag makes sure only the first of these starts a scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class CreditSceneTimer : MonoBehaviour
{
    private bool loading = false;

    // Update is called once per frame
    void Update()
    {    
        // A new 25-second wait starts every frame, so OnExit is called repeatedly once the first
        // wait ends; the loading flag ignores every call after the first.
        StartCoroutine(WaitForAnimation());
    }

    private IEnumerator WaitForAnimation () {
        yield return new WaitForSeconds(25);
        OnExit();
    }

    public void OnExit(){
        if(!loading){
            StartCoroutine(LoadMenu());
            loading = true;
        }
    }
    IEnumerator LoadMenu() {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");

        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
}
