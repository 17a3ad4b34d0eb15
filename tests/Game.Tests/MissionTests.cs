using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static T Find<T>(System.Func<T, bool> match) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(match);
	}

	[Fact]
	public void AClearedDailyMissionPaysItsRewardAndLeavesTheList()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_aMenu_ListButton[2]");
		Assert.Equal(UI_InfoType.MissionList_Mission, GameSession.Screen);

		MissionListItem row = Find<MissionListItem>(r => r.gameObject.activeInHierarchy && r.data != null && r.data.idx == 1002);
		Assert.Equal("Clear an elite stage", row.missionLabel.text);
		Assert.Equal("1/1", row.missionProcessText.text);
		row.btn_command.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 120));

		Assert.Equal("1002", GameSession.Server.Requests.Last(r => r.Name == "GetMissionReward").Fields["MsnIdx"]);
		Assert.Equal(310, UserMain.instance.playerPoint(MoneyType.GoBell));
		Assert.DoesNotContain(MissionManager.instance.get_MissionList(MissionType.Daily), m => m.idx == 1002);
		Assert.DoesNotContain(Object.FindObjectsOfType<MissionListItem>(), r => r.gameObject.activeInHierarchy && r.data.idx == 1002);

		// the daily bonus gauge is full (5/5): its reward is taken once, then the button gives way
		PopUpManager.instance.releaseAllPopUp();
		Assert.Equal("5/5", Find<MissionMainUI>(u => true).m_SpGaugeInfoText.text);
		GameSession.Tap("m_SpRewardButton");
		Assert.Equal("0", GameSession.Server.Requests.Last(r => r.Name == "GetMsnComRwd").Fields["RwdMsnTp"]);
		Assert.Equal(50, UserMain.instance.VIPPoint);
		Assert.False(Find<MissionMainUI>(u => true).m_SpRewardButton.gameObject.activeSelf);
	}
}
