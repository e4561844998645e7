/*
 * Runs the bike selection screen: one model from bikeModels is shown at a time, and the left and
 * right arrows slide between the models. The action buttons offer to ride, buy with coins or buy
 * through an in-app purchase, depending on what is stored for that bike. Ownership lives in
 * PlayerPrefs under BIKE_STATUS plus a 1-based key, so the bike at array index i is read from key
 * i + 1, and the coin total lives under "totalCoins". Awake and Start restore the control setting,
 * seed ownership on first run and show the bike held in the static selectedItem. Each arrow click
 * then changes count, starts a slide coroutine and refreshes the buttons, while Update keeps arrow
 * visibility and the coin price label in step with count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BikeSelection : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene loads and the screen reopens on the last bike viewed; the arrow
	/// handlers keep it equal to count.
	/// </summary>
	public static int selectedItem = 0;
	public Transform notEnoughCoinsAlert;
	public Transform NextLevelLoading;
	public Text txt_totalCoins;

	public Transform selectBike;
	public Transform buyBike;
	public Transform buyBikeWithCoins;

	public GameObject watchVideoButton;
    public RawImage loading;
    /// <summary>
    /// Array index of the bike on screen; it drives the arrows, the slide coroutines and the
    /// PlayerPrefs key count + 1.
    /// </summary>
    int count;
    /// <summary>
    /// True while a slide coroutine runs; arrow clicks are ignored until it clears, so two slides
    /// never overlap and count cannot move ahead of the animation.
    /// </summary>
    bool isButtonPressed = false;
    public Transform[] bikeModels;

    public RawImage rightButton, leftButton;
    Transform currentImgRT;
    Transform targetImgRT;
    /// <summary>
    /// Local x offsets, -60 and +60 from Start, where sliding models enter from and leave to.
    /// </summary>
    float leftXPos, rightXPos;
    /// <summary>
    /// Resting position taken from the first model; every slide ends with the incoming model at
    /// this x.
    /// </summary>
    Vector3 actualPosition;

    public static BikeSelection instance;
    /// <summary>
    /// Coin prices for bikes at indices 1 to 3, read with the bike index minus one.
    /// </summary>
    int[] bikePrize;
    Transform alertChild;
    public Transform touchTiltButton;
    /// <summary>
    /// True means touch buttons and false means tilt; static so the choice carries into other
    /// scenes, and saved as "Buttons" 0 for true or 1 for false.
    /// </summary>
    public static bool accelButtons = true;

    /// <summary>
    /// The highest bike index bought with coins, set to 3 in Start.
    /// </summary>
    public static int BIKE_UNLOCK_WITHCOINS;

    public static Transform nextLevelLoadingImage;
    public static string BIKE_STATUS;
    /// <summary>
    /// 1-based key number of the bike selected at Start, used only for the log line there.
    /// </summary>
    int bikeKeyNum;

    void Awake()
    {
        print("AwakeBikeSelection");
        instance = this;
        // Passing false only reads the saved "Buttons" value to set accelButtons and the label,
        // without toggling or playing a sound.
        ButtonClickTouchTilt(false);
        // Copied to a static field, which onSelectedBike uses to show the overlay; hidden until a
        // level is loaded.
        nextLevelLoadingImage = NextLevelLoading;
        nextLevelLoadingImage.gameObject.SetActive(false);

        // Key prefix for ownership flags; the bike at index i is owned when BIKE_STATUS + (i + 1)
        // holds a non-zero value.
        BIKE_STATUS = "BikeStatus_";
    }
    
    void Start()
    {
        // Sets the upper bound of coin-bought bikes for the range checks below.
        BIKE_UNLOCK_WITHCOINS = 3;

        notEnoughCoinsAlert.gameObject.SetActive(false);
       
        // First child of the alert; its own children 0 and 1 are the title and message Text that
        // onSelectedBike fills in.
        alertChild = notEnoughCoinsAlert.transform.GetChild(0);
        bikePrize = new int[3];
        bikePrize[0] = 2000;    bikePrize[1] = 5000;    bikePrize[2] = 10000;

        leftXPos = -60;        rightXPos = 60;
        actualPosition = bikeModels[0].localPosition;

        // PlayerPrefs.GetInt returns 0 for a missing key, so this runs on first launch: every flag
        // from key 1 to key bikeModels.Length is cleared, then key 1, the bike at index 0, is
        // marked owned.
        if (PlayerPrefs.GetInt("flagNew") == 0)
        {
            for (int i = 1; i <= bikeModels.Length; i++)
            {
                PlayerPrefs.SetInt(BIKE_STATUS + i.ToString(), 0);
            }
            PlayerPrefs.SetInt (BIKE_STATUS + 1.ToString(), 1);
            PlayerPrefs.SetInt("flagNew", 1);
        }
        // Only the selected model stays active. An owned bike gets the ride button; an unowned one
        // gets the coin button when its index is at most BIKE_UNLOCK_WITHCOINS, otherwise the
        // in-app button.
        count = selectedItem;
        for (int i = 0; i < bikeModels.Length; i++)
        {
			if (i == selectedItem)
			{
				bikeModels[i].gameObject.SetActive(true);
				if (PlayerPrefs.GetInt(BIKE_STATUS + (selectedItem + 1).ToString()) != 0)
				{
					selectBike.gameObject.SetActive(true);
					buyBikeWithCoins.gameObject.SetActive(false);
					buyBike.gameObject.SetActive(false);
				}
				else
				{
					if (selectedItem <= BIKE_UNLOCK_WITHCOINS)
					{
						selectBike.gameObject.SetActive(false);
						buyBikeWithCoins.gameObject.SetActive(true);
						buyBike.gameObject.SetActive(false);
					}
					else
					{
						selectBike.gameObject.SetActive(false);
						buyBikeWithCoins.gameObject.SetActive(false);
						buyBike.gameObject.SetActive(true);
					}
				}
			}
			else 
				bikeModels[i].gameObject.SetActive(false);
        }
       
		txt_totalCoins.text = PlayerPrefs.GetInt("totalCoins").ToString();
        bikeKeyNum = selectedItem + 1;
        print ("bs" + bikeKeyNum.ToString() + "..." + PlayerPrefs.GetInt(BIKE_STATUS + bikeKeyNum.ToString()));
    }
    
    void Update()
    {
        // Index 0 has no entry in bikePrize, so the price label is refreshed only for indices 1 to
        // 3; index 2, for instance, shows "Buy 5000".
        if(selectedItem>0&&selectedItem<=BIKE_UNLOCK_WITHCOINS)
        {
            buyBikeWithCoins.GetChild(0).GetComponent<Text>().text = "Buy " + bikePrize[selectedItem-1].ToString();

        }
        // The left arrow shows only when count is at least 1, and the right one only while count
        // is at most bikeModels.Length - 2; with 6 models the right arrow hides at count 5. The
        // activeSelf checks avoid setting the same state every frame.
        if (count <= 0 && leftButton.gameObject.activeSelf)
        {
            leftButton.gameObject.SetActive(false);
        }else if (count >= 1 && (leftButton.gameObject.activeSelf==false))
        {
            leftButton.gameObject.SetActive(true);
        }


        if (count >= 0 && count <=( bikeModels.Length - 2) && rightButton.gameObject.activeSelf == false)
        {
            rightButton.gameObject.SetActive(true);
        }	else if (count >= bikeModels.Length - 1 && rightButton.gameObject.activeSelf)
        {
            rightButton.gameObject.SetActive(false);
        }	
    }

    /// <summary>
    /// True shows the ride button and hides both purchase buttons; false does the reverse.
    /// </summary>
    public void showSelectButton(bool toggle) {
        selectBike.gameObject.SetActive(toggle);
        buyBike.gameObject.SetActive(!toggle);
        buyBikeWithCoins.gameObject.SetActive(!toggle);
    }

    /// <summary>
    /// bikeNum is the 1-based PlayerPrefs key number, not the array index: unlocking the bike at
    /// index 4 takes 5.
    /// </summary>
    public void UnlockVehicleNum(int bikeNum) {
        showSelectButton(true);
        PlayerPrefs.SetInt(BIKE_STATUS + bikeNum.ToString(), 1);
    }

    public void onSelectedBike()
    {
        if (PlaySound.instance != null)
        {
            PlaySound.instance.playButtonSound();
        }
        // Owned bike: show the loading overlay, load the scene named "level" plus the
        // LevelOrder.levelOrders entry at ScrollLevel.index, and keep count in selectedItem.
        if (PlayerPrefs.GetInt(BIKE_STATUS + (count+1)) != 0)
        {
            nextLevelLoadingImage.gameObject.SetActive (true);
        	print("lvl "+LevelOrder.levelOrders[ScrollLevel.index]);
			print("index "+ScrollLevel.index);
            Application.LoadLevel("level" + LevelOrder.levelOrders[ScrollLevel.index]);
            selectedItem = count;
            return;
        }
        else
        {
            // Indices 1 to 3 are bought with coins at bikePrize[count - 1]; index 0 matches no
            // case and nothing happens.
            if (count <= BIKE_UNLOCK_WITHCOINS)
            {
                switch (count)
                {
                    case 1:

                    	// With enough coins, the ownership flag is set, the price is deducted and
                    	// the total label is refreshed, and the alert reads "Unlocked". Otherwise
                    	// the same alert shows the not-enough-coins message and nothing is stored.
                    	if (PlayerPrefs.GetInt("totalCoins") >= bikePrize[0])
                    	{
                            alertChild.transform.GetChild(0).GetComponent<Text>().text = "Unlocked";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Now Choose your Ride";
                            DisableCoinAlert(true);
                            PlayerPrefs.SetInt(BIKE_STATUS + (count + 1).ToString(), 1);
                            selectBike.gameObject.SetActive(true);

                            buyBikeWithCoins.gameObject.SetActive(false);
                            buyBikeWithCoins.gameObject.SetActive(false);
							print ("buy bike 1 With cash...");
							PlayerPrefs.SetInt("totalCoins",PlayerPrefs.GetInt("totalCoins")-bikePrize[0]);
							txt_totalCoins.text = PlayerPrefs.GetInt("totalCoins").ToString();
						}
                    	else 
						{
							alertChild.transform.GetChild(0).GetComponent<Text>().text = "Not Enough Coins !";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Try to collect more\ncoins to unlock";
							DisableCoinAlert(true);

						}

                        break;
                    case 2:
                    	
						// For example, 6000 coins at index 2 pass the 5000 check, key 3 becomes 1
						// and 1000 coins remain.
						if (PlayerPrefs.GetInt("totalCoins") >= bikePrize[1])
						{
                            alertChild.transform.GetChild(0).GetComponent<Text>().text = "Unlocked";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Now Choose your Ride";
							DisableCoinAlert(true);
                            PlayerPrefs.SetInt(BIKE_STATUS + (count + 1).ToString(), 1);
                            selectBike.gameObject.SetActive(true);

                            buyBikeWithCoins.gameObject.SetActive(false);
                            buyBike.gameObject.SetActive(false);
							print ("buy bike 2 With cash...");
							PlayerPrefs.SetInt("totalCoins",PlayerPrefs.GetInt("totalCoins")-bikePrize[1]);
							txt_totalCoins.text = PlayerPrefs.GetInt("totalCoins").ToString();

						}
						else 
						{
                            alertChild.transform.GetChild(0).GetComponent<Text>().text = "Not Enough Coins !";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Try to collect more\ncoins to unlock";

							DisableCoinAlert(true);
						}
						break;
                    case 3:
                    	

						if (PlayerPrefs.GetInt("totalCoins") >= bikePrize[2])
						{
                            alertChild.transform.GetChild(0).GetComponent<Text>().text = "Unlocked";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Now Choose your Ride";
                            DisableCoinAlert(true);
                            PlayerPrefs.SetInt(BIKE_STATUS + (count + 1).ToString(), 1);
                            selectBike.gameObject.SetActive(true);

                            buyBikeWithCoins.gameObject.SetActive(false);
                            buyBike.gameObject.SetActive(false);
							print ("buy bike 3 With cash...");
							PlayerPrefs.SetInt("totalCoins",PlayerPrefs.GetInt("totalCoins")-bikePrize[2]);
							txt_totalCoins.text = PlayerPrefs.GetInt("totalCoins").ToString();

						}
						else 
						{
                            alertChild.transform.GetChild(0).GetComponent<Text>().text = "Not Enough Coins !";
                            alertChild.transform.GetChild(1).GetComponent<Text>().text = "Try to collect more\ncoins to unlock";

							DisableCoinAlert(true);
						}
						break;						
                }
            }
            else
            {

				// Indices above BIKE_UNLOCK_WITHCOINS request in-app purchase number count - 2, so
				// index 4 asks for 2 and index 5 for 3. The number is stored in
				// JCBridge.inAppRequest and passed to both JCBridge and PurchaseManager; no
				// ownership flag is set here.
				print ("buy bike "+(count-2).ToString()+"With inapp...");
				JCBridge.inAppRequest = count - 2;
				JCBridge.BuyInAppNumber (count - 2);
				PurchaseManager.instance.BuyInAppNum (count - 2);
            }
        }
    }

    
    public void rightButtonClicked()
    {
        print (PlayerPrefs.GetInt(BIKE_STATUS + (count+1).ToString()));
        if (isButtonPressed == false)
        {
            if (count < bikeModels.Length - 1)
            {
                if (PlaySound.instance != null)
                {
                    PlaySound.instance.playButtonSound();
                }
                // count and selectedItem change before the coroutine starts, because its first
                // part runs at once inside StartCoroutine and reads the new count to pick the
                // incoming and outgoing models.
                count++;
                selectedItem = count;
                isButtonPressed = true;
                StartCoroutine(moveTowardsRight());
                // Same three-way button choice as in Start, applied to the new bike.
                if (PlayerPrefs.GetInt(BIKE_STATUS + (count+1).ToString()) != 0)
                {
                    print("Active");

                    selectBike.gameObject.SetActive(true);

                    buyBike.gameObject.SetActive(false);

                    buyBikeWithCoins.gameObject.SetActive(false);
                }
                else {
                	if (selectedItem <= BIKE_UNLOCK_WITHCOINS)
	                {
	                    selectBike.gameObject.SetActive(false);

                    	buyBike.gameObject.SetActive(false);
                    	buyBikeWithCoins.gameObject.SetActive(true);
                	}

                	else
                	{
	                    selectBike.gameObject.SetActive(false);

	                    buyBikeWithCoins.gameObject.SetActive(false);
	                    buyBike.gameObject.SetActive(true);
                	}
                
                }
            }
        }
    }

    public void leftButtonClicked()
    {
        if (isButtonPressed == false)
        {
            if (count >= 1)
            {
                if (PlaySound.instance != null)
                {
                    PlaySound.instance.playButtonSound();
                }
                // Mirror of rightButtonClicked: count steps down first, so the coroutine slides
                // the model at count + 1 out.
                count--;
                selectedItem = count;
                print("bike num "+count);
                isButtonPressed = true;

                StartCoroutine(moveTowardsLeft());
                if (PlayerPrefs.GetInt(BIKE_STATUS + (count+1).ToString()) != 0)
                {
                    print("Active");

                    selectBike.gameObject.SetActive(true);

                    buyBike.gameObject.SetActive(false);

                    buyBikeWithCoins.gameObject.SetActive(false);
                }
                else {

                    if (selectedItem <= BIKE_UNLOCK_WITHCOINS)
                    {
                        selectBike.gameObject.SetActive(false);

                        buyBike.gameObject.SetActive(false);

                        buyBikeWithCoins.gameObject.SetActive(true);
                    }

                    else
                    {
                        selectBike.gameObject.SetActive(false);

                        buyBikeWithCoins.gameObject.SetActive(false);

                        buyBike.gameObject.SetActive(true);
                    }
                }
            }
        }

    }

    public void onBack()
    {
        if (PlaySound.instance != null)
        {
            PlaySound.instance.playButtonSound();
        }

		// Requests an ad, hides the current model and shows the loading image before FirstScene
		// loads.
		AppPromoCanvas.instance.ShowAd();
        bikeModels[selectedItem].gameObject.SetActive(false);
        loading.gameObject.SetActive(true);
        Application.LoadLevel("FirstScene");
    }

    /// <summary>
    /// Keeps only the models at count - 1 (outgoing) and count (incoming) active and needs count to
    /// be at least 1. The incoming model is placed at leftXPos, and the outgoing one slides to
    /// rightXPos from 0 to 0.25 s. The incoming model slides to actualPosition.x from 0.1 s (0.25 ×
    /// 0.4) to 0.35 s, and isButtonPressed clears at 0.45 s.
    /// </summary>
    IEnumerator moveTowardsRight()
    {
        float dur = 0.25F;
        for (int i = 0; i < (bikeModels.Length); i++)
        {
            if (i == (count - 1) || i == (count))
            {
                if (i == (count))
                {
                    bikeModels[count].gameObject.SetActive(true);
                    targetImgRT = bikeModels[count];
                    targetImgRT.localPosition = new Vector3(leftXPos, targetImgRT.localPosition.y, targetImgRT.localPosition.z);
                    print("targetImgRT.localPosition.y " + targetImgRT.localPosition.y);
                }

                else
                {
                    bikeModels[count - 1].gameObject.SetActive(true);
                    currentImgRT = bikeModels[count - 1];
                }
            }
            else
            {
                bikeModels[i].gameObject.SetActive(false);
            }
        }
        iTween.MoveTo(currentImgRT.gameObject, iTween.Hash("position", new Vector3(rightXPos, currentImgRT.localPosition.y, currentImgRT.localPosition.z), "isLocal", true, "time", dur, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(dur * 0.4f);
        iTween.MoveTo(targetImgRT.gameObject, iTween.Hash("position", new Vector3(actualPosition.x, targetImgRT.localPosition.y, targetImgRT.localPosition.z), "isLocal", true, "time", dur, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(dur + 0.1F);

        isButtonPressed = false;

    }

    /// <summary>
    /// Mirror of moveTowardsRight: the outgoing model is at count + 1 and leaves to leftXPos, while
    /// the incoming one starts at rightXPos, with the same 0.45 s timing.
    /// </summary>
    IEnumerator moveTowardsLeft()
    {
        float dur = 0.25F;
        for (int i = 0; i < (bikeModels.Length); i++)
        {
            if (i == (count + 1) || i == (count))
            {
                if (i == (count))
                {
                    bikeModels[count].gameObject.SetActive(true);
                    targetImgRT = bikeModels[count];
                    targetImgRT.localPosition = new Vector3(rightXPos, targetImgRT.localPosition.y, targetImgRT.localPosition.z);
                }

                else
                {
                    bikeModels[count + 1].gameObject.SetActive(true);
                    currentImgRT = bikeModels[count + 1];
                }
            }
            else
            {
                bikeModels[i].gameObject.SetActive(false);
            }
        }
        iTween.MoveTo(currentImgRT.gameObject, iTween.Hash("position", new Vector3(leftXPos, currentImgRT.localPosition.y, currentImgRT.localPosition.z), "isLocal", true, "time", dur, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(dur * 0.4f);
        iTween.MoveTo(targetImgRT.gameObject, iTween.Hash("position", new Vector3(actualPosition.x, targetImgRT.localPosition.y, targetImgRT.localPosition.z), "isLocal", true, "time", dur, "easeType", iTween.EaseType.linear));
        yield return new WaitForSeconds(dur + 0.1F);
        isButtonPressed = false;
    }

    /// <summary>
    /// True shows the alert and plays the alert sound; false hides it and plays the button sound.
    /// </summary>
    public void DisableCoinAlert(bool toggle)
    {
        notEnoughCoinsAlert.gameObject.SetActive(toggle);

        if (toggle == false)
        {
            if (PlaySound.instance != null)
            {
                PlaySound.instance.playButtonSound();
            }
              

        }
        else
        {
            if (PlaySound.instance != null)
            {
                PlaySound.instance.playAlertSound();
            }
               
        }
    }

    /// <summary>
    /// With buttonClick true, flips accelButtons, saves "Buttons" as 0 for touch or 1 for tilt,
    /// updates the label and plays the click. With false, it only restores from PlayerPrefs: a
    /// missing key reads 0 and gives touch, and any value other than 0 or 1 leaves accelButtons and
    /// the label unchanged.
    /// </summary>
    public void ButtonClickTouchTilt(bool buttonClick)
    {
        if (buttonClick)
        {
            accelButtons = !accelButtons;
            if (accelButtons)
            {
                accelButtons = true;
                touchTiltButton.GetChild(0).GetComponent<Text>().text = "Touch Control";
                PlayerPrefs.SetInt("Buttons", 0);
            }
            else
            {
                touchTiltButton.GetChild(0).GetComponent<Text>().text = "Tilt Control";
                accelButtons = false;
                PlayerPrefs.SetInt("Buttons", 1);
            }

            if (PlaySound.instance != null)
            {
                PlaySound.instance.playButtonSound();
            }
               
        }
        else
        {
            if (PlayerPrefs.GetInt("Buttons") == 0)
            {
                accelButtons = true;
                touchTiltButton.GetChild(0).GetComponent<Text>().text = "Touch Control";
            }
            else if (PlayerPrefs.GetInt("Buttons") == 1)
            {
                accelButtons = false;
                touchTiltButton.GetChild(0).GetComponent<Text>().text = "Tilt Control";
            }
        }
    }

    void OnDestroy() {
        print("DestroyBikeSelection");
    }
}
