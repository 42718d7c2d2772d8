/*
 * Controls a cat once it joins the catapult: its rotation, its type-specific power and its effect
 * on the level. LateUpdate runs every frame and reads state flags set by setLaunched and by the
 * public animation methods, where Metamorphose marks the cat ready. Fire1 then triggers the Yellow
 * drop or the White fire comet, whose path acts on objects, while Black and Green cats act on
 * collision. damageColliders is the shared area effect, and the sign of its multiplier picks gas
 * damage or a push. When the cat is destroyed, the catapult recounts the remaining cats a second
 * later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class CatScript : MonoBehaviour {

    /// <summary>
    /// Found by tag in Start; fixInCatapult connects the cat to this object's HingeJoint2D.
    /// </summary>
    private GameObject _catapultArm;

    public GameObject sprite;
    public float speed;
    public string catType;
    public ParticleSystem catPuf;
    public ParticleSystem greenGas;
    
    public float gasInterval = 0.5f;
    public ParticleSystem blackExplosion;

    /// <summary>
    /// Time.time at which the next green gas puff may be emitted.
    /// </summary>
    private float gasNext = 0;

    private bool _launched = false;
    private bool _didFixInCatapult = false;
    private bool _allowRotation = true;
    private bool _shouldStopRotating = false;
    /// <summary>
    /// Set once a power fires, for every cat type, so no power can run twice.
    /// </summary>
    private bool _didActivateSuperPower = false;
    private bool _didMetamorphose = false;
    /// <summary>
    /// Set when a launched YellowCat starts to fall. From then on its gravity is off and the launch
    /// sound can no longer start.
    /// </summary>
    private bool _didReachYellowApex = false;
    private bool startedSoundOnce = false;

    private CatapultDragScript _catapultScript;
    public AudioClip catPowerSound;
    
    private void empty() {
    }

    void Start() {
        _catapultArm = GameObject.FindGameObjectWithTag("CatapultArmTag");
        // Ignores the bottom layer
        gameObject.layer = 11;

        _catapultScript = GameObject.FindGameObjectWithTag("Catapult").GetComponent<CatapultDragScript>();

        // IgnoreLayerCollision is a global physics setting, so once a RedCat starts, every object
        // on layer 16 passes through layers 10 and 15.
        if (catType == "RedCat") {
            gameObject.layer = 16;
            Physics2D.IgnoreLayerCollision(16, 10); //ignores collision between dangler and wood
            Physics2D.IgnoreLayerCollision(16, 15);
        }
    }

    void LateUpdate() {
        // freezing rotation on the z-axis
        if (!_allowRotation) {
            // This runs in LateUpdate, so the zeroed z angle overrides any rotation applied
            // earlier in the frame.
            Vector3 rot = transform.eulerAngles;
            rot.z = 0;
            transform.eulerAngles = rot;
        }

        // after the idle animation is done, then stop rotation
        if (_shouldStopRotating && catType != "GreenCat") {
            // The flag is cleared at once, so this block runs for a single frame after
            // Metamorphose or the fire comet sets it. A GreenCat never enters it.
            _shouldStopRotating = false;
            rigidbody2D.fixedAngle = true; // stop following the mouse movement
            Vector3 rot = new Vector3(transform.eulerAngles.x,
                                    transform.eulerAngles.y, -5);
            rot.z = Mathf.Lerp(transform.rotation.z, 0.5f, Time.deltaTime);
            transform.eulerAngles = rot;
        }

        // powerUps is polled every frame, so holding Fire1 fires a power on the first frame that
        // it is allowed.
        powerUps();

        if (_didActivateSuperPower) {
            // After activation this runs every frame, acting on everything in a 0.6-unit circle
            // around the moving cat.
            if (catType == "YellowCat" || catType == "WhiteCat") {
                destroyAllInTheYellowPath();
            }
        }

        // The rigidbody check matters because DropCat destroys the rigidbody.
        if (_launched && rigidbody2D != null && catType == "YellowCat") {
            if (!startedSoundOnce && !_didReachYellowApex) {
                startedSoundOnce = true;
                AudioSource audio = gameObject.GetComponent<AudioSource>();
                audio.clip = catPowerSound;
                audio.Play();
            }

            // The first frame that a launched YellowCat moves downward marks its apex. With
            // gravity off, it keeps the velocity it has at that point.
            if (rigidbody2D.velocity.y < 0 && !_didReachYellowApex) {
                _didReachYellowApex = true;
                rigidbody2D.gravityScale = 0;
            }
        }

        if (greenGas && Time.time > gasNext && _launched) {
            
            // Puffs come at most once every gasInterval seconds, 0.5 by default.
            gasNext = Time.time + gasInterval;
            Vector3 tempGas = transform.position;
            float offset = 16; // this is divided by 10
            // Random.Range with floats gives -16 to 16, so each puff lands up to 1.6 units off in
            // x and in y.
            tempGas.x += Random.Range(-offset, offset) / 10f;
            tempGas.y += Random.Range(-offset, offset) / 10f;
            ParticleSystem emitter = Instantiate(greenGas, tempGas, transform.rotation) as ParticleSystem;
            emitter.renderer.sortingLayerName = "Catapult";
            
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 2f);
            // -1 selects gas mode: birds within radius 2 take 20 damage per puff. A bird with no
            // other damage is destroyed after 16 puffs (320 > 300).
            damageColliders(hitColliders, -1f);
        }

        if (gameObject.transform.position.x > 36) {
            // A cat beyond x = 36 is scheduled for removal 2.5 seconds later; OnDestroy then tells
            // the catapult.
            Invoke("DestroyCat", 2.5f);
        }
    }

    private void powerUps() {
        // A power needs Fire1 held, Metamorphose already called and no power used yet. Only
        // YellowCat and WhiteCat act here.
        if (Input.GetButton("Fire1")) {
            if (_didActivateSuperPower)
                return;

            if (!_didMetamorphose)
                return;

            if (catType == "YellowCat") {
                _didActivateSuperPower = true;
                DropCat();
                return;
            }

            if (catType == "WhiteCat") {
                _didActivateSuperPower = true;
                AudioSource audio = gameObject.GetComponent<AudioSource>();
                audio.clip = catPowerSound;
                audio.Play();
                
                ChangeWhiteCatInFireComet();
                return;
            }
        }
    }

    public void DropCat() {
        // Turning off the collider and removing the rigidbody hands movement to iTween without
        // physics fighting it.
        CircleCollider2D circleCollider = (CircleCollider2D)gameObject.GetComponent("CircleCollider2D");
        circleCollider.enabled = false;
        Object.Destroy(rigidbody2D);

        // The cat and the camera both move linearly over 0.375 s: the cat to y -4.2 and the camera
        // to y 0, each keeping its x. The puff at 1.4 s comes just before the cat is destroyed at
        // 1.5 s.
        Hashtable catSmashDown = iTween.Hash("x", transform.position.x, "y", -4.2, "easeType", "linear", "loopType", "none", "time", 0.375f);
        iTween.MoveTo(gameObject, catSmashDown);

        Hashtable cameraSmashDown = iTween.Hash("x", Camera.main.transform.position.x, "y", 0, "easeType", "linear", "loopType", "none", "time", 0.375f);
        iTween.MoveTo(Camera.main.gameObject, cameraSmashDown);

        Invoke("AddPuf", 1.40f);
        Invoke("DestroyCat", 1.5f);
    }

    private void destroyAllInTheYellowPath(){
        // The overlap query needs no collider on the cat, so it still works after DropCat has
        // disabled the collider.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 0.6f);
        foreach (Collider2D col in colliders) {
            // Objects on layer 12 are left alone.
            if (col.gameObject.layer == 12) {
                continue;
            }

            // Check floating
            GravityEnablerScript gravityEnablerScript = col.gameObject.GetComponent<GravityEnablerScript>();
            BirdScript birdScript = col.gameObject.GetComponent<BirdScript>();
            BoxScript boxScript = col.gameObject.GetComponent<BoxScript>();
            BoulderScript boulderScript = col.gameObject.GetComponent<BoulderScript>();
            BombScript bombScript = col.gameObject.GetComponent<BombScript>();
            JointedBranch branchScript = col.gameObject.GetComponent<JointedBranch>();
            
            // The else-if order gives each collider a single action, picked by the first component
            // found in this order. The cat's position is passed as the point to push away from.
            if (gravityEnablerScript != null) {
                gravityEnablerScript.enableGravityAndApplyForceFromPoint(transform.position);
            } else if (birdScript != null) {
                birdScript.destroyTheBird();
            } else if (boxScript != null) {
                boxScript.destroyBox();
            } else if (boulderScript != null) {
                boulderScript.breakBoulderWithForce(transform.position);
            } else if (bombScript != null) {
                bombScript.blow();
            } else if (branchScript != null) {
                branchScript.dropTheBranchWithForce(transform.position);
            }
        }
    }

    /// <summary>
    /// Runs only once. It places the cat at a fixed spot on the arm and adds a collider and a
    /// rigidbody; the rigidbody must exist before it can become the hinge's connectedBody.
    /// </summary>
    private void fixInCatapult() {
        if (_didFixInCatapult)
            return;
        
        _didFixInCatapult = true;
        _allowRotation = false;

        // sets in on the arm of the catapult
        transform.position = new Vector3(0.29f, 0.75f, 0f);
        gameObject.AddComponent("CircleCollider2D");
        gameObject.AddComponent("Rigidbody2D");
        
        // connects it to the arm of the catapult
        HingeJoint2D hinge = _catapultArm.GetComponent<HingeJoint2D>();
        hinge.enabled = true;
        hinge.connectedBody = gameObject.rigidbody2D;
    }

    public void DestroyCat() {
        Destroy(this.gameObject);
    }

    void OnDestroy() {
        // This runs on any removal, including DropCat, the green fade and the x = 36 timeout, so
        // each of these paths ends in a cat recount.
        if (_catapultScript) {
            _catapultScript.Invoke("countCatsLeft", 1f);
        }
    }

    public void DestroyCatAfterDelay(float delay) {
        Invoke("AddPuf", delay); 
    }

    public void AddPuf() {
        Instantiate(catPuf, transform.position, transform.rotation);
    }

    public void AddEntrance() {
        // Loads the CatEntrance prefab from a Resources folder and spawns it at the cat's
        // position.
        GameObject entrance = Resources.Load("CatEntrance") as GameObject;
        Instantiate(entrance, transform.position, transform.rotation);
    }

    public void allowRotation() {
        _allowRotation = true;
    }

    public void setLaunched() {
        _launched = true;
    }

    #region Animation methods

    public void JumpInCatapult() {
        Animator animator = gameObject.GetComponent<Animator>();
        // Comparing to false uses Unity's object-to-bool conversion, so a missing Animator makes
        // the method return early.
        if (animator == false) {
            Debug.Log("error");
            return;
        }
        animator.SetTrigger("Jump");
    }

    public void Idle() {
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator == false) {
            return;
        }
        animator.SetTrigger("Idle");
    }

    public void Metamorphose() {
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator == false) {
            Debug.Log("error");
            return;
        }
        
        // Sets the flags that LateUpdate and powerUps read: rotation is fixed on the next frame,
        // and Fire1 now unlocks the cat's power.
        _shouldStopRotating = true;
        _didMetamorphose = true;
        animator.enabled = true;    // Just in case it was disabled
        animator.SetTrigger("Metamorphose");

        if (catType == "RedCat") {
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            audio.clip = catPowerSound;
            audio.Play();

            // A mass of 1000 makes other bodies give way to the RedCat in collisions.
            rigidbody2D.mass = 1000;
        }

        if (catType == "GreenCat") {
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            if (audio != null) {
                audio.clip = catPowerSound;
                audio.Play();
            }
        }

        if (catType == "WhiteCat") {
            // A WhiteCat keeps rotating until its fire comet sets this flag again.
            _shouldStopRotating = false;
        }
    }

    #endregion

    #region Super powers
    private void ChangeWhiteCatInFireComet() {
        // The cat becomes heavy, free of gravity and moves right at 30 units per second.
        // Continuous collision detection keeps a body this fast from passing through thin
        // colliders between physics steps.
        _shouldStopRotating = true;

        rigidbody2D.mass = 2000;
        rigidbody2D.velocity = new Vector2(30, 0);
        rigidbody2D.gravityScale = 0;
        rigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        
        Animator animator = gameObject.GetComponent<Animator>();
        if (animator == false) { return; }
        animator.SetTrigger("FireComet");
    }

    #endregion

    // COLLISIONS
    void OnCollisionEnter2D(Collision2D collision) {
        // Layer 10 contacts are ignored for every cat type.
        if (collision.gameObject.layer == 10) {
            return;
        }

        // A BlackCat explodes on its first counted collision. It turns kinematic so it stops
        // moving, and pushes everything within radius 3 with force 140. It also adds 1100 damage
        // to each Bird-tagged body, far past the 300 that destroys a bird.
        if (catType == "BlackCat" && !_didActivateSuperPower) {
            _didActivateSuperPower = true;
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 3f);
            rigidbody2D.isKinematic = true;
            
            damageColliders(hitColliders, 140);
            for (int i = 0; i < hitColliders.Length; i++) {
                Collider2D col = hitColliders[i];

                // if object does not have a rigidbody2D
                if (col.rigidbody2D == null) {
                    continue;
                }

                if (col.gameObject.tag == "Bird") {
                    BirdScript birdScript = col.gameObject.GetComponent<BirdScript>();
                    if (birdScript) {
                        birdScript.addDamage(1100);
                    }
                }
            }
            
            Instantiate(blackExplosion, transform.position, transform.rotation);
            Animator animator = gameObject.GetComponent<Animator>();
            animator.SetTrigger("Explode");

            // CameraShake is read from the cat's own GameObject.
            CameraShake cameraScript = gameObject.GetComponent<CameraShake>();
            cameraScript.Shake();

            AudioSource audio = gameObject.GetComponent<AudioSource>();
            audio.clip = catPowerSound;
            audio.Play();
        }

        if (catType == "GreenCat" && !_didActivateSuperPower) {
            // The green cat releases its gas only on its first bird hit and fades away after 4
            // seconds.
            if (collision.gameObject.tag != "Bird")
                return; // only bird collision matters
            _didActivateSuperPower = true;
            
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 2f);
            rigidbody2D.isKinematic = true;

            Animator animator = gameObject.GetComponent<Animator>();
            animator.SetTrigger("Fade");
            
            // Each bird within radius 2 takes 20 from gas mode plus 110 below, 130 in total, which
            // is not enough on its own to destroy it.
            damageColliders(hitColliders, -1f);

            for (int i = 0; i < hitColliders.Length; i++) {
                Collider2D col = hitColliders[i];

                // if object does not have a rigidbody2D
                if (col.rigidbody2D == null) {
                    continue;
                }

                if (col.gameObject.tag == "Bird") {
                    BirdScript birdScript = col.gameObject.GetComponent<BirdScript>();
                    if (birdScript) {
                        birdScript.addDamage(110);
                    }
                }
            }
            
            Invoke("DestroyCat", 4f);
        }
    }

    /// <summary>
    /// Unlike the yellow path, each component check here is independent, so one object can be hit
    /// by several of them. Gravity enablers, boulders and bombs act in both modes. With
    /// forceMultiplier -1, birds take 20 damage and branches take 1 ((int)(-1 * -1)). A positive
    /// value drops branches and pushes each body away from the cat with that force.
    /// </summary>
    private void damageColliders(Collider2D[] hitColliders, float forceMultiplier) {
        for (int i = 0; i < hitColliders.Length; i++) {
            Collider2D col = hitColliders[i];

            // if object does not have a rigidbody2D
            if (col.rigidbody2D == null) {
                continue;
            }

            GravityEnablerScript gravityEnablerScript = col.gameObject.GetComponent<GravityEnablerScript>();
            if (gravityEnablerScript != null) {
                gravityEnablerScript.enableGravityAndApplyForceFromPoint(transform.position);
            }

            BoulderScript boulderScript = col.gameObject.GetComponent<BoulderScript>();
            if (boulderScript != null) {
                boulderScript.breakBoulderWithForce(transform.position);
            }

            BombScript bombScript = col.gameObject.GetComponent<BombScript>();
            if (bombScript != null) {
                bombScript.blow();
            }

            BirdScript birdScript = col.gameObject.GetComponent<BirdScript>();
            if (birdScript && forceMultiplier == -1f) {
                birdScript.addDamage(20);
            }

            JointedBranch branch = col.gameObject.GetComponent<JointedBranch>();
            if (branch != null) {
                if (forceMultiplier < 0) {
                    int dmg = (int)(forceMultiplier * -1);
                    branch.addDmg(dmg);
                } else {
                    branch.dropTheBranch();
                }
            }

            // Example: multiplier 140 and a body 2 units to the right give force (140, 0);
            // distance does not change the size.
            if (forceMultiplier > 0) {
                Vector2 forceVector = col.transform.position - transform.position;
                forceVector.Normalize();
                forceVector *= forceMultiplier;
                col.rigidbody2D.AddForce(forceVector);
            }
        }
    }
}
