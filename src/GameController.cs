/*
 * Persistent singleton holding the running score and the high score table. Awake reads scores.json
 * from streaming assets through JsonHelper into scoreList and sets isLoaded. ScoreEntered appends
 * an entry and rewrites the file. The instance survives scene loads, so score carries over from
 * the game scene into the scoreboard scene.
 */
using UnityEngine;
using System.IO;

public class GameController : MonoBehaviour
{
    public static GameController control;
    public float score;

    private string jsonPath;
    private string jsonBackupPath;
    private string jsonContents;
    [HideInInspector] public bool isLoaded = false;
    public ScoreHolder[] scoreList;
    private ScoreHolder[] scoreListHelper;
    public bool comesFromGame;

    void Awake()        //This awake part deals with the creation of controllers
    {
        control = this;
        DontDestroyOnLoad(this);
        InitializeJson();
    }

    void InitializeJson() //this affects the json system
    {
        jsonPath = Application.streamingAssetsPath + "/scores.json";
        jsonBackupPath = Application.streamingAssetsPath + "/scores.last.json";
        jsonContents = File.ReadAllText(jsonPath);
        BuildDatabase();
        isLoaded = true;

    }

    void BuildDatabase()
    {
        scoreList = JsonHelper.FromJson<ScoreHolder>(jsonContents);
    }

    public void SaveDatabaseToJSON()
    {
        // jsonContents is only assigned when the file is first read, so the backup holds the table
        // as it stood at startup.
        File.WriteAllText(jsonBackupPath, jsonContents);
        Debug.Log("Sucessfully generated cards.last.json as backup");
        string json = JsonHelper.ToJson(scoreList, true);
        File.WriteAllText(jsonPath, json);
        Debug.Log("Sucessfully generated cards.json as new master file");
    }

    /// <summary>
    /// Grows the array by one: with three entries stored, the copy fills indices 0 to 2 and the new
    /// name goes to index 3, with the float score truncated to int.
    /// </summary>
    public void ScoreEntered(string nameEntered)
    {
        scoreListHelper = scoreList;
        ScoreHolder newScore = new ScoreHolder { ID = nameEntered };
        scoreList = new ScoreHolder[scoreListHelper.Length + 1];
        for (int i = 0; i < scoreListHelper.Length; i++)
        {
            scoreList[i] = scoreListHelper[i];
        }

        newScore.score = (int)score;
        scoreList[scoreList.Length - 1] = newScore;

        SaveDatabaseToJSON();
    }
}
