/*
 * Banks money dropped into this bag. When a released Dragable whose type equals the bag's type
 * stays in the trigger, it is removed from the table and its type is added to score, so a type 5
 * item adds 5, with the coin sound played at a slightly random pitch.
 */
using UnityEngine;

public class OnBag : MonoBehaviour
{
    public int type;
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<Dragable>() != null)
        {
            if (other.gameObject.GetComponent<Dragable>().type == type)
            {
                if (!other.gameObject.GetComponent<Dragable>().isHeld)
                {
                    SceneController.control.RemoveFromTable(other.gameObject);
                    GameController.control.score += type;
                    SceneController.control.coinDropSound.pitch = Random.Range(0.9f, 1.1f);
                    SceneController.control.coinDropSound.Play();
                }
            }
        }
    }
}
