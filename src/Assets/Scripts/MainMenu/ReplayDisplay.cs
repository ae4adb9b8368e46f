/*
 * Fills a TMP_Dropdown with the names of saved high-score entries, one per subfolder of the
 * persistent-data directory, and starts the chosen replay. Start creates the directory if needed,
 * counts its subfolders, clears the dropdown and populates it. OnConfirmReplay maps the selected
 * index back to the same subFolders array, builds the replay file path, stores it in
 * ReplayLoader.fileToLoad and loads the Replay scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
public class ReplayDisplay : MonoBehaviour
{
    private int numReplays;
    private string directory;
    private TMP_Dropdown dropdown;
    /// <summary>
    /// Kept from PopulateNameOptionsFromDir so that dropdown option i corresponds to subFolders[i].
    /// </summary>
    private string[] subFolders;
    // Start is called before the first frame update
    void Start()
    {
        directory = Application.persistentDataPath + HighScoreAdderController.directory;
        Directory.CreateDirectory(directory);
        numReplays = Directory.GetDirectories(directory).Length;
        dropdown = this.gameObject.GetComponent<TMP_Dropdown>();
        
        dropdown.ClearOptions();
        PopulateNameOptionsFromDir();
    
    }

    private void PopulateNameOptionsFromDir() {
        List<TMP_Dropdown.OptionData> dataList = new List<TMP_Dropdown.OptionData>();
        subFolders = Directory.GetDirectories(directory);
        Debug.Log(subFolders.Length + " " + numReplays);
        
        for (int i = 0; i < numReplays; i++) {
            
            // Option text is the subfolder path with the directory prefix cut off, the same way
            // the leaderboard derives entry names.
            int nameLength = subFolders[i].Length - directory.Length;
            char[] charName = subFolders[i].ToCharArray();
            char[] charString = new char[nameLength];
            for (int j = 0; j < nameLength; j++) {
                charString[j] = charName[directory.Length + j];
            }
            string tempName = charString.ArrayToString();
            
            
            dataList.Add(new TMP_Dropdown.OptionData(tempName));
        }
        // With no entries, a single placeholder option is shown; it has no matching folder.
        if (numReplays == 0) {
            dataList.Add(new TMP_Dropdown.OptionData("No Replays"));
        }
        dropdown.AddOptions(dataList);
    }

    public void OnConfirmReplay() {
        // Returns when Start has not yet filled subFolders, and when the selection has no folder,
        // such as the No Replays placeholder at index 0 with zero subfolders.
        if (subFolders == null || dropdown.value >= subFolders.Length) {
            return;
        }
    
            int nameLength = subFolders[dropdown.value].Length - directory.Length;
            char[] charName = subFolders[dropdown.value].ToCharArray();
            char[] charString = new char[nameLength];
            for (int j = 0; j < nameLength; j++) {
                charString[j] = charName[directory.Length + j];
            }
            string tempName = charString.ArrayToString();

        // Same <name>_replay.replay location the leaderboard buttons use.
        ReplayLoader.fileToLoad = subFolders[dropdown.value] + "/" + tempName + "_replay" + ".replay";
        StartCoroutine(LoadLevelAsync("Replay"));
    }

    private IEnumerator LoadLevelAsync(string scene) {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);
        
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }
}
