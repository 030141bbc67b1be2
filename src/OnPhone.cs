/*
 * Runs incoming calls. Phonecall starts ringing with a random length between callDurMin and
 * callDurMax. Update counts callDur up and, about every half second, plays the ring and toggles
 * the calling text, and a click answers. A timeout, or a new Phonecall arriving while it still
 * rings, calls FailedToPickup, which costs a tenth of the score; callDur also feeds stress in
 * SceneController.
 */
using UnityEngine;

public class OnPhone : MonoBehaviour
{
    public GameObject callingText;
    public bool isCalling;
    public float callDurMin;
    public float callDurMax;
    float flashing;
    public float callDur;
    public float callDurThis;

    public AudioSource callSound;

    public void Phonecall()
    {
        if (!isCalling)
        {
            isCalling = true;
            callDurThis = Random.Range(callDurMin, callDurMax);
        }
        else
        {
            FailedToPickup();
        }
    }

    public void FailedToPickup()
    {
        isCalling = false;
        callDur = 0;

        GameController.control.score -= (int)(GameController.control.score / 10f);
    }

    void Update()
    {
        if (isCalling)
        {
            callDur += Time.deltaTime;

            if (flashing < 0.5f)
            {
                flashing += Time.deltaTime;
            }
            else
            {
                callSound.Play();
                flashing = 0;
                callingText.SetActive(!callingText.activeInHierarchy);
            }

            if (callDur >= callDurThis)
            {
                FailedToPickup();
            }
        }
        else
        {
            callingText.SetActive(false);
        }
    }

    void OnMouseDown()
    {
        if (isCalling)
        {
            // Answering adds a fifth of the score, truncated, so 250 becomes 300; a click with no
            // call only resets the timer.
            GameController.control.score += (int)(GameController.control.score / 5f);
        }

        isCalling = false;
        callDur = 0;
    }
}
