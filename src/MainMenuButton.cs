using UnityEngine;
using Soomla.Store.Example;

public class MainMenuButton : MonoBehaviour {
	/// <summary>
	/// Switches back to song 0 before loading the main menu.
	/// </summary>
	void OnClick() {
		LogoPrefab levelSelector = GameObject.Find ("LogoManager(Clone)").GetComponent<LogoPrefab>();
		levelSelector.SwitchSong (0);
		Application.LoadLevel("MainScene");
	}
}
