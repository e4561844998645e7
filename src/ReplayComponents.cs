using UnityEngine;

public class ReplayComponents : MonoBehaviour
{
	/// <summary>
	/// This is opponent ghost component for replay data
	/// </summary>
	public Transform opponentIconPrefab;
	/// <summary>
	/// This are the materials of opponents for loading replays.
	/// </summary>
	public Material[] replayIconMaterial;
	/// <summary>
	/// This are the players car material according to the PlayerSelection
	/// </summary>
	public  Material[] playerCarMaterials;
	/// <summary>
	/// This is the array of opponent ghost icons.
	/// </summary>
	[HideInInspector]
	public Transform[] _opponentIcon;
	/// <summary>
	/// This is the array of materials of car of all opponents
	/// </summary>
	public Material[] opponentCarMaterials;
	public static ReplayComponents instance;

	/// <summary>
	/// This is the array of opponents textures.(deprecated)
	/// </summary>
	public Texture2D[] oppImageTextures;
	/// <summary>
	/// This are the names of the opponent...to be ignored.
	/// </summary>
	public string[] oppNames;

	/// <summary>
	/// This are the armed bomb effect for replays of single player.
	/// </summary>
	[HideInInspector]
	public Transform[] blastEffects;
	/// <summary>
	/// This are the dust effect for replay components.
	/// </summary>
	[HideInInspector]
	public ParticleSystem[] particlesSmoke;
	/// <summary>
	/// This is an array of animation characters, added for replays only.
	/// </summary>
	[HideInInspector]
	public GameObject[] animationCharacters;
	/// <summary>
	/// This is to play the riding animation of all opponents.
	/// </summary>
	public static float[] ridingAnimationValues;

	public static int[] crashedState;

	/// <summary>
	/// This is to play the lean animation of all opponents.
	/// </summary>
	public static float[] leanLeftRightValues;
	/// <summary>
	/// This is to play the left-right animation of all opponents.
	/// </summary>
	public static float[] leanUpDownValues;

	/// <summary>
	/// This is the character skin for players.
	/// </summary>
	public Texture2D[] plrCharacterTextures;
	/// <summary>
	/// This is the character skin of opponents.
	/// </summary>
	public Texture2D[] oppCharacterTextures;

