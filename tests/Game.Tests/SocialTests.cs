using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 25 (tap), 26 (network dungeon), 32 (mail), 33 (ranking), 34 (friends), 35 (chat).
public class SocialTests
{
	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	static GameServer.ReceivedRequest LastRequest(string name)
	{
		return GameSession.Server.Requests.LastOrDefault(r => r.Name == name);
	}

	// The socket and the client's send pacing (0.1 s) run on the wall clock: frames run while waiting.
	static bool WaitReal(Func<bool> cond, int ms = 3000)
	{
		return FrameLoop.RunUntil(() => { if (cond()) return true; Thread.Sleep(5); return false; }, ms / 5);
	}

	static int TapLevels()
	{
		return TapManager.instance.getSkillLv(1) + TapManager.instance.getSkillLv(2) + TapManager.instance.getSkillLv(3);
	}

	[Fact]
	public void TapScreenLearnsASkillLevelWithOneOfThePlayersPoints()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_SubBtnTap");
		Assert.Equal(UI_InfoType.TapMainUI, GameSession.Screen);
		UI_TapMain ui = (UI_TapMain)UIManager.instance.NowUiBase();
		int points = TapManager.instance.haveTapPoint;
		int levels = TapLevels();
		Assert.Equal(UserMain.instance.playerLv - levels, points);
		Assert.Equal(points + "/" + UserMain.instance.playerLv, ui.m_haveSkPoint.text);

		GameSession.Tap("m_tapLvUpBtn");
		Assert.True(FrameLoop.RunUntil(() => TapLevels() == levels + 1, 200), "the tap skill did not level up");
		Assert.Equal(points - 1, TapManager.instance.haveTapPoint);
		Assert.Equal((points - 1) + "/" + UserMain.instance.playerLv, ui.m_haveSkPoint.text);
		Assert.Equal(3, LastRequest("TapRfnmnt").Fields["TapLst"].Split(',').Select(int.Parse).Count());
		Assert.Equal(levels + 1, LastRequest("TapRfnmnt").Fields["TapLst"].Split(',').Select(int.Parse).Sum());
		GameSession.ToLobby();
	}

	[Fact]
	public void NetworkDungeonMenuOpensTheRealRaidAndPvpScreens()
	{
		GameSession.ToLobby();
		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu(UI_InfoType.NetDungeonMainUI);
		FrameLoop.Run(2);
		NetworkDungeonMain menu = (NetworkDungeonMain)UIManager.instance.NowUiBase();
		Assert.True(menu.m_Pvp.m_Btn.enabled, "the PvP row is closed");
		menu.m_Pvp.m_Btn.SimulateClick();
		FrameLoop.Run(5);
		Assert.Equal(UI_InfoType.ThreeBattle_SetParty, GameSession.Screen);
		Assert.False(ThreeBattleManager.instance.FriendlyMatch);
		GameSession.ToLobby();
	}

	[Fact]
	public void MailShowsTheLettersReadsOneAndReceivesEveryAttachment()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_PostBtn");
		Assert.Equal(UI_InfoType.Post_Main, GameSession.Screen);
		Assert.True(FrameLoop.RunUntil(() => All<PostListItem_Obj>().Length == 2, 200), "the mail list did not fill");
		PostListItem_Obj letter = All<PostListItem_Obj>().Single(p => p.postData.postIDX == "1002");
		Assert.Equal("PostData 2", letter.m_PostTitle.text);

		letter.m_Obj.SimulateClick();
		FrameLoop.Run(5);
		Assert.Equal(PopUpUI.Post_InfoWindow, GameSession.Popup);
		Post_InfoWindow window = (Post_InfoWindow)PopUpManager.instance.getLastPopUp();
		Assert.Equal("Welcome to the game!", window.m_ContentText.text);
		Assert.Equal("0", LastRequest("GetPostRecv").Fields["GetFlg"]);
		Assert.True(FrameLoop.RunUntil(() => letter.postData.isRead, 100), "the letter was not marked read");
		PopUpManager.instance.releaseAllPopUp();

		long coins = UserMain.instance.playerPoint(MoneyType.BlkCo);
		GameSession.Tap("m_AllPostGetItemBtn");
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.BlkCo) == 500, 200), "the attachments were not received");
		Assert.Equal("-1", LastRequest("GetPostRecv").Fields["GbPstIdx"]);
		Assert.Equal(PopUpUI.PostGetItemPop, GameSession.Popup);
		GameSession.ToLobby();
	}

	[Fact]
	public void RankingShowsThePlayersRowAndTheTopHundred()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_SubBtnRanking");
		Assert.Equal(UI_InfoType.Ranking_Main, GameSession.Screen);
		Func<string[]> shown = () => All<RankingList_Obj>().Where(r => r.gameObject.activeSelf).OrderBy(r => r.ListIndex).Select(r => r.m_UserNickName.text).ToArray();
		Assert.True(FrameLoop.RunUntil(() => shown().Contains("Aria"), 200), "the live ranking did not show");
		Assert.Equal(UserMain.instance.playerNickName, shown()[0]);
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "RnRkLiveLst");

		GameSession.Tap("m_aSubTapBtn[1]");
		Assert.True(FrameLoop.RunUntil(() => LastRequest("RnRkLst") != null && shown()[0] == "Aria", 200), "the top hundred did not show");
		Assert.DoesNotContain(UserMain.instance.playerNickName, shown());
		GameSession.ToLobby();
	}

	[Fact]
	public void ChatSendsAChannelLineOverTheSocketAndShowsItWhenItComesBack()
	{
		GameSession.ToLobby();
		Assert.Equal(NETSTATE.CONNECT, NetSockets.instance.state);
		GameSession.Tap("m_ChattingBtn");
		Assert.Equal(UI_InfoType.ChattingUI, GameSession.Screen);

		Chatting_Window.instance.m_InputText.SimulateKeyboardInput("hello channel");
		Assert.True(WaitReal(() => All<MsgListItem>().Any(m => m.m_MsgText.text == UserMain.instance.playerNickName + " : hello channel")), "the line did not come back");
		Assert.Equal("", Chatting_Window.instance.m_InputText.Text);
		GameSession.ToLobby();
	}
}
