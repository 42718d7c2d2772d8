/*
 * Plays the branch-breaking clip without overlap. PlayTheSound is ignored until the previous
 * clip's length has elapsed, which LateUpdate detects by clearing isPlayingSound once Time.time
 * passes the stored end time.
 */
using UnityEngine;

public class TreeSoundDetection : MonoBehaviour {

	AudioSource audSource;

	public AudioClip branchBreaking;
	public bool isPlayingSound;
	float timerForPlayingSound;

	// Use this for initialization
	void Start () {
		isPlayingSound = false;
		timerForPlayingSound = 0;
		audSource = gameObject.GetComponent<AudioSource>();
	}

	void LateUpdate () {
		if(isPlayingSound){
			if(Time.time > timerForPlayingSound){
				isPlayingSound = false;
			}
		}
	}

	public void PlayTheSound(){
		if(!isPlayingSound){
			audSource.clip = branchBreaking;
			audSource.Play ();
			timerForPlayingSound = Time.time + branchBreaking.length;
			isPlayingSound = true;
		}
	}
}
