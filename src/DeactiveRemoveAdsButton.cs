/*
 * Hides this object once ads are removed. It hides right away in Start when JCBridge already
 * reports removal, or later through the OnRemoveAds event, which is unsubscribed in OnDestroy.
 */
using UnityEngine;

public class DeactiveRemoveAdsButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
        JCBridge.OnRemoveAds += OnAdsRemoved;
        if(JCBridge.isAdsRemovedVal != 0) {
            OnAdsRemoved();
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void OnAdsRemoved()
    {
        Debug.Log("Removed ADS  buttons deactived");
        gameObject.transform.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        JCBridge.OnRemoveAds -= OnAdsRemoved;
    }
}
