/*
 * Tests mission rewards, the mission-complete popup, the new-menu notice on level up, world star
 * rewards and the sort of the total mission list. The tests drive the game's UI and managers and
 * read the requests the game sent. Tests that change points, levels or missions put them back at
 * the end, some in finally blocks, because the session is shared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	/// <summary>
	/// Returns the first loaded component of T that match accepts, or null; callers filter on
	/// activeInHierarchy to skip inactive copies.
	/// </summary>
	static T Find<T>(System.Func<T, bool> match) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(match);
	}

	[Fact]
	public void AClearedDailyMissionPaysItsRewardAndLeavesTheList()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		GameSession.Tap("m_aMenu_ListButton[2]");
		Assert.Equal(UI_InfoType.MissionList_Mission, GameSession.Screen);

		// Mission 1002's row shows its count as 1/1, so its button claims the reward.
		MissionListItem row = Find<MissionListItem>(r => r.gameObject.activeInHierarchy && r.data != null && r.data.idx == 1002);
		Assert.Equal("Clear an elite stage", row.missionLabel.text);
		Assert.Equal("1/1", row.missionProcessText.text);
		row.btn_command.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 120));

		// The claim sends GetMissionReward with MsnIdx 1002; GoBell then reads 310, and the
		// mission leaves both the daily list and the visible rows.
		Assert.Equal("1002", GameSession.Server.Requests.Last(r => r.Name == "GetMissionReward").Fields["MsnIdx"]);
		Assert.Equal(310, UserMain.instance.playerPoint(MoneyType.GoBell));
		Assert.DoesNotContain(MissionManager.instance.get_MissionList(MissionType.Daily), m => m.idx == 1002);
		Assert.DoesNotContain(Object.FindObjectsOfType<MissionListItem>(), r => r.gameObject.activeInHierarchy && r.data.idx == 1002);

		// the daily bonus gauge is full (5/5): its reward is taken once, then the button gives way
		PopUpManager.instance.releaseAllPopUp();
		Assert.Equal("5/5", Find<MissionMainUI>(u => true).m_SpGaugeInfoText.text);
		// The gauge reward is requested with RwdMsnTp "0"; VIPPoint then reads 50, and the button
		// is hidden so the reward cannot be taken twice.
		GameSession.Tap("m_SpRewardButton");
		Assert.Equal("0", GameSession.Server.Requests.Last(r => r.Name == "GetMsnComRwd").Fields["RwdMsnTp"]);
		Assert.Equal(50, UserMain.instance.VIPPoint);
		Assert.False(Find<MissionMainUI>(u => true).m_SpRewardButton.gameObject.activeSelf);
		// Sets GoBell back to the value read at the start.
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
	}

	// Any reply may carry mission progress (MsnLst): a count that finishes a mission announces it by name.
	[Fact]
	public void AMissionFinishedByAReplyIsAnnouncedByName()
	{
		GameSession.ToLobby();
		try
		{
			// The frame list reply is made to carry MsnLst with mission 1005 at count 1, which
			// finishes that mission.
			GameSession.Server.SetReply("GetTbnLst", "{\"Data\":{\"thumbnails\":[[90,0],[6,0],[0,0]],\"MsnLst\":[[1005,1]]}}");
			GameSession.Tap("m_UserInfoBtn");
			GameSession.Tap("m_ChangeBorder");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.MissionComPopup, 60), "no mission popup");
			MissionComPopup pop = Find<MissionComPopup>(p => true);
			Assert.Equal("Summon a hero", pop.infoText.text);
			Assert.Equal(MissionSta.Clear, MissionManager.instance.getDialyMissionData(MissionType.Daily, 1005).sta);
			// Clicking the popup's mask closes it, and two frames let it go.
			pop.m_Mask.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal(PopUpUI.None, GameSession.Popup);
		}
		finally
		{
			// The finally clears the canned reply and reopens mission 1005 with a zero count, so
			// other tests find it unfinished.
			GameSession.Server.ClearReplies();
			MissionData summon = MissionManager.instance.getDialyMissionData(MissionType.Daily, 1005);
			summon.sta = MissionSta.Open;
			summon.upDateMissionCount(0);
		}
	}

	// Level 28 opens the network mode: after the level-up popup, the new menu is shown by its icon and title.
	[Fact]
	public void ALevelThatOpensAMenuAnnouncesIt()
	{
		GameSession.ToLobby();
		int level = UserMain.instance.playerLv;
		int exp = UserMain.instance.playerExp;
		System.Reflection.FieldInfo userLevel = typeof(UserMain).GetField("m_UserLevel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		try
		{
			// m_UserLevel is private, so it is set to 27 by reflection; updatePlayerLvExp then
			// sees a rise from 27 to 28 and shows the level-up popup first.
			userLevel.SetValue(UserMain.instance, 27);
			UserMain.instance.updatePlayerLvExp(28, exp);
			Assert.Equal(PopUpUI.TeamLevelUpPop, GameSession.Popup);
			GameSession.Tap("m_OkBtn");
			Assert.Equal(PopUpUI.NewMenuOpenPopup, GameSession.Popup);
			NewMenuOpenPopup pop = Find<NewMenuOpenPopup>(p => p.gameObject.activeInHierarchy);
			Assert.Equal("UIInfoText 89", pop.m_MenuNameText.text);   // UI_InfoType.NetDungeonMainUI
			Assert.Equal("OpenIcon_10", pop.m_OpenIconSp.CurrentSprite.name);
			GameSession.Tap("m_OkBtn");
			Assert.Equal(PopUpUI.None, GameSession.Popup);
		}
		finally
		{
			// Restores level and exp, then reruns the private updateMaxWtBellPoint and the tap
			// data, which are worked out from the level.
			userLevel.SetValue(UserMain.instance, level);
			UserMain.instance.updatePlayerLvExp(level, exp);
			typeof(UserMain).GetMethod("updateMaxWtBellPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(UserMain.instance, null);
			TapManager.instance.updateTapData();
		}
	}

	[Fact]
	public void AStarRewardOfTheWorldIsClaimedOnce()
	{
		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		GameData.AchieveDungeonType = DungeonType.Normal;
		GameData.AchieveWorldNum = 1;
		// The popup reads the world from GameData, so the dungeon type and world number are set
		// before the popup is added.
		PopUpManager.instance.addPopDialog(PopUpUI.ClearStarAchievePopUp, new PopupData(PopupType.Notice, string.Empty));
		FrameLoop.Run(2);
		ClearStarAchieveObj[] rewards = Object.FindObjectsOfType<ClearStarAchieveObj>();
		ClearStarAchieveObj second = rewards.First(o => o.achieveTable.achieveIndex == 130);
		// Reward 131 is disabled at this star count, while 130 is the one claimed next.
		Assert.False(rewards.First(o => o.achieveTable.achieveIndex == 131).m_GetBtn.enabled);   // 40 stars of 48

		second.m_GetBtn.SimulateClick();
		FrameLoop.Run(5);
		// Claiming sends AchiIdx 130 and leaves 350 GoBell; the button is disabled and the done
		// image shown, while 129 stays claimable.
		Assert.Equal("130", GameSession.Server.Requests.Last(r => r.Name == "GetAchiReward").Fields["AchiIdx"]);
		Assert.Equal(350, UserMain.instance.playerPoint(MoneyType.GoBell));
		Assert.False(second.m_GetBtn.enabled);
		Assert.True(second.m_ComImg.activeSelf);
		Assert.True(rewards.First(o => o.achieveTable.achieveIndex == 129).m_GetBtn.enabled);
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell);
	}

	// The total list shows what can be claimed first, then what is open, closed, done.
	[Fact]
	public void TheTotalMissionListPutsClaimableMissionsFirst()
	{
		GameSession.ToLobby();
		// Each row gives idx, count and state in the order the MissionData constructor reads them.
		System.Collections.Generic.List<MissionData> list = new[] {
			new[] { 3003, 1, (int)MissionSta.Complete }, new[] { 3001, 9, (int)MissionSta.Open },
			new[] { 4001, 10, (int)MissionSta.Clear }, new[] { 3002, 0, (int)MissionSta.Close } }
			.Select(r => new MissionData(r.Cast<object>().ToList())).ToList();
		list.Sort(new MissionCompare(MissionType.Always));
		// Clear comes first, then Open, Close and Complete, giving 4001, 3001, 3002, 3003.
		Assert.Equal(new[] { 4001, 3001, 3002, 3003 }, list.Select(m => m.idx));
	}
}
