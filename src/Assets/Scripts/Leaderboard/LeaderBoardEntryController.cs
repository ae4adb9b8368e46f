/*
 * Builds the leaderboard when the scene starts, treating each subfolder of the persistent-data
 * high-score directory as one entry. Start makes sure the directory exists and counts its
 * subfolders, then calls DisplayEntries. DisplayEntries reads each folder's score file, clones an
 * EntryPanel under the object tagged EntryHandler, fills its tagged score and name texts, and
 * gives its replay button that folder's replay file path. The panels are then sorted by score,
 * reordered in the hierarchy and numbered. LogEntryNames only writes the current list of panel
 * names to the console.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.IO;
using TMPro;
public class LeaderBoardEntryController : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned once per entry; it needs direct children tagged ScoreText, NameText and
    /// PosText, and a LeaderBoardReplayButtonController on its root.
    /// </summary>
    [SerializeField] private GameObject EntryPanel;
    private int NumEntries;
    private string entryDir;
    
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Leaderboard opened");
        entryDir = Application.persistentDataPath + HighScoreAdderController.directory;
        Debug.Log("Entry dir: " + entryDir);
        // Creating the directory first means an empty leaderboard yields zero subfolders instead
        // of a missing-directory exception.
        Directory.CreateDirectory(entryDir);
        // Counts subfolders here; DisplayEntries loops this many times over its own fresh listing.
        NumEntries = Directory.GetDirectories(entryDir).Length;
        Debug.Log("With " + NumEntries + " entries");
        
        Debug.Log("Calling Display Entries");
        DisplayEntries();
    }

    private void DisplayEntries() {
        List<GameObject> entries = new List<GameObject>();
        string[] subFolders = Directory.GetDirectories(entryDir);
               
        Debug.Log("files in dir: cba\n" + "With " + NumEntries + " files.");
        
        LogEntryNames(entries);
        for (int i = 0; i < NumEntries; i++) {           
            int tempScore = 0;
            try {
                // A missing or non-numeric score file is logged and leaves the score at 0, which
                // the sort below places last.
                tempScore = int.Parse(File.ReadAllText(subFolders[i] + "/Score" + ".score"));
            } catch (Exception e) {
                Debug.Log("Score not read : " + "\n" + e.Message);
            }
            // The entry name is the subfolder path with the entryDir prefix removed, e.g. entryDir
            // "D/" and subfolder "D/Ann" give nameLength 3 and the characters "Ann".
            int nameLength = subFolders[i].Length - entryDir.Length;
            char[] charName = subFolders[i].ToCharArray();
            char[] charString = new char[nameLength];
            for (int j = 0; j < nameLength; j++) {
                charString[j] = charName[entryDir.Length + j];
            }
            string tempName = charString.ArrayToString();
            Debug.Log("Entry params: " + tempScore + ", " + tempName);

            Transform parent = GameObject.FindGameObjectWithTag("EntryHandler").transform;
            GameObject newEntry = Instantiate(EntryPanel);
            // Parenting under the EntryHandler object puts the panel in the displayed list; its
            // position there is set later by SetSiblingIndex.
            newEntry.transform.SetParent(parent);
            
            LogEntryNames(entries);            
            TMP_Text scoreText = GetChildWithTag(newEntry.transform, "ScoreText").GetComponent<TMP_Text>(); 
            LogEntryNames(entries);
            TMP_Text nameText = GetChildWithTag(newEntry.transform, "NameText").GetComponent<TMP_Text>(); 
            LogEntryNames(entries);

            newEntry.name = tempName;
            LogEntryNames(entries);
            
            LeaderBoardReplayButtonController myButtonController = newEntry.GetComponent<LeaderBoardReplayButtonController>();
            Debug.Log("Children components set?");
            
            LogEntryNames(entries);             
            scoreText.text = tempScore + "";
            Debug.Log("Set score");
            nameText.text = tempName;
            Debug.Log("Set name");

            // The replay file is expected inside the entry's folder as <name>_replay.replay.
            string path = subFolders[i] + "/" + tempName + "_replay" + ".replay";
            myButtonController.SetButtonPath(path);
            Debug.Log("Replay path: " + path);
            Debug.Log("Set Button path");

            entries.Add(newEntry);
            Debug.Log("Entry added to list");
            LogEntryNames(entries);
        }        
        
        //sort the entries in the list according to their score.

        LogEntryNames(entries);

        // Scores are parsed back from each panel's ScoreText. Nonzero scores sort in descending
        // order and zero scores go after them, e.g. 0, 5, 12 becomes 12, 5, 0.
        entries.Sort(delegate(GameObject x, GameObject y) {
            Debug.Log("Sorting List based on score");
            int xScore = int.Parse(GetChildWithTag(x.transform, "ScoreText").GetComponent<TMP_Text>().text);
            int yScore = int.Parse(GetChildWithTag(y.transform, "ScoreText").GetComponent<TMP_Text>().text);
            if (xScore == 0 && yScore == 0) {
                    return 0;
                } else if (xScore == 0) {
                    return 1;
                } else if (yScore == 0) {
                    return -1;
                }
                return yScore.CompareTo(xScore);
        });
        
        LogEntryNames(entries);
        Debug.Log("DISPLAY MY PRETTIES:" + entries.Count);

        //now we DisplayEntries the sorted entries
        for (int k = 0; k < entries.Count; k++) {
            Debug.Log("Displaying " + entries[k].name);
            // Moving each panel to sibling index k makes the parent's child order match the sorted
            // list, and PosText shows the 1-based rank.
            entries[k].transform.SetSiblingIndex(k);
            GetChildWithTag(entries[k].transform, "PosText").GetComponent<TMP_Text>().text = (k+1) + "";
        }

    }

    /// <summary>
    /// Searches only direct children and returns the first one whose tag matches, or null if none
    /// does.
    /// </summary>
    private Transform GetChildWithTag(Transform parent, string tag) {
        int numChildren = parent.childCount;
        for (int i = 0; i < numChildren; i++) {
            if (parent.GetChild(i).tag == tag) {
                return parent.GetChild(i);
            }
        }
        return null;
    }

    /// <summary>
    /// Writes the names of the panels collected so far, one per line, as a single log message.
    /// </summary>
    private void LogEntryNames(List<GameObject> entries) {
        string x = "";
        foreach (GameObject entry in entries) {
            x += entry.name + "\n";
        }
        Debug.Log(x);
    }
    // Update is called once per frame
    void Update()
    {
    
    }
}
