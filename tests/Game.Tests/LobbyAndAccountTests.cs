using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyAndAccountTests
{
	static void Log(string s) { System.IO.File.AppendAllText("/tmp/ja/explore.txt", s + "\n"); }
	[Fact]
	public void Explore()
	{
		var w = new System.IO.StreamWriter("/tmp/ja/stdout.txt") { AutoFlush = true };
		Console.SetOut(w);
		GameSession.ToLobby();
		Console.WriteLine("=== lobby reached");
		GameSession.Tap("m_DungeonBtn");
		FrameLoop.Run(30);
		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu(UI_InfoType.DailyDungeon);
		FrameLoop.Run(30);
		Log("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
		Log("REQ " + string.Join(",", GameSession.Server.Requests.Select(r => r.Name + "(" + string.Join(";", r.Fields.Select(f => f.Key + "=" + f.Value)) + ")").TakeLast(3)));
		GameSession.ToLobby();
	}
}
