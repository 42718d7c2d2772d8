/*
 * Turns a left click into a meteor target while meteorSelected is set. The click is converted to a
 * world point at this object's depth, a target prefab is spawned there, and its position is passed
 * to GameSceneUI.SendMeteor.
 */
using UnityEngine;

public class MeteorDetection : MonoBehaviour {

	public bool meteorSelected;
	Camera mainCamera;
	Camera secondaryCamera;
	public GameSceneUI scriptsContainer;

	GameObject target;
	public GameObject targetPrefab;

	// Use this for initialization
	void Awake () {
		meteorSelected = false;
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		secondaryCamera = GameObject.Find("Camera").GetComponent<Camera>();
		scriptsContainer = GameObject.Find("Scripts").GetComponent<GameSceneUI>();
	}
	
	// Update is called once per frame
	void Update () {
		if(meteorSelected && Input.GetKeyDown(KeyCode.Mouse0)){
			Vector2 mousePos = Input.mousePosition;
			Debug.Log("Mouse coords " + mousePos);
			Vector3 fromWorldToScreen = mainCamera.WorldToScreenPoint(transform.position);
			Debug.Log("Distance is " + Vector2.Distance(fromWorldToScreen, mousePos));
			// The screen distance must be above 0 and below 2000 pixels from this object's screen
			// position.
			if(Vector2.Distance(fromWorldToScreen,mousePos) < 2000 && Vector2.Distance(fromWorldToScreen, mousePos) > 0){
				Debug.Log("Hit tree");
				Vector3 targetCoords = mainCamera.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,transform.position.z));
				// z is reassigned so the target shares this object's depth exactly.
				targetCoords.z = transform.position.z;
				Debug.Log("Target coords " + targetCoords);
				target = Instantiate(targetPrefab,targetCoords,Quaternion.identity) as GameObject;
					
				scriptsContainer.SendMeteor(target.transform.position);
			}
		}
	}
}
