using UnityEngine;
using UnityEngine.UI;

/*
Script for sending out a push for directives to play sound cues. 
Allows sound cues to be recorded in recordings using cue num.
 */
public class SoundEventPush : MonoBehaviour
{
    //attach GameObject
    public static event System.Action<float> playMe;

    public float registeredCueNum; //use for inspector version so we can set a cue number per button fire. Otherwise shouldn't be used.

    public void OnPlayAudio() //use when we are playing audio from inspector. Different values for what to play being registred to each.
    {
        OnPlayAudio(registeredCueNum);
    }

    public void OnPlayAudio(float cueNum) //use this when we manually dictate what sound we play. IE when a projectile cue.
    {
        if (cueNum != 0) { //if 0, we ignore.
            Debug.Log("Play sound " + cueNum);
            playMe(cueNum);
        }
    }
}
