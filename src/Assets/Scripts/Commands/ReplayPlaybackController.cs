using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/*
Plays back a replay recording.

1. Loads the file.
2. Reads it.
3. instantiates true false of all objects needed for each frame.
 */
public class ReplayPlaybackController : MonoBehaviour
{
    /// <summary>
    /// Filled by LoadAsteroidTransforms each frame so LoadAsteroidSizes can reach the same
    /// asteroids; its length must match the recorder's maxAsteroids.
    /// </summary>
    private GameObject[] asteroids = new GameObject[ReplayRecordingController.maxAsteroids];

    //things to instantiate
    [SerializeField]
    GameObject _fakeAsteroid;

    [SerializeField]
    GameObject _fakeAlien;

    [SerializeField]
    GameObject _fakePlayerProjectile;

    [SerializeField]
    GameObject _fakeEnemyProjectile;

    [SerializeField]
    GameObject _fakePlayer;

    //useful stuff
    private MemoryStream memoryStream;
    private BinaryReader binaryReader;

    private int frameNum;
    private string fileName; //name of replay file retreived from ReplayLoader.cs

    private GameObject audioSource;
    private bool leaving;


    // Start is called before the first frame update
    void Start()
    {
        frameNum = 0;
        memoryStream = new MemoryStream();
        // The reader wraps the memory stream, so reads advance the same Position that FixedUpdate
        // compares with Length.
        binaryReader = new BinaryReader(memoryStream);

        //fill out MemoryStream with recorded game
        fileName = ReplayLoader.fileToLoad; // get file of replay here
        LoadStreamToMemory();

        //for use in playing the replay
        GameObject.FindGameObjectWithTag("PauseUI").GetComponent<PauseMenu>().Resume(); //makes sure you're not paused when playing back recording.

        audioSource = GameObject.FindGameObjectWithTag("AudioManager"); //grab GameObject that holds our AudioManager object
    }


    /*
    Grabs most recently recorded game file as BinaryStream and loads it to memory.
    Probably the best way to go for small replays.
     */
    private void LoadStreamToMemory()
    {
        Debug.Log("OpeningFile");
        // With no file, the stream stays empty and Position 0 >= Length 0, so FixedUpdate hits its
        // end branch at once; setting leaving stops it from starting a second menu load.
        if (fileName == null)
        {
            StartCoroutine(LoadMenuAsync());
            leaving = true;
            return;
        }
        FileStream fileToLoad = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
        Debug.Log("copying to memory stream");
        fileToLoad.CopyTo(memoryStream);

        //move to beginning of stream to read
        Debug.Log("Moving to begining of stream");
        // CopyTo leaves Position at the end; without this rewind FixedUpdate would treat the
        // replay as finished before reading any frame.
        memoryStream.Seek(0, SeekOrigin.Begin);

        Debug.Log("Done");
    }



    /*
    Load transforms of every object.
    Shorthand since its just a lot of garbage.
     */
    private void LoadTransforms()
    {
        // The read order must match the recorder's write order exactly, since the file has no
        // markers. Each object is six floats (24 bytes); with ten asteroids the asteroid block
        // alone would be 240 bytes.
        LoadAsteroidTransforms();
        LoadAlienTransforms();
        LoadPlayerProjectileTransforms();
        LoadEnemyProjectileTransforms();
        LoadPlayerTransform();

        //In order to set asteroid size.
        LoadAsteroidSizes();

        //play sound cues
        LoadSoundCues();
    }

    private void LoadAsteroidTransforms()
    {
        //Load asteroid transforms
        for (int i = 0; i < ReplayRecordingController.maxAsteroids; i++)
        {
            float posX = binaryReader.ReadSingle();
            float posY = binaryReader.ReadSingle();
            float posZ = binaryReader.ReadSingle();
            float rotX = binaryReader.ReadSingle();
            float rotY = binaryReader.ReadSingle();
            float rotZ = binaryReader.ReadSingle();
            GameObject asteroid = Instantiate(_fakeAsteroid, new Vector3(posX, posY, posZ), Quaternion.Euler(rotX, rotY, rotZ));
            asteroids[i] = asteroid;
        }
    }

    private void LoadAlienTransforms()
    {
        //Load alien transforms
        for (int i = 0; i < ReplayRecordingController.maxAliens; i++)
        {
            float posX = binaryReader.ReadSingle();
            float posY = binaryReader.ReadSingle();
            float posZ = binaryReader.ReadSingle();
            float rotX = binaryReader.ReadSingle();
            float rotY = binaryReader.ReadSingle();
            float rotZ = binaryReader.ReadSingle();
            Instantiate(_fakeAlien, new Vector3(posX, posY, posZ), Quaternion.Euler(rotX, rotY, rotZ));
        }
    }

