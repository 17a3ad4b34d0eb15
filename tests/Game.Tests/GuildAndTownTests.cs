using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildAndTownTests
{
	static void TapYes()
	{
		GameSession.Tap("btn_Yes");
	}

	[Fact]
	public void AGuildlessPlayerJoinsARecommendedGuildAndLeavesIt()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_aMenu_ListButton[3]");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildList && GameObject.Find("m_JoinBtn") != null, 300));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "FindBldAlcLst");

		GameSession.Tap("m_JoinBtn");
		Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
		TapYes();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain && GuildManager.instance.myGuildData.name == "Knights", 300));
		Assert.Equal(7, UserMain.instance.GuildIdx);
		Console.WriteLine("DBG " + UnityEngine.Object.FindObjectOfType<UI_Guild>().m_GuildBattlePointText.text);

		GuildUnitIconObj mine = UnityEngine.Object.FindObjectsOfType<GuildUnitIconObj>().First(o => o.m_UserName.text == "Player");
		mine.m_Collider.SimulateClick();
		FrameLoop.Run(3);
		Assert.Equal(UI_InfoType.GuildMyInfoWindow, GameSession.Screen);
		GameSession.Tap("m_GuildOutBtn");
		TapYes();
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.GuildIdx == 0, 300));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcOut" && r.Fields["OutUserID"] == "1001");
		GameSession.ToLobby();
	}
}
