/*
 * Breaks a boulder loose by disabling its two hinges, either on cat contact or when called with a
 * point. The break is scored only once.
 */
using UnityEngine;

public class BoulderScript : MonoBehaviour {

    public HingeJoint2D _hinge1;
    public HingeJoint2D _hinge2;
    private bool _didAddScoreForBreakingBoulder = false;

    void OnCollisionEnter2D(Collision2D collision) {
        CatScript catScript = collision.gameObject.GetComponent<CatScript>();
        if (catScript != null) {
            breakBoulderWithForce(Vector2.zero);
        }
    }

    public void breakBoulderWithForce(Vector2 force) {
        
        _hinge1.enabled = false;
        _hinge2.enabled = false;

        // The argument is a point, not a force: the boulder is pushed with size 100 away from it.
        // For example, boulder (5,0) and point (3,0) give (100,0). Vector2.zero means no push.
        if (!force.Equals(Vector2.zero)) {
            float forceMulti = 100;
            Vector2 forceVector = new Vector2(transform.position.x - force.x, transform.position.y - force.y);
            forceVector.Normalize();
            forceVector *= forceMulti;
            rigidbody2D.AddForce(forceVector);
        }
        
        if (!_didAddScoreForBreakingBoulder) {
            _didAddScoreForBreakingBoulder = true;
            GameState.sharedInstance().addBoulderKillScore();
        }
    }
}
