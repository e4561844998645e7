/*
 * Handles menu and in-game button presses: scene changes, pause and resume, restarts and the
 * remove-ads purchase. Most scene changes go through the loadTargetScene coroutine, which resets
 * Time.timeScale, plays the click, shows the loading image and waits one frame before loading.
 * Restarts reload the current scene directly instead. Pause sets a near-zero time scale, and
 * Resume, the restarts and loadTargetScene set it back to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonHandler : MonoBehaviour
{
    public RawImage loadingImage;
    public RawImage nextLevelLoadingImage;
    /// <summary>
    /// loadTargetScene ignores helpScene unless this is true; static, so it is shared across
    /// scenes.
    /// </summary>
    public static bool isPressedable = false;

    public AudioClip buttonSound;
    public static ButtonHandler instance;
    int xVal;
    AudioSource audio;
    private LoadScene loadScene = LoadScene.none;
    /// <summary>
    /// Targets for loadTargetScene; several load the same scene, for example upgradeScene and
    /// bikeSelectionScene both open BikeSelection.
    /// </summary>
    enum LoadScene
    {
        none,
        helpScene,
        firstScene,
        upgradeScene,
        areaScene,
        nextLevel,
        bikeSelectionScene,
    }
    /// <summary>
    /// Highest ScrollLevel.index allowed before the next-level path wraps it to 0.
    /// </summary>
    int MAX_LEVEL = 50;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        MAX_LEVEL = 50;
    }
    void Start()
    {
        if (loadingImage != null)
        {
            ActiveLoadingImage(false);
        }
        if (nextLevelLoadingImage != null)
        {
            nextLevelLoadingImage.gameObject.SetActive(false);
        }
        audio = GetComponent<AudioSource>();
    }
    public void onSelectBikeAfterDeath()
    {
    }

    public void LoadFirstScene()
    {
        // Sets normal time first, notifies GamePlayUIManager only when one exists in the scene,
        // then loads FirstScene through loadTargetScene.
        Time.timeScale = 1;
        ActiveLoadingImage(true);
        AppPromoCanvas.instance.HideAd();
        if (GamePlayUIManager.instance != null)
        {
            GamePlayUIManager.instance.LoadedFirstScene();
        }
        StartCoroutine(loadTargetScene(LoadScene.firstScene));
    }

    public void loadUpgradeScene()
    {
        AppPromoCanvas.instance.HideAd();
        StartCoroutine(loadTargetScene(LoadScene.upgradeScene));
    }

    public void LoadHelpScene()
    {
        AppPromoCanvas.instance.HideAd();
        StartCoroutine(loadTargetScene(LoadScene.helpScene));
    }

    public void LoadAreaScene()
    {
        AppPromoCanvas.instance.HideAd();
        StartCoroutine(loadTargetScene(LoadScene.areaScene));
    }

    public void LoadBikeSelectionScene()
    {
        AppPromoCanvas.instance.HideAd();
        StartCoroutine(loadTargetScene(LoadScene.bikeSelectionScene));
    }

    public void loadNextLevel()
    {
        GamePlayUIManager.instance.LoadedNextLevel();
        // Marks ScrollLevel as coming from the area scene before the coroutine advances the level
        // index.
        ScrollLevel.isComingFromAreaScene = true;
        StartCoroutine(loadTargetScene(LoadScene.nextLevel));
        AppPromoCanvas.instance.HideAd();

    }
    public void unlockNextLevel()
    {
        StartCoroutine(loadTargetScene(LoadScene.areaScene));

    }

    public void PauseTheGame()
    {
        // Ignored once BikeController.crashed is set. The time scale becomes 0.000001 rather than
        // 0, so the game almost stops; ResumeTheGame restores it to 1.
        if (BikeController.crashed == false)
        {
            playButtonSound();
            GamePlayUIManager.WIN_STATUS = (int)UpgradeScript.GAMEPLAY_STATUS.GAME_PAUSED;
            JCBridge.LaunchAdInterstitial();
            GamePlayUIManager.instance.PauseTheGame();
            Time.timeScale = 0.000001f;
        }
    }

    public void LoadFirstSceneWithAlert()
    {
        playButtonSound();
        ActiveLoadingImage(true);
    }

    public void ResumeTheGame()
    {
        playButtonSound();
        GamePlayUIManager.WIN_STATUS = (int)UpgradeScript.GAMEPLAY_STATUS.GAME_STARTED;

        AppPromoCanvas.instance.HideAd();
        GamePlayUIManager.instance.SetActiveGamePlayInterface(true);
        SoundManger.instance.EngineSound();
        PlaySound.targetMusicFlag = "menu";
        Time.timeScale = 1;
    }

    public void RestartGameAfterPause()
    {
        Time.timeScale = 1;
        GamePlayUIManager.instance.GameRestartedAfterPause();
        AppPromoCanvas.instance.HideAd();

        ActiveLoadingImage(true);
        // Reloads the current scene by build index after telling GamePlayUIManager it is a restart
        // from pause; RestartGameNormal does the same with GameRestarted.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void RestartGameNormal()
    {
        AppPromoCanvas.instance.HideAd();
        Time.timeScale = 1;
        GamePlayUIManager.instance.GameRestarted();
        ActiveLoadingImage(true);
        Application.LoadLevel(Application.loadedLevel);

    }

    IEnumerator RestartAfterDelay()
    {
        yield return new WaitForSeconds(0.25f);
    }

    IEnumerator resetTimeScaleAfterDelay(float tm)
    {
        yield return new WaitForSeconds(tm);

        Time.timeScale = 1;
    }

    public void AlertCancel()
    {
        playButtonSound();
        GamePlayUIManager.instance.DisableResponseAlerts();

    }

    public void AfterFinishedAlllevelStartNew()
    {
        playButtonSound();
        GamePlayUIManager.instance.DisableResponseAlerts();
    }
    private void ActiveLoadingImage(bool status)
    {
        if (loadingImage != null)
        {
            loadingImage.gameObject.SetActive(status);
        }
    }

    public void playButtonSound()
    {
        if (PlaySound.instance != null)
        {
            PlaySound.instance.playButtonSound();
        }
    }
    private IEnumerator loadTargetScene(LoadScene scn)
    {
        // Sets normal time and shows the loading image, then yields one frame before the switch,
        // so the image gets a frame to be drawn before the scene loads.
        Time.timeScale = 1;
        if (PlaySound.instance != null)
        {
            PlaySound.instance.playButtonSound();
        }
            
        ActiveLoadingImage(true);
        yield return null;

        switch (scn)
        {
            case LoadScene.firstScene:
                Time.timeScale = 1;

                AppPromoCanvas.instance.HideAd();
                AppPromoCanvas.instance.ShowAd();
                Application.LoadLevel("FirstScene");
            break;

            case LoadScene.nextLevel:
                Time.timeScale = 1;
                // GetInt gives 0 for an unset key, so this passes unless a negative value was
                // stored. The index wraps only past MAX_LEVEL: 49 becomes 50, then 50 becomes 51
                // and resets to 0. The next level is entered through BikeSelection, whose ride
                // button loads the scene at the new index.
                if (PlayerPrefs.GetInt("level"+LevelOrder.levelOrders[ScrollLevel.index]) >= 0)
                {
                	ScrollLevel.selectedLevel++;
                	ScrollLevel.index++;
                	if(ScrollLevel.index>MAX_LEVEL)
                	{
                		ScrollLevel.index=0;
                	}
                    Application.LoadLevel("BikeSelection");
                }
            break;

            case LoadScene.areaScene:

                AppPromoCanvas.MenuButtonsClicked = true;
                AppPromoCanvas.instance.HideAd();
                ActiveLoadingImage(true);
                Application.LoadLevel("AreaScene");
            break;

            case LoadScene.bikeSelectionScene:
                ActiveLoadingImage(true);
                AppPromoCanvas.instance.HideAd();
                Application.LoadLevel("BikeSelection");
            break;

            case LoadScene.helpScene:
                if (isPressedable)
                {
                    ActiveLoadingImage(true);
                    AppPromoCanvas.instance.HideAd();
                    Application.LoadLevel("HelpScene");
                }

            break;

            case LoadScene.upgradeScene:
                Time.timeScale = 1;

                AppPromoCanvas.instance.HideAd();

                Application.LoadLevel("BikeSelection");
            break;
        }
    }

  
    /// <summary>
    /// A JCBridge.isAdsRemovedVal of 0 means ads are still on, so in-app purchase 1 is requested;
    /// any other value only logs.
    /// </summary>
    public void onRemoveAds() {

        if(JCBridge.isAdsRemovedVal==0)
        {
            JCBridge.inAppRequest = 1;
            PurchaseManager.instance.BuyInAppNum(1);
            print("Sending in App Request...1 for removeAds");

        } else
        {
            if (JCBridge.isAdsRemovedVal != 0)
            {
                print("Already ads Removed");
            }
        }
    }
}
