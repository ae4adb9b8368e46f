using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;


/*
 Records player gameplay to a file using binary.

1. Create memory stream to store info in real-time.
2. On exit: if u quit or lose
    a. save memory stream to a file in order to save it.

call save function if:
a. Game finishes.
b. Game quits. 
 */
public class ReplayRecordingController : MonoBehaviour
{
    //directory file + max number of objects needed to be recorded
    public static string replayFolder = "/r_all/";
    public static int maxAsteroids = 30;
    public static int maxPlayerProjectiles = 100;
    public static int maxEnemyProjectiles = 100;
    public static int maxAliens = 10;
    public static int maxSoundCues = 20;
    Vector3 hidingGOsHere = new Vector3(1000f, 1000f, 1000f); //for useless emptyness of recorded data.

    //Necessities
    string directory;

    //Arrays of recorded objects
    Transform[] asteroids;
    float[] asteroidSizes;
    Transform[] playerProjectiles;
    Transform[] enemyProjectiles;
    Transform[] aliens;
    float[] soundCues;

    //Base stuff
    Transform player;

    //garbage
    MemoryStream memoryStream;
    BinaryWriter binaryWriter;

    //Used to determine number of files in the replay folder
    public static int numRecordings; //public so ReplayLoader can use it.

    private bool pause;

    private List<float> recordedCues = new List<float>();

    // Start is called before the first frame update
    void Start()
    {
        memoryStream = new MemoryStream();
        binaryWriter = new BinaryWriter(memoryStream);

        directory = Application.persistentDataPath + replayFolder;
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        numRecordings = Directory.GetFiles(directory).Length;
    }




    /*
Simple function to move save x, y, z, and rotation x, y, z to a stream.
    */
    private void SaveTransforms(Transform[] transforms)
    {
        foreach (Transform t in transforms)
        {
            SaveTransform(t);
        }
    }
    private void SaveTransform(Transform t)
    {
        binaryWriter.Write(t.localPosition.x);
        binaryWriter.Write(t.localPosition.y);
        binaryWriter.Write(-2f);
        binaryWriter.Write(t.localRotation.eulerAngles.x);
        binaryWriter.Write(t.localRotation.eulerAngles.y);
        binaryWriter.Write(t.localRotation.eulerAngles.z);
    }

    private void SaveAsteroidSizes(float[] sizes)
    {
        foreach(float size in sizes)
        {
            binaryWriter.Write(size); //Writes asteroid sizes, just a float.
        }
    }

    private void SaveSoundCues(float[] cues)
    {
        foreach (float cue in cues)
        {
            binaryWriter.Write(cue);
        }

        recordedCues.Clear();
    }

    /*
    Grab transforms of all objects to be stored.
    Call SaveTransform on all of this.
     */
    private void UpdateRecording()
    {
        RecordAsteroids();
        RecordAliens();
        RecordPlayerProjectiles();
        RecordEnemyProjectiles();

        //Get Player position.
        player = GameObject.FindGameObjectWithTag("Player").transform;

        //record asteroid sizes
        RecordAsteroidSizes();

        //record sound cues
        RecordSoundCues();

        //Create list to enable immediate saving of list.
        List<Transform> recordedTransforms = new List<Transform>();

        //Add all recorded objects
        recordedTransforms.AddRange(asteroids);
        recordedTransforms.AddRange(aliens);
        recordedTransforms.AddRange(playerProjectiles);
        recordedTransforms.AddRange(enemyProjectiles);
        recordedTransforms.Add(player);

        //Save Transfrorms of all objects.
        SaveTransforms(recordedTransforms.ToArray());

        //Save asteroid sizes
        SaveAsteroidSizes(asteroidSizes);

        //Save sound cues
        SaveSoundCues(soundCues);
    }

    /*
     Asteroids swap out GameObjects when destroying and replacing them.
    Just save all maxAmount objects. Playback will destroy the objects of the last frame
    and create all of the recorded ones (irregardless of where they are in transforms). This is because we can't rely on FindGameObjectsWithTag 
    to fetch objects in the same order each time.
     */
    private void RecordAsteroids()
    {
        asteroids = new Transform[maxAsteroids];
        GameObject[] asteroidsToRecord = GameObject.FindGameObjectsWithTag("Asteroid");

        //Record all asteroids in the array
        for (int i = 0; i < asteroidsToRecord.Length; i++)
        {
            asteroids[i] = asteroidsToRecord[i].transform;
        }

        //fill up the rest of the array with unecessary garbage.
        for (int j = 0; j < maxAsteroids - asteroidsToRecord.Length; j++) {
            Transform garbageTransform = this.gameObject.transform;
            garbageTransform.localPosition = hidingGOsHere;
            garbageTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            asteroids[j + asteroidsToRecord.Length] = garbageTransform;
        }
    }

