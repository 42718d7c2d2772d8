/*
 * Draws the fail screen's row of square buttons: menu, replay, and, unless disabled, next level.
 * Next raises the shared level index before reloading the game scene.
 */
using UnityEngine;

public class FailMenuUI : MonoBehaviour {
	public GUISkin menuBtnSking;
	public GUISkin replayBtnSkin;
	public GUISkin nextBtnSkin;
	public bool isNextLevelUnlocked;

	void Start () {
		// The game has 30 levels; after the last one (index 29) no next is offered.
		if (GameState.sharedInstance().currentLevelIndex >= 29) {
			isNextLevelUnlocked = false;
		}
	}

	void OnGUI () {
		// Buttons are 8% of the screen width, spaced 1.2 sizes apart.
		float btnSize = (float)(Screen.width * 0.08);
		
		GUI.skin = menuBtnSking;
		float btnSpacing = btnSize * 1.20f;
		
		// Integer division on the screen height happens first; the row's centre sits at about
		// two-thirds of the height.
		float btnY = 2 * Screen.height / 3 - btnSize / 2;
		
		// Places the middle button's centre at mid-screen. At width 1000 the buttons start at x
		// 364, 460 and 556.
		float btnX = Screen.width / 2 - btnSpacing - btnSize/2;
		if (!isNextLevelUnlocked) {
			// Without a next button, the row shifts right by half a spacing so the two buttons
			// stay centred.
			btnX += btnSpacing / 2.0f;
		}
		Rect btnMenuRect = new Rect(btnX, btnY, btnSize, btnSize);
		if (GUI.Button(btnMenuRect, "")) {
			Application.LoadLevel("MainScene");
		}
		
		GUI.skin = replayBtnSkin;
		Rect btnRestartRect = new Rect(btnX + btnSpacing, btnY, btnSize, btnSize);
		if (GUI.Button(btnRestartRect,"")) {
			Application.LoadLevel("GameScene");
		}
		
		if (!isNextLevelUnlocked) {
			return;
		}
		
		GUI.skin = nextBtnSkin;
		Rect btnNextRect = new Rect(btnX + 2.0f * btnSpacing, btnY, btnSize, btnSize);
		if (GUI.Button(btnNextRect,"")) {
			GameState.sharedInstance().currentLevelIndex++;
			Application.LoadLevel("GameScene");
		}
	}
}
