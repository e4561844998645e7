/*
 * Drives the in-level HUD and menus of a bike race and turns touch-button steering into
 * BikeController input. Awake picks the level from ScrollLevel.index and LevelOrder, decides
 * whether the help screen or the live HUD shows first, and decides whether score and coins carry
 * over. Start hooks static loading, ad and replay events, and OnDestroy unhooks them. Crash and
 * finish calls each act only while the static WIN_STATUS is 0, so only the first one shows its
 * menu; a finish ranks the run against three opponent times and saves the unlock and stars in
 * PlayerPrefs. Time.timeScale is slowed or nearly frozen for menus, ads and the win fade, and set
 * back to 1 when play restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using System.Linq;


/// <summary>
/// Scene singleton: Awake stores itself in the static instance. Most state that other scripts read
/// (score, coins, WIN_STATUS, isGameStart) is static, so it outlives a scene reload while the
/// instance fields do not.
/// </summary>
[Serializable]
public class GamePlayUIManager: MonoBehaviour{


	public Transform[] nextLevelButtons;
	public Text onReplayLevelNameText;
	public Text replayAlertHeadingText;
	public RawImage helpScreen;
	public RawImage challengeWith;
	public RawImage ReplaychallengeWith;
	public Texture2D[] helpScreenTextures;
	public Transform loadingBg;
	public Transform blackBg;
	public Transform gameplayInterface;
	public Transform pauseMenu;
	public Transform gameWinMenu;
	public RawImage gameWinImg;
	public Transform gameLooseMenu;
	public Transform leftFrame;
	public Transform rightFrame;
	public Text resumeText;
	public Text scoreText;
	public Text levelText;
	public Text coinText;
	private Vector3 alertNewScale;
	private Vector3 newTargetPosition;
	private Vector3 pauseMenuPosition;
	public static GamePlayUIManager instance;
	/// <summary>
	/// Read each frame by setLabels; Awake resets it to 0 unless the level was reloaded after a
	/// crash.
	/// </summary>
	public static int score;
	public int[] MIN_SCORE_PER_LEVEL;
	public int[] COINS_PER_LEVEL;
	public float[] BEATTIME_PER_LEVEL;
	private static int bonus;
	private int STAR_CONSTANT_VAL;
	/// <summary>
	/// Last values written to the HUD labels; setLabels rewrites a label only when the live static
	/// differs from these.
	/// </summary>
	public static int prevScore;
	public static int prevCoins; 
	public static int coinsCollected = 0; //coins collected in a level
	public static int selectedLevel;
	public static bool isGameStart;
	public bool isRepositionedBike;
	public Vector3 newBikePos; //new bike's position in repositioning
	/// <summary>
	/// Added to the saved "totalCoins" PlayerPref when the loss menu opens; Awake zeroes it.
	/// </summary>
	public static int totalCoinscollected;
	public static float timeTaken;
	//2-win,1-lose,0-game running
	public static int WIN_STATUS;
	/// <summary>
	/// Steering state set by SetRight and SetLeft: 1 is right, -1 is left, 0 is neither; Update
	/// ramps BikeController.inputXValue from it.
	/// </summary>
	private int accelFlag;
	public Transform buttons;
	public Transform replayAlert;
	public Transform onReplayAlert;
	[HideInInspector]
	public float delayForCrashedAlert;
	public int[] rewardCoins;
	/// <summary>
	/// One-based opponent number chosen when the level ends; one is subtracted before indexing the
	/// opponent textures and names.
	/// </summary>
	private int opponentSerialNum;
	[HideInInspector]
	public bool isPlayerReplayStarted;
	public RectTransform gear;
	public Transform accelButtonsForTilt;
	public bool isFrameHorizontal = true;
	[HideInInspector]
	public int playerRank;
	private float gameWinAlphaValue;
	private float gameWinTransitionSpeed;
	/// <summary>
	/// While set, LateUpdate eases the win image's alpha toward 1 every frame.
	/// </summary>
	private bool changeGameWinAlpha;
	private Transform winParticles;



	/// <summary>
	/// Dot suffixes for the "Replaying" label; loadingTxtEffect indexes it from 0 to 3.
	/// </summary>
	private string[] dotArray = new string[]{"","." ,".." ,"..."};


	/*Start Events */

	//Onrestart events
	public delegate void RestartGameEH();
	/// <summary>
	/// These events are raised by methods further down, such as GameRestarted, which check for
	/// subscribers first, so a raise with no listeners does nothing.
	/// </summary>
	public event RestartGameEH OnRestartGame;

	//On LevelCompleted
	public delegate void LevelCompletedEH();
	public event LevelCompletedEH OnLevelCompleted;

	//On LoadedFirstScene
	public delegate void LoadedFirstSceneEH();
	public event LoadedFirstSceneEH OnLoadedFirstScene;

	//On LoadedNextLevel
	public delegate void LoadedNextLevelEH();
	public event LoadedNextLevelEH OnLoadedNextLevel;

	//On PlayerDead
	public delegate void PlayerDeadEH();
	public event PlayerDeadEH OnPlayerDead;

	//On restartFromCheckPoint
	public delegate void RestartFromCheckPointEH();
	public event RestartFromCheckPointEH OnRestartFromCheckPoint;

	//On restartFromCheckPoint_GamePlay
	public delegate void RestartFromCP_GamePlay();
	public event RestartFromCP_GamePlay OnRestartFromCPEvent_GamePlay;

	//On RestartGameAfterPause
	public delegate void RestartGameAfterPauseEH();
	public event RestartGameAfterPauseEH OnRestartGameAfterPause;

	//On PlayerFinishedLevel
	public delegate void PlayerFinishedLevelEH();
	public event PlayerFinishedLevelEH OnPlayerFinishedLevelEvent;


	//On Game Resume
	public delegate void ResumeGameEH();
	public event ResumeGameEH OnGameResumeEvent;

	/*End Events*/



	void Awake (){
		// A level reloaded after a crash (not entered from the level select) keeps its score and coins.
		bool reloadedAfterCrash = BikeController.crashed && !ScrollLevel.isComingFromAreaScene;
		// Cleared once reloadedAfterCrash has captured it.
		BikeController.crashed = false;
		instance = this;
		isPlayerReplayStarted = false;
		delayForCrashedAlert = 1.0f;
		replayAlert.gameObject.SetActive(false);
		onReplayAlert.gameObject.SetActive(false);
		WIN_STATUS = 0;
		totalCoinscollected = 0;
		timeTaken = 0;
		STAR_CONSTANT_VAL = 500;
		// Entered from level select: the HUD stays hidden and play waits for the loading bar
		// (On_Loading_Completed) or the help screen.
		if(ScrollLevel.isComingFromAreaScene)
		{
			SetActiveGamePlayInterface(false);
			isGameStart = false;
			levelText.text = "Level " + (ScrollLevel.index + 1).ToString();
			// levelOrders maps a list position to a one-based level number, which is why
			// COINS_PER_LEVEL below is indexed with that number minus 1.
			selectedLevel = LevelOrder.levelOrders[ScrollLevel.index];
			print("ScrollLevel.index "+ScrollLevel.index);
			print("IS COMING FROM AREA SCENE== "+levelText.text);
		}
		else
		{
			// Reload path: collects the digits of the scene name, e.g. a scene named "Level12"
			// gives "12" and l = 12; a name without digits leaves l at 0.
			string s = Application.loadedLevelName;
			string level =string.Empty;
			for(int i = 0;i < s.Length;i++)
			{
				if(char.IsDigit(s[i]))
				{
					level += s[i];	
				}
			}
			int l = 0;
			if(level.Length > 0)
				l = int.Parse(level);
			levelText.text = "Level " + (ScrollLevel.index + 1).ToString();
			print("ScrollLevel.index "+ScrollLevel.index);
			isGameStart = true;
			SetActiveGamePlayInterface(true);
			selectedLevel = LevelOrder.levelOrders[ScrollLevel.index];
		}
		
		// Only list position 0 can show the help screen; later levels hide it at once.
		if(ScrollLevel.index != 0)
		{
			helpScreen.gameObject.SetActive(false);
			if(!ScrollLevel.isComingFromAreaScene)
			{
				SetActiveGamePlayInterface(true);
			}
		}
		else 
		{
			if(BikeController.crashed == true)
			{
				if(ScrollLevel.isComingFromAreaScene)
				{
					// The "Buttons" PlayerPref picks the help image: 1 selects the second texture
					// (the mode in which Start hides the on-screen steer buttons), any other value
					// selects the first.
					helpScreen.texture = (PlayerPrefs.GetInt("Buttons") == 1)?helpScreenTextures[1]:helpScreenTextures[0];
					helpScreen.gameObject.SetActive(true);
					SetActiveGamePlayInterface(false);
					isGameStart = false;
					BikeController.crashed = false;
				}
				else
				{
					helpScreen.gameObject.SetActive(false);
					SetActiveGamePlayInterface(true);
					isGameStart = true;
				}
			}
			else
			{
				helpScreen.texture = (PlayerPrefs.GetInt("Buttons") == 1)?helpScreenTextures[1]:helpScreenTextures[0];
				SetActiveGamePlayInterface(false);
				helpScreen.gameObject.SetActive(true);
				isGameStart = false;
			}
			
		}
		
		// A fresh entry, or a reload that did not follow a crash, starts the level from zero score
		// and coins.
		if(!reloadedAfterCrash)
		{
			score = 0;
			coinsCollected = 0;
		}
		
		// Shown as collected/total, e.g. 3 coins on a level whose COINS_PER_LEVEL entry is 10
		// reads "3/10".
		coinText.text = (coinsCollected.ToString() + "/" + COINS_PER_LEVEL[LevelOrder.levelOrders[ScrollLevel.index]-1].ToString());
		scoreText.text = "Stunt Score :" + score.ToString();
		
		changeGameWinAlpha = false;
		gameWinAlphaValue = gameWinImg.color.a;
		
		// The progression start event names the level number, e.g. "Start_Level_5".
		GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, ("Start_Level_"+LevelOrder.levelOrders[ScrollLevel.index].ToString()));
	}
	
	void Start()
	{
		if(PlaySound.instance != null && !PlaySound.instance.backgroungMusic.isPlaying)
			PlaySound.instance.PlayBackgroundMusic();
		if(RecordingManager.instance != null)
		{
			// Hooked only if RecordingManager exists at this point. OnDestroy removes these
			// handlers, which matters for the static LoadingBar and ad events that outlive this
			// object.
			RecordingManager.instance.OnPlayerReplayFinished += On_PlayerReplay_Finished;
			RecordingManager.instance.OnPlayerReplayStarted += On_PlayerReplay_Started;
		}
		LoadingBar.OnLoadingCompleted += On_Loading_Completed;
		GoogleMobileAdsHandler.OnInterstatialAdClosed += OnInterstitialClosedEvent;
		DoorsSetActive(false);
		resumeText.enabled = false;
		pauseMenuPosition = pauseMenu.position;
		// On a reload the level starts straight away, so the engine sound and the door-opening
		// tween run here instead of after loading.
		if(!ScrollLevel.isComingFromAreaScene)
		{
			SoundManger.instance.EngineSound();
			openDoor();
		}
		// A "Buttons" value of 1 turns off the on-screen steering buttons; with accelButtons
		// false, Update skips all steering work.
		if(PlayerPrefs.GetInt("Buttons") == 1)
		{
			BikeSelection.accelButtons = false;
			buttons.gameObject.SetActive(false);
		}
		else
		{
			BikeSelection.accelButtons = true;
			buttons.gameObject.SetActive(true);
		}
		DisableResponseAlerts();
		onReplayLevelNameText.text = "Level " + LevelOrder.levelOrders[ScrollLevel.index].ToString();
		// Clears bit 13 of the culling mask, so objects on layer 13 are not drawn by the main
		// camera.
		Camera.main.cullingMask = ~(1 << 13);
		// The win particles are the main camera's first child; fadeGameWinBG turns them on.
		winParticles = Camera.main.transform.GetChild(0);
	}
	
	void Update()
	{
		// The label refresh runs every frame, even when touch steering is off.
		setLabels();
		if(!BikeSelection.accelButtons)
			return;
		// Ramps inputXValue toward 1 by 0.135 per frame at 60 fps (scaled by deltaTime), so
		// starting from 0 it reaches the 1.0 clamp in about 8 frames.
		if(accelFlag == 1)
		{
			BikeController.instance.right = true;
			BikeController.instance.left = false;
			BikeController.instance.leftORright = true;
			if(BikeController.instance.inputXValue < 1.0f)
			{
				BikeController.instance.inputXValue += 0.135f*Time.deltaTime*60.0f;
				if(BikeController.instance.inputXValue > 1.0f)
					BikeController.instance.inputXValue = 1.0f;
			}
		}
		else if(accelFlag == -1)
		{
			// Mirror of the right case, ramping toward -1; here the clamp is checked every frame
			// rather than only after a step, with the same result.
			BikeController.instance.right = false;
			BikeController.instance.left = true;
			BikeController.instance.leftORright = true;
			if(BikeController.instance.inputXValue > -1.0f)
				BikeController.instance.inputXValue -= 0.135f*Time.deltaTime*60.0f;
			if(BikeController.instance.inputXValue < -1.0f)
				BikeController.instance.inputXValue = -1.0f;
		}
		else
		{
			// With no button held, inputXValue decays toward 0 at 0.1 per 60 fps frame (from 1.0
			// it takes 10 frames) and is clamped so it stops at 0.
			BikeController.instance.leftORright = false;
			BikeController.instance.left = false;
			BikeController.instance.right = false;
			if(BikeController.instance.inputXValue > 0.0f)
			{
				BikeController.instance.inputXValue -= 0.1f*Time.deltaTime*60.0f;
				if(BikeController.instance.inputXValue < 0.0f)
					BikeController.instance.inputXValue = 0.0f;
			}
			else if(BikeController.instance.inputXValue < 0.0f)
			{
				BikeController.instance.inputXValue += 0.1f*Time.deltaTime*60.0f;
				if(BikeController.instance.inputXValue > 0.0f)
					BikeController.instance.inputXValue = 0.0f;
			}
		}
	}
	
	/// <summary>
	/// Runs when an interstitial closes. Only while a level is loading does it reset WIN_STATUS and
	/// restore normal time.
	/// </summary>
	public void OnInterstitialClosedEvent(){
		if(LoadingBar.isLoading)
		{
			Debug.Log("Time scale "+Time.timeScale);
			WIN_STATUS = 0;
			Time.timeScale = 1;
			Debug.Log(">>>>Loading");
		}
		else
		{
			Debug.Log("Not >>>>Loading");
		}
	}
	
	public void DisableResponseAlerts(){
		blackBg.gameObject.SetActive(false);
		loadingBg.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shows the pause menu over the black backdrop and stops gameplay by clearing isGameStart; it
	/// does not change Time.timeScale itself.
	/// </summary>
	public void PauseTheGame() {
		AppPromoCanvas.instance.ShowAd(AppPromoCanvas.instance.gamePauseTransform);
		blackBg.gameObject.SetActive (true);
		gameplayInterface.gameObject.SetActive (false);
		pauseMenu.gameObject.SetActive (true);
		gameWinMenu.gameObject.SetActive (false);
		gameLooseMenu.gameObject.SetActive (false);
		isGameStart = false;
		SoundManger.instance.PauseEngineSound();
		PlaySound.targetMusicFlag = "none";
	}
	
	public void ShowGameLost(){
		StartCoroutine(ShowGameLostAfterDelay());
	}
	
	/// <summary>
	/// OnPlayerDead fires at once. The menu waits delayForCrashedAlert of scaled time, and the
	/// WIN_STATUS check lets a finish or an earlier loss in that gap take precedence.
	/// </summary>
	IEnumerator ShowGameLostAfterDelay(){
		if(OnPlayerDead != null)
			OnPlayerDead();
		yield return new WaitForSeconds(delayForCrashedAlert);
		if(WIN_STATUS == 0){
			WIN_STATUS = 1;
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, ("Failed_Level_"+LevelOrder.levelOrders[ScrollLevel.index].ToString()));
			JCBridge.LaunchAdInterstitial();
			AppPromoCanvas.instance.ShowAd(AppPromoCanvas.instance.gameLostTransform);
			PlayerPrefs.SetInt("totalCoins",PlayerPrefs.GetInt("totalCoins")+totalCoinscollected);
			blackBg.gameObject.SetActive (true);
			gameLooseMenu.gameObject.SetActive (true);
			gameplayInterface.gameObject.SetActive (false);
			pauseMenu.gameObject.SetActive (false);
			gameWinMenu.gameObject.SetActive (false);
			isGameStart = false;
			RecordingManager.instance.PauseAllReplaying();
			// Near-freeze rather than 0, so time still advances very slowly behind the menu.
			Time.timeScale = 0.001f;
		}
	}
	
	/// <summary>
	/// Called when the finish is reached; the WIN_STATUS guard makes it run once, and not after a
	/// loss.
	/// </summary>
	public void ShowGameWinALert(){
		print ("LComplete");
		if(WIN_STATUS == 0){
			#region Analytics event
			GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, ("Completed_Level_"+LevelOrder.levelOrders[ScrollLevel.index].ToString()));
			#endregion
			
			#region LevelComplete Events
			if(OnPlayerFinishedLevelEvent != null)
				OnPlayerFinishedLevelEvent();
			#endregion
			
			// Set to 1 first; it becomes 2 only if the rank below is 1 to 3, so a rank-4 finish
			// keeps the loss value.
			WIN_STATUS = 1;
			int timeStarCount = 0;
			if(RecordingManager.instance != null && !RecordingManager.instance.isOpponentRecording)
			{
				// Finds the player's ghost record by file name and stores the run time measured
				// since that record started.
				GhostRecordContainer recorder = GhostRecordHandler.trackedObjects.Where(p=>p.name == RecordingManager.instance.playerFileName).FirstOrDefault();
				recorder.finishedTime = Time.time-recorder.startedTime;
				
				Debug.Log("FileName : "+recorder.name+" Finished Time : "+recorder.finishedTime);
				RecordingManager.instance.playerFinishedTime = recorder.finishedTime;
			}
			string winLoss = "";
			if(!RecordingManager.instance.isOpponentRecording)
			{
				// The checks nest from index 2 down to 0. With times 30, 40 and 50, a run of 45
				// beats only index 2 and gets rank 3; 35 gets rank 2, 25 gets rank 1, and 55 gets
				// rank 4.
				if(RecordingManager.instance.playerFinishedTime < RecordingManager.instance.dec_OpponentFinishedTime[2])
				{
					playerRank = 3;	
					if(RecordingManager.instance.playerFinishedTime < RecordingManager.instance.dec_OpponentFinishedTime[1])
					{
						playerRank = 2;
						if(RecordingManager.instance.playerFinishedTime < RecordingManager.instance.dec_OpponentFinishedTime[0])
						{
							playerRank = 1;
						}
					}
						
				}
				else
				{
					playerRank = 4;
				}
				if(playerRank > 0 && playerRank < 4)
				{
					WIN_STATUS = 2;
					// Unlocks the next list entry: a missing or non-positive "level" key for it
					// becomes 0, while a positive saved value is kept.
					if(PlayerPrefs.GetInt("level"+LevelOrder.levelOrders[ScrollLevel.index+1].ToString()) <= 0)
						PlayerPrefs.SetInt("level"+LevelOrder.levelOrders[ScrollLevel.index+1].ToString(),0);
					// Stars for this level are 4 minus the rank, so rank 1 saves 3 and rank 3
					// saves 1.
					PlayerPrefs.SetInt("level"+(LevelOrder.levelOrders[ScrollLevel.index]).ToString(),(4 - playerRank));
					winLoss = "You Won !";
				}
				else
				{
					winLoss = "You Lost !";
				}
				// With timeStarCount at 0 the first test fails, so the choice rests on WIN_STATUS
				// != 2.
				if((timeStarCount > 0 && timeStarCount < 3) || WIN_STATUS != 2){
					if(WIN_STATUS == 2)
					{
						// A saved ChallengeWith value of 3 or more is replaced by prevOpponentNum
						// - 1 as the column into OpponentsOrder, whose row is the level number
						// minus 1.
						int challengeColumn = PlayerPrefs.GetInt("Level_"+LevelOrder.levelOrders[ScrollLevel.index].ToString()+"ChallengeWith") >=3 ?
							RecordingManager.prevOpponentNum - 1 :PlayerPrefs.GetInt("Level_"+LevelOrder.levelOrders[ScrollLevel.index].ToString()+"ChallengeWith");
						opponentSerialNum = RecordingManager.instance.OpponentsOrder[LevelOrder.levelOrders[ScrollLevel.index]-1,challengeColumn];
					}
					else
					{
						// On a loss, the opponent number from the last race is kept.
						opponentSerialNum = RecordingManager.prevOpponentNum;
					}
				}
				else {
					// Random.Range with ints excludes the upper bound, so the +1 lets the pick be
					// any of 1 through MAX_RECORDS.
					RecordingManager.opponentNum = UnityEngine.Random.Range(1,RecordingManager.instance.MAX_RECORDS+1);
					opponentSerialNum = RecordingManager.opponentNum;
				}
				
			}
			if(!RecordingManager.instance.isOpponentRecording)
			{
				challengeWith.texture = ReplayComponents.instance.oppImageTextures[opponentSerialNum-1];
				challengeWith.transform.GetChild(0).GetComponent<Text>().text = ReplayComponents.instance.oppNames[opponentSerialNum-1];
			}
			
			// GetInt returns 0 for a missing key, so the next-level buttons show unless that
			// level's saved value is negative.
			if(PlayerPrefs.GetInt("level"+LevelOrder.levelOrders[ScrollLevel.index+1].ToString()) >= 0)
			{
				for(int i = 0;i < nextLevelButtons.Length;i++)
				{
					nextLevelButtons[i].gameObject.SetActive(true);
				}
			}
			else
			{
				for(int i = 0;i < nextLevelButtons.Length;i++)
				{
					nextLevelButtons[i].gameObject.SetActive(false);
				}
			}
			// fadeGameWinBG opens the win menu itself; the other panels are hidden here.
			StartCoroutine(fadeGameWinBG(winLoss));
			gameplayInterface.gameObject.SetActive (false);
			pauseMenu.gameObject.SetActive (false);
			gameLooseMenu.gameObject.SetActive (false);
			LevelCompleted();
			AppPromoCanvas.instance.ShowAd(AppPromoCanvas.instance.gameWonTransform);
		}
	}
	
	IEnumerator fadeGameWinBG(string winLoss)
	{
		// Under timeScale 0.5 the 0.5 s wait lasts about 1 real second and the 0.25 s wait about
		// 0.5 s; normal speed returns after them.
		Time.timeScale = 0.5f;
		winParticles.gameObject.SetActive(true);
		// Alpha drops to 0.05 so that LateUpdate can fade it back up once changeGameWinAlpha is
		// set.
		gameWinImg.color = new Color(gameWinImg.color.r,gameWinImg.color.g,gameWinImg.color.b,0.05f);
		gameWinMenu.gameObject.SetActive (true);
		gameWinMenu.GetComponent<GameOver>().setString(winLoss,"");
		gameWinMenu.GetComponent<GameOver>().setScore();
		yield return new WaitForSeconds(0.5f);
		gameWinTransitionSpeed = 0.75f;
		changeGameWinAlpha = true;
		yield return new WaitForSeconds(0.25f);
		Time.timeScale = 1;
		print("Fading");
		JCBridge.LaunchAdInterstitial();
	}

	void LateUpdate()
	{
		// Lerping by speed times deltaTime closes a fraction of the gap each frame (about 1.25%
		// per frame at 60 fps with speed 0.75), so alpha approaches 1 gradually.
		if(changeGameWinAlpha)
		{
			gameWinImg.color = Color.Lerp(gameWinImg.color,new Color(gameWinImg.color.r,
			                                         gameWinImg.color.g,gameWinImg.color.b,1),gameWinTransitionSpeed*Time.deltaTime);
		}
	}

	/// <summary>
	/// Shared reset: hides every overlay and menu, shows or hides the HUD and copies status into
	/// isGameStart. Passing true also puts WIN_STATUS back to 0, so the lose and win guards can
	/// fire again.
	/// </summary>
	public void SetActiveGamePlayInterface(bool status)
	{
		blackBg.gameObject.SetActive (false);
		gameplayInterface.gameObject.SetActive (status);
		pauseMenu.gameObject.SetActive (false);
		gameWinMenu.gameObject.SetActive (false);
		gameLooseMenu.gameObject.SetActive (false);
		isGameStart = status;
		if(status)
		{
			WIN_STATUS = 0;
		}
	}
	
	/// <summary>
	/// Restores time and only raises OnRestartFromCheckPoint; the listeners carry out the restart.
	/// </summary>
	public void restartFromCP_Replay()
	{
		Time.timeScale = 1;
		if(OnRestartFromCheckPoint != null)
			OnRestartFromCheckPoint();
		
	}
	
	/// <summary>
	/// Restores time, shows the HUD (which resets WIN_STATUS), rebuilds the bike and restarts its
	/// sound, then runs the delayed start below.
	/// </summary>
	public void restartFromCheckPoint()
	{
		Time.timeScale = 1;
		if(PlaySound.instance != null)
			PlaySound.instance.playButtonSound();
		SetActiveGamePlayInterface(true);
		BikeController.instance.ReGenerateSameBike();
		SoundManger.instance.EngineSound();
		StartCoroutine(WaitToRegenerateBike());
	}
	
	/// <summary>
	/// Counts about 0.7 seconds of scaled frame time before setting isGameStart again; this is
	/// skipped for level number 1.
	/// </summary>
	IEnumerator WaitToRegenerateBike()
	{
		float i = 0.0f;
		while(i<0.7f)
		{
			i+=Time.deltaTime;
			yield return 0;
		}
		if(LevelOrder.levelOrders[ScrollLevel.index] != 1)
		{
			isGameStart = true;
		}
	}
	
	/// <summary>
	/// Both frames tween to the screen centre over 0.5 s; iTween.Stop first cancels any tween still
	/// running on them.
	/// </summary>
	public void closeDoor(){
		iTween.Stop (leftFrame.gameObject);
		iTween.MoveTo (leftFrame.gameObject, 
		               iTween.Hash ("position", new Vector3 (Screen.width / 2.0f, Screen.height / 2.0f, 0), 
		             "time", 0.5f,
		             "easetype", iTween.EaseType.easeInExpo));
		iTween.Stop (rightFrame.gameObject);
		iTween.MoveTo (rightFrame.gameObject, 
		               iTween.Hash ("position", new Vector3 (Screen.width / 2.0f, Screen.height / 2.0f, 0), 
		             "time", 0.5f,
		             "easetype", iTween.EaseType.easeInExpo));
	}
	
	/// <summary>
	/// Slides the frames one screen width to the left and right of this object, or, with
	/// isFrameHorizontal false, one screen height up and down.
	/// </summary>
	public void openDoor()
	{
		if(isFrameHorizontal){
			iTween.Stop (leftFrame.gameObject);
			iTween.MoveTo (leftFrame.gameObject, 
				iTween.Hash ("position", new Vector3 (this.transform.position.x - Screen.width, this.transform.position.y, this.transform.position.z), 
				           "time", 0.5f,
				           "easetype", iTween.EaseType.easeInExpo));
			iTween.Stop (rightFrame.gameObject);
			iTween.MoveTo (rightFrame.gameObject, 
				iTween.Hash ("position", new Vector3 (this.transform.position.x + Screen.width, this.transform.position.y, this.transform.position.z), 
				           "time", 0.5f,
				           "easetype", iTween.EaseType.easeInExpo));
		}
		else{ //for testing for tablet and mobile
			iTween.Stop (leftFrame.gameObject);
			iTween.MoveTo (leftFrame.gameObject, 
				iTween.Hash ("position", new Vector3 (this.transform.position.x, this.transform.position.y + Screen.height, this.transform.position.z), 
				           "time", 0.5f,
				           "easetype", iTween.EaseType.easeInExpo));
			iTween.Stop (rightFrame.gameObject);
			iTween.MoveTo (rightFrame.gameObject, 
				iTween.Hash ("position", new Vector3 (this.transform.position.x, this.transform.position.y - Screen.height, this.transform.position.z), 
				           "time", 0.5f,
				           "easetype", iTween.EaseType.easeInExpo));
		}
	}
	
	void DoorsSetActive(bool toogle)
	{
		leftFrame.gameObject.SetActive (toogle);
		rightFrame.gameObject.SetActive (toogle);
	}
	
	public void close_Opendoor()
	{
		StartCoroutine(Close_Open_Door ());
	}
	
	/// <summary>
	/// The 0.9 s wait outlasts the 0.5 s closing tween, so the frames meet before they open again;
	/// Start had left them inactive.
	/// </summary>
	IEnumerator Close_Open_Door()
	{
		
		DoorsSetActive (true);
		closeDoor ();
		yield return new WaitForSeconds (0.9f);
		openDoor ();
	}
	
	private void setLabels()
	{
		// Only changed values rewrite the Text. Because prevScore and prevCoins are static, a
		// reload can skip the first write, and Awake sets both labels directly so they are right
		// from the start.
		if(score != prevScore){
			scoreText.text = "Stunt Score :" + score.ToString();
			prevScore = score;
		}
		if(coinsCollected != prevCoins){
			coinText.text = (coinsCollected.ToString() + "/" + COINS_PER_LEVEL[LevelOrder.levelOrders[ScrollLevel.index]-1].ToString());
			prevCoins = coinsCollected;
		}
	}
	
	/// <summary>
	/// Dismisses the help screen: starts the HUD, tells RecordingManager, lets physics move the
	/// bike body and restores normal time.
	/// </summary>
	public void setDeactiveHelpScreen()
	{
		helpScreen.gameObject.SetActive(false);
		SetActiveGamePlayInterface(true);
		RecordingManager.instance.HelpScreenDeactived();
		BikeController.instance.body.GetComponent<Rigidbody>().isKinematic = false;
		WIN_STATUS = 0;
		Time.timeScale = 1;
	}
	public void setAccelerate(bool status)
	{
		BikeController.instance.accelerate = status;
	}
	public void setBrake(bool status)
	{
		BikeController.instance.brake = status;
	}
	
	//accelButtons
	public void SetRight(bool status)
	{
		// Releasing either button sets the flag to 0, even if the other button is still held.
		if(status)
			accelFlag = 1;
		else
			accelFlag = 0;
	}
	public void SetLeft(bool status)
	{
		if(status)
			accelFlag = -1;
		else
			accelFlag = 0;
	}
	
	/// <summary>
	/// Loading-bar handler; after a short delay the bike body stops being kinematic.
	/// </summary>
	public void On_Loading_Completed()
	{
		StartCoroutine(StartGameAfterDelay());
	}
	
	IEnumerator StartGameAfterDelay()
	{
		yield return new WaitForSeconds(0.1f);
		// Index 0 keeps the HUD hidden here; setDeactiveHelpScreen starts that level instead.
		if(ScrollLevel.index != 0)
		{
			isGameStart = true;
			SetActiveGamePlayInterface(true);
		}
		SoundManger.instance.EngineSound();
		BikeController.instance.body.GetComponent<Rigidbody>().isKinematic = false;
	}
	
	/// <summary>
	/// Hides the HUD and runs the close-then-open door sequence as the replay begins.
	/// </summary>
	public void On_PlayerReplay_Started()
	{
		print("REplay Started "+(RecordingManager.prevOpponentNum-1));
		SetActiveGamePlayInterface(false);
		close_Opendoor();
		replayAlert.gameObject.SetActive(false);
		isPlayerReplayStarted = true;
	}
	
	public void ShowPlayerReply()
	{
		AppPromoCanvas.instance.HideAd();
		onReplayAlert.gameObject.SetActive(true);
		StartCoroutine(loadingTxtEffect());
		RecordingManager.instance.ShowPlayerReplay();
	}
	
	public void CancelPlayerReply()
	{
		replayAlertHeadingText.text = "R e p l a y  C a n c e l l e d !";
		onReplayAlert.gameObject.SetActive(false);
		replayAlert.gameObject.SetActive(true);
		RecordingManager.instance.CancelPlayerReplay();
		// Turns the one-based opponent number into an index, clamped at 0 so that a number of 0
		// still picks the first entry.
		int tempSerialNum = (opponentSerialNum-1);
		if(tempSerialNum <= 0)
		{
			tempSerialNum=0;
		}
		ReplaychallengeWith.texture = ReplayComponents.instance.oppImageTextures[tempSerialNum];
		
		ReplaychallengeWith.transform.GetChild(0).GetComponent<Text>().text = ReplayComponents.instance.oppNames[tempSerialNum];
	}
	
	void On_PlayerReplay_Finished()
	{
		replayAlertHeadingText.text = "R e p l a y  F i n i s h e d !";
		replayAlert.gameObject.SetActive(true);
		int tempSerialNum = (opponentSerialNum-1);
		if(tempSerialNum <= 0)
		{
			tempSerialNum=0;
		}
		ReplaychallengeWith.texture = ReplayComponents.instance.oppImageTextures[tempSerialNum];
		
		ReplaychallengeWith.transform.GetChild(0).GetComponent<Text>().text = ReplayComponents.instance.oppNames[tempSerialNum];
	}
	
	public void GameRestarted()
	{
		DisableResponseAlerts();
		if(OnRestartGame != null)
			OnRestartGame();
	}
	
	public void GameRestartedAfterPause()
	{
		DisableResponseAlerts();
		if(OnRestartGameAfterPause != null)
			OnRestartGameAfterPause();
	}
	
	public void LevelCompleted()
	{
		if(OnLevelCompleted != null)
			OnLevelCompleted();
	}
	
	public void LoadedFirstScene()
	{
		if(OnLoadedFirstScene != null)
			OnLoadedFirstScene();
	}
	
	public void LoadedNextLevel()
	{
		if(OnLoadedNextLevel != null)
			OnLoadedNextLevel();
	}
	
	IEnumerator loadingTxtEffect()
	{
		
		int i  = 0;
		// Loops only while the replay alert is active, so hiding it in CancelPlayerReply ends the
		// coroutine.
		while(onReplayAlert.gameObject.activeSelf)
		{
			if(i >=0)
				onReplayAlert.GetChild(0).GetComponent<Text>().text = "Replaying " +dotArray[i];
			yield return new WaitForSeconds(0.2f);
			// Cycles through 0 to 3 dots, one step every 0.2 scaled seconds, while the alert is up.
			if(++i >= 4)
				i=0;
		}
	}
	
	/// <summary>
	/// An ad during play freezes time almost fully and opens the pause menu; once a win or loss is
	/// shown, it does nothing.
	/// </summary>
	public void OnAdLaunched()
	{
		if(WIN_STATUS == 0)
		{
			Time.timeScale = 0.000001f;
			PauseTheGame();
		}
	}
	
	/// <summary>
	/// Unhooks the handlers added in Start so that the static events stop calling into this
	/// destroyed object.
	/// </summary>
	void OnDestroy()
	{
		if(RecordingManager.instance != null)
		{
			RecordingManager.instance.OnPlayerReplayFinished -= On_PlayerReplay_Finished;
			RecordingManager.instance.OnPlayerReplayStarted -= On_PlayerReplay_Started;
		}
		LoadingBar.OnLoadingCompleted -= On_Loading_Completed;
		GoogleMobileAdsHandler.OnInterstatialAdClosed -= OnInterstitialClosedEvent;
	}
	
}
