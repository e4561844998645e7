// What a purchase does paid and unpaid, and when an interstitial or the pause
// button pauses a race.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Uses the AppStore flag AnswerPaid to choose the store's answer. The store logs each purchase as
/// a "[store]" line, and the tests check what was unlocked and which coins were taken. The
/// interstitial tests load an ad through the ads handler and launch it through JCBridge. They then
/// check whether the race shows Paused and whether time is stopped.
/// </summary>
public class PurchaseTests
{
	static string Log => GameRun.Log.ToString();

	// Taps name while the store answers paid.
	static void TapPaid(string name)
	{
		// Reset in finally, even when the tap throws, so later tests find the store answering
		// unpaid again.
		AppStore.AnswerPaid = true;
		try { GameRun.Tap(name); }
		finally { AppStore.AnswerPaid = false; }
	}

	static void ToInAppBike()
	{
		GameRun.Start();
		// 3000 coins are set so the tests can show an in-app purchase takes none; four right taps
		// reach bike 5, which is sold in-app only.
		PlayerPrefs.SetInt("totalCoins", 3000);
		Host.Wait(1.5f);
		GameRun.Tap("Upgrade", "BikeRight", "BikeRight", "BikeRight", "BikeRight");
		Assert.Contains("[BuyInApp]", GameRun.Show());
	}

	[Fact]
	public void UnpaidBikePurchase_AsksTheStoreOnce_UnlocksNothingTakesNoCoins()
	{
		ToInAppBike();
		GameRun.Tap("BuyInApp");
		// Exactly one store line, for product2, and no other purchase attempt.
		Assert.Equal(new[] { "[store] purchase product2: unpaid" }, Log.Split('\n').Where(l => l.StartsWith("[store]")));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeStatus_5"));
		Assert.Equal(3000, PlayerPrefs.GetInt("totalCoins"));
		string s = GameRun.Show();
		Assert.Contains("[BuyInApp]", s);
		Assert.DoesNotContain("[Select]", s);
		GameRun.NoErrors();
	}

	[Fact]
	public void PaidBikePurchase_UnlocksThatBikeOnly()
	{
		ToInAppBike();
		TapPaid("BuyInApp");
		Assert.Equal(1, PlayerPrefs.GetInt("BikeStatus_5"));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeStatus_4"));
		Assert.Equal(3000, PlayerPrefs.GetInt("totalCoins"));
		GameRun.Tap("Select");
		Host.Wait(1);
		Assert.StartsWith("scene level1", GameRun.Show());
		// selectedItem is zero-based, so 4 is bike 5.
		Assert.Equal(4, BikeSelection.selectedItem);
		GameRun.NoErrors();
	}

	[Fact]
	public void PaidRemoveAds_StaysRemovedOnNextStart_AndHidesTheButton()
	{
		GameRun.Start();
		Host.Wait(1.5f);
		TapPaid("RemoveAds");
		Assert.DoesNotContain("[RemoveAds]", GameRun.Show());
		Assert.Contains("[ads] banner removed", Log);
		int impressions = PromoServer.Impressions; // the promo banners stop rotating too
		Host.Wait(11);
		Assert.Equal(impressions, PromoServer.Impressions);
		GameRun.NoErrors();

		// Second start with PlayerPrefs kept: the removal holds, so no banner, no promo and no
		// interstitial.
		GameRun.Start(keepData: true);
		Host.Wait(1.5f);
		string s = GameRun.Show();
		Assert.Contains("[Play]", s);
		Assert.DoesNotContain("[RemoveAds]", s);
		Assert.DoesNotContain("[Promo", s);
		Assert.DoesNotContain("[ads] banner shown", Log);
		JCBridge.LaunchAdInterstitial();
		Assert.DoesNotContain("[ads] interstitial", Log);
		GameRun.NoErrors();
	}

	static bool Paused() => GameRun.Show().Contains("\"Paused\"");

	// Opens an interstitial (loading one first, as the ads handler does every few seconds).
	static void OpenInterstitial()
	{
		GoogleMobileAdsHandler.instance.LaodInstertialAd();
		// Only log text written after this point is checked, so an earlier launch cannot satisfy
		// the check.
		int from = Log.Length;
		JCBridge.LaunchAdInterstitial();
		Host.Wait(0.5f);
		Assert.Contains("Ad Launched....", Log.Substring(from));
	}

	[Fact]
	public void Interstitial_PausesARunningRace_NotTheLoseScreen()
	{
		GameRun.Start();
		GameRun.ToRace();
		OpenInterstitial();
		Assert.True(Paused());
		Assert.True(Time.timeScale < 0.001f);
		GameRun.Tap("Resume");

		// Holding throttle and left lean for 6 s crashes the bike; an interstitial on the lose
		// screen leaves WIN_STATUS 1 and shows no pause.
		Host.Press("Accelerate");
		Host.Press("Left");
		Host.Wait(6);
		Assert.Contains("\"You Crashed !\"", GameRun.Show());
		OpenInterstitial();
		Assert.Equal(1, GamePlayUIManager.WIN_STATUS);
		Assert.False(Paused());
		Assert.Contains("\"You Crashed !\"", GameRun.Show());
		GameRun.NoErrors();
	}

	[Fact]
	public void Interstitial_ClosedWhileTheRaceLoads_LetsItLoadAndStart()
	{
		GameRun.Start();
		Host.Wait(1.5f);
		GameRun.Tap("Play", "Level1", "Select");
		Assert.True(LoadingBar.isLoading);
		// While the level loads, the interstitial leaves timeScale at 1, so loading goes on and
		// the race starts.
		OpenInterstitial();
		Assert.Equal(1f, Time.timeScale);
		Host.Wait(4);
		GameRun.Tap("HelpScreen");
		Assert.False(Paused());
		Assert.Contains("[Accelerate]", GameRun.Show());
		GameRun.NoErrors();
	}

	// An interstitial asked for before the next one has loaded reports closed at once, so the
	// screen waiting for it goes on.
	[Fact]
	public void Interstitial_AskedForRightAfterOneClosed_StillReportsClosed()
	{
		GameRun.Start();
		GameRun.ToRace();
		// Pausing shows and closes an interstitial, so the launch right after finds none loaded.
		GameRun.Tap("Pause");
		Assert.Contains("[ads] interstitial shown", Log); // and closed
		int from = Log.Length;
		JCBridge.LaunchAdInterstitial();
		Assert.Contains("Not >>>>Loading", Log.Substring(from));
		GameRun.NoErrors();
	}
}
