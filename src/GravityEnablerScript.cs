/*
 * Makes tree branches fall. Sets gravity scale to 1, spreads the fall to child branches, and
 * breaks hinge joints on strong hits or when pushed from a point. Each break adds branch-kill
 * score through the shared game state.
 */
using UnityEngine;

public class GravityEnablerScript : MonoBehaviour {

	public Transform[] children;
	bool _didGetAffectedByYellowCat;

	void EnableBranch () {
		
		// Score is added only the first time gravity changes, so repeated collisions don't score
		// again.
		if (rigidbody2D.gravityScale != 1) {

			rigidbody2D.gravityScale = 1;

			GameState.sharedInstance().addBranchKillScore ();
		}

		for (int i = 0; i < children.Length; i++) {
			Transform child = children[i];
			// Children with this script fall in turn; other children are deactivated.
			GravityEnablerScript gravityChild = child != null ? child.gameObject.GetComponent<GravityEnablerScript>() : null;
			if (gravityChild != null) {
				gravityChild.EnableBranch();
			} else if (child != null){
				child.gameObject.SetActive(false);
			}
		}

	}

	void OnCollisionEnter2D (Collision2D collision) {
		EnableBranch ();
		HingeJoint2D joint = gameObject.GetComponent<HingeJoint2D>();
		if (joint != null && joint.enabled) {
			// Joints break only on an impact faster than 8 units per second.
			if (collision.relativeVelocity.magnitude > 8f) {
				GameObject[] others = GameObject.FindGameObjectsWithTag("Jointed");
				foreach (GameObject other in others) {
					HingeJoint2D otherJoint = other.GetComponent<HingeJoint2D>();
					// Every "Jointed" object hinged to this body is released, then this body's own
					// joint.
					if (otherJoint.connectedBody == rigidbody2D) {
						otherJoint.enabled = false;
						GameState.sharedInstance().addBranchKillScore ();
					}
				}
				joint.enabled = false;
			}
		}
	}

	public void enableGravityAndApplyForceFromPoint(Vector3 forcePoint) {
		// A push from a point acts only once per branch.
		if (_didGetAffectedByYellowCat) {
			return;
		}
		_didGetAffectedByYellowCat = true;
		rigidbody2D.gravityScale = 1;
		float forceAmount = 100f;
		GameState.sharedInstance().addBranchKillScore ();
		HingeJoint2D joint = gameObject.GetComponent<HingeJoint2D>();
		// The push points from forcePoint to the branch, scaled by 100: at (2, 0) from the origin
		// it is (200, 0).
		Vector2 force = transform.position - forcePoint;
		force = force * forceAmount;
		rigidbody2D.AddForce(force);
		if (joint != null && joint.enabled) {
			GameObject[] others = GameObject.FindGameObjectsWithTag("Jointed");
			foreach (GameObject other in others) {
				HingeJoint2D otherJoint = other.GetComponent<HingeJoint2D>();
				if (otherJoint.connectedBody == rigidbody2D) {
					GameState.sharedInstance().addBranchKillScore ();
					otherJoint.enabled = false;
				}
			}
			joint.enabled = false;
		} else {
			// A branch with no active joint pushes its children instead, at 1000 times their
			// offset from the point.
			for (int i = 0; i < children.Length; i++) {
				Transform child = children[i];
				if (child == null || child.rigidbody2D == null)
					continue;
				child.rigidbody2D.gravityScale = 1;
				GameState.sharedInstance().addBranchKillScore ();
				force = child.position - forcePoint;
				force = force * forceAmount * 10;
				child.rigidbody2D.AddForce(force);
			}
		}
	}
}
