/*
 * When clicked, hides the main camera object and shows the shop.
 */
using UnityEngine;

public class MainMenuShop : MonoBehaviour {
	
	public GameObject mainMenuShop;
	public GameObject mainCamera;
	
	void OnClick () {
			
			mainCamera.SetActive(false);
			mainMenuShop.SetActive(true);
		}
}
