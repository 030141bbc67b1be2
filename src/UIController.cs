/*
 * Each frame writes score, earnings truncated to an integer, and stress with a percent sign into
 * whichever Text fields are assigned; stress reads as a percent because the game ends at 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public Text scoreText;
    public Text incomeText;
    public Text stressText;

    void Update()
    {

        if (scoreText != null)
        {
            scoreText.text = GameController.control.score.ToString();
        }

        if (incomeText != null)
        {
            incomeText.text = ((int)SceneController.control.earnings).ToString();
        }

        if (stressText != null)
        {
            stressText.text = ((int)SceneController.control.stress).ToString() + "%";
        }
    }
}
