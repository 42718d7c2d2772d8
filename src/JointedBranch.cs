/*
 * Holds a hinged branch in place until enough hits, damage or a meteor drop it. Dropping disables
 * the first joint found on nearby colliders that hinges to this body. A catHitCount above 100
 * makes the branch immune to all three paths.
 */
using UnityEngine;

public class JointedBranch : MonoBehaviour {

	HingeJoint2D[] _joints;
	float[] _angles = new float[5];
	public int catHitCount = 1;
	int _collisionEnterHitCount;
	private int _health = 10;
	
	bool _didAddScore;

	Collider2D[] _hitColliders;

	public TreeSoundDetection tree;
	
	void Start() {
		_joints = gameObject.GetComponents<HingeJoint2D>();
		for (int ndx = 0; ndx < _joints.Length; ndx++) {
			HingeJoint2D joint = _joints[ndx];
			if (joint.enabled && joint.connectedBody != null) {
				_angles[ndx] = joint.connectedBody.transform.eulerAngles.z;
			}
		}
		_collisionEnterHitCount = catHitCount * 40; // la cuenta se hace por frames fijos del motor de fisicas, cat*40 ~ .75seg de colision
		// Nearby colliders within radius 12 are cached once, so only these are searched when the
		// branch drops.
		_hitColliders = Physics2D.OverlapCircleAll(transform.position, 12f);

		// A mass of exactly 1 is raised to 4.
		if (rigidbody2D != null && rigidbody2D.mass == 1) {	rigidbody2D.mass = 4; }

		gameObject.layer = 15;

		// A catHitCount of exactly 1000 puts the branch on layer 10 from the start.
		if (catHitCount == 1000) {
			gameObject.layer = 10;
		}
	}

	public void dropTheBranch() {
		if (catHitCount > 100) {
			return;
		}

			// Score is added at most once per branch, even when no joint is found.
			if (!_didAddScore) {
				_didAddScore = true;
				GameState.sharedInstance().addBranchKillScore();
			}
		if (_hitColliders == null) {
			return;
		}

		if (tree.isPlayingSound == false)
		{
			tree.PlayTheSound();
		}

		foreach (Collider2D collider in _hitColliders) {
			if (collider == null) {
				continue;
			}
			HingeJoint2D[] otherJoints = collider.gameObject.GetComponents<HingeJoint2D>();
			foreach (HingeJoint2D otherJoint in otherJoints) {
				if (otherJoint.connectedBody == rigidbody2D) {

					otherJoint.enabled = false;
					if (!_didAddScore) {
						_didAddScore = true;
						GameState.sharedInstance().addBranchKillScore();
					}
					gameObject.layer = 10;
					// Only the first matching joint is disabled; the search stops there.
					return;
				}
			}
		}
	}

	public void dropTheBranchWithForce(Vector2 force) {
		dropTheBranch();
		if (!force.Equals(Vector2.zero)) {
			float forceAmount = 300;
			// The force argument is used as a point. The push has magnitude 300 and points from it
			// to the branch: from (0, 0) to (3, 4) it is (180, 240).
			Vector2 normalizedVector = new Vector2(transform.position.x - force.x, transform.position.y - force.y);
			normalizedVector.Normalize();
			normalizedVector *= forceAmount;
			rigidbody2D.AddForce(normalizedVector);
		}
	}

	void OnCollisionEnter2D (Collision2D collision)
	{
		MeteorBehavior _meteor = collision.gameObject.GetComponent<MeteorBehavior> ();
		
		// A meteor drops the branch at once, ignoring the hit counter and immunity.
		if (_meteor != null) {
			dropTheBranch();
			return;
		}

		// Birds never wear the branch down.
		if (collision.transform.gameObject.tag == "Bird") {
			return;
		}
		if (catHitCount > 100) {
			return;
		}
		// Each contact counts down; the branch drops when the count reaches zero.
		--_collisionEnterHitCount;
		if (_collisionEnterHitCount > 0) {
			return;
		}
			dropTheBranch();
	}

	public void addDmg(int dmg) {
		if (catHitCount > 100) {
			return;
		}
		// With the default health of 10, three hits of 4 bring it to -2 and drop the branch.
		_health -= dmg;
		if (_health <= 0) {
			dropTheBranch();
		}
	}

}
