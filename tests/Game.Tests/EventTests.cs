using System.Linq;
using UnityEngine;
using Xunit;

public class EventTests
{
	static T Find<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	// The login bonus (50 gems, GetAllMsnEvLst) is listed on the special event screen and taken once.
	[Fact]
	public void ALoginEventRewardIsTakenOnceFromTheEventScreen()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_SpecialEventBtn");
			Assert.Equal(UI_InfoType.EventUI, GameSession.Screen);
			EventBtnListItem tab = Find<EventBtnListItem>();
			Assert.Equal(KEventType.LoginEvent, tab.eventType);
			Assert.True(tab.m_Alarm.activeSelf);
			Assert.Equal("Login Bonus", Find<UI_Event>().m_evtTitleText.text);

			LoginEventListItem row = Find<LoginEventListItem>();
			Assert.True(row.m_CmdBtn.enabled);
			row.m_CmdBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => !row.m_CmdBtn.enabled, 120), "no reward");
			Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "GetLgnEvRwd").Fields["EvIdx"]);
			Assert.Equal(350, UserMain.instance.playerPoint(MoneyType.GoBell));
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
			Assert.Equal(1, pass.GwFlg);
			GameSession.Server.SetReply("GetMissionReward", "{\"Data\":{\"ItTp\":2,\"ItIdx\":0,\"ItNum\":" + (goBell + 30) + ",\"WtBell\":" + wtBell + "}}");
			GameSession.Tap("m_GrowBtn");
			Assert.Equal(UI_InfoType.GrowEventUI, GameSession.Screen);
			GrowEventUI screen = Find<GrowEventUI>();
			Assert.True(screen.m_CheckIcon.activeSelf);
			Assert.False(screen.m_BuyBtn.enabled);

			GrowEventListItem[] rows = Object.FindObjectsOfType<GrowEventListItem>().Where(r => r.gameObject.activeInHierarchy).ToArray();
			Assert.Equal(5, rows.Length);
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
			pass.RwdIDX = rwdIdx;
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
		}
	}
}
