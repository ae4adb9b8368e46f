using UnityEngine;

/*
Basic screen loop taht cycles through entities that go off-screen.
 */
public class ScreenLooper : MonoBehaviour
{
    //Creating local variables.
    private float height;
    private float width;

    //Class-wide publishers so events can be published on a needed basis.
    public static event System.Action<GameObject> loopMe; //GameObject is what will be fed to the screen transition by which shot it identifies as needing to transition on the other side of the screen.

    //Do some basic dimension math.
    void Start()
    {
        height = Camera.main.orthographicSize * 2;
        width = height * Camera.main.aspect;
    }

    //Publish an event if our gameObject is off-screen in any capacity.
    void Update()
    {
        if (transform.position.x > width / 2 || transform.position.x < (width / 2) * -1 || transform.position.y > height / 2 || transform.position.y < (height / 2) * -1)
        {
            loopMe(gameObject); //screen is +- Camera.main.orthographicSize, and it's x is the aspect ratio of the camera * the height. (GameObject is picked up by ScreenLoopManager.)
        }
    }
}
