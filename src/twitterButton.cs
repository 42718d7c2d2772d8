/*
 * Forwards a button click to the shared GameState's Twitter sharing action.
 */
using UnityEngine;

public class twitterButton : MonoBehaviour {
	
	void OnClick () {
		GameState.sharedInstance().shareToTwitter();
		
	}
	
}
