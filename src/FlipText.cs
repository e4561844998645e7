/*
 * Pops up a text message: instantiateFlipText spawns the prefab, writes the string into its first
 * child's Text, and scales that child from zero up to 1.5 times its prefab scale, back to zero,
 * then deactivates it. iTween oncomplete callbacks chain these steps by calling zoomOut and
 * disabledText by name on this object, so those method names must not change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FlipText : MonoBehaviour {
	public static string flipString;
	public Transform flipTextPrefab;
	public static FlipText instance;
	private Transform flipTextObj;

	void Start () {
		// Other scripts reach the spawner through this static field, which is set in Start, so a
		// call made before Start runs finds it null.
		instance = this;
	}

	IEnumerator callZoomInAfterDelay () {
		yield return new WaitForSeconds (1f);
	}

	public void instantiateFlipText (string textName) {
		flipTextObj = Instantiate (flipTextPrefab, new Vector3 (0, 0, 0), Quaternion.identity);

		RectTransform flipTextChildRectTransform = flipTextObj.GetChild(0).GetComponent<RectTransform> ();
		// The scale is copied before zoomIn sets it to zero, so the 1.5x peak is based on the
		// prefab's own scale.
		Vector3 flipTextChildScale = new Vector3 (
			flipTextChildRectTransform.localScale.x,
			flipTextChildRectTransform.localScale.y,
			flipTextChildRectTransform.localScale.z);

		flipTextChildRectTransform.gameObject.SetActive (true);
		flipTextChildRectTransform.GetComponent<Text>().text = textName;

		zoomIn (flipTextChildRectTransform, flipTextChildScale);
	}

	void zoomIn (RectTransform target, Vector3 actualScale) {
		target.localScale = new Vector3 (0, 0, 0);
		Vector3 scaleIn = new Vector3 (
			actualScale.x*1.5f,
			actualScale.y*1.5f,
			actualScale.z*1.5f
		);
		float duration = .5f;
		iTween.ScaleTo (
			target.gameObject,iTween.Hash (
				"scale", scaleIn,
				"time", duration,
				"easeType", iTween.EaseType.easeInSine,
				"isLocal", true,
				"oncomplete", "zoomOut",
				"oncompleteparams", target.gameObject,
				"oncompletetarget", transform.gameObject
			)
		);
	}
	void zoomOut (GameObject target) {
		float duration = .5f;
		Vector3 scaleOut = Vector3.zero;
		iTween.ScaleTo (
			target.gameObject, iTween.Hash (
				"scale", scaleOut,
				"time", duration,
				"easeType", iTween.EaseType.easeOutSine,
				"isLocal", true,
				"oncomplete", "disabledText",
				"oncompleteparams", target.gameObject,
				"oncompletetarget", transform.gameObject
				)
		);
	}
	void disabledText (GameObject target) {
		target.gameObject.SetActive (false);
	}
	void Update () {
		
	}
}
