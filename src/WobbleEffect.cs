/*
 * Makes the object pulse forever using iTween. After delay, scaleIn grows the object to its start
 * scale times wobbleAmount over dur seconds. Its completion callback calls scaleOut, which
 * restores the start scale and calls scaleIn again.
 */
using UnityEngine;

public class WobbleEffect : MonoBehaviour {

	public float dur;
	public float wobbleAmount;
	Vector3 actualScale;
	Vector3 wobbleScale;
	public float delay;

	void Awake ()
	{
	
	}
	void Start () {

		// The scale at Start is the rest scale. For example, (1,1,1) with wobbleAmount 1.2 peaks
		// at (1.2,1.2,1.2).
		actualScale = transform.localScale;
		scaleIn ();
	}
	void scaleIn()
	{
		wobbleScale = actualScale * wobbleAmount;
		iTween.ScaleTo (this.gameObject, iTween.Hash ("delay",delay,"scale", wobbleScale, "time", dur, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "scaleOut", "oncompletetarget", this.gameObject));

	}
	void scaleOut()
	{
						wobbleScale = actualScale * wobbleAmount;
						iTween.ScaleTo (this.gameObject, iTween.Hash ("scale", actualScale, "time", dur, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", "scaleIn", "oncompletetarget", this.gameObject));
	
	}

}
