/*
 * Records and plays back ghost runs for a level through the GhostTool singleton. It records the
 * player's run, or in opponent-recording mode one of the three opponent files, and streams, starts
 * and pauses three per-level opponent ghosts plus the player's own ghost. Awake works out the
 * level, the chosen opponent and the file names, and Start subscribes to gameplay, loading and
 * file-stream events. Replay ids arrive later in LoadFile, when StreamFileReader reports a
 * finished file. Ghosts are usually started and then paused at once, and are resumed later by the
 * loading or help-screen handlers.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class RecordingManager : MonoBehaviour {

    /// <summary>
    /// Passed as-is to GhostTool.startRecording; StartRecording only logs a warning when this is
    /// empty.
    /// </summary>
    public Ghostable[] targets;

	private string _playerFileName = "playerFile";
	/// <summary>
	/// 1-based index into _opponents_FileName, used only when isOpponentRecording is set; a value
	/// of 2 records into "Level_&lt;level&gt;_2".
	/// </summary>
	public  int    opponentRecordingNum = 1;
	/// <summary>
	/// Awake resets this to 3 whatever the inspector holds; LoadFile and the opponent properties
	/// address only indexes 0 to 2.
	/// </summary>
	[HideInInspector]
	public  int    MAX_RECORDS = 3;
	/// <summary>
	/// Ids returned by GhostTool.loadReplay, filled in LoadFile; a slot stays null until its file's
	/// stream completes.
	/// </summary>
	private string[] _opponents_UniqId;
	private string _playerUniqId;
	/// <summary>
	/// Built in Awake as "Level_&lt;selectedLevel&gt;_&lt;1..3&gt;"; level 7 gives Level_7_1,
	/// Level_7_2 and Level_7_3.
	/// </summary>
	private string[] _opponents_FileName;
    public static RecordingManager instance;
	[HideInInspector]
	public int selectedLevel;
	[HideInInspector]
	public float[] opponentsFinishedTime;
	/// <summary>
	/// Indexed by opponent number minus one; dec_OpponentFinishedTime holds the same times in the
	/// order that the reversed row walk visits them.
	/// </summary>
	[HideInInspector]
	public float playerFinishedTime;
	public bool  isOpponentRecording;
	public bool  showOpponentReplay;
	public bool  TestingReplay;
	public int opponentReplayFileNum = 1;
	/// <summary>
	/// Static, so it keeps its value across scene loads; Awake rolls a random opponent only while
	/// it is 0.
	/// </summary>
	public static int opponentNum;
	public static int prevOpponentNum;
	//This Array sets in which level which opponent replay enabled
	public int[,] OpponentsOrder;
	private int challengeWith;
	[HideInInspector]
	public bool isPlayerReplaying;
	public static int[] oppOrderOfCurrentLvl;
	[HideInInspector]
	public float[] dec_OpponentFinishedTime;
	public bool  loadPlr;
	public delegate void PlayerReplayFinishedEH();
	public event PlayerReplayFinishedEH OnPlayerReplayFinished;
	public delegate void PlayerReplayStartEH();
	public event PlayerReplayStartEH OnPlayerReplayStarted;
	public delegate void CancelReplayEH();
	public event CancelReplayEH OnCancelReplay;
	public delegate void OpponentReplayFinished(string name);
	public event OpponentReplayFinished OnOpponentReplayFinished;
	void Awake () {
		instance = this;
		isPlayerReplaying = false;
		// On any platform other than the Windows editor or player, the inspector switches are
		// forced to show opponent replays with no recording or test replay.
		if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.WindowsPlayer)
		{
			showOpponentReplay = true;
			isOpponentRecording = false;
			TestingReplay = false;
		}
		MAX_RECORDS = 3;
		_opponents_FileName = new string[MAX_RECORDS];
		_opponents_UniqId = new string[MAX_RECORDS];
		// Row is the level minus one and column is the challenge slot; each entry is a 1-based
		// opponent file number, and each row is a permutation of 1, 2 and 3. The table has 60
		// rows, so selectedLevel must lie between 1 and 60 for the lookups that use it.
		OpponentsOrder = new int[,] { 
			{3, 2, 1},{2, 1, 3},{3, 2, 1},{1, 2, 3},{3, 1, 2},{1, 2, 3},{3, 2, 1},{1, 2, 3},{2, 1, 3},
			{2, 3, 1},{2, 1, 3},{3, 1, 2},{1, 2, 3},{2, 1, 3},{3, 1, 2},{2, 3, 1},{3, 2, 1},{3, 1, 2},{3, 2, 1},
			{1, 3, 2},{1, 3, 2},{2, 3, 1},{3, 2, 1},{1, 3, 2},{3, 2, 1},{2, 3, 1},{2, 3, 1},{3, 1, 2},{2, 3, 1},
			{2, 1, 3},{1, 3, 2},{3, 2, 1},{1, 3, 2},{1, 2, 3},{2, 1, 3},{1, 3, 2},{3, 1, 2},{2, 3, 1},{2, 1, 3},
			{3, 1, 2},{3, 1, 2},{1, 3, 2},{2, 3, 1},{3, 2, 1},{2, 1, 3},{2, 3, 1},{1, 2, 3},{2, 3, 1},{3, 2, 1},
			{2, 3, 1},{3, 1, 2},{2, 1, 3},{1, 3, 2},{2, 3, 1},{2, 1, 3},{3, 1, 2},{3, 1, 2},{2, 1, 3},{1, 3, 2},
			{1, 3, 2}};
		oppOrderOfCurrentLvl = new int[3];
		if (ScrollLevel.isComingFromAreaScene)
		{
			selectedLevel = LevelOrder.levelOrders [ScrollLevel.index];
		}
		else
		{
			// All digits in the scene name are joined together: "Level12" gives 12, "L2_Part3"
			// gives 23, and a name with no digits gives 0.
			string s = Application.loadedLevelName;
			string levelNum = string.Empty;
			int lvl = 0;
			for (int i = 0; i < s.Length; ++i)
			{
				if (char.IsDigit(s[i]))
					levelNum += s[i];
			}
			if (levelNum.Length > 0)
			{
				lvl = int.Parse(levelNum);
			}
			selectedLevel = lvl;
		}
		if(!isOpponentRecording && !TestingReplay)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so slot 0 is used. For level 1, slot
			// 0 reads row {3,2,1} and gives opponent 3.
			if(PlayerPrefs.GetInt("Level_" + selectedLevel.ToString() + "ChallengeWith") < 3)
			{
				challengeWith = PlayerPrefs.GetInt("Level_" + selectedLevel.ToString() + "ChallengeWith"); //Using this to know which one of the 3 ghosts user challenged with
				opponentNum = OpponentsOrder[selectedLevel - 1,challengeWith];						// Find opponentNum
			}
			else if(opponentNum == 0)
			{	
				// Random.Range with int arguments excludes the maximum, so this yields 1 to 3.
				opponentNum = Random.Range(1,MAX_RECORDS + 1);
			}
		}
		if(TestingReplay)
		{
			opponentNum = opponentReplayFileNum;
		}
		for(int i = 1; i <= MAX_RECORDS; i ++)
		{
			string str;
			str = "Level";
			str += "_" + selectedLevel.ToString() + "_" + i.ToString();
			_opponents_FileName[i-1] = str;
		}
		// Keeps opponentNum at 1 or more, for example when the test replay number is 0.
		if(opponentNum <= 0)
			opponentNum = 1;
		prevOpponentNum = opponentNum;
	}

    void Start()
    {
		// OnDestroy removes these same handlers.
		StreamFileReader.OnCompletedFileStream += LoadFile;
        GhostTool.instance.OnSaved += GhostTool_instance_OnSaved;
		GamePlayUIManager.instance.OnRestartGame += On_Game_Restarted;
		GamePlayUIManager.instance.OnRestartGameAfterPause += On_Game_Restarted_AfterPause;
		GamePlayUIManager.instance.OnLevelCompleted += On_Level_Completed;
		GamePlayUIManager.instance.OnLoadedFirstScene += On_Loaded_FirstScene;
		GamePlayUIManager.instance.OnLoadedNextLevel += On_Loaded_NextLevel;
		GamePlayUIManager.instance.OnPlayerDead += On_Player_Dead;
		GamePlayUIManager.instance.OnRestartFromCheckPoint += On_Restart_FromCheckPoint;
		LoadingBar.OnLoadingCompleted += On_Loading_Completed;
		SaveOpponentsFinishedTimes();
		if(!isOpponentRecording)
		{
			if(showOpponentReplay)
			{
				// Each iteration only requests a stream; the id passed to StartReplaying is
				// whatever the slot holds at that moment, and LoadFile starts the replay again
				// once the file arrives.
				for(int i = 0; i < MAX_RECORDS; i ++)
				{
					prevOpponentNum = i;
					LoadReplaying(_opponents_FileName[i]);
					StartReplaying(_opponents_UniqId[i]);
				}
				// These arrays exist only when opponent replays are shown outside recording mode;
				// LoadFile also writes into them.
				opponentsFinishedTime = new float[MAX_RECORDS];
				dec_OpponentFinishedTime = new float[MAX_RECORDS];
				int j = 0;

				// Walks this level's row from the last column to the first. For row {3,2,1} the
				// walk visits opponents 1, 2 and 3, so dec_OpponentFinishedTime[0] gets opponent
				// 1's time. j still advances when no container matches, which leaves 0 in that
				// slot.
				for(int i = MAX_RECORDS; i > 0; i --)
				{
					int order = OpponentsOrder[selectedLevel - 1, i - 1];
					GhostReplayContainer container = (from p in GhostReplayHandler.recordedObjects
						where p.name   == _opponents_FileName[order-1]
						select p).FirstOrDefault();

					if(container != null)
					{
						Debug.Log("FileName : " + container.name + "   Finished Time : " + container.finishedTime);
						opponentsFinishedTime[order - 1] = container.finishedTime;
						dec_OpponentFinishedTime[j] = container.finishedTime;
					}
					j++;
				}
			}
		}
    }

	/// <summary>
	/// Runs when StreamFileReader finishes a file. A name matching one of the three opponent files
	/// fills that id slot, and any other name is taken as the player file. The matching replay is
	/// then started.
	/// </summary>
	void LoadFile(string _name)
	{
		print("_name " + _name);
		if(_name == _opponents_FileName[0])
		{
			_opponents_UniqId[0] = GhostTool.instance.loadReplay(_name);
			StartReplaying(_opponents_UniqId[0]);
		}
		else if(_name == _opponents_FileName[1])
		{
			_opponents_UniqId[1] = GhostTool.instance.loadReplay(_name);
			StartReplaying(_opponents_UniqId[1]);
		}
		else if(_name == _opponents_FileName[2])
		{
			_opponents_UniqId[2] = GhostTool.instance.loadReplay(_name);
			StartReplaying(_opponents_UniqId[2]);
		}
		else
		{
			_playerUniqId = GhostTool.instance.loadReplay(_name);
			StartReplaying(_playerUniqId);
		}
		StreamFileReader.instance.DeleteAllFiles();
		// Counts every completed stream, the player file included; from the third one on, the
		// finish times are rebuilt by the same walk as in Start.
		countOpponent++;
		if(countOpponent >= 3)
		{
			int j = 0;
			for(int i = MAX_RECORDS; i > 0; i --)
			{
				int order = OpponentsOrder[selectedLevel - 1, i - 1];
				
				GhostReplayContainer container = (from p in GhostReplayHandler.recordedObjects
				                                  where p.name   == _opponents_FileName[order-1]
				                                  select p).FirstOrDefault();
				
				if(container != null)
				{
					opponentsFinishedTime[order - 1] = container.finishedTime;
					dec_OpponentFinishedTime[j] = container.finishedTime;
				}
				j++;
			}
		}
	}

	private int countOpponent = 0;

	void Update(){
		// The flag is cleared before acting, so setting it runs ShowPlayerReplay exactly once.
		if(loadPlr){
			loadPlr = false;
			ShowPlayerReplay();
			// Loads this level's first rival file.
			LoadReplaying(_opponents_FileName[0]);
		}
	}

	public string playerUniqId{
		get {return _playerUniqId;}
	}
	public string opponentFileName1{
		get {return _opponents_FileName[0];}
	}
	public string opponentFileName2{
		get {return _opponents_FileName[1];}
	}
	public string opponentFileName3{
		get {return _opponents_FileName[2];}
	}


	public string playerFileName{
		get {return _playerFileName;}		
	}
	public string opponentUniqId1{
		get {return _opponents_UniqId[0];}		
	}
	public string opponentUniqId2{
		get {return _opponents_UniqId[1];}		
	}
	public string opponentUniqId3{
		get {return _opponents_UniqId[2];}		
	}
	
	void SaveOpponentsFinishedTimes()
	{
	}

    void GhostTool_instance_OnSaved(string name)
    {
        Debug.Log(name + " is saved");
    }

    /// <summary>
    /// The warning comes after the call, so recording is still requested with an empty target list.
    /// </summary>
    public void StartRecording(string _name) {
        GhostTool.instance.startRecording(targets, _name);
        Debug.Log(_name + " is STARTED RECORDING " + Time.time);
        if (targets.Length == 0)
            Debug.LogWarning("There is none Ghostable to record please assign it");
    }
    public void StopRecording(string _name){
        GhostTool.instance.stopRecording(_name);
    }
    /// <summary>
    /// Returns at once; the save runs 0.2 s later in SaveRecordingAfterDelay.
    /// </summary>
    public void SaveRecording(string _cacheName, bool blocking, string _saveName){
        StartCoroutine(SaveRecordingAfterDelay(_cacheName, blocking, _saveName));
    }
    /// <summary>
    /// Only starts the stream; the replay id comes back through LoadFile.
    /// </summary>
    public void LoadReplaying(string _name){
        StartCoroutine(StreamFileReader.instance.ReadInfo(_name));
    }
    
    IEnumerator SaveRecordingAfterDelay(string _cacheName, bool blocking, string _saveName){
        yield return new WaitForSeconds(0.2f);
        GhostTool.instance.saveRecordingFromCache(_cacheName, blocking, _saveName); 
    }

    public void StartReplaying(string _id){
        StartCoroutine(StartReplayingAfterDelay(_id));
    }
    public void PauseReplaying(string _id){
        GhostTool.instance.pauseReplaying(_id);
    }
    public void StopReplaying(string _id)
    {
        GhostTool.instance.stopReplaying(_id);
    }
    public void ResumeReplaying(string _id){
        StartCoroutine(ResumeReplayingAfterDelay(_id));
    }
    /// <summary>
    /// Starts the ghost, then pauses it after 0.05 s so it waits near its first frame. It resumes
    /// on its own only when the scroll index is not 0 and the level was not entered from the area
    /// scene. In every other case it waits for On_Loading_Completed or HelpScreenDeactived to
    /// resume it.
    /// </summary>
    IEnumerator StartReplayingAfterDelay(string _id){
        yield return new WaitForSeconds(0.01f);
        GhostTool.instance.startReplaying(_id);
        yield return new WaitForSeconds(0.05f);
        PauseReplaying(_id);
        if(ScrollLevel.index + 1 != 1 && !ScrollLevel.isComingFromAreaScene)
        {
            StartCoroutine(ResumeReplayingAfterDelay(_id));
        }
    }
    IEnumerator ResumeReplayingAfterDelay(string _id){
        yield return new WaitForSeconds(0.1f);
        GhostTool.instance.resumeReplaying(_id);
    }

    /// <summary>
    /// Records nothing on scroll index 0 or when entering from the area scene; those cases record
    /// through HelpScreenDeactived or On_Loading_Completed.
    /// </summary>
    public void StartPlayerRecording()
    {
		if (!ScrollLevel.isComingFromAreaScene && ScrollLevel.index + 1 != 1) {
			if(!isOpponentRecording)
			{
				StartRecording(playerFileName);
			}
			else
			{
				StartRecording(_opponents_FileName[opponentRecordingNum - 1]);
			}
		}
    }
	public void HelpScreenDeactived()
	{
		// On scroll index 0 the opponents stay paused until this point, so recording and the
		// resumed ghosts start together.
		if(!isOpponentRecording)
		{
			StartRecording(playerFileName);
			if(ScrollLevel.index + 1 == 1)
			{
				for(int i = 0; i < MAX_RECORDS; i ++)
				{
					ResumeReplaying(_opponents_UniqId[i]);
				}
			}
		}
		else
		{
			StartRecording(_opponents_FileName[opponentRecordingNum - 1]);
		}
	}
	public void On_Loading_Completed()
	{
		if(!isOpponentRecording)
		{
			if(ScrollLevel.index + 1 != 1)
			{
				for(int i = 0; i < MAX_RECORDS; i ++)
				{
					ResumeReplaying(_opponents_UniqId[i]);
				}
				StartRecording(playerFileName);
			}
		} 
		else
		{
			if(ScrollLevel.index + 1 != 1)
			{
				StartRecording(_opponents_FileName[opponentRecordingNum - 1]);
			}
		}
	}

	void On_Player_Dead()
	{

	}

	IEnumerator PauseReplayingAfterDelay()
	{
		yield return new WaitForSeconds(0.1f);
	}

	void On_Restart_FromCheckPoint()
	{
	}
	IEnumerator RestartFromCheckPoint()
	{
		yield return new WaitForSeconds(0.2f);
	}

    /// <summary>
    /// Stops and then saves under the same cache and save name, without blocking; the save itself
    /// is delayed by 0.2 s.
    /// </summary>
    public void On_Level_Completed()
    {
        if (!isOpponentRecording)
        {
            StopRecording(playerFileName);
            SaveRecording(playerFileName, false, playerFileName);
        }
        else
        {
            StopRecording(_opponents_FileName[opponentRecordingNum - 1]);
            SaveRecording(_opponents_FileName[opponentRecordingNum - 1], false, _opponents_FileName[opponentRecordingNum - 1]);
        }
        if (GhostDataHandler.IsCached(playerFileName))
        {
            var value = GhostDataHandler.SaveCache[playerFileName];
        }
    }
	public void PlayerReplayStarted()
	{
		if (OnPlayerReplayStarted != null) {
			OnPlayerReplayStarted ();
		}
	}
	public void PlrReplayFinished()
	{
		if (OnPlayerReplayFinished != null) {
			OnPlayerReplayFinished ();
		}
	}
	public void OppReplayFinished(string name)
	{
		if (OnOpponentReplayFinished != null) {
			OnOpponentReplayFinished (name);
		}
	}
	/// <summary>
	/// Stops every running ghost, re-streams the files, changes the camera and then starts playback
	/// through a coroutine. isPlayerReplaying is set before anything else, and the start event is
	/// raised before anything else.
	/// </summary>
	public void ShowPlayerReplay()
	{
		isPlayerReplaying = true;
		PlayerReplayStarted ();
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if(GhostTool.instance.isReplaying(_opponents_UniqId[i]))
			{
				StopReplaying(_opponents_UniqId[i]);
			}
		}
		if (GhostTool.instance.isReplaying (_playerUniqId)) {
			StopReplaying(_playerUniqId);
		}

		if(isOpponentRecording || showOpponentReplay)
		{
			if(!isOpponentRecording)
			{
				for(int i = 0; i < MAX_RECORDS; i ++)
				{
					LoadReplaying(_opponents_FileName[i]);
				}
			}
			else
			{
				LoadReplaying(_opponents_FileName[opponentRecordingNum - 1]);
			}
		}
		if(!isOpponentRecording)
		{
			LoadReplaying(_playerFileName);
		}
		// 512 is 1<<9 and 1024 is 1<<10; inverting their union leaves every layer visible except 9
		// and 10.
		int layerMask = 512 | 1024;
		layerMask = ~layerMask;
		Camera.main.cullingMask = layerMask;
		SmoothFollow.instance.heightDamping = 30;
		SmoothFollow.instance.rotationDamping = 30;
		
		StartCoroutine (showPlayerReplayAfterDelay ());
	}

	/// <summary>
	/// Waits 0.5 s to give the streams time to finish, then starts every id that has loaded and
	/// pauses them all. After another 0.5 s it resumes them together so they run in step. Ids that
	/// are still null are skipped.
	/// </summary>
	IEnumerator showPlayerReplayAfterDelay()
	{
		yield return new WaitForSeconds (0.5f);
		if(_playerUniqId != null)
		{
			GhostTool.instance.startReplaying (_playerUniqId);
		}
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if (_opponents_UniqId [i] != null) {
				GhostTool.instance.startReplaying (_opponents_UniqId [i]);
			}
		}
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if(_opponents_UniqId[i] != null)
			{
				PauseReplaying(_opponents_UniqId[i]);
			}
		}
		if(_playerUniqId != null)
		{
			PauseReplaying(_playerUniqId);
		}
		yield return new WaitForSeconds (0.5f);

		if(_playerUniqId != null)
		{
			GhostTool.instance.resumeReplaying (_playerUniqId);
		}
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if(_opponents_UniqId[i] != null)
			{
				GhostTool.instance.resumeReplaying(_opponents_UniqId[i]);
			}
		}
	}
	/// <summary>
	/// The cancel event is raised before the ghosts are stopped.
	/// </summary>
	public void CancelPlayerReplay()
	{
		if (OnCancelReplay != null) {
			OnCancelReplay ();
		}
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if(GhostTool.instance.isReplaying(_opponents_UniqId[i]))
			{
				StopReplaying(_opponents_UniqId[i]);
			}
		}
		if(GhostTool.instance.isReplaying(playerUniqId))
		{
			StopReplaying(playerUniqId);
		}
	}
	public void On_Game_Restarted()
	{
		if(!isOpponentRecording)
		{
			for(int i = 0; i < MAX_RECORDS; i ++)
			{
				if(GhostTool.instance.isReplaying(_opponents_UniqId[i]))
				{
					StopReplaying(_opponents_UniqId[i]);
				}
			}
			StopRecording(playerFileName);
			if(GhostTool.instance.isReplaying(playerUniqId))
			{
				StopReplaying(playerUniqId);
			}
		}
		else
		{
			// Stops all three opponent names, because any one of them may be the file being
			// recorded.
			for(int i = 0; i < MAX_RECORDS; i ++)
			{
				StopRecording(_opponents_FileName[i]);
			}
		}
	}

	public void On_Game_Restarted_AfterPause()
	{
		On_Game_Restarted ();
		// A stored slot of 3 or more means no fixed challenge, so the opponent is rolled again in
		// the range 1 to 3.
		if (PlayerPrefs.GetInt ("Level_" + selectedLevel.ToString () + "ChallengeWith") >= 3) {
			opponentNum = Random.Range (1, MAX_RECORDS + 1);
		}
		
	}
	void On_Loaded_FirstScene()
	{	
		if(!isOpponentRecording)
		{
			StopRecording(playerFileName);
			
			for(int i = 0; i < MAX_RECORDS; i ++)
			{
				if(GhostTool.instance.isReplaying(_opponents_UniqId[i]))
				{
					StopReplaying(_opponents_UniqId[i]);
				}
			}
			if(GhostTool.instance.isReplaying(playerUniqId))
			{
				StopReplaying(playerUniqId);
			}
		}
		else
		{
			for(int i = 0; i < MAX_RECORDS; i ++)
			{
				StopRecording(_opponents_FileName[i]);
			}
		}
	}
	/// <summary>
	/// Stops replays only; any recording in progress keeps running.
	/// </summary>
	public void On_Loaded_NextLevel()
	{
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			if(GhostTool.instance.isReplaying(_opponents_UniqId[i]))
			{
				StopReplaying(_opponents_UniqId[i]);
			}
		}
		if(GhostTool.instance.isReplaying(playerUniqId))
		{
			StopReplaying(playerUniqId);
		}
	}
	/// <summary>
	/// Pauses opponent ghosts only; the player's ghost is not paused.
	/// </summary>
	public void PauseAllReplaying()
	{
		for(int i = 0; i < MAX_RECORDS; i ++)
		{
			PauseReplaying(_opponents_UniqId[i]);
		}
	}
    void OnDestroy()
    {
		StreamFileReader.OnCompletedFileStream -= LoadFile;
        GhostTool.instance.OnSaved -= GhostTool_instance_OnSaved;
       GamePlayUIManager.instance.OnRestartGame -= On_Game_Restarted;
		GamePlayUIManager.instance.OnLevelCompleted -= On_Level_Completed;
		GamePlayUIManager.instance.OnLoadedFirstScene -= On_Loaded_FirstScene;
		GamePlayUIManager.instance.OnLoadedNextLevel -= On_Loaded_NextLevel;
		GamePlayUIManager.instance.OnPlayerDead -= On_Player_Dead;
		GamePlayUIManager.instance.OnRestartFromCheckPoint -= On_Restart_FromCheckPoint;
		GamePlayUIManager.instance.OnRestartGameAfterPause -= On_Game_Restarted_AfterPause;
		LoadingBar.OnLoadingCompleted -= On_Loading_Completed;
    }
}
