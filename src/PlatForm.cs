/*
 * Carries the bike between its start position and a point beside a target object using iTween.
 * Boarding through a "plrPlatform" collider parents the rider to the platform and starts an
 * endless loop. MoveToTargetPos waits delay and tweens out; its completion calls MoveBack, which
 * waits twice delay, tweens back and then calls MoveForward again. Leaving the platform unparents
 * the rider and points the camera back at the bike.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlatForm : MonoBehaviour
{
	/// <summary>
	/// The last PlatForm to awake becomes instance.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		actualPosition = transform.position;
		if (!moveUpDown)
		{
			// Stops the platform flush against the target's collider by subtracting both
			// half-sizes; e.g. a target at x 10 with size 4 and an own size of 2 gives x 7.
			// BoxCollider.size is in local units, so object scale is not included.
			targetPos = new Vector3(_targetPosObj.position.x - _targetPosObj.GetComponent<BoxCollider>().size.x / 2f - GetComponent<BoxCollider>().size.x / 2f, transform.position.y, transform.position.z);
		}
		else
		{
			targetPos = new Vector3(transform.position.x, _targetPosObj.position.y - _targetPosObj.GetComponent<BoxCollider>().size.y / 2f - GetComponent<BoxCollider>().size.y / 2f, transform.position.z);
		}
		rigidbodyy = GetComponent<Rigidbody>();
		GamePlayUIManager.instance.OnRestartFromCheckPoint += OnRestartFromCheckPoint;
	}

	private void Update()
	{
		// Keeps the body awake so trigger callbacks continue while the platform rests between
		// tweens.
		if (rigidbodyy != null && rigidbodyy.IsSleeping())
		{
			rigidbodyy.WakeUp();
		}
		// Halts this platform's tween once the bike has crashed.
		if (BikeController.crashed && GetComponent<iTween>() != null && iTween.Count() > 0)
		{
			iTween.Stop(gameObject);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "plrPlatform" && transform.tag == "platform")
		{
			print("Collided obj tag : " + other.tag);
			transform.tag = "Untagged";
			// The rider root sits two levels above the trigger collider; parenting it makes the
			// rider move with the tween.
			collideObj = other.transform.parent;
			collideObj = collideObj.transform.parent;
			collideObj.parent = transform;
			BikeController.instance.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			BikeController.instance.onPlatform = true;
			// Starts the loop only once per reset; after that the tween completions keep it going.
			if (triggerCount == 0)
			{
				MoveForward();
				triggerCount = 1;
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// While contact lasts, the parenting and the frozen rear wheel are applied again on each
		// physics step.
		if (other.tag == "plrPlatform")
		{
			collideObj = other.transform.parent;
			collideObj = collideObj.transform.parent;
			collideObj.parent = transform;
			BikeController.instance.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "plrPlatform")
		{
			transform.tag = "platform";
			print("exit obj tag : " + other.tag);
			collideObj.parent = null;
			BikeController.instance.onPlatform = false;
			collideObj = null;
			// Lets the next MoveToTargetPos parent a new rider.
			firstTimeFlag = 0;
			BikePos.instance.bike = BikeController.instance.body.transform;
			SmoothFollow.instance.target = BikePos.instance.transform;
		}
	}

	private void MoveForward()
	{
		StartCoroutine(MoveToTargetPos());
	}

	private IEnumerator MoveToTargetPos()
	{
		if (firstTimeFlag == 0 && collideObj != null)
		{
			collideObj.parent = transform;
			firstTimeFlag = 1;
		}
		yield return new WaitForSeconds(delay);
		// iTween sends the oncomplete message to oncompletetarget when the tween ends, which is
		// how MoveBack is reached.
		iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", duration, "easeType", iTween.EaseType.linear, "oncomplete", "MoveBack", "oncompletetarget", gameObject));
	}

	private void MoveBack()
	{
		StartCoroutine(MoveBackToTargetPos());
	}

	private IEnumerator MoveBackToTargetPos()
	{
		yield return new WaitForSeconds(delay * 2f);
		iTween.MoveTo(gameObject, iTween.Hash("position", actualPosition, "time", duration, "easeType", iTween.EaseType.linear, "oncomplete", "MoveForward", "oncompletetarget", gameObject));
	}

	public void ReSetPlatForm()
	{
		// Ends the running MoveForward/MoveBack loop; the next boarding starts it again.
		iTween.Stop(gameObject);
		StopAllCoroutines();
		transform.position = actualPosition;
		transform.tag = "platform";
		firstTimeFlag = 0;
		triggerCount = 0;
	}

	private void OnRestartFromCheckPoint()
	{
		ReSetPlatForm();
	}

	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= OnRestartFromCheckPoint;
	}

	public Transform _targetPosObj;

	public float duration;

	public float delay;

	public bool moveUpDown;

	private Vector3 actualPosition;

	private Transform collideObj;

	private int firstTimeFlag;

	private Vector3 targetPos;

	private Rigidbody rigidbodyy;

	private int triggerCount;

	public static PlatForm instance;
}
