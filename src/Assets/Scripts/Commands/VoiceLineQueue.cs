/*
 * Plays five assigned audio sources one at a time in a fixed order. Start loads the queue, and
 * each PlayNext call stops the current source and starts the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class VoiceLineQueue : MonoBehaviour
{

    private Queue<AudioSource> q = new Queue<AudioSource>();
    public AudioSource phase1;
    public AudioSource phase2;
    public AudioSource phase3;
    public AudioSource phase4;
    public AudioSource phase5;
    private AudioSource currentPhase;

    // Start is called before the first frame update
    
    void Start()
    {
        q.Enqueue(phase1); 
        q.Enqueue(phase2);
        q.Enqueue(phase3);
        q.Enqueue(phase4);
        q.Enqueue(phase5);
    }
    public void PlayNext() {
        if(q.Count != 0) {
            if(currentPhase != null) {
                currentPhase.Stop();
            }
            currentPhase = q.Dequeue();
            currentPhase.Play();
            // The volume is read from MusicController.volume each time a new source starts.
            currentPhase.volume = MusicController.volume;
        }
        else {
            // Once all five sources have been dequeued, this only stops the last one.
            currentPhase.Stop();
        }
    }
}
