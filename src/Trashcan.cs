/*
 * Discards released items dropped on the can, except types 2 and 7, and a click on the can with
 * nothing over it clears the whole table.
 */
using UnityEngine;
public class Trashcan : MonoBehaviour
{
    bool hasObjectOver;
    void OnTriggerStay2D(Collider2D other)
    {
        // Any collider staying in the trigger sets the flag, not only a Dragable, and leaving
        // clears it, so a click is ignored while something rests on the can.
        hasObjectOver = true;
        if (other.gameObject.GetComponent<Dragable>() != null)
        {
            if (other.gameObject.GetComponent<Dragable>().type != 2)
            {
                if (other.gameObject.GetComponent<Dragable>().type != 7)
                {
                    if (!other.gameObject.GetComponent<Dragable>().isHeld)
                    {
                        SceneController.control.RemoveFromTable(other.gameObject);
                        SceneController.control.trashSound.pitch = Random.Range(0.9f, 1.1f);
                        SceneController.control.trashSound.Play();

                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        hasObjectOver = false;
    }

    void OnMouseDown()
    {
        if (!hasObjectOver)
        {
            SceneController.control.Clear();
            SceneController.control.trashSound.pitch = Random.Range(0.9f, 1.1f);
            SceneController.control.trashSound.Play();
        }
    }
}
