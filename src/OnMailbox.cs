/*
 * Settles contracts posted into the mailbox. A released type 3 Dragable is read as an OnContract,
 * so every type 3 item needs that component.
 */
using UnityEngine;
public class OnMailbox : MonoBehaviour
{
    OnContract thisContract;
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Dragable>() != null)
        {
            if (other.gameObject.GetComponent<Dragable>().type == 3)
            {
                if (!other.gameObject.GetComponent<Dragable>().isHeld)
                {
                    thisContract = other.gameObject.GetComponent<OnContract>();
                    if (thisContract.isSigned)
                    {
                        // A signed contract charges its cost to earnings or to score, as its flag
                        // says. A reward from score is not added directly but goes through Payday,
                        // which spawns money items that raise the score only once they are bagged.
                        if (thisContract.payInIncome)
                        {
                            SceneController.control.earnings -= thisContract.amountToPay;
                        }
                        else
                        {
                            GameController.control.score -= thisContract.amountToPay;
                        }

                        if (thisContract.gainInIncome)
                        {
                            SceneController.control.earnings += thisContract.amountToGain;
                        }
                        else
                        {
                            SceneController.control.Payday(thisContract.amountToGain);
                        }

                        // The upfront fee applies only to contracts with small text.
                        if (thisContract.hasSmallText)
                        {
                            if (thisContract.feeInIncome)
                            {
                                SceneController.control.earnings -= thisContract.amountFee;
                            }
                            else
                            {
                                GameController.control.score -= thisContract.amountFee;
                            }
                        }
                    }
                    else
                    {
                        // Posting an unsigned contract costs a tenth of the score, truncated: a
                        // score of 157 drops by 15 to 142.
                        GameController.control.score -= (int)(GameController.control.score / 10f);
                    }

                    // Either way, the contract leaves stuffOnTable and is destroyed.
                    SceneController.control.RemoveFromTable(other.gameObject);
                    thisContract = null;
                    SceneController.control.paperSound.pitch = Random.Range(0.9f, 1.1f);
                    SceneController.control.paperSound.Play();

                }
            }
        }
    }
}
