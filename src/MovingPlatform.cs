/*
 * Drives a Rigidbody platform back and forth once a player or opponent boards it. OnTriggerEnter
 * starts the first leg and reverses the platform when it meets colliders tagged "end" or "start".
 * MoveToTargetPos waits, swaps the signal textures and sets direction, and FixedUpdate turns that
 * direction into motion on each physics step. ReSetPlatForm returns the platform to its starting
 * local position and re-arms first boarding; it is reached from the checkpoint-restart and
 * replay-start events, or from the rider's own restart events.
 */
using System.Collections;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
	private void Start()
	{
		// Saved so ReSetPlatForm can return the platform to where the scene placed it.
		actualPosition = transform.localPosition;
		direction = 0;
		prevDir = direction;
		rigidbody = GetComponent<Rigidbody>();
		dir = (target.position - transform.position).normalized;
		GamePlayUIManager.instance.OnRestartFromCheckPoint += OnRestartFromCheckPoint;
		RecordingManager.instance.OnPlayerReplayStarted += OnPlayerReplayStarted;
		triggerCount = 0;
		replayflag = 0;
	}

	private void FixedUpdate()
	{
		// direction is 0 while stopped, 1 toward +speedPf and -1 toward -speedPf. Inside
		// FixedUpdate, Time.deltaTime equals the fixed timestep, so speedPf is a displacement per
		// second; e.g. (1,0,0) at a 0.02 s step moves 0.02 units.
		if (direction == 1)
		{
			rigidbody.MovePosition(rigidbody.position + speedPf * Time.deltaTime);
			return;
		}
		if (direction == -1)
		{
			rigidbody.MovePosition(rigidbody.position - speedPf * Time.deltaTime);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// The "platform" tag works as a one-shot latch: clearing it makes later entries skip this
		// block until ReSetPlatForm restores the tag.
		if (transform.tag == "platform" && (other.tag == "Player" || other.tag == "Opponent"))
		{
			transform.tag = "Untagged";
			// Clears the flag set by a reset so MoveToTargetPos may apply its direction again.
			replayflag = 0;
			if (other.GetComponent<ReplayTrigger>() != null && !isRegisterToResetForReplay)
			{
				isRegisterToResetForReplay = true;
				// Removing before adding keeps a single subscription, even when a reset cleared
				// the flag while the handler stayed attached.
				other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay -= ReSetPlatForm;
				other.GetComponent<ReplayTrigger>().OnRestartFromCP_replay += ReSetPlatForm;
			}
			if (other.transform.root.GetComponent<BikeController>() != null && !isRegisterToResetForRecord)
			{
				isRegisterToResetForRecord = true;
				other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record -= ReSetPlatForm;
				other.transform.root.GetComponent<BikeController>().OnRestartFromCP_Record += ReSetPlatForm;
			}
			if (other.transform.root.GetComponent<BikeController>() != null)
			{
				other.transform.root.GetComponent<BikeController>().rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			}
			// Only the first leg starts here; later legs come from the "end" and "start" reversals
			// below.
			if (triggerCount == 0)
			{
				StartCoroutine(MoveToTargetPos(1));
			}
		}
		// Requiring direction != 0 ignores further end or start contacts while a reversal is
		// already waiting, because direction is zeroed before its coroutine starts.
		if (other.tag == "end" && triggerCount != 0 && direction != 0)
		{
			print("ChangeDir---Left");
			direction = 0;
			StartCoroutine(MoveToTargetPos(-1));
		}
		if (other.tag == "start" && triggerCount != 0 && direction != 0)
		{
			direction = 0;
			StartCoroutine(MoveToTargetPos(1));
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
			other.GetComponent<ReplayBodyCollision>().platformReference = transform;
		}
		if ((other.tag == "Player" || other.tag == "Opponent") && other.transform.root.GetComponent<BikeController>() != null)
		{
			other.transform.root.GetComponent<BikeController>().onPlatform = false;
		}
	}

	/// <summary>
	/// Waits before moving: delay for a forward leg, and for a return leg delay*3 when speedPf.y is
	/// positive or delay*2 otherwise. For example, delay 1 with speedPf (0,2,0) waits 1 s before
	/// going out and 3 s before coming back.
	/// </summary>
	private IEnumerator MoveToTargetPos(int dir)
	{
		float time = 0f;
		if (speedPf.y > 0f)
		{
			if (dir == 1)
			{
				time = delay;
			}
			else
			{
				time = delay * 3f;
			}
		}
		else if (dir == 1)
		{
			time = delay;
		}
		else
		{
			time = delay * 2f;
		}
		// With alternating legs, forward legs take odd counts and return legs even ones, so
		// goTexture shows during the wait before each return and stopTexture during the wait
		// before each forward leg.
		triggerCount++;
		if (dir == -1 && triggerCount % 2 == 0)
		{
			if (goTexture != null)
			{
				for (int i = 0; i < stopRenderer.Length; i++)
				{
					stopRenderer[i].GetComponent<Renderer>().material.mainTexture = goTexture;
				}
			}
		}
		else if (stopTexture != null)
		{
			for (int j = 0; j < stopRenderer.Length; j++)
			{
				stopRenderer[j].GetComponent<Renderer>().material.mainTexture = stopTexture;
			}
		}
		yield return new WaitForSeconds(time);
		// A reset during the wait sets replayflag to 1, so a coroutine that is still pending does
		// not restart the platform.
		if (replayflag == 0)
		{
			direction = dir;
		}
		// Once the wait ends, the stopRenderer objects go back to stopTexture.
		if (stopTexture != null)
		{
			for (int k = 0; k < stopRenderer.Length; k++)
			{
				stopRenderer[k].GetComponent<Renderer>().material.mainTexture = stopTexture;
			}
		}
	}

	/// <summary>
	/// Running coroutines are not stopped here; replayflag keeps any pending one from setting
	/// direction. The registration flags are cleared so the next boarding subscribes again.
	/// </summary>
	public void ReSetPlatForm()
	{
		direction = 0;
		transform.localPosition = actualPosition;
		transform.tag = "platform";
		triggerCount = 0;
		isRegisterToResetForReplay = false;
		isRegisterToResetForRecord = false;
		prevDir = direction;
		replayflag = 1;
	}

	private void OnRestartFromCheckPoint()
	{
		ReSetPlatForm();
	}

	private void OnPlayerReplayStarted()
	{
		ReSetPlatForm();
	}

	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= OnRestartFromCheckPoint;
		RecordingManager.instance.OnPlayerReplayStarted -= OnPlayerReplayStarted;
	}

	[HideInInspector]
	public Transform lander;

	private Rigidbody rigidbody;

	private float speed;

	public Transform target;

	private Vector3 dir;

	private bool reachTarget;

	private int direction;

	/// <summary>
	/// Displacement per second that FixedUpdate adds to the platform's rigidbody position; return
	/// legs subtract it.
	/// </summary>
	public Vector3 speedPf = new Vector3(1f, 0f, 0f);

	/// <summary>
	/// Base wait in seconds before each leg, scaled up for return legs.
	/// </summary>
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
