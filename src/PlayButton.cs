/*
 * Starts loading the level select scene, showing the loading object and hiding the menu.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	public GameObject loading;
	
	public GameObject interfaceMenu;
	

	void OnClick () 
	{
		  Application.LoadLevelAsync("LevelSelectScene");
		
		loading.SetActive(true);
		interfaceMenu.SetActive(false);
		

	}
}
