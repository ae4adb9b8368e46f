/*
 * Runs one asteroid that can be sized from 1 to 3 and, when hit by a red laser, splits into
 * smaller asteroids before removing itself and adding to the score. Explode spawns size - 1 copies
 * of asteroidPrefab one size smaller, each starting with the parent's velocity plus a push whose
 * direction getSplitDirection rotates by the spread angle. The touched flag keeps one asteroid
 * from exploding twice.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Asteroid : MonoBehaviour
{
    [SerializeField]
    public int _size = 1;
    [SerializeField]
    private float _scaleModifier = 1.0f;
    [SerializeField]
    private GameObject asteroidPrefab;
    [SerializeField]
    private float spreadFactor;
    public Sprite size3;
    public Sprite size2;
    public Sprite size1;
    private bool touched = false;
    private SoundEventPush _sound;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.name = "Asteroid";
        _sound = gameObject.GetComponent<SoundEventPush>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setSize(int size)
    {
        _size = size;
        float scale = 1;
        switch (size)
        {
            case 3:
                gameObject.GetComponent<SpriteRenderer>().sprite = size3;
                // With _scaleModifier 1, size 3 scales to 2.97, size 2 to 0.88 and size 1 to 0.44;
                // any other size keeps the large sprite at scale 1 while _size still takes the
                // given value.
                scale = _scaleModifier * size * size * 0.33f;
                break;
            case 2:
                gameObject.GetComponent<SpriteRenderer>().sprite = size2;
                scale = _scaleModifier * size * size * 0.22f;
                break;
            case 1:
                gameObject.GetComponent<SpriteRenderer>().sprite = size1;
                scale = _scaleModifier * size * 0.44f;
                break;
            default:
                gameObject.GetComponent<SpriteRenderer>().sprite = size3;
                break;
        }
        transform.localScale = new Vector3(scale, scale, scale);
    }
    public void Explode()
    {
        if (_size > 1)
        {
            // A size 3 asteroid spawns two of size 2, each of which later spawns one of size 1;
            // size 1 spawns none.
            for (int i = 0; i < _size - 1; i++)
            {
                GameObject asteroid = Instantiate(asteroidPrefab, new Vector3(transform.position.x, transform.position.y, -2), transform.rotation);
                asteroid.GetComponent<Rigidbody2D>().velocity = gameObject.GetComponent<Rigidbody2D>().velocity;
                asteroid.GetComponent<Asteroid>().setSize(_size - 1);
                asteroid.GetComponent<Asteroid>().AddMomentum(getSplitDirection(i, _size - 1), 1f);
                asteroid.name = "Asteroid";
                asteroid.SetActive(true);
            }
        }
        kill();
    }

    private Vector2 getSplitDirection(int i, int numChildren)
    {
        Vector2 vec = gameObject.GetComponent<Rigidbody2D>().velocity;
        float maxAngle = 90 * spreadFactor;
        // With spreadFactor 1 and two children, maxAngle is 90, giving -45 degrees for i = 0 and 0
        // for i = 1; a single child always gets 0.
        float angle = (maxAngle * (i + 1) / numChildren) - maxAngle;
        for(int j = 0; j < numChildren; j++ )
        {
            if(i == j)
            {
                // The loop rotates exactly once, when j equals i, and the parent's velocity is
                // rotated without being normalized, so faster parents push their pieces harder.
                vec = Quaternion.Euler(0f,0f,angle)*vec;
            }
        }
        return vec;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        switch(other.gameObject.name){
            // Matches by name, and Unity names an instantiated copy of a prefab with a "(Clone)"
            // suffix.
            case "RedLaser(Clone)":
                if(!touched){
                    touched = true;
                    other.gameObject.GetComponent<Laser>().kill();
                    Explode();
                }
            break;
        }
    }

    public void AddMomentum(Vector2 direction, float modifier)
    {
        // 100 / _size is integer division, giving 100 for size 1, 50 for size 2 and 33 for size 3.
        gameObject.GetComponent<Rigidbody2D>().AddForce((modifier * (100/_size)) * direction);
    }

    public void kill(){
        Destroy(gameObject);
        _sound.OnPlayAudio(SoundCueScript.asteroidExplosionCueNum);
        // Smaller asteroids score more: 30 for size 1, 20 for size 2 and 10 for size 3.
        LevelCarriedData.addIntToscore(40-_size*10);
    }
}
