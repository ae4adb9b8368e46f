using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

//queues up text to play
public class TextQueue : MonoBehaviour
{

    public string phase1;
    public string phase2;
    public string phase3;
    public string phase4;
    public string phase5;

    Queue<string> q = new Queue<string>();
    private string currentPhase;

    private TextMeshProUGUI _tm;

    // Start is called before the first frame update
    void Start()
    {
        //insert all lines into queue
        //can program in inspector, but I'd rather set it here.
        q.Enqueue(phase1);
        q.Enqueue(phase2);
        q.Enqueue(phase3);
        q.Enqueue(phase4);
        q.Enqueue(phase5);
        _tm = gameObject.GetComponent<TextMeshProUGUI>();
    }

    public void PlayNext()
    {
        if (q.Count != 0)
        {
            currentPhase = q.Dequeue(); //removes string from the queue and returns it
            _tm.text = currentPhase;
        }

        else
        {
            return;
        }
    }
}
