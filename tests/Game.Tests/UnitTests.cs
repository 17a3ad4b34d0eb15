using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UnitTests
{
	[Fact]
	public void Explore()
	{
		GameSession.ToLobby();
		Console.WriteLine("UNITS " + UserMain.instance.get_UnitDataDic.Count + " tuto " + TutoManager.instance.IsPlay);
		GameSession.Tap("m_aMenu_ListButton[1]");
		FrameLoop.Run(10);
		Console.WriteLine("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
	}
}
