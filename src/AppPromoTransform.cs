/*
 * Rotates a promo ad across three AppPromoFrame slots kept in a static array, and sizes and places
 * the chosen frame to match this object's RectTransform. Awake copies inspector values into
 * statics. Start advances the slot and, after a short delay, setFrame creates the canvas and fills
 * the static array on its first run. From then on, adReady, subscribed to
 * AppPromoButton.adReadyEvent while enabled, starts one changeAD chain per instance, and each
 * changeAD run schedules the next one. The chain ends once the purchase pref is set or isAdActive
 * is false.
 */
using UnityEngine;
using System.Collections;

public class AppPromoTransform : MonoBehaviour
{
	public static int ShowAdNumber=2; //If used two AppPromo then assign index to ShowAdNumber which one you want to show
    /// <summary>
    /// Static, so it outlives scene loads and is shared by all instances; setFrame fills it once,
    /// and ShowAdNumber indexes it, so valid indices are 0 to 2.
    /// </summary>
    public static AppPromoFrame[] appPromoFramesStatic;
    public AppPromoCanvas appPromoCanvasGameObject;
    /// <summary>
    /// Only the first instance to run Awake claims this; later instances skip copying their
    /// inspector values.
    /// </summary>
    public static AppPromoTransform instance;
    public static AppPromoCanvas appPromoCanvas;
    public bool isAndroid;
    public static bool isAppAndroid;
    public int changeAdAfterSeconds;
    /// <summary>
    /// Size of this object's RectTransform, read in setFrame; every shown frame is sized from these
    /// values.
    /// </summary>
    public static float width;
    public static float height;
    public static string AppIDStatic;
    public string AppID;
    public static Transform framePosition;
    public static int changeAdAfterSecondsStatic;
    public static int delayBetweenAdSecondsStatic;
    public int delayBetweenAdSeconds;
	public static bool DeletePrefsStatic= false;
	public bool DeletePrefs=false;
	public static string isInAppPurchased="isInAppPurchased_RomoveAds_AppPromo";
	public static bool isAdActive=true;
	public static bool isAdReadyStatic=false;
	/// <summary>
	/// When false, adReady and changeAD call AppPromoCanvas.instance.HideAd on each run before
	/// deciding what to show.
	/// </summary>
	public static bool hideAfterAdReady=false;
	/// <summary>
	/// Set by the first adReady that reaches a start branch, so later events don't start a second
	/// changeAD chain on this instance.
	/// </summary>
	bool showingAds=false;

    //This functions will be called when inapp purchased is done for removing ads          
    public static void inAppPurchased_RemoveAds() {
		// adReady and changeAD act only while this key reads 0, so a running chain ends at its
		// next step.
		PlayerPrefs.SetInt(isInAppPurchased,1);
    }
	public void StopMyCoroutine()
	{
		// Also cancels any pending changeAD step; showingAds stays true, so a later adReady won't
		// start a new chain.
		StopAllCoroutines();
	}

    void Awake()
    {
        if (instance)
            return;
        instance = this;

        // Publishes the inspector values to statics so they can be read without an instance
        // reference.
        delayBetweenAdSecondsStatic = delayBetweenAdSeconds;
        isAppAndroid = isAndroid;
        changeAdAfterSecondsStatic = changeAdAfterSeconds;
        AppIDStatic = AppID;
		DeletePrefsStatic = DeletePrefs;
    }

   void Start()
    {
		// ShowAdNumber starts at 2, so the first Start gives (2+1)%3 = 0; each further instance's
		// Start moves it one more slot.
		ShowAdNumber++;
		ShowAdNumber %= 3;
        StartCoroutine(setFrame());
        
    }

   
    IEnumerator setFrame()
    {
        // Waits 0.3 s of scaled time before building the canvas.
        yield return new WaitForSeconds(0.3f);
        {

            appPromoCanvas = Instantiate(appPromoCanvasGameObject);
            appPromoCanvas.gameObject.SetActive(true);

            framePosition = GetComponent<RectTransform>().transform;

            width = GetComponent<RectTransform>().sizeDelta.x;
            height = GetComponent<RectTransform>().sizeDelta.y;

            // Because the array is static, only the first run fills it; after a scene reload it
            // still holds the frames of the first canvas.
            if (appPromoFramesStatic == null)
            {
                int i = 0;
                appPromoFramesStatic = new AppPromoFrame[3];
                foreach (AppPromoFrame _frame in appPromoCanvas.appPromoFrames)
                {

                    // Moves each button to the fixed position (3453, 3453, 3455), which this class
                    // also uses for frames that are not on show.
                    _frame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(3453, 3453, 3455);
              
                appPromoFramesStatic[i] = _frame;
                i++;
                }
            }
			else if(appPromoFramesStatic[ShowAdNumber].gameObject.GetComponentInChildren<AppPromoButton>(true).RimageLandScape.texture!=null || appPromoFramesStatic[ShowAdNumber].gameObject.GetComponentInChildren<AppPromoButton>(true).RimagePortrait.texture!=null)
            {
                {

                    // Reached on later runs when the current slot's frame already has a landscape
                    // or portrait texture; the new canvas's buttons return to the origin and the
                    // canvas is shown.
                    foreach (AppPromoFrame _frame in appPromoCanvas.appPromoFrames)
                    {
                        _frame.gameObject.GetComponentInChildren<AppPromoButton>().gameObject.transform.position = new Vector3(0, 0, 0);
                    }

                    AppPromoCanvas.instance.ShowAd();
                    print("Ad Ready");
                }

            }
        }
    }

