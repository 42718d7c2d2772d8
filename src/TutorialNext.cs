/*
 * When clicked, advances the tutorial on the Scripts object's GameSceneUI and destroys this
 * button's parent.
 */
using UnityEngine;

public class TutorialNext : MonoBehaviour {
	
	void OnClick () {
		
		GameSceneUI mainGameController = GameObject.Find("Scripts").GetComponent<GameSceneUI>();
		mainGameController.NextTutorial();
		
		Destroy(transform.parent.gameObject);
	}
}