	public ParticleSystem particleSystemPrefab;
	/// <summary>
	/// This is the armed bomb effect for playback only...the ells which are added to player after hitting the bomb.
	/// </summary>
	public Transform blastEffect;
	public Material blackMaterial;
	public GameObject animationCharacter;
	int TOTAL_OPPONENTS;
	/// <summary>
	/// This is the splash effect when the opponent hits the obstacle.
	/// </summary>
	public Transform splashEffect;
	/// <summary>
	/// This determines whether the animation characters are present in the prefab or not.
	/// </summary>
	public bool IsAnimCharacterPresent;
	void Awake ()
	{
		instance = this;
		// Index 0 is the player and 1 to 3 are the opponents, so per-rider arrays get
		// TOTAL_OPPONENTS+1 slots.
		TOTAL_OPPONENTS = 3;
		// These static arrays are rebuilt on every Awake, which clears values left from an earlier
		// instance.
		crashedState = new int[TOTAL_OPPONENTS+1];
		ridingAnimationValues = new float[TOTAL_OPPONENTS+1];
		leanLeftRightValues = new float[TOTAL_OPPONENTS+1];
		leanUpDownValues = new float[TOTAL_OPPONENTS+1];
	}
	private void Start ()
	{
		// Starting or cancelling a replay both detach the effects and reset the characters.
		RecordingManager.instance.OnPlayerReplayStarted += OnPlayerReplayStarted;
		RecordingManager.instance.OnCancelReplay += OnPlayerReplayStarted;

		// Forces at least one opponent, so later code never sees a count of zero.
		if (RecordingManager.opponentNum <= 0) {
			RecordingManager.opponentNum = 1;
				}
		// Ghost icons are for opponents only, so this array has no player slot.
		_opponentIcon = new Transform[TOTAL_OPPONENTS];
		particlesSmoke = new ParticleSystem[TOTAL_OPPONENTS+1];
		blastEffects = new Transform[TOTAL_OPPONENTS+1];
		if (IsAnimCharacterPresent) {
			animationCharacters = new GameObject[TOTAL_OPPONENTS+1];
				}
		for (int i=0; i<TOTAL_OPPONENTS; i++) {
			
			//Setting ghost for best distance..			
			_opponentIcon[i] = Instantiate (opponentIconPrefab,new Vector3 (0,0,0), (opponentIconPrefab).transform.localRotation);
			// Ghost i uses replayIconMaterial[i], which needs at least three materials.
			_opponentIcon[i].GetComponent<FollowOpponentPosition> ().iconMaterial.GetComponent<Renderer>().material = replayIconMaterial[i];
			// Spreads the three ghosts sideways: -1.5, 0 and 1.5.
			_opponentIcon[i].GetComponent<FollowOpponentPosition>()._xVel = i==0?-1.5f:i==1?0f:1.5f;
			if(i==2)
			{
				// Flips the third ghost's icon on x so it faces the other way.
				_opponentIcon[i].GetComponent<FollowOpponentPosition> ().iconMaterial.localScale = new Vector3(-1.0f * _opponentIcon[i].GetComponent<FollowOpponentPosition> ().iconMaterial.localScale.x,_opponentIcon[i].GetComponent<FollowOpponentPosition> ().iconMaterial.localScale.y,_opponentIcon[i].GetComponent<FollowOpponentPosition> ().iconMaterial.localScale.z);
			}
			_opponentIcon[i].gameObject.SetActive(false);
			
		}

		for (int i=0; i<TOTAL_OPPONENTS+1; i++) {
			// Slot 0 is the player; smoke and blast effects exist for every rider.
			particlesSmoke[i] = Instantiate(particleSystemPrefab,new Vector3(0,0,0),particleSystemPrefab.transform.localRotation);
			blastEffects[i] = Instantiate(blastEffect,new Vector3(0,0,0),blastEffect.localRotation);
			blastEffects[i].gameObject.SetActive(false);
			if(IsAnimCharacterPresent)
			{
			animationCharacters[i] = Instantiate(animationCharacter,animationCharacter.transform.localPosition,animationCharacter.transform.localRotation);
				animationCharacters[i].GetComponent<FollowBodyInReplay>().animationCharacter.GetComponent<AnimationHandlingReplay>().characterNumber = i;
				for(int j = 0;j < animationCharacters[i].GetComponent<FollowBodyInReplay>().characterMeshes.Length ; j++)
					
				{
					// The player takes the material of the selected bike, and opponent i uses
					// opponentCarMaterials[i-1].
					animationCharacters[i].GetComponent<FollowBodyInReplay>().characterMeshes[j].GetComponent<Renderer>().material =i==0?instance.playerCarMaterials[BikeSelection.selectedItem]:instance.opponentCarMaterials[i-1];
				}
			// The tag lets other code tell the player's replay character from an opponent's.
			animationCharacters[i].gameObject.tag = i==0?"Player":"Opponent";
			}
		}
		// Hides the prefab source once every copy is made, so no copy is cloned from a hidden one.
		if(IsAnimCharacterPresent)
		{
			animationCharacter.transform.gameObject.SetActive(false);
		}

	}

	void Update ()
	{
	}
	private void OnPlayerReplayStarted ()
	{
				for (int i=0; i<TOTAL_OPPONENTS+1; i++) {
						// A destroyed smoke effect is replaced so the slot is never left empty.
						if (particlesSmoke [i] == null) {
								particlesSmoke [i] = Instantiate (particleSystemPrefab, new Vector3 (0, 0, 0), particleSystemPrefab.transform.localRotation);
						}
			particlesSmoke[i].transform.parent = null;
			blastEffects[i].parent = null;
			if(IsAnimCharacterPresent)
			{
			// Resets each replay character to the origin before playback.
			animationCharacters[i].transform.localPosition = new Vector3(0,0,0);
			}
		}
	}

	void OnDestroy ()
	{
		// Unsubscribes so the events never call back into a destroyed object.
		RecordingManager.instance.OnPlayerReplayStarted -= OnPlayerReplayStarted;
		RecordingManager.instance.OnCancelReplay -= OnPlayerReplayStarted;
	}
}
