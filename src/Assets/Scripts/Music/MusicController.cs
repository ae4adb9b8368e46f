/*
 * Plays one of three AudioSources as background music and lets UI buttons step through the tracks,
 * mute them and set their volume. The current track index and the volume are static, so all
 * instances share them, while nowPlaying points at the source in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicController : MonoBehaviour
{
    public bool muted;
    private static int track;
    public static float volume = 1;
    public int numTracks;
    public AudioSource Orchestral;
    public AudioSource Organ;
    public AudioSource Synth;
    private AudioSource nowPlaying;
    // Start is called before the first frame update
    void Start()
    {
        // Random.Range with ints excludes the upper bound, so the first track is 0, 1 or 2.
        track = Random.Range(0, 3);
        PlayTrack(track);
    }

    /// <summary>
    /// Stores the volume for later tracks as well as applying it now; OnVol only changes the
    /// current source.
    /// </summary>
    public void SetVolume(float vol) {
        volume = vol;
        nowPlaying.volume = vol;
    }

    public void SwitchTrack(int track){
        
    }
    // Update is called once per frame
    void Update()
    {
            
    }

    public void OnVol(float input) {
        nowPlaying.volume = input;
    }

    public void PlayTrack(int trackNum) {
        // Indices 0 to 2 select a source; any other value stops the current one and plays nothing.
        switch(trackNum) {
            case 0: 
                Debug.Log("Playing Orch");
                nowPlaying = Orchestral;
                break;
            case 1:
                Debug.Log("Playing Org");
                nowPlaying = Organ;
                break;
            case 2:
                Debug.Log("Playing Synth");
                nowPlaying = Synth;
                break;
            default: 
                nowPlaying.Stop();
                return;
        }
        nowPlaying.Play();
        nowPlaying.volume = volume;
    }

    /// <summary>
    /// Moves the index with wraparound but does not change what is playing.
    /// </summary>
    public void changeTrackNum(int change) {
        track += change;
        if (track >= numTracks) {
            track = 0;
        } else if (track <= -1) {
            track = numTracks-1;
        }
    }

    public void changeTrack(int change) {
        track += change;

        // Wraps around numTracks, e.g. with numTracks 3, track 2 plus 1 becomes 0 and track 0
        // minus 1 becomes 2.
        if (track >= numTracks) {
            track = 0;
        } else if (track <= -1) {
            track = numTracks-1;
        }

        nowPlaying.Stop();
        PlayTrack(track);
    }

    public void OnClick() {
    }
    public void OnNext() {
        changeTrack(1);
    }

    public void OnPrev() {
        changeTrack(-1);
    }

    /// <summary>
    /// Pause and UnPause keep the playback position, so unmuting continues the track where it
    /// stopped.
    /// </summary>
    public void OnMute() {
        if (muted) {
            muted = false;
            nowPlaying.UnPause();
        } else {
            muted = true;
            nowPlaying.Pause();
        }
    }
}