    private void RecordAsteroidSizes()
    {
        asteroidSizes = new float[maxAsteroids];
        GameObject[] asteroidsToRecord = GameObject.FindGameObjectsWithTag("Asteroid");

        //Record all asteroids in the array
        for (int i = 0; i < asteroidsToRecord.Length; i++)
        {
            asteroidSizes[i] = asteroidsToRecord[i].GetComponent<Asteroid>()._size;
        }

        //full up the rest of the array with garbage.
        for (int j = 0; j < maxAsteroids - asteroidsToRecord.Length; j++)
        {
            asteroidSizes[j + asteroidsToRecord.Length] = 1;
        }
    }

    private void RecordAliens()
    {
        aliens = new Transform[maxAliens];
        GameObject[] aliensToRecord = GameObject.FindGameObjectsWithTag("Alien");

        //Record all aliens in the array
        for (int i = 0; i < aliensToRecord.Length; i++)
        {
            aliens[i] = aliensToRecord[i].transform;
        }

        //combined adding
        for (int j = 0; j < maxAliens - aliensToRecord.Length; j++)
        {
            Transform garbageTransform = this.gameObject.transform;
            garbageTransform.localPosition = hidingGOsHere;
            garbageTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            aliens[j + aliensToRecord.Length] = garbageTransform;
        }
    }

    private void RecordPlayerProjectiles()
    {
        playerProjectiles = new Transform[maxPlayerProjectiles];
        GameObject[] playerProjectilesToRecord = GameObject.FindGameObjectsWithTag("PProjectile");

        //Record all player projectiles in the array
        for (int i = 0; i < playerProjectilesToRecord.Length; i++)
        {
            playerProjectiles[i] = playerProjectilesToRecord[i].transform;
        }

        //combined adding
        for (int j = 0; j < maxPlayerProjectiles - playerProjectilesToRecord.Length; j++)
        {
            Transform garbageTransform = this.gameObject.transform;
            garbageTransform.localPosition = hidingGOsHere;
            garbageTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            playerProjectiles[j + playerProjectilesToRecord.Length] = garbageTransform;
        }
    }

    private void RecordEnemyProjectiles()
    {
        enemyProjectiles = new Transform[maxEnemyProjectiles];
        GameObject[] enemyProjectilesToRecord = GameObject.FindGameObjectsWithTag("AProjectile");

        //Record all enemy projectiles in the array
        for (int i = 0; i < enemyProjectilesToRecord.Length; i++)
        {
            enemyProjectiles[i] = enemyProjectilesToRecord[i].transform;
        }

        //combined adding
        for (int j = 0; j < maxEnemyProjectiles - enemyProjectilesToRecord.Length; j++)
        {
            Transform garbageTransform = this.gameObject.transform;
            garbageTransform.localPosition = hidingGOsHere;
            garbageTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            enemyProjectiles[j + enemyProjectilesToRecord.Length] = garbageTransform;
        }
    }

    /*
    Store each sound cue in an array.
     */
    private void RecordSoundCues()
    {
        soundCues = new float[maxSoundCues];

        //combined adding
        for (int i = 0; i < recordedCues.Count; i++) //record all saved here
        {
            soundCues[i] = recordedCues[i];
        }

        //fill the rest with 0
        for (int j = 0; j < maxSoundCues - recordedCues.Count; j++)
        {
            soundCues[j + recordedCues.Count] = 0;
        }
    }

    public void OnSoundCue(float cueNum)
    {
        /*
         Used for sending sound cues to the replay recorder.
         */
        recordedCues.Add(cueNum);
    }

    public void PauseRecording()
    {
        pause = true;
    }

    public void UnpauseRecording()
    {
        pause = false;
    }

    public void FinishRecording()
    {
        Debug.Log("Finishing Recording");

        //assign file name for actual recording
        string fileName = (numRecordings + 1).ToString() + ".replay";
        Debug.Log("Assigning file name as: " + fileName);

        //Prepare directory.
        string path = directory + fileName;

        //save your stuff
        Debug.Log("Creating new FileStream");

        //create file
        FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);

        //move info into file
        Debug.Log("Writing to FileStream");
        memoryStream.WriteTo(fileStream);
        fileStream.Close();
    }

    void FixedUpdate()
    {
        if (pause)
        {
            return;
        }
        UpdateRecording();
    }

    private void OnDestroy()
    {
        FinishRecording();
    }
}
