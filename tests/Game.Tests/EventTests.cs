/*
 * Exercises the special event, level pass and 7-day challenge screens end to end. Each test starts
 * at the lobby and sets the balance or scripted server replies it needs. It then taps into a
 * screen and checks the recorded request, the new balance, the event state and the tab alarm. Find
 * and Item return the first matching component whose object is active in the hierarchy, or null
 * when there is none; the server-time test relies on that null. The finally blocks restore the
 * values saved at the start, so a failed assertion still leaves them as they were.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests
{
	static T Find<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	static T Item<T>(System.Func<T, bool> match) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && match(c));
	}

	static GameServer.ReceivedRequest Last(string name)
	{
		// Enumerable.Last throws when no request of that name was recorded, so a missing request
		// fails the test here.
		return GameSession.Server.Requests.Last(r => r.Name == name);
	}

	static EventBtnListItem OpenTab(KEventType type)
	{
		// If no tab of that type is listed, tab is null and the click that follows throws.
		GameSession.Tap("m_SpecialEventBtn");
		EventBtnListItem tab = Item<EventBtnListItem>(t => t.eventType == type);
		tab.m_Button.SimulateClick();
		FrameLoop.Run(2);
		return tab;
	}

	// The login bonus (50 gems, GetAllMsnEvLst) is listed on the special event screen and taken once.
	[Fact]
	public void ALoginEventRewardIsTakenOnceFromTheEventScreen()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			// Setting gems to 300 makes the 50-gem bonus give exactly 350.
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_SpecialEventBtn");
			Assert.Equal(UI_InfoType.EventUI, GameSession.Screen);
			EventBtnListItem tab = Item<EventBtnListItem>(t => t.eventType == KEventType.LoginEvent);
			Assert.True(tab.m_Alarm.activeSelf);
			Assert.Equal("Login Bonus", Find<UI_Event>().m_evtTitleText.text);

			LoginEventListItem row = Find<LoginEventListItem>();
			Assert.True(row.m_CmdBtn.enabled);
			row.m_CmdBtn.SimulateClick();
			// The claim completes over later frames. The command button turning disabled marks the
			// end, and up to 120 frames are allowed.
			Assert.True(FrameLoop.RunUntil(() => !row.m_CmdBtn.enabled, 120), "no reward");
			Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "GetLgnEvRwd").Fields["EvIdx"]);
			Assert.Equal(350, UserMain.instance.playerPoint(MoneyType.GoBell));
			// Claiming the bonus closes login event 1 and clears the tab alarm. This test does not
			// reopen the event; the server-time test saves and restores that state.
			Assert.Equal(KEventComSta.Closed, EventManager.instance.get_LoginEventData(1).getEventState());
			Assert.False(tab.m_Alarm.activeSelf);
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}

	// The level pass (GwEvt, bought) opens from the lobby; its first level reward is claimed once, in order.
	[Fact]
	public void ALevelPassRewardIsClaimedFromTheGrowEventScreen()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell), wtBell = UserMain.instance.playerPoint(MoneyType.WtBell);
		LevelEventData pass = EventManager.instance.levelEventData;
		int rwdIdx = pass.RwdIDX;
		try
		{
			// The pass is already bought (GwFlg 1), so the screen shows its check icon and the buy
			// button is disabled.
			Assert.Equal(1, pass.GwFlg);
			// ItNum carries goBell + 30, the balance expected after the claim, and WtBell is sent
			// back unchanged. This reply stays in place until ClearReplies runs in the finally
			// block.
			GameSession.Server.SetReply("GetMissionReward", "{\"Data\":{\"ItTp\":2,\"ItIdx\":0,\"ItNum\":" + (goBell + 30) + ",\"WtBell\":" + wtBell + "}}");
			GameSession.Tap("m_GrowBtn");
			Assert.Equal(UI_InfoType.GrowEventUI, GameSession.Screen);
			GrowEventUI screen = Find<GrowEventUI>();
			Assert.True(screen.m_CheckIcon.activeSelf);
			Assert.False(screen.m_BuyBtn.enabled);

			GrowEventListItem[] rows = Object.FindObjectsOfType<GrowEventListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(5, rows.Length);
			// The row with the highest local y is the first level reward, mission 7101.
			GrowEventListItem first = rows.OrderByDescending(r => r.transform.localPosition.y).First();
			Assert.False(first.m_CheckImg.activeSelf);
			FrameLoop.Run(2);
			first.m_CmdBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => first.m_CheckImg.activeSelf, 120), "no reward");
			Assert.Equal("7101", GameSession.Server.Requests.Last(r => r.Name == "GetMissionReward").Fields["MsnIdx"]);
			Assert.Equal(7101, pass.RwdIDX);
			Assert.Equal(goBell + 30, UserMain.instance.playerPoint(MoneyType.GoBell));
		}
		finally
		{
			GameSession.Server.ClearReplies();
			// RwdIDX is put back because the claim moves it to 7101.
			pass.RwdIDX = rwdIdx;
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}

	// The festival's missions (GetAllMsnEvLst, counts from GetMsnEvLst) share one tab; only the one whose count is reached pays.
	[Fact]
	public void AMissionEventPaysOnlyTheMissionWhoseCountIsReached()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			// Starting from 300 gems, mission 1's 30-gem reward gives 330. Mission 2 stands at 4
			// of 10, so its button stays disabled.
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			EventBtnListItem tab = OpenTab(KEventType.MissionEvent);
			Assert.True(tab.m_Alarm.activeSelf);
			Assert.Equal("Hunting Festival", Find<UI_Event>().m_evtTitleText.text);
			MissionEventListItem done = Item<MissionEventListItem>(r => r.m_MissionEventData.nIDX == 1);
			MissionEventListItem open = Item<MissionEventListItem>(r => r.m_MissionEventData.nIDX == 2);
			Assert.Equal("Clear normal stages " + TextData.Green("(3/3)"), done.m_EventText.text);
			Assert.Equal("Clear normal stages " + TextData.Green("(4/10)"), open.m_EventText.text);
			Assert.False(open.m_CmdBtn.enabled);

			done.m_CmdBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => !done.m_CmdBtn.enabled, 120), "no reward");
			Assert.Equal("1", Last("GetMsnEvRwd").Fields["MsnEvIdx"]);
			Assert.Equal(330, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.Equal(PopUpUI.RewardPopUp, GameSession.Popup);
			Assert.Equal(KEventComSta.RewardCom, EventManager.instance.get_MissionEventData(1).getEventState());
			Assert.False(tab.m_Alarm.activeSelf);
		}
		finally
		{
			// Mission 1 is set back to Run after the claim left it at RewardCom.
			EventManager.instance.update_EventDataComState(KEventType.MissionEvent, 1, KEventComSta.Run);
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}

	// The game's clock follows the server time (GetSerTm): the festival, seen before its start, is listed once it starts.
	[Fact]
	public void AMissionEventSeenBeforeItsStartIsListedOnceItStarts()
	{
		GameSession.ToLobby();
		KEventComSta login = EventManager.instance.get_LoginEventData(1).getEventState();
		try
		{
			// With the server clock set before the festival starts, no MissionEvent tab is listed,
			// so Item returns null.
			GameSession.SetServerTime(new System.DateTime(1999, 12, 31, 23, 0, 0));
			GameSession.Tap("m_SpecialEventBtn");
			Assert.Null(Item<EventBtnListItem>(t => t.eventType == KEventType.MissionEvent));
			GameSession.ToLobby();

			// After returning to the lobby with the current time, the festival tab is listed.
			GameSession.SetServerTime(System.DateTime.Now);
			GameSession.Tap("m_SpecialEventBtn");
			Assert.NotNull(Item<EventBtnListItem>(t => t.eventType == KEventType.MissionEvent));
		}
		finally
		{
			GameSession.SetServerTime(System.DateTime.Now);
			// The login bonus stays closed once closed (LoginEventData); it gets back the state it had.
			EventManager.instance.update_EventDataComState(KEventType.LoginEvent, 1, login);
		}
		GameSession.ToLobby();
	}

	// The exchange (ChgItemLst, needs in BuyItemLst, rewards in ItemLst) takes 2 weapon materials for 20 gems, once.
	[Fact]
	public void ATradeEventSwapsMaterialsForGemsOnce()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		// The count of upgrade material 1 is saved so the finally block can restore it.
		int mats = UserMain.instance.get_UpgradeUnitMatCount(1);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			// Holding exactly the two materials the trade needs shows 2 / 2. After the trade, 0
			// materials are left and 300 gems plus 20 gives 320.
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 1, 2);
			EventBtnListItem tab = OpenTab(KEventType.TradeEvent);
			Assert.True(tab.m_Alarm.activeSelf);
			Assert.Equal("Material Exchange", Find<UI_Event>().m_evtTitleText.text);
			TradeEventListItem row = Find<TradeEventListItem>();
			Assert.Equal("2 / 2", row.m_ItemIconTr.GetComponentsInChildren<Item_IconObj>()[0].m_GachaName.text);

			row.m_CmdBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => !row.m_CmdBtn.enabled, 120), "not traded");
			Assert.Equal("1", Last("BuyChgItem").Fields["ShopIdx"]);
			Assert.Equal(0, UserMain.instance.get_UpgradeUnitMatCount(1));
			Assert.Equal(320, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.Equal(KEventComSta.RewardCom, EventManager.instance.get_TradeEventData(1).getEventState());
			Assert.False(tab.m_Alarm.activeSelf);
		}
		finally
		{
			EventManager.instance.get_TradeEventData(1).BuyFlag = 1;
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 1, mats);
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}

	// A new day's mission list (GetAllMsnLst) holds the 7-day challenge: the lobby shows its button, and
	// the cleared day is paid once.
	[Fact]
	public void TheSevenDayChallengePaysTheClearedDayOnce()
	{
		GameSession.ToLobby();
		UserMain user = UserMain.instance;
		long goBell = user.playerPoint(MoneyType.GoBell);
		try
		{
			// The mission list is replaced with seven 7-day missions, 9001 to 9007. The test
			// expects day 1 to be already checked and day 2 to be payable.
			GameSession.Server.SetReply("GetAllMsnLst", "{\"Data\":{\"InitMsnLst\":{\"Data\":[[9001,1,2],[9002,1,1],[9003,0,0],[9004,0,0],[9005,0,0],[9006,0,0],[9007,0,0]]}}}");
			// As with the level pass, ItNum is the gem total after the claim, goBell + 70. Level,
			// experience and WtBell are sent back as they are.
			GameSession.Server.SetReply("GetMissionReward", "{\"Data\":{\"ItTp\":2,\"ItIdx\":0,\"ItNum\":" + (goBell + 70)
				+ ",\"UserLv\":" + user.playerLv + ",\"UserExp\":" + user.playerExp + ",\"WtBell\":" + user.playerPoint(MoneyType.WtBell) + "}}");
			// This asks for the mission lists again; the scripted reply fills Challenge7 with
			// seven missions over the next frames.
			MissionManager.instance.get_AllEventData(null);
			Assert.True(FrameLoop.RunUntil(() => MissionManager.instance.get_MissionList(MissionType.Challenge7).Count == 7, 120), "no missions");
			GameSession.Tap("m_SpecialEventBtn");
			UIManager.instance.TouchBackUIBtn();   // the lobby shows the challenge button again
			Assert.True(Find<LobbyUI3>().m_ChallengeAlarm.activeSelf);
			GameSession.Tap("m_Challenge7Btn");
			Assert.Equal(UI_InfoType.Challenge7, GameSession.Screen);

			// Sorting by mission index makes days[0] the first day, because FindObjectsOfType has
			// no set order.
			Challenge7ListItemRH[] days = Object.FindObjectsOfType<Challenge7ListItemRH>().OrderBy(d => d.missionData.idx).ToArray();
			Assert.True(days[0].m_CheckIcon.activeSelf);
			Assert.False(days[1].m_CheckIcon.activeSelf);
			days[2].m_ItemTouchEvent.SimulateClick();   // a day not cleared pays nothing
			days[1].m_ItemTouchEvent.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => days[1].m_CheckIcon.activeSelf, 120), "no reward");
			Assert.Equal("9002", Last("GetMissionReward").Fields["MsnIdx"]);
			// Exactly one 900x reward request proves the tap on day 3 sent none, so only day 2 was
			// paid.
			Assert.Single(GameSession.Server.Requests, r => r.Name == "GetMissionReward" && r.Fields["MsnIdx"].StartsWith("900"));
			Assert.Equal(goBell + 70, user.playerPoint(MoneyType.GoBell));
			Assert.False(MissionManager.instance.onChallengeAlram);
		}
		finally
		{
			GameSession.Server.ClearReplies();
			// With the scripted replies cleared, the lists are fetched again. The test waits up to
			// 120 frames for the 7-day list to empty but does not fail if it stays filled.
			MissionManager.instance.get_AllEventData(null);
			FrameLoop.RunUntil(() => MissionManager.instance.get_MissionList(MissionType.Challenge7).Count == 0, 120);
			user.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}
}
