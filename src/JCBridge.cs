using UnityEngine;

/// <summary>
/// The static bridge between the game and its ad and purchase plug-ins.
/// </summary>
public static class JCBridge
{
	public enum RewardVideoStatus
	{
		REWARD_VIDEO_AD_STARTED,
		REWARD_VIDEO_AD_REWARDED,
		REWARD_VIDEO_AD_CLOSED,
		REWARD_VIDEO_AD_CLOSED_AFTER_REWARD
	}

	public static RewardVideoStatus rewardVideoStatus;

	/// <summary>
	/// PlayerPrefs key; a non-zero value there means the ads were removed.
	/// GoogleMobileAdsHandler sets the same key and loads isAdsRemovedVal from it in its Awake.
	/// </summary>
	public static string IS_ADS_REMOVED = "adsRemoved";
	public static int isAdsRemovedVal;

	/// <summary>
	/// The in-app product number last asked for: 1 removes ads, 2 and up are bikes.
	/// </summary>
	public static int inAppRequest;

	// Initialized with an empty delegate so raising them never throws when nobody is subscribed.
	public static event System.Action OnLaunchAdInterstitial = delegate { };
	public static event System.Action OnRemoveAds = delegate { };
	public static event System.Action OnLaunchRewardVideoAd = delegate { };

	public static void LaunchAdInterstitial()
	{
		if (isAdsRemovedVal == 0)
		{
			OnLaunchAdInterstitial();
		}
	}

	/// <summary>
	/// Only records the request. PurchaseManager.BuyInAppNum asks the store, so one tap buys once.
	/// </summary>
	public static void BuyInAppNumber(int num)
	{
		inAppRequest = num;
	}

	public static void RemoveAds()
	{
		PlayerPrefs.SetInt(IS_ADS_REMOVED, 1);
		isAdsRemovedVal = 1;
		OnRemoveAds();
	}
}
