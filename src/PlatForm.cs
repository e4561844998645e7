using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tween-driven platform that carries the bike to _targetPosObj and back in an endless loop.
/// </summary>
public class PlatForm : MonoBehaviour
{
	private void Awake()
	{
		// Last Awake wins if several platforms exist.
		PlatForm.instance = this;
	}

	private void Start()
	{
		this.actualPosition = base.transform.position;
		if (!this.moveUpDown)
		{
			// The platform stops edge to edge with the target. With target x 10, target box width
			// 2 and own width 4: 10 - 1 - 2 = 7. These are unscaled BoxCollider sizes.
			this.targetPos = new Vector3(this._targetPosObj.position.x - this._targetPosObj.GetComponent<BoxCollider>().size.x / 2f - base.GetComponent<BoxCollider>().size.x / 2f, base.transform.position.y, base.transform.position.z);
		}
		else
		{
			this.targetPos = new Vector3(base.transform.position.x, this._targetPosObj.position.y - this._targetPosObj.GetComponent<BoxCollider>().size.y / 2f - base.GetComponent<BoxCollider>().size.y / 2f, base.transform.position.z);
		}
		this.rigidbodyy = base.GetComponent<Rigidbody>();
		GamePlayUIManager.instance.OnRestartFromCheckPoint += new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
	}

	private void Update()
	{
		if (this.rigidbodyy != null && this.rigidbodyy.IsSleeping())
		{
			this.rigidbodyy.WakeUp();
		}
		// Freezes this platform's tween where it is once the bike has crashed.
		if (BikeController.crashed && base.GetComponent<iTween>() != null && iTween.Count() > 0)
		{
			iTween.Stop(base.gameObject);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "plrPlatform" && base.transform.tag == "platform")
		{
			print("Collided obj tag : " + other.tag);
			base.transform.tag = "Untagged";
			// The rider's root is two levels above the "plrPlatform" collider. Parenting it here
			// makes it travel with the tween.
			this.collideObj = other.transform.parent;
			this.collideObj = this.collideObj.transform.parent;
			this.collideObj.parent = base.transform;
			BikeController.instance.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
			BikeController.instance.onPlatform = true;
			if (this.triggerCount == 0)
			{
				this.MoveForward();
				this.triggerCount = 1;
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "plrPlatform")
		{
			this.collideObj = other.transform.parent;
			this.collideObj = this.collideObj.transform.parent;
			this.collideObj.parent = base.transform;
			BikeController.instance.rearWheel.GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "plrPlatform")
		{
			// Re-arms the platform and hands the camera back to the bike body.
			base.transform.tag = "platform";
			print("exit obj tag : " + other.tag);
			this.collideObj.parent = null;
			BikeController.instance.onPlatform = false;
			this.collideObj = null;
			this.firstTimeFlag = 0;
			BikePos.instance.bike = BikeController.instance.body.transform;
			SmoothFollow.instance.target = BikePos.instance.transform;
		}
	}

	private void MoveForward()
	{
		base.StartCoroutine(this.MoveToTargetPos());
	}

	private IEnumerator MoveToTargetPos()
	{
		if (this.firstTimeFlag == 0 && this.collideObj != null)
		{
			this.collideObj.parent = base.transform;
			this.firstTimeFlag = 1;
		}
		yield return new WaitForSeconds(this.delay);
		// iTween calls "MoveBack" and "MoveForward" by name, so renaming them breaks the loop.
		// With delay 1 and duration 3, one full cycle is 1+3+2+3 = 9 s.
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			this.targetPos,
			"time",
			this.duration,
			"easeType",
			iTween.EaseType.linear,
			"oncomplete",
			"MoveBack",
			"oncompletetarget",
			base.gameObject
		}));
		yield break;
	}

	private void MoveBack()
	{
		base.StartCoroutine(this.MoveBackToTargetPos());
	}

	private IEnumerator MoveBackToTargetPos()
	{
		yield return new WaitForSeconds(this.delay * 2f);
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"position",
			this.actualPosition,
			"time",
			this.duration,
			"easeType",
			iTween.EaseType.linear,
			"oncomplete",
			"MoveForward",
			"oncompletetarget",
			base.gameObject
		}));
		yield break;
	}

	public void ReSetPlatForm()
	{
		// Ends the running MoveForward/MoveBack loop; the next boarding starts it again.
		iTween.Stop(base.gameObject);
		base.StopAllCoroutines();
		base.transform.position = this.actualPosition;
		base.transform.tag = "platform";
		this.firstTimeFlag = 0;
		this.triggerCount = 0;
	}

	private void OnRestartFromCheckPoint()
	{
		this.ReSetPlatForm();
	}

	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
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
