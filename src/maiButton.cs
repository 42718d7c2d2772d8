/*
 * Forwards a button click to the shared GameState's mail action.
 */
using UnityEngine;

public class maiButton : MonoBehaviour {
	
	void OnClick () {
		GameState.sharedInstance().mail();
		
	}
	
}
