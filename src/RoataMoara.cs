using UnityEngine;

public class RoataMoara : MonoBehaviour {
	
	public float speed; 
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 0.3 degrees about Z each frame, so speed follows frame rate.
		gameObject.transform.Rotate(0,0,0.3f);
	}
}
