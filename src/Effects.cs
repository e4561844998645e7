/*
 * Slides the play, help and upgrade button images in from off screen when the menu loads, one
 * after another with a swipe sound each. Awake stores each button's laid-out local position, moves
 * the button past a screen edge and sets ButtonHandler.isPressedable false. Start then runs
 * moveButtons, which tweens the buttons back and allows presses again once the last move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Effects : MonoBehaviour {
	public Image play;
	public Image help;
	public Image upgrade;
	private RectTransform helpRectTransform;
	private Vector3 helpActualPos;
	private RectTransform playRectTransform;
	private Vector3 playActualPos;
	private RectTransform upgradeRectTransform;
	private Vector3 upgradeActualPos;
	void Awake () {
		ButtonHandler.isPressedable = false;
		playRectTransform = play.GetComponent<RectTransform> ();
		playActualPos = playRectTransform.localPosition;

		upgradeRectTransform = upgrade.GetComponent<RectTransform> ();
		upgradeActualPos = upgradeRectTransform.localPosition;

		helpRectTransform = help.GetComponent<RectTransform> ();
		helpActualPos = helpRectTransform.localPosition;

		// Half the screen width plus the button width puts it beyond the right edge when the
		// parent is centred; for example, width 800 and a 200 button give x 600. Play and upgrade
		// mirror this to the left.
		helpRectTransform.localPosition = new Vector3( Screen.width*0.5f+helpRectTransform.sizeDelta.x, helpRectTransform.localPosition.y, helpRectTransform.localPosition.z);
		playRectTransform.localPosition = new Vector3(-Screen.width*0.5f-playRectTransform.sizeDelta.x, playRectTransform.localPosition.y, playRectTransform.localPosition.z);
		upgradeRectTransform.localPosition = new Vector3(-Screen.width*0.5f-upgradeRectTransform.sizeDelta.x, upgradeRectTransform.localPosition.y, upgradeRectTransform.localPosition.z);
		print (Application.platform);
	}
	void Start () {	
		StartCoroutine (moveButtons());
	}
	IEnumerator moveButtons () {
		float dur = .3f;
		yield return new WaitForSeconds (.25f);
		if (PlaySound.instance != null) {
			PlaySound.instance.playSwipeSound ();
		}
		iTween.MoveTo (playRectTransform.gameObject, iTween.Hash (
			"position", playActualPos, 
			"time", dur, 
			"easeType", iTween.EaseType.easeOutSine, 
			"isLocal", true));
		// Waiting 70% of dur (0.21 s) starts the next slide before this one ends, so slides start
		// at 0.25, 0.46 and 0.67 s and presses return at 0.97 s.
		yield return new WaitForSeconds (dur*.7f);
		if (PlaySound.instance != null) {
			PlaySound.instance.playSwipeSound ();
		}
		iTween.MoveTo (helpRectTransform.gameObject, iTween.Hash (
			"position", helpActualPos, 
			"time", dur, 
			"easeType", iTween.EaseType.easeOutSine, 
			"isLocal", true));
		yield return new WaitForSeconds (dur*.7f);
		if (PlaySound.instance != null) {
			PlaySound.instance.playSwipeSound ();
		}
		iTween.MoveTo (upgradeRectTransform.gameObject, iTween.Hash (
			"position", upgradeActualPos, 
			"time", dur, 
			"easeType", iTween.EaseType.easeOutSine, 
			"isLocal", true));
		yield return new WaitForSeconds (dur);
		ButtonHandler.isPressedable = true;
	}
	void Update () {
	}
	void OnDisable () {
		// Disabling the object stops the coroutine, so this keeps the buttons from staying
		// unpressable when the menu is disabled mid-slide.
		ButtonHandler.isPressedable = true;
	}
}
