using UnityEngine;

/// <summary>
/// Empty component with no Start or Update behaviour of its own.
/// </summary>
public class LandscapeRawImage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
