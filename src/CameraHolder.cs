/*
 * Temporary camera zone. When a Player-tagged collider enters, it turns on its own camera and sets
 * Time.timeScale to timeScaleEffect. Once duration seconds of scaled time have passed, it turns
 * the camera off and restores a time scale of 1.
 */
using UnityEngine;

public class CameraHolder : MonoBehaviour {
	public Camera cameraObj;
	public float timeScaleEffect=1f;
	public float duration;
	private float _time;
	private bool playerTrigger;
	public bool lookAtTarget;
	private Transform playerRef;	
	// Use this for initialization
	void Start () {

		_time = 0f;
		cameraObj.enabled = false;
		
	}
	
	// Update is called once per frame
	void LateUpdate () {

		if (playerTrigger) {
			// deltaTime is scaled, so with timeScaleEffect 0.5 a duration of 2 lasts about 4 real
			// seconds.
			_time+=Time.deltaTime;
			if(_time >= duration){
				DisableTempCamera();
				playerTrigger = false;
			}

			// While the camera is active it keeps aiming at the player that entered.
			if(lookAtTarget){
				cameraObj.transform.LookAt(playerRef);
			}
			
		}
	
	}

	void OnTriggerEnter(Collider other) {

		if(other.tag == "Player"){
			playerRef = other.transform;
			playerTrigger = true;
			Time.timeScale = timeScaleEffect;
			cameraObj.enabled = true;
		}
	}//onTriggerEnter

	void OnTriggerExit(Collider other) {

		if(other.tag == "Player"){
			
		}
	}


	void DisableTempCamera(){

		_time = 0;
		cameraObj.enabled = false;
		Time.timeScale = 1f;
	}//DIsableTempCamera

}
