/*
 * Keeps this object under the mouse pointer each frame, converting screen to world coordinates for
 * X and Y while preserving its own Z; the camera is taken from SceneController when unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class Magnifier : MonoBehaviour
{
    public Camera mainCamera;
    void Update()
    {

        if (mainCamera == null)
        {
            mainCamera = SceneController.control.cam;
        }

        transform.position = new Vector3(mainCamera.ScreenToWorldPoint(Input.mousePosition).x, mainCamera.ScreenToWorldPoint(Input.mousePosition).y, transform.position.z);

    }
}
