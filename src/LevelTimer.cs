/*
 * Loads a level's time limit into the "Timer" label at Start. It starts the countdown at once only
 * if the tutorial is done; otherwise StartTimer must be called later.
 */
using UnityEngine;

public class LevelTimer : MonoBehaviour {

	public float levelTimer;
	CR_GameTutorial gameTutorial;
	public int scoreDivider;

	void Start () {
		gameTutorial = FindObjectOfType<CR_GameTutorial>();
		GameObject.Find("Timer").GetComponent<TimerLabel>().SetTimer(levelTimer);
		if(gameTutorial.isTutorialDone)
		{
			StartTimer();
		}	
	}

	void Update() {
	}

	public void StartTimer()
	{
		GameObject.Find("Timer").GetComponent<TimerLabel>().StartCountdown(levelTimer);
	}

}
