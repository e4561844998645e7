using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton overlay that places the cross-promo banners at the game's screen spots and rotates
/// them; most state it reads and writes is static on AppPromoTransform.
/// </summary>
public class AppPromoCanvas : MonoBehaviour
{
    public Transform gameLostTransform;
    public Transform gameWonTransform;
    public Transform gamePauseTransform;
    public Transform gameCrashTransform;
    public AppPromoFrame[] appPromoFrames;
    public static AppPromoCanvas instance;
    public static bool MenuButtonsClicked;

    bool isAdShowing;
    void Start()
    {
        // The first instance survives scene loads; any later copy destroys itself, so instance
        // always points at the surviving canvas.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else Destroy(gameObject);
        
        
    }

    /// <summary>
    /// Hides every banner and stops all rotation; if the ad is not ready yet, the canvas is hidden
    /// later through hideAfterAdReady instead of now.
    /// </summary>
    public void HideAd()
    {
        if (MenuButtonsClicked)
        {
            // Only a menu button click clears isAdActive here, so a plain hide leaves the rotation
            // flag as it was.
            AppPromoTransform.isAdActive = false;
        }
        StopAllCoroutines();
        AppPromoTransform.instance.StopMyCoroutine();
        for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++)
        {
            // Banners are hidden by moving them far off screen rather than deactivating them, so
            // their components keep running.
            AppPromoTransform.appPromoFramesStatic[i].gameObject.transform.localPosition = new Vector3(3453f, 3453, 3455);
           
        }
        if (AppPromoTransform.isAdReadyStatic)
        {
            gameObject.SetActive(false);
        }
        else
        {
            AppPromoTransform.hideAfterAdReady = true;
        }
    }

    /// <summary>
    /// Shows banners through AppPromoTransform's own rotation; does nothing once the purchase flag
    /// in PlayerPrefs is non-zero.
    /// </summary>
    public void ShowAd()
    {
        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0)
        {
            // HideAd runs first so no earlier rotation coroutine keeps running beside the new one.
            HideAd();
            AppPromoTransform.isAdActive = true;
            gameObject.SetActive(true);
            for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++)
            {
                AppPromoTransform.appPromoFramesStatic[i].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.localPosition = new Vector3(0f, 0, 0);

            }
            AppPromoTransform.instance.StopMyCoroutine();
           
            AppPromoTransform.instance.StartCoroutine(AppPromoTransform.instance.changeAD(AppPromoTransform.ShowAdNumber, 0));
        }
    }
    /// <summary>
    /// Shows banners at a chosen screen spot. isAdActive is cleared because changeAD only rotates
    /// while it is false.
    /// </summary>
    public void ShowAd(Transform adTransform)
    {
        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0)
        {
            HideAd();
            AppPromoTransform.isAdActive = false;
            gameObject.SetActive(true);
            // Cleared so the first changeAD call is allowed to place a banner.
            isAdShowing = false;
            StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 0, adTransform));
        }
    }

    public IEnumerator showAdsAfterDelay(Transform adTransform)
    {
        // Waits in real time, so the delay still passes while the game is paused with a zero time
        // scale.
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(AppPromoTransform.delayBetweenAdSecondsStatic));
        isAdShowing = false;
        StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 0, adTransform));
    }

    public IEnumerator giveDelayBetweenAds(int index, int delay, Transform adTransform)
    {

        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));
        // With a zero gap setting the banners stay where they are until the next one is placed.
        if (AppPromoTransform.delayBetweenAdSecondsStatic != 0)
        {
            for (int i = 0; i < AppPromoTransform.appPromoFramesStatic.Length; i++)
            {
                AppPromoTransform.appPromoFramesStatic[i].gameObject.transform.localPosition = new Vector3(3453f, 3453, 3455);

            }
        }
        StartCoroutine(showAdsAfterDelay(adTransform));
    }

    /// <summary>
    /// Rotation loop: each call shows the next of three banners and schedules itself again, or
    /// retries after one second until the image exists.
    /// </summary>
    public IEnumerator changeAD(int index, int delay, Transform adTransform)
    {
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));


        // isAdShowing blocks a second loop started for the same spot from placing a banner at the
        // same time.
        if (!AppPromoTransform.isAdActive && !isAdShowing)
        {
            isAdShowing = true;
            // Cycles 0, 1, 2, 0; the modulus assumes at least three frames in
            // appPromoFramesStatic.
            AppPromoTransform.ShowAdNumber = (AppPromoTransform.ShowAdNumber + 1) % 3;
            index = AppPromoTransform.ShowAdNumber;
            if (instance.gameObject.activeSelf)
            {
                foreach (AppPromoFrame promoFrame in AppPromoTransform.appPromoFramesStatic)
                {
                    if(promoFrame != null)
                    {
                        promoFrame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(3453f, 3453, 3455);
                    }
                }
                float backgroundHeight = 0;
                float backgroundHeight2 = 0;
                // Always true right after the assignment above.
                if (AppPromoTransform.ShowAdNumber == index)
                {
                    
                    // A banner is shown only when at least one orientation's GIF has loaded;
                    // otherwise the image is fetched below.
                    if (AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null || AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().GifTexture != null)
                    {


                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.SetActive(true);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.SetActive(true);

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.SetActive(true);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.SetActive(true);


                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height);
                        // The portrait button takes two thirds of the width, the landscape one two
                        // thirds of the height; for 300 by 150 that is 200 by 150 and 300 by 100.
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width - (AppPromoTransform.width / 3f), AppPromoTransform.height);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height - (AppPromoTransform.height / 3f));

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width - (AppPromoTransform.width / 3f), AppPromoTransform.height);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width, AppPromoTransform.height - (AppPromoTransform.height / 3f));

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width*1.1f, (AppPromoTransform.height - (AppPromoTransform.height / 3f))*1.35f);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2((AppPromoTransform.width - (AppPromoTransform.width / 3f))*1.2f, AppPromoTransform.height*1.23f);



                        // The background's downward shift is a quarter of an 8 percent growth of
                        // the landscape height: for height 150, (108 - 100) / 4 = 2.
                        backgroundHeight = (AppPromoTransform.height - (AppPromoTransform.height / 3f)) * 1.08f;
                        backgroundHeight = (backgroundHeight - (AppPromoTransform.height - (AppPromoTransform.height / 3f))) / 4;

                        

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(AppPromoTransform.width * 1.1f, (AppPromoTransform.height - (AppPromoTransform.height / 3f)) * 1.35f);


                        // Same rule with 12 percent for the portrait background: for height 150,
                        // (112 - 100) / 4 = 3.
                        backgroundHeight2 = (AppPromoTransform.height - (AppPromoTransform.height / 3f)) * 1.12f;
                        backgroundHeight2 = (backgroundHeight2 - (AppPromoTransform.height - (AppPromoTransform.height / 3f))) / 4;
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.transform.localPosition = new Vector3(0, -backgroundHeight2, 0);



                        AppPromoTransform.appPromoFramesStatic[index].gameObject.transform.position = adTransform.position;
                        
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().portraitButton.gameObject.transform.localPosition = Vector3.zero;
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;

                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3(0, -backgroundHeight, 0);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3(0, -backgroundHeight2, 0);


                        AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.localPosition = Vector3.zero;

                        // Toggling the frame off and on makes its enable logic run again for the
                        // new banner.
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.SetActive(false);
                        AppPromoTransform.appPromoFramesStatic[index].gameObject.SetActive(true);



                        // Schedules the next banner, free to place it; yield break prevents the
                        // retry path below from also running.
                        isAdShowing = false;
                        StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, AppPromoTransform.changeAdAfterSecondsStatic, adTransform));
                        StartCoroutine(AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>().IncreaseImpressionCount());
                        yield break;
                    }
                }
                // No texture yet: start the download and check again after one second.
                AppPromoButton appPromoButton = AppPromoTransform.appPromoFramesStatic[index].gameObject.GetComponentInChildren<AppPromoButton>();
                StartCoroutine(appPromoButton.GetTexture(appPromoButton.imageURL, appPromoButton.PromoAppDetailsIndex1));
                // This retry and the one below clear isAdShowing, so each one may place a banner.
                isAdShowing = false;
                StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 1, adTransform));
            }
            else
            {
                isAdShowing = false;
                StartCoroutine(changeAD(AppPromoTransform.ShowAdNumber, 1, adTransform));
            }
        }
    }




    // Update is called once per frame
    void Update()
    {

    }
}
