/*
 * Click handler that loads GameScene, restarting the level scene.
 */
using UnityEngine;

public class ReplayButton : MonoBehaviour {

	void OnClick(){
		Application.LoadLevel("GameScene");
	}
}
