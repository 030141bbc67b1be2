/*
 * Holds one contract's terms and signature state. SceneController calls Setup right after
 * spawning; Setup rolls whether the cost and the reward are each a share of earnings or a fixed
 * sum taken from the current score, then writes the labels. Small-text contracts also roll an
 * upfront fee and use other ranges. Holding the type 2 Dragable over the contract signs it, and
 * OnMailbox later reads these fields to settle it.
 */
using UnityEngine;

public class OnContract : MonoBehaviour
{
    public bool isSigned;
    public int amountToPay;
    public int amountFee;
    public float percentToPay;
    public float percentFee;
    public bool payInIncome;
    public int amountToGain;
    public float percentToGain;
    public bool gainInIncome;
    private int coinToss;

    public TextMesh payText;
    public TextMesh gainText;
    public TextMesh smallText;

    public GameObject signature;

    public bool hasSmallText;
    public bool feeInIncome;

    public void Setup()
    {
        if (!hasSmallText)
        {
            // The integer Random.Range excludes its maximum, so each toss gives 0 or 1 with even
            // odds; the flags are only ever set to true here.
            coinToss = Random.Range(0, 2);
            if (coinToss == 1)
            {
                payInIncome = true;
            }
            coinToss = Random.Range(0, 2);
            if (coinToss == 1)
            {
                gainInIncome = true;
            }

            if (payInIncome)
            {
                // The amount uses the unrounded percent, and the label truncates it to one
                // decimal: 3.47 percent of 1000 earnings gives amountToPay 34 and the text 3.4%
                // income.
                percentToPay = Random.Range(0.1f, 10f);
                amountToPay = (int)(SceneController.control.earnings * (percentToPay / 100f));
                percentToPay = (int)(percentToPay * 10f) / 10f;
                payText.text = percentToPay.ToString() + "% income";
            }
            else
            {
                // Fixed sums are 1 to 50 percent of the score, truncated: 12.5 percent of 200
                // shows 25.
                percentToPay = Random.Range(1f, 50f);
                amountToPay = (int)(GameController.control.score * (percentToPay / 100f));
                payText.text = amountToPay.ToString();
            }

            if (gainInIncome)
            {
                percentToGain = Random.Range(0.1f, 10f);
                amountToGain = (int)(SceneController.control.earnings * (percentToGain / 100f));
                percentToGain = (int)(percentToGain * 10f) / 10f;
                gainText.text = percentToGain.ToString() + "% income";
            }
            else
            {
                percentToGain = Random.Range(1f, 50f);
                amountToGain = (int)(GameController.control.score * (percentToGain / 100f));
                gainText.text = amountToGain.ToString();
            }
        }
        else
        {
            // Here the cost is lower (0.1 to 2 percent of income or 1 to 10 percent of score) and
            // the reward higher (5 to 30 percent of income or 10 to 100 percent of score). The fee
            // in the small print takes 10 to 20 percent of income or 20 to 50 percent of score.
            coinToss = Random.Range(0, 2);
            if (coinToss == 1)
            {
                payInIncome = true;
            }
            coinToss = Random.Range(0, 2);
            if (coinToss == 1)
            {
                gainInIncome = true;
            }
            coinToss = Random.Range(0, 2);
            if (coinToss == 1)
            {
                feeInIncome = true;
            }

            if (payInIncome)
            {
                percentToPay = Random.Range(0.1f, 2f);
                amountToPay = (int)(SceneController.control.earnings * (percentToPay / 100f));
                percentToPay = (int)(percentToPay * 10f) / 10f;
                // The asterisk on the cost label matches the one that opens smallText.
                payText.text = percentToPay.ToString() + "% income *";
            }
            else
            {
                percentToPay = Random.Range(1f, 10f);
                amountToPay = (int)(GameController.control.score * (percentToPay / 100f));
                payText.text = amountToPay.ToString() + " *";
            }

            if (gainInIncome)
            {
                percentToGain = Random.Range(5f, 30f);
                amountToGain = (int)(SceneController.control.earnings * (percentToGain / 100f));
                percentToGain = (int)(percentToGain * 10f) / 10f;
                gainText.text = percentToGain.ToString() + "% income";
            }
            else
            {
                percentToGain = Random.Range(10f, 100f);
                amountToGain = (int)(GameController.control.score * (percentToGain / 100f));
                gainText.text = amountToGain.ToString();
            }

            if (feeInIncome)
            {
                percentFee = Random.Range(10f, 20f);
                amountFee = (int)(SceneController.control.earnings * (percentFee / 100f));
                percentFee = (int)(percentFee * 10f) / 10f;
                smallText.text = "*Pay up front as an additional fee " + percentFee.ToString() + " % income";
            }
            else
            {
                percentFee = Random.Range(20f, 50f);
                amountFee = (int)(GameController.control.score * (percentFee / 100f));
                smallText.text = "*Pay up front as an additional fee " + amountFee.ToString();
            }
        }
    }

    /// <summary>
    /// Signing needs the type 2 Dragable still held while over the contract. The signature's active
    /// state guards the block, so isSigned is set and the sound plays only once.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Dragable>() != null)
        {
            if (other.gameObject.GetComponent<Dragable>().type == 2)
            {
                if (other.gameObject.GetComponent<Dragable>().isHeld)
                {
                    if (!signature.activeInHierarchy)
                    {
                        signature.SetActive(true);
                        isSigned = true;
                        SceneController.control.signSound.pitch = Random.Range(0.9f, 1.1f);
                        SceneController.control.signSound.Play();
                    }
                }
            }
        }
    }
}
