// The rules of the player's bike, through the race scene: brake, crash, checkpoint
// restart, flips, tilt.
using System.Linq;
using UnityEngine;
using Xunit;

public class BikeTests
{
	static Transform Body => RaceTests.Body;

	internal static void LeanUntilCrashed()
	{
		Host.Press("Right");
		for (int i = 0; i < 30 && !BikeController.crashed; i++) Host.Wait(0.1f);
		Host.Release("Right");
	}

	[Fact]
	public void BrakeSlowsThenBacksTheBike()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(3);
		Host.Release("Accelerate");
		float x = Body.position.x;
		Host.Press("Brake");
		Host.Wait(3);
		Assert.True(Body.position.x < x, Body.position.x + " not behind " + x);
		Assert.True(BikeController.instance.localVel.x < 0);
		GameRun.NoErrors();
	}

	// The lose screen comes once: one player-dead event, one Fail event; the engine stops.
	[Fact]
	public void LeanIntoTheGroundCrashesOnce()
	{
		GameRun.Start();
		GameRun.ToRace();
		int dead = 0;
		GamePlayUIManager.instance.OnPlayerDead += () => dead++;
		Host.Press("Accelerate");
		Host.Wait(3);
		LeanUntilCrashed();
		Host.Wait(3);
		Assert.Contains("\"You Crashed !\"", GameRun.Show());
		Assert.DoesNotContain("[Accelerate]", GameRun.Show());
		Assert.Equal(1, dead);
		Assert.Single(GameRun.Log.ToString().Split('\n'), l => l.StartsWith("[analytics] Fail Failed_Level_1"));
		Assert.False(SoundManger.instance.engineSound.isPlaying);
		GameRun.NoErrors();
	}

	// Both checkpoints passed, then a crash: the restart is at the second, and the bike rides on to
	// the finish, too late to beat the slowest rival (24 s).
	[Fact]
	public void CheckpointRestartUsesTheLastCheckpointPassed()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(16.5f);
		Assert.True(Body.position.x > 151);
		LeanUntilCrashed();
		Host.Wait(2);
		Assert.Contains("\"You Crashed !\"", GameRun.Show());
		GameRun.Tap("RestartCheckpoint");
		Assert.InRange(Body.position.x, 149.5f, 152f); // accelerate is still held
		Assert.False(BikeController.crashed);
		Assert.Contains("[Accelerate]", GameRun.Show());
		Host.Wait(10);
		Assert.Contains("\"You Lost !\"", GameRun.Show());
		GameRun.NoErrors();
	}

	// Held lean over the gap: each full turn scores 100 once and shows its flip text.
	[Fact]
	public void FullTurnScoresOncePerTurn()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(11.1f);
		Host.Press("Right");
		Host.Wait(0.6f);
		Assert.Equal(0, GamePlayUIManager.score);
		Host.Wait(0.85f);
		Assert.Equal(100, GamePlayUIManager.score);
		Assert.Contains("\"Front Flip +100\"", GameRun.Show());
		Assert.Contains("\"Stunt Score :100\"", GameRun.Show());
		Host.Wait(1.3f);
		Assert.Equal(200, GamePlayUIManager.score);
		Host.Release("Right");
		Host.Wait(1);
		Assert.Equal(200, GamePlayUIManager.score);
		Assert.False(BikeController.crashed);
		GameRun.NoErrors();
	}

	// Button mode ignores the device tilt; after choosing tilt in the shop, tilt leans the bike
	// and the lean buttons are gone.
	[Fact]
	public void TiltSteersOnlyInTiltMode()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Tilt(1);
		Host.Wait(0.5f);
		Assert.Equal(0f, Body.eulerAngles.z, 1);

		Host.Tilt(0);
		GameRun.Tap("Pause", "PauseLevels", "Level1", "TouchTilt", "Select");
		Host.Wait(4);
		GameRun.Tap("HelpScreen");
		Assert.DoesNotContain("[Right]", GameRun.Show());
		Host.Tilt(1);
		Host.Wait(0.2f);
		Host.Tilt(0);
		Assert.NotEqual(0f, Body.eulerAngles.z, 1);
		GameRun.NoErrors();
	}

	// Camera and rider: the wobbling help text, then while riding: the camera and the recorder's follower on
	// the body, the name label over it, the rider's animation and IK pins, turning tyres, and the
	// camera's colour-correction effect on.
	[Fact]
	public void CameraAndRiderFollowTheBike()
	{
		GameRun.Start();
		Host.Wait(1);
		GameRun.Tap("Play", "Level1", "Select");
		Host.Wait(4);
		var wobble = Host.Find("TapToStart").transform;
		float s1 = wobble.localScale.x;
		Host.Wait(0.3f);
		Assert.NotEqual(s1, wobble.localScale.x);
		GameRun.Tap("HelpScreen");

		Host.Press("Accelerate");
		Host.Wait(5);
		var cam = Camera.main;
		Assert.Equal(Body.position.x, cam.transform.position.x, 0);
		var follower = Host.Find("PlayerFollower").transform;
		Assert.Equal(Body.position, follower.position);
		// The label is placed in Update from the camera LateUpdate moved last frame: a frame behind.
		Vector3 label = cam.WorldToScreenPoint(follower.position + new Vector3(0, 2, 0));
		Vector3 at = Host.Find("PlayerName").transform.position;
		Assert.InRange(at.x - label.x, -20f, 20f);
		Assert.InRange(at.y - label.y, -20f, 20f);

		var rider = Host.Find("Rider");
		Assert.True(rider.GetComponent<Animation>().IsPlaying("RIDING"));
		Assert.True(rider.GetComponent<Animation>()["RIDING"].speed > 1);
		Vector3 bar = Host.Find("HandleBar").transform.position;
		Assert.Equal(bar, rider.GetComponent<Animator>().GetIKPosition(AvatarIKGoal.RightHand));
		Assert.Equal(1f, rider.GetComponent<Animator>().GetIKPositionWeight(AvatarIKGoal.LeftFoot));
		Assert.Equal(bar, Host.Find("RightHand").transform.position);
		var tyre = Host.Find("rearWheelTyre").transform;
		float z = tyre.eulerAngles.z;
		Host.Step();
		Assert.NotEqual(z, tyre.eulerAngles.z);
		GameRun.NoErrors();
	}
}
