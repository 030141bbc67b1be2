/*
 * Waits three seconds after the scene starts, then loads the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadScreen : MonoBehaviour
{
    void Start()
    {
        Invoke("GotoMenu", 3f);
    }

    void GotoMenu()
    {
        SceneManager.LoadScene("menu");
    }
}
