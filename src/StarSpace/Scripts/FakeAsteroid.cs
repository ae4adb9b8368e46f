/*
 * Sets the sprite and uniform scale of a stand-alone asteroid from a size of 1, 2 or 3, following
 * the same scale table as Asteroid but without a scale modifier, and removes its object on kill.
 */
using UnityEngine;

public class FakeAsteroid : MonoBehaviour
{
    public Sprite size3;
    public Sprite size2; 
    public Sprite size1;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.name = "FAsteroid";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void setSize(float size){
        float scale = 1;
        switch (size){
            case 3:
                gameObject.GetComponent<SpriteRenderer>().sprite = size3;
                // Size 3 gives 3 * 3 * 0.33 = 2.97, size 2 gives 0.88 and size 1 gives 0.44; any
                // other value keeps the large sprite at scale 1.
                scale = size*size * 0.33f;
                break;
            case 2:
                gameObject.GetComponent<SpriteRenderer>().sprite = size2;
                scale = size*size * 0.22f;
                break;
            case 1:
                gameObject.GetComponent<SpriteRenderer>().sprite = size1;
                scale = size * 0.44f;
                break;
            default:
                gameObject.GetComponent<SpriteRenderer>().sprite = size3;
                break;
        }
        transform.localScale = new Vector3(scale,scale,scale);
    }
    public void kill(){
        Destroy(gameObject);
    }
}
