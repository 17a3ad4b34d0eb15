using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void Explore()
	{
		GameSession.ToLobby();
		foreach (string b in new[] { "m_SubBtnTap", "m_SubBtnRanking", "m_BroBtn" })
		{
			try
			{
				GameSession.Tap(b);
				FrameLoop.Run(20);
				Console.WriteLine("EXPLORE " + b + " SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
			}
			catch (Exception e) { Console.WriteLine("EXPLORE " + b + " FAIL " + e); }
			GameSession.ToLobby();
		}
		Console.WriteLine("EXPLORE REQ " + string.Join(",", GameSession.Server.Requests.Select(r => r.Name)));
	}
}
