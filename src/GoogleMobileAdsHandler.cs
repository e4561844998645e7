/*
 * Runs a persistent Google Mobile Ads manager that loads interstitial, banner and rewarded video
 * ads, with interstitials and banners skipped when a stored ads-removed flag is set. Start
 * initialises the SDK, requests the first ads, hooks the SDK events, and links JCBridge's launch
 * and remove events to the show and destroy methods. After that, Update retries every
 * INVOKE_REWARD_AD_TIME seconds for any ad that is not loaded. Closings are reported through the
 * static events OnInterstatialAdClosed and OnRewardVideoClosed, and reward progress is written to
 * JCBridge.rewardVideoStatus as the opened, rewarded and closed events arrive.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsHandler : MonoBehaviour
{
    /// <summary>
    /// none stops CreateBannerAd from building a banner, and each other value maps to one
    /// AdPosition.
    /// </summary>
    public enum BannerPos
    {
        LowerCenter,
        LowerLeft,
        LowerRight,
        UpperCenter,
        UpperLeft,
        UpperRight,
        none
    }

    /// <summary>
    /// Set in the inspector and read only when a banner is first created.
    /// </summary>
    public BannerPos bannerPos;

    [HideInInspector]
    public InterstitialAd interstitial;  // 插页式广告

    [HideInInspector]
    public RewardBasedVideoAd rewardBasedVideo; //奖励广告

    /// <summary>
    /// Once set, CreateBannerAd builds no new banner, even after DestroyBannerAd.
    /// </summary>
    private BannerView bannerView;

    public static GoogleMobileAdsHandler instance;

    /// <summary>
    /// Is interstitial ad loaded ? 0 for false and 1 for true
    /// </summary>
    static int isInterstialAdLoaded;

    /// <summary>
    /// App ID passed to MobileAds.Initialize. The three strings after it are the unit IDs used for
    /// the interstitial, banner and rewarded formats.
    /// </summary>
    string adId = "ca-app-pub-0000000000000000~0000000000";

    string instertialAdId = "ca-app-pub-0000000000000000/0000000001";
    string bannerAdId = "ca-app-pub-0000000000000000/0000000002";
    string rewardVideoId = "ca-app-pub-0000000000000000/0000000003";


    /// <summary>
    /// Retry period for Update. It is counted with Time.deltaTime, so with a time scale of 0 no
    /// retries happen.
    /// </summary>
    public int INVOKE_REWARD_AD_TIME = 5;  //in seconds
    float _time;

    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so ads are on until a nonzero value is
        // stored. The read happens before the duplicate check, so a duplicate instance also
        // refreshes the shared JCBridge value.
        JCBridge.IS_ADS_REMOVED = "adsRemoved";
        JCBridge.isAdsRemovedVal = PlayerPrefs.GetInt(JCBridge.IS_ADS_REMOVED);
        if (JCBridge.isAdsRemovedVal != 0)
        {
            if (bannerView != null)
            {
                DestroyBannerAd();
            }
        }

        if (instance == null)
        {
            instance = this;
            // The whole GameObject persists across scenes, and a duplicate destroys its whole
            // GameObject.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void DestroyBannerAd()
    {
        if (bannerView != null)
        {
            // Only the native banner is destroyed. bannerView keeps its reference, so
            // CreateBannerAd in Update will not recreate it.
            bannerView.Destroy();
            return;
        }
    }

    // Use this for initialization
    public void Start()
    {
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(adId);

        // Get singleton reward based video ad reference.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        print("rewardBasedVideo " + rewardBasedVideo);

        AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();

        // The flag read in Awake decides whether interstitial and banner loading starts here.
        // Banner handlers are attached only when a banner was actually created, which means
        // bannerPos is not none.
        if (JCBridge.isAdsRemovedVal == 0)
        {
            LaodInstertialAd();
            CreateBannerAd();

            if (bannerView != null)
            {
                bannerView.OnAdLoaded += OnBannerAdLoaded;
                bannerView.OnAdFailedToLoad += OnBannerAdFailedToLoad;
                bannerView.OnAdOpening += OnBannerAdOpened;
                bannerView.OnAdClosed += OnBannerAdClosed;
                bannerView.OnAdLeavingApplication += OnBannerAdLeavingApplication;
            }
        }

        // Rewarded video is requested whatever the ads-removed flag says.
        LoadRewardVideoAd();       

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Other code triggers showing and banner removal through these JCBridge events instead of
        // calling this object directly.
        JCBridge.OnLaunchAdInterstitial += ShowInstertialAd;
        JCBridge.OnRemoveAds += DestroyBannerAd;
        JCBridge.OnLaunchRewardVideoAd += ShowRewardVideoAd;
    }

    /// <summary>
    /// Called for each new InterstitialAd, because handlers belong to one ad object and a replaced
    /// ad's handlers do not carry over.
    /// </summary>
    private void SubscribeToInterstitalAd()
    {
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }

    // Update is called once per frame
    void Update()
    {
        // Accumulates frame time until it passes the period, then resets to 0. With the default of
        // 5, loads are retried roughly every 5 seconds of game time.
        _time += Time.deltaTime;

        if (_time > INVOKE_REWARD_AD_TIME)
        {
            _time = 0f;
            LoadRewardVideoAd();
            // The same flag gate as in Start, so banners and interstitials are never retried once
            // ads are removed.
            if (JCBridge.isAdsRemovedVal == 0)
            {
                LaodInstertialAd();
                CreateBannerAd();
            }
        }
    }

    public void LaodInstertialAd()
    {
        // Does nothing while a loaded interstitial is waiting to be shown, so the periodic call
        // from Update does not throw it away.
        if (interstitial == null || !interstitial.IsLoaded())
        {
            // One not loaded is destroyed before it is replaced, so its handlers no longer run.
            if (interstitial != null)
                interstitial.Destroy();
            interstitial = new InterstitialAd(instertialAdId);

            SubscribeToInterstitalAd();
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the interstitial with the request.
            interstitial.LoadAd(request);
        }
    }

    /// <summary>
    /// With no loaded interstitial, the closed event is raised at once so that callers waiting for
    /// the ad to close still continue.
    /// </summary>
    public void ShowInstertialAd()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            OnInterstatialAdClosed();
        }
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        // The game is paused only when both the pause helper and the gameplay UI exist, which
        // means inside gameplay.
        if (PauseGameOnAds.instance != null && GamePlayUIManager.instance != null)
            PauseGameOnAds.instance.OnAdLaunched();
    }

    /// <summary>
    /// The empty default delegate lets the event be raised without a null check.
    /// </summary>
    public static event System.Action OnInterstatialAdClosed = delegate { };

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        // Listeners are told about the close before the shown ad is destroyed.
        OnInterstatialAdClosed();

        interstitial.Destroy(); 
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
    }

    private void CreateBannerAd()
    {
        // Builds a smart banner only once and only when a position is chosen. The Top default
        // matches UpperCenter.
        if (bannerView == null && bannerPos != BannerPos.none)
        {
            AdPosition _adPosition = AdPosition.Top;

            switch (bannerPos)
            {
                case BannerPos.LowerCenter:
                    _adPosition = AdPosition.Bottom;
                    break;
                case BannerPos.LowerLeft:
                    _adPosition = AdPosition.BottomLeft;
                    break;
                case BannerPos.LowerRight:
                    _adPosition = AdPosition.BottomRight;
                    break;
                case BannerPos.UpperCenter:
                    _adPosition = AdPosition.Top;
                    break;
                case BannerPos.UpperLeft:
                    _adPosition = AdPosition.TopLeft;
                    break;
                case BannerPos.UpperRight:
                    _adPosition = AdPosition.TopRight;
                    break;
            }
            bannerView = new BannerView(bannerAdId, AdSize.SmartBanner, _adPosition);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }


    #region bannerAdEvents

    public void OnBannerAdLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received");
    }

    public void OnBannerAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // args.Message carries the SDK's reason for the failed load.
        MonoBehaviour.print(
            "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void OnBannerAdOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    public void OnBannerAdClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void OnBannerAdLeavingApplication(object sender, System.EventArgs args)
    {
    }
    #endregion

    private void LoadRewardVideoAd()
    {
        // A new request is made only when no rewarded ad is loaded. The shared RewardBasedVideoAd
        // instance is reused with the rewarded unit ID.
        if (rewardBasedVideo == null || !rewardBasedVideo.IsLoaded())
        {
            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, rewardVideoId);
        }
    }

    public void ShowRewardVideoAd()
    {
        // Does nothing when no rewarded ad is loaded, and unlike ShowInstertialAd it raises no
        // closed event in that case.
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    #region rewardedVideoEvents
    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        // Status steps through STARTED when opened, REWARDED when the reward event arrives, and a
        // closed value on close.
        JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.REWARD_VIDEO_AD_STARTED;
        MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// The empty default delegate lets the event be raised without a null check.
    /// </summary>
    public static event System.Action OnRewardVideoClosed = delegate { };

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        //if watch completely and close
        if (JCBridge.rewardVideoStatus == JCBridge.RewardVideoStatus.REWARD_VIDEO_AD_REWARDED)
        {
            JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.REWARD_VIDEO_AD_CLOSED_AFTER_REWARD;
        }
        else
        {
            JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.REWARD_VIDEO_AD_CLOSED;
        }
        // Listeners run after the final status is written, so they can read it from
        // JCBridge.rewardVideoStatus.
        OnRewardVideoClosed();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print(
            "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
        // Marks the reward so that the close handler reports CLOSED_AFTER_REWARD. The amount and
        // type are only logged.
        JCBridge.rewardVideoStatus = JCBridge.RewardVideoStatus.REWARD_VIDEO_AD_REWARDED;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
    }

    #endregion

    void OnDestroy()
    {
    }
}
