/*
 * Plays the stage screens from end to end by tapping UI objects and running frames, while
 * GameSession.Server answers requests and keeps a list of them. The helpers chain the screens in
 * the order a player reaches them: OpenStageInfo from the lobby, OpenParty from its start button,
 * then StartWithAllUnits, with RunBattleTo waiting for a battle state. Every test uses the same
 * player and managers, so tests that start a battle save stamina with KeepStamina and restore it
 * in finally. Canned replies, level, units, party and elite counts are put back there too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// World map and stage info, party, stage battle, sweep.
public class StageTests
{
	/// <summary>
	/// The stage info shows this index as 1-1.
	/// </summary>
	const int Stage = 65;

	// Lobby -> story world map -> the stage's icon -> stage info.
	static UI_NormalStgEnterInfo OpenStageInfo(int _stageIndex)
	{
		GameSession.ToLobby();
		GameSession.Tap("m_StoryBtn");
		Assert.Equal(UI_InfoType.NormalWorld, GameSession.Screen);
		// Either a normal or a boss button is set on an icon, and whichever is present is clicked.
		StageObj icon = UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == _stageIndex);
		(icon.m_NormalStageBtn != null ? icon.m_NormalStageBtn : icon.m_BossStageBtn).SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.NormalStageInfoEnter, GameSession.Screen);
		return (UI_NormalStgEnterInfo)UIManager.instance.NowUiBase();
	}

	static UI_NormalStgEnterSetParty OpenParty(int _stageIndex)
	{
		OpenStageInfo(_stageIndex).m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		// If another screen opens instead, the message names it and the popup.
		Assert.True(UI_InfoType.NormalStageSetPartyEnter == GameSession.Screen, "screen " + GameSession.Screen + " popup " + GameSession.Popup);
		return (UI_NormalStgEnterSetParty)UIManager.instance.NowUiBase();
	}

	// Taps every owned unit into the party and starts; a party short of five asks first.
	static void StartWithAllUnits(UI_NormalStgEnterSetParty _party)
	{
		// Only enough unselected units to reach five are tapped, and the list is copied before
		// clicks change selection.
		foreach (Unit_IconObj icon in _party.m_aUnitList.Where(u => !u.m_bIsSelect).Take(5 - _party.partyUnitTableList.Count).ToList())
		{
			icon.m_UnitIconObj.SimulateClick();
			FrameLoop.Run(1);
		}
		_party.m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
	}

	static void RunBattleTo(BattleState _end)
	{
		// 6000 frames leave room for every round of a full battle; the message shows the state and
		// round where it stopped.
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Game && BattleManager.instance.battleState == _end, 6000),
			"the battle stopped at " + Main.instance.mainState + "/" + BattleManager.instance.battleState + " round " + BattleManager.instance.battleRound);
		// Five more frames let the result screen or its popup open.
		FrameLoop.Run(5);
	}

	// A battle spends stamina (WtBell) as the canned replies say; tests share one player, so it is put back.
	static long s_WtBell;
	/// <summary>
	/// Going to the lobby first makes the saved value the one from before any stage start.
	/// </summary>
	static void KeepStamina() { GameSession.ToLobby(); s_WtBell = UserMain.instance.playerPoint(MoneyType.WtBell); }
	static void RestoreStamina() { UserMain.instance.updateSeverPoint(MoneyType.WtBell, s_WtBell); }

	static int RequestCount(string _name)
	{
		// Counts requests by name over the whole session, so tests compare counts from before and
		// after.
		return GameSession.Server.Requests.Count(r => r.Name == _name);
	}

	[Fact]
	public void TheWorldMapOpensTheStageInfoOfTheTappedStage()
	{
		UI_NormalStgEnterInfo info = OpenStageInfo(Stage);
		Assert.Equal("1-1", info.m_StageTitle.text);
		// The stamina cost shown for the stage.
		Assert.Equal("6", info.m_NeedWtBell.text);
		info.m_BackBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.NormalWorld, GameSession.Screen);
	}

	[Fact]
	public void ThePartyChosenOnTheScreenIsSentWithTheStageStartAndKept()
	{
		KeepStamina();
		try
		{
			UI_NormalStgEnterSetParty party = OpenParty(Stage);
			int before = RequestCount("StgStart");
			StartWithAllUnits(party);
			// Copied before the battle can change GameData.
			List<int> chosen = new List<int>(GameData.battlePartyList);
			Assert.NotEmpty(chosen);
			// Exactly one StgStart per start.
			Assert.Equal(before + 1, RequestCount("StgStart"));
			Assert.Equal(chosen, UserMain.instance.get_PartyInfo(DungeonType.Normal, Stage));
			// Stamina as the start reply leaves it.
			Assert.Equal(4, UserMain.instance.playerPoint(MoneyType.WtBell));
			// The battle is won and its result closed, so the next test starts from a menu.
			RunBattleTo(BattleState.Clear);
			((Result_Clear)UIManager.instance.NowUiBase()).m_Btn_Ok.SimulateClick();
			FrameLoop.Run(5);
		}
		finally
		{
			RestoreStamina();
		}
	}

	[Fact]
	public void AStageBattleIsWonThroughItsThreeRoundsAndClearsTheStage()
	{
		KeepStamina();
		int expBefore = UserMain.instance.playerExp;
		try
		{
		StartWithAllUnits(OpenParty(Stage));
		Assert.True(FrameLoop.RunUntil(() => BattleManager.instance.battleState == BattleState.Battle, 600));
		Assert.Equal(GameData.battlePartyList.Count, UnitManager.instance.heroUnitList.Count);
		// The stage's wave holds two monsters.
		Assert.Equal(2, UnitManager.instance.monUnitList.Count);

		// The pause button stops time under its popup; resuming goes back to the speed before it.
		GameSession.Tap("m_PauseBtn");
		Assert.Equal(PopUpUI.GamePausePopup, GameSession.Popup);
		Assert.Equal(0f, Time.timeScale);
		float playTime = BattleManager.instance.roundPlayTime;
		FrameLoop.Run(30);
		// Round time does not move while the game is paused.
		Assert.Equal(playTime, BattleManager.instance.roundPlayTime);
		GameSession.Tap("m_ResumeBtn");
		Assert.Equal(PopUpUI.None, GameSession.Popup);
		Assert.Equal(TimeState.Normal, TimeManager.instance.timeState);
		Assert.Equal(1f, Time.timeScale);
		RunBattleTo(BattleState.Clear);

		Assert.Equal(BattleResult.Win, BattleManager.instance.battleResult);
		Assert.All(UnitManager.instance.monUnitList, m => Assert.False(m.check_UnitLive()));
		Assert.Equal(UI_InfoType.BattleWin, GameSession.Screen);
		// Three stars are saved for the stage.
		Assert.Equal(3, UserMain.instance.get_StageStarNum(Stage));
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "StgEnd");
		Result_Clear result = (Result_Clear)UIManager.instance.NowUiBase();
		// The result shows the exp gained, the new total 150 less the old: from 100 it shows 50.
		Assert.Contains((150 - expBefore).ToString(), result.m_getExp.text);
		Assert.Equal(150, UserMain.instance.playerExp);

		result.m_Btn_Ok.SimulateClick();
		FrameLoop.Run(5);
		// OK on the result goes back to the menus.
		Assert.Equal(MainState.Menu, Main.instance.mainState);
		}
		finally
		{
			RestoreStamina();
		}
	}

	// Leaving from the pause popup ends the battle without a result: back on the world map, time running again.
	[Fact]
	public void AStageBattleLeftFromThePausePopupReturnsToTheWorldMap()
	{
		KeepStamina();
		try
		{
			// Leaving must not send StgEnd, so the count is compared afterward.
			int stgEnds = RequestCount("StgEnd");
			StartWithAllUnits(OpenParty(Stage));
			Assert.True(FrameLoop.RunUntil(() => BattleManager.instance.battleState == BattleState.Battle, 600));
			GameSession.Tap("m_PauseBtn");
			GameSession.Tap("m_OutBtn");
			Assert.Equal(MainState.Menu, Main.instance.mainState);
			Assert.Equal(UI_InfoType.NormalWorld, GameSession.Screen);
			Assert.Equal(PopUpUI.None, GameSession.Popup);
			Assert.Equal(1f, Time.timeScale);
			// No hero units remain after leaving.
			Assert.Empty(UnitManager.instance.heroUnitList);
			Assert.Equal(stgEnds, RequestCount("StgEnd"));
		}
		finally
		{
			RestoreStamina();
		}
	}

	// A win under three stars offers the guide; its unit-upgrade link ends the battle and opens the unit screen.
	[Fact]
	public void TheGuideOfAWinUnderThreeStarsLeadsToTheUnitScreen()
	{
		KeepStamina();
		try
		{
			StartWithAllUnits(OpenParty(Stage));
			Assert.True(FrameLoop.RunUntil(() => BattleManager.instance.battleState == BattleState.Battle, 600));
			// Forces a star count under three so the guide button is offered.
			GameData.TestStarNum = 2;
			RunBattleTo(BattleState.Clear);
			GameSession.Tap("m_GameGuideBtn");
			Assert.Equal(PopUpUI.GameGuidePopUp, GameSession.Popup);
			ResultGuideObj[] guides = UnityEngine.Object.FindObjectsOfType<ResultGuideObj>();
			// Five guide entries show; the one titled with stage text 33 carries the unit-upgrade
			// link.
			Assert.Equal(5, guides.Length);
			guides.First(g => g.m_TitleText.text == TextData.StageUIText[33]).m_LinkBtn.SimulateClick();
			FrameLoop.Run(5);
			Assert.Equal(MainState.Menu, Main.instance.mainState);
			Assert.Equal(UI_InfoType.UnitUI, GameSession.Screen);
			Assert.Equal(PopUpUI.None, GameSession.Popup);
		}
		finally
		{
			RestoreStamina();
			// The link left the unit screen open; the lobby gives the next test its usual start.
			GameSession.ToLobby();
		}
	}

	// A won stage whose exp takes the team from level 30 to 31 shows the level-up popup with the
	// old and new level, stamina, max stamina (exp table) and max tap gauge (100 + 2 a level).
	[Fact]
	public void AWinWhoseExpCrossesALevelShowsTheTeamLevelUp()
	{
		KeepStamina();
		int level = UserMain.instance.playerLv;
		int exp = UserMain.instance.playerExp;
		try
		{
			// The canned end reply sets level 31 and stamina 4; the popup checks below rely on it.
			GameSession.Server.SetReply("StgEnd", "{\"Data\":{\"UserInfo\":{\"UserLv\":31,\"UserExp\":51600,\"Gold\":50000,\"ClrTk\":5,\"WtBell\":4,\"GoBell\":300}}}");
			StartWithAllUnits(OpenParty(Stage));
			RunBattleTo(BattleState.Clear);
			Assert.Equal(31, UserMain.instance.playerLv);
			Assert.Equal(PopUpUI.TeamLevelUpPop, GameSession.Popup);
			TeamLevelUpPopControl pop = UnityEngine.Object.FindObjectOfType<TeamLevelUpPopControl>();
			// Level 30 to 31, stamina 3 to 4, max stamina 90 to 91, and max tap gauge 100 + 2 * 30
			// = 160 to 100 + 2 * 31 = 162.
			Assert.Equal(new[] { "30", "31", "3", "4", "90", "91", "160", "162" }, new[] { pop.m_PreTeamLevelText, pop.m_NowTeamLevelText, pop.m_PreActionPointText,
				pop.m_NowActionPointText, pop.m_PreMaxActionPointText, pop.m_NowMaxActionPointText, pop.m_PreMaxTapGaugeText, pop.m_NowMaxTapGaugeText }.Select(t => t.text));
			GameSession.Tap("m_OkBtn");
			Assert.Equal(PopUpUI.None, GameSession.Popup);
			((Result_Clear)UIManager.instance.NowUiBase()).m_Btn_Ok.SimulateClick();
			FrameLoop.Run(5);
			Assert.Equal(MainState.Menu, Main.instance.mainState);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			// A level never goes down in the game: the shared player is put back by hand.
			typeof(UserMain).GetField("m_UserLevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(UserMain.instance, level);
			UserMain.instance.updatePlayerLvExp(level, exp);
			typeof(UserMain).GetMethod("updateMaxWtBellPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(UserMain.instance, null);
			TapManager.instance.updateTapData();
			RestoreStamina();
		}
	}

	[Fact]
	public void AStageBattleAgainstAStrongerWaveIsLost()
	{
		KeepStamina();
		try
		{
			// The start reply puts five level-60 monsters of index 129 into round 1, one at each
			// location from 1 to 5.
			GameSession.Server.SetReply("StgStart", "{\"Data\":{\"CnsmGds\":8,\"CnsmGdsptn\":10,\"WvLst\":["
				+ string.Join(",", Enumerable.Range(1, 5).Select(p => "{\"Rnd\":1,\"MonLoc\":" + p + ",\"MonIdx\":129,\"MonLv\":60}")) + "]}}");
			int stgEnds = RequestCount("StgEnd");
			StartWithAllUnits(OpenParty(Stage));
			RunBattleTo(BattleState.Lose);
			Assert.Equal(BattleResult.Lose, BattleManager.instance.battleResult);
			Assert.Equal(UI_InfoType.BattleLose, GameSession.Screen);
			// A loss leaves zero stars.
			Assert.Equal(0, GameData.StageStarNum);
			// A loss still sends StgEnd, once.
			Assert.Equal(stgEnds + 1, RequestCount("StgEnd"));
			GameSession.Tap("m_CloseBtn");
			Assert.Equal(MainState.Menu, Main.instance.mainState);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			RestoreStamina();
		}
	}

	// A player past stage 1-3 who has not chosen the starter heroes is taken from the world map to
	// their choice: one hero a step (warrior, archer, healer), then the three are sent (SetMemberMon),
	// the server's unit list becomes the player's and the three become the normal party.
	[Fact]
	public void PastStageThreeTheWorldMapAsksForTheStarterHeroesAndSavesThem()
	{
		GameSession.ToLobby();
		// The progress, tutorial flags, units and party this test changes, saved for finally.
		int stageIndex = UserMain.instance.normalStageIndex;
		int flags = UserMain.instance.m_TtlFlg;
		List<UnitData> units = UserMain.instance.get_UnitDataDic.Values.ToList();
		List<int> party = UserMain.instance.get_PartyInfo(DungeonType.Normal, Stage);
		try
		{
			// With the progress set to 67 and the choice bit cleared, the story button opens the
			// hero choice instead of the map.
			UserMain.instance.normalStageIndex = 67;
			UserMain.instance.m_TtlFlg &= ~(int)TutoBitFlag.TUTO_CHOICE_MONLST;
			GameSession.Tap("m_StoryBtn");
			Assert.Equal(UI_InfoType.SetMemberMonUI, GameSession.Screen);
			SetMemberMonUI ui = (SetMemberMonUI)UIManager.instance.NowUiBase();
			string[] steps = { "Knight", "Ranger", "Cleric" };
			// Each step shows its number in the title and one unit name; OK takes that unit and
			// moves to the next step.
			for (int i = 0; i < steps.Length; i++)
			{
				Assert.Equal(string.Format(TextData.UserInfoText[13], i + 1), ui.TitleStepText.text);
				Assert.Equal(steps[i], ui.NameText.text);
				Assert.Equal(steps[i], ui.ListUnitName[0].text);
				ui.SelectOkBtn.SimulateClick();
				FrameLoop.Run(2);
			}
			Assert.True(ui.StartBtn.gameObject.activeSelf);
			Assert.All(ui.JobCheckImgLst.Take(3), c => Assert.True(c.activeSelf));
			ui.StartBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => !TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_CHOICE_MONLST), 300));
			// The three chosen unit indices go out as one comma-separated field.
			Assert.Equal("1,26,37", GameSession.Server.Requests.Last(r => r.Name == "SetMemberMon").Fields["ChoMonLst"]);
			Assert.True(UserMain.instance.haveUnit(26) && UserMain.instance.haveUnit(37));
			Assert.Equal(new List<int> { 1, 26, 37 }, UserMain.instance.get_PartyInfo(DungeonType.Normal, Stage));
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.NormalWorld, GameSession.Screen);
		}
		finally
		{
			UserMain.instance.normalStageIndex = stageIndex;
			UserMain.instance.m_TtlFlg = flags;
			// The unit list is rebuilt from the saved objects, because the reply replaced it.
			UserMain.instance.get_UnitDataDic.Clear();
			units.ForEach(u => UserMain.instance.set_UnitData(u.unitTableID, u));
			UserMain.instance.set_PartyInfo(DungeonType.Normal, Stage, party);
			GameSession.ToLobby();
		}
	}

	// An elite stage with no entries left offers a paid reset (VIP 0 has one, 20 GoBell); the reply restores the entries.
	[Fact]
	public void AnExhaustedEliteStageIsResetForGoBell()
	{
		const int Elite = 4165;
		GameSession.ToLobby();
		int bossStar = UserMain.instance.get_StageStarNum(80);
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		int used = UserMain.instance.get_EliteStageEnterCount(Elite);
		try
		{
			UserMain.instance.set_StageStarNum(80, 3);
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			// Uses up every entry left, so the used count reaches DefineClass.MAX_ELITENUM.
			UserMain.instance.add_EliteStageEnterCount(Elite, DefineClass.MAX_ELITENUM - used);
			GameSession.Tap("m_StoryBtn");
			GameSession.Tap("m_EliteStageBtn");
			UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == Elite).m_BossStageBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.EliteStageInfoEnter, GameSession.Screen);
			UI_NormalStgEnterInfo info = (UI_NormalStgEnterInfo)UIManager.instance.NowUiBase();
			// With no entries left, the cost field shows the 20 GoBell reset price instead of a
			// stamina cost.
			Assert.Equal("20", info.m_NeedWtBell.text);
			info.m_StageStart.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			// The reset reply brings the used count back to 0.
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.get_EliteStageEnterCount(Elite) == 0, 60));
			Assert.Equal(Elite.ToString(), GameSession.Server.Requests.Last(r => r.Name == "RsDgnCnt").Fields["StgIdx"]);
			// 300 less the reset price of 20.
			Assert.Equal(280, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.Equal(1, UserMain.instance.EliteStgResetCnt(Elite));
			// After the reset, the field shows the stage's stamina cost again.
			Assert.Equal(TableDataManager.instance.get_StageTableData(Elite).needPoint.ToString(), info.m_NeedWtBell.text);
		}
		finally
		{
			// A hand-made reset reply puts back the saved GoBell and zeroes the reset count;
			// adding the saved count then restores the entries used.
			UserMain.instance.reset_ElitStageEnterCount(Elite, new Dictionary<string, object> { { "ItTp", 2 }, { "ItNum", goBell }, { "RsElCnt", 0 } });
			UserMain.instance.add_EliteStageEnterCount(Elite, used);
			UserMain.instance.set_StageStarNum(80, bossStar);
			GameSession.ToLobby();
		}
	}
}
