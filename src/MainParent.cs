using UnityEngine;

/// <summary>
/// Only stores myParent. It has no behaviour of its own.
/// </summary>
public class MainParent : MonoBehaviour {
	public Transform myParent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
