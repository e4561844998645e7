/*
 * Copies the target's world position and Euler rotation onto this object every frame. When no
 * target is set, it stays where it is.
 */
using UnityEngine;

public class FollowPosition : MonoBehaviour {

	public Transform target;
	[HideInInspector]
	public GameObject cameraTarget;
	public static FollowPosition instance;

	void Awake ()

	{
		instance = this;
	}

	// Update is called once per frame
	void Update () {

		if (target != null) {  
		
			transform.position = new Vector3 (target.position.x , target.position.y, target.position.z);
			transform.eulerAngles = new Vector3 (target.eulerAngles.x, target.eulerAngles.y, target.eulerAngles.z);

		} 
	}
}
