/*
 * When a Player-tagged collider first touches this object while it is tagged "wheels", the object
 * slides along x to _targetPosObj's x over duration seconds and turns by rotateAddAngle degrees
 * about z. ReSetMe runs on checkpoint restart and snaps it back to the position and angles saved
 * in Start, then retags it.
 */
using UnityEngine;

public class WheelMoveRotate : MonoBehaviour {

	public Transform _targetPosObj;
	private Vector3 actualPosition;

	public float rotateAddAngle = 250f;

	private Vector3 targetRotation;
	private Vector3 actualRotation;
	private Rigidbody rigidbodyy;

	private Vector3 targetPos;

	public static WheelMoveRotate instance;

	public float duration;

	private void Awake()
	{
		instance = this;
		rigidbodyy = GetComponent<Rigidbody>();
	}

	void Start()
	{
		actualPosition = transform.position;
	
		// Only x comes from the target object. A start of (0,2,5) and a target x of 12 give
		// (12,2,5).
		targetPos = new Vector3(_targetPosObj.position.x,transform.position.y,transform.position.z);

		actualRotation = transform.localEulerAngles;

		// With the default of 250, the wheel adds a 250-degree turn about z.
		targetRotation = new Vector3 (0, 0, rotateAddAngle);
		
		GamePlayUIManager.instance.OnRestartFromCheckPoint += OnRestartFromCheckPoint;
	}

	void Update(){

		// Once the bike has crashed, running tweens on this object are stopped so it freezes in
		// place.
		if(BikeController.crashed && GetComponent<iTween>() != null){
			if(iTween.Count() > 0 ){
				iTween.Stop(gameObject);
			}
		}

	}

	void OnTriggerEnter(Collider other){

		if(other.tag == "Player" && transform.tag == "wheels"){
			print("Collided obj tag : " + other.tag);
			// The tag change prevents repeated triggering until ReSetMe sets "wheels" again.
			transform.tag = "ignore";
				RotateToTarget();
			}
		



	}
	
	void OnTriggerStay(Collider other){
		
		if (other.tag =="plrPlatform"){

		}
	}
	
	void OnTriggerExit(Collider other){

		if(other.tag == "plrPlatform"){
			
		}
	}

	public void ReSetMe()
	{
		transform.position = actualPosition;
		transform.localEulerAngles = actualRotation;
		
		transform.tag = "wheels";

	}

	void RotateToTarget()
	{
		// Both tweens share the same duration and linear easing, so the spin and the slide finish
		// together.
		iTween.RotateAdd(gameObject, iTween.Hash("amount", targetRotation ,"time",duration,"easeType",iTween.EaseType.linear));
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", duration, "easeType", iTween.EaseType.linear));
	}

	void OnRestartFromCheckPoint()
	{
		ReSetMe();
	}
	void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= OnRestartFromCheckPoint;
	}


}
