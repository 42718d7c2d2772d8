/*
 * Tracks a bird's damage and removes the bird once the damage passes 300, or when it falls below y
 * = -10 or passes x = 36. Collisions and outside addDamage calls add to the same total. That total
 * also drives the animator's "damage" float. destroyTheBird spawns feathers, scores the kill, and
 * has the catapult recount birds two seconds later.
 */
using UnityEngine;

public class BirdScript : MonoBehaviour {
    
    public Transform feathersPrefab;
    private Animator _animator;
    private float _totalDmg = 0;
    private bool _shouldBlow = false;

    private CatapultDragScript _catapultScript;
    private bool _didDestroyFromFall = false;
    
    void Start() {
        _animator = gameObject.GetComponent<Animator>();
        _catapultScript = GameObject.FindGameObjectWithTag("Catapult").GetComponent<CatapultDragScript>();
    }

    void Update() {
        if (transform.position.y < -10) {
            if (!_didDestroyFromFall) {
                _didDestroyFromFall = true;
                destroyTheBird();
            }

        }

        if (gameObject.transform.position.x > 36) {
            destroyTheBird();
        }
    }

    void OnCollisionEnter2D(Collision2D collision) {
        Debug.Log("Collided with " + collision.collider.name);

        // Collisions with layers 10 and 15 add nothing. Any other hit adds 110. A layer-17 object
        // or a cat adds 310 more, so one such hit (420) destroys the bird, while plain hits need
        // three (110, 220, 330).
        if (collision.gameObject.layer == 10 || collision.gameObject.layer == 15) {
            return;
        }

        _totalDmg += 110;

        if (collision.gameObject.layer == 17) {
            _totalDmg += 310;
        }

        CatScript catScript = collision.gameObject.GetComponent<CatScript>();
        if (catScript) {
            _totalDmg += 310;
        }

        if (_animator) {
            _animator.SetFloat("damage", _totalDmg);
        }

        if (_totalDmg > 300 && !_shouldBlow && feathersPrefab != null) {
            destroyTheBird();
        }
    }

    public void destroyTheBird() {
        // _shouldBlow makes repeat calls return early, such as the ones made every frame past x =
        // 36, so feathers and score come only once.
        if (_shouldBlow)
            return;
        feathersPrefab.position = transform.position;
        Instantiate(feathersPrefab);
        _shouldBlow = true;
        
        GameState.sharedInstance().addBirdKillScore();
        
        if (_catapultScript != null) {
            _catapultScript.Invoke("countBirdsLeft", 2f);
        }

        Destroy(gameObject);
    }

    public void addDamage(int value) {
        _totalDmg += value;
        _animator.SetFloat("damage", _totalDmg);
        if (_totalDmg > 300) {
            destroyTheBird();
        }
    }
}
