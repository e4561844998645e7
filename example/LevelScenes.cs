// The designer's part of the race scenes level1..level60 and the prefabs they use: which scripts
// stand on which objects, their field values, and which handler each button wires to.
// The track is straight along +x: start at x 0, finish at x 200 (the rivals' recordings assume it),
// the bike's body rides at y 0, the ground's top is at y -1, with a gap to flip over at x 100..130.
// UI positions are screen pixels on 1024x768, origin bottom-left. Art is blank, made with names.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class LevelScenes
{
	public const int Levels = 60;
	public const float TrackLength = 200;
	const int Coins = 6;

	static GameObject[] bikes;
	static GameObject flipText, opponentIcon, replayRider, smoke, blast, splash;
	static Material[] playerMaterials;
	static Texture2D[] playerSkins;

	public static void Build(int level)
	{
		// ---- world: camera, bike spawn, followers ----
		var cam = Ui.Obj("Main Camera", null, -10, 5);
		cam.tag = "MainCamera";
		var camera = cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		var winParticles = Ui.Obj("WinParticles", cam); // GamePlayUIManager takes the camera's child 0
		winParticles.AddComponent<ParticleSystem>();
		winParticles.SetActive(false);
		var follow = cam.AddComponent<SmoothFollow>();
		var colorCorrection = cam.AddComponent<ColorCorrectionEffect>();
		colorCorrection.textureRamp = Ui.Tex("ColorRamp");
		colorCorrection.shader = Shader.Find("Hidden/Color Correction Effect");

		var bikePos = Ui.Obj("BikePos").AddComponent<BikePos>();
		follow.target = bikePos.transform;

		var oldBike = Ui.Obj("Bike"); // the scene's first bike: the chosen prefab spawns here, this goes
		var gm = Ui.Obj("GameManager").AddComponent<GameManager>();
		gm.oldBike = oldBike;
		gm.Bike = BikePrefabs();

		// The recorder's target: FollowPosition copies the live bike body's pose (BikeController feeds it).
		var follower = Ui.Obj("PlayerFollower");
		follower.AddComponent<FollowPosition>();
		var ghostable = follower.AddComponent<Ghostable>();
		ghostable.bones = new Ghostable[0];
		Ui.Obj("CameraTarget").AddComponent<CameraTarget>();

		// ---- services of the race ----
		var sound = Ui.Obj("SoundManager").AddComponent<SoundManger>();
		sound.engineSound = Source(sound.gameObject, "EngineSound", true);
		sound.crackSound = Source(sound.gameObject, "CrackSound");
		sound.crowdSound = Source(sound.gameObject, "CrowdSound");
		sound.hitSound = Source(sound.gameObject, "HitSound");
		sound.coinSound = Source(sound.gameObject, "CoinSound");
		sound.starsSound = Source(sound.gameObject, "StarsSound");
		sound.checkPointSound = Source(sound.gameObject, "CheckPointSound");
		sound.tireLandSound = Source(sound.gameObject, "TireLandSound");

		var rec = Ui.Obj("RecordingManager").AddComponent<RecordingManager>();
		rec.targets = new[] { ghostable };
		rec.showOpponentReplay = true;
		GhostToolObject();
		Ui.Obj("StreamFileReader").AddComponent<StreamFileReader>();
		ReplayComponentsObject();

		Ui.Obj("PauseGameOnAds").AddComponent<PauseGameOnAds>();
		var handlerGo = Ui.Obj("ButtonHandler");
		handlerGo.AddComponent<AudioSource>();
		var handler = handlerGo.AddComponent<ButtonHandler>();
		handler.buttonSound = Ui.Clip("button");
		Ui.Obj("FlipText").AddComponent<FlipText>().flipTextPrefab = FlipTextPrefab().transform;

		// ---- the track ----
		Track(camera);

		// ---- the UI ----
		var canvas = Ui.Canvas("GameCanvas");
		canvas.AddComponent<AkcanvasScaler>().referenceResolution = new Vector2(1024, 768);
		var ui = Ui.Rect("GamePlayUIManager", canvas, 512, 384).AddComponent<GamePlayUIManager>();
		ProgressBars(canvas); // outside the in-race interface, which is hidden before it wakes
		ui.MIN_SCORE_PER_LEVEL = Fill(Levels, 100);
		ui.COINS_PER_LEVEL = Fill(Levels, Coins);
		ui.BEATTIME_PER_LEVEL = new float[Levels];
		for (int i = 0; i < Levels; i++) ui.BEATTIME_PER_LEVEL[i] = 30;
		ui.rewardCoins = new[] { 100, 200, 300 }; // rank 3, 2, 1
		ui.helpScreenTextures = new[] { Ui.Tex("HelpButtons"), Ui.Tex("HelpTilt") };

		// In-race interface: labels, pause, progress bars, the pedals and the lean buttons.
		var hud = Ui.Rect("GamePlayInterface", canvas, 512, 384);
		ui.gameplayInterface = hud.transform;
		ui.scoreText = Ui.Label("ScoreText", hud, 170, 740, "Stunt Score :0");
		ui.levelText = Ui.Label("LevelText", hud, 512, 740, "Level " + level);
		ui.coinText = Ui.Label("CoinText", hud, 820, 740, "0/" + Coins);
		Ui.Button("Pause", hud, 960, 740, () => handler.PauseTheGame());
		ui.gear = Ui.Rect("Gear", hud, 512, 60, 60, 60).GetComponent<RectTransform>();
		var pedals = Ui.Rect("PedalButtons", hud, 512, 90, 1024, 120);
		ui.accelButtonsForTilt = pedals.transform;
		Ui.Button("Brake", pedals, 90, 90, Nothing, () => ui.setBrake(true), () => ui.setBrake(false), 1);
		Ui.Button("Accelerate", pedals, 934, 90, Nothing, () => ui.setAccelerate(true), () => ui.setAccelerate(false), 1);
		var lean = Ui.Rect("LeanButtons", hud, 512, 90, 1024, 120); // hidden in tilt mode
		ui.buttons = lean.transform;
		Ui.Button("Left", lean, 290, 90, Nothing, () => ui.SetLeft(true), () => ui.SetLeft(false), 1);
		Ui.Button("Right", lean, 734, 90, Nothing, () => ui.SetRight(true), () => ui.SetRight(false), 1);
		// The rider's name label follows the bike on screen.
		var nameTag = Ui.Label("PlayerName", hud, 512, 300, "Rider");
		var tracker = nameTag.gameObject.AddComponent<TrackObject>();
		tracker.target = follower;
		tracker.mCamera = camera;
		tracker.mCameraTransform = cam.transform;
		tracker.opponentNameTxt = nameTag;
		tracker.yValue = 2;

		// Help screen (level 1): tapping it starts the race.
		ui.helpScreen = Ui.Picture("HelpScreen", canvas, 512, 384, 1024, 768);
		Host.Wire(ui.helpScreen.gameObject, () => ui.setDeactiveHelpScreen());
		Ui.Label("HelpText", ui.helpScreen.gameObject, 512, 450, "Accelerate, brake, lean; flip over the gap");
		Ui.Label("TapToStart", ui.helpScreen.gameObject, 512, 300, "Tap to start").gameObject.AddComponent<WobbleEffect>().Set(0.5f, 1.2f);

		ui.blackBg = Ui.Picture("BlackBg", canvas, 512, 384, 1024, 768).transform;
		ui.loadingBg = Ui.Picture("LoadingBg", canvas, 512, 384, 1024, 768).transform;

		// Pause menu.
		var pause = Ui.Picture("PausePanel", canvas, 512, 384, 600, 500);
		ui.pauseMenu = pause.transform;
		Ui.Label("PausedText", pause.gameObject, 512, 560, "Paused");
		ui.resumeText = Ui.Label("ResumeText", pause.gameObject, 512, 510, "Resume");
		Ui.Button("Resume", pause.gameObject, 512, 450, () => handler.ResumeTheGame());
		Ui.Button("PauseRestart", pause.gameObject, 512, 380, () => handler.RestartGameAfterPause());
		Ui.Button("PauseLevels", pause.gameObject, 512, 310, () => handler.LoadAreaScene());
		Ui.Button("PauseMenu", pause.gameObject, 512, 240, () => handler.LoadFirstScene());

		// Lose screen. The checkpoint restart reaches both handlers: the bike, and the level pieces
		// through restartFromCP_Replay, the only raiser of OnRestartFromCheckPoint.
		var lose = Ui.Picture("LosePanel", canvas, 512, 384, 600, 500);
		ui.gameLooseMenu = lose.transform;
		Ui.Label("LoseText", lose.gameObject, 512, 560, "You Crashed !");
		Ui.Button("RestartCheckpoint", lose.gameObject, 512, 450, () => { ui.restartFromCheckPoint(); ui.restartFromCP_Replay(); });
		Ui.Button("LoseRestart", lose.gameObject, 512, 380, () => handler.RestartGameNormal());
		Ui.Button("LoseLevels", lose.gameObject, 512, 310, () => handler.LoadAreaScene());
		Ui.Button("LoseMenu", lose.gameObject, 512, 240, () => handler.LoadFirstScene());

		WinPanel(canvas, ui, handler);
		ReplayPanels(canvas, ui, handler);

		// The doors that close and open around the player's replay.
		ui.leftFrame = Ui.Picture("LeftFrame", canvas, 256, 384, 512, 768).transform;
		ui.rightFrame = Ui.Picture("RightFrame", canvas, 768, 384, 512, 768).transform;

		// Loading overlay (shown when coming from the level select): LoadingBar hides its grandparent.
		var overlay = Ui.Picture("LoadingOverlay", canvas, 512, 384, 1024, 768);
		var frame = Ui.Rect("LoadingFrame", overlay.gameObject, 512, 300, 400, 20);
		var bar = Ui.Rect("LoadingFill", frame, 512, 300, 0, 20).AddComponent<LoadingBar>();
		bar.loadingText = Ui.Label("LoadingText", overlay.gameObject, 512, 400, "Loading");
		bar.durationText = Ui.Label("LoadingPercent", overlay.gameObject, 512, 250, "0%");

		handler.loadingImage = Ui.Picture("LoadingImage", canvas, 512, 384, 1024, 768);
		Ui.Label("LoadingImageText", handler.loadingImage.gameObject, 512, 384, "Loading...");
		MenuScenes.PromoSlot(canvas, 512, 600, 300, 80); // the banner spot, as in the menu scenes

		// Developer tool, off as shipped: `set Tools.active true` switches it on.
		var tools = Ui.Obj("Tools");
		tools.SetActive(false);
		tools.AddComponent<CoinsInstantiate>().coinPrefab = Host.Asset(() => Coin("Coin", 0)).transform;
	}

	static void GhostToolObject()
	{
		var ghostTool = Ui.Obj("GhostTool");
		Ui.Obj("GhostParent", ghostTool); // GhostTool needs child 0
		ghostTool.AddComponent<GhostTool>();
	}

	// The recording test bench (no race): a block to turn with the arrow keys and record, and the
	// rivals' finish-order table for every level.
	public static void ToolScene()
	{
		GhostToolObject();
		var block = Ui.Obj("Block");
		block.AddComponent<Rigidbody>();
		block.AddComponent<BoxCollider>();
		var ghostable = block.AddComponent<Ghostable>();
		ghostable.bones = new Ghostable[0];
		var test = Ui.Obj("RecordingTest").AddComponent<RecordingTest>();
		test.targets = new[] { ghostable };
		test.target = block.transform;
		Ui.Obj("OpponentsFinishedTime").AddComponent<OpponentsFinishedTime>().opponentsFinishedTime = new float[Levels * 3];
	}

	// Along the track: ground with a gap, coins, checkpoints with the fuel stand, one of each
	// level piece, the finish line.
	static GameObject Coin(string name, float x)
	{
		var coin = Ui.Obj(name, null, x, 1.2f);
		coin.tag = "Coin";
		var c = coin.AddComponent<CapsuleCollider>();
		c.isTrigger = true;
		c.radius = 0.5f;
		c.height = 1;
		coin.AddComponent<MeshRenderer>().material = Ui.Mat("Coin");
		return coin;
	}

	static void Track(Camera camera)
	{
		Box("Ground1", -20, 100, -1.5f, 1, "World", false);
		Box("Ground2", 130, 240, -1.5f, 1, "World", false);

		for (int i = 0; i < Coins; i++)
		{
			float x = i < 3 ? 15 + 15 * i : 140 + 15 * (i - 3);
			Coin("Coin" + (i + 1), x);
		}

		var fuel = Ui.Obj("FuelStand", null, 53, 0);
		Anim(fuel, "FuelStand");
		CheckPoint("CheckPoint1", 50, fuel);
		CheckPoint("CheckPoint2", 150, null);

		// Moving platform (rigidbody kind): rides between its "start" and "end" markers.
		var mp = Box("MovingPlatform", 18, 22, -0.2f, 1.2f, "platform", true);
		mp.AddComponent<Rigidbody>().isKinematic = true;
		var moving = mp.AddComponent<MovingPlatform>();
		moving.target = Ui.Obj("MovingPlatformTarget", null, 26, -0.2f).transform;
		Box("PlatformStart", 17, 17.5f, -0.2f, 0.5f, "start", true);
		Box("PlatformEnd", 27.5f, 28, -0.2f, 0.5f, "end", true);
		var sign = Ui.Obj("PlatformSign", null, 20, 2);
		sign.AddComponent<MeshRenderer>().material = Ui.Mat("Sign");
		moving.stopRenderer = new[] { sign.transform };
		moving.stopTexture = Ui.Tex("Stop");
		moving.goTexture = Ui.Tex("Go");

		// Tween platform: carries the bike toward its target and back.
		var pf = Box("PlatForm", 33, 37, -0.2f, 1.2f, "platform", true);
		pf.AddComponent<Rigidbody>().isKinematic = true;
		var platform = pf.AddComponent<PlatForm>();
		platform._targetPosObj = Box("PlatFormTarget", 44, 46, -0.2f, 1.2f, "ignore", true).transform;
		platform.duration = 3;
		platform.delay = 1;

		// Barrel that a checkpoint restart puts back.
		var barrel = Ui.Obj("Barrel", null, 60, 0);
		barrel.AddComponent<Rigidbody>();
		barrel.AddComponent<ResetMe>();

		// Key lock: touching the key moves the lock away.
		var key = Box("Key", 64.5f, 65.5f, -0.2f, 1.2f, "key", true);
		Anim(key, "Take 001");
		var keyLock = key.AddComponent<KeyLock>();
		keyLock._lock = Ui.Obj("Lock", key, 65, 2).transform;
		keyLock._targetPosObj = Ui.Obj("LockTarget", key, 65, 5).transform;
		keyLock.duration = 1;
		keyLock.delay = 0.2f;

		// Rolling wheel.
		var wheel = Box("RollingWheel", 74, 76, -0.2f, 1.2f, "wheels", true);
		wheel.AddComponent<Rigidbody>().isKinematic = true;
		var roll = wheel.AddComponent<WheelMoveRotate>();
		roll._targetPosObj = Ui.Obj("RollingWheelTarget", null, 90, 0).transform;
		roll.duration = 2;

		// Ramp that goes down when the bike passes.
		var rampZone = Box("RampTrigger", 84.5f, 85.5f, -0.2f, 1.2f, "ignore", true);
		var ramp = Ui.Obj("RampDown", null, 88, -0.5f);
		Anim(ramp, "RampDown");
		rampZone.AddComponent<RampDownAnimatorControl>().rampDown = ramp;

		var tyre = Ui.Obj("SpinningTyre", null, 95, 2);
		tyre.AddComponent<MeshRenderer>().material = Ui.Mat("Tyre");
		tyre.AddComponent<TyreRotator>().speed = 5;

		// The three container pieces (hit by the bike: collisions, not triggers).
		var c1 = Box("ContainerDown", 139, 141, -0.2f, 1.2f, "ignore", false);
		c1.AddComponent<Animator>();
		c1.AddComponent<ContainerAnimation>();
		var c2 = Box("ContainerRotate", 144, 146, -0.2f, 1.2f, "ignore", false);
		c2.AddComponent<Animator>();
		c2.AddComponent<ContainerRotateAnimationControl>();
		var c3 = Box("ContainerUpTrigger", 154, 156, -0.2f, 1.2f, "ignore", false);
		var lifted = Ui.Obj("ContainerUp", null, 157, 2);
		lifted.AddComponent<Animator>();
		c3.AddComponent<ContainerRotateUp>().ContainerToRotate = lifted;

		// Slow-motion camera zone.
		var zone = Box("SlowMotionZone", 169.5f, 170.5f, 1, 6, "ignore", true);
		var holder = zone.AddComponent<CameraHolder>();
		var slowCam = Ui.Obj("SlowMotionCamera", zone, 175, 4);
		holder.cameraObj = slowCam.AddComponent<Camera>();
		holder.timeScaleEffect = 0.5f;
		holder.duration = 1;
		holder.lookAtTarget = true;

		var finish = Box("FinishLine", 199.5f, 200.5f, 1, 6, "Finish", true);
		finish.AddComponent<FinishLine>();
	}

	static void CheckPoint(string name, float x, GameObject fuel)
	{
		var cp = Box(name, x - 0.5f, x + 0.5f, 1, 6, "CheckPoint", true);
		var m = cp.AddComponent<CheckPointManager>();
		m.respawnPoint = Ui.Obj(name + "Respawn", cp, x, 0).transform;
		m.fuelStationStand = fuel;
	}

	// A box collider spanning x0..x1, centred at height y, h high and 4 deep.
	static GameObject Box(string name, float x0, float x1, float y, float h, string tag, bool trigger)
	{
		var go = Ui.Obj(name, null, (x0 + x1) / 2, y);
		go.tag = tag;
		var box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x1 - x0, h, 4);
		box.isTrigger = trigger;
		go.AddComponent<MeshRenderer>().material = Ui.Mat(name);
		return go;
	}

	static Animation Anim(GameObject go, params string[] clips)
	{
		var anim = go.AddComponent<Animation>();
		anim.playAutomatically = false; // the scripts play their clips
		foreach (var name in clips)
		{
			var clip = new AnimationClip();
			clip.name = name;
			anim.AddClip(clip, name);
			if (anim.clip == null) anim.clip = clip;
		}
		return anim;
	}

	static AudioSource Source(GameObject parent, string name, bool loop = false)
	{
		var s = Ui.Obj(name, parent).AddComponent<AudioSource>();
		s.clip = Ui.Clip(name);
		s.loop = loop;
		s.playOnAwake = false;
		return s;
	}

	static void Nothing() { }

	static int[] Fill(int n, int v)
	{
		var a = new int[n];
		for (int i = 0; i < n; i++) a[i] = v;
		return a;
	}

	static void Set(this WobbleEffect w, float dur, float amount)
	{
		w.dur = dur;
		w.wobbleAmount = amount;
	}

	// The player's and the rivals' progress bars. The indicators start at the bar's left end and
	// share one row, so their labels read in race order left to right.
	static void ProgressBars(GameObject canvas)
	{
		var track = Ui.Rect("TrackBar", canvas, 512, 680, 600, 10).AddComponent<TrackTarget>();
		track.playerPathLength = track.GetComponent<RectTransform>();
		track.opponentPathLength = Ui.Rect("OpponentBar", canvas, 512, 680, 600, 10).GetComponent<RectTransform>();
		track.opponentTrackerImage = track.opponentPathLength.gameObject.AddComponent<RawImage>();
		var start = Ui.Rect("TrackStart", canvas, 222, 680, 20, 20);
		track.playerPathIndicator = Indicator(start, "PlayerIndicator", "You");
		track.opponentPathIndicator = new RectTransform[3];
		for (int i = 0; i < 3; i++)
			track.opponentPathIndicator[i] = Indicator(start, "RivalIndicator" + (i + 1), "R" + (i + 1));
		track.lenghts = new float[Levels];
		for (int i = 0; i < Levels; i++) track.lenghts[i] = TrackLength;
	}

	static RectTransform Indicator(GameObject parent, string name, string text)
	{
		var go = Ui.Rect(name, parent, 222, 680, 20, 20);
		go.AddComponent<RawImage>().texture = Ui.Tex(name);
		Ui.Label(name + "Label", go, 222, 650, text);
		return go.GetComponent<RectTransform>();
	}

	static void WinPanel(GameObject canvas, GamePlayUIManager ui, ButtonHandler handler)
	{
		var win = Ui.Rect("WinPanel", canvas, 512, 384);
		ui.gameWinMenu = win.transform;
		ui.gameWinImg = Ui.Picture("WinBackground", win, 512, 384, 1024, 768);
		var over = win.AddComponent<GameOver>();
		over.headingLabel = Ui.Label("WinHeading", win, 512, 720);
		over.descriptionLabel = Ui.Label("WinDescription", win, 512, 690);

		// The ranking: four rows, best first.
		over.rankImages = new RawImage[4];
		over.rankText = new Text[4];
		over.opponentIcons = new RawImage[4];
		over.txt_names = new Text[4];
		over.txt_finishedTimes = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			float y = 640 - 45 * i;
			over.rankImages[i] = Ui.Picture("RankRow" + (i + 1), win, 512, y, 600, 40);
			over.rankText[i] = Ui.Label("Rank" + (i + 1), win, 280, y, (i + 1).ToString());
			over.opponentIcons[i] = Ui.Picture("RankIcon" + (i + 1), win, 340, y, 36, 36);
			over.txt_names[i] = Ui.Label("RankName" + (i + 1), win, 470, y);
			over.txt_finishedTimes[i] = Ui.Label("RankTime" + (i + 1), win, 680, y);
		}
		over.contestentTextures = new[] { Ui.Tex("Rival1"), Ui.Tex("Rival2"), Ui.Tex("Rival3"), Ui.Tex("Player") };

		over.emptyStarsArray = new RawImage[3];
		over.filledStarsArray = new RawImage[3];
		over.emptyStarsIcons = new RawImage[3];
		for (int i = 0; i < 3; i++)
		{
			float x = 420 + 92 * i;
			over.emptyStarsArray[i] = Ui.Picture("EmptyStar" + (i + 1), win, x, 440, 60, 60);
			over.emptyStarsIcons[i] = Ui.Picture("StarRival" + (i + 1), win, x, 400, 30, 30);
			over.filledStarsArray[i] = Ui.Picture("Star" + (i + 1), win, x, 440, 60, 60);
			Ui.Label("StarText" + (i + 1), over.filledStarsArray[i].gameObject, x, 470, "*");
		}

		Ui.Label("BestTimeCaption", win, 170, 360, "Best Time");
		over.txt_playerBestTime = Ui.Label("BestTime", win, 170, 330);
		over.bestTimeBadge = Ui.Rect("BestTimeBadge", win, 170, 380, 40, 40).transform;
		Ui.Label("TotalCoinsCaption", win, 854, 360, "Coins");
		over.totalCoins = Ui.Label("TotalCoins", win, 854, 330);
		over.txt_StuntScore = Ui.Label("StuntScore", win, 512, 360);
		over.txt_CoinsCollected = Ui.Label("CoinsCollected", win, 512, 340);
		over.txt_BeatTime = Ui.Label("BeatTime", win, 512, 320);
		over.txt_BestStuntScore = Ui.Label("BestStuntScore", win, 512, 300);
		over.txt_BestCoinsCollected = Ui.Label("BestCoinsCollected", win, 512, 280);
		over.txt_BestBeatTime = Ui.Label("BestBeatTime", win, 512, 260);
		over.txt_playerTime = Ui.Label("PlayerTime", win, 170, 300);
		over.txt_opponentTime = Ui.Label("OpponentTime", win, 854, 300);
		over.newRecordScore = Badge(win, "NewScoreRecord", 200);
		over.newRecordCoins = Badge(win, "RewardCoins", 512);
		over.newRecordTime = Badge(win, "NewTimeRecord", 824);
		over.tickSound = Ui.Clip("tick");
		over.hitSound = Ui.Clip("hit");

		// The rival the player challenges next (child 0 holds the name).
		ui.challengeWith = Ui.Picture("ChallengeWith", win, 870, 560, 80, 80);
		Ui.Label("ChallengeWithName", ui.challengeWith.gameObject, 870, 510);

		var replay = Ui.Rect("ReplayButtons", win, 512, 170, 200, 60);
		over.replayButtons = replay.transform;
		Ui.Button("Replay", replay, 512, 170, () => ui.ShowPlayerReply());
		var next = Ui.Button("NextLevel", win, 830, 90, () => handler.loadNextLevel());
		Ui.Button("WinRestart", win, 620, 90, () => handler.RestartGameNormal());
		Ui.Button("WinLevels", win, 410, 90, () => handler.LoadAreaScene());
		Ui.Button("WinMenu", win, 200, 90, () => handler.LoadFirstScene());
		over.buttonsArray = new Image[0];
		ui.nextLevelButtons = new[] { next.transform, null };
		win.SetActive(false);
	}

	static Image Badge(GameObject parent, string name, float x)
	{
		var img = Ui.Rect(name, parent, x, 220, 200, 60).AddComponent<Image>();
		Ui.Label(name + "Text", img.gameObject, x, 220);
		return img;
	}

	// While the player's replay plays, and the alert when it has finished or was cancelled.
	static void ReplayPanels(GameObject canvas, GamePlayUIManager ui, ButtonHandler handler)
	{
		var playing = Ui.Rect("ReplayingPanel", canvas, 512, 384);
		ui.onReplayAlert = playing.transform;
		Ui.Label("ReplayingText", playing, 512, 720, "Replaying"); // child 0
		ui.onReplayLevelNameText = Ui.Label("ReplayLevelName", playing, 170, 720);
		Ui.Button("CancelReplay", playing, 900, 720, () => ui.CancelPlayerReply());

		var alert = Ui.Picture("ReplayAlert", canvas, 512, 384, 600, 500);
		ui.replayAlert = alert.transform;
		ui.replayAlertHeadingText = Ui.Label("ReplayAlertHeading", alert.gameObject, 512, 580);
		ui.ReplaychallengeWith = Ui.Picture("ReplayChallengeWith", alert.gameObject, 512, 490, 80, 80);
		Ui.Label("ReplayChallengeWithName", ui.ReplaychallengeWith.gameObject, 512, 440);
		var next = Ui.Button("ReplayNextLevel", alert.gameObject, 512, 370, () => handler.loadNextLevel());
		Ui.Button("ReplayRestart", alert.gameObject, 512, 300, () => handler.RestartGameNormal());
		Ui.Button("ReplayMenu", alert.gameObject, 512, 230, () => handler.LoadFirstScene());
		ui.nextLevelButtons[1] = next.transform;
	}

	// ---- prefabs ----

	// One bike prefab per bike model of the shop. The root stays where it spawns; the body (a
	// kinematic Rigidbody until the race starts, tagged Player) moves and leans, carrying the mesh,
	// the rider, the wheels, the rider's trigger ("body trigger": BodyTrigger + CoinManager, whose
	// parent's collider it ignores) and the platform sensor (tag plrPlatform, the root two levels up).
	static GameObject[] BikePrefabs()
	{
		if (bikes != null) return bikes;
		bikes = new GameObject[MenuScenes.BikeCount];
		playerMaterials = new Material[MenuScenes.BikeCount];
		playerSkins = new Texture2D[MenuScenes.BikeCount];
		for (int i = 0; i < bikes.Length; i++)
		{
			int n = i + 1;
			playerMaterials[i] = Ui.Mat("Bike" + n);
			playerSkins[i] = Ui.Tex("RiderSkin" + n);
			bikes[i] = Host.Asset(() =>
			{
				var root = Ui.Obj("Bike" + n);
				var bc = root.AddComponent<BikeController>();
				var body = Ui.Obj("body", root);
				body.tag = "Player";
				var rb = body.AddComponent<Rigidbody>();
				rb.isKinematic = true;
				rb.useGravity = false;
				body.AddComponent<BoxCollider>().size = new Vector3(2, 0.6f, 1);
				var mesh = Ui.Obj("meshBody", body);
				mesh.AddComponent<MeshRenderer>();
				bc.body = body;
				bc.meshBody = mesh;
				bc.rearWheel = Wheel(body, "rearWheel", -0.8f);
				Wheel(body, "frontWheel", 0.8f);

				var rider = Ui.Obj("Rider", body, 0, 0.8f);
				Anim(rider, "STANDING", "RIDING", "LEFT", "RIGHT");
				rider.AddComponent<AnimationHandling>().leftRightAnimation = true;
				// IK and ragdoll pins: hands on the bar, feet on the pegs, hips on the seat.
				var seat = Ui.Obj("Seat", body, 0, 0.5f).transform;
				var bar = Ui.Obj("HandleBar", body, 0.6f, 1).transform;
				var pegs = Ui.Obj("FootPegs", body, 0, -0.2f).transform;
				var ik = rider.AddComponent<AnimatorTest>();
				ik.thisAnimator = rider.AddComponent<Animator>();
				ik.hipsPos = seat;
				ik.rightHandPos = ik.leftHandPos = bar;
				ik.rightFootPos = ik.leftFootPos = pegs;
				var rag = rider.AddComponent<RagdollTest>();
				rag.hips = Ui.Obj("Hips", rider, 0, 0.5f).transform;
				rag.rightHand = Ui.Obj("RightHand", rider, 0.6f, 1).transform;
				rag.leftHand = Ui.Obj("LeftHand", rider, 0.6f, 1).transform;
				rag.rightFoot = Ui.Obj("RightFoot", rider, 0, -0.2f).transform;
				rag.leftFoot = Ui.Obj("LeftFoot", rider, 0, -0.2f).transform;
				rag.hipsPos = seat;
				rag.rightHandPos = rag.leftHandPos = bar;
				rag.rightFootPos = rag.leftFootPos = pegs;

				var trigger = Ui.Obj("body trigger", body, 0, 1.2f);
				trigger.tag = "Player";
				var box = trigger.AddComponent<BoxCollider>();
				box.size = new Vector3(0.6f, 1, 0.6f);
				box.isTrigger = true;
				var bt = trigger.AddComponent<BodyTrigger>();
				bt.bonesCrackSound = Ui.Clip("BonesCrack");
				bt.hitSound = Ui.Clip("Hit");
				bt.oohCrowdSound = Ui.Clip("OohCrowd");
				trigger.AddComponent<CoinManager>();

				var sensor = Ui.Obj("PlatformSensor", body, 0, -0.8f);
				sensor.tag = "plrPlatform";
				var s = sensor.AddComponent<BoxCollider>();
				s.size = new Vector3(1.5f, 0.2f, 1);
				s.isTrigger = true;
				return root;
			});
		}
		return bikes;
	}

	static GameObject Wheel(GameObject body, string name, float x)
	{
		var wheel = Ui.Obj(name, body, x, -0.5f);
		wheel.tag = "ignore";
		wheel.AddComponent<Rigidbody>().isKinematic = true;
		wheel.AddComponent<SphereCollider>().radius = 0.4f;
		var tyre = Ui.Obj(name + "Tyre", wheel, x, -0.5f);
		tyre.AddComponent<MeshRenderer>();
		tyre.AddComponent<TyreRotator>().speed = -10;
		return wheel;
	}

	static void ReplayComponentsObject()
	{
		BikePrefabs();
		var rc = Ui.Obj("ReplayComponents").AddComponent<ReplayComponents>();
		rc.playerCarMaterials = playerMaterials;
		rc.plrCharacterTextures = playerSkins;
		rc.opponentCarMaterials = new[] { Ui.Mat("RivalBike1"), Ui.Mat("RivalBike2"), Ui.Mat("RivalBike3") };
		rc.replayIconMaterial = new[] { Ui.Mat("RivalIcon1"), Ui.Mat("RivalIcon2"), Ui.Mat("RivalIcon3") };
		rc.oppImageTextures = new[] { Ui.Tex("Rival1"), Ui.Tex("Rival2"), Ui.Tex("Rival3") };
		rc.oppCharacterTextures = new[] { Ui.Tex("RivalSkin1"), Ui.Tex("RivalSkin2"), Ui.Tex("RivalSkin3") };
		rc.oppNames = new[] { "Max", "Leo", "Kim" };
		rc.blackMaterial = Ui.Mat("Black");
		rc.IsAnimCharacterPresent = true;

		if (opponentIcon == null)
		{
			opponentIcon = Host.Asset(() =>
			{
				var icon = Ui.Obj("OpponentIcon");
				var f = icon.AddComponent<FollowOpponentPosition>();
				var quad = Ui.Obj("IconQuad", icon);
				quad.AddComponent<MeshRenderer>();
				f.iconMaterial = quad.transform;
				return icon;
			});
			replayRider = Host.Asset(() =>
			{
				var r = Ui.Obj("ReplayRider");
				r.layer = 9; // IgnoreInReplay until its replay starts
				var f = r.AddComponent<FollowBodyInReplay>();
				f._xVel = 0;
				f._yVel = 0;
				f._zVel = 0;
				f.followRotation = true;
				var model = Ui.Obj("ReplayRiderModel", r);
				Anim(model, "STANDING", "RIDING", "LEFT", "RIGHT");
				model.AddComponent<AnimationHandlingReplay>().leftRightAnimation = true;
				var mesh = Ui.Obj("ReplayRiderMesh", model);
				mesh.AddComponent<MeshRenderer>();
				f.animationCharacter = model.transform;
				f.characterMeshes = new[] { mesh.transform };
				return r;
			});
			smoke = Host.Asset(() => { var g = Ui.Obj("Smoke"); g.AddComponent<ParticleSystem>(); return g; });
			blast = Host.Asset(() => Ui.Obj("Blast"));
			splash = Host.Asset(() => Ui.Obj("Splash"));
		}
		rc.opponentIconPrefab = opponentIcon.transform;
		rc.animationCharacter = replayRider;
		rc.particleSystemPrefab = smoke.GetComponent<ParticleSystem>();
		rc.blastEffect = blast.transform;
		rc.splashEffect = splash.transform;
	}

	// FlipText copies this and shows its child 0 text; the child sits mid-screen.
	static GameObject FlipTextPrefab()
	{
		if (flipText == null)
			flipText = Host.Asset(() =>
			{
				var root = Ui.Rect("FlipTextCanvas", null, 0, 0, 10, 10);
				var t = Ui.Label("FlipTextLabel", root, 512, 560);
				t.gameObject.SetActive(false);
				return root;
			});
		return flipText;
	}
}
