using System.IO;
using UnityEngine;
using Xunit;
public class Scratch
{
	[Fact]
	public void Explore()
	{
		var o = new System.Text.StringBuilder();
		GameRun.Start();
		RaceTests.WinLevel1();
		for (int i = 0; i < 400 && !GameRun.Log.ToString().Contains("playerFile is saved"); i++) { System.Threading.Thread.Sleep(5); Host.Step(); }
		GameRun.Tap("Replay");
		for (int i = 0; i < 10; i++) { Host.Wait(0.5f); var g = Host.Find("playerFile_ghost0"); o.AppendLine($"{i} {(g==null?"null":g.transform.position.ToString())} rider {ReplayComponents.instance.animationCharacters[0].transform.position}"); }
		o.AppendLine(GameRun.Show());
		File.WriteAllText("/tmp/scr/out.txt", o.ToString());
	}
}
