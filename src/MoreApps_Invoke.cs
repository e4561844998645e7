/*
 * A polled button whose click opens moreApps_url through Application.OpenURL.
 */
using UnityEngine;

public class MoreApps_Invoke : AkButtonListener {

	public string moreApps_url ="https://itunes.apple.com/us/developer/id000000000";

	public override void OnButtonClicked()
	{
		OpenMoreAppsURL();
	}

	public void OpenMoreAppsURL()
	{
		Application.OpenURL (moreApps_url);
		print ("moreApps_url Invoked");
	}
}
