/*
 * Runs a drag-to-aim catapult and the queue of cats waiting to be launched. Dragging this object
 * moves it to the pointer, a spring joint bends the arm, and trajectory dots preview the shot. On
 * release, a big enough bend flags a throw. Update then waits for the arm to swing back, detaches
 * the cat from the arm's hinge, pushes it, and makes the camera follow it. The remaining cats are
 * kept in _catsList sorted by x; the last element is the next to load, and MoveCats walks the
 * queue forward after each launch. Win and loss are decided by counting tagged objects.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CatapultDragScript : MonoBehaviour {
	public CameraMoveScript cameraScript;
	public GameObject catapultArm;
	public Transform armHeadTransform;
	public Transform launchPosition, catJumpPosition;
	public GameObject[] trajectoryDots;
	public SpringJoint2D _pullSpring;
	public float pullSpringDamping;
	private Vector3 _origin;
	/// <summary>
	/// _throwAngle is set once in Start as the arm's resting z angle plus 1.
	/// </summary>
	private float _initialArmAngle, _throwAngle;
	/// <summary>
	/// Set by OnMouseUp and cleared by Update when the cat is released.
	/// </summary>
	public bool _shouldThrow;
	/// <summary>
	/// The pull vector from the pointer to a point 1 unit above _origin, scaled only at the moment
	/// of launch.
	/// </summary>
	private Vector2 _force;
	private Transform _catTransform;
	/// <summary>
	/// Ascending by x after InitializeCats; index 0 is the tail of the queue and the last index is
	/// the cat that loads next.
	/// </summary>
	public List<GameObject>_catsList = new List<GameObject>();
	private GameObject[] _catsArray;
	public bool _catLaunched;
	public CatScript _nextCatScript;
	private bool stopCatapultArmvelocity;
	private SpringJoint2D _dragSpringJoint;
	public AudioClip catapultBendSound;

	bool playedOnce;

	public bool canLoadCat;

	public float power = 10;

	void Start () {
		_dragSpringJoint = gameObject.GetComponent<SpringJoint2D>();
		_origin = transform.position;
		// Example: a resting angle of 10 gives 11, so Update releases the cat once the arm's z
		// drops below 12.
		_throwAngle = catapultArm.transform.eulerAngles.z + 1;
		// Bodies on layer 8 no longer collide with each other.
		Physics2D.IgnoreLayerCollision (8, 8);
		trajectoryDots[0].transform.parent.gameObject.SetActive(false);

		InitializeCats();
		MoveCats();
	}

	void Update() {

		// While the player drags, the arm's motion is zeroed every frame so only the spring pose
		// is visible.
		if (stopCatapultArmvelocity) {
			catapultArm.rigidbody2D.velocity = Vector2.zero;
			catapultArm.rigidbody2D.angularVelocity = 0;
		}

		if (_shouldThrow) {
			// The release waits until the arm swings back to within 2 degrees above its resting
			// angle.
			if (catapultArm.transform.eulerAngles.z < _throwAngle + 1) {
				_shouldThrow = false;
				HingeJoint2D joint =  catapultArm.GetComponent<HingeJoint2D>();
				// No cat on the hinge means nothing to throw; the flag is already cleared, so this
				// is not retried.
				if (joint.connectedBody == null) {
					return;
				}
				_catTransform = joint.connectedBody.transform;

				joint.connectedBody = null;
				joint.enabled = false;

				// Clearing velocity first makes the launch depend only on the pull vector, not on
				// the arm's swing.
				_catTransform.rigidbody2D.velocity = new Vector2 (0, 0);
				// With power 10 the pull is multiplied by about 7.41; a pull of (3, 2) becomes
				// about (22.2, 14.8).
				_force *= power / 1.35f;
				_catTransform.rigidbody2D.AddForce(_force);

				cameraScript.target = _catTransform;

				CatScript catScript = _catTransform.GetComponent<CatScript>();
				catScript.allowRotation();
				catScript.DestroyCatAfterDelay(10f);
				catScript.setLaunched();

				// This schedules a second, independent destroy of the launched cat after 10
				// seconds.
				Destroy(_catTransform.gameObject, 10f);

				_catLaunched = true;
				// MoveCats runs right after launch, so the queue starts walking while the cat is
				// in flight.
				MoveCats();

				cameraScript.didBreakDrag = false;

				float delay = 0.2f;

				// A WhiteCat changes at once; every other type changes 0.2 s after launch.
				if (catScript.catType == "WhiteCat")
				{
					delay = 0f;
				}

				Invoke("TellCatToChange", delay);
			}
		}

		if (_catLaunched) {
			// A destroyed cat also ends the follow and returns the camera.
			if (_catTransform == null) {
				ReturnCameraToOrigin();
				return;
			}
			if (_catTransform.rigidbody2D != null) {
				// The camera returns when the cat has nearly stopped (both speed components under
				// 3, x not exactly 0) or has passed x 40.
				if ( ( Mathf.Abs( _catTransform.rigidbody2D.velocity.x ) < 3 && Mathf.Abs(_catTransform.rigidbody2D.velocity.y) < 3 && _catTransform.rigidbody2D.velocity.x != 0)
				    || _catTransform.position.x > 40) {
					ReturnCameraToOrigin();
				}
			}
		}

		GameObject trajectoryDotsRot = trajectoryDots[0];
		Vector3 rotEuler = trajectoryDotsRot.transform.parent.eulerAngles;
		rotEuler.z = 0;
		// Resets the dots' parent rotation each frame so the preview arc stays level.
		trajectoryDotsRot.transform.parent.eulerAngles = rotEuler;

		if (Input.GetButton("Fire1")) {
			if (_nextCatScript && this.canLoadCat) {
				float vertExtent = Camera.main.orthographicSize;
				// The horizontal half-extent of the orthographic view; size 5 on a 16:9 screen
				// gives about 8.89 units.
				float horzExtent = vertExtent * Screen.width / Screen.height;
				Vector2 distanceToCamTarget = _nextCatScript.gameObject.transform.position - Camera.main.transform.position;
				
				// The next cat can only be loaded while it is within that distance of the camera
				// centre.
				if (distanceToCamTarget.magnitude > horzExtent){ return;}
				
				_nextCatScript.JumpInCatapult();
				// The loaded cat leaves the list. Clearing _nextCatScript blocks loading again
				// until TellCatToJumpInCatapult sets it.
				_catsList.RemoveAt(_catsList.Count - 1);
				_nextCatScript = null;
			}
		}

	}

	void OnMouseDown() {
		HingeJoint2D joint =  catapultArm.GetComponent<HingeJoint2D>();
		// Aiming only starts when the game is not paused and a cat is on the arm's hinge.
		if (GameState.sharedInstance().gamePaused || joint.connectedBody == null) {
			return;
		}
		_initialArmAngle = catapultArm.transform.eulerAngles.z;
		cameraScript.dragIsEnabled = false;
		trajectoryDots[0].transform.parent.gameObject.SetActive(true);
	}
	
	void OnMouseDrag() {
		if (!playedOnce) {
			playedOnce = true;
			AudioSource audio = gameObject.GetComponent<AudioSource>();
			audio.clip = catapultBendSound;
			audio.Play();
		}
		HingeJoint2D joint =  catapultArm.GetComponent<HingeJoint2D>();
		if (GameState.sharedInstance().gamePaused || joint.connectedBody == null) {
			return;
		}
		stopCatapultArmvelocity = true;
		var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3(mousePos.x,mousePos.y, transform.position.z);
		Vector3 pointPosition = transform.position;
		Vector3 originPosition = new Vector3 (_origin.x, _origin.y + 1, _origin.z);
		// _force only changes while the pointer is left of the origin; otherwise the last value
		// stays.
		if (originPosition.x > pointPosition.x) {
			_force = new Vector2(originPosition.x - pointPosition.x, 
			                     originPosition.y - pointPosition.y);
		}

		
		float dotTime = 0.1f;
		// The preview speed is the pull times 3.3, with x capped at 20.
		Vector2 dotSpeed = _force * 3.3f;

		dotSpeed.x = Mathf.Min (20f, dotSpeed.x);

		float decSize = 0.05f;
		for (int i = 0; i < trajectoryDots.Length; i++) {
			GameObject dot = trajectoryDots[i];
			// Dot i is plotted at 0.1 × (i + 1) seconds from the parent's local origin.
			Vector3 pointToDraw = plotTrajectoryAtTime(Vector3.zero, dotSpeed, dotTime * (i + 1));
			dot.transform.localPosition = pointToDraw;
			Vector3 scale = dot.transform.localScale;
			// Each dot shrinks by 0.05; dot 0 is full size and dot 10 is half size.
			scale.x = scale.y = 1f - (i * decSize);
			dot.transform.localScale = scale;
		}
		if (transform.position.x < _origin.x) {
			// Spring frequency grows with how far left of the origin the pointer is, capped at
			// 3.8. A 2-unit pull with damping 1 gives 2.
			_pullSpring.frequency = (_origin.x - transform.position.x ) * pullSpringDamping;
			_pullSpring.frequency = Mathf.Min (_pullSpring.frequency, 3.8f);
		}else {
			// A near-zero frequency leaves the spring almost slack when the pointer is not pulled
			// back.
			_pullSpring.frequency = 0.001f;
		}

	}

	void OnMouseUp() {
		playedOnce = false;
		cameraScript.dragIsEnabled = true;
		float currentAngle = catapultArm.transform.eulerAngles.z;
		float dif = currentAngle - _initialArmAngle;
		stopCatapultArmvelocity = false;
		// The arm must have turned more than 16 degrees since OnMouseDown for the release to count
		// as a throw.
		if (dif > 16) {
			Vector3 pointPosition = transform.position;
			Vector3 originPosition = new Vector3 (_origin.x, _origin.y + 1, _origin.z);
			if (originPosition.x > pointPosition.x) {
				_shouldThrow = true;
				_force = new Vector2(originPosition.x - pointPosition.x, 
				                     originPosition.y - pointPosition.y);
			} else {
				trajectoryDots[0].transform.parent.gameObject.SetActive(false);
			}
		} else {
			trajectoryDots[0].transform.parent.gameObject.SetActive(false);
		}
		// The drag object always snaps back to its start, and the spring relaxes, whether or not a
		// throw was armed.
		transform.position = _origin;
		_pullSpring.frequency = 0.001f;
	}

	void ReturnCameraToOrigin() {
		_catLaunched = false;
		cameraScript.target = null;
		
		// The return is skipped if the player has broken off the camera drag or an iTween is
		// already on the camera.
		if (cameraScript.didBreakDrag == false) {
			iTween tweener = Camera.main.transform.gameObject.GetComponent<iTween>();
			if (tweener != null || cameraScript.didBreakDrag == true) {
				return;
			}
			
			// Moves the camera to (0, 0) linearly after a 2 s delay.
			Hashtable hashTable = iTween.Hash("x", 0, "y", 0, "easeType", "linear" , "loopType", "none", "name", "camReturn", "delay", 2);
			iTween.MoveTo(Camera.main.transform.gameObject, hashTable);
		}
	}

	void InitializeCats() {
		_catsArray = GameObject.FindGameObjectsWithTag("Cats");
		for (int i = 0; i < _catsArray.Length; i ++) {
			Animator animator = _catsArray[i].GetComponent<Animator>();
			// Only tagged objects that have both an Animator and a CatScript join the queue.
			if (animator == null) {
				continue;
			}
			CatScript script = _catsArray[i].GetComponent<CatScript>();
			if (script == null) {
				continue;
			}
			_catsList.Add(_catsArray[i]);
		}
		_catsList.Sort(new PositionComparer());
	}

	public Vector3 lastCatPosition () {
		if (_catsList.Count == 0) {
			return catJumpPosition.position;
		}

		// Index 0 holds the smallest x; with an empty queue the jump point stands in.
		return _catsList[0].transform.position;

	}

	public void insertCat(GameObject cat) {
		// Inserting at index 0 makes the new cat the tail of the queue.
		_catsList.Insert(0, cat);
	}

	public void countBirdsLeft() {
		GameObject[] birdsLeft = GameObject.FindGameObjectsWithTag("Bird");
		// With no birds left, the cats cheer and the win screen follows 3 s later.
		if (birdsLeft.Length == 0) {
			makeCatsHappy();
			Invoke("showLevelWin", 3f);
			return;
		}
	}

	public void showLevelWin() {
		GameState.sharedInstance().addExtraScoreForCatsLeft(_catsList.Count);
		if (GameState.sharedInstance().currentLevelIndex == 0) {
			PlayerPrefs.SetInt("tutorialDone", 1);
		}
		// The win count is stored in PlayerPrefs across sessions.
		int levelWins = PlayerPrefs.GetInt("levelWins");
		levelWins++;
		PlayerPrefs.SetInt("levelWins", levelWins);
		// Every third win (3, 6, 9, …) loads a different scene than the usual win screen.
		if (levelWins % 3 == 0) {
			Application.LoadLevel("FacebookConnectScene");
		} else {
			Application.LoadLevel("LevelWin");
		}
	}

	public void countCatsLeft() {
		GameObject[] catsLeft = GameObject.FindGameObjectsWithTag("Cats");
		Debug.Log("catsLeft.Length = " + catsLeft.Length);
		
		int count = 0;
		foreach(GameObject item in catsLeft) {
			if(item.layer == 11 || item.layer == 16) {
				count++;
			}
		}
		
		// GAMEOVER PORQUE NO QUEDAN GATOS
		if(catsLeft.Length == 0) {
			GameObject[] birdsLeft = GameObject.FindGameObjectsWithTag("Bird");
			if (birdsLeft.Length == 0) {
				makeCatsHappy();
				Invoke("showLevelWin", 3f);
			}
			
			else {
				GameState.sharedInstance().gameLost = true;
				Application.LoadLevel("LevelWin");
			}
		}

	}

	void MoveCats() {

		// The dots hide even when the queue is empty.
		cameraScript.didBreakDrag = false;
		trajectoryDots[0].transform.parent.gameObject.SetActive(false);

		if (_catsList.Count == 0) {
			return;
		}

		foreach (GameObject currentCat in _catsList) {
			Animator animatorForWalk = currentCat.GetComponent<Animator>();
			if (animatorForWalk == null) {
				continue;
			}
			animatorForWalk.SetTrigger("Walk");
		}

		// The front cat walks to the jump point's x. Each cat behind it walks to the x its
		// neighbour at i + 1 held when this call ran.
		iTween.MoveTo (_catsList [_catsList.Count - 1], iTween.Hash ("x", catJumpPosition.position.x, "easeType", "linear", "loopType", "none", 
		                                                             "delay", 0.2));

		for (int i = _catsList.Count - 2; i >= 0; i--) {
			Hashtable hash = iTween.Hash ("x", _catsList [i + 1].transform.position.x, "easeType", "linear", "loopType", "none",
			                 "delay", 0.2);

			iTween.MoveTo (_catsList [i], hash);
		}

		// After 1.3 s the front cat becomes loadable.
		Invoke ("TellCatToJumpInCatapult", 1.3f);
	}

	void makeCatsHappy() {
		
		if (_catsList.Count == 0) {
			return;
		}
		
		foreach (GameObject currentCat in _catsList) {
			Animator animatorForWalk = currentCat.GetComponent<Animator>();
			if (animatorForWalk == null) {
				continue;
			}
			animatorForWalk.SetTrigger("Happy");
		}
	}

	void TellCatToChange () {
		CatScript catScript = _catTransform.GetComponent<CatScript>();
		catScript.Metamorphose();
	}

	void TellCatToJumpInCatapult () {
		foreach (GameObject currentCat in _catsList) {
			CatScript catScript = currentCat.GetComponent<CatScript>();
			catScript.Idle();
		}
		// The front cat is the last list entry; it is idled again and becomes _nextCatScript for
		// Update's Fire1 check.
		CatScript lastCatScript = _catsList[_catsList.Count - 1].GetComponent<CatScript>();
		lastCatScript.Idle();
		_nextCatScript = lastCatScript;
	}

	public Vector3 plotTrajectoryAtTime (Vector3 start , Vector3 startVelocity , float time )
	{
		// A projectile position: start + v·t + ½·g·t², using the 3D physics gravity.
		return start + startVelocity * time + Physics.gravity * time * time * 0.5f ;
	}
	
}

public class PositionComparer : IComparer<GameObject> {
	public int Compare(GameObject first, GameObject second) {
		float firstX = first.transform.position.x;
		float secondX = second.transform.position.x;
		// Sorts by ascending world x.
		return firstX.CompareTo(secondX);
	}
}
