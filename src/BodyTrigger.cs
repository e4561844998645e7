/*
 * Watches what the rider's body trigger touches. A Finish-tagged trigger ends the run as a win if
 * the bike has not crashed. An Untagged or World collider marks the bike as crashed and plays
 * crash sounds. Start builds the three audio sources on this object, so crash playback depends on
 * Start having run.
 */
using UnityEngine;


public class BodyTrigger : MonoBehaviour {

	public static bool finish;
	public static BodyTrigger Instance;

	public AudioClip bonesCrackSound;
	public AudioClip hitSound;
	public AudioClip oohCrowdSound;
	
	AudioSource bonesCrackSC;
	AudioSource hitSC;
	AudioSource oohCrowdSC;

	private bool nextLevel;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		finish = false;
		// Ignores contact with the parent's collider, so the body trigger does not fire against
		// the body it is attached to.
		Physics.IgnoreCollision(GetComponent<Collider>(), transform.parent. GetComponent<Collider>());

		bonesCrackSC = gameObject.AddComponent<AudioSource>();
		hitSC = gameObject.AddComponent<AudioSource>();
		oohCrowdSC = gameObject.AddComponent<AudioSource>();

		bonesCrackSC.playOnAwake = false;
		hitSC.playOnAwake = false;
		oohCrowdSC.playOnAwake = false;

		bonesCrackSC.rolloffMode = AudioRolloffMode.Linear;
		hitSC.rolloffMode = AudioRolloffMode.Linear;
		oohCrowdSC.rolloffMode = AudioRolloffMode.Linear;

		bonesCrackSC.clip = bonesCrackSound;
		hitSC.clip = hitSound;
		oohCrowdSC.clip = oohCrowdSound;
	}

	void OnTriggerEnter(Collider obj)
	{
		if(obj.gameObject.tag == "Finish"){
			if(!BikeController.crash){
				finish = true;
				// Control is cut and the rear wheel's rotation is frozen before the win alert
				// shows.
				BikeController.isControllable = false;
				transform.root.GetComponent<BikeController>().rearWheel.GetComponent<Rigidbody>().freezeRotation=true;

				GamePlayUIManager.instance.ShowGameWinALert();
			}
			
		}

		if(obj.tag == "Untagged" || obj.tag == "World"){
			// The crash flag makes the sounds play only on a hit that happens while crash is still
			// false.
			if(!BikeController.crash){
				BikeController.crash = true;
				PlayCrashedSound();
			}
				
		}
	}//ONTriggerEnter


	void Update () 
	{
	}

	
	public void PlayCrashedSound()
	{
		// Sounds play only when WIN_STATUS is 0 or a player replay has started, and only if sound
		// is switched on.
		if(GamePlayUIManager.WIN_STATUS == 0 || GamePlayUIManager.instance.isPlayerReplayStarted == true){
			if(SoundSetting.isSoundOn == true) {

				print("SooundPlaying");
				bonesCrackSC.Play();
				hitSC.Play();
				oohCrowdSC.Play();
			}
		}
	}//PlayCrashedSound
}