    public void showAd()
    {
		isAdActive = true;
    }
    public void HideAd()
    {
		isAdActive = false; 
        for (int i = 0; i < appPromoFramesStatic.Length; i++)
        {
        }
    }

    /// <summary>
    /// Handles adReadyEvent for frame index. It shows that frame only when index is the current
    /// slot, ads are active, nothing is showing yet and a GIF texture is loaded. Otherwise the
    /// first qualifying event starts a download and an immediate changeAD.
    /// </summary>
    public void adReady(int index)
    {
        
		// The purchase check comes first, so after inAppPurchased_RemoveAds no event has any
		// effect.
		if (PlayerPrefs.GetInt(isInAppPurchased,0)==0) {
			if(!hideAfterAdReady)
				AppPromoCanvas.instance.HideAd ();
			if (AppPromoCanvas.instance.gameObject.activeSelf) {
				if (ShowAdNumber == index && isAdActive && !showingAds) {
					if (appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer> ().GifTexture != null || appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer> ().GifTexture != null) {
						showingAds = true;
						// With width 300 and height 150: frame and button 300x150, portrait parts
						// 200x150, landscape parts 300x100, landscape background 330x135, portrait
						// background 240x184.5.
						appPromoFramesStatic [index].gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);

						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().portraitButton.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - width / 3, height);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().LandScapeButton.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height - height / 3);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - width / 3, height);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height - height / 3);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width * 1.1f, (height - height / 3) * 1.35f);
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((width - width / 3) * 1.2f, height * 1.23f);

						appPromoFramesStatic [index].gameObject.transform.position = framePosition.position;

						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().portraitButton.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;

						// With height 150 the landscape base is 100, so the offset is (108-100)/4
						// = 2 and the background sits 2 units lower; PortraitResult uses the same
						// base, which gives (112-100)/4 = 3.
						float LandscapeResult = ((height - height / 3) * 1.08f - (height - height / 3)) / 4;
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3 (0, -LandscapeResult, 0);

						float PortraitResult = ((height - height / 3) * 1.12f - (height - height / 3)) / 4;
						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3 (0, -PortraitResult, 0);

						appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().gameObject.transform.localPosition = Vector3.zero;
						// Setting the frame inactive and then active again makes Unity call
						// OnDisable and OnEnable on its components.
						appPromoFramesStatic [index].gameObject.SetActive (false);
						appPromoFramesStatic [index].gameObject.SetActive (true);
						StartCoroutine (appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().IncreaseImpressionCount ());

						// Starts the rotation: the next changeAD runs after changeAdAfterSeconds.
						StartCoroutine (changeAD (ShowAdNumber, changeAdAfterSeconds));

						isAdReadyStatic = true;

						return;
					}
				}
				// The event didn't lead to a show, so the first such event fetches the texture for
				// that frame and starts changeAD with no delay.
				if (!showingAds) {
					showingAds = true;
					AppPromoButton appPromo = appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ();
					StartCoroutine (appPromo.GetTexture (appPromo.imageURL, appPromo.PromoAppDetailsIndex1));
					StartCoroutine(changeAD(ShowAdNumber,0));
				}
			} else if (!showingAds) {
				// The canvas is inactive, so try again after the normal interval; like the branch
				// above, only the first event starts a changeAD chain.
				showingAds = true;
				StartCoroutine(changeAD(ShowAdNumber,changeAdAfterSeconds));
			}
		}
    }
    /// <summary>
    /// Waits delayBetweenAdSecondsStatic seconds of real time, which Time.timeScale does not
    /// affect, then restarts the rotation at once.
    /// </summary>
    public IEnumerator showAdsAfterDelay()
    {
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delayBetweenAdSecondsStatic));
		StartCoroutine(changeAD(ShowAdNumber,0));
    }
    public IEnumerator giveDelayBetweenAds(int index, int delay)
    {
        yield return StartCoroutine(StaticCoroutine.WaitForRealTime(delay));
        // After delay real seconds, moves every frame to the fixed position if a gap between ads
        // is set, then waits out that gap through showAdsAfterDelay.
        if (delayBetweenAdSecondsStatic != 0)
        {
            for (int i = 0; i < appPromoFramesStatic.Length; i++)
            {
                appPromoFramesStatic[i].transform.localPosition = new Vector3(3453, 3453, 3455);
            }
        }
        StartCoroutine(showAdsAfterDelay());
    }
    //show ad in different canvas with time

    public IEnumerator changeAD(int index, int delay)
    {
        yield return new WaitForSeconds(delay);

		if (PlayerPrefs.GetInt(isInAppPurchased,0)==0) {
			if (!hideAfterAdReady)
				AppPromoCanvas.instance.HideAd ();
			if (isAdActive) {
				if (AppPromoCanvas.instance.gameObject.activeSelf) {
					// The slot advances before the texture check, so a retry also moves on: if
					// slot 0 has no GIF yet, its download starts, and one second later slot 1 is
					// tried.
					ShowAdNumber++;
					ShowAdNumber %= 3;

					index = ShowAdNumber;

					// All buttons move to the fixed position, so only the frame laid out below
					// appears in place.
					foreach (AppPromoFrame _frame in appPromoFramesStatic) {
						if (_frame != null) {
							_frame.gameObject.GetComponentInChildren<AppPromoButton> ().gameObject.transform.position = new Vector3 (3453, 3453, 3455);
						}
					}
					if (ShowAdNumber == index) {
						if (appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer> ().GifTexture != null || appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer> ().GifTexture != null) {

							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.gameObject.SetActive (true);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.gameObject.SetActive (true);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.SetActive (true);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.SetActive (true);


							// Uses the same layout as adReady; the sizes worked out there apply
							// here too.
							appPromoFramesStatic [index].gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);

							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().portraitButton.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - width / 3, height);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().LandScapeButton.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height - height / 3);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width - width / 3, height);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width, height - height / 3);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width * 1.1f, (height - height / 3) * 1.35f);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 ((width - width / 3) * 1.2f, height * 1.23f);

							float LandscapeResult = ((height - height / 3) * 1.08f - (height - height / 3)) / 4;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.GetComponent<RectTransform> ().sizeDelta = new Vector2 (width * 1.1f, (height - height / 3) * 1.35f);

							float PortraitResult = ((height - height / 3) * 1.12f - (height - height / 3)) / 4;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3 (0, -PortraitResult, 0);

							// Re-reads this object's transform on every step, so moving the object
							// between steps moves the next frame shown.
							framePosition = GetComponent<RectTransform> ().transform;
							appPromoFramesStatic [index].gameObject.GetComponent<RectTransform> ().transform.position = framePosition.position;

							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().portraitButton.gameObject.transform.localPosition = Vector3.zero;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().LandScapeButton.gameObject.transform.localPosition = Vector3.zero;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortrait.gameObject.transform.localPosition = Vector3.zero;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScape.gameObject.transform.localPosition = Vector3.zero;
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimageLandScapeBackground.gameObject.transform.localPosition = new Vector3 (0, -LandscapeResult, 0);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().RimagePortraitBackground.gameObject.transform.localPosition = new Vector3 (0, -PortraitResult, 0);
							appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().gameObject.transform.localPosition = Vector3.zero;
							appPromoFramesStatic [index].gameObject.SetActive (false);
							appPromoFramesStatic [index].gameObject.SetActive (true);

							// Schedules the next rotation step after changeAdAfterSeconds.
							StartCoroutine (changeAD (ShowAdNumber, changeAdAfterSeconds));
							StartCoroutine (appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ().IncreaseImpressionCount ());
							yield break;
						}
					}


					AppPromoButton appPromo = appPromoFramesStatic [index].gameObject.GetComponentInChildren<AppPromoButton> ();

					StartCoroutine (appPromo.GetTexture (appPromo.imageURL, appPromo.PromoAppDetailsIndex1));

					// Retries one second later with the next slot while this slot's texture
					// downloads.
					StartCoroutine (changeAD (ShowAdNumber, 1));
				}else
					StartCoroutine(changeAD(ShowAdNumber,changeAdAfterSeconds));
			}
		}
    }

    void OnEnable()
    {
        // Subscribes while enabled; OnDisable removes the handler, so a disabled or destroyed
        // object is not called.
        AppPromoButton.adReadyEvent += adReady;
    }

    void OnDisable()
    {
        AppPromoButton.adReadyEvent -= adReady;
    }
}
