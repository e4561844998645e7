using UnityEngine;
using Xunit;

public class SmokeTest
{
	[Fact]
	public void RaceWin()
	{
		GameRun.Start();
		GameRun.ToRace();
		Host.Press("Accelerate");
		Host.Wait(25);
		Assert.Contains("You Won !", GameRun.Show());
		GameRun.NoErrors();
	}
	[Fact]
	public void Menu()
	{
		GameRun.Start();
		Host.Wait(1);
		Assert.Contains("[Play]", GameRun.Show());
		GameRun.NoErrors();
	}
}
