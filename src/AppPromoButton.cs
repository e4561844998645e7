/*
 * Runs a cross-promotion banner: unless a purchase flag is stored in PlayerPrefs, Start picks the
 * platform's endpoints, sizes the image and button rects from the parent and moves the banner to a
 * far position. A chain of coroutines then registers the app and the device once, with flags kept
 * in PlayerPrefs, asks whether promotion is enabled, fetches the category and the candidate app
 * IDs, picks one at random, and loads its orientation and image. When the image is shown,
 * adReadyEvent fires with adNumber, and OpenURL later opens the store page held in resultString.
 * splittedAppIDsArray is static, so all instances draw from and shrink the same list of IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AppPromoButton : MonoBehaviour
{

    /// <summary>
    /// The event is static, so one subscription hears every banner; the int argument is the sending
    /// banner's adNumber.
    /// </summary>
    public delegate void adReady(int index);
    public static event adReady adReadyEvent;

    /// <summary>
    /// Identifies this banner; it is handed to GetIsAdEnabled and GetImageURL and echoed back
    /// through adReadyEvent.
    /// </summary>
    public int adNumber;
    public RawImage RimagePortrait;
    public RawImage RimageLandScape;
    public RawImage RimageLandScapeBackground;
    public RawImage RimagePortraitBackground;
    /// <summary>
    /// Set to true as soon as the GIF branch of GetTexture starts, before the player reports
    /// OnReady.
    /// </summary>
    [HideInInspector]
    public bool isGifReady = false;

    public GameObject portraitButton;
    public GameObject LandScapeButton;
    /// <summary>
    /// Holds the store URL that OpenURL opens. GetAllAppIDsFromDeviceID also uses it for a while to
    /// hold the raw ID list while parsing.
    /// </summary>
    private string resultString;

    /// <summary>
    /// These defaults are replaced in Start by platform values whenever the purchase check passes.
    /// </summary>
    string BaseUrl = "http://landelin.com/AppPromoAndroid/";

    string BaseUrlForApp = "https://play.google.com/store/apps/details?id=";
    string defaultAppID = "com.Racing.games.FlipSurfing";

    public string ClickedAppID;
    string AppID;
    string savePath;

    bool isAdEnabled;
    /// <summary>
    /// PlayerPrefs key for the last store URL built, read back when the ID list request fails.
    /// </summary>
    private string savedURLPlayerPref = "savedURLPlayerPref";
    public bool isPortrait = false;

    private Vector3 currentPosition;
    public string imageURL;
    public int PromoAppDetailsIndex1;
    /// <summary>
    /// PlayerPrefs keys for the one-time registration flags (0 means pending, 1 means done) and for
    /// the stored app ID.
    /// </summary>
    static string IsDeviceRegistered = "IsDeviceRegistered";
    static string IsNewAppIDRegistered = "IsNewAppIDRegistered";
    static string AppIDPlayerPrefs = "AppIDPlayerPrefs";
    /// <summary>
    /// Static, so it is parsed once per process and every banner draws from it, each pick removing
    /// the chosen ID while more than one remains.
    /// </summary>
    public static string[] splittedAppIDsArray;
    /// <summary>
    /// Blocks repeated clicks until the click-count request returns.
    /// </summary>
    private bool didOpenURL;

    /// <summary>
    /// Prefs are deleted first, so cleared registration flags are already gone when they are read
    /// below.
    /// </summary>
    private void Start()
    {
        if (AppPromoTransform.DeletePrefsStatic)
            deletePrefs();

        // Any non-zero value under the purchase key skips everything here: the banner keeps its
        // place and no request is sent.
        if (PlayerPrefs.GetInt(AppPromoTransform.isInAppPurchased, 0) == 0)
        {

            if (AppPromoTransform.isAppAndroid)
            {
                BaseUrl = "https://YOUR_ANDROID_API_ID.execute-api.ap-south-1.amazonaws.com/prod_Android/";
                BaseUrlForApp = "https://play.google.com/store/apps/details?id=";
                defaultAppID = "com.Racing.games.FlipSurfing";
            }
            else
            {
                BaseUrl = "https://YOUR_IOS_API_ID.execute-api.ap-south-1.amazonaws.com/prod/";
                BaseUrlForApp = "https://itunes.apple.com/app/id";
                defaultAppID = "1178328400";
            }

            // Dots become _DOT_ for use in query strings, so "a.b.c" becomes "a_DOT_b_DOT_c"; the
            // later Replace(".", "_DOT_") calls on AppID find nothing left to change.
            AppID = AppPromoTransform.AppIDStatic.Replace(".", "_DOT_");

            // Portrait rects take two thirds of the parent's width and its full height; landscape
            // rects take the full width and two thirds of the height. With a 900x600 parent,
            // portrait is 600x600 and landscape is 900x400.
            RimagePortrait.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            RimageLandScape.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);
            RimageLandScapeBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);
            RimagePortraitBackground.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);
            portraitButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
            LandScapeButton.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);

            // A copy of the position, kept while the banner is parked below.
            currentPosition = gameObject.transform.position;
            // Kept at this fixed position until GetTexture puts a non-GIF image in place and
            // restores currentPosition.
            gameObject.transform.position = new Vector3(3453, 3453, 3455);

            // Steps run in order: app registration, then device registration, then the enabled
            // check. Each registration coroutine starts the next step itself, so Start returns
            // here instead of starting them too.
            if (PlayerPrefs.GetInt(IsNewAppIDRegistered, 0) == 0)
            {
                StartCoroutine(RegisterNewAppID());
                return;
            }

            if (PlayerPrefs.GetInt(IsDeviceRegistered, 0) == 0)
            {
                StartCoroutine(RegisterDeviceID_AppID());
                return;
            }
            StartCoroutine(GetIsAdEnabled(adNumber));
        }
    }


    /// <summary>
    /// Only a body of exactly "1" turns promotion on. Any other body hides both buttons. A request
    /// error changes nothing and ends the chain for this run.
    /// </summary>
    IEnumerator GetIsAdEnabled(int index)                  // checks whether promotion is enabled for this AppID
    {
        WWW www = new WWW(BaseUrl + "getisadenabledfromappid?AppID=" + AppID.Replace(".", "_DOT_"));
        yield return www;
        Debug.Log(BaseUrl + "getisadenabledfromappid?AppID=" + AppID.Replace(".", "_DOT_"));
        if (www.error == null)
        {
            if (www.text == "1")
            {
                StartCoroutine(GetCategoryIDFromAppID(AppID.Replace(".", "_DOT_"), index));
                isAdEnabled = true;
            }
            else
            {
                isAdEnabled = false;
                portraitButton.SetActive(false);
                LandScapeButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The URL is always downloaded here, but only the non-GIF branch uses the texture; for a GIF
    /// the AnimatedGifPlayer is given the URL and loads it itself.
    /// </summary>
    public IEnumerator GetTexture(string URL, int PromoAppDetailsIndex)                        // this will get texture/GIF from the image URL
    {
        imageURL = URL;
        PromoAppDetailsIndex1 = PromoAppDetailsIndex;

        WWW www = new WWW(URL);
        yield return www;

        if (www.error == null)                                                              // if No Errors
        {
            Texture2D myTexture = www.texture;
            transform.GetComponent<Animator>().StartPlayback();

            RimagePortrait.gameObject.SetActive(true);
            RimageLandScape.gameObject.SetActive(true);
            RimageLandScapeBackground.gameObject.SetActive(true);
            RimagePortraitBackground.gameObject.SetActive(true);

            // The branch depends on the substring "gif" anywhere in the URL, not only on the
            // extension, so ".../gifs/a.png" takes the GIF branch.
            if (!URL.Contains("gif"))
            {
                RimagePortrait.gameObject.SetActive(true);                                        // for png, jpeg, jpg image
                RimagePortrait.texture = myTexture;
                RimageLandScape.texture = myTexture;
                // Puts back the position saved in Start, which brings the banner into view.
                this.gameObject.transform.position = currentPosition;
                if (!isPortrait)
                {
                    portraitButton.SetActive(false);
                    LandScapeButton.SetActive(true);
                    adReadyEvent(adNumber);

                    this.gameObject.transform.parent.gameObject.SetActive(false);
                    this.gameObject.transform.parent.gameObject.SetActive(true);

                    // The banner's own rect is given the same two-thirds-height shape as the
                    // landscape image.
                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);
                }
                else
                {
                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3, transform.parent.GetComponent<RectTransform>().sizeDelta.y);

                    portraitButton.SetActive(true);
                    LandScapeButton.SetActive(false);
                    adReadyEvent(adNumber);
                    this.gameObject.transform.parent.gameObject.SetActive(false);
                    this.gameObject.transform.parent.gameObject.SetActive(true);
                }

            }
            else
            {
                // In both GIF branches adReadyEvent is not raised here; it waits for the player's
                // OnReady, which calls GifReady.
                if (!isPortrait)                                                                 // GIF
                {
                    isGifReady = true;
                    portraitButton.SetActive(false);
                    LandScapeButton.SetActive(true);

                    RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().FileName = URL;
                    RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().AutoPlay = true;
                    RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().Init();
                    RimageLandScape.GetComponent<OldMoatGames.AnimatedGifPlayer>().OnReady += GifReady;

                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x, transform.parent.GetComponent<RectTransform>().sizeDelta.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y / 3);
                }
                else
                {
                    isGifReady = true;
                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x / 3, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
                    portraitButton.SetActive(true);
                    LandScapeButton.SetActive(false);
                    RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().FileName = URL;
                    RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().AutoPlay = true;
                    RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().Init();
                    RimagePortrait.GetComponent<OldMoatGames.AnimatedGifPlayer>().OnReady += GifReady;
                }
            }

        }
    }

    /// <summary>
    /// Runs from the player's OnReady. The null check lets it run when nothing is subscribed to
    /// adReadyEvent.
    /// </summary>
    public void GifReady()
    {
        if (AppPromoButton.adReadyEvent != null)
            AppPromoButton.adReadyEvent(adNumber);
        this.gameObject.transform.parent.gameObject.SetActive(false);
        this.gameObject.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Quotes are stripped from the body, so a reply of "\"7\"" gives the category 7, which then
    /// filters the ID list request.
    /// </summary>
    IEnumerator GetCategoryIDFromAppID(string APPID, int index)                   // this will get category ID from AppID
    {
        WWW www = new WWW(BaseUrl + "getcategoryidfromourappid?AppID=" + APPID.Replace(".", "_DOT_"));
        yield return www;

        if (www.error == null)                                                    // if No errors
        {
            print(www.text.Replace("\"", "") ?? "");
            string categoryIdString = www.text.Replace("\"", "");
            StartCoroutine(GetAllAppIDsFromDeviceID(categoryIdString));
        }
    }


    /// <summary>
    /// After quotes are stripped, only the exact text "Portrait" selects portrait and any other
    /// text selects landscape; on a request error isPortrait keeps its value, which starts out
    /// false.
    /// </summary>
    IEnumerator GetOrientation(string APPID, int PromoAppDetailsIndex)                   // this will get orientation from AppID
    {
        WWW www = new WWW(BaseUrl + "getorientationfromappid?PromoAppID=" + APPID.Replace(".", "_DOT_"));
        yield return www;

        if (www.error == null)                                                    // if No errors
        {
            if (www.text.Replace("\"", "") == "Portrait")
            {
                isPortrait = true;
                portraitButton.SetActive(true);
                LandScapeButton.SetActive(false);
            }
            else
            {
                isPortrait = false;
                portraitButton.SetActive(false);
                LandScapeButton.SetActive(true);
            }
        }
    }


    IEnumerator GetImageURL(string APPID, int PromoAppDetailsIndex)                   // this will get image URL from AppID
    {
        // "0" or an empty ID means there is nothing to promote, so no image is requested.
        if (APPID != "0" && APPID != "")
        {
            WWW www = new WWW(BaseUrl + "getimagefromappid?PromoAppID=" + APPID.Replace(".", "_DOT_"));
            yield return www;

            if (www.error == null)                                                    // if No errors
            {
                string imageURLstring = www.text.Replace("\"", "");
                StartCoroutine(GetTexture(imageURLstring, PromoAppDetailsIndex));      // this will GetTExture from image url
            }
        }
    }

    /// <summary>
    /// Only sends the request; the response is not read.
    /// </summary>
    IEnumerator SetAppID_DeviceIDForConversionCount()                    // increase Conversion count for Clicks
    {
        // Keeps only letters and digits so the ID fits in the query, e.g. "ab-12_c" becomes
        // "ab12c".
        string DeviceID_withouchSpecialChars = Regex.Replace(SystemInfo.deviceUniqueIdentifier, "[^0-9a-zA-Z]+", "");

        WWW www = new WWW(BaseUrl + "appiddeviceidconversioncount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
    }


    /// <summary>
    /// didOpenURL is cleared when the request finishes, with or without an error, which lets the
    /// next click through.
    /// </summary>
    IEnumerator IncreaseClickCount()                    // increase click count
    {
        string DeviceID_withouchSpecialChars = Regex.Replace(SystemInfo.deviceUniqueIdentifier, "[^0-9a-zA-Z]+", "");

        WWW www = new WWW(BaseUrl + "appidclickcount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
        if (www.error != null)
        {
            didOpenURL = false;
        }
        else
        {
            didOpenURL = false;
        }
    }

    /// <summary>
    /// Uses ClickedAppID, so it only reports a real promoted app after GetAllAppIDsFromDeviceID has
    /// picked one.
    /// </summary>
    public IEnumerator IncreaseImpressionCount()                 // Impression count will be called only when cross promo image is enabled
    {
        string DeviceID_withouchSpecialChars = Regex.Replace(SystemInfo.deviceUniqueIdentifier, "[^0-9a-zA-Z]+", "");

        WWW www = new WWW(BaseUrl + "appidimpressioncount?AppID=" + AppID.Replace(".", "_DOT_") + "&PromoAppID=" + ClickedAppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;
    }

    /// <summary>
    /// This is the last request in the chain; it picks the app ID that the banner will show.
    /// </summary>
    IEnumerator GetAllAppIDsFromDeviceID(string CategoryID)                  // will get all other appIDS from deviceID except current appID
    {
        string DeviceID_withouchSpecialChars = Regex.Replace(SystemInfo.deviceUniqueIdentifier, "[^0-9a-zA-Z]+", "");

        WWW www = new WWW(BaseUrl + "getallappidsfromdeviceid?DeviceID=" + DeviceID_withouchSpecialChars + "&CategoryID=" + CategoryID.Replace("\"", ""));
        yield return www;

        // On an error, the store URL falls back to the one saved last time, or else to the default
        // app's page, and no image is loaded.
        if (www.error != null)
        {
            resultString = PlayerPrefs.GetString(savedURLPlayerPref, BaseUrlForApp + defaultAppID.Replace("_DOT_", "."));
            resultString = resultString.Replace("\"", "");
            resultString = resultString.Replace("[", "");
        }
        else                                      // if NO ERROR
        {

            // Parsed only while the static array is still null; later calls reuse whatever IDs are
            // left. A body ["a_DOT_b","c_DOT_d"] loses its quotes and brackets, giving
            // "a_DOT_b,c_DOT_d", which splits into two entries.
            if (splittedAppIDsArray == null)
            {
                resultString = www.text;
                resultString = resultString.Replace("\"", "");
                resultString = resultString.Replace("[", "");
                resultString = resultString.Replace("]", "");

                splittedAppIDsArray = resultString.Split(',');

                // Split always returns at least one element, so an empty body gives one empty
                // entry instead of an empty array.
                if (splittedAppIDsArray.Length != 0)
                {
                    int itemIndex = 0;
                    // Removing from a copy while iterating the old array keeps the foreach valid.
                    // itemIndex steps back with each removal, so it keeps matching positions in
                    // the new array.
                    foreach (var item in splittedAppIDsArray)
                    {
                        // Only entries that are exactly a newline are dropped; entries with
                        // whitespace around an ID are kept as they are.
                        if (item == "\n")
                        {
                            List<string> tempList = new List<string>(splittedAppIDsArray);
                            tempList.RemoveAt(itemIndex);
                            splittedAppIDsArray = tempList.ToArray();
                            itemIndex--;
                        }
                        itemIndex++;
                        print(item);
                    }
                }
            }

            // An empty entry can still be picked; GetImageURL then requests nothing for it.
            if (splittedAppIDsArray.Length != 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any entry of
                // splittedAppIDsArray may be picked. With three IDs, randomIndex is 0, 1 or 2.
                int randomIndex = UnityEngine.Random.Range(0, splittedAppIDsArray.Length);
                ClickedAppID = splittedAppIDsArray[randomIndex];

                // The pick is removed unless it is the last one left, so the final ID keeps being
                // reused. From ["a","b","c"], picking index 1 leaves ["a","c"].
                if (splittedAppIDsArray.Length > 1)
                {
                    List<string> tempList = new List<string>(splittedAppIDsArray);
                    tempList.RemoveAt(randomIndex);
                    splittedAppIDsArray = tempList.ToArray();
                }

                // The orientation is known before the image arrives, so GetTexture lays it out right.
                yield return StartCoroutine(GetOrientation(ClickedAppID.Replace(".", "_DOT_"), adNumber));
                // The image request is not awaited, so the store URL below is built and saved
                // before the image arrives.
                StartCoroutine(GetImageURL(ClickedAppID.Replace(".", "_DOT_"), adNumber));

                // Turns any _DOT_ back into a dot, so "com_DOT_x_DOT_y" becomes "com.x.y" appended
                // to the platform's store prefix.
                resultString = ClickedAppID.Replace(".", "_DOT_");
                resultString = BaseUrlForApp + resultString.Replace("_DOT_", ".");
                // Saved so that a later failed list request still has a store page to open.
                PlayerPrefs.SetString(savedURLPlayerPref, resultString);
            }

        }
    }


    /// <summary>
    /// The app flag is set only when the body is exactly "1"; any other reply or an error leaves it
    /// at 0, so registration is tried again on the next Start.
    /// </summary>
    IEnumerator RegisterNewAppID()                          // will be registered for new appID fronm Asset's Script
    {
        string DeviceID_withouchSpecialChars = Regex.Replace(SystemInfo.deviceUniqueIdentifier, "[^0-9a-zA-Z]+", "");

        WWW www = new WWW(BaseUrl + "registernewappid?AppID=" + AppID.Replace(".", "_DOT_"));
        yield return www;

        if (www.error == null)
        {
            print(www.text.Replace("\"", "") ?? "");
            if (www.text == "1")
            {
                PlayerPrefs.SetInt(IsNewAppIDRegistered, 1);
                // The chain goes on only through device registration. The app ID is stored under
                // AppIDPlayerPrefs only on this path.
                if (PlayerPrefs.GetInt(IsDeviceRegistered, 0) == 0)
                {
                    StartCoroutine(RegisterDeviceID_AppID());
                    PlayerPrefs.SetString(AppIDPlayerPrefs, AppID.Replace(".", "_DOT_"));
                }
            }
        }
    }



    /// <summary>
    /// The device flag is set only on success, and that success is what starts the enabled check.
    /// </summary>
    IEnumerator RegisterDeviceID_AppID()                          // will be registered for device ID and AppiD once
    {
        string DeviceID = SystemInfo.deviceUniqueIdentifier;

        string DeviceID_withouchSpecialChars = Regex.Replace(DeviceID, "[^0-9a-zA-Z]+", "");


        WWW www = new WWW(BaseUrl + "registerappiddeviceid?AppID=" + AppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
        yield return www;

        if (www.error == null)
        {
            Debug.Log(BaseUrl + "registerappiddeviceid?AppID=" + AppID.Replace(".", "_DOT_") + "&DeviceID=" + DeviceID_withouchSpecialChars);
            PlayerPrefs.SetInt(IsDeviceRegistered, 1);
            StartCoroutine(GetIsAdEnabled(adNumber));
        }
    }

    /// <summary>
    /// Click and conversion counts are sent and the store page opens in the same call; later clicks
    /// do nothing until IncreaseClickCount has finished.
    /// </summary>
    public void OpenURL()                                 // will be called on OnClick of PromoButton
    {
        if (!didOpenURL)
        {
            didOpenURL = true;
            StartCoroutine(IncreaseClickCount());
            StartCoroutine(SetAppID_DeviceIDForConversionCount());
            Application.OpenURL(resultString);
        }
    }


    /// <summary>
    /// Removes every PlayerPrefs key, including the registration flags and the saved store URL, so
    /// the next Start registers the app again.
    /// </summary>
    public void deletePrefs()                                        // will call this if DeletePrefs is checked
    {
        PlayerPrefs.DeleteAll();
    }


}
