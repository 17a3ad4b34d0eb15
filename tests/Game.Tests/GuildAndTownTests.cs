using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildAndTownTests
{
	// The game's clock follows the server time (GetSerTm), as after a resume.
	static void SetServerTime(DateTime time)
	{
		GameSession.Server.SetReply("GetSerTm", "{\"Data\":{\"ServerTime\":\"" + time.ToString("yyyy-MM-dd HH:mm:ss") + "\"}}");
		TimeManager.instance.GetServerTime();
		Assert.True(FrameLoop.RunUntil(() => Math.Abs((TimeManager.instance.Now - time).TotalMinutes) < 1, 300));
	}

	[Fact]
	public void AGuildlessPlayerJoinsARecommendedGuildAndLeavesIt()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_aMenu_ListButton[3]");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildList && GameObject.Find("m_JoinBtn") != null, 300));

		GameSession.Tap("m_JoinBtn");
		Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain && ((UI_Guild)UIManager.instance.NowUiBase()).m_GuildRankingText.text == "1", 300));
		Assert.Equal(7, UserMain.instance.GuildIdx);
		Assert.Equal("Knights", GuildManager.instance.myGuildData.name);
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcJoin" && r.Fields["GudIdx"] == "7");
		UI_Guild guild = (UI_Guild)UIManager.instance.NowUiBase();
		Assert.Equal("500", guild.m_GuildBattlePointText.text);
		Assert.Equal("1", guild.m_GuildRankingText.text);

		GuildUnitIconObj mine = UnityEngine.Object.FindObjectsOfType<GuildUnitIconObj>().First(o => o.m_UserName.text == "Player");
		mine.m_Collider.SimulateClick();
		FrameLoop.Run(3);
		Assert.Equal(UI_InfoType.GuildMyInfoWindow, GameSession.Screen);
		GameSession.Tap("m_GuildOutBtn");
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.GuildIdx == 0, 300));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcOut" && r.Fields["OutUserID"] == "1001");
		GameSession.ToLobby();
	}

	[Fact]
	public void AtBattleTimeTheGuildBattleListsRivalsAndAPaidRefreshReplacesThem()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			SetServerTime(DateTime.Now.Date.AddHours(DefineClass.GuildBattleStartHour).AddMinutes(30));
			// The server knows the player's guild: the guild list opens the guild instead.
			GameSession.Server.SetReply("FindBldAlcLst", "{\"Data\":{\"GudIdx\":7}}");
			GameSession.Tap("m_aMenu_ListButton[3]");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain, 300));
			GameSession.Tap("m_aTabBtn[1]");
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.battleEnemyList.Count == 1, 300));
			Assert.Equal(UI_InfoType.GuildBattle, GameSession.Screen);
			Assert.Equal("Wolves", GuildManager.instance.battleEnemyList[0].name);
			Assert.Equal(3, GuildManager.instance.guildBattleCount);
			UI_GuildBattle battle = UnityEngine.Object.FindObjectOfType<UI_GuildBattle>();
			Assert.Equal("50", battle.m_ResetPointText.text);

			GameSession.Tap("m_ListResetBtn");
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.battleEnemyList.Count == 1 && GuildManager.instance.battleEnemyList[0].name == "Bears", 300));
			Assert.Equal(250, UserMain.instance.playerPoint(MoneyType.GoBell));

			GameSession.Tap("m_AttackBtn");
			Assert.Equal(UI_InfoType.GuildBattleEnter, GameSession.Screen);
			Assert.Equal(2, GuildManager.instance.enemyGuildData.ptnNum);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			SetServerTime(DateTime.Now);
			GameSession.Server.ClearReplies();
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
			UserMain.instance.GuildIdx = 0;
		}
		GameSession.ToLobby();
	}

	[Fact]
	public void TheFreeCompanyShowsItsBossAndOffersAnotherOneThenGoesBackToTheLobby()
	{
		GameSession.ToLobby();
		NetManager.instance.Send_FreCmyEnter(false, d => { FreeCompanyManager_2.instance.Receive_FreeCompanyEnter(d); FreeCompanyManager_2.instance.startFreeCompany(); });
		Assert.True(FrameLoop.RunUntil(() => FreeCompanyManager_2.instance.freeCompanyState == FreeCompanyState.FreeCompanyBattle, 600), Main.instance.mainState + " " + FreeCompanyManager_2.instance.freeCompanyState + " " + string.Join(",", GameSession.Server.Requests.Select(r => r.Name).TakeLast(3)));
		Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);
		FreeCompanyUI_2 ui = UnityEngine.Object.FindObjectOfType<FreeCompanyUI_2>();
		Assert.Equal("Goblin King", ui.m_BossNameText.text);
		Assert.Equal("1/1", ui.m_ResetCountText.text);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Server.Requests.Any(r => r.Name == "FreCmyStart"), 300));

		GameSession.Tap("m_ResetBossBtn");
		Assert.Equal(UI_InfoType.FreeCompanyBossResetUI, GameSession.Screen);
		UI_FreeCompanyBossResetInfo reset = (UI_FreeCompanyBossResetInfo)UIManager.instance.NowUiBase();
		reset.m_ResetBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => FreeCompanyManager_2.instance.freeCompanyList[0].monIndex == 1290, 300));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "FreCmyBossReset" && r.Fields["Commit"] == "false");
		reset.m_CloseBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);

		GameSession.Tap("m_BackBtn");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && GameSession.Screen == UI_InfoType.Lobby_Menu, 600));
		GameSession.ToLobby();
	}

	[Fact]
	public void ATownRoomPutToWorkWithAHeroGivesItsRewardWhenTheWorkIsDone()
	{
		GameSession.ToLobby();
		NetManager.instance.Send_TownEnter(TownManager.instance.Receive_TownUIOpen);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));
		GameSession.Tap("m_aMakeBtn[0]");
		Assert.Equal(UI_InfoType.TownMakeUI, GameSession.Screen);
		UI_TownMakeUI make = (UI_TownMakeUI)UIManager.instance.NowUiBase();
		Unit_IconObj knight = make.GetComponentsInChildren<Unit_IconObj>().First(u => u.m_Data.unitTableID == 1);
		knight.m_UnitIconObj.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(new[] { 1 }, make.partyUnitTableList);

		make.m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "AlbaStart" && r.Fields["AlbaIdx"] == "0" && r.Fields["AlbaHour"] == "1" && r.Fields["MonLst"] == "[1]");
		TownData room = TownManager.instance.townDataList[0];
		Assert.True(room.bMake && room.bComplete);
		Assert.Equal(TownType.GoldMine, room.townType);

		GameSession.Tap("m_RewardBtn");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 300));
		Assert.Equal(500, PopUpManager.instance.rewardItemList.Single(i => i.itemIconType == MoneyType.Gold).itemCount);
		Assert.False(room.bMake);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheTownListsRivalsToPlunderAndShowsTheAttackAndDefenceLog()
	{
		GameSession.ToLobby();
		long pdCnt = UserMain.instance.playerPoint(MoneyType.PdCnt);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.PdCnt, 1);
			GameSession.Server.SetReply("AlbaEnter", "{\"Data\":{\"AlbaLst\":{\"0\":{\"MonLst\":[1],\"StartTime\":\"2026-01-01 00:00:00\",\"AlbaHour\":1,\"AlbaKind\":1}}}}");
			GameSession.Server.SetReply("PlunderLst", "{\"Data\":{\"PlunderLst\":[{\"UserID\":2002,\"UserLv\":12,\"NkNm\":\"Raider\",\"TbnTp\":0,\"RepMonIdx\":2,\"RivalPower\":3400,\"AlbaLst\":{\"0\":{\"AlbaKind\":1,\"ItNum\":250}}},{\"UserID\":2003,\"UserLv\":20,\"NkNm\":\"Thief\",\"TbnTp\":0,\"RepMonIdx\":3,\"RivalPower\":5100,\"AlbaLst\":{}}]}}");
			string now = TimeManager.instance.Now.ToString("yyyy-MM-dd HH:mm:ss");
			GameSession.Server.SetReply("PlunderLog", "{\"Data\":{\"PlunderLst\":[{\"Type\":1,\"UserID\":2002,\"UserLv\":12,\"NkNm\":\"Raider\",\"WinFlg\":1,\"StartTime\":\"" + now + "\"},{\"Type\":0,\"UserID\":2003,\"UserLv\":20,\"NkNm\":\"Thief\",\"WinFlg\":0,\"StartTime\":\"" + now + "\"}]}}");
			NetManager.instance.Send_TownEnter(TownManager.instance.Receive_TownUIOpen);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));

			GameSession.Tap("m_AttackBtn");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TownAtkLstPopup, 300));
			TownAttackListItem[] rivals = UnityEngine.Object.FindObjectsOfType<TownAttackListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(new[] { "Raider", "Thief" }, rivals.Select(r => r.m_UserNameText.text).OrderBy(n => n));
			TownAttackListItem raider = rivals.Single(r => r.m_UserNameText.text == "Raider");
			Assert.Equal("3400", raider.m_AverageBattlePointText.text);
			Assert.Equal("12", raider.m_UserLevelText.text);
			Assert.Equal("250", raider.m_TownGetItemCountText[0].text);
			GameSession.Tap("m_OutBtn");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.None, 300));

			GameSession.Tap("m_DefenceInfoBtn");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TownLopListPopup, 300));
			TownDefenceListItem[] log = UnityEngine.Object.FindObjectsOfType<TownDefenceListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(2, log.Length);
			TownDefenceListItem attack = log.Single(r => r.m_UserNameText.text == "Raider");
			Assert.Equal(KindAtkDef.Atk, attack.townDefenceData.AtkFlag);
			Assert.True(attack.townDefenceData.bWin);
			Assert.False(log.Single(r => r.m_UserNameText.text == "Thief").townDefenceData.bWin);
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "PlunderLog");
		}
		finally
		{
			GameSession.Server.ClearReplies();
			UserMain.instance.updateSeverPoint(MoneyType.PdCnt, pdCnt);
		}
		GameSession.ToLobby();
	}
}
