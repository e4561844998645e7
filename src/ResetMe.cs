/*
 * Restores an object's starting local position and rotation when play restarts from a checkpoint.
 * Any rigidbody is made kinematic first so physics cannot move it during the 0.25 s wait, and it
 * is released after the pose is written back.
 */
using System.Collections;
using UnityEngine;

public class ResetMe : MonoBehaviour
{
	private void Start()
	{
		actualPos = transform.localPosition;
		actualRotation = transform.localEulerAngles;
		GamePlayUIManager.instance.OnRestartFromCheckPoint += OnRestartFromCheckPoint;
	}

	private void Update()
	{
	}

	private void OnRestartFromCheckPoint()
	{
		print("REsetme");
		if (transform.GetComponent<Rigidbody>() != null)
		{
			transform.GetComponent<Rigidbody>().isKinematic = true;
		}
		StartCoroutine(ResetMee());
	}

	private IEnumerator ResetMee()
	{
		yield return new WaitForSeconds(0.25f);
		transform.localPosition = actualPos;
		transform.localEulerAngles = actualRotation;
		if (transform.GetComponent<Rigidbody>() != null)
		{
			transform.GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	private void OnDestroy()
	{
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= OnRestartFromCheckPoint;
	}

	private Vector3 actualPos;

	private Vector3 actualRotation;
}
