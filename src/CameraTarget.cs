/*
 * Places this object at the target's position plus a fixed offset every frame, and leaves its
 * rotation alone. With the defaults, a target at (10,0,0) puts it at (9,1.7,1).
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour {

	public Transform target;

	public float _xVel = -1f;
	public float _yVel = 1.7f;
	public float _zVel = 1f;

	public bool followPosition =true;
	public static CameraTarget instance;

	private Vector3 myRotation;
	public bool actualAngles;

	void Awake ()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		myRotation=transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {

		if (target != null) {
				transform.position = new Vector3 (target.position.x + _xVel, target.position.y + _yVel, target.position.z + _zVel);
		}
	}
}
