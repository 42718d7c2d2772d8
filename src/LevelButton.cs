using UnityEngine;

/// <summary>
/// Level select button: starts the game scene at its level.
/// </summary>
public class LevelButton : MonoBehaviour {

	public int levelIndex;

	void OnClick () {
		GameState.sharedInstance().currentLevelIndex = levelIndex;
		Application.LoadLevel("GameScene");
	}
}
