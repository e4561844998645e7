using UnityEngine;
 
[AddComponentMenu("Camera-Control/Smooth Follow C#")]
public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float targetRotationAngle = 35f;
	public static SmoothFollow instance;

	private float currentRotationAngle = 35f;
	private float wantedRotationAngle;
	private float wantedHeight;
	private float currentHeight;
	
	void Awake ()
	{
		instance = this;
		// The wanted angle is copied once here, so later changes to targetRotationAngle have no
		// effect.
		wantedRotationAngle=targetRotationAngle;
	}
	/// <summary>
	/// LateUpdate runs after the target has moved this frame, so the camera never trails by a
	/// frame.
	/// </summary>
	void LateUpdate ()
	{
		if (!target) return;

		// Calculate the current rotation angles
		wantedHeight	 = target.position.y + height;
		// Damping starts from the camera's actual angle and height each frame. At 60 fps, a
		// damping of 3 moves about 5% of the remaining gap per frame (3 × 0.0167).
		currentRotationAngle = transform.eulerAngles.y;
		currentHeight		 = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		// Damp the height
		currentHeight		 = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target 
		transform.position = target.position;
		// With distance 10, the camera sits 10 units behind the target along the damped yaw.
		transform.position -= currentRotation * Vector3.forward * distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		// Always look at the target
		transform.LookAt(target);
	}
}
