/*
 * Runs the score screen after a game: it shows the carried score, works out the path of the replay
 * just recorded, and on Continue saves the typed name's score and a copy of that replay under a
 * per-name leaderboard folder before returning to the main menu. Start must run before OnContinue
 * so the replay path and input field are set.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class HighScoreAdderController : MonoBehaviour
{
    public TMP_InputField _InputField;
    /// <summary>
    /// Each player name gets its own folder below persistentDataPath/LeaderBoard/.
    /// </summary>
    public static string directory = "/LeaderBoard/";
    private string replayFile;
    private string replayInReplayFolder;
    void Start()
    {
        Debug.Log("Score Screen: Getting Replayname From Game Just Played");
        replayInReplayFolder = GetReplayNameFromGameJustPlayed();
        Debug.Log("Assigning input field");
        _InputField = GameObject.FindGameObjectWithTag("InputField").GetComponent<TMP_InputField>();
        Debug.Log("getting score");
        GameObject.FindGameObjectWithTag("Score").GetComponent<TMP_Text>().text = LevelCarriedData.score.ToString();
    }

    private string GetReplayNameFromGameJustPlayed()
    {
        Debug.Log("assigning replay directory as:");        
        string fileLocation = Application.persistentDataPath + ReplayRecordingController.replayFolder;
        Debug.Log("-    "+fileLocation);

        int numReplay = Directory.GetFiles(fileLocation,"*",SearchOption.TopDirectoryOnly).Length;
        Debug.Log("NumReplays = "+numReplay);

        string replayName; 

        Debug.Log("Getting file names");
        Debug.Log(Directory.GetFiles(fileLocation,"*",SearchOption.TopDirectoryOnly));
        // The newest replay is taken to be named after the count of files in the replay folder, so
        // with three files the path ends in "3"; AttachReplay adds ".replay".
        replayName = fileLocation + numReplay.ToString();
        Debug.Log("Replay just made: " + replayName);

        return replayName;
            
    }

    public void OnContinue()
    {
        Debug.Log("Continue pressed, trying to save score");
        try
        {
            // With empty or all-whitespace text the filtered sequence has no element, so Aggregate
            // throws; the empty catch below swallows it, nothing is saved and the menu still
            // loads.
            if (_InputField.text != null && _InputField.text.Where(c => !char.IsWhiteSpace(c)).Select(c => c.ToString()).Aggregate((a, b) => a + b) != "")

            {
                Debug.Log("Saving score...");
                // The name is used as typed, including any surrounding whitespace, as the folder
                // name.
                SaveScore(LevelCarriedData.score, _InputField.text);
                Debug.Log("Attaching Replay to said score/name");
                AttachReplay(_InputField.text);
                Debug.Log("Saved.");
            }
        }
        catch (System.Exception)
        {
        }
        Debug.Log("Loading Menu");
        StartCoroutine(LoadMenu());
    }

    public void OnMenu()
    {
        StartCoroutine(LoadMenu());
    }

    void SaveScore(int score, string name)
    {
        string fileLocation = Application.persistentDataPath + directory + name + "/";

        if (!Directory.Exists(fileLocation)) Directory.CreateDirectory(fileLocation);

        // WriteAllText overwrites, so entering the same name again replaces that name's earlier
        // score.
        File.WriteAllText(fileLocation + "Score.score", score.ToString());
    }

    void AttachReplay(string name)
    {
        string fileLocation = Application.persistentDataPath + directory + name + "/";
        if (!Directory.Exists(fileLocation)) Directory.CreateDirectory(fileLocation);

        try
        {
            // The final true overwrites an existing replay for the same name; a missing source
            // replay is only logged.
            File.Copy(replayInReplayFolder + ".replay", fileLocation + name+"_replay" + ".replay", true);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    IEnumerator LoadMenu()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
