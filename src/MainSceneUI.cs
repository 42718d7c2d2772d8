/*
 * Runs the main menu scene: a splash sequence on first load, showing the menu panel, and quitting
 * on Escape. The canSeeScreen flag is a one-shot request that LateUpdate consumes by activating
 * menuPanel. StartScreen clears that flag, and the splash coroutine raises it again through Resume
 * once the splash ends.
 */
using UnityEngine;
using System.Collections;

public class MainSceneUI : MonoBehaviour {
	
	public GUISkin _playBtnSkin;
	public GUISkin _settingsBtnSkin;
	public GUISkin _arrawBtnSkin;
	public GUISkin _facebookBtnSkin;

	public GUITexture _logo;

	public GameObject splash;
	public GameObject logoScreen;
	private bool canSeeScreen;
	
	public GameObject menuPanel;
	
	void Awake () {
		canSeeScreen = true;
	
  }

	public void StartScreen()
	{
		canSeeScreen = false;
		  // Only 0 starts the splash; LogoPrefab writes 0 just before it calls this method.
		  if (PlayerPrefs.GetInt("ShouldLoad") == 0) {
      StartCoroutine(ShowSplash());
	  }
	}
	
	void Resume () {
		
		canSeeScreen = true;
		GameState.sharedInstance().isOnMainScreen = true;
		GameState.sharedInstance().CallFBInit();
		
		CR_GameAds.Instance.StartGameChartBoostAd();

	}
	
	void OnDestroy () {
		
		GameState.sharedInstance().isOnMainScreen = false;
		
		
	}
	
	void LateUpdate () {
	
		// The flag is cleared first, so the panel is activated once per request.
		if (canSeeScreen){
			
			canSeeScreen = false;
			
			menuPanel.SetActive(true);
		}
	
	}
	
	void Update () {
	
	if (Input.GetKey(KeyCode.Escape))
	{
		PlayerPrefs.SetInt("ShouldLoad", 1);
		Application.Quit();
	}
	
  	}
	
IEnumerator ShowSplash()
	{
		logoScreen.SetActive(true);
    	yield return new WaitForSeconds(1);
		logoScreen.SetActive(false);
		
		splash.SetActive(true);
		yield return new WaitForSeconds(5);
		splash.SetActive(false);
		PlayerPrefs.SetInt("ShouldLoad", 1);
		// Needs the persistent LogoManager object to exist, then starts music track 0.
		GameObject.Find ("LogoManager(Clone)").GetComponent<Soomla.Store.Example.LogoPrefab>().SwitchSong(0);
		Resume();	
	}
}
