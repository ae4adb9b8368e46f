using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using TMPro;

//manager for text and voicelines as well as the button prompts.
public class TutorialManagerController : MonoBehaviour
{
    public GameObject VoiceLineManager;
    public GameObject TextManager;

    public GameObject MiddleUIText;

    private VoiceLineQueue _VLQ;
    private TextQueue _TQ;
    private TextMeshProUGUI _tm;

    [SerializeField]
    private int numPhases = 5;

    private int phaseNum; //current phase
    private bool goToNextPhase;

    //FSM from here for simple progression. This is for singular phase.
    IEnumerator TutorialStage()
    {
        //unlocks input block only when action is made. 
        while (!goToNextPhase)
        {
            //dummy loop
            yield return null; //this is what makes it stay there and wait for input
        }
        // Cleared here so one press advances exactly one phase.
        goToNextPhase = false;

        _VLQ.PlayNext();
        _TQ.PlayNext();
        phaseNum += 1;

        //if we're on the last phase
        if (phaseNum == numPhases)
        {
            Debug.Log("Loading Level");
            // Reset on entry so the countdown always runs the full ten seconds.
            TimeTillLevelLoad = 10; //10 seconds till level loads.
            while (TimeTillLevelLoad > 0)
            {
                //do countdown logic here
                if (TimeTillLevelLoad <= 3)
                {
                    Debug.Log(TimeTillLevelLoad);
                    int val = (int)TimeTillLevelLoad;
                    // Shows the next whole second: 2.4 left displays 3, 0.2 left displays 1.
                    _tm.text = (val + 1).ToString();
                }

                // A non-special yield value just waits one frame, so the countdown drops by one
                // frame's deltaTime per loop.
                yield return TimeTillLevelLoad;

                TimeTillLevelLoad -= Time.deltaTime;
            }
            StartCoroutine(LoadLevelAsync());
        }
    }

    IEnumerator LoadLevelAsync()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Level"); //loads new scene

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    private float TimeTillLevelLoad = 10; //10 seconds till level loads.

    // Start is called before the first frame update
    void Start()
    {
        _VLQ = VoiceLineManager.GetComponent<VoiceLineQueue>();
        _TQ = TextManager.GetComponent<TextQueue>();
        _tm = MiddleUIText.GetComponent<TextMeshProUGUI>();
    }

    public void OnProceed(InputAction.CallbackContext input) //action called when we press a button.
    {
        // Only the started phase counts, so performed and canceled callbacks for the same press do
        // not advance extra phases.
        if (input.started) //make sure it's a discrete action.
        {
            goToNextPhase = true; //unblocks current phase
        }
    }


    // Update is called once per frame
    void Update()
    {
        StartCoroutine(TutorialStage()); //activate first dialogue
    }
}
