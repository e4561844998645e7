/*
 * Pins this object to the target's position plus the offset every frame, and can also copy the
 * target's local Euler angles. With no target it parks at the world origin.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowBodyInReplay : MonoBehaviour {

	public Transform target;

	public float _xVel = -1f;
	public float _yVel = 1.7f;
	public float _zVel = 1f;
	private Vector3 myRotation;

	public bool followPosition =true;

	//Following Only rotation
	public bool followRotation;

	private float yAngle;

	public Transform animationCharacter;

	public Transform[] characterMeshes;

	void Awake ()

	{
	}
	void Start () {
		myRotation=transform.localEulerAngles;

	}

	// Update is called once per frame
	void Update () {

		if (target != null) {  
				transform.position = new Vector3 (target.position.x + _xVel, target.position.y + _yVel, target.position.z + _zVel);

			    if(followRotation){

					 // Copies local angles, so this matches the target's world rotation only when
					 // both have equally oriented parents.
					 transform.localEulerAngles = new Vector3(target.localEulerAngles.x, target.localEulerAngles.y, target.localEulerAngles.z);
				} 
		} else {

			transform.position = new Vector3 (0 , 0, 0);		
		}
	}
}
