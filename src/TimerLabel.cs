/*
 * Counts down on a UILabel. StartCountdown sets a deadline, and Update shows the remaining seconds
 * each frame, turning red below 6. At under 0.1 it marks the game lost and loads LevelWin.
 * SetTimer shows a value once without starting.
 */
using UnityEngine;

public class TimerLabel : MonoBehaviour {

	float timer;
	bool startTimer;
	float labelTimer;
	UILabel labelShown;
	public GameSceneUI levelScript;

	void Awake(){
		startTimer = false;
		labelShown = gameObject.GetComponent<UILabel>();
	}

	void Update () {
		if(startTimer){
			labelTimer = timer - Time.time;
			if(labelTimer < 6)
				labelShown.color = Color.red;
			string timerText = labelTimer.ToString();
			// Truncates the float text to whole seconds: 7.83 shows "7" and 12.4 shows "12". The
			// color is never set back from red.
			if(timerText.Length > 2){
				if(labelTimer < 10)
					timerText = timerText.Substring(0,1);
				else
					timerText = timerText.Substring(0,2);
			}
			labelShown.text = timerText;
			if(labelTimer < 0.1f){
				startTimer = false;
				labelTimer = 0;
				timerText = labelTimer.ToString();
				if(timerText.Length > 2){
					timerText = timerText.Substring(0,2);
				}
				labelShown.text = timerText;
				Debug.Log("Ar trebui sa se termine");
				GameState.sharedInstance().gameLost = true;
				Application.LoadLevel("LevelWin");
			}
		}
	}

	public void StartCountdown(float _time){
		timer = _time + Time.time;
		startTimer = true;
	}

	/// <summary>
	/// Also overwrites timer, which a later StartCountdown call replaces.
	/// </summary>
	public void SetTimer(float _time){
		timer = _time + Time.time;
		labelTimer = timer - Time.time;
		if(labelTimer < 6)
			labelShown.color = Color.red;
		string timerText = labelTimer.ToString();
		if(timerText.Length > 2){
			if(labelTimer < 10)
				timerText = timerText.Substring(0,1);
			else
				timerText = timerText.Substring(0,2);
		}
		labelShown.text = timerText;
	}
}
