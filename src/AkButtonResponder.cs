/// <summary>
/// Adds press feedback to the polled button. On press it tweens the scale to 0.9 or 1.2 times the
/// Start scale over 0.08 seconds and tweens it back on release. On click it plays a sound unless
/// buttonNumber is 1, and it resets the scale when disabled.
/// </summary>
public class AkButtonResponder :AkButtonListener {

	public int buttonNumber;
	private int isPressed;

	public override void OnStart ()
	{
		rectTransform.localScale = ActualScale;
	}

	public override void OnButtonDown ()
		  {
		float duration=0.08f;
		// Press scaling is skipped only for button 0 while ScrollLevel.isSetScrollable is false.
		if(ScrollLevel.isSetScrollable||buttonNumber!=0)
		{
				if (zoomType == ZoomType.zoomOut) {
					// Stopping running tweens first keeps a quick press after a release from
					// fighting the previous tween.
					iTween.Stop(gameObject);
					iTween.ScaleTo (gameObject, iTween.Hash (
					"scale", ActualScale * 0.9f,
					"time", duration,
					"easetype", iTween.EaseType.linear));

				} else if (zoomType == ZoomType.zoomIn) {

					iTween.Stop(gameObject);
					iTween.ScaleTo (gameObject, iTween.Hash (
					"scale", ActualScale * 1.2f,
					"time", duration,
					"easetype", iTween.EaseType.linear));
				}
		}
	}



	public override void OnButtonUp ()
			{
		float duration=0.08f;
				if (zoomType == ZoomType.zoomOut || zoomType == ZoomType.zoomIn) {

					iTween.Stop(gameObject);
					iTween.ScaleTo (gameObject, iTween.Hash (
					"scale", ActualScale,
					"time", duration,
					"easetype", iTween.EaseType.linear));
				}
			}

	public override void OnButtonExit ()
			{
			}

	public override void OnButtonEnter ()
		   {
			}
	
	public override void OnAwake ()
	{
	}

    public override void OnButtonClicked()
    {
        if (buttonNumber != 1)
        {
            ButtonHandler.instance.playButtonSound();
        }
    }

    void OnDisable()
	{
		// Restoring here means a button hidden mid-tween reappears at its normal size.
		if(rectTransform!=null)
		rectTransform.localScale=ActualScale;
	}

}
