/*
 * Takes a snapshot of the scene and writes it to disk as JSON. saveLevelAsSaveData finds the
 * player, player projectiles, asteroids, aliens, alien projectiles and the LevelManager by tag and
 * copies their state into one SaveData. SaveGame serializes that object with JsonUtility into a
 * fixed file under Application.persistentDataPath. LoadResume reads the same file back. Save and
 * load find the file through the shared static directory and fileName fields.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/*
Class for holding information for data.
 */
[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Player position and velocity are 2D. Rotation is kept as Euler angles in degrees, as
    /// returned by Quaternion.eulerAngles.
    /// </summary>
    public float playerPosX;
    public float playerPosY;
    public float playerVelX;
    public float playerVelY;
    public float playerRotX;
    public float playerRotY;
    public float playerRotZ;

    /// <summary>
    /// These are parallel arrays: index i in each one describes the same projectile. All seven are
    /// filled in one loop, so they have equal length.
    /// </summary>
    public float[] playerProjectilesX;
    public float[] playerProjectilesY;
    public float[] playerProjectilesVelX;
    public float[] playerProjectilesVelY;
    public float[] playerProjectilesRotX;
    public float[] playerProjectilesRotY;
    public float[] playerProjectilesRotZ;
    

    public int lives;
    public int level;

    /// <summary>
    /// These are parallel asteroid arrays, indexed the same way. The size is the Asteroid
    /// component's _size value.
    /// </summary>
    public float[] asteroidsX;
    public float[] asteroidsY;
    public float[] asteroidsVelX;
    public float[] asteroidsVelY;
    public int[] asteroidsSize;

    /// <summary>
    /// Alien ships store only their position, with no velocity or rotation.
    /// </summary>
    public float[] alienShipsX;
    public float[] alienShipsY;

    /// <summary>
    /// Alien projectiles store position and velocity but no rotation.
    /// </summary>
    public float[] alienShipProjecilesX;
    public float[] alienShipProjecilesY;
    public float[] alienShipProjecilesVelX;
    public float[] alienShipProjecilesVelY;
}

/*
Saves and loads the game state as json.
 */
public class SaveGameSystem
{
    /// <summary>
    /// Creates the save folder if it is missing. Any earlier save at the same path is replaced,
    /// because File.WriteAllText overwrites the whole file.
    /// </summary>
    public static void SaveGame(SaveData saveGame)
    {
        //Refer to this directory for save.
        string dir = Application.persistentDataPath + directory;

        //if dir doesn't exist, create it.
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        // JsonUtility writes the public fields of the [Serializable] SaveData, including the float
        // and int arrays.
        string json = JsonUtility.ToJson(saveGame);
        File.WriteAllText(dir + fileName, json);
    }

    /// <summary>
    /// When no file exists, this returns a new SaveData with zeroed numbers and null arrays instead
    /// of throwing. Callers should check the arrays before iterating them.
    /// </summary>
    public static SaveData LoadResume()
    {
        string path = Application.persistentDataPath + directory + fileName;

        SaveData save = new SaveData();

        if (File.Exists(path))
        {
            // JsonUtility builds a new SaveData from the text. Any field missing from the JSON
            // keeps its default value.
            save = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
        }
        else
        {
            Debug.Log("Save doesn't Exist");
        }

        return save;
    }
    
    /// <summary>
    /// These statics are shared by SaveGame and LoadResume. The file path is persistentDataPath +
    /// "/ResumeSave/" + "ResumeData.txt". If directory or fileName changes between a save and a
    /// load, the load looks in another place.
    /// </summary>
    public static bool ResumeGame = false;
    public static string directory = "/ResumeSave/";
    public static string fileName = "ResumeData.txt";

