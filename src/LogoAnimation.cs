using UnityEngine;

/// <summary>
/// Slides the menu logo down to downY while animDown is set.
/// </summary>
public class LogoAnimation : MonoBehaviour {

	public bool animDown;
	public float downY;
	public float speed = 5;

	void Update () {
		if (animDown) {
			Vector3 pos = transform.localPosition;
			pos.y = Mathf.Max(downY, pos.y - speed * Time.deltaTime);
			transform.localPosition = pos;
			if (pos.y == downY)
				animDown = false;
		}
	}
}
