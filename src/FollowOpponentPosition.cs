/*
 * Pins this object to the target's position plus the offset every frame, or to the world origin
 * when there is no target. It then always turns to face the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowOpponentPosition: MonoBehaviour
{
	public Transform target;
	public static FollowOpponentPosition instance;

	public float _xVel;

	public float _yVel = 1.7f;

	public float _zVel;
	private Vector3 myRotation;

	public bool followPosition = true;

	//Following Only rotation
	public bool followRotation;

	private float yAngle;

	public Transform iconMaterial;

	void Awake()

	{
		instance = this;
	}
	void Start()
	{
		myRotation = transform.localEulerAngles;

	}

	// Update is called once per frame
	void Update()
	{

		if (target != null)
		{ 
			transform.position = new Vector3(target.position.x + _xVel, target.position.y + _yVel, target.position.z + _zVel);

			if (followRotation)
			{
				transform.localEulerAngles = new Vector3(target.localEulerAngles.x, target.localEulerAngles.y, target.localEulerAngles.z);
			}
		}
		else
		{
			transform.position = new Vector3(0, 0, 0);
		}

		// Runs after the optional angle copy, so any copied rotation is replaced every frame.
		transform.LookAt(Camera.main.transform);
	}
}
