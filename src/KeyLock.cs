/*
 * Animates a lock when a Player-tagged collider reaches this key-tagged trigger. After delay
 * seconds the lock tweens to _targetPosObj's local position over duration seconds, and an optional
 * "Take 001" animation plays forward. ReSetMe restores the lock pose saved in Awake, retags the
 * key and plays the animation backward. It runs on checkpoint restart, on player replay start, and
 * through handlers added to the touching object's ReplayTrigger or BikeController events.
 * resetFlag lets a reset that lands during the delay cancel the pending move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyLock : MonoBehaviour {

	public Transform _lock;
	public Transform _targetPosObj;
	private Vector3 actualPosition;


	private Transform collideObj;
	private Vector3 targetPos;
	private Vector3 actualRotation;
	private Vector3 actualScale;
	public float duration;
	public float delay;
	private Animation anim;

	/// <summary>
	/// Set to 1 by a reset and to 0 on trigger. MoveToTarget reads it after its delay.
	/// </summary>
	private int resetFlag;
	/// <summary>
	/// These flags keep the touching object's events from being subscribed again before the next
	/// reset clears them.
	/// </summary>
	private bool isRegisterToResetForReplay;
	private bool isRegisterToResetForRecord;


	private void Awake()
	{
		// The lock's starting local pose is captured here so every ReSetMe restores the same
		// values.
		actualPosition =_lock.localPosition;
		actualRotation = _lock.localEulerAngles;
		actualScale = _lock.localScale;
		targetPos = _targetPosObj.localPosition;

		if(transform.GetComponent<Animation>() != null){
			anim = transform.GetComponent<Animation>();
			// The sign of speed sets the direction: 1 plays forward, -1 plays backward.
			anim["Take 001"].speed = 1;
		}
		// Resetting in Awake tags the object "key" and sets resetFlag to 1 before any trigger can
		// fire.
		ReSetMe();
	}

	void Start()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint += OnRestartFromCheckPoint;
		RecordingManager.instance.OnPlayerReplayStarted += OnPlayerReplayStarted;
	}

	void Update(){

		// Stops the lock's tweens once the bike has crashed. iTween.Count() counts tweens
		// scene-wide.
		if(BikeController.crashed && _lock.GetComponent<iTween>() != null){
			if(iTween.Count() > 0 ){
				iTween.Stop(_lock.gameObject);
			}
		}

	}

	void OnTriggerEnter(Collider other){

		if(other.tag == "Player" && transform.tag == "key"){
			print("Collided obj tag : " + other.tag);
			// Retagging blocks repeat triggers until ReSetMe restores the "key" tag.
			transform.tag = "ignore";
			resetFlag = 0;
			if(other.GetComponent<ReplayTrigger>() != null){
				if(!isRegisterToResetForReplay)
				{
					// Removing before adding stops ReSetMe from being subscribed twice to the same
					// event.
					other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay -= ReSetMe;
					other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay += ReSetMe;
					isRegisterToResetForReplay = true;
				}
				
			}

			if(other.transform.root.GetComponent<BikeController>() != null){

					if(!isRegisterToResetForRecord){
					isRegisterToResetForRecord = true;
					other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record -= ReSetMe;
					other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record += ReSetMe;
					}
			}

				
			if(anim != null){

				anim["Take 001"].speed = 1;
				anim.Play();
				print("Playing...OnTriggerEnter");
			}

			StartCoroutine(MoveToTarget());
				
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

	void OnRestartFromCheckPoint()
	{
		ReSetMe();
	}

	public void ReSetMe()
	{
		resetFlag = 1;

		isRegisterToResetForRecord = false;
		isRegisterToResetForReplay = false;

		iTween.Stop(_lock.gameObject);
		_lock.localPosition = actualPosition;
		_lock.localEulerAngles = actualRotation;
		_lock.localScale = actualScale;
		transform.tag = "key";

		if(anim != null){
			
			// Plays the clip backward to undo it. resetAnim sets forward speed again after one
			// second.
			anim["Take 001"].speed = -1;
			anim.Play();
			StartCoroutine(resetAnim());
			
		}
		

	}

	IEnumerator resetAnim()
	{
		yield return new WaitForSeconds(1);
		anim["Take 001"].speed = 1;
	}

	void OnPlayerReplayStarted()
	{
		ReSetMe();
	}


	/// <summary>
	/// Waits delay seconds, then starts a linear local-space tween unless a reset has happened in
	/// the meantime.
	/// </summary>
	IEnumerator MoveToTarget(){
		
		yield return new WaitForSeconds(delay);
		// If ReSetMe ran during the delay, any tween on the lock is stopped and the lock stays
		// where the reset put it.
		if(resetFlag ==1){			
			iTween.Stop(_lock.gameObject);
			yield break;
		}
		iTween.MoveTo(_lock.gameObject, iTween.Hash("position",targetPos,"time",duration,"easeType",iTween.EaseType.linear,"isLocal",true));		
	}
	/// <summary>
	/// Unsubscribes the two manager events that Start added.
	/// </summary>
	void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= OnRestartFromCheckPoint;
		RecordingManager.instance.OnPlayerReplayStarted -= OnPlayerReplayStarted;
	}
}
