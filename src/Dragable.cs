/*
 * Gives a table item an integer type that other scripts compare against, and a click toggles
 * isHeld. While held, the item tracks the mouse in world X and Y but keeps its own Z.
 */
using UnityEngine;

public class Dragable : MonoBehaviour
{
    public int type;
    public bool isHeld;
    public Camera mainCamera;

    void Update()
    {
        if (mainCamera == null)
        {
            mainCamera = SceneController.control.cam;
        }

        if (isHeld)
        {
            transform.position = new Vector3(mainCamera.ScreenToWorldPoint(Input.mousePosition).x, mainCamera.ScreenToWorldPoint(Input.mousePosition).y, transform.position.z);
        }
    }

    void OnMouseDown()
    {
        isHeld = !isHeld;
    }
}
