using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Sweep, the stage battle's random choice and the guild boss raid.
public class SweepAndRaidTests
{
	const int Stage = 65;

	// The canned replies set the player's points; tests share one player, so they are put back.
	sealed class KeptPlayer
	{
		readonly long m_Gold = UserMain.instance.playerPoint(MoneyType.Gold);
		readonly long m_WtBell = UserMain.instance.playerPoint(MoneyType.WtBell);
		readonly long m_ClrTk = UserMain.instance.playerPoint(MoneyType.ClrTk);
		readonly long m_BlkCo = UserMain.instance.playerPoint(MoneyType.BlkCo);
		readonly long m_Mat1 = UserMain.instance.get_ItemCount(MoneyType.PmtMtr, 1);
		readonly int m_Lv = UserMain.instance.playerLv;
		readonly int m_Exp = UserMain.instance.playerExp;

		public void Restore()
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, m_Gold);
			UserMain.instance.updateSeverPoint(MoneyType.WtBell, m_WtBell);
			UserMain.instance.updateSeverPoint(MoneyType.ClrTk, m_ClrTk);
			UserMain.instance.updateSeverPoint(MoneyType.BlkCo, m_BlkCo);
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 1, m_Mat1);
			UserMain.instance.updatePlayerLvExp(m_Lv, m_Exp);
			GameSession.Server.ClearReplies();
		}
	}

	static UI_NormalStgEnterInfo OpenStageInfo(int _stageIndex)
	{
		GameSession.ToLobby();
		GameSession.Tap("m_StoryBtn");
		StageObj icon = UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == _stageIndex);
		(icon.m_NormalStageBtn != null ? icon.m_NormalStageBtn : icon.m_BossStageBtn).SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.NormalStageInfoEnter, GameSession.Screen);
		return (UI_NormalStgEnterInfo)UIManager.instance.NowUiBase();
	}

	// Stage info -> party of every owned unit -> the battle, to its clear screen.
	static Result_Clear WinStage(int _stageIndex)
	{
		OpenStageInfo(_stageIndex).m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		UI_NormalStgEnterSetParty party = (UI_NormalStgEnterSetParty)UIManager.instance.NowUiBase();
		foreach (Unit_IconObj icon in party.m_aUnitList.Where(u => !u.m_bIsSelect).Take(5 - party.partyUnitTableList.Count).ToList())
		{
			icon.m_UnitIconObj.SimulateClick();
			FrameLoop.Run(1);
		}
		party.m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Game && BattleManager.instance.battleState == BattleState.Clear, 6000),
			"the battle stopped at " + Main.instance.mainState + "/" + BattleManager.instance.battleState);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.BattleWin, 300));
		return (Result_Clear)UIManager.instance.NowUiBase();
	}

	// A 3-starred stage of a cleared world is swept with one clear ticket: the run's rewards are
	// listed entry by entry, the ticket and stamina are spent as the server says.
	[Fact]
	public void OneClearTicketSweepsAThreeStarStageAndListsTheRunsRewards()
	{
		GameSession.ToLobby();
		KeptPlayer kept = new KeptPlayer();
		int lastStage = TableDataManager.instance.get_WorldStageList(DungeonType.Normal, 1).Last();
		int lastStars = UserMain.instance.get_StageStarNum(lastStage);
		try
		{
			UserMain.instance.set_StageStarNum(lastStage, 3);
			UserMain.instance.updateSeverPoint(MoneyType.WtBell, 10);
			OpenStageInfo(Stage);
			GameSession.Tap("m_Sweep");
			Assert.Equal(UI_InfoType.ResultSweep, GameSession.Screen);
			Assert.True(FrameLoop.RunUntil(() => GameObject.Find("m_OkBtn") != null, 600), "the sweep result did not reach its end");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "ClrTk" && r.Fields["StgIdx"] == "65" && r.Fields["ClkCnt"] == "1");
			Assert.Equal(4, UserMain.instance.playerPoint(MoneyType.ClrTk));
			Assert.Equal(4, UserMain.instance.playerPoint(MoneyType.WtBell));
			Assert.Equal(3, UserMain.instance.get_ItemCount(MoneyType.PmtMtr, 1));

			SweepListItem run = UnityEngine.Object.FindObjectOfType<SweepListItem>();
			Item_IconObj mat = Assert.Single(run.getItemIconObjList);
			Assert.Equal(MoneyType.PmtMtr, mat.type);
			Assert.True(mat.gameObject.activeInHierarchy);
			// The run's random choice won at x2 and stopped: its 40 gold is shown apart from the run's 60.
			Assert.Equal(string.Format(TextData.StatInfoText[4], 60), run.m_AddGoldText.text);
			Assert.Equal(new[] { RandomChoiceState.Success, RandomChoiceState.Stop }, run.sweepData.randomChoiceData.Select(d => d.state));
			RandomChoiceListItem won = run.randomChoiceItemList.Last().GetComponent<RandomChoiceListItem>();
			Assert.Equal(string.Format(TextData.StatInfoText[6], 2), won.m_MultipleNumText.text);
			Assert.True(won.gameObject.activeInHierarchy);

			GameSession.Tap("m_OkBtn");
			Assert.Equal(UI_InfoType.NormalStageInfoEnter, GameSession.Screen);

			// The world map's quick sweep lists the elite worlds with the tickets left.
			GameSession.Tap("m_BackBtn");
			GameSession.Tap("m_QuickSweepBtn");
			Assert.Equal(UI_InfoType.QuickSweepUI, GameSession.Screen);
			QuickSweepUI quick = (QuickSweepUI)UIManager.instance.NowUiBase();
			Assert.Equal("X4", quick.m_SweepTicketNumText.text);
			Assert.Equal(2, quick.GetComponentsInChildren<QuickSweepWorldListItem>().Length);
		}
		finally
		{
			UserMain.instance.set_StageStarNum(lastStage, lastStars);
			kept.Restore();
		}
		GameSession.ToLobby();
	}

	// A boss drop after a clear offers the colour guess: a right guess doubles the drop, and
	// taking it asks the server (RdCho), whose total the clear screen then shows.
	[Fact]
	public void ARightColourGuessAfterAClearDoublesTheBossDropAndTakesIt()
	{
		GameSession.ToLobby();
		KeptPlayer kept = new KeptPlayer();
		long matBefore = UserMain.instance.get_ItemCount(MoneyType.PmtMtr, 1);
		try
		{
			GameSession.Server.SetReply("StgEnd", "{\"Data\":{\"UserInfo\":{\"UserLv\":30,\"UserExp\":150,\"Gold\":50000,\"ClrTk\":5,\"WtBell\":4,\"GoBell\":300},"
				+ "\"MonLst\":[{\"MonIdx\":1,\"MonExp\":40,\"MonLv\":10},{\"MonIdx\":3,\"MonExp\":40,\"MonLv\":5},{\"MonIdx\":6,\"MonExp\":40,\"MonLv\":12},{\"MonIdx\":26,\"MonExp\":40,\"MonLv\":1},{\"MonIdx\":37,\"MonExp\":40,\"MonLv\":1}],"
				+ "\"PmtMtrLst\":[[1,3]],\"RdChoCheck\":true,\"MaxRdCho\":4,\"RdChoList\":\"B_R\",\"BossDrop\":{\"PmtMtrLst\":[[1,3]]}}}");
			Result_Clear clear = WinStage(Stage);
			Result_Gamble gamble = null;
			// The colour history the server kept is laid out once the window has opened.
			Assert.True(FrameLoop.RunUntil(() => (gamble = UnityEngine.Object.FindObjectOfType<Result_Gamble>()) != null
				&& gamble.m_HistoryCardTr.GetComponentsInChildren<ColorCard>().Length == 2, 300));

			// The colour buttons answer only once the card has turned.
			RandomChoiceListItem next = gamble.m_RewardCardTr[1].GetComponentInChildren<RandomChoiceListItem>();
			string times4 = string.Format(TextData.StatInfoText[6], 4);
			Assert.True(FrameLoop.RunUntil(() => { gamble.m_BlueColorBtn.SimulateClick(); return next.m_MultipleNumText.text == times4; }, 300));
			GameSession.Tap("m_ComBtn");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "RdCho" && r.Fields["StgIdx"] == "65" && r.Fields["RdChoCnt"] == "2" && r.Fields["BlueORRed"] == "B");
			Assert.True(FrameLoop.RunUntil(() => gamble == null, 300));
			FrameLoop.Run(5);

			Assert.Equal(6, UserMain.instance.get_ItemCount(MoneyType.PmtMtr, 1));
			Item_IconObj drop = clear.GetComponentsInChildren<Item_IconObj>(true).Single(i => i.type == MoneyType.PmtMtr && i.tableID == 1);
			// The icon shows what the stage gave in all: the clear's drop and the guess on it.
			Assert.Equal(6 - matBefore, drop.have);
			clear.m_Btn_Ok.SimulateClick();
			FrameLoop.Run(5);
			Assert.Equal(MainState.Menu, Main.instance.mainState);
		}
		finally
		{
			kept.Restore();
		}
		GameSession.ToLobby();
	}

	// Lobby -> guild -> boss raid tab, once the screen has laid out the raid info the server sent.
	static UI_GuildBossRaidRH OpenGuildBossRaid()
	{
		GameSession.Tap("m_aMenu_ListButton[3]");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain, 300));
		GameSession.Tap("m_aTabBtn[2]");
		UI_GuildBossRaidRH raid = null;
		Assert.True(FrameLoop.RunUntil(() => (raid = UIManager.instance.NowUiBase() as UI_GuildBossRaidRH) != null && raid.m_OpenWaitText.text == TextData.GuildUIText[31], 300));
		return raid;
	}

	// Before raid hours a guild (sub) leader picks the next boss from the list, then raises it to its
	// true form: each change goes to the server (BldAlcSetRaidStg) and the rows show the boss now set.
	[Fact]
	public void AGuildLeaderChangesTheRaidTargetBeforeRaidHours()
	{
		GameSession.ToLobby();
		KeptPlayer kept = new KeptPlayer();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			GameSession.SetServerTime(DateTime.Now.Date.AddHours(DefineClass.GUILDRAID_STARTTIME - 2));
			GameSession.Server.SetReply("FindBldAlcLst", "{\"Data\":{\"GudIdx\":7}}");
			// The player (1001) is the sub leader of a guild whose leader's unit has 13000 power (the bosses need up to 12000).
			GameSession.Server.SetReply("BldAlcLobby", "{\"Data\":{\"GudNm\":\"Knights\",\"GudP\":120,\"GudUserID\":2002,\"Sub1UserID\":1001,\"Sub2UserID\":0,\"VgdLst\":1,\"GudMemLst\":["
				+ "[2002,1,0,\"Leader\",1,10,13000,1,0,0,30,0,\"2026-01-01 00:00:00\",0,\"2026-01-01 00:00:00\",0,0],[1001,2,0,\"Player\",0,0,0,0,0,0,30,0,\"2026-01-01 00:00:00\",0,\"2026-01-01 00:00:00\",0,0]],\"GudWspP\":3,\"EncgLst\":[]}}");
			OpenGuildBossRaid();
			Assert.False(GuildManager.instance.guildRaidData.check_GuildRaidTime());
			BossRaidSelectListItemRH[] rows = UnityEngine.Object.FindObjectsOfType<BossRaidSelectListItemRH>();
			Assert.Equal(new[] { BossRaidBtnState.Select, BossRaidBtnState.Change }, rows.OrderBy(r => r.raidTableData.StgIDX).Select(r => r.btnState));
			rows.Single(r => r.raidTableData.StgIDX == 24642).m_cmdBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.guildRaidData.SetStgIdx == 24642, 300));
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcSetRaidStg" && r.Fields["SetStgIdx"] == "24642" && r.Fields["NowStgIdx"] == "24641");
			Assert.Equal(new[] { BossRaidBtnState.Change, BossRaidBtnState.Select }, rows.OrderBy(r => r.raidTableData.StgIDX).Select(r => r.btnState));
			Assert.Equal(PopUpUI.None, GameSession.Popup);

			// The chosen boss is raised to its true (Jin) form for 30 GoBell, once asked.
			GameSession.Tap("m_UpgradeBtn");
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.guildRaidData.SetStgIdx == 28738, 300));
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcSetRaidStg" && r.Fields["SetStgIdx"] == "28738" && r.Fields["NowStgIdx"] == "24642");
			Assert.Equal(270, UserMain.instance.playerPoint(MoneyType.GoBell));
			// Every row of the boss's world now offers its true form.
			Assert.Equal(new[] { (28737, BossRaidBtnState.Change), (28738, BossRaidBtnState.Select) }, rows.Select(r => (r.raidTableData.StgIDX, r.btnState)).OrderBy(r => r.Item1));
			Assert.Equal("True Red Dragon (Hard)", rows.Single(r => r.raidTableData.StgIDX == 28738).m_bossNameTxt.text);

			// Yesterday's ranking: each member's damage and the reward of the rank.
			GameSession.Tap("m_YesterDayRankBtn");
			Assert.Equal(UI_InfoType.GuildBossRaidYesterday, GameSession.Screen);
			BossRaidYesterdayRankListItem[] ranks = null;
			Assert.True(FrameLoop.RunUntil(() => (ranks = UnityEngine.Object.FindObjectsOfType<BossRaidYesterdayRankListItem>()).Length == 3, 300));
			ranks = ranks.OrderByDescending(r => r.transform.localPosition.y).ToArray();
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcRaidRwdRk");
			Assert.Equal(new[] { "Leader", "Player", "Idle" }, ranks.Select(r => r.m_NickName.text));
			Assert.Equal(TextData.FormatText(TextData.GuildUIText[98], 120L), ranks[0].m_DmgInfo.text);
			Assert.Equal(new[] { ("100", "50000"), ("80", "40000"), ("60", "30000") }, ranks.Select(r => (r.m_RewardBlkNumText.text, r.m_RewardGoldNumText.text)));
			// The top three wear rank icons; no damage shows a dash.
			Assert.Equal(new[] { true, true, false }, ranks.Select(r => r.m_RankIcon.gameObject.activeSelf));
			Assert.Equal(TextData.Minus, ranks[2].m_RankNumText.text);
			((UI_GuildBossRaidYesterday)UIManager.instance.NowUiBase()).m_OutBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.GuildBossRaid, GameSession.Screen);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			GameSession.SetServerTime(DateTime.Now);
			UserMain.instance.GuildIdx = 0;
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
			kept.Restore();
		}
		GameSession.ToLobby();
	}

	// In raid hours a guild member enters the guild's open boss with a party, fights it to the
	// end, and the damage dealt goes to the server, which pays black coins.
	[Fact]
	public void AGuildMemberFightsTheOpenRaidBossAndTheDamageIsReported()
	{
		GameSession.ToLobby();
		KeptPlayer kept = new KeptPlayer();
		try
		{
			GameSession.SetServerTime(DateTime.Now.Date.AddHours(DefineClass.GUILDRAID_STARTTIME + 1));
			GameSession.Server.SetReply("FindBldAlcLst", "{\"Data\":{\"GudIdx\":7}}");
			OpenGuildBossRaid();
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcRaid");
			Assert.Equal(2, GuildManager.instance.guildRaidData.RaidDmgRankList.Count);

			GameSession.Tap("m_StartBtn");
			Assert.Equal(UI_InfoType.UI_BossRaidEnter, GameSession.Screen);
			UI_BossRaidEnterRH enter = (UI_BossRaidEnterRH)UIManager.instance.NowUiBase();
			Assert.Equal("Red Dragon", enter.m_StageTitle.text);
			Assert.Equal(TextData.FormatText(TextData.StatInfoText[9], 3, DefineClass.MAX_BossRaidNUM), enter.m_EnterCountText.text);
			foreach (Unit_IconObj icon in enter.m_aUnitList.Where(u => !u.m_bIsSelect).Take(5 - enter.partyUnitTableList.Count).ToList())
			{
				icon.m_UnitIconObj.SimulateClick();
				FrameLoop.Run(1);
			}
			enter.m_StageStart.SimulateClick();
			FrameLoop.Run(2);
			if (GameSession.Popup == PopUpUI.NormalPop)
				GameSession.Tap("btn_Yes");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcRaidStart" && r.Fields["StgIdx"] == "24641");
			Assert.True(FrameLoop.RunUntil(() => BattleManager.instance.battleState == BattleState.GuildRaid, 600),
				"the raid stopped at " + Main.instance.mainState + "/" + BattleManager.instance.battleState);
			Assert.Equal(640, BattleManager.instance.m_pRaidBossCon.get_UnitTable().tableID);
			Assert.Equal(2, GuildManager.instance.guildRaidData.RaidEnterCnt);

			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.Result_BossRaid, 8000),
				"the raid stopped at " + Main.instance.mainState + "/" + BattleManager.instance.battleState);
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.BlkCo) == 10, 300));
			Result_BossRaid result = (Result_BossRaid)UIManager.instance.NowUiBase();
			// The damage shown is what the server is told (at least 1).
			int damage = int.Parse(result.totalDmgText.text);
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcRaidResult" && r.Fields["StgIdx"] == "24641" && r.Fields["RaidDmg"] == Math.Max(1, damage).ToString());
			Assert.Equal(41, GuildManager.instance.guildRaidData.TotalDmg);

			GameSession.Tap("m_btnOk");
			Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600));
		}
		finally
		{
			GameSession.Server.ClearReplies();
			GameSession.SetServerTime(DateTime.Now);
			UserMain.instance.GuildIdx = 0;
			kept.Restore();
		}
		GameSession.ToLobby();
	}
}
