/*
 * Breaks a box on cat contact or through a destroyBox call. Only once, it adds score, spawns
 * fragments at the box position and destroys the box.
 */
using UnityEngine;

public class BoxScript : MonoBehaviour {
    
    public Transform fragmentPrefab;
    bool _didBreak;

    void OnCollisionEnter2D(Collision2D collision) {
        CatScript catScript = collision.gameObject.GetComponent<CatScript>();
        if (catScript) {
            destroyBox();
        }
    }

    public void destroyBox() {
        if (_didBreak)
            return;
        _didBreak = true;
        // Adding score
        GameState.sharedInstance().addBoxKillScore();
        
        // Instantiate enplosion
        fragmentPrefab.position = transform.position;
        // The prefab's position is set first so that the copy appears where the box was.
        GameObject.Instantiate(fragmentPrefab);

        // Destroy object
        Destroy(gameObject);
    }
}
