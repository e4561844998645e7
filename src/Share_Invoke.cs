/*
 * OnButtonClicked forwards to OpenNativeShare, which prints a log line; neither string field is
 * read by these methods.
 */
using UnityEngine;

public class Share_Invoke : AkButtonListener {

	public string rateus_url = "https://itunes.apple.com/app/idYOUR_APP_ID?mt=8";
	public string GameName = "Flip Surfing - Free";

	public override void OnButtonClicked()
		{
		OpenNativeShare ();
		}
		
		public void OpenNativeShare()
		{
		print ("OpenNativeShare Invoked");
		
		}
}
