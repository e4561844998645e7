using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The developer tools as the scenes carry them.
public class ToolTests
{
	[Fact]
	public void CoinKeyReplayLoaderBenchAndOrderTable()
	{
		GameRun.Start();
		Host.Wait(1);
		Assert.NotNull(Host.Find("MainParent").GetComponent<MainParent>()); // Initializer's copy
		GameRun.Tap("Help", "Back"); // ChangeScene back to build index 0
		Assert.Equal("FirstScene", Application.loadedLevelName);

		GameRun.ToRace();
		Host.Set("Tools.active", "true");
		Host.Press("Accelerate");
		Host.Wait(1);
		Host.Key("c");
		var coin = Host.Find("Coin(Clone)");
		Assert.NotNull(coin);
		Assert.Equal(BikeController.instance.rearWheel.transform.position.x, coin.transform.position.x, 0);
		Assert.Contains("coins 1", GameRun.Log.ToString());

		Host.Set("RecordingManager.RecordingManager.loadPlr", "true");
		Host.Step();
		Assert.Contains("REplay Started", GameRun.Log.ToString());

		Application.LoadLevel("RecordingTest");
		Host.Wait(0.1f);
		Assert.Contains("Output ={{3,2,1},{2,1,3}", GameRun.Log.ToString()); // rivals slowest first, level by level
		const string bench = "RecordingTest.RecordingTest.";
		Host.Set(bench + "startRecording", "true");
		Host.Wait(0.2f);
		Host.Key("right"); // the arrow key turns the block
		Host.Wait(0.3f);
		Host.Set(bench + "stopRecording", "true");
		Host.Step();
		// Saved in the background and loaded in the same frame: the load waits for the save.
		Host.Set(bench + "saveRecording", "true");
		Host.Set(bench + "loadRecording", "true");
		Host.Step();
		Assert.True(File.Exists(Path.Combine(GameRun.DataPath, "test")));
		Quaternion[] turns = GhostReplayHandler.recordedObjects.Single(r => r.name == "test").replayCollection[0].rotations;
		Assert.True(turns.Length > 10);
		Assert.NotEqual(turns[0], turns[turns.Length - 1]);
		GameRun.NoErrors();
	}
}
