// The rivals, the player's replay and the rules of the ghost record/replay layer,
// inside the level 1 race scene.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GhostTests
{
	static GameObject Ghost(string name) => Host.Find(name + "_ghost0");

	static void FinishAndWaitSaved()
	{
		RaceTests.RideToFinish();
		GameRun.WaitSaved("playerFile");
		Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "playerFile")));
	}

	[Fact]
	public void RivalsRaceAlongAndThePlayersReplayPlaysAfterTheWin()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Wait(3);
		for (int k = 1; k <= 3; k++)
		{
			var ghost = Ghost("Level_1_" + k);
			Assert.True(ghost.activeInHierarchy && ghost.transform.position.x > 5, "rival " + k);
			Assert.True(ReplayComponents.instance._opponentIcon[k - 1].gameObject.activeSelf);
			Assert.True(Host.Find("RivalIndicator" + k).transform.position.x > 230);
			Assert.Equal(ghost.transform.position.x, ReplayComponents.instance.animationCharacters[k].transform.position.x, 1);
		}
		Assert.True(Ghost("Level_1_1").transform.position.x > Ghost("Level_1_3").transform.position.x);

		FinishAndWaitSaved();
		GameRun.Tap("Replay");
		Host.Wait(6);
		Assert.Contains("\"Replaying", GameRun.Show());
		Assert.True(Ghost("playerFile").transform.position.x > 5);
		Assert.Equal(Ghost("playerFile").transform.position.x, ReplayComponents.instance.animationCharacters[0].transform.position.x, 1);
		Host.Wait(25);
		Assert.Contains("\"R e p l a y  F i n i s h e d !\"", GameRun.Show());
		Assert.Null(Ghost("playerFile"));
		Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "playerFile")));
		GameRun.NoErrors();
	}

	[Fact]
	public void CancelledReplayStopsAndSaysSo()
	{
		GameRun.Start();
		GameRun.ToRace();
		FinishAndWaitSaved();
		GameRun.Tap("Replay");
		Host.Wait(2);
		GameRun.Tap("CancelReplay");
		Assert.Null(Ghost("playerFile"));
		Assert.Null(Ghost("Level_1_1"));
		Host.Wait(25);
		string screen = GameRun.Show();
		Assert.Contains("\"R e p l a y  C a n c e l l e d !\"", screen);
		Assert.DoesNotContain("F i n i s h e d", screen);
		Assert.DoesNotContain("\"Replaying", screen);
		GameRun.NoErrors();
	}

	// A rival's replay that ends raises OppReplayFinished with its name, never the player's.
	[Fact]
	public void RivalReplaysEndWithTheRivalEvent()
	{
		GameRun.Start();
		GameRun.ToRace();
		var rivals = new List<string>();
		int player = 0;
		RecordingManager.instance.OnOpponentReplayFinished += n => rivals.Add(n);
		RecordingManager.instance.OnPlayerReplayFinished += () => player++;
		Host.Wait(26);
		Assert.Equal(new[] { "Level_1_1", "Level_1_2", "Level_1_3" }, rivals);
		Assert.Equal(0, player);
		Assert.Null(Ghost("Level_1_1"));
		Assert.DoesNotContain("F i n i s h e d", GameRun.Show());
		GameRun.NoErrors();
	}

	// ReadInfo of a file that is nowhere raises nothing and adds no ghost; a shipped one is staged,
	// raised once, loaded, and its staged copy removed.
	[Fact]
	public void MissingFileRaisesNothingAndStartsNoGhost()
	{
		GameRun.Start();
		GameRun.ToRace();
		var raised = new List<string>();
		StreamFileReader.CompletedFileStream seen = n => raised.Add(n);
		StreamFileReader.OnCompletedFileStream += seen;
		int ghosts = GhostReplayHandler.recordedObjects.Count;
		RecordingManager.instance.LoadReplaying("Level_1_9");
		Host.Wait(1);
		Assert.Empty(raised);
		Assert.Equal(ghosts, GhostReplayHandler.recordedObjects.Count);
		Assert.Null(Ghost("Level_1_9"));

		RecordingManager.instance.LoadReplaying("Level_1_2");
		Host.Wait(1);
		StreamFileReader.OnCompletedFileStream -= seen;
		Assert.Equal(new[] { "Level_1_2" }, raised);
		Assert.Equal(ghosts + 1, GhostReplayHandler.recordedObjects.Count);
		Assert.False(File.Exists(Path.Combine(GameRun.DataPath, "Level_1_2")));
		GameRun.NoErrors();
	}

	// The calls RecordingTest makes, on the player's follower through a crash: the saved file loads
	// back with the same poses, crash flags and finishedTime, and so does its shared copy received
	// under another name.
	static GhostReplayContainer Loaded(string name)
	{
		string id = GhostTool.instance.loadReplay(name);
		return GhostReplayHandler.recordedObjects.First(c => c.uniqueID == id);
	}

	static GhostRecordContainer RecordThroughACrash()
	{
		var tool = GhostTool.instance;
		tool.startRecording(new[] { Host.Find("PlayerFollower").GetComponent<Ghostable>() }, "test");
		Host.Press("Accelerate");
		Host.Wait(3);
		Host.Press("Right");
		Host.Wait(1);
		Host.Release("Right");
		Host.Wait(2);
		Assert.True(BikeController.crashed);
		tool.stopRecording("test");
		var rec = GhostDataHandler.SaveCache["test"];
		rec.finishedTime = 4.25f;
		tool.saveRecordingFromCache("test", true, "test");
		Time.timeScale = 1;
		return rec;
	}

	[Fact]
	public void SavedRecordingLoadsBackTheSameRunAlsoWhenShared()
	{
		GameRun.Start();
		GameRun.ToRace();
		var rec = RecordThroughACrash();
		Assert.Contains(true, rec.crashed);
		Assert.Contains(false, rec.crashed);

		var tool = GhostTool.instance;
		Assert.True(tool.isReplayExisting("test"));
		tool.receiveReplay("friend", tool.shareReplay("test"));
		foreach (var loaded in new[] { Loaded("test"), Loaded("friend") })
		{
			Assert.Equal(4.25f, loaded.finishedTime);
			Assert.Equal(rec.times, loaded.times);
			Assert.Equal(rec.crashed, loaded.crashed);
			Assert.Equal(rec.records[0].positions, loaded.replayCollection[0].positions);
			Assert.Equal(rec.records[0].rotations, loaded.replayCollection[0].rotations);
		}
		tool.deleteSavedReplay("friend");
		Assert.False(tool.isReplayExisting("friend"));
		Assert.Null(GhostDataHandler.LoadGhost("friend"));
		GameRun.NoErrors();
	}

	// Replayed as the player's file, the ghost takes the recorded poses and hands the crash flag to
	// ReplayComponents, then ends with GhostTool's Finished.
	[Fact]
	public void LoadedRecordingReplaysItsPosesAndCrashFlags()
	{
		GameRun.Start();
		GameRun.ToRace();
		var rec = RecordThroughACrash();
		var tool = GhostTool.instance;
		string name = RecordingManager.instance.playerFileName;
		tool.receiveReplay(name, tool.shareReplay("test"));
		string id = tool.loadReplay(name);
		string finished = null;
		tool.OnFinished += f => finished = f;
		tool.startReplaying(id);
		Host.Wait(1);
		var ghost = Ghost(name);
		Assert.True(ghost.activeInHierarchy);
		int i = rec.times.FindIndex(t => t >= 1);
		Assert.Equal(rec.records[0].positions[i].x, ghost.transform.position.x, 0);
		Assert.Equal(0, ReplayComponents.crashedState[0]);
		Host.Wait(rec.times.Last() - 1.2f);
		Assert.Equal(rec.records[0].positions.Last().x, ghost.transform.position.x, 0);
		Assert.Equal(1, ReplayComponents.crashedState[0]);
		Host.Wait(1);
		Assert.Equal(id, finished);
		Assert.Null(Ghost(name));
		GameRun.NoErrors();
	}

	// A recorded run whose name carries no rival number replays as the third rival.
	[Fact]
	public void RunWithoutARivalNumberReplaysAsTheThirdRival()
	{
		GameRun.Start();
		GameRun.ToRace();
		RecordThroughACrash();
		GhostTool.instance.startReplaying(GhostTool.instance.loadReplay("test"));
		Host.Wait(1);
		Assert.True(Ghost("test").activeInHierarchy);
		Assert.Equal(Ghost("test").transform, ReplayComponents.instance._opponentIcon[2].GetComponent<FollowOpponentPosition>().target);
		GameRun.NoErrors();
	}

	// Replay riders made with the lean flag off (set on the rider prefab, then the level
	// restarted) ride along without leaning.
	[Fact]
	public void ReplayRidersWithoutLeansRideAlong()
	{
		GameRun.Start();
		GameRun.ToRace();
		var rider = ReplayComponents.instance.animationCharacter.GetComponent<FollowBodyInReplay>().animationCharacter.GetComponent<AnimationHandlingReplay>();
		rider.leftRightAnimation = false;
		try
		{
			GameRun.Tap("Pause", "PauseRestart", "HelpScreen");
			Host.Wait(3);
			Assert.Equal(Ghost("Level_1_1").transform.position.x, ReplayComponents.instance.animationCharacters[1].transform.position.x, 1);
			GameRun.NoErrors();
		}
		finally
		{
			rider.leftRightAnimation = true;
		}
	}
}
