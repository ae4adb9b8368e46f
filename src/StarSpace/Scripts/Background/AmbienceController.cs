using UnityEngine;

public class AmbienceController : MonoBehaviour
{
    public AudioSource source;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(source != null && !source.isPlaying){
            source.Play();
        }
    }
}
