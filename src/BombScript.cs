/*
 * Explodes a bomb once, on any trigger contact or a direct blow call. The explosion pushes every
 * rigidbody within range outward, hides the bomb, starts its explosion animation and particles,
 * and adds score. destroyTheBombObject removes the object as a separate step.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {

    public ParticleSystem explosionEmmiter;
    private bool _didBlow = false;

    void OnTriggerEnter2D(Collider2D collider) {
        blow();
    }

    public void blow() {
        if (_didBlow)
            return;

        _didBlow = true;
        float blowRadius = 4;
        float blowForce = 200;
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, blowRadius);
        // Shove the surrounding objects with a certain force
        foreach (Collider2D hit in colliders) {
            // Each rigidbody within radius 4 gets force 200 along the direction from the bomb's
            // centre. The direction is normalised, so distance does not change the size of the
            // push.
            if (hit.rigidbody2D != null) {
                Vector2 forceVector = hit.transform.position - transform.position;
                forceVector.Normalize();
                forceVector *= blowForce;
                hit.rigidbody2D.AddForce(forceVector);
            }
        }

        // Disabling the collider and sprite keeps the object alive for the animation, while it can
        // no longer be triggered or seen.
        BoxCollider2D boxCollider = gameObject.GetComponent<BoxCollider2D>();
        boxCollider.enabled = false;
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;

        Animator animator = gameObject.GetComponent<Animator>();
        animator.SetBool("explode", true);
        // Instantiate emmiter
        Instantiate(explosionEmmiter, transform.position, transform.rotation);
        
        GameState.sharedInstance().addBombKillScore();
    }

    public void destroyTheBombObject() {
        Destroy(gameObject);
    }
}
