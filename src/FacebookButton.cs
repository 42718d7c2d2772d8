/*
 * Forwards a button click to the shared GameState's Facebook action.
 */
using UnityEngine;

public class facebookButton : MonoBehaviour {
	
	void OnClick () {
		GameState.sharedInstance().OpenFacebook();
	}
	
}
