/*
 * Drives the scoreboard scene: it shows the final score, and whenever comesFromGame is false it
 * swaps the entry screen for the score list.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ScoreMenuController : MonoBehaviour
{
    public GameObject enterScreen;
    public GameObject scoreScreen;
    public Text FinalScoreText;
    public InputField scoreNameInput;

    void Start()
    {
        FinalScoreText.text = GameController.control.score.ToString();
    }

    void Update()
    {
        if (!GameController.control.comesFromGame)
        {
            enterScreen.gameObject.SetActive(false);
            scoreScreen.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A blank name saves nothing, but the score still resets to 10, and clearing comesFromGame
    /// makes the next Update switch to the score list.
    /// </summary>
    public void SubmitScore()
    {

        if (scoreNameInput.text != null)
        {
            if (scoreNameInput.text != "")
            {
                GameController.control.ScoreEntered(scoreNameInput.text);
            }
        }
        GameController.control.score = 10;
        GameController.control.comesFromGame = false;
    }

    public void ReturnToMenu()
    {
        SceneManager.LoadScene("menu");
    }
}