    private void LoadPlayerProjectileTransforms()
    {
        //Load player projectile transforms
        for (int i = 0; i < ReplayRecordingController.maxPlayerProjectiles; i++)
        {
            float posX = binaryReader.ReadSingle();
            float posY = binaryReader.ReadSingle();
            float posZ = binaryReader.ReadSingle();
            float rotX = binaryReader.ReadSingle();
            float rotY = binaryReader.ReadSingle();
            float rotZ = binaryReader.ReadSingle();
            Instantiate(_fakePlayerProjectile, new Vector3(posX, posY, posZ), Quaternion.Euler(rotX, rotY, rotZ));
        }
    }

    private void LoadEnemyProjectileTransforms()
    {
        //Load enemy projectile transforms
        for (int i = 0; i < ReplayRecordingController.maxEnemyProjectiles; i++)
        {
            float posX = binaryReader.ReadSingle();
            float posY = binaryReader.ReadSingle();
            float posZ = binaryReader.ReadSingle();
            float rotX = binaryReader.ReadSingle();
            float rotY = binaryReader.ReadSingle();
            float rotZ = binaryReader.ReadSingle();
            Instantiate(_fakeEnemyProjectile, new Vector3(posX, posY, posZ), Quaternion.Euler(rotX, rotY, rotZ));
        }
    }

    private void LoadPlayerTransform()
    {
        //Load player transform
        float posX = binaryReader.ReadSingle();
        float posY = binaryReader.ReadSingle();
        float posZ = binaryReader.ReadSingle();
        float rotX = binaryReader.ReadSingle();
        float rotY = binaryReader.ReadSingle();
        float rotZ = binaryReader.ReadSingle();
        Instantiate(_fakePlayer, new Vector3(posX, posY, posZ), Quaternion.Euler(rotX, rotY, rotZ));
    }

    private void LoadAsteroidSizes()
    {
        //Load asteroid sizes.
        for (int i = 0; i < ReplayRecordingController.maxAsteroids; i++)
        {
            float size = binaryReader.ReadSingle();
            // The asteroid prefab must carry a FakeAsteroid component.
            asteroids[i].GetComponent<FakeAsteroid>().setSize(size);
        }
    }

    private void LoadSoundCues()
    {
        //function: play back sound cues.

        for (int i = 0; i < ReplayRecordingController.maxSoundCues; i++)
        {
            //get cue
            float soundCue = binaryReader.ReadSingle();

            //sends us a value with info on what to play when we call it.
            audioSource.GetComponent<SoundCueScript>().SoundEventPush_playMe(soundCue); 
        }
    }

    private void DeleteAll()
    {
        //Destroy all playback ojbects
        GameObject[] player = GameObject.FindGameObjectsWithTag("Player");
        // This local is the tagged scene objects, not the asteroids field.
        GameObject[] asteroids = GameObject.FindGameObjectsWithTag("Asteroid");
        GameObject[] playerProjectiles = GameObject.FindGameObjectsWithTag("PProjectile");
        GameObject[] enemyProjectiles = GameObject.FindGameObjectsWithTag("AProjectile");
        GameObject[] aliens = GameObject.FindGameObjectsWithTag("Alien");

        List<GameObject[]> GMlist = new List<GameObject[]>();
        GMlist.Add(player);
        GMlist.Add(asteroids);
        GMlist.Add(playerProjectiles);
        GMlist.Add(enemyProjectiles);
        GMlist.Add(aliens);

        foreach(GameObject[] list in GMlist)
        {
            foreach(GameObject go in list)
            {
                // Destroy runs at the end of the frame, so the old objects still exist while the
                // next frame's objects are created.
                Destroy(go);
            }
        }

    }

    /// <summary>
    /// One recorded frame per physics step, so playback speed follows the fixed timestep.
    /// </summary>
    void FixedUpdate()
    {
        //stops reading when we get to end of stream.
        if (memoryStream.Position >= memoryStream.Length)
        {
            // Keeps the menu load from starting on every step once the stream is exhausted.
            if (!leaving)
            {
                StartCoroutine(LoadMenuAsync());
                leaving = true;
            }
            return;
        }

        try
        {
            DeleteAll();
            LoadTransforms(); //Loads, moves, instantiates, and then destroys fake objects.

            Debug.Log(frameNum);

            frameNum++;
        }
        catch (Exception e)
        {
            // A truncated last frame throws from ReadSingle; objects created before the throw
            // stay, and frameNum does not advance.
            Debug.Log(e.Message);
        }
    }

    IEnumerator LoadMenuAsync()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu"); //loads new scene

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        // Runs only after the load finishes, so this finds the PauseUI in the new scene.
        GameObject.FindGameObjectWithTag("PauseUI").GetComponent<PauseMenu>().OnPause();
    }
}
