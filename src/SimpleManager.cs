/*
 * Creates the logo manager from its prefab only when no instantiated copy already exists.
 */
using UnityEngine;

public class SimpleManager : MonoBehaviour {

public GameObject logoPrefab;


	void Awake () {
	GameObject logoManager = GameObject.Find("LogoManager(Clone)");
	if (logoManager == null) Instantiate(logoPrefab, transform.position, Quaternion.identity);
	}

	void Update () {
	
	}
}
