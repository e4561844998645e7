/*
 * Keeps a UI element over a world object. Each frame while target is set, it offsets the target's
 * position by xValue and yValue. It then projects that point to screen space through mCamera and
 * moves the RectTransform there.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackObject : MonoBehaviour {

	public GameObject target;
	/// <summary>
	/// This is hidden in the Inspector, so other code must assign it before any frame in which
	/// target is set.
	/// </summary>
	[HideInInspector]
	public Camera mCamera;
	[HideInInspector]
	public Transform mCameraTransform;

	private RectTransform rt;
	public Text opponentNameTxt;//opp name
	public float yValue;
	public float xValue;
	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform>();
	}
	
	// Update is required here
	void Update () {
		if(target != null)
		{
			Vector3 targetPoint = RectTransformUtility.WorldToScreenPoint(mCamera, new Vector3(target.transform.position.x + xValue, target.transform.position.y + yValue, target.transform.position.z));
			
			rt.position = targetPoint;
		}
	}
}
