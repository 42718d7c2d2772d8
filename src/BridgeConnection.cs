using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds NGUI labels set in the inspector; nothing here fills them.
/// </summary>
public class BridgeConnection : MonoBehaviour {
	
	public List<UILabel> childLabels;
	// Use this for initialization
	void Start () {
	
	}
	
}
