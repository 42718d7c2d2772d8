using UnityEngine;

public class NoDestroy : MonoBehaviour {
	
	private void Awake(){
		
	// Keeps this whole GameObject alive across scene loads.
	DontDestroyOnLoad(this);
	
	}
	// Update is called once per frame
	void Update () {
	}
}
