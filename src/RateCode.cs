/*
 * When clicked, opens this app's page through a market URL.
 */
using UnityEngine;

public class RateCode : MonoBehaviour {
	
	void OnClick () {
		Application.OpenURL("market://details?id=com.evnotec.flyingChickens");
	}
}
