/*
 * Draws the pause menu with immediate-mode GUI, rebuilt on every OnGUI call: a level label, four
 * stacked buttons that load scenes or resume play, and a row of three social buttons. All sizes
 * are fractions of the screen size, so the layout scales with resolution.
 */
using UnityEngine;

public class PauseMenuUI : MonoBehaviour {

	public GUISkin menuBtnSkin;
	public GUISkin resumeBtnSkin;
	public GUISkin replayBtnSkin;
	public GUISkin soundBtnSkin;
	public GUISkin facebookBtnSkin;
	public GUISkin mailBtnSkin;
	public GUISkin tweeterBtnSkin;

	public GameSceneUI gameSceneUI;
	public GameObject buttons;
	
	void OnGUI(){
		
		// At 1000x600, buttonSize is 80 and offSet is 106-40=66, which centres the column on
		// x=106. defaultDistance 42 and moveDistance 102 put the buttons at y 42, 144, 246 and
		// 348.
		float buttonSize = (float)(Screen.width*0.08);
		float offSet = (float)(Screen.width*0.106) - buttonSize/2;
		float defaultDistance = (float)(Screen.height*0.07);
		float moveDistance = (float)(Screen.height*0.17);

		// Shown as the index plus one over a fixed 21.
		int levelIndex = GameState.sharedInstance().currentLevelIndex + 1;
		
		GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
		labelStyle.fontSize = System.Convert.ToInt32(Screen.width * 0.03);
		labelStyle.alignment = TextAnchor.UpperCenter;
		GUI.Label(new Rect(offSet, 0,buttonSize,buttonSize), levelIndex + "/21", labelStyle);

		GUI.skin = menuBtnSkin;
		Rect finalRect = new Rect(offSet,defaultDistance,buttonSize,buttonSize);
		if(GUI.Button(finalRect,string.Empty)){
			Application.LoadLevel("MainScene");
		}
		
		GUI.skin = resumeBtnSkin;
		finalRect = new Rect(offSet,moveDistance + defaultDistance,buttonSize,buttonSize);
		if(GUI.Button(finalRect,string.Empty)){
			NGUITools.SetActive(buttons, true);
			gameSceneUI.hidePauseMenu();
			GameState.sharedInstance().gamePaused = false;
		}
		
		GUI.skin = replayBtnSkin;
		finalRect = new Rect(offSet,moveDistance*2 + defaultDistance,buttonSize,buttonSize);
		if(GUI.Button(finalRect,string.Empty)){
			Application.LoadLevel("GameScene");
		}
		
		GUI.skin = soundBtnSkin;
		finalRect = new Rect(offSet,moveDistance*3 + defaultDistance,buttonSize,buttonSize);
		if(GUI.Button(finalRect,string.Empty)){
			Application.LoadLevel("LevelSelectScene");
		}

		// Social buttons are wider than tall by this ratio; at width 1000 each is 36 high and
		// about 47.7 wide.
		float socialAspect = 1.326f;

		float sizeBtn = (float) (Screen.width * 0.036);
		float socialWidth = sizeBtn * socialAspect;
		float social_defaultDistance = (float)(Screen.height * 0.86);

		float normalDistance = (float)(Screen.width * 0.002);
		float moveForSocial = (float)(Screen.width * 0.07);

		GUI.skin = facebookBtnSkin;
		Rect rectToGUI = new Rect(normalDistance, social_defaultDistance,socialWidth,sizeBtn);
		if(GUI.Button(rectToGUI,string.Empty)){
			GameState.sharedInstance().CallFBLogin();
		}

		GUI.skin = mailBtnSkin;
		rectToGUI = new Rect(normalDistance + moveForSocial, social_defaultDistance,socialWidth,sizeBtn);
		if(GUI.Button(rectToGUI,string.Empty)){
			GameState.sharedInstance().mail();
		}

		GUI.skin = tweeterBtnSkin;
		// normalDistance is advanced before moveForSocial is added again, so the third button sits
		// two steps right: x 2, 72 and 142 at width 1000.
		normalDistance = normalDistance + moveForSocial;
		rectToGUI = new Rect(normalDistance + moveForSocial, social_defaultDistance,socialWidth,sizeBtn);
		if(GUI.Button(rectToGUI,string.Empty)){
			GameState.sharedInstance().shareToTwitter();
		}
	}
}
