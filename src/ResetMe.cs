using System.Collections;
using UnityEngine;

/// <summary>
/// Restores this object's local position and rotation on checkpoint restart.
/// </summary>
public class ResetMe : MonoBehaviour
{
	private void Start()
	{
		this.actualPos = base.transform.localPosition;
		this.actualRotation = base.transform.localEulerAngles;
		GamePlayUIManager.instance.OnRestartFromCheckPoint += new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
	}

	private void Update()
	{
	}

	private void OnRestartFromCheckPoint()
	{
		print("REsetme");
		if (base.transform.GetComponent<Rigidbody>() != null)
		{
			// Kinematic so physics can't move the body while it waits to be placed back.
			base.transform.GetComponent<Rigidbody>().isKinematic = true;
		}
		base.StartCoroutine(this.ResetMee());
	}

	private IEnumerator ResetMee()
	{
		// The pose is restored 0.25 s after the restart event, then physics is turned back on.
		yield return new WaitForSeconds(0.25f);
		base.transform.localPosition = this.actualPos;
		base.transform.localEulerAngles = this.actualRotation;
		if (base.transform.GetComponent<Rigidbody>() != null)
		{
			base.transform.GetComponent<Rigidbody>().isKinematic = false;
		}
		yield break;
	}

	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= new GamePlayUIManager.RestartFromCheckPointEH(this.OnRestartFromCheckPoint);
	}

	private Vector3 actualPos;

	private Vector3 actualRotation;
}
