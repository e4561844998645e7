// The race, pause, restart, menus, next level, analytics and level pieces,
// through the race scenes the host builds.
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	internal static Transform Body => BikeController.instance.body.transform;

	// Level 1 from the menu, past the help screen, held on the throttle to the finish.
	internal static void WinLevel1()
	{
		GameRun.ToRace();
		RideToFinish();
	}

	internal static void RideToFinish()
	{
		Host.Press("Accelerate");
		Host.Wait(25);
		Host.Release("Accelerate");
	}

	static int Lines(string text) => GameRun.Log.ToString().Split('\n').Count(l => l.Contains(text));

	[Fact]
	public void Level1FromTheShopToTheWinScreen()
	{
		GameRun.Start();
		Host.Wait(1);
		GameRun.Tap("Play");
		Assert.True(PlayerPrefs.GetInt("level2") < 0);
		GameRun.Tap("Level1", "Select");
		Assert.Contains("\"Loading", GameRun.Show());
		Host.Wait(4);
		string help = GameRun.Show();
		Assert.DoesNotContain("\"Loading", help);
		Assert.Contains("[HelpScreen]", help);
		Assert.DoesNotContain("[Accelerate]", help);
		Assert.NotNull(Host.Find("Bike1(Clone)"));
		Assert.Null(Host.Find("Bike"));
		Assert.Equal(1, Lines("[analytics] Start Start_Level_1"));

		GameRun.Tap("HelpScreen");
		Host.Press("Accelerate");
		Host.Wait(6);
		Assert.InRange(Body.position.x, 40f, 60f);
		Assert.Contains("\"3/6\"", GameRun.Show());
		Host.Wait(19);

		string win = GameRun.Show();
		Assert.Contains("\"You Won !\"", win);
		Assert.Matches("\"1\"\n\"Max\"\n\"00 : 14.000\"\n\"2\"\n\"Leo\"\n\"00 : 18.000\"\n\"3\"\n\"You\"\n\"00 : 2\\d\\.\\d{3}\"", win);
		Assert.Matches("\"4\"\n\"Kim\"\n\"00 : 24.000\"", win);
		Assert.Single(win.Split('\n'), l => l == "\"*\""); // third place: one star
		Assert.Matches("\"Best Time\"\n\"Coins\"\n\"00 : 2\\d\\.\\d\\d\"", win);
		Assert.Contains("\"Reward Coins 100\"", win);
		Assert.Contains("[NextLevel]", win);
		Assert.Equal(6, GamePlayUIManager.coinsCollected);
		Assert.True(PlayerPrefs.GetInt("level2") >= 0);
		Assert.Equal(1, Lines("[analytics] Complete Completed_Level_1"));
		Assert.Equal(0, Lines("[analytics] Fail"));
		GameRun.NoErrors();
	}

	[Fact]
	public void PauseFreezesResumeGoesOnAndThePauseMenuLeaves()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(2);
		GameRun.Tap("Pause");
		float x = Body.position.x;
		Host.Wait(2);
		Assert.Contains("\"Paused\"", GameRun.Show());
		Assert.Equal(x, Body.position.x, 1);
		GameRun.Tap("Resume");
		Host.Wait(1);
		Assert.DoesNotContain("\"Paused\"", GameRun.Show());
		Assert.True(Body.position.x > x + 5);

		GameRun.Tap("Pause", "PauseLevels");
		Assert.StartsWith("scene AreaScene", GameRun.Show());
		GameRun.Tap("Level1", "Select");
		Host.Wait(4);
		GameRun.Tap("HelpScreen", "Pause", "PauseMenu");
		Assert.StartsWith("scene FirstScene", GameRun.Show());
		GameRun.NoErrors();
	}

	// A level restarted from the pause screen (level 2, reached by Next Level) starts at once,
	// records the run and reaches the win screen; the rivals are loaded once, not once per race.
	[Fact]
	public void NextLevelThenRestartFromPauseStillWins()
	{
		GameRun.Start();
		WinLevel1();
		GameRun.Tap("NextLevel");
		Assert.StartsWith("scene BikeSelection", GameRun.Show());
		GameRun.Tap("Select");
		Host.Wait(4);
		Assert.StartsWith("scene level2", GameRun.Show());
		Assert.Contains("\"Level 2\"", GameRun.Show());

		GameRun.Tap("Pause", "PauseRestart");
		Assert.Contains("[Accelerate]", GameRun.Show());
		Assert.Equal(0, Body.position.x, 1);
		Assert.Equal(1, GhostReplayHandler.recordedObjects.Count(c => c.name == "Level_2_1"));
		RideToFinish();
		Assert.Contains("\"You Won !\"", GameRun.Show());
		Assert.Equal(1, Lines("[analytics] Complete Completed_Level_2"));
		GameRun.NoErrors();
	}

	// Each piece reacts as the bike (or a rival's ghost) comes by, and the slow-motion zone slows
	// time while its camera is on.
	[Fact]
	public void LevelPiecesReactAlongTheTrack()
	{
		GameRun.Start();
		GameRun.ToRace();
		var fuel = Host.Find("FuelStand").GetComponent<Animation>();
		var ramp = Host.Find("RampDown").GetComponent<Animation>();
		var slowCam = Host.Find("SlowMotionCamera").GetComponent<Camera>();
		var sign = Host.Find("PlatformSign").GetComponent<Renderer>().material;
		bool fuelPlayed = false, rampPlayed = false, slowed = false, go = false;
		Host.Press("Accelerate");
		for (int i = 0; i < 60 * 25; i++)
		{
			Host.Step();
			fuelPlayed |= fuel.isPlaying;
			rampPlayed |= ramp.isPlaying;
			go |= sign.mainTexture?.name == "Go";
			slowed |= Time.timeScale == 0.5f && slowCam.enabled && Body.position.x > 169 && Body.position.x < 185;
			if (i == 60 * 7)
			{
				Assert.NotEqual(20f, Host.Find("MovingPlatform").transform.position.x, 1);
				Assert.NotEqual(35f, Host.Find("PlatForm").transform.position.x, 1);
			}
		}
		Assert.True(fuelPlayed);
		Assert.True(rampPlayed);
		Assert.True(slowed);
		Assert.True(go);
		Assert.False(slowCam.enabled);
		Assert.Equal(5f, Host.Find("Lock").transform.position.y, 1);
		Assert.Equal(90f, Host.Find("RollingWheel").transform.position.x, 1);
		Assert.True(Host.Find("ContainerDown").GetComponent<Animator>().GetBool("IsDown"));
		Assert.True(Host.Find("ContainerRotate").GetComponent<Animator>().GetBool("IsRotate"));
		Assert.True(Host.Find("ContainerUp").GetComponent<Animator>().GetBool("IsUp"));
		Assert.Contains("\"You Won !\"", GameRun.Show());
		GameRun.NoErrors();
	}

	// A crash past the key lock and the rolling wheel, then the checkpoint restart: the bike is at
	// the first checkpoint and every piece is back where the level began.
	[Fact]
	public void CheckpointRestartPutsThePiecesBack()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(9.5f);
		Host.Release("Accelerate");
		Host.Find("Barrel").transform.position = new Vector3(62, 3, 0);
		Assert.True(Host.Find("Lock").transform.position.y > 2.5f);
		Assert.Equal("ignore", Host.Find("RollingWheel").tag);
		BikeTests.LeanUntilCrashed();
		Host.Wait(2);
		Assert.Contains("\"You Crashed !\"", GameRun.Show());

		GameRun.Tap("RestartCheckpoint");
		Assert.Equal(50f, Body.position.x, 1);
		Assert.Equal(0f, Body.eulerAngles.z, 1);
		Assert.Equal(new Vector3(20, -0.2f, 0), Host.Find("MovingPlatform").transform.position);
		Assert.Equal("platform", Host.Find("MovingPlatform").tag);
		Assert.Equal(35f, Host.Find("PlatForm").transform.position.x, 2);
		Assert.Equal(2f, Host.Find("Lock").transform.position.y, 2);
		Assert.Equal("key", Host.Find("Key").tag);
		Assert.Equal(75f, Host.Find("RollingWheel").transform.position.x, 2);
		Assert.Equal("wheels", Host.Find("RollingWheel").tag);
		Assert.Equal(new Vector3(60, 0, 0), Host.Find("Barrel").transform.position);
		GameRun.NoErrors();
	}

	// A restart from the lose screen reloads the level with the coins carried over, and the race
	// after it is won as any other.
	[Fact]
	public void RestartAfterACrashKeepsTheCoins()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(6);
		Host.Release("Accelerate");
		BikeTests.LeanUntilCrashed();
		Host.Wait(2);
		int coins = GamePlayUIManager.coinsCollected;
		Assert.True(coins > 0);

		GameRun.Tap("LoseRestart");
		Host.Wait(3);
		GameRun.Tap("HelpScreen");
		Assert.Contains("\"" + coins + "/6\"", GameRun.Show());
		RideToFinish();
		Assert.Contains("\"You Won !\"", GameRun.Show());
		GameRun.NoErrors();
	}

	// A crash while the tween platform waits at its far end, with the barrel gone: after the
	// checkpoint restart the platform waits for a rider, and the gone barrel is not reset.
	[Fact]
	public void CheckpointRestartStopsThePlatformAndSkipsTheGoneBarrel()
	{
		GameRun.Start();
		GameRun.ToRace();
		Object.Destroy(Host.Find("Barrel"));
		Host.Press("Accelerate");
		Host.Wait(8);
		Host.Release("Accelerate");
		BikeTests.LeanUntilCrashed();
		Host.Wait(2);
		GameRun.Tap("RestartCheckpoint");
		for (int i = 0; i < 12; i++)
		{
			Host.Wait(1);
			Assert.Equal(35f, Host.Find("PlatForm").transform.position.x, 2);
		}
		GameRun.NoErrors();
	}

	// A replay started (RecordingManager's loadPlr) while the key's move waits: the lock stays back.
	[Fact]
	public void ReplayStartedDuringTheKeysDelayLeavesTheLockBack()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		for (int i = 0; i < 60 * 10 && Host.Find("Key").tag == "key"; i++) Host.Step();
		Host.Set("RecordingManager.RecordingManager.loadPlr", "true");
		Host.Wait(2);
		Assert.Equal(2f, Host.Find("Lock").transform.position.y, 2);
		Assert.Equal("key", Host.Find("Key").tag);
		GameRun.NoErrors();
	}

	// The win screen reads the level after the current one: on the last level too.
	[Fact]
	public void LastLevelWinShowsTheWinScreen()
	{
		GameRun.Start();
		Host.Wait(1);
		GameRun.Tap("Play", "Level1");
		ScrollLevel.index = LevelScenes.Levels - 1;
		GameRun.Tap("Select");
		Assert.Equal("level60", Application.loadedLevelName);
		Host.Wait(4);
		RideToFinish();
		Assert.Contains("You Won !", GameRun.Show());
		Assert.Contains("[NextLevel]", GameRun.Show());
		GameRun.NoErrors();
	}
}
