using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes the main camera for shakeTime seconds, then puts it back where it was.
/// </summary>
public class CameraShake : MonoBehaviour {

	public float shakeTime = 0.3f;
	public float shakeAmount = 0.3f;

	public void Shake () {
		StartCoroutine(ShakeCamera());
	}

	IEnumerator ShakeCamera () {
		Transform cam = Camera.main.transform;
		Vector3 origin = cam.position;
		float end = Time.time + shakeTime;
		while (Time.time < end) {
			cam.position = origin + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			yield return null;
		}
		cam.position = origin;
	}
}
