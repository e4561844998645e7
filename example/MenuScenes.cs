// The designer's part of the menu scenes (FirstScene, AreaScene, BikeSelection, HelpScene): which scripts
// stand on which objects, their field values, and which handler each button wires to.
// UI positions are screen pixels on 1024x768, origin bottom-left. Art is blank, made with names.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScenes
{
	// Bike models in the shop: index 0 free, 1-3 bought with coins, 4 bought in-app.
	// The level scenes' GameManager.Bike and ReplayComponents.playerCarMaterials line up with these.
	public const int BikeCount = 5;

	static GameObject promoCanvas, mainParent;
	static Transform levelNumber;

	public static void FirstScene()
	{
		MainCamera();
		var sound = Ui.Obj("Music");
		var ps = sound.AddComponent<PlaySound>();
		ps.bgMusic = Ui.Clip("bgMusic");
		ps.swipeSound = Ui.Clip("swipe");
		ps.newRecord = Ui.Clip("newRecord");
		ps.starSound_1 = Ui.Clip("star1");
		ps.starSound_2 = Ui.Clip("star2");
		ps.starSound_3 = Ui.Clip("star3");
		ps.winSound = Ui.Clip("win");
		ps.stunt_Flip_sound = Ui.Clip("stuntFlip");
		ps.alertSound = Ui.Clip("alert");
		ps.buttonSound = Ui.Clip("button");
		ps.scoreSound = Ui.Clip("score");
		sound.AddComponent<AudioListener>();

		var ads = Ui.Obj("AdsManager");
		ads.AddComponent<GoogleMobileAdsHandler>().bannerPos = GoogleMobileAdsHandler.BannerPos.LowerCenter;
		ads.AddComponent<DonotDestroy>();
		Ui.Obj("PauseGameOnAds").AddComponent<PauseGameOnAds>();
		Ui.Obj("PurchaseManager").AddComponent<PurchaseManager>();
		Ui.Obj("ExtraFeatures").AddComponent<ExtraFeatures>(); // all three switches off, as shipped
		Ui.Obj("Initializer").AddComponent<Initializer>().mainParent = MainParentPrefab();

		var canvas = Canvas();
		var handler = Handler(canvas);
		Ui.Label("SceneName", canvas, 90, 740).gameObject.AddComponent<temp>();

		// The three main buttons; Effects slides them in from the sides.
		var play = Ui.ImageButton("Play", canvas, 512, 430, handler.LoadAreaScene);
		var upgrade = Ui.ImageButton("Upgrade", canvas, 512, 350, handler.loadUpgradeScene);
		var help = Ui.ImageButton("Help", canvas, 512, 270, handler.LoadHelpScene);

		// The sound group (hidden by SoundSetting in Awake). The slider is made before the Settings
		// object so its UiSlider wakes (and loads the saved sensitivity) before the group is hidden.
		SoundSetting settings = null;
		var group = Ui.Rect("SoundsGroup", canvas, 512, 384, 600, 400);
		var toggle = Ui.ImageButton("SoundOnOff", group, 512, 470, () => settings.setSound());
		var onText = Ui.Label("SoundText", toggle, 512, 470, "ON");
		Ui.Label("SensitivityLabel", group, 512, 400, "Sensitivity");
		Ui.Slider("Sensitivity", group, 512, 360, 0.5f).gameObject.AddComponent<UiSlider>();
		Ui.ImageButton("SoundBack", group, 512, 270, () => settings.backToPlay());

		var settingsGo = Ui.ImageButton("Settings", canvas, 950, 710, () => settings.settingSound(), 80, 80);
		settings = settingsGo.AddComponent<SoundSetting>();
		settings.play = play.GetComponent<Image>();
		settings.upgrade = upgrade.GetComponent<Image>();
		settings.help = help.GetComponent<Image>();
		settings.soundsGroup = group.transform;
		settings.onText = onText;

		var effects = Ui.Obj("Effects").AddComponent<Effects>();
		effects.play = play.GetComponent<Image>();
		effects.help = help.GetComponent<Image>();
		effects.upgrade = upgrade.GetComponent<Image>();

		// Bottom row. More Apps, Rate Us and Share are AkButtonListeners: they hit-test the touch
		// themselves, so their wiring only makes them touchable.
		var more = Listener<MoreApps_Invoke>("MoreApps", canvas, 110);
		more.moreApps_url = "https://play.google.com/store/apps/developer?id=Racing+Games";
		var rate = Listener<RateUs_Invoke>("RateUs", canvas, 290);
		rate.rateus_url = "https://play.google.com/store/apps/details?id=com.Racing.games.BikeRacing";
		var share = Listener<Share_Invoke>("Share", canvas, 470);
		share.rateus_url = rate.rateus_url;
		share.GameName = "Bike Racing";
		Ui.ImageButton("RemoveAds", canvas, 650, 60, handler.onRemoveAds).AddComponent<DeactiveRemoveAdsButton>();
		RestoreInApp restore = null;
		restore = Ui.ImageButton("Restore", canvas, 830, 60, () => restore.onRestorePurchses()).AddComponent<RestoreInApp>();

		PromoSlot(canvas, 512, 160);
		handler.loadingImage = Loading(canvas);
	}

	public static void AreaScene()
	{
		MainCamera();
		var canvas = Canvas();
		var handler = Handler(canvas);
		Ui.ImageButton("Back", canvas, 70, 720, handler.LoadFirstScene, 100, 60);

		// Five pages of twelve levels, one page per screen width; ScrollLevel moves this container.
		var levels = Ui.Rect("Levels", canvas, 512, 384, 1024, 768);
		var scroll = levels.AddComponent<ScrollLevel>();
		scroll.mobile = false; // no touch screen here: the mouse branch (drag, release snaps to a page)
		scroll.stars = true;
		scroll.textLeveNum = LevelNumberPrefab();
		scroll.levelImgTexture = new[] { Ui.Spr("Locked"), Ui.Spr("Stars0"), Ui.Spr("Stars1"), Ui.Spr("Stars2"), Ui.Spr("Stars3") };
		scroll.levelsImage = new Image[60];
		for (int i = 0; i < 60; i++)
		{
			int n = i + 1, page = i / 12, col = i % 12 % 4, row = i % 12 / 4;
			var b = Ui.ImageButton("Level" + n, levels, 212 + page * 1024 + col * 200, 534 - row * 150, () => scroll.setLevel(n), 120, 100);
			scroll.levelsImage[i] = b.GetComponent<Image>();
		}
		scroll.leftButton = Ui.ImageButton("Left", canvas, 50, 384, scroll.leftButtonPressed, 70, 100, 1).GetComponent<Image>();
		scroll.rightButton = Ui.ImageButton("Right", canvas, 974, 384, scroll.rightButtonPressed, 70, 100, 1).GetComponent<Image>();

		var alert = Ui.Picture("LockedAlert", canvas, 512, 384, 500, 300);
		Ui.Label("LockedTitle", alert.gameObject, 512, 440, "Level Locked");
		Ui.Label("LockedText", alert.gameObject, 512, 390, "Win the levels before it first");
		Ui.ImageButton("AlertOK", alert.gameObject, 512, 310, scroll.canceLevelLockedAlert, 120, 60);
		scroll.alertLevelLocked = alert;

		PromoSlot(canvas, 512, 55, 300, 80);
		handler.loadingImage = scroll.loadingImage = Loading(canvas);
	}

	public static void BikeSelection()
	{
		MainCamera();
		var canvas = Canvas();
		Handler(canvas);
		Ui.Obj("PurchaseManager").AddComponent<PurchaseManager>();
		var shop = Ui.Obj("BikeSelection");
		var bs = shop.AddComponent<global::BikeSelection>();

		Ui.ImageButton("Back", canvas, 70, 720, bs.onBack, 100, 60);
		Ui.Label("CoinsLabel", canvas, 800, 720, "Coins");
		bs.txt_totalCoins = Ui.Label("TotalCoins", canvas, 920, 720, "0");

		// The bike models stand in the world in front of the camera; a slide of 60 units takes one out of view.
		var bikes = Ui.Obj("Bikes", null, 0, 0.8f);
		bs.bikeModels = new Transform[BikeCount];
		for (int i = 0; i < BikeCount; i++)
		{
			var model = Ui.Obj("BikeModel" + (i + 1), bikes, 0, 0.8f);
			model.AddComponent<MeshRenderer>().material = Ui.Mat("Bike" + (i + 1));
			model.AddComponent<Text>().text = "Bike " + (i + 1); // its name plate
			bs.bikeModels[i] = model.transform;
		}
		bs.leftButton = Ui.Button("BikeLeft", canvas, 150, 440, bs.leftButtonClicked).GetComponent<RawImage>();
		bs.rightButton = Ui.Button("BikeRight", canvas, 874, 440, bs.rightButtonClicked).GetComponent<RawImage>();

		// Only one of Select / BuyWithCoins / BuyInApp shows at a time, all in the same place.
		bs.selectBike = Ui.Button("Select", canvas, 512, 250, bs.onSelectedBike).transform;
		var coins = Ui.Button("BuyWithCoins", canvas, 512, 250, bs.onSelectedBike);
		Ui.Label("BuyWithCoinsText", coins, 512, 250, "Buy");
		bs.buyBikeWithCoins = coins.transform;
		bs.buyBike = Ui.Button("BuyInApp", canvas, 512, 250, bs.onSelectedBike).transform;
		var tilt = Ui.Button("TouchTilt", canvas, 870, 620, () => bs.ButtonClickTouchTilt(true));
		Ui.Label("TouchTiltText", tilt, 870, 620, "Touch Control");
		bs.touchTiltButton = tilt.transform;
		var video = Ui.Rect("WatchVideo", canvas, 150, 250, 160, 60);
		video.SetActive(false); // nothing in the shop offers a video yet
		bs.watchVideoButton = video;

		// The coin alert: its first child holds the title and the message (children 0 and 1).
		var alert = Ui.Picture("CoinAlert", canvas, 512, 384, 500, 300);
		var box = Ui.Rect("AlertBox", alert.gameObject, 512, 384, 500, 300);
		Ui.Label("AlertTitle", box, 512, 440, "");
		Ui.Label("AlertMessage", box, 512, 390, "");
		Ui.Button("AlertOK", box, 512, 320, () => bs.DisableCoinAlert(false));
		bs.notEnoughCoinsAlert = alert.transform;

		PromoSlot(canvas, 512, 100, 300, 80);
		bs.NextLevelLoading = Loading(canvas, "NextLevelLoading").transform;
		bs.loading = Loading(canvas);
		bs.loading.gameObject.SetActive(false);
	}

	public static void HelpScene()
	{
		MainCamera();
		var canvas = Canvas();
		Handler(canvas);
		Ui.Label("HelpTitle", canvas, 512, 650, "How to play");
		Ui.Label("HelpRide", canvas, 512, 560, "Right pedal speeds up, left pedal brakes");
		Ui.Label("HelpLean", canvas, 512, 500, "Lean with the arrows or by tilting");
		Ui.Label("HelpFlip", canvas, 512, 440, "Flip in the air for bonus, reach the finish first");
		ChangeScene change = null;
		change = Ui.Button("Back", canvas, 70, 720, () => change.nextScene()).AddComponent<ChangeScene>();
	}

	// Where the promo banners show in this scene; every scene that reaches AppPromoCanvas has one
	// (the level scenes use it too).
	public static void PromoSlot(GameObject canvas, float x, float y, float w = 300, float h = 100)
	{
		var slot = Ui.Rect("PromoSlot", canvas, x, y, w, h).AddComponent<AppPromoTransform>();
		slot.appPromoCanvasGameObject = PromoCanvasPrefab();
		slot.isAndroid = true;
		slot.AppID = "com.Racing.games.BikeRacing";
		slot.changeAdAfterSeconds = 5;
		slot.delayBetweenAdSeconds = 0;
	}

	// The cross-promotion canvas: three frames, each an AppPromoButton with its portrait and
	// landscape images and buttons; the spots where the race screens show a banner.
	static AppPromoCanvas PromoCanvasPrefab()
	{
		if (promoCanvas == null)
			promoCanvas = Host.Asset(() =>
			{
				var root = Ui.Canvas("AppPromoCanvas");
				var c = root.AddComponent<AppPromoCanvas>();
				c.gameLostTransform = Ui.Rect("PromoLostSpot", root, 512, 150, 300, 100).transform;
				c.gameWonTransform = Ui.Rect("PromoWonSpot", root, 512, 150, 300, 100).transform;
				c.gamePauseTransform = Ui.Rect("PromoPauseSpot", root, 512, 150, 300, 100).transform;
				c.gameCrashTransform = Ui.Rect("PromoCrashSpot", root, 512, 150, 300, 100).transform;
				c.appPromoFrames = new AppPromoFrame[3];
				for (int i = 0; i < 3; i++)
				{
					var frame = Ui.Rect("PromoFrame" + i, root, 512, 160, 300, 100);
					c.appPromoFrames[i] = frame.AddComponent<AppPromoFrame>();
					var go = Ui.Rect("AppPromoButton" + i, frame, 512, 160, 300, 100);
					go.AddComponent<Animator>();
					var b = go.AddComponent<AppPromoButton>();
					b.adNumber = i;
					b.RimagePortraitBackground = Ui.Picture("PromoPortraitBackground" + i, go, 512, 160, 240, 120);
					b.RimageLandScapeBackground = Ui.Picture("PromoLandscapeBackground" + i, go, 512, 160, 330, 90);
					b.RimagePortrait = Ui.Picture("PromoPortraitImage" + i, go, 512, 160, 200, 100);
					b.RimagePortrait.texture = null; // no banner until one is fetched
					b.RimagePortrait.gameObject.AddComponent<OldMoatGames.AnimatedGifPlayer>();
					b.RimagePortrait.gameObject.AddComponent<PortraitRawImage>();
					b.RimageLandScape = Ui.Picture("PromoLandscapeImage" + i, go, 512, 160, 300, 66);
					b.RimageLandScape.texture = null; // no banner until one is fetched
					b.RimageLandScape.gameObject.AddComponent<OldMoatGames.AnimatedGifPlayer>();
					b.RimageLandScape.gameObject.AddComponent<LandscapeRawImage>();
					b.portraitButton = Ui.Rect("PromoPortrait" + i, go, 512, 160, 200, 100);
					Host.Wire(b.portraitButton, b.OpenURL);
					b.LandScapeButton = Ui.Rect("PromoLandscape" + i, go, 512, 160, 300, 66);
					Host.Wire(b.LandScapeButton, b.OpenURL);
				}
				return root;
			});
		return promoCanvas.GetComponent<AppPromoCanvas>();
	}

	static GameObject MainParentPrefab()
	{
		if (mainParent == null)
			mainParent = Host.Asset(() =>
			{
				var root = Ui.Obj("MainParent");
				root.AddComponent<MainParent>().myParent = Ui.Obj("Content", root).transform;
				return root;
			});
		return mainParent;
	}

	// The number label ScrollLevel puts on each unlocked level.
	static Transform LevelNumberPrefab()
	{
		if (levelNumber == null)
			levelNumber = Host.Asset(() => Ui.Label("LevelNumber", null, 0, 0).gameObject).transform;
		return levelNumber;
	}

	static void MainCamera()
	{
		var cam = Ui.Obj("Main Camera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	// The UI root; AkcanvasScaler scales from the 1024x768 reference (here 1:1).
	static GameObject Canvas()
	{
		var canvas = Ui.Canvas("Canvas");
		canvas.AddComponent<AkcanvasScaler>().referenceResolution = new Vector2(1024, 768);
		return canvas;
	}

	static ButtonHandler Handler(GameObject canvas)
	{
		var go = Ui.Obj("ButtonHandler");
		go.AddComponent<AudioSource>();
		var handler = go.AddComponent<ButtonHandler>();
		handler.buttonSound = Ui.Clip("button");
		return handler;
	}

	// A full-screen loading picture with its text (the scripts switch it on and off).
	static RawImage Loading(GameObject canvas, string name = "Loading")
	{
		var img = Ui.Picture(name, canvas, 512, 384, 1024, 768);
		Ui.Label(name + "Text", img.gameObject, 512, 384, "Loading...");
		return img;
	}

	// A button whose script is an AkButtonListener (it hit-tests the touch itself).
	static T Listener<T>(string name, GameObject canvas, float x) where T : AkButtonListener
	{
		var go = Ui.Rect(name, canvas, x, 60, 160, 60);
		go.AddComponent<RawImage>().texture = Ui.Tex(name);
		Host.Wire(go, () => { });
		return go.AddComponent<T>();
	}
}
