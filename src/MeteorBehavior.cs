/*
 * Moves a meteor onto a target and resolves its impact. SetTarget flags a launch that the next
 * LateUpdate turns into a single fixed velocity. Later frames check for arrival, then hide the
 * body, show the explosion and schedule DestroyMeteor after the explosion clip's length. Every
 * LateUpdate also sweeps a small radius around the meteor.
 */
using UnityEngine;

public class MeteorBehavior : MonoBehaviour {

	public Vector3 target;
	bool startAttacking;
	bool isFalling;
	public float speed;

	Vector3 direction;

	Rigidbody2D objectRigidBody;


	public Animation explosionAnim;
	public GameObject meteorBody;
	float explosionTimer;

	float meteorTimer;
	bool shouldDestroyMeteor;
	public AudioClip fallingMeteorSound;
	public AudioClip explodeMeteorSound;
	AudioSource audSource;

	// Use this for initialization
	void Awake() {
		startAttacking = false;
		isFalling = false;
		objectRigidBody = gameObject.GetComponent<Rigidbody2D>();
		audSource = gameObject.GetComponent<AudioSource>();
		shouldDestroyMeteor = false;
	}

	void Start(){
		explosionTimer = explosionAnim.clip.length;
		Debug.Log("Clip length is " + explosionTimer);
	}

	void LateUpdate(){
		if (startAttacking) {
			startAttacking = false;
			// Negating direction (meteor minus target) aims at the target. It is not normalized,
			// so speed grows with distance: speed 10 and direction (0,5) give (0,-25) times
			// deltaTime.
			objectRigidBody.velocity = direction * -speed/2 * Time.deltaTime;
			isFalling = true;
			audSource.clip = fallingMeteorSound;
			audSource.Play();
			audSource.loop = true;

		}
		if(isFalling)
		{
			float distance = Vector2.Distance(transform.position, target);
			// Passing below the target's height also counts, so a meteor that overshoots between
			// frames still explodes.
			if(distance < 0.1f || transform.position.y < target.y) {
				audSource.Stop();
				audSource.loop = false;
				audSource.clip = explodeMeteorSound;
				audSource.Play();
				isFalling = false;
				objectRigidBody.velocity = Vector2.zero;
				meteorBody.SetActive(false);
				explosionAnim.gameObject.SetActive(true);
				meteorTimer = Time.time + explosionTimer;
				shouldDestroyMeteor = true;
			}

		}
		// isFalling is false only after impact (or before launch); shouldDestroyMeteor keeps this
		// from firing before any impact.
		if(!isFalling && shouldDestroyMeteor && Time.time > meteorTimer){
			DestroyMeteor();
		}
		// Runs every frame in every state, both before launch and during the explosion.
		destroyAllInMeteorPath();

	}
	
	/// <summary>
	/// Radius-2 blast: damageColliders pushes rigidbodies away with force 140 and drops branches,
	/// then each Bird-tagged collider with a BirdScript takes 1100 damage. The meteor is
	/// deactivated, not destroyed.
	/// </summary>
	public void DestroyMeteor(){
		Collider2D [] hitColliders = Physics2D.OverlapCircleAll(transform.position, 2f);
		rigidbody2D.isKinematic = true;
		damageColliders(hitColliders, 140f);

		for(int i = 0; i < hitColliders.Length; i++){
			Collider2D hitCollider = hitColliders[i];
			if(hitCollider.rigidbody2D == null)
				continue;
			if(hitCollider.gameObject.tag == "Bird"){
				BirdScript bird = hitCollider.gameObject.GetComponent<BirdScript>();
				if(bird){
					bird.addDamage(1100);
				}
			}
		}
		Destroy(GameObject.Find("MeteorTarget(Clone)"));
		explosionAnim.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// direction uses the current position, so the meteor must already sit at its start point; the
	/// launch happens in the next LateUpdate.
	/// </summary>
	public void SetTarget(Vector3 _target){
		target = _target;
		direction = transform.position - target;
		startAttacking = true;
		meteorBody.SetActive(true);
	}

	/// <summary>
	/// The else-if chain gives each collider only the first matching handler, in this order:
	/// gravity enabler, bird, box, boulder, bomb, then branch.
	/// </summary>
	void destroyAllInMeteorPath(){
		Collider2D [] hitColliders = Physics2D.OverlapCircleAll(transform.position, 0.6f);
		foreach(Collider2D hitCollider in hitColliders){
			if(hitCollider.gameObject.layer == 12)
				continue;
			GravityEnablerScript gravityEnablerScript = hitCollider.gameObject.GetComponent<GravityEnablerScript>();
			BirdScript birdScript = hitCollider.gameObject.GetComponent<BirdScript>();
			BoxScript boxScript = hitCollider.gameObject.GetComponent<BoxScript>();
			BoulderScript boulderScript = hitCollider.gameObject.GetComponent<BoulderScript>();
			BombScript bombScript = hitCollider.gameObject.GetComponent<BombScript>();
			JointedBranch jointedBranch = hitCollider.gameObject.GetComponent<JointedBranch>();
			if(gravityEnablerScript != null){
				gravityEnablerScript.enableGravityAndApplyForceFromPoint(transform.position);
			}
			else if(birdScript != null){
				birdScript.destroyTheBird();
			}
			else if(boxScript != null){
				boxScript.destroyBox();
			}
			else if(boulderScript != null){
				boulderScript.breakBoulderWithForce(transform.position);
			}
			else if(bombScript != null){
				bombScript.blow();
			}
			else if(jointedBranch != null){
				jointedBranch.dropTheBranchWithForce(transform.position);
			}
		}
	}

	/// <summary>
	/// The sign of forceMultiplier picks the mode. A negative value damages branches by its integer
	/// magnitude, and exactly -1 also deals 20 to birds. Zero or positive drops branches, and a
	/// positive value adds a push of that size away from the meteor. Colliders without a rigidbody
	/// are skipped.
	/// </summary>
	void damageColliders(Collider2D []hitColliders,float forceMultiplier){
		for(int i = 0; i < hitColliders.Length; i++){
			Collider2D hitCollider = hitColliders[i];
			if(hitCollider.rigidbody2D == null)
				continue;
			GravityEnablerScript gravityEnablerScript = hitCollider.gameObject.GetComponent<GravityEnablerScript>();
			if(gravityEnablerScript != null){
				gravityEnablerScript.enableGravityAndApplyForceFromPoint(transform.position);
			}
			BoulderScript boulderScript = hitCollider.gameObject.GetComponent<BoulderScript>();
			if(boulderScript != null){
				boulderScript.breakBoulderWithForce(transform.position);
			}
			BombScript bombScript = hitCollider.gameObject.GetComponent<BombScript>();
			if(bombScript != null){
				bombScript.blow();
			}
			BirdScript birdScript = hitCollider.gameObject.GetComponent<BirdScript>();
			if(birdScript && forceMultiplier == -1f){
				birdScript.addDamage(20);
			}
			JointedBranch jointedBranch = hitCollider.gameObject.GetComponent<JointedBranch>();
			if(jointedBranch != null){
				if(forceMultiplier < 0){
					// The cast binds before the multiply, so -30.7 truncates to -30 and then
					// becomes 30.
					int dmgToBranch = (int)forceMultiplier*-1;
					jointedBranch.addDmg(dmgToBranch);
				}
				else{
					jointedBranch.dropTheBranch();
				}
			}
			if(forceMultiplier > 0){
				Vector2 direction = hitCollider.transform.position - transform.position;
				direction.Normalize();
				direction *= forceMultiplier;
				hitCollider.rigidbody2D.AddForce(direction);
			}
		}
	}
}
