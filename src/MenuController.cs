/*
 * Button handlers that load the game or scoreboard scene by name, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MenuController : MonoBehaviour
{

    public void StartGame()
    {
        SceneManager.LoadScene("game");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void Scores()
    {
        SceneManager.LoadScene("scoreboard");
    }
}
