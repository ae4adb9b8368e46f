using System.IO;
using UnityEngine;

public class PathChecker : MonoBehaviour
{
    [SerializeField] private string fileName;
    // Start is called before the first frame update
    void Start()
    {
        string path = Application.persistentDataPath + SaveGameSystem.directory + fileName;
        if (!File.Exists(path)) {
            this.gameObject.SetActive(false);
            Debug.Log("NoPath");
        } 
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
