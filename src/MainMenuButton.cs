/*
 * On click, switches the music to track 0 and loads the main scene.
 */
using UnityEngine;
using Soomla.Store.Example;

public class MainMenuButton : MonoBehaviour {
	void OnClick() {
		LogoPrefab logoPrefab = GameObject.Find ("LogoManager(Clone)").GetComponent<LogoPrefab>();
		logoPrefab.SwitchSong (0);
		Application.LoadLevel("MainScene");
	}
}
