/*
 * Per-scene singleton driving the desk game. Update advances timers for paydays, contract spawns
 * and phone calls, unlocks features at score thresholds, and ends the game on stress or Escape.
 * stuffOnTable is the shared list of spawned items: SpawnContracts and Payday add to it, OnBag,
 * OnMailbox and Trashcan remove from it through RemoveFromTable or Clear, and its length drives
 * stress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SceneController : MonoBehaviour
{
	public GameObject[] moneyObjects;
	GameObject tempValToSub;
	/// <summary>
	/// The two corner transforms bound the rectangle in which contracts and money spawn.
	/// </summary>
	public Transform lowerLeftCorner;
	Vector2 upperLimit;
	public Transform upperRightCorner;
	Vector2 lowerLimit;

	public float paydayTimer;
	public float paydayFrequency;

	public float contractTimer;
	public float contractFrequency;
	public float contractFrequencyMin;
	public float contractFrequencyMax;

	public float amountOfContracts;

	public float earnings;

	public static SceneController control;

	public List<GameObject> stuffOnTable;
	public float bonus;
	public float multiplier;

	public GameObject contract;
	public GameObject contractSmalltext;
	public GameObject penObj;
	public GameObject mailboxObj;
	public GameObject magnifierObj;
	public GameObject phoneObj;

	public bool contracts;
	public bool smallContracts;
	public bool phone;

	public float phoneTimer;
	public float phoneFrequency;
	public float phoneFrequencyMin;
	public float phoneFrequencyMax;

	public AudioSource coinSound;
	public AudioSource paperSound;
	public AudioSource coinDropSound;
	public AudioSource signSound;
	public AudioSource trashSound;
	public float stress;

	public Camera cam;

	void Awake()        //This awake part deals with the creation of controllers
	{
		control = this;
		upperLimit = upperRightCorner.position;
		lowerLimit = lowerLeftCorner.position;

		contractFrequency = Random.Range(contractFrequencyMin, contractFrequencyMax);
		// Starting one second short of paydayFrequency makes the first payday arrive about a
		// second into the scene.
		paydayTimer = paydayFrequency - 1;

	}

	void Update()
	{

		if (paydayTimer < paydayFrequency)
		{
			paydayTimer += Time.deltaTime;
		}
		else
		{
			paydayTimer = 0;
			Payday((int)earnings);
			// After each payout, earnings grow by bonus plus one percent of themselves, times
			// multiplier: earnings 100, bonus 2 and multiplier 1 give 103.
			earnings += (bonus + (earnings * 0.01f)) * multiplier;
		}

		if (contractTimer < contractFrequency)
		{
			contractTimer += Time.deltaTime;
		}
		else
		{
			contractTimer = 0;
			contractFrequency = Random.Range(contractFrequencyMin, contractFrequencyMax);
			SpawnContracts();
			// Spawning truncates amountOfContracts, so the batch grows by one about every 20
			// spawns; it keeps rising even before contracts unlock.
			amountOfContracts += 0.05f;
		}

		if (phoneTimer < phoneFrequency)
		{
			phoneTimer += Time.deltaTime;
		}
		else
		{
			phoneTimer = 0;
			phoneFrequency = Random.Range(phoneFrequencyMin, phoneFrequencyMax);
			if (phone)
			{
				phoneObj.GetComponent<OnPhone>().Phonecall();
			}
		}

		// Unlocks latch at scores 20, 200 and 500 and are never cleared, even if the score falls
		// later.
		if (!contracts)
		{
			if (GameController.control.score >= 20)
			{
				contracts = true;
			}
		}

		if (!smallContracts)
		{
			if (GameController.control.score >= 200)
			{
				smallContracts = true;
			}
		}

		if (!phone)
		{
			if (GameController.control.score >= 500)
			{
				phone = true;
			}
		}

		if (contracts)
		{
			if (!penObj.activeInHierarchy)
			{
				penObj.SetActive(true);
				mailboxObj.SetActive(true);
			}
		}

		if (smallContracts)
		{
			if (!magnifierObj.activeInHierarchy)
			{
				magnifierObj.SetActive(true);
			}
		}

		if (phone)
		{
			if (!phoneObj.activeInHierarchy)
			{
				phoneObj.SetActive(true);
			}
		}

		// Stress is the count of table items plus the seconds the current call has rung: 90 items
		// and a call ringing for 10.5 seconds give 100.5, which ends the game.
		stress = stuffOnTable.Count;
        if (phone)
        {
			stress += phoneObj.GetComponent<OnPhone>().callDur;
        }
		if (stress >= 100)
		{
			LoseGame();
		}

        if (Input.GetKeyDown(KeyCode.Escape))
		{
			LoseGame();
		}

		if (Input.GetKeyDown(KeyCode.O))
		{
			GameController.control.score += 100;
		}
	}

	void SpawnContracts()
	{
		if (contracts)
		{
			paperSound.pitch = Random.Range(0.9f, 1.1f);
			paperSound.Play();

			for (int i = 0; i < (int)amountOfContracts; i++)
			{

				GameObject newContract;
				if (smallContracts)
				{
					// Once unlocked, each contract has even odds of using the small-text prefab,
					// and Setup runs at once so the terms use the current score and earnings.
					int smalltextOrNot = Random.Range(0, 2);
					if(smalltextOrNot == 1)
                    {
						newContract = Instantiate(contractSmalltext, new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
						newContract.GetComponent<OnContract>().Setup();
						stuffOnTable.Add(newContract);
					}
					else
                    {
						newContract = Instantiate(contract, new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
						newContract.GetComponent<OnContract>().Setup();
						stuffOnTable.Add(newContract);
					}
				}
				else
				{
					newContract = Instantiate(contract, new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
					newContract.GetComponent<OnContract>().Setup();
					stuffOnTable.Add(newContract);
				}
			}
		}
	}

	public void Clear()
	{
		foreach (GameObject thingOnTheTable in stuffOnTable)
		{
			Destroy(thingOnTheTable);
		}
		stuffOnTable = new List<GameObject>();
	}

	public void RemoveFromTable(GameObject objToRemove)
	{
		stuffOnTable.Remove(objToRemove);
		Destroy(objToRemove);
	}
	/// <summary>
	/// Turns payOut into money items. First it takes a type that fits, stopping at the first type
	/// that is too large, so this is the largest type only if moneyObjects is in ascending order;
	/// if even the first is too large, nothing spawns. Five random draws then add any type strictly
	/// below the remainder. The loop spends the rest with the largest type strictly below it,
	/// falling back to moneyObjects[0]. With types 1, 5, 10, payOut 23 and no random hits, it
	/// spawns 10, 10, 1, 1, 1.
	/// </summary>
	public void Payday(int payOut)
    {
		coinSound.pitch = Random.Range(0.9f, 1.1f);
		coinSound.Play();
		tempValToSub = null;
		foreach (GameObject moneyObjCheck in moneyObjects)
        {
			if(payOut - moneyObjCheck.GetComponent<Dragable>().type >= 0)
            {
				 tempValToSub = moneyObjCheck;
            }
            else
            {
				break;
            }
		}
		if (tempValToSub == null)
		{
			return;
		}
		payOut -= tempValToSub.GetComponent<Dragable>().type;
		GameObject newThing = Instantiate(tempValToSub, new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
		stuffOnTable.Add(newThing);
		for (int i = 0; i < 5; i++)
		{
			int random = Random.Range(0, moneyObjects.Length);
			if (moneyObjects[random].GetComponent<Dragable>().type < payOut)
            {
				payOut -= moneyObjects[random].GetComponent<Dragable>().type;
				newThing = Instantiate(moneyObjects[random], new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
				stuffOnTable.Add(newThing);
			}
		}
		// The loop ends only if moneyObjects[0] has a positive type.
		while (payOut > 0)
        {
			tempValToSub = moneyObjects[0];
			foreach (GameObject moneyObjCheck in moneyObjects)
			{
				if (payOut - moneyObjCheck.GetComponent<Dragable>().type > 0)
				{
					tempValToSub = moneyObjCheck;
				}
				else
				{
					break;
				}
			}
			payOut -= tempValToSub.GetComponent<Dragable>().type;
			newThing = Instantiate(tempValToSub, new Vector2(Random.Range(lowerLimit.x, upperLimit.x), Random.Range(lowerLimit.y, upperLimit.y)), Quaternion.identity);
			stuffOnTable.Add(newThing);
		}
	}

	void LoseGame()
	{
		// The final score is score times earnings, truncated, so 300 and 12.5 give 3750;
		// comesFromGame keeps the scoreboard's name entry screen up.
		GameController.control.score = (int)(GameController.control.score * earnings);
		GameController.control.comesFromGame = true;
		SceneManager.LoadScene("scoreboard");
	}
}
