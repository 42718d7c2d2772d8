using UnityEngine;

public class ParticleScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Destroys the effect once its particle system duration has elapsed.
		Destroy(gameObject,particleSystem.duration);
	}
}
