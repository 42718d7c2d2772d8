/*
 * Spins the object about its z axis by speed degrees every frame.
 */
using UnityEngine;

public class SettingsAnimation : MonoBehaviour {
	
	Vector3 vect;
	
	public float speed;
	
	void Start () {
	
		// Speed is read once here, so later changes to it have no effect.
		vect = new Vector3 (0, 0, speed);
	
	}

	void Update () {
		
		transform.Rotate(vect);
	
	}

	
	
}
