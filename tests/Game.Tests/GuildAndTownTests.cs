/*
 * Drives the guild, free-company and town screens end to end through taps, as a player would. It
 * checks both what the screens show and which requests reached the in-process server. Each test
 * starts and ends at the lobby through GameSession.ToLobby. Tests that need special data first
 * give the server canned replies; a finally block clears them and writes back changed balances, so
 * later tests in the fixed run order start from the same state. Waits use FrameLoop.RunUntil with
 * a frame limit, because screens fill only after the server's replies arrive.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GuildAndTownTests
{
	[Fact]
	public void AGuildlessPlayerJoinsARecommendedGuildAndLeavesIt()
	{
		GameSession.ToLobby();
		// The fourth lobby menu button opens the guild list for a player with no guild.
		GameSession.Tap("m_aMenu_ListButton[3]");
		// Waiting for the join button as well as the screen makes sure the recommended list has
		// arrived, not just its empty frame.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildList && GameObject.Find("m_JoinBtn") != null, 300));

		GameSession.Tap("m_JoinBtn");
		Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
		GameSession.Tap("btn_Yes");
		// The ranking text turns "1" only once the joined guild's data has filled the guild
		// screen, so it marks the end of the join round trip.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain && ((UI_Guild)UIManager.instance.NowUiBase()).m_GuildRankingText.text == "1", 300));
		Assert.Equal(7, UserMain.instance.GuildIdx);
		Assert.Equal("Knights", GuildManager.instance.myGuildData.name);
		// The join request carries guild index 7, the same index the player's GuildIdx takes
		// above.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcJoin" && r.Fields["GudIdx"] == "7");
		UI_Guild guild = (UI_Guild)UIManager.instance.NowUiBase();
		Assert.Equal("500", guild.m_GuildBattlePointText.text);
		Assert.Equal("1", guild.m_GuildRankingText.text);

		// The member row is found by its shown name, so it depends on the player's nickname being
		// "Player".
		GuildUnitIconObj mine = UnityEngine.Object.FindObjectsOfType<GuildUnitIconObj>().First(o => o.m_UserName.text == "Player");
		// The player has sent no hero: its slot shows the no-unit text and no power.
		Assert.Equal((true, false), (mine.m_NoneTextObj.activeSelf, mine.m_Power.gameObject.activeSelf));
		// Clicking the row's collider opens the member info window, where the leave button lives.
		mine.m_Collider.SimulateClick();
		FrameLoop.Run(3);
		Assert.Equal(UI_InfoType.GuildMyInfoWindow, GameSession.Screen);
		GameSession.Tap("m_GuildOutBtn");
		GameSession.Tap("btn_Yes");
		// GuildIdx going back to 0 shows that the leave reply has been handled.
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.GuildIdx == 0, 300));
		// 1001 is the player's user ID, also used as the player's member entry in the leader
		// test's lobby reply.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcOut" && r.Fields["OutUserID"] == "1001");
		GameSession.ToLobby();
	}

	[Fact]
	public void AtBattleTimeTheGuildBattleListsRivalsAndAPaidRefreshReplacesThem()
	{
		GameSession.ToLobby();
		// Both balances are saved so the finally block can undo the refresh cost and the battle
		// winnings.
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		long blkCo = UserMain.instance.playerPoint(MoneyType.BlkCo);
		try
		{
			// Half an hour past the guild battle start hour today, the battle tab is open and
			// lists rivals.
			GameSession.SetServerTime(DateTime.Now.Date.AddHours(DefineClass.GuildBattleStartHour).AddMinutes(30));
			// The server knows the player's guild: the guild list opens the guild instead.
			GameSession.Server.SetReply("FindBldAlcLst", "{\"Data\":{\"GudIdx\":7}}");
			GameSession.Tap("m_aMenu_ListButton[3]");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain, 300));
			GameSession.Tap("m_aTabBtn[1]");
			// The rival list fills from a server reply, so the test waits for its single entry
			// before reading it.
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.battleEnemyList.Count == 1, 300));
			Assert.Equal(UI_InfoType.GuildBattle, GameSession.Screen);
			Assert.Equal("Wolves", GuildManager.instance.battleEnemyList[0].name);
			Assert.Equal(3, GuildManager.instance.guildBattleCount);
			UI_GuildBattle battle = UnityEngine.Object.FindObjectOfType<UI_GuildBattle>();
			// The refresh price shows as 50.
			Assert.Equal("50", battle.m_ResetPointText.text);

			GameSession.Tap("m_ListResetBtn");
			// After the paid refresh, the only rival is Bears instead of Wolves.
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.battleEnemyList.Count == 1 && GuildManager.instance.battleEnemyList[0].name == "Bears", 300));
			// 250 bells are expected to be left once the refresh price of 50 is paid.
			Assert.Equal(250, UserMain.instance.playerPoint(MoneyType.GoBell));

			GameSession.Tap("m_AttackBtn");
			Assert.Equal(UI_InfoType.GuildBattleEnter, GameSession.Screen);
			// The rival guild fields two parties, and the fight start request below sends the same
			// number.
			Assert.Equal(2, GuildManager.instance.enemyGuildData.ptnNum);

			// The fight: the automatic lineup puts the five heroes up front against the rival's two.
			GameSession.Tap("m_AutoSetBtn");
			GameSession.Tap("m_StartBtn");
			Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.GuildBattle, 600));
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcFightStart" && r.Fields["PtnNum"] == "2");
			// The lineup is compared sorted, so only the set of hero table IDs matters, not their
			// slot order.
			Assert.Equal(new[] { 1, 3, 6, 26, 37 }, GameData.battlePartyList.OrderBy(u => u));
			// The rival's two parties are matched by its two units marked bFirst.
			Assert.Equal(2, GuildManager.instance.enemyGuildUnitList.Count(u => u.bFirst));
			// The fight plays out in real frames, hence the large limit. On failure the message
			// gives the battle state it stopped in.
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.Result_GuildBattle, 20000), BattleManager.instance.battleState.ToString());
			// The end request must report 2 kills and winner index 11 as the game sends them.
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcFightEnd" && r.Fields["KillMonCnt"] == "2" && r.Fields["WinGudIdx"] == "11");
			Result_GuildBattle result = (Result_GuildBattle)UIManager.instance.NowUiBase();
			Assert.Equal("2", result.m_KillCountTextImg.text);
			// The default coin text shows everything gained, 120 minus the amount held before.
			// With 70 held it would read "50", next to the 30 shown as loot.
			Assert.Equal((120 - blkCo).ToString(), result.m_GetDefaultBlackCoinText.text);
			Assert.Equal("30", result.m_GetLootBlackCoinText.text);
			Assert.Equal(120, UserMain.instance.playerPoint(MoneyType.BlkCo));
			result.m_OkBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600));
		}
		finally
		{
			// The first clear drops the guild reply before the clock is reset.
			GameSession.Server.ClearReplies();
			// SetServerTime adds its own GetSerTm reply, so a second clear follows to leave no
			// reply behind.
			GameSession.SetServerTime(DateTime.Now);
			GameSession.Server.ClearReplies();
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
			UserMain.instance.updateSeverPoint(MoneyType.BlkCo, blkCo);
			// The joined guild index is reset by hand so the next test sees a guildless player.
			UserMain.instance.GuildIdx = 0;
		}
		GameSession.ToLobby();
	}

	[Fact]
	public void TheFreeCompanyShowsItsBossAndOffersAnotherOneThenGoesBackToTheLobby()
	{
		GameSession.ToLobby();
		GameSession.TouchDungeonBuilding(DungeonMapType.Guardian);
		// On failure the message gives the main state, the free-company state and the names of the
		// last three requests sent.
		Assert.True(FrameLoop.RunUntil(() => FreeCompanyManager_2.instance.freeCompanyState == FreeCompanyState.FreeCompanyBattle, 600), Main.instance.mainState + " " + FreeCompanyManager_2.instance.freeCompanyState + " " + string.Join(",", GameSession.Server.Requests.Select(r => r.Name).TakeLast(3)));
		Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);
		FreeCompanyUI_2 ui = UnityEngine.Object.FindObjectOfType<FreeCompanyUI_2>();
		Assert.Equal("Goblin King", ui.m_BossNameText.text);
		// One boss reset is still left.
		Assert.Equal("1/1", ui.m_ResetCountText.text);
		// The fight start request may go out a few frames after the screen opens.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Server.Requests.Any(r => r.Name == "FreCmyStart"), 300));

		GameSession.Tap("m_ResetBossBtn");
		Assert.Equal(UI_InfoType.FreeCompanyBossResetUI, GameSession.Screen);
		UI_FreeCompanyBossResetInfo reset = (UI_FreeCompanyBossResetInfo)UIManager.instance.NowUiBase();
		reset.m_ResetBtn.SimulateClick();
		// The reset replaces the first boss; its monster index becoming 1290 shows that the reply
		// was applied.
		Assert.True(FrameLoop.RunUntil(() => FreeCompanyManager_2.instance.freeCompanyList[0].monIndex == 1290, 300));
		// The reset request goes out with Commit set to false.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "FreCmyBossReset" && r.Fields["Commit"] == "false");
		// Closing the reset window without more must leave the free-company screen on top.
		reset.m_CloseBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);

		GameSession.Tap("m_BackBtn");
		// Backing out of the free company lands on the dungeon map in menu state, not straight in
		// the lobby.
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && GameSession.Screen == UI_InfoType.DungeonMainUI, 600));
		GameSession.ToLobby();
	}

	// The leader's guild battle screen: the vanguard set for the defence, the rank rewards and the history.
	[Fact]
	public void TheGuildLeaderSetsTheVanguardAndLooksUpTheBattleRewardsAndHistory()
	{
		GameSession.ToLobby();
		try
		{
			// With this reply the guild button opens the guild itself.
			GameSession.Server.SetReply("FindBldAlcLst", "{\"Data\":{\"GudIdx\":7}}");
			// The lobby reply lists two members: 2002 first and the player, 1001, second. This
			// member list is what the vanguard check below walks through.
			GameSession.Server.SetReply("BldAlcLobby", "{\"Data\":{\"GudNm\":\"Knights\",\"GudDec\":\"We fight together\",\"GudNoti\":\"Welcome\",\"GudRk\":1,\"GudP\":120,\"NowJoinFlg\":1,\"MinUserLv\":1,\"GudUserID\":1001,\"Sub1UserID\":0,\"Sub2UserID\":0,\"VgdLst\":1,\"RefBlkCo\":0,\"GudMemLst\":[[2002,1,0,\"Leader\",1,10,500,1,0,0,30,0,\"2026-01-01 00:00:00\",0,\"2026-01-01 00:00:00\",0,0],[1001,2,0,\"Player\",3,5,400,1,0,0,30,0,\"2026-01-01 00:00:00\",0,\"2026-01-01 00:00:00\",0,0]],\"GudWspP\":3,\"EncgLst\":[]}}");
			GameSession.Tap("m_aMenu_ListButton[3]");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.GuildMain, 300));
			GameSession.Tap("m_aTabBtn[1]");
			Assert.Equal(UI_InfoType.GuildBattle, GameSession.Screen);

			GameSession.Tap("m_FirstTeamBtn");
			GuildBattleFirstTeamSetUI vanguard = (GuildBattleFirstTeamSetUI)UIManager.instance.NowUiBase();
			Assert.Equal(UI_InfoType.GuildDefenseFirstTeamSet, GameSession.Screen);
			// The set button is visible, which the test expects on this screen for this player.
			Assert.True(vanguard.m_SetBtn.gameObject.activeSelf);
			vanguard.m_AutoSetBtn.SimulateClick();
			vanguard.m_SetBtn.SimulateClick();
			// Every member becomes part of the vanguard once the set reply is handled.
			Assert.True(FrameLoop.RunUntil(() => GuildManager.instance.myGuildData.guildUserList.All(u => u.guildUnitData.bFirst), 300));
			// The vanguard request's member list is checked only for containing the characters "1"
			// and "2".
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BldAlcVanguard" && r.Fields["GudMemLst"].Contains("1") && r.Fields["GudMemLst"].Contains("2"));
			// Any popup raised by the set is closed so the out button can be clicked.
			PopUpManager.instance.releaseAllPopUp();
			vanguard.m_OutBtn.SimulateClick();
			FrameLoop.Run(2);

			GameSession.Tap("m_RewardRuleBtn");
			Assert.Equal(UI_InfoType.GuildBattleUserReward, GameSession.Screen);
			GuildBattleRewardListItem[] rewards = UnityEngine.Object.FindObjectsOfType<GuildBattleRewardListItem>();
			Assert.Equal(5, rewards.Length);
			// Sorted by height, the lowest row comes first and shows rank 50. The highest row
			// comes last and pays 100000 gold.
			Assert.Equal("50", rewards.OrderBy(r => r.transform.localPosition.y).First().m_RankText.text);
			Assert.Equal("100000", rewards.OrderBy(r => r.transform.localPosition.y).Last().m_GoldNumText.text);
			UIManager.instance.TouchBackUIBtn();

			GameSession.Tap("m_BtnArr[2]");
			Assert.Equal(UI_InfoType.GuildBattleHistory, GameSession.Screen);
			// History rows are built after a reply, so the test waits for all three.
			Assert.True(FrameLoop.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GuildBattleHistoryListItem>().Length == 3, 300));
			// Sorting by descending height lists the rows from top to bottom.
			GuildBattleHistoryListItem[] history = UnityEngine.Object.FindObjectsOfType<GuildBattleHistoryListItem>().OrderByDescending(h => h.transform.localPosition.y).ToArray();
			Assert.Equal(new[] { GuildBattleHistoryType.Defence, GuildBattleHistoryType.Offence, GuildBattleHistoryType.Defence }, history.Select(h => h.type));
			UI_GuildBattleHistory historyUI = (UI_GuildBattleHistory)UIManager.instance.NowUiBase();
			// The offence tab filters the same rows; hidden rows stay in the scene, so the next
			// check counts only active ones.
			historyUI.m_TypeTabBtn[(int)GuildBattleHistoryType.Offence].SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(new[] { GuildBattleHistoryType.Offence }, UnityEngine.Object.FindObjectsOfType<GuildBattleHistoryListItem>().Where(h => h.gameObject.activeInHierarchy).Select(h => h.type));
			historyUI.m_OutBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.GuildBattle, GameSession.Screen);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			// The guild index is reset because the guild replies put the player in guild 7.
			UserMain.instance.GuildIdx = 0;
		}
		GameSession.ToLobby();
	}

	[Fact]
	public void TheFreeCompanyBossFallsToTheHeroesAndItsRewardIsShown()
	{
		GameSession.ToLobby();
		try
		{
			// A boss left with 1 HP of 300 from an earlier fight.
			GameSession.Server.SetReply("FreCmyEnter", "{\"Data\":{\"FreCmyLst\":[{\"LstIdx\":0,\"BossGrd\":1,\"AssetIdx\":1280,\"MaxHP\":500,\"HP\":500,\"GetFlg\":1,\"DrGold\":0,\"MonRsCnt\":0,\"DrEtcItLst\":[]},{\"LstIdx\":1,\"BossGrd\":1,\"AssetIdx\":2560,\"MaxHP\":300,\"HP\":1,\"GetFlg\":0,\"DrGold\":100,\"MonRsCnt\":0,\"DrEtcItLst\":[[1,2]]}],\"FreCmyRstTime\":\"2026-01-01 00:00:00\",\"MonLst\":[1,3]}}");
			GameSession.TouchDungeonBuilding(DungeonMapType.Guardian);
			// The fight runs on its own after the map touch; the frame limit covers the whole
			// fight.
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.FreeCompanyResultUI, 3000), FreeCompanyManager_2.instance.freeCompanyState.ToString());
			// The reward request names the second list entry, the one with 1 HP left.
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "FreCmyRwd" && r.Fields["LstIdx"] == "1" && r.Fields["Reward"] == "true");
			UI_FreeCompanyResult result = (UI_FreeCompanyResult)UIManager.instance.NowUiBase();
			// The 100 gold comes from the boss's DrGold.
			Assert.Equal("100", result.m_GetGoldNumText.text);
			Assert.Equal(new[] { 1, 2 }, FreeCompanyManager_2.instance.resultItemDic.Keys.OrderBy(k => k));
			// Key 1 holds a single entry with count 2, the (1, 2) drop from the reply.
			Assert.Equal(2, FreeCompanyManager_2.instance.resultItemDic[1].Single().itemCount);

			result.m_GetItemBtn.SimulateClick();
			FrameLoop.Run(2);
			// Taking the items with no living boss left moves the state to AllClear.
			Assert.Equal(FreeCompanyState.AllClear, FreeCompanyManager_2.instance.freeCompanyState);
			Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);
			// The reset count now reads 0/1.
			Assert.Equal("0/1", UnityEngine.Object.FindObjectOfType<FreeCompanyUI_2>().m_ResetCountText.text);

			// The got-items list shows the boss killed, its gold and what it dropped.
			UnityEngine.Object.FindObjectOfType<FreeCompanyUI_2>().m_GetItemBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.FreeCompanyGetItemUI, GameSession.Screen);
			FreeCompanyGetItemHis his = Assert.Single(UnityEngine.Object.FindObjectsOfType<FreeCompanyGetItemHis>());
			Assert.Equal("Goblin King", his.m_BossInfoWindow.m_BossNameText.text);
			Assert.Equal("100", his.m_GetGoldText.text);
			Item_IconObj drop = Assert.Single(his.GetComponentsInChildren<Item_IconObj>());
			// The history icon shows etc item 1 with 2 held, the same drop as in the reply.
			Assert.Equal((MoneyType.EtcIt, 1, 2L), (drop.type, drop.tableID, drop.have));
			((FreeCompanyGetItemUI)UIManager.instance.NowUiBase()).m_CloseBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.InGameFreeCompanyUI_2, GameSession.Screen);
		}
		finally
		{
			GameSession.Server.ClearReplies();
		}
		// The back tap comes after the finally block, so it runs only when the test passed. After
		// a failure, the next test's ToLobby rebuilds the lobby.
		GameSession.Tap("m_BackBtn");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && GameSession.Screen == UI_InfoType.DungeonMainUI, 600));
		GameSession.ToLobby();
	}

	[Fact]
	public void ATownRoomPutToWorkWithAHeroGivesItsRewardWhenTheWorkIsDone()
	{
		GameSession.ToLobby();
		// These balances are saved and written back at the end. That happens outside a finally
		// block, so it only happens when every check passes.
		long gold = UserMain.instance.playerPoint(MoneyType.Gold), pdCnt = UserMain.instance.playerPoint(MoneyType.PdCnt);
		int potions = UserMain.instance.get_EtcItemCount(3);
		GameSession.TouchDungeonBuilding(DungeonMapType.Alchemy);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));
		// With no room at work there is nothing to plunder with: the town's notice shows.
		GameSession.Tap("m_AttackBtn");
		TimePopControl notice = UnityEngine.Object.FindObjectOfType<TimePopControl>();
		// The notice text is entry 2 of the town texts.
		Assert.Equal(TextData.TownText[2], notice.infoText.text);
		// Clicking the notice's mask closes it.
		notice.m_Mask.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.None, 300));
		// Room 1 is the gold mine.
		TownRoomObj goldMine = ((TownUI)UIManager.instance.NowUiBase()).m_TownRoomObjArr[1];
		goldMine.m_aMakeBtn[0].SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.TownMakeUI, GameSession.Screen);
		UI_TownMakeUI make = (UI_TownMakeUI)UIManager.instance.NowUiBase();
		// Hero table ID 1 is picked from the icons under the make screen.
		Unit_IconObj knight = make.GetComponentsInChildren<Unit_IconObj>().First(u => u.m_Data.unitTableID == 1);
		knight.m_UnitIconObj.SimulateClick();
		FrameLoop.Run(2);
		// The party list holds the one chosen hero.
		Assert.Equal(new[] { 1 }, make.partyUnitTableList);

		make.m_StageStart.SimulateClick();
		FrameLoop.Run(2);
		// A confirm popup may or may not appear, so the test taps yes only when one is open.
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));
		// Room 1 starts type-1 work for one hour with hero 1; the hero list is sent as "[1]".
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "AlbaStart" && r.Fields["AlbaIdx"] == "1" && r.Fields["AlbaKind"] == "1" && r.Fields["AlbaHour"] == "1" && r.Fields["MonLst"] == "[1]");
		TownData room = TownManager.instance.townDataList[1];
		// The room is already complete when the town screen comes back, so the reward can be taken
		// at once.
		Assert.True(room.bMake && room.bComplete);
		Assert.Equal(TownType.GoldMine, room.townType);

		goldMine.m_RewardBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 300));
		// The reward is 500 gold.
		Assert.Equal(500, PopUpManager.instance.rewardItemList.Single(i => i.itemIconType == MoneyType.Gold).itemCount);
		// The expected 50500 is 50000 plus the 500 reward, so this test counts on holding 50000
		// gold at its start.
		Assert.Equal(50500, UserMain.instance.playerPoint(MoneyType.Gold));
		// The reward also adds 4 of etc item 3.
		Assert.Equal(potions + 4, UserMain.instance.get_EtcItemCount(3));
		// Taking the reward clears the room's working flag.
		Assert.False(room.bMake);
		UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);
		UserMain.instance.updateSeverPoint(MoneyType.PdCnt, pdCnt);
		UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 3, potions);
		GameSession.ToLobby();
	}

	// The gold mine (room 1) at work.
	static void SetPlunderReplies()
	{
		GameSession.Server.SetReply("AlbaEnter", "{\"Data\":{\"AlbaLst\":{\"1\":{\"MonLst\":[1],\"StartTime\":\"2026-01-01 00:00:00\",\"AlbaHour\":1,\"AlbaKind\":1}}}}");
	}

	/// <summary>
	/// Expects SetPlunderReplies to have run first: without a working room, the attack button shows
	/// the notice and the wait for the list popup fails.
	/// </summary>
	static void OpenPlunderList()
	{
		GameSession.TouchDungeonBuilding(DungeonMapType.Alchemy);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownUI, 300));
		GameSession.Tap("m_AttackBtn");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TownAtkLstPopup, 300));
	}

	[Fact]
	public void APlunderFightsTheRivalsTownRoomsAndShowsTheLootThenGoesBackToTheTown()
	{
		GameSession.ToLobby();
		long pdCnt = UserMain.instance.playerPoint(MoneyType.PdCnt), gold = UserMain.instance.playerPoint(MoneyType.Gold);
		try
		{
			SetPlunderReplies();
			OpenPlunderList();
			// Only active rows count, because the list may keep hidden rows.
			TownAttackListItem raider = UnityEngine.Object.FindObjectsOfType<TownAttackListItem>().First(r => r.gameObject.activeInHierarchy && r.m_UserNameText.text == "Raider");
			raider.m_AttackBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.TownBattleUI, 300));
			// The plunder start request targets user 2002.
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "PlunderStart" && r.Fields["Target"] == "2002");
			// After the plunder starts, 4 plunder counts are expected to be left.
			Assert.Equal(4, UserMain.instance.playerPoint(MoneyType.PdCnt));
			TownBattleUI battle = (TownBattleUI)UIManager.instance.NowUiBase();
			Assert.Equal("Raider", battle.m_UserNameText.text);
			Assert.Equal("12", battle.m_UserLevelText.text);
			TownBattleRoomObj goldMine = battle.m_TownBattleRoomObjArr[1];
			Assert.Equal("3400", goldMine.m_EnemyBattlePointText.text);
			// Only hero 1 works in the gold mine, so the player's side shows that hero's power.
			Assert.Equal(UserMain.instance.get_UnitData(1).power.ToString(), goldMine.m_MyBattlePointText.text);

			// The rooms fight in turn: room 1 is won, then room 2 is lost, and room 0 ends with no
			// fight. Each wait gives its room the time it needs.
			Assert.True(FrameLoop.RunUntil(() => goldMine.get_TownBattleRoomState() == TownBattleRoomState.Win, 600));
			Assert.True(FrameLoop.RunUntil(() => battle.m_TownBattleRoomObjArr[2].get_TownBattleRoomState() == TownBattleRoomState.Lose, 600));
			Assert.Equal(TownBattleRoomState.End, battle.m_TownBattleRoomObjArr[0].get_TownBattleRoomState());
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TownAttackResultPopUp, 900));
			Assert.Equal(250, TownManager.instance.getItemDataList.Single(i => i.itemIconType == MoneyType.Gold).itemCount);
			// 50250 is 50000 plus the 250 gold loot.
			Assert.Equal(50250, UserMain.instance.playerPoint(MoneyType.Gold));
			UnityEngine.Object.FindObjectOfType<TownAttackResultPopControl>().m_OkBtn.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(UI_InfoType.TownUI, GameSession.Screen);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			UserMain.instance.updateSeverPoint(MoneyType.PdCnt, pdCnt);
			UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);
		}
		GameSession.ToLobby();
	}

	[Fact]
	public void TheTownListsRivalsToPlunderAndShowsTheAttackAndDefenceLog()
	{
		GameSession.ToLobby();
		long pdCnt = UserMain.instance.playerPoint(MoneyType.PdCnt);
		int held = UserMain.instance.get_EtcItemCount(2);
		try
		{
			SetPlunderReplies();
			// Log times are taken from the game's own clock, so the entries count as recent.
			string now = TimeManager.instance.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// One log entry is a type 1 win over Raider that dropped (2, 1); the other is a type 0
			// loss against Thief.
			GameSession.Server.SetReply("PlunderLog", "{\"Data\":{\"PlunderLst\":[{\"Type\":1,\"UserID\":2002,\"UserLv\":12,\"NkNm\":\"Raider\",\"WinFlg\":1,\"DrEtcItLst\":[[2,1]],\"StartTime\":\"" + now + "\"},{\"Type\":0,\"UserID\":2003,\"UserLv\":20,\"NkNm\":\"Thief\",\"WinFlg\":0,\"StartTime\":\"" + now + "\"}]}}");
			OpenPlunderList();
			TownAttackListItem[] rivals = UnityEngine.Object.FindObjectsOfType<TownAttackListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			// Names are compared sorted because the list order is not checked.
			Assert.Equal(new[] { "Raider", "Thief" }, rivals.Select(r => r.m_UserNameText.text).OrderBy(n => n));
			TownAttackListItem raider = rivals.Single(r => r.m_UserNameText.text == "Raider");
			Assert.Equal("3400", raider.m_AverageBattlePointText.text);
			Assert.Equal("12", raider.m_UserLevelText.text);
			// The second loot column shows 250, the gold amount the plunder test gets from Raider.
			Assert.Equal("250", raider.m_TownGetItemCountText[1].text);
			GameSession.Tap("m_OutBtn");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.None, 300));

			GameSession.Tap("m_DefenceInfoBtn");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TownLopListPopup, 300));
			TownDefenceListItem[] log = UnityEngine.Object.FindObjectsOfType<TownDefenceListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(2, log.Length);
			TownDefenceListItem attack = log.Single(r => r.m_UserNameText.text == "Raider");
			// The type 1 entry is read as an attack.
			Assert.Equal(KindAtkDef.Atk, attack.townDefenceData.AtkFlag);
			Assert.True(attack.townDefenceData.bWin);
			Assert.False(log.Single(r => r.m_UserNameText.text == "Thief").townDefenceData.bWin);
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "PlunderLog");
			// The log only shows the attack's loot: the player got it back then.
			Assert.Equal(held, UserMain.instance.get_EtcItemCount(2));
		}
		finally
		{
			GameSession.Server.ClearReplies();
			UserMain.instance.updateSeverPoint(MoneyType.PdCnt, pdCnt);
		}
		GameSession.ToLobby();
	}
}
