/*
 * Drives one enemy alien that first drifts toward the world origin until it is inside the camera's
 * view, then wanders in random directions and fires timed volleys at the player. Update does the
 * movement: it waits while the body is at rest, then picks a new velocity through Move, and calls
 * checkFire every frame that is not returned from early. checkFire starts the firingPattern
 * coroutine, which spawns aimed projectiles through FireAtPlayer. Collisions with player lasers or
 * the player end the alien through kill, which adds 50 to the shared score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienController : MonoBehaviour
{
    /// <summary>
    /// volleyNum shots are spread evenly over volleyPeriod seconds, with a new volley started every
    /// timeBetweenVollies seconds; timeToBeStill is how long the alien rests before moving again.
    /// </summary>
    [SerializeField]
    private float volleyNum=3, volleyPeriod=1.5f, timeToBeStill=0.5f, timeBetweenVollies = 4, moveModifier = 1;
    private Rigidbody2D _rBody;
    private SoundEventPush _sound;
    private float _levelHeight;
    private float _levelWidth;
    [SerializeField]
    private GameObject player;
    public GameObject projectile;
    /// <summary>
    /// Stays false until the alien has been seen strictly inside the view bounds; until then each
    /// new move is aimed back at the origin.
    /// </summary>
    private bool hasEntered;
    /// <summary>
    /// Seconds the body has spent with exactly zero velocity since the last move.
    /// </summary>
    private float timeStill;
    /// <summary>
    /// Seconds since the last volley was started.
    /// </summary>
    private float timeSinceVolley;
    private bool firing;
    private bool moving;
    private bool touched;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -2);
        _rBody = gameObject.GetComponent<Rigidbody2D>();
        _sound = gameObject.GetComponent<SoundEventPush>();
        firstMove();
        // Orthographic size is half the view height, so for a size of 5 and a 16:9 aspect the
        // height is 10 and the width about 17.78.
        _levelHeight = Camera.main.orthographicSize * 2;
        _levelWidth = _levelHeight * Camera.main.aspect;
        // If no object named "Player" exists, the reference set in the Inspector is kept.
        if(GameObject.Find("Player") != null){
            player = GameObject.Find("Player");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Rest time only counts while velocity is exactly zero; any nonzero velocity leaves the
        // timer untouched.
        if (_rBody.velocity == Vector2.zero)
        {
            if (timeStill >= 0)
            {
                timeStill += Time.deltaTime;
            }
            if (timeStill > timeToBeStill && !firing)
            {
                moving = true;
                // The return skips checkFire for this frame, so no volley timing advances on a
                // frame where the alien is steered back toward the origin.
                if(!hasEntered){
                    hasEntered = checkEntered();
                    if(!hasEntered){
                        firstMove();
                        return;
                    }
                }
                Move(getRandomDirection());
                timeStill = 0;
                moving = false;
            }
        }
        checkFire();
    }

    public void Move(Vector2 direction)
    {
        // With int arguments Random.Range returns an int from 5 to 19, so for a unit direction the
        // speed is 5 to 19 times moveModifier.
        float rand = Random.Range(5, 20);
        _rBody.velocity = direction * rand * moveModifier;
    }
    private Vector2 getRandomDirection()
    {
        // Components are ints from -100 to 99; if both come out 0, normalized gives the zero
        // vector and the alien stays at rest.
        return new Vector2(Random.Range(-100, 100), Random.Range(-100, 100)).normalized;
    }
    private bool checkEntered(){
        hasEntered=false;
        // Bounds are centred on the world origin: with width 17.78 and height 10, the alien counts
        // as entered only while -8.89 < x < 8.89 and -5 < y < 5.
        if(gameObject.transform.position.x > -1*(_levelWidth/2) && gameObject.transform.position.x < (_levelWidth/2)
            && gameObject.transform.position.y > -1*(_levelHeight/2) && gameObject.transform.position.y < (_levelHeight/2)){
            hasEntered=true;
        }
        return hasEntered;
    }

    private void checkFire(){
        if(timeSinceVolley>=0){
            timeSinceVolley += Time.deltaTime;
        }
        if(timeSinceVolley>timeBetweenVollies){
            firing = true;
            StartCoroutine(firingPattern());
            timeSinceVolley = 0;
            firing = false;
        }
    }

    /// <summary>
    /// With volleyNum 3 and volleyPeriod 1.5, three shots fire 0.5 seconds apart, each aimed at
    /// where the player is at that moment.
    /// </summary>
    private IEnumerator firingPattern(){
        for(int i=0;i<volleyNum;i++){
            _sound.OnPlayAudio(SoundCueScript.enemyFireCueNum);
            FireAtPlayer();
            yield return new WaitForSeconds(volleyPeriod/volleyNum);
        }
    }

    private void FireAtPlayer(){ 
        // Spawns at z = -2, matching the depth the alien set for itself in Start.
        GameObject proj = Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, -2), transform.rotation);
        proj.SetActive(true);
        proj.GetComponent<Laser>().KillOld();
        proj.GetComponent<Rigidbody2D>().AddForce(dirOfPlayer() * proj.GetComponent<Laser>().speed);
    }

    private void firstMove(){
        Move(dirOfCentre());
    }

    private Vector2 dirOfCentre()
    {
        // The negated position, normalized, points from the alien to the world origin.
        return new Vector2((gameObject.transform.position.x * -1), (gameObject.transform.position.y * -1)).normalized;
    }
    private Vector2 dirOfPlayer(){
        Vector2 dir = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y).normalized;
        Debug.DrawRay(gameObject.transform.position, dir);
        return dir;
    }
    private Vector2 predictDirOfPlayer(){
        Vector2 startVec = gameObject.transform.position;
        Vector2 reqVec = player.transform.position;
        Vector2 playerVelocity = player.GetComponent<Rigidbody2D>().velocity;
        float projSpeed = projectile.GetComponent<Laser>().speed;
        float timeToReachPoint = new Vector2(player.transform.position.x - gameObject.transform.position.x, player.transform.position.y - gameObject.transform.position.y).magnitude/projSpeed; //distance from start pos / projspeed
        Vector2 point = (reqVec + playerVelocity * timeToReachPoint - startVec) / (projSpeed * timeToReachPoint);
        Debug.DrawLine(point, startVec);
        Debug.DrawLine(point, reqVec);
        Vector2 dir = new Vector2(point.x-gameObject.transform.position.x, point.y-gameObject.transform.position.y).normalized;
        return dir;
    }

    /// <summary>
    /// Adds 50 points to the score kept by LevelCarriedData.
    /// </summary>
    public void kill(){
        gameObject.SetActive(false);
        Destroy(gameObject);
        _sound.OnPlayAudio(SoundCueScript.enemyExplosionCueNum);
        LevelCarriedData.addIntToscore(50);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("I Hit Something");
        // "PProjectile" removes both the laser and the alien, "Player" removes only the alien, and
        // any other tag is ignored.
        switch (other.gameObject.tag)
        {
            case "PProjectile":
                Debug.Log("Hit Laser");
                other.GetComponent<Laser>().kill();
                kill();
                break;
            case "Player":
                Debug.Log("Hit Player");
                kill();
                break;
        }
    }
}
