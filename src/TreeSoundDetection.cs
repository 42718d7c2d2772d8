using UnityEngine;

/// <summary>
/// Plays the branch-breaking clip without overlapping: new requests are ignored until the current
/// clip's length has passed.
/// </summary>
public class TreeSoundDetection : MonoBehaviour {

	AudioSource audSource;

	public AudioClip branchBreaking;
	public bool isPlayingSound;
	float timerForPlaingSound;

	// Use this for initialization
	void Start () {
		isPlayingSound = false;
		timerForPlaingSound = 0;
		audSource = gameObject.GetComponent<AudioSource>();
	}

	void LateUpdate () {
		if(isPlayingSound){
			if(Time.time > timerForPlaingSound){
				isPlayingSound = false;
			}
		}
	}

	public void PlayTheSound(){
		if(!isPlayingSound){
			audSource.clip = branchBreaking;
			audSource.Play ();
			timerForPlaingSound = Time.time + branchBreaking.length;
			isPlayingSound = true;
		}
	}
}
