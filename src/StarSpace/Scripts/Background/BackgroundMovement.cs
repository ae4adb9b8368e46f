/*
 * Offsets the background slightly toward the pointer's world position each frame, with the
 * position fed by the input system's look callback.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class BackgroundMovement : MonoBehaviour
{
    [SerializeField]
    private float floatAmount = 0.001f;

    private Vector2 _mousePos;
    void Start() {
        
    }
    void Update() {
        // A pointer at world (4, 2) with floatAmount 0.001 gives an offset of (0.004, 0.002).
        Vector3 temp = new Vector3(_mousePos.x*floatAmount, _mousePos.y*floatAmount, 0); 
        transform.localPosition = temp+Vector3.back;
    }
    public void OnLook (InputAction.CallbackContext input) {
        // Errors are logged, so the callback never throws.
        try{
            _mousePos = input.ReadValue<Vector2>();
            _mousePos = Camera.main.ScreenToWorldPoint(_mousePos);
        }
        catch(System.Exception e){
            Debug.Log(e.Message);
        }
    }
}
