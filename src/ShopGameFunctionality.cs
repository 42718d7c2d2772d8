/*
 * Opens the shop from the game scene, first hiding the pause panel unless buttonID is 0, then
 * removing the interface buttons.
 */
using UnityEngine;

public class ShopGameFunctionality : MonoBehaviour {
	
	public GameObject shopInterface;
	public GameSceneUI mainManager;
	public int buttonID;
	public GameObject pauseInterface;
	
	// Use this for initialization
	void Start () {
		
	}
	
	void OnClick () {
		if(buttonID != 0)
		{
		pauseInterface.SetActive(false);
		}
		mainManager.KillInterfaceButtons();
		shopInterface.SetActive(true);
	}
}