    //Goal: Save data in this format.
    public static SaveData saveLevelAsSaveData()
    {
        //Simplify all data from level into one class

        SaveData save = new SaveData();

        //Get Player
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // This uses the world position (transform.position), not the local position.
        save.playerPosX = player.transform.position.x;
        save.playerPosY = player.transform.position.y;

        // The Player-tagged object must have a Rigidbody2D, or this line throws.
        save.playerVelX = player.GetComponent<Rigidbody2D>().velocity.x;
        save.playerVelY = player.GetComponent<Rigidbody2D>().velocity.y;


        Vector3 playerRot = player.transform.rotation.eulerAngles;

        save.playerRotX = playerRot.x;
        save.playerRotY = playerRot.y;
        save.playerRotZ = playerRot.z;

        //Get Player Projectiles
        GameObject[] playerProj = GameObject.FindGameObjectsWithTag("PProjectile");

        List<float> projectileX = new List<float>();
        List<float> projectileY = new List<float>();
        List<float> projectileVelX = new List<float>();
        List<float> projectileVelY = new List<float>();
        List<float> projectileRotX = new List<float>();
        List<float> projectileRotY = new List<float>();
        List<float> projectileRotZ = new List<float>();

        // Each pass adds exactly one value to each of the seven lists, which keeps them aligned by
        // index. If no projectiles are found, all seven arrays come out empty.
        for (int i = 0; i < playerProj.Length; i++)
        {
            float projPosX = playerProj[i].transform.position.x;
            float projPosY = playerProj[i].transform.position.y;

            float projVelX = playerProj[i].GetComponent<Rigidbody2D>().velocity.x;
            float projVelY = playerProj[i].GetComponent<Rigidbody2D>().velocity.y;

            Vector3 projRot = playerProj[i].transform.rotation.eulerAngles;

            float projRotX = projRot.x;
            float projRotY = projRot.y;
            float projRotZ = projRot.z;


            projectileX.Add(projPosX);
            projectileY.Add(projPosY);
            projectileVelX.Add(projVelX);
            projectileVelY.Add(projVelY);
            projectileRotX.Add(projRotX);
            projectileRotY.Add(projRotY);
            projectileRotZ.Add(projRotZ);
        }

        //Assign Projectiles
        save.playerProjectilesX = projectileX.ToArray();
        save.playerProjectilesY = projectileY.ToArray();
        save.playerProjectilesVelX = projectileVelX.ToArray();
        save.playerProjectilesVelY = projectileVelY.ToArray();
        save.playerProjectilesRotX = projectileRotX.ToArray();
        save.playerProjectilesRotY = projectileRotY.ToArray();
        save.playerProjectilesRotZ = projectileRotZ.ToArray();

        //Save Asteroid Data
        GameObject[] asteroid = GameObject.FindGameObjectsWithTag("Asteroid");

        List<float> asteroidX = new List<float>();
        List<float> asteroidY = new List<float>();
        List<float> asteroidVelX = new List<float>();
        List<float> asteroidVelY = new List<float>();
        List<int> asteroidSize = new List<int>();


        // Every Asteroid-tagged object must have both a Rigidbody2D and an Asteroid component, or
        // this loop throws partway through.
        for (int i = 0; i < asteroid.Length; i++)
        {
            float posX = asteroid[i].transform.position.x;
            float posY = asteroid[i].transform.position.y;

            float velX = asteroid[i].GetComponent<Rigidbody2D>().velocity.x;
            float velY = asteroid[i].GetComponent<Rigidbody2D>().velocity.y;

            int size = asteroid[i].GetComponent<Asteroid>()._size;


            asteroidX.Add(posX);
            asteroidY.Add(posY);
            asteroidVelX.Add(velX);
            asteroidVelY.Add(velY);
            asteroidSize.Add(size);
        }

        //Assign Asteroid data
        save.asteroidsX = asteroidX.ToArray();
        save.asteroidsY = asteroidY.ToArray();
        save.asteroidsVelX = asteroidVelX.ToArray();
        save.asteroidsVelY = asteroidVelY.ToArray();
        save.asteroidsSize = asteroidSize.ToArray();

        //Save Alien Starship Data
        GameObject[] alien = GameObject.FindGameObjectsWithTag("Alien");

        List<float> alienX = new List<float>();
        List<float> alienY = new List<float>();

        // Aliens are read in whatever order FindGameObjectsWithTag returns them.
        for (int i = 0; i < alien.Length; i++)
        {
            float posX = alien[i].transform.position.x;
            float posY = alien[i].transform.position.y;

            alienX.Add(posX);
            alienY.Add(posY);
        }

        //Save alien starship data
        save.alienShipsX = alienX.ToArray();
        save.alienShipsY = alienY.ToArray();

        //Save Alien Starship Projectile Data
        GameObject[] alienProj = GameObject.FindGameObjectsWithTag("AProjectile");

        List<float> alienProjX = new List<float>();
        List<float> alienProjY = new List<float>();
        List<float> alienProjVelX = new List<float>();
        List<float> alienProjVelY = new List<float>();

        // Position and velocity lists grow together, one entry per AProjectile-tagged object.
        for (int i = 0; i < alienProj.Length; i++)
        {
            float projPosX = alienProj[i].transform.position.x;
            float projPosY = alienProj[i].transform.position.y;

            float projVelX = alienProj[i].GetComponent<Rigidbody2D>().velocity.x;
            float projVelY = alienProj[i].GetComponent<Rigidbody2D>().velocity.y;

            alienProjX.Add(projPosX);
            alienProjY.Add(projPosY);
            alienProjVelX.Add(projVelX);
            alienProjVelY.Add(projVelY);
        }

        //Save Alien Starship Projectile data.
        save.alienShipProjecilesX = alienProjX.ToArray();
        save.alienShipProjecilesY = alienProjY.ToArray();
        save.alienShipProjecilesVelX = alienProjVelX.ToArray();
        save.alienShipProjecilesVelY = alienProjVelY.ToArray();

        //Save Levels and lives.
        save.lives = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>()._lives;
        save.level = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>()._levelNum;

        return save;
    }
}
