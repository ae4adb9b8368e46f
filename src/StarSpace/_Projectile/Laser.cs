/*
 * A projectile that schedules its own destruction after a lifetime when it starts, and can also be
 * removed at once.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField]
    public float speed = 500;
    [SerializeField]
    private float lifeTimer = 6;
    private Rigidbody2D _rigidbody;

    // Start is called before the first frame update
    void Start()
    {   
        KillOld();
    }

    public void KillOld(){
        // Destruction is delayed by lifeTimer seconds, 6 by default.
        Destroy(gameObject, lifeTimer);
    }
    private void OnTriggerEnter2D(Collider2D other){
    }
    /// <summary>
    /// Removes the projectile immediately rather than after the lifetime.
    /// </summary>
    public void kill(){
        Destroy(gameObject);
    }
}
