/*
 * Rescales and repositions the direct children of this object once, in Awake, from a reference
 * resolution to the current screen. Positions and scales are multiplied by width and height
 * ratios, and in MatchWidth or MatchHeight both axes use one ratio. In those two modes the
 * children's vertical (or horizontal) extent is measured before and after scaling. Content above
 * the centre and content below it are then shifted separately, keeping their relative distance to
 * the screen edge. Every child must have a RectTransform.
 */
using UnityEngine;

public class AkcanvasScaler : MonoBehaviour {

	float wmult;
	float hmult;
	float usedmult;

	float oldHighest=0f;
	float oldLowest=0f;

	float newHighest=0f;
	float newLowest=0f;

	float highGapPercent;
	float lowGapPercent;

	float topVar;
	float bottomVar;


	public enum UiScaleMode
	{
		MatchWidth,
		MatchHeight,
		MatchHeightThenWidth_incomplete,
		Stretch
	}
	public UiScaleMode UI_SCALE_MODE=UiScaleMode.Stretch;

	public Vector2 referenceResolution;
	static AkcanvasScaler instancce;

	void Awake () {

		// e.g. reference 720x1280 on a 1080x2340 screen gives wmult 1.5 and hmult about 1.83;
		// Stretch and the incomplete mode keep both, so the axes scale unequally and the final
		// shift loop does nothing.
		wmult=(Screen.width/referenceResolution.x);
		hmult=(Screen.height/referenceResolution.y);
		switch(UI_SCALE_MODE)
		{
		case UiScaleMode.MatchWidth: 
			usedmult=wmult;
			hmult=wmult;
			break;
		case UiScaleMode.MatchHeight: 
			usedmult=hmult;
			wmult=hmult;

			break;
		case UiScaleMode.MatchHeightThenWidth_incomplete: 
			break;
		case UiScaleMode.Stretch: 
			break;


		}
		for (int i = 0; i < transform.childCount; i++) {
			RectTransform rect=transform.GetChild(i).GetComponent<RectTransform>();
			// Size is taken before scaling; the bounds start at 0, so oldHighest is never below 0
			// and oldLowest never above it.
			Vector2 rectSize=new Vector2(rect.sizeDelta.x*(rect.localScale.x),rect.sizeDelta.y*(rect.localScale.y));
			// Only active children count toward the bounds, though every child is scaled.
			if(transform.GetChild(i).gameObject.activeSelf)
			{
				switch(UI_SCALE_MODE)
				{
				case UiScaleMode.MatchWidth: 
					if(oldHighest<(rect.anchoredPosition.y+rectSize.y/2))
					{oldHighest=rect.anchoredPosition.y+rectSize.y/2;}
					if(oldLowest>(rect.anchoredPosition.y-rectSize.y/2))
					{oldLowest=rect.anchoredPosition.y-rectSize.y/2;}
					
					break;
				case UiScaleMode.MatchHeight: 
					if(oldHighest<(rect.anchoredPosition.x+rectSize.x/2))
					{oldHighest=rect.anchoredPosition.x+rectSize.x/2;}
					if(oldLowest>(rect.anchoredPosition.x-rectSize.x/2))
					{oldLowest=rect.anchoredPosition.x-rectSize.x/2;}
					break;
				}}


			rect.anchoredPosition=new Vector2((rect.anchoredPosition.x*(wmult)),
				(rect.anchoredPosition.y*(hmult))); 

			rect.localScale=new Vector3((rect.localScale.x*(wmult)),
				(rect.localScale.y*(hmult)),rect.localScale.z);  


			if(transform.GetChild(i).gameObject.activeSelf)
			{

				switch(UI_SCALE_MODE)
				{
				case UiScaleMode.MatchWidth: 
					// The new bounds use the scaled size, rectSize times usedmult.
					if(newHighest<(rect.anchoredPosition.y+rectSize.y*usedmult/2))
					{newHighest=rect.anchoredPosition.y+rectSize.y*usedmult/2;}
					if(newLowest>(rect.anchoredPosition.y-rectSize.y*usedmult/2))
					{newLowest=rect.anchoredPosition.y-rectSize.y*usedmult/2;}
				
					break;
				case UiScaleMode.MatchHeight: 
					if(newHighest<(rect.anchoredPosition.x+rectSize.x*usedmult/2))
					{newHighest=rect.anchoredPosition.x+rectSize.x*usedmult/2;}
					if(newLowest>(rect.anchoredPosition.x-rectSize.x*usedmult/2))
					{newLowest=rect.anchoredPosition.x-rectSize.x*usedmult/2;}
					break;
				}}
		}

		switch(UI_SCALE_MODE)
		{
		case UiScaleMode.MatchWidth: 
			// highGapPercent is the top edge as a share of the reference half-height, and topVar
			// shifts content so that share holds on screen: oldHighest 640 with height 1280 gives
			// 1, newHighest becomes 960, and on a 2340-pixel screen topVar = 1170 - 960 = 210.
			highGapPercent=oldHighest/(referenceResolution.y*0.5f);
			lowGapPercent=-oldLowest/(referenceResolution.y*0.5f);
			topVar=Screen.height*highGapPercent/2-newHighest;
			bottomVar=-(Screen.height*lowGapPercent/2)-newLowest;
			break;
		case UiScaleMode.MatchHeight: 
			highGapPercent=oldHighest/(referenceResolution.x*0.5f);
			lowGapPercent=-oldLowest/(referenceResolution.x*0.5f);
			topVar=Screen.width*highGapPercent/2-newHighest;
			bottomVar=-(Screen.width*lowGapPercent/2)-newLowest;
			break;
		}
		
		for (int i = 0; i < transform.childCount; i++) {
			RectTransform rect=transform.GetChild(i).GetComponent<RectTransform>();
			switch(UI_SCALE_MODE)
			{
			case UiScaleMode.MatchWidth: 
				// Children exactly on the centre line stay put; all others move by topVar or
				// bottomVar depending on their side, whether active or not.
				if(rect.anchoredPosition.y>0 )
				{rect.anchoredPosition=new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y+topVar);}
				else if(rect.anchoredPosition.y<0 )
				{rect.anchoredPosition=new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y+bottomVar);}
				
				break;
			case UiScaleMode.MatchHeight:
				if(rect.anchoredPosition.x>0 )
				{rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+topVar, rect.anchoredPosition.y);}
				else if(rect.anchoredPosition.x<0 )
				{rect.anchoredPosition=new Vector2(rect.anchoredPosition.x+bottomVar, rect.anchoredPosition.y);}
				break;
			}
			

		}
	}
	

}
