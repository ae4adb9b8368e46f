using UnityEngine;

/*
Script for screen wrapping all entities within the game as they traverse
the edge of the screen and loop onto the other side of the screen.
 */
public class ScreenLoopManager : MonoBehaviour
{
    private float height;
    private float width;
    
    //Attach Lister
    void Start()
    {
        PlayerPrefs.DeleteAll();
        ScreenLooper.loopMe += ScreenLooper_loopMe;
        height = Camera.main.orthographicSize * 2;
        width = height * Camera.main.aspect; //grab Dimensions
    }

    void OnDestroy()
    {
        ScreenLooper.loopMe -= ScreenLooper_loopMe;
    }


    public void ScreenLooper_loopMe(GameObject obj)
    {
        Debug.Log("Looping");

        var height = Camera.main.orthographicSize * 2;
        var width = height * Camera.main.aspect; //dimensions of screen

        //if leaving screen limits, flip to other side.
        if (obj.transform.position.x > width / 2) //offset by half the dimensions because of x/y dimension similar to a graph from -3 - 3. So size = 6, 1/2 is 3.
        {
            //greater than half on this axis of the screen
            obj.transform.position = new Vector3((width / 2) * -1, obj.transform.position.y, -2);
        }

        else if (obj.transform.position.x < (width / 2) * -1)
        {
            obj.transform.position = new Vector3((width / 2), obj.transform.position.y, -2);
        }

        //if height goes off screen
        if (obj.transform.position.y > height / 2)
        {
            obj.transform.position = new Vector3(obj.transform.position.x, (height / 2) * -1, -2);
        }
        else if (obj.transform.position.y < (height / 2) * -1)
        {
            obj.transform.position = new Vector3(obj.transform.position.x, height / 2, -2);
        }
    }
}
