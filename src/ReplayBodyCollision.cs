/*
 * Restores a replay body after a hit over roughly 1.1 s. It first returns the parent to layer 0,
 * then hides the matching blast effect and restores the parent's material, and finally restores
 * the tags and clears triggerFlag.
 */
using UnityEngine;
using System.Collections;

public class ReplayBodyCollision : MonoBehaviour {

	public string myTag;
	int triggerFlag = 0;
	public Transform platformReference;
	int crashedFlag = 0;

	void Start () {
	
	}
	
	void Update () {
	}

	IEnumerator EnableCollision()
	{
		float dur = 1f;
		yield return new WaitForSeconds (dur * 0.2f);
		transform.parent.gameObject.layer = 0;
		yield return new WaitForSeconds (dur * 0.5f);

		// Blast effect 0 belongs to the parent named "plrRplyParent"; every other parent uses
		// effect 1.
		if(transform.parent.GetComponent<ReplayTrigger>().parentName == "plrRplyParent")
		{
			if(transform.parent.GetComponent<ReplayTrigger>() != null)
			{
				ReplayComponents.instance.blastEffects[0].gameObject.SetActive(false);
				transform.parent.GetComponent<Renderer>().material = transform.parent.GetComponent<ReplayTrigger>().myMaterial;
			}
		}
		else
		{
			if(transform.parent.GetComponent<ReplayTrigger>() != null)
			{
				ReplayComponents.instance.blastEffects[1].gameObject.SetActive(false);
				transform.parent.GetComponent<Renderer>().material = transform.parent.GetComponent<ReplayTrigger>().myMaterial;
			}
		}

		yield return new WaitForSeconds (dur * 0.3f);
		transform.parent.GetComponent<ReplayTrigger> ().tag = transform.parent.GetComponent<ReplayTrigger> ().myTag;
		transform.tag = myTag;
		triggerFlag = 0;
		yield return new WaitForSeconds (0.1f);
	}
}
