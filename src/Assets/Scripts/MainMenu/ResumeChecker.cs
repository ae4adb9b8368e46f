using System.IO;
using UnityEngine;

public class ResumeChecker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        string path = Application.persistentDataPath + SaveGameSystem.directory + SaveGameSystem.fileName;
        if (File.Exists(path)) {
            this.gameObject.SetActive(true);
            
        } else {
            this.gameObject.SetActive(false);
        } 

    }


}
