using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundCueScript : MonoBehaviour
{
    /*
        This script is used to play sounds based on mapped corresponding cue numbers.
        It is attached to the AudioManager GameObject to make sure GameObjects attached to it are in the same corresponding scenes.
     */

    AudioSource source;

    //SFX
    [SerializeField] private AudioClip playerFire;
    [SerializeField] private AudioClip enemyFire;
    [SerializeField] private AudioClip playerExplosion;
    [SerializeField] private AudioClip asteroidExplosion;
    [SerializeField] private AudioClip enemyExplosion;

    private float volume = 0.5f;

    //Use cue number otherwise we can't reference them when loading from a file.
    //I.e. We can't get sound per given object unless we use a universal element. If we referenced the object's AudioClip, we can't do this because they will all
    //use their own eventually creating a scalar number of unique AudioClip objects to retrieve from a recording.
    public static float playerFireCueNum = 1;
    public static float enemyFireCueNum = 2;
    public static float playerExplosionCueNum = 3;
    public static float asteroidExplosionCueNum = 4;
    public static float enemyExplosionCueNum = 5;

    // Start is called before the first frame update.
    void Start()
    {
        source = gameObject.GetComponent<AudioSource>(); //picks up our audioSource.
        SoundEventPush.playMe += SoundEventPush_playMe;
    }

    void OnDestroy()
    {
        SoundEventPush.playMe -= SoundEventPush_playMe;
    }

    public void SoundEventPush_playMe(float cueNum) //use floats for ease of storing to a file.
    {
        if (source == null)
        {
            Debug.Log("Source is NULL!!");
        }

        switch (cueNum)
        {
            case 1: //playerFire
                if (playerFire == null)
                {
                    Debug.Log("PlayerFire is NULL!!");
                }

                source.PlayOneShot(playerFire, volume);
                break;

            case 2: //enemyFire
                source.PlayOneShot(enemyFire, volume);
                break;

            case 3: //playerExplosion
                source.PlayOneShot(playerExplosion, volume);
                break;

            case 4: //asteroidExplosion
                source.PlayOneShot(asteroidExplosion, volume);
                break;

            case 5: //enemyExplosion
                source.PlayOneShot(enemyExplosion, volume);
                break;

            default:
                break;
        }

        //if we are recording, send this sound cue number to be played back.
        if (SceneManager.GetActiveScene().name == "Level")
        {
            GameObject.FindGameObjectWithTag("ReplayManager").GetComponent<ReplayRecordingController>().OnSoundCue(cueNum);
        }
    }
}
