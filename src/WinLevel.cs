/*
 * When clicked, tells the catapult drag script to show the level-win screen.
 */
using UnityEngine;

public class WinLevel : MonoBehaviour {
	
	public CatapultDragScript catDrag;
	
	void OnClick () {
	
		catDrag.showLevelWin();
	}
}
