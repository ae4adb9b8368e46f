/*
 * Runs one game session in a scene. It sizes the playfield from the main camera, then either
 * rebuilds a saved session from SaveGameSystem or resets the score and starts level 1. Each frame
 * it checks by tag whether all asteroids and aliens are gone, and if so starts the next level. It
 * also times alien spawns while no alien is present, and ends the game once no Player-tagged
 * object remains. The playerShip field links level setup to safe asteroid placement, and
 * timeBetweenAlien returns to its base value on each new level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

public class LevelManager : MonoBehaviour
{
    [SerializeField] private GameObject _playerShip;
    [SerializeField] private GameObject _playerProjectile;
    [SerializeField] private GameObject _asteroid;
    [SerializeField] private GameObject _alien;
    [SerializeField] private GameObject _alienProjectile;
    /// <summary>
    /// Starting delay in seconds between alien spawns. The working delay grows by 2 after each
    /// spawn and goes back to this value on every new level.
    /// </summary>
    [SerializeField] private float timeBetweenAlien_BASE;
    private float timeBetweenAlien;
    /// <summary>
    /// Seconds elapsed with no alien present; held at 0 while one exists.
    /// </summary>
    private float timeSinceAlien;
    private int _asteroidNum;
    /// <summary>
    /// Size of the visible area in world units, centred on the origin and set in Start.
    /// </summary>
    private float _levelHeight;
    private float _levelWidth;
    public int _levelNum;
    public int _lives;
    private GameObject playerShip;
    private bool _gameEnded;
    // Start is called before the first frame update
    void Start()
    {
        // An orthographic camera's size is half the visible height, so a size of 5 with a 16:9
        // aspect gives a playfield of 10 by about 17.78.
        _levelHeight = Camera.main.orthographicSize * 2;
        _levelWidth = _levelHeight * Camera.main.aspect;
        // Returning here skips both the score reset and the level 1 setup below.
        if (SaveGameSystem.ResumeGame == true) {
            StartGameFromResume(SaveGameSystem.LoadResume());
            return;
        }
        LevelCarriedData.ResetScore();
        _levelNum = 1;
        StartLevel(_levelNum);
    }

    // Update is called once per frame
    void Update()
    {
        ProgressLevel();
        checkAlien();
        CheckEndGame();
    }

    private void ProgressLevel() {
        // A level ends only when both tags are absent, so a remaining alien holds back the next
        // level.
        if (GameObject.FindGameObjectWithTag("Asteroid") == null && GameObject.FindGameObjectWithTag("Alien") == null) {
            timeBetweenAlien = timeBetweenAlien_BASE;
            _levelNum++;
            StartLevel(_levelNum);
        }
    }

    private void CheckEndGame() {
        // The flag makes EndGame run once, even though the player stays missing on later frames.
        if (!_gameEnded && GameObject.FindGameObjectWithTag("Player") == null) {
            _gameEnded = true;
            EndGame();
        }
    }

    private IEnumerator WaitSeconds(float s) {
        yield return new WaitForSeconds(s);
    }

    /// <summary>
    /// Example with a base of 10: after 10 alien-free seconds the first alien spawns. Once it is
    /// gone, the timer restarts from 0 and the next alien needs 12 seconds.
    /// </summary>
    private void checkAlien() {
        if (GameObject.FindGameObjectWithTag("Alien") == null) {
            if (timeSinceAlien >= 0) {
                timeSinceAlien += Time.deltaTime;
            }
    
            if (timeSinceAlien > timeBetweenAlien) {
                SpawnAlien();
                timeBetweenAlien += 2;
            }
        } else {
            timeSinceAlien = 0;
        }
    }

    private void SpawnAlien() {
        Vector2 spawnPos;
        // The int overload of Random.Range excludes its upper bound, so it returns -1 or 0,
        // picking the left or right edge with equal odds.
        if (Random.Range(-1,1) < 0) {
            // X sits 0.1 units past the edge so the alien appears just outside the view; y is
            // uniform over the full height.
            spawnPos = new Vector2(-1 * (_levelWidth / 2 + 0.1f), Random.Range(0,_levelHeight) - (_levelHeight / 2));
        } else {
            spawnPos = new Vector2(_levelWidth / 2 + 0.1f, Random.Range(0,_levelHeight) - (_levelHeight / 2));
        }

        GameObject newAlien = Instantiate(_alien, spawnPos, new Quaternion(0,0,0,0));
        newAlien.name = "Alien";
        newAlien.SetActive(true);
        timeSinceAlien = 0;
    }
    public void EndGame() {
        // Needs an object tagged ReplayManager with a ReplayRecordingController. Recording pauses
        // before the 3-second wait and the switch to the NewScore scene.
        GameObject.FindGameObjectWithTag("ReplayManager").GetComponent<ReplayRecordingController>().PauseRecording();
        StartCoroutine(EndLevel());
    }

    private IEnumerator EndLevel() {
        yield return new WaitForSeconds(3);
        StartCoroutine(LoadSceneAsync("NewScore"));
    }

    private IEnumerator LoadSceneAsync(string scene) {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(scene);
        
        while (!asyncLoad.isDone) {
            yield return null;
        }
    }

    public void StartLevel(int levelNum) {

        // The ship is looked up by name, so a ship carried over from the last level is kept, and
        // playerShip still refers to it for spawn placement.
        if (GameObject.Find("Player") == null) {
            playerShip = Instantiate(_playerShip, new Vector3(0,0,-2), new Quaternion(0,0,0,0));
            playerShip.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
            playerShip.name = "Player";
        }
        

        // Every level spawns four size-3 asteroids whatever levelNum is.
        _asteroidNum = 4;

        for (int i = 0; i < _asteroidNum; i++) {
            Vector2 spawnCoords = getSafeSpawnCoords(playerShip, 2f);
            GameObject newAsteroid = Instantiate(_asteroid, spawnCoords, new Quaternion(0,0,0,0));
            newAsteroid.transform.position += new Vector3(0,0,-2);
            int size = 3;
            newAsteroid.GetComponent<Asteroid>().setSize(size);
            newAsteroid.GetComponent<Asteroid>().AddMomentum(getRandomDirection(), 1);
            newAsteroid.name = "Asteroid";
            newAsteroid.SetActive(true);
        }
        timeBetweenAlien = timeBetweenAlien_BASE;
    }

    /**
    getSafeSpawnCoords uses the size of the player to figure out a safe random place to spawn an asteroid where with the player spawn the player doesnt just get intantly destroyed
    */
    private Vector2 getSafeSpawnCoords(GameObject player, float boundry) {
        float randX;
        float randY;
        bool inRangeX;
        bool inRangeY;
        do {
            randX = Random.Range((-1 * (_levelWidth / 2)), _levelWidth / 2);
            randY = Random.Range((-1 * (_levelHeight / 2)), _levelHeight / 2);
            
            // The added width and height terms cancel, so each test checks whether the point lies
            // within boundry of the player on that axis. The loop repeats only when both tests
            // hold, meaning the point is inside a square of side 2*boundry. With the player at
            // (0,0) and boundry 2, the point (1.5, 3) is accepted because y is 3 away.
            inRangeX = (((randX + _levelWidth) - (player.transform.position.x + _levelWidth)) < boundry) && (((randX + _levelWidth) - (player.transform.position.x + _levelWidth)) > (-1 * boundry));
            inRangeY = (((randY + _levelHeight) - (player.transform.position.y + _levelHeight)) < boundry) && (((randY + _levelHeight) - (player.transform.position.y + _levelHeight)) > (-1 * boundry));
        } while (inRangeX && inRangeY) ;
            
        return new Vector2(randX, randY);

    }

    /**
    returns a normalzied random 2d vector
    */
    private Vector2 getRandomDirection() {
        Vector2 randomDirection = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        // Normalizing gives the direction length 1; a zero vector stays zero.
        return randomDirection.normalized;
    }

    public void OnSpawn(InputAction.CallbackContext input) {
        // Triggered by an input action, this places one asteroid at a random point in the level.
        // Its integer size is 0 to 3, since the bound 4 is excluded.
        Instantiate(_asteroid, new Vector3(Random.Range((-1 * (_levelWidth / 2)), _levelWidth / 2), Random.Range((-1 * (_levelHeight / 2)), _levelHeight / 2), -2), new Quaternion(0,0,0,0)).GetComponent<Asteroid>().setSize(Random.Range(0,4));
    }

    public void StartGameFromResume(SaveData sd) {
        
        Vector3 playerPos = new Vector3(sd.playerPosX, sd.playerPosY, -2);
        Quaternion playerRot = Quaternion.Euler(sd.playerRotX, sd.playerRotY, sd.playerRotZ);
        Vector2 playerVel = new Vector2(sd.playerVelX, sd.playerVelY);
        playerShip = Instantiate(_playerShip, playerPos, playerRot);
        playerShip.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
        playerShip.name = "Player";
        playerShip.GetComponent<Rigidbody2D>().velocity = playerVel;
        //created the player

        for (int i = 0; i < sd.playerProjectilesX.Length; i++) {
            Vector3 laserPos = new Vector3(sd.playerProjectilesX[i], sd.playerProjectilesY[i], -2);
            Quaternion laserRot = Quaternion.Euler(sd.playerProjectilesRotX[i], sd.playerProjectilesRotY[i], sd.playerProjectilesRotZ[i]);
            Vector2 laserVel = new Vector2(sd.playerProjectilesVelX[i], sd.playerProjectilesVelY[i]);
            GameObject laser = Instantiate(_playerProjectile, laserPos, laserRot);
            laser.name = "RedLaser(Clone)";
            laser.GetComponent<Rigidbody2D>().velocity = laserVel;
            laser.GetComponent<Laser>().KillOld();
            
        }

        for (int i = 0; i < sd.asteroidsX.Length; i++) {
            Vector3 asteroidPos = new Vector3(sd.asteroidsX[i], sd.asteroidsY[i], -2);
            Vector2 asteroidVel = new Vector2(sd.asteroidsVelX[i], sd.asteroidsVelY[i]);
            GameObject asteroid = Instantiate(_asteroid, asteroidPos, new Quaternion(0,0,0,0));
            asteroid.name = "Asteroid";
            asteroid.GetComponent<Rigidbody2D>().velocity = asteroidVel;
            asteroid.GetComponent<Asteroid>().setSize(sd.asteroidsSize[i]);
        }

        for (int i = 0; i < sd.alienShipsX.Length; i++) {
            Vector3 alienPos = new Vector3(sd.alienShipsX[i], sd.alienShipsY[i], -2);
            GameObject alien = Instantiate(_alien, alienPos, new Quaternion(0,0,0,0));
            alien.name = "Asteroid";
        }

        for (int i = 0; i < sd.alienShipProjecilesX.Length; i++) {
            Vector3 laserPos = new Vector3(sd.alienShipProjecilesX[i], sd.alienShipProjecilesY[i], -2);
            Vector2 laserVel = new Vector2(sd.alienShipProjecilesVelX[i], sd.alienShipProjecilesVelY[i]);
            GameObject laser = Instantiate(_alienProjectile, laserPos, new Quaternion(0,0,0,0));
            laser.name = "Alien_Laser";
            laser.GetComponent<Rigidbody2D>().velocity = laserVel;
            laser.GetComponent<Laser>().KillOld();
        }

        // Level and lives are restored last, after all objects exist.
        _levelNum = sd.level;
        _lives = sd.lives;

    }
}
