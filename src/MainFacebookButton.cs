/*
 * A click handler that, as written, performs no work when clicked.
 */
using UnityEngine;

public class MainFacebookButton : MonoBehaviour {
	
	void OnClick () {
	}
	
}
