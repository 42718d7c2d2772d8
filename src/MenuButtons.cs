/*
 * Starts the logo's downward animation on wake; FlipButton shows play2 for 0.35 seconds, hides it,
 * then sets flipping after 0.32 more.
 */
using UnityEngine;
using System.Collections;

public class MenuButtons : MonoBehaviour {
	
	public LogoAnimation logo;
	public GameObject shop;
	public Camera mainCamera;
	public Camera secondCamera;
	public GameObject play2;
	
	bool flipping;
	
	void Awake () {
		logo.animDown = true;
		
		flipping = true;
		
	}

	void Update () {
	
	}
	
	IEnumerator FlipButton()
	{
		NGUITools.SetActive(play2, true);
    	yield return new WaitForSeconds(.35f);

		NGUITools.SetActive(play2, false);
		
		yield return new WaitForSeconds(.32f);
		
		flipping = true;
	}

}
