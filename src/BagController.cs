/*
 * Reveals bags as money of matching value appears. At Start each bag's OnBag type becomes its
 * threshold in values, and only the first bag stays visible. Then every eleventh frame CheckBags
 * activates any bag whose threshold is met by the type of some Dragable in SceneController's
 * shared stuffOnTable list.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagController : MonoBehaviour
{
    public GameObject[] bags;
    public int[] values;
    void Start()
    {
        values = new int[bags.Length];

        for (int i = 0; i < bags.Length; i++)
        {
            values[i] = bags[i].GetComponent<OnBag>().type;
        }

        for (int i = 0; i < bags.Length; i++)
        {
            bags[i].SetActive(false);
        }

        bags[0].SetActive(true);
    }

    int framecounter = 0;
    /// <summary>
    /// The counter runs from 0 to 10, so ten frames only count and the eleventh runs the scan.
    /// </summary>
    void Update()
    {

        if (framecounter < 10)
        {
            framecounter++;
        }
        else
        {
            CheckBags();
            framecounter = 0;
        }
    }

    void CheckBags()
    {

        for (int i = 0; i < bags.Length; i++)
        {
            for (int j = 0; j < SceneController.control.stuffOnTable.Count; j++)
            {
                if (SceneController.control.stuffOnTable[j].GetComponent<Dragable>().type >= values[i])
                {
                    if (!bags[i].activeInHierarchy)
                    {
                        bags[i].SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Activates bags 0 to bagNo minus 1; a bagNo above bags.Length throws.
    /// </summary>
    public void EnableBagsUpTo(int bagNo)
    {
        for (int i = 0; i < bagNo; i++)
        {
            bags[i].SetActive(true);
        }
    }
}
