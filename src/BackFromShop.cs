/*
 * When clicked, asks the game scene UI to remove its interface buttons.
 */
using UnityEngine;

public class BackFromShop : MonoBehaviour {
	
	public GameSceneUI mainManager;
	
	void OnClick () {
		mainManager.KillInterfaceButtons();
	}
}
