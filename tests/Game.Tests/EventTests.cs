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
}
