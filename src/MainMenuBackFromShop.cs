/*
 * When clicked, swaps the shop view back to the main menu, then asks the persistent LogoPrefab to
 * refresh its labels.
 */
using UnityEngine;
using Soomla.Store.Example;


public class MainMenuBackFromShop : MonoBehaviour {
	
	public GameObject shopInterface;
	public GameObject menuInterface;

	
	void OnClick () {
		
		menuInterface.SetActive(true);
		shopInterface.SetActive(false);
		
		// Finds the object by its spawned clone name, so it must already exist.
		LogoPrefab logoPrefab = GameObject.Find("LogoManager(Clone)").GetComponent<LogoPrefab>();
		
		logoPrefab.ChangeLabels();
	}
}
