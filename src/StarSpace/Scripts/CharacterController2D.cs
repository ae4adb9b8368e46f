/*
 * Controls the player ship from Unity Input System callbacks, which only set flags and the turn
 * direction; Update reads those flags each frame to apply torque and thrust and to start the
 * FirePattern coroutine. The fireCooldownActive flag shared between FirePattern and OnFire limits
 * shots to FIRE_RATE_PER_SECOND while fire is held. Triggers from alien projectiles or asteroids
 * end the ship through kill.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody2D))]
public class CharacterController2D : MonoBehaviour
{
    [SerializeField]
    private float ACCEL_RATE = 200.0f;
    [SerializeField]
    private float MAX_SPEED = 100.0f;
    [SerializeField]
    private float TURN_RATE = 0.5f;
    /// <summary>
    /// Shots per second while fire is held; 3 gives a 1/3 second gap between projectiles.
    /// </summary>
    [SerializeField]
    private float FIRE_RATE_PER_SECOND = 3f;

    [SerializeField] private GameObject projectile;

    GameObject _LvlMan;
    private bool _thrusting,  _firing;

    private bool fireCooldownActive;

    private Rigidbody2D _rigidbody;
    private SoundEventPush _sound;

    /// <summary>
    /// 1 turns counterclockwise, -1 clockwise, 0 applies no torque.
    /// </summary>
    private int _currentTurnDirection;
    void Awake()
    {
        _rigidbody = gameObject.GetComponent<Rigidbody2D>();
        _sound = gameObject.GetComponent<SoundEventPush>();
        _LvlMan = GameObject.FindGameObjectWithTag("LevelManager");
    }

    void Update()
    {
        Turn(_currentTurnDirection);
        if ( _thrusting ){
            Thrust();
        }
        if ( _firing ){
            // A coroutine starts every frame while fire is held, but each one that finds the
            // cooldown active exits at once, so only one projectile spawns per cooldown period.
            StartCoroutine(FirePattern());
        }
    }

    private void Turn( int direction ){
        _rigidbody.AddTorque(direction * TURN_RATE);
    }

    private void Thrust(){
        // No force is added while speed is above MAX_SPEED, so speed can only rise past the cap by
        // the last push that crossed it.
        if(_rigidbody.velocity.magnitude > MAX_SPEED){
            Debug.Log("Max Speed Reached ("+MAX_SPEED+")");
        }else{
            _rigidbody.AddForce(transform.up * ACCEL_RATE);
        }
    }

    private IEnumerator FirePattern(){
        // Cool Down Firing
        if(fireCooldownActive){ yield break; };
        fireCooldownActive = true;

        SpawnProjectile();

        _sound.OnPlayAudio(SoundCueScript.playerFireCueNum);

        yield return new WaitForSeconds(1f/FIRE_RATE_PER_SECOND);

        fireCooldownActive = false;

    }

    public void SpawnProjectile(){
        GameObject proj = Instantiate(projectile, new Vector3(transform.position.x, transform.position.y, -2), transform.rotation);
        proj.SetActive(true);
        proj.GetComponent<Laser>().KillOld();
        proj.GetComponent<Rigidbody2D>().AddForce(transform.up * proj.GetComponent<Laser>().speed);
    }
    public void OnFire(InputAction.CallbackContext input){
        if ( input.started ){
            _firing = true;
        }
        if (input.canceled){
            _firing = false;
            // Clearing the cooldown on release lets the next press fire at once instead of waiting
            // out the remaining gap.
            fireCooldownActive = false;
        }
    }

    public void OnTurn(InputAction.CallbackContext input){
        _currentTurnDirection = 0;
        Vector2 vec = input.ReadValue<Vector2>();
        // Only exact left or right vectors turn the ship; diagonals and the zero vector sent on
        // release both leave the direction at 0.
        if(vec == Vector2.left){
            _currentTurnDirection = 1;
        }else if(vec == Vector2.right){
            _currentTurnDirection = -1;
        }
    }
    
    public void OnThrust(InputAction.CallbackContext input){
        if ( input.started ){
            _thrusting = true;
        }
        if(input.canceled){
            _thrusting = false;
        }
    }

    public void kill(){
        gameObject.SetActive(false); 
        _sound.OnPlayAudio(SoundCueScript.playerExplosionCueNum);
        // Destroy(this) removes only this component; the already deactivated GameObject stays in
        // the scene.
        Destroy(this);
    }
    public void OnTriggerEnter2D(Collider2D other){
        switch(other.gameObject.tag){
            case "AProjectile":
                kill();
                break;
            case "Asteroid":
                kill();
            break;
            default:
                break;
        }
    }
}
