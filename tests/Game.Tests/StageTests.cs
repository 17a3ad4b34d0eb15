using System;
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void Explore()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_StoryBtn");
		FrameLoop.Run(10);
		Console.WriteLine("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
	}
}
