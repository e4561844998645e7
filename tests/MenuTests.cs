// The menu, level select, bike shop, ads and cross-promotion, played through the
// host's scenes as a player does.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a fresh game through GameRun.Start, either directly or through ToMenu, which
/// also waits 1.5 s for the menu buttons to slide in. It drives the game with Host presses,
/// releases, swipes and waits and GameRun taps. It then checks the screen text from GameRun.Show,
/// the accumulated log, PlayerPrefs and static game state. Persistence tests run a second start
/// with keepData true, so values written in the first half are read back. Each run is closed with
/// GameRun.NoErrors.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// Rebuilt from the whole log on every read, so a check sees lines written by any earlier tap
	/// in the same test.
	/// </summary>
	static string Log => GameRun.Log.ToString();

	static void ToMenu(bool keepData = false)
	{
		GameRun.Start(keepData);
		// Right after Start the menu buttons have not slid in; after 1.5 s they are listed, as the
		// first test checks.
		Host.Wait(1.5f);
	}

	[Fact]
	public void Menu_ButtonsSlideInWithMusic_ThenOpen()
	{
		GameRun.Start();
		Assert.DoesNotContain("[Play]", GameRun.Show());
		Host.Wait(1.5f);
		// Button names appear in brackets, one per line, in screen order, so this also checks the
		// order Play, Upgrade, Help.
		Assert.Contains("[Play]\n[Upgrade]\n[Help]", GameRun.Show());
		Assert.Equal(512, Host.Find("Help").transform.position.x, 1);
		Assert.True(PlaySound.instance.backgroungMusic.isPlaying);
		GameRun.Tap("Help");
		Assert.StartsWith("scene HelpScene", GameRun.Show());
		GameRun.Tap("Back");
		Assert.StartsWith("scene FirstScene", GameRun.Show());
		GameRun.NoErrors();
	}

	[Fact]
	public void Menu_SoundOffAndSensitivity_KeptAcrossRestart()
	{
		ToMenu();
		// Tap takes several names and taps them in order: here the settings panel opens, then
		// sound is switched off.
		GameRun.Tap("Settings", "SoundOnOff");
		Host.Set("Sensitivity", "0.8");
		GameRun.Tap("SoundBack");
		Assert.False(PlaySound.instance.backgroungMusic.isPlaying);
		GameRun.Tap("Settings"); // a change made after the panel was closed once is kept too
		Host.Set("Sensitivity", "0.3");
		GameRun.Tap("SoundBack");
		// The slider keeps the last value set, 0.3, not the 0.8 set while the panel was first
		// open.
		Assert.Equal(0.3f, UiSlider.sliderValue, 3);
		GameRun.NoErrors();

		// Second start with PlayerPrefs kept: music stays off and the panel shows OFF and 0.3.
		ToMenu(keepData: true);
		Assert.False(PlaySound.instance.backgroungMusic.isPlaying);
		GameRun.Tap("Settings");
		string s = GameRun.Show();
		Assert.Contains("\"OFF\"", s);
		Assert.Contains("[Sensitivity] 0.3", s);
		Assert.Equal(0.3f, UiSlider.sliderValue, 3);
		GameRun.NoErrors();
	}

	// A button clicks only for a press that began on it, and shows its held texture while held.
	[Fact]
	public void Menu_ButtonClicksOnlyForItsOwnPress_AndStaysHeldWhileHeld()
	{
		ToMenu();
		// The press starts on Settings but ends on MoreApps, so neither button may click and no
		// URL may be opened.
		Host.Press("Settings");
		Host.Release("MoreApps");
		Assert.Empty(Urls());

		// A 160 by 60 button is built at (200, 500) with its own normal and held textures, wired
		// to a no-op click, and given one frame before it is pressed.
		var button = new GameObject("HoldMe");
		button.AddComponent<RectTransform>().sizeDelta = new Vector2(160, 60);
		button.transform.position = new Vector3(200, 500, 0);
		var image = button.AddComponent<RawImage>();
		image.texture = new Texture2D(4, 4);
		var held = new Texture2D(4, 4);
		button.AddComponent<AkButtonResponder>().heldTexture = held;
		Host.Wire(button, () => { });
		Host.Step();
		Host.Press("HoldMe");
		// For each of 30 frames while the press is held, the image keeps the held texture; after
		// the release it shows another one.
		for (int i = 0; i < 30; i++, Host.Step())
			Assert.Same(held, image.texture);
		Host.Release("HoldMe");
		Assert.NotSame(held, image.texture);
		GameRun.NoErrors();
	}

	[Fact]
	public void Menu_LinksRestoreAndUnpaidRemoveAds()
	{
		ToMenu();
		// Each listener hit-tests the touch itself: one tap opens only its own page.
		GameRun.Tap("MoreApps");
		// Exactly one OpenURL line after MoreApps, which shows the other link listeners did not
		// react to the same touch.
		Assert.Equal(new[] { "OpenURL: https://play.google.com/store/apps/developer?id=Racing+Games" }, Urls());
		GameRun.Tap("RateUs");
		Assert.Equal("OpenURL: https://play.google.com/store/apps/details?id=com.Racing.games.BikeRacing", Urls().Last());
		GameRun.Tap("Share");
		Assert.Contains("OpenNativeShare Invoked", Log);
		GameRun.Tap("Restore");
		Assert.Contains("Restore Request...", Log);

		// With the store answering unpaid, the purchase is logged but the button stays, the banner
		// stays and the ads-removed flag stays 0.
		GameRun.Tap("RemoveAds");
		Assert.Contains("[store] purchase product1: unpaid", Log);
		Assert.Contains("[RemoveAds]", GameRun.Show());
		Assert.DoesNotContain("[ads] banner removed", Log);
		Assert.Equal(0, PlayerPrefs.GetInt(JCBridge.IS_ADS_REMOVED));
		GameRun.NoErrors();
	}

	/// <summary>
	/// OpenURL lines of the log, in the order they were written.
	/// </summary>
	static string[] Urls() => Log.Split('\n').Where(l => l.StartsWith("OpenURL")).ToArray();

	[Fact]
	public void LevelSelect_FirstRunUnlocksLevel1Only_LockedShowsAlertAndLoadsNothing()
	{
		ToMenu();
		GameRun.Tap("Play");
		// Index 0 is level 1; on a first run only it shows an empty star sprite and every later
		// level shows the lock sprite.
		var images = ScrollLevel.instance.levelsImage;
		Assert.Equal("Stars0", images[0].sprite.name);
		Assert.All(images.Skip(1), i => Assert.Equal("Locked", i.sprite.name));

		// A locked level stays on the level select scene with an alert that AlertOK closes.
		GameRun.Tap("Level2");
		Host.Wait(1);
		string s = GameRun.Show();
		Assert.StartsWith("scene AreaScene", s);
		Assert.Contains("\"Level Locked\"", s);
		GameRun.Tap("AlertOK");
		Assert.DoesNotContain("Level Locked", GameRun.Show());

		GameRun.Tap("Level1");
		Assert.StartsWith("scene BikeSelection", GameRun.Show());
		GameRun.NoErrors();
	}

	[Fact]
	public void LevelSelect_PagesByArrowsAndSwipe()
	{
		ToMenu();
		// One arrow press moves a whole page: Level13 is shown and Level1 is not, and the Left
		// arrow is hidden again on the first page.
		GameRun.Tap("Play", "Right");
		Host.Wait(0.5f); // an arrow press is blocked until 0.1 s after its 0.4 s slide
		string s = GameRun.Show();
		Assert.Contains("[Level13]", s);
		Assert.DoesNotContain("[Level1]", s);
		GameRun.Tap("Left");
		s = GameRun.Show();
		Assert.Contains("[Level1]", s);
		Assert.DoesNotContain("[Left]", s);

		// A swipe of 700 to the left pages forward in the same way, leaving Level13 and not
		// Level12 on screen.
		Host.Swipe(-700);
		Host.Wait(1);
		s = GameRun.Show();
		Assert.Contains("[Level13]", s);
		Assert.DoesNotContain("[Level12]", s);
		GameRun.NoErrors();
	}

	// On a touch screen, a touch released on a middle page snaps the list there, so level taps work.
	[Fact]
	public void LevelSelect_TouchReleasedOnAMiddlePageLeavesLevelTapsWorking()
	{
		ToMenu();
		GameRun.Tap("Play", "Right");
		Host.Wait(0.5f);
		// Switches the level list to its touch handling before the press and release on Level14.
		ScrollLevel.instance.mobile = true;
		Host.Press("Level14");
		Host.Wait(0.2f);
		Host.Release("Level14");
		Host.Wait(1);
		GameRun.Tap("Level15");
		Assert.Contains("\"Level Locked\"", GameRun.Show());
		GameRun.NoErrors();
	}

	[Fact]
	public void LevelSelect_WonLevelShowsItsStarsAndUnlocksTheNext()
	{
		GameRun.Start();
		GameRun.ToRace();
		RaceTests.RideToFinish();
		Assert.Contains("You Won !", GameRun.Show());
		GameRun.Tap("WinLevels");
		Host.Wait(1);

		var images = ScrollLevel.instance.levelsImage;
		// The stars for level 1 are stored under "level1" as 1 to 3 and shown on its image; level
		// 2 is unlocked with no stars and level 3 is still locked.
		int stars = PlayerPrefs.GetInt("level1");
		Assert.InRange(stars, 1, 3);
		Assert.Equal("Stars" + stars, images[0].sprite.name);
		Assert.Equal("Stars0", images[1].sprite.name);
		Assert.Equal("Locked", images[2].sprite.name);
		GameRun.Tap("Level2");
		Assert.StartsWith("scene BikeSelection", GameRun.Show());
		GameRun.NoErrors();
	}

	/// <summary>
	/// The coin total is set before the shop opens, so the shop reads it; Level1 leads to the bike
	/// selection scene.
	/// </summary>
	static void ToShop(int coins = 0)
	{
		ToMenu();
		PlayerPrefs.SetInt("totalCoins", coins);
		GameRun.Tap("Play", "Level1");
	}

	[Fact]
	public void BikeShop_BrowseThenSelectStartsTheLevel()
	{
		ToShop();
		Assert.Contains("\"Bike 1\"", GameRun.Show());
		Assert.Contains("[Select]", GameRun.Show());
		// Bike 2 is bought with coins; bike 5, the last one, is in-app only and has no right
		// arrow.
		GameRun.Tap("BikeRight");
		string s = GameRun.Show();
		Assert.Contains("\"Bike 2\"", s);
		Assert.Contains("[BuyWithCoins]", s);
		Assert.DoesNotContain("[Select]", s);
		GameRun.Tap("BikeRight", "BikeRight", "BikeRight");
		s = GameRun.Show();
		Assert.Contains("\"Bike 5\"", s);
		Assert.Contains("[BuyInApp]", s);
		Assert.DoesNotContain("[BikeRight]", s);
		GameRun.Tap("BikeLeft", "BikeLeft", "BikeLeft", "BikeLeft");
		Assert.Contains("\"Bike 1\"", GameRun.Show());

		GameRun.Tap("Select");
		Host.Wait(1);
		Assert.StartsWith("scene level1", GameRun.Show());
		GameRun.NoErrors();
	}

	[Fact]
	public void BikeShop_BuyWithCoins_NotEnoughBuysNothing_EnoughUnlocksAndPays()
	{
		ToShop(coins: 2500);
		// With 2500 coins, bike 3 shows the alert, the coins stay at 2500 and its status stays 0.
		GameRun.Tap("BikeRight", "BikeRight", "BuyWithCoins"); // bike 3 costs 5000
		string s = GameRun.Show();
		Assert.Contains("\"Not Enough Coins !\"", s);
		Assert.Contains("\"2500\"", s);
		Assert.Equal(0, PlayerPrefs.GetInt("BikeStatus_3"));
		GameRun.Tap("AlertOK");
		Assert.Contains("[BuyWithCoins]", GameRun.Show());

		// 2500 minus bike 2's 2000 leaves 500, which is shown and stored, and BikeStatus_2 becomes
		// 1.
		GameRun.Tap("BikeLeft", "BuyWithCoins"); // bike 2 costs 2000
		s = GameRun.Show();
		Assert.Contains("\"Unlocked\"", s);
		Assert.Contains("\"500\"", s);
		Assert.Equal(500, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal(1, PlayerPrefs.GetInt("BikeStatus_2"));
		GameRun.Tap("AlertOK");
		s = GameRun.Show();
		Assert.Contains("[Select]", s);
		Assert.DoesNotContain("[BuyWithCoins]", s);
		GameRun.NoErrors();
	}

	[Fact]
	public void BikeShop_TiltChoiceKept_BackToMenu()
	{
		ToMenu();
		// The tilt choice is stored and shown again after a restart with kept data.
		GameRun.Tap("Upgrade", "TouchTilt");
		Assert.Contains("\"Tilt Control\"", GameRun.Show());
		GameRun.Tap("Back");
		Host.Wait(1);
		Assert.StartsWith("scene FirstScene", GameRun.Show());
		GameRun.NoErrors();

		ToMenu(keepData: true);
		GameRun.Tap("Upgrade");
		Assert.Contains("\"Tilt Control\"", GameRun.Show());
		GameRun.NoErrors();
	}

	/// <summary>
	/// First promo button line on screen, or null when no promo banner is shown.
	/// </summary>
	static string PromoShown() => GameRun.Show().Split('\n').FirstOrDefault(l => l.StartsWith("[Promo"));

	[Fact]
	public void Ads_BannerAdAndPromoBannerShowRotateAndOpenTheStore()
	{
		GameRun.Start();
		// The banner ad is logged at start, before the menu has finished sliding in.
		Assert.Contains("[ads] banner shown", Log);
		Host.Wait(1.5f);
		string first = PromoShown();
		Assert.NotNull(first);
		int impressions = PromoServer.Impressions;
		Assert.True(impressions > 0);

		Host.Wait(6);
		string next = PromoShown();
		Assert.NotNull(next);
		Assert.NotEqual(first, next);
		Assert.True(PromoServer.Impressions > impressions);

		// Trimming the brackets gives the button name, so the test taps the promo on screen;
		// exactly one click is counted.
		GameRun.Tap(next.Trim('[', ']'));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.promo.", Log);
		Assert.Equal(1, PromoServer.Clicks);
		GameRun.NoErrors();
	}

	[Fact]
	public void Ads_PromoBannerStaysHiddenWhenServerDoesNotAnswer()
	{
		GameRun.Start(); // points the game at the promo server; the first request goes out after 0.3 s
		// The server stops before its first request, so no banner is placed and no impression is
		// counted in any scene.
		PromoServer.Stop();
		try
		{
			Host.Wait(3);
			Assert.Null(PromoShown());
			GameRun.ToRace(); // every scene on the way has a promo slot
			GameRun.Tap("Pause");
			Assert.Contains("\"Paused\"", GameRun.Show());
			Assert.Null(PromoShown());
			Assert.Equal(0, PromoServer.Impressions);
			GameRun.NoErrors();
		}
		finally
		{
			// Points the game back at the server even when a check fails, so later tests get
			// banners.
			PromoServer.PointGameAt();
		}
	}

	// The race screens' promo banner rotates too, once its first banner is placed.
	[Fact]
	public void Ads_PromoBannerOnThePauseScreenRotates()
	{
		GameRun.Start();
		GameRun.ToRace();
		GameRun.Tap("Pause");
		// The pause screen shows a promo as soon as it opens; six seconds later it shows a
		// different one, with more impressions.
		string first = PromoShown();
		Assert.NotNull(first);
		int impressions = PromoServer.Impressions;
		Host.Wait(6);
		string next = PromoShown();
		Assert.NotNull(next);
		Assert.NotEqual(first, next);
		Assert.True(PromoServer.Impressions > impressions);
		GameRun.NoErrors();
	}
}
