/*
 * Once GameController has loaded the table, fills the attached Text with the ten best scores: a
 * copy of scoreList is sorted, and each line shows the name, a tab, then the score.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ScoreBoard : MonoBehaviour
{
    bool hasUpdated;
    public List<ScoreHolder> scoresListList;
    Text scoreListText;
    void Start()
    {
        scoresListList = new List<ScoreHolder>();
        scoreListText = GetComponent<Text>();
    }

    void Update() {
        if (GameController.control.isLoaded)
        {
            if (!hasUpdated)
            {
                scoresListList = new List<ScoreHolder>();
                scoreListText = GetComponent<Text>();
                hasUpdated = true;
                UpdateScores();
            }
        }

    }

    void UpdateScores()
    {
        for (int i = 0; i < GameController.control.scoreList.Length; i++)
        {
            scoresListList.Add(GameController.control.scoreList[i]);
        }

        // The parameters are swapped, so the second entry is compared to the first, which puts the
        // highest score first.
        scoresListList.Sort(delegate (ScoreHolder p2, ScoreHolder p1) {
            return p1.score.CompareTo(p2.score);
        });

        for (int i = 0; i < 10 && i < scoresListList.Count; i++)
        {
            // Lines are appended, so any text already in the component stays above them.
            scoreListText.text += scoresListList[i].ID + " : \t" + scoresListList[i].score.ToString() + "\n";
        }
    }
}
