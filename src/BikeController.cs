using UnityEngine;

/// <summary>
/// The player's bike. The root stays where it was spawned; the body (a direct child of the root,
/// carrying the rider and the wheels as its children) moves along the track's x axis by its
/// Rigidbody's velocity and leans by turning about z. The rider's trigger meeting the world raises
/// crash; a full turn of the body scores a flip.
/// </summary>
public class BikeController : MonoBehaviour
{
	public static BikeController instance;
	public static bool isControllable;
	// Raised by BodyTrigger (or CoinManager) when the rider meets the world; crashed follows once.
	public static bool crash;
	public static bool crashed;

	public GameObject body;
	public GameObject meshBody;
	public GameObject rearWheel;

	// Written by GamePlayUIManager from the on-screen buttons.
	public bool accelerate;
	public bool brake;
	public bool left;
	public bool right;
	public bool leftORright;
	// -1 full left (lean back) to 1 full right (lean forward).
	public float inputXValue;

	// Units per second, units per second squared, degrees per second.
	public float maxSpeed = 10f;
	public float maxReverseSpeed = 4f;
	public float acceleration = 5f;
	public float braking = 10f;
	public float coastDrag = 2f;
	public float leanSpeed = 270f;

	// The body's velocity in its own axes.
	[HideInInspector]
	public Vector3 localVel;
	// Where the bike stood at the start: the root's world position.
	[HideInInspector]
	public Vector3 vehicleParentPos;
	[HideInInspector]
	public bool onPlatform;

	public delegate void RestartFromCP_Record();
	public event RestartFromCP_Record OnRestartFromCP_Record;

	private const int FLIP_SCORE = 100;
	private Rigidbody bodyRigidbody;
	private Vector3 bodyOffset;
	private Quaternion bodyRotation;
	private float speed;
	private float turned;

	void Awake()
	{
		instance = this;
		// crash is static and outlives a scene, so a new bike starts uncrashed.
		crash = false;
		crashed = false;
		bodyRigidbody = body.GetComponent<Rigidbody>();
	}

	void Start()
	{
		vehicleParentPos = transform.position;
		bodyOffset = body.transform.position - transform.position;
		bodyRotation = body.transform.rotation;
		// The followers nothing else feeds: the recorder's Ghostable sits on FollowPosition.
		if(FollowPosition.instance != null)
			FollowPosition.instance.target = body.transform;
		if(CameraTarget.instance != null)
			CameraTarget.instance.target = body.transform;
		// A level restarted from the pause or lose screen has no loading overlay or help screen:
		// GamePlayUIManager.Awake has already started the race, so the body is let go and the
		// player's run recorded here. (The other starts record in HelpScreenDeactived or
		// On_Loading_Completed, and StartPlayerRecording itself skips those cases.)
		if(GamePlayUIManager.isGameStart)
		{
			bodyRigidbody.isKinematic = false;
			RecordingManager.instance.StartPlayerRecording();
		}
		TrackTarget.instance.SetPlayer(body.transform, false);
	}

	void Update()
	{
		// Tilt mode: the device's sideways tilt, scaled by the sensitivity slider, steers.
		if(!BikeSelection.accelButtons)
			inputXValue = Mathf.Clamp(Input.acceleration.x * UiSlider.sliderValue, -1f, 1f);
		if(crash && !crashed)
			Crashed();
	}

	void FixedUpdate()
	{
		// The body holds still while kinematic, that is until the race starts.
		if(bodyRigidbody.isKinematic || crash)
			return;
		bool riding = isControllable && GamePlayUIManager.isGameStart;
		float step = Time.deltaTime;
		if(riding && accelerate)
			speed = Mathf.Min(speed + acceleration * step, maxSpeed);
		else if(riding && brake)
			speed = Mathf.Max(speed - braking * step, -maxReverseSpeed);
		else if(speed > 0f)
			speed = Mathf.Max(speed - coastDrag * step, 0f);
		else
			speed = Mathf.Min(speed + coastDrag * step, 0f);
		// Along the track's x axis only: there is no gravity, so the bike keeps its height, also
		// over a gap.
		bodyRigidbody.velocity = new Vector3(speed, 0f, 0f);
		localVel = body.transform.InverseTransformDirection(bodyRigidbody.velocity);
		if(riding && inputXValue != 0f)
			Lean(-inputXValue * leanSpeed * step);
	}

	// Right (positive input) turns the nose down, left lifts it. Every full turn, either way,
	// scores once.
	void Lean(float angle)
	{
		body.transform.Rotate(Vector3.forward * angle, Space.World);
		turned += angle;
		if(turned >= 360f || turned <= -360f)
		{
			string flipName = turned > 0f ? "Back Flip" : "Front Flip";
			turned -= turned > 0f ? 360f : -360f;
			GamePlayUIManager.score += FLIP_SCORE;
			if(FlipText.instance != null)
				FlipText.instance.instantiateFlipText(flipName + " +" + FLIP_SCORE);
			if(PlaySound.instance != null)
				PlaySound.instance.playStuntSound();
		}
	}

	void Crashed()
	{
		crashed = true;
		isControllable = false;
		speed = 0f;
		bodyRigidbody.velocity = Vector3.zero;
		localVel = Vector3.zero;
		SoundManger.instance.StopEngineSound();
		GamePlayUIManager.instance.ShowGameLost();
	}

	/// <summary>
	/// Puts the body back at the respawn point (GameManager.newBikePosObj stands where the root
	/// would), uncrashed and at rest. The root stays, so the progress bar keeps measuring from the
	/// start.
	/// </summary>
	public void ReGenerateSameBike()
	{
		Transform point = GameManager.newBikePosObj.transform;
		body.transform.rotation = point.rotation * bodyRotation;
		body.transform.position = point.position + point.rotation * bodyOffset;
		speed = 0f;
		turned = 0f;
		bodyRigidbody.velocity = Vector3.zero;
		bodyRigidbody.angularVelocity = Vector3.zero;
		localVel = Vector3.zero;
		crash = false;
		crashed = false;
		isControllable = true;
		if(OnRestartFromCP_Record != null)
			OnRestartFromCP_Record();
	}
}
