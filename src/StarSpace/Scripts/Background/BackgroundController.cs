/*
 * Scales the background sprite to the orthographic camera's visible width, and rescales when the
 * product of view height and width differs from the one recorded at Start.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    private float _levelHeight;
    private float _levelWidth;
    private float _resCompare;
    // Start is called before the first frame update
    void Start()
    {
        _levelHeight = Camera.main.orthographicSize * 2;
        _levelWidth = _levelHeight * Camera.main.aspect;
        // Area of the view, used as a single number to detect a resize.
        _resCompare = _levelHeight * _levelWidth;
        changeScaleToScreenSize();
    }

    // Update is called once per frame
    void Update()
    {
        float camHeight = Camera.main.orthographicSize * 2;
        float camWidth = _levelHeight * Camera.main.aspect;
        float resolution = camHeight * camWidth;
        if(_resCompare != resolution){
            changeScaleToScreenSize();
        }
    }

    public void changeScaleToScreenSize(){
        _levelHeight = Camera.main.orthographicSize * 2; 
        // With orthographicSize 5 and aspect 16/9, height is 10 and width is about 17.78, so the
        // scale is about 1.98 on x and y.
        gameObject.transform.localScale = new Vector3(_levelWidth/9,_levelWidth/9,1);
    }
    public Vector2 getRes(){
        // Returns a tenth of the stored width and height.
        return new Vector2(_levelWidth/10,_levelHeight/10);
    }

}
