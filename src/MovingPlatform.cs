using System.Collections;
using UnityEngine;

/// <summary>
/// Rides riders back and forth between "start" and "end" trigger markers, pausing at each end and
/// swapping the stop/go sign textures on stopRenderer.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
	private void Start()
	{
		// Local position is saved so ReSetPlatForm can put the platform back at its starting
		// point.
		this.actualPosition = base.transform.localPosition;
		this.direction = 0;
		this.prevDir = this.direction;
		this.rigidbody = base.GetComponent<Rigidbody>();
		this.dir = (this.target.position - base.transform.position).normalized;
		GamePlayUIManager.instance.OnRestartFromCheckPoint += new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
		RecordingManager.instance.OnPlayerReplayStarted += new RecordingManager.PlayerReplayStartEH(this.OnPlayerReplayStarted);
		this.triggerCount = 0;
		this.replayflag = 0;
	}

	private void FixedUpdate()
	{
		// direction is 1 toward the target, -1 back, or 0 while waiting; at 0 the body is not
		// moved. In FixedUpdate, Time.deltaTime is the fixed step, so speedPf (1,0,0) at a 0.02 s
		// step moves 0.02 units per step, or 1 unit/s.
		if (this.direction == 1)
		{
			this.rigidbody.MovePosition(this.rigidbody.position + this.speedPf * Time.deltaTime);
			return;
		}
		if (this.direction == -1)
		{
			this.rigidbody.MovePosition(this.rigidbody.position - this.speedPf * Time.deltaTime);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// The "platform" tag arms the platform for its first rider. Removing it keeps later
		// entries from registering handlers or starting again until ReSetPlatForm puts it back.
		if (base.transform.tag == "platform" && (other.tag == "Player" || other.tag == "Opponent"))
		{
			base.transform.tag = "Untagged";
			this.replayflag = 0;
			if (other.GetComponent<ReplayTrigger>() != null && !this.isRegisterToResetForReplay)
			{
				this.isRegisterToResetForReplay = true;
				other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay -= new ReplayTrigger.OnRestartFromCP_Replay(this.ReSetPlatForm);
				other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay += new ReplayTrigger.OnRestartFromCP_Replay(this.ReSetPlatForm);
			}
			if (other.transform.root.GetComponent<BikeController>() != null && !this.isRegisterToResetForRecord)
			{
				this.isRegisterToResetForRecord = true;
				other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record -= new BikeController.RestartFromCP_Record(this.ReSetPlatForm);
				other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record += new BikeController.RestartFromCP_Record(this.ReSetPlatForm);
			}
			if (other.transform.root.GetComponent<BikeController>() != null)
			{
				other.transform.root.GetComponent<BikeController>().rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			}
			// Only the very first boarding starts the cycle. After that, the start/end markers
			// keep it going.
			if (this.triggerCount == 0)
			{
				base.StartCoroutine(this.MoveToTargetPos(1));
			}
		}
		// direction is set to 0 before the wait, so the platform holds still. The direction != 0
		// check stops a marker touched during the wait from starting a second coroutine.
		if (other.tag == "end" && this.triggerCount != 0 && this.direction != 0)
		{
			print("ChangeDir---Left");
			this.direction = 0;
			base.StartCoroutine(this.MoveToTargetPos(-1));
		}
		if (other.tag == "start" && this.triggerCount != 0 && this.direction != 0)
		{
			this.direction = 0;
			base.StartCoroutine(this.MoveToTargetPos(1));
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if ((other.tag == "Player" || other.tag == "Opponent") && other.transform.root.GetComponent<BikeController>() != null)
		{
			other.transform.root.GetComponent<BikeController>().rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			other.transform.root.GetComponent<BikeController>().onPlatform = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.GetComponent<ReplayBodyCollision>() != null)
		{
			other.GetComponent<ReplayBodyCollision>().platformReference = base.transform;
		}
		if ((other.tag == "Player" || other.tag == "Opponent") && other.transform.root.GetComponent<BikeController>() != null)
		{
			other.transform.root.GetComponent<BikeController>().onPlatform = false;
		}
	}

	private IEnumerator MoveToTargetPos(int dir)
	{
		float time = 0f;
		// Wait before moving. With delay 1, a platform rising (speedPf.y > 0) waits 1 s before
		// going out and 3 s before coming back; any other platform waits 1 s and 2 s.
		if (this.speedPf.y > 0f)
		{
			if (dir == 1)
			{
				time = this.delay;
			}
			else
			{
				time = this.delay * 3f;
			}
		}
		else if (dir == 1)
		{
			time = this.delay;
		}
		else
		{
			time = this.delay * 2f;
		}
		// Calls alternate forward and back, so the count is odd before each forward leg and even
		// before each return. The go sign shows only while waiting to return.
		this.triggerCount++;
		if (dir == -1 && this.triggerCount % 2 == 0)
		{
			if (this.goTexture != null)
			{
				for (int i = 0; i < this.stopRenderer.Length; i++)
				{
					this.stopRenderer[i].GetComponent<Renderer>().material.mainTexture = this.goTexture;
				}
			}
		}
		else if (this.stopTexture != null)
		{
			for (int j = 0; j < this.stopRenderer.Length; j++)
			{
				this.stopRenderer[j].GetComponent<Renderer>().material.mainTexture = this.stopTexture;
			}
		}
		yield return new WaitForSeconds(time);
		// A reset during the wait sets replayflag, so this pending move is dropped and the
		// platform stays at its start until a rider boards again.
		if (this.replayflag == 0)
		{
			this.direction = dir;
		}
		if (this.stopTexture != null)
		{
			for (int k = 0; k < this.stopRenderer.Length; k++)
			{
				this.stopRenderer[k].GetComponent<Renderer>().material.mainTexture = this.stopTexture;
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns the platform to its armed, stopped start state. It is called on checkpoint restart,
	/// replay start and the rider's reset events.
	/// </summary>
	public void ReSetPlatForm()
	{
		this.direction = 0;
		base.transform.localPosition = this.actualPosition;
		base.transform.tag = "platform";
		this.triggerCount = 0;
		this.isRegisterToResetForReplay = false;
		this.isRegisterToResetForRecord = false;
		this.prevDir = this.direction;
		this.replayflag = 1;
	}

	private void OnRestartFromCheckPoint()
	{
		this.ReSetPlatForm();
	}

	private void OnPlayerReplayStarted()
	{
		this.ReSetPlatForm();
	}

	/// <summary>
	/// Unsubscribes from the singletons so they don't call into a destroyed platform.
	/// </summary>
	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
		RecordingManager.instance.OnPlayerReplayStarted -= new RecordingManager.PlayerReplayStartEH(this.OnPlayerReplayStarted);
	}

	[HideInInspector]
	public Transform lander;

	private Rigidbody rigidbody;

	private float speed;

	public Transform target;

	private Vector3 dir;

	private bool reachTarget;

	private int direction;

	public Vector3 speedPf = new Vector3(1f, 0f, 0f);

	public float delay = 1f;

	private Vector3 actualPosition;

	private int triggerCount;

	private int replayflag;

	private int prevDir;

	private bool isRegisterToResetForReplay;

	private bool isRegisterToResetForRecord;

	public Transform[] stopRenderer;

	public Texture2D stopTexture;

	public Texture2D goTexture;
}
