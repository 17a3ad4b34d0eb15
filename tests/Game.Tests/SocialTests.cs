/*
 * Tests of the tap skills, network dungeon, mail, ranking, friends and chat screens, each driven
 * from the lobby of the shared game. Each test taps or clicks the game's own items and checks the
 * requests recorded by GameSession.Server and the state the managers hold. The chat tests open a
 * second SocketPeer connection to the same socket server, which acts as another player sending
 * packets. They wait with WaitReal, in real time, for those packets to reach the game. What a test
 * changes for good, such as a blocked player or a cut friend, is undone before it ends, and most
 * tests return to the lobby.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;
using static SocketPeer;

// Tap, network dungeon, mail, ranking, friends, chat.
public class SocialTests
{
	/// <summary>
	/// Returns every object FindObjectsOfType gives, with no active filter; callers filter
	/// themselves where that matters, as the ranking check does with activeSelf.
	/// </summary>
	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	/// <summary>
	/// LastOrDefault gives null when the request was never sent, so a wait can poll for it instead
	/// of throwing.
	/// </summary>
	static GameServer.ReceivedRequest LastRequest(string name)
	{
		return GameSession.Server.Requests.LastOrDefault(r => r.Name == name);
	}

	static int TapLevels()
	{
		// The sum of the three tap skill levels: each level spends one point, so the free points
		// are the player level minus this sum.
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
		// The screen shows free points over the player level, for example 4/10 at level 10 with
		// six points spent.
		Assert.Equal(points + "/" + UserMain.instance.playerLv, ui.m_haveSkPoint.text);

		GameSession.Tap("m_tapLvUpBtn");
		Assert.True(FrameLoop.RunUntil(() => TapLevels() == levels + 1, 200), "the tap skill did not level up");
		Assert.Equal(points - 1, TapManager.instance.haveTapPoint);
		Assert.Equal((points - 1) + "/" + UserMain.instance.playerLv, ui.m_haveSkPoint.text);
		// TapLst is a comma-separated list of the three skill levels; their sum must be exactly
		// one above the starting total.
		Assert.Equal(3, LastRequest("TapRfnmnt").Fields["TapLst"].Split(',').Select(int.Parse).Count());
		Assert.Equal(levels + 1, LastRequest("TapRfnmnt").Fields["TapLst"].Split(',').Select(int.Parse).Sum());
		GameSession.ToLobby();
	}

	[Fact]
	public void NetworkDungeonMenuOpensTheRealRaidAndPvpScreens()
	{
		GameSession.ToLobby();
		GameSession.TouchDungeonBuilding(DungeonMapType.NetMode);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.NetDungeonMainUI, 300));
		NetworkDungeonMain menu = (NetworkDungeonMain)UIManager.instance.NowUiBase();
		Assert.True(menu.m_Pvp.m_Btn.enabled, "the PvP row is closed");
		// The PvP row leads to party setup for a ranked match, not a friendly one.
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
		// The mail list has two letters once it has filled.
		Assert.True(FrameLoop.RunUntil(() => All<PostListItem_Obj>().Length == 2, 200), "the mail list did not fill");
		PostListItem_Obj letter = All<PostListItem_Obj>().Single(p => p.postData.postIDX == "1002");
		Assert.Equal("PostData 2", letter.m_PostTitle.text);

		letter.m_Obj.SimulateClick();
		FrameLoop.Run(5);
		Assert.Equal(PopUpUI.Post_InfoWindow, GameSession.Popup);
		Post_InfoWindow window = (Post_InfoWindow)PopUpManager.instance.getLastPopUp();
		Assert.Equal("Welcome to the game!", window.m_ContentText.text);
		// GetFlg 0 means opening the letter only read it, without taking the attachments.
		Assert.Equal("0", LastRequest("GetPostRecv").Fields["GetFlg"]);
		Assert.True(FrameLoop.RunUntil(() => letter.postData.isRead, 100), "the letter was not marked read");
		// The letter window is closed so the receive-all button can be tapped.
		PopUpManager.instance.releaseAllPopUp();

		long coins = UserMain.instance.playerPoint(MoneyType.BlkCo);
		GameSession.Tap("m_AllPostGetItemBtn");
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.BlkCo) == 500, 200), "the attachments were not received");
		// GbPstIdx -1 asks to receive the attachments of every letter at once.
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
		// Active rows ordered by ListIndex give the names in the order the list shows them.
		Func<string[]> shown = () => All<RankingList_Obj>().Where(r => r.gameObject.activeSelf).OrderBy(r => r.ListIndex).Select(r => r.m_UserNickName.text).ToArray();
		Assert.True(FrameLoop.RunUntil(() => shown().Contains("Aria"), 200), "the live ranking did not show");
		// In the live ranking the first row is the player's own.
		Assert.Equal(UserMain.instance.playerNickName, shown()[0]);
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "RnRkLiveLst");

		GameSession.Tap("m_aSubTapBtn[1]");
		// The wait needs both the top-hundred request and Aria at the head of the list.
		Assert.True(FrameLoop.RunUntil(() => LastRequest("RnRkLst") != null && shown()[0] == "Aria", 200), "the top hundred did not show");
		Assert.DoesNotContain(UserMain.instance.playerNickName, shown());
		GameSession.ToLobby();
	}

	// Another player on the same socket server: writes packets in the game's wire format.
	static void SendAs(SocketPeer other, NETKIND kind, int userID, string nick, params string[] texts)
	{
		// The sender's id and nickname go first, then each text, then Send closes the packet with
		// its kind.
		other.Put(userID, nick);
		other.Put(texts);
		other.Send(kind);
	}

	static bool ChatShows(string line)
	{
		// Waits in real time until some message row shows exactly this line.
		return WaitReal(() => All<MsgListItem>().Any(m => m.m_MsgText.text == line));
	}

	[Fact]
	public void ChatSendsAChannelLineAndAShoutAndBlocksAnotherPlayer()
	{
		GameSession.ToLobby();
		// Chat needs the socket connection to be up before the screen opens.
		Assert.Equal(NETSTATE.CONNECT, NetSockets.instance.state);
		GameSession.Tap("m_ChattingBtn");
		Assert.Equal(UI_InfoType.ChattingUI, GameSession.Screen);
		string me = UserMain.instance.playerNickName;

		// Sets the text and the done flag the chat window reads, as if the player had typed and
		// pressed done.
		Chatting_Window.instance.m_InputText.SimulateKeyboardInput("hello channel");
		Assert.True(ChatShows(me + " : hello channel"), "the line did not come back");
		// The input is emptied once the line has gone out.
		Assert.Equal("", Chatting_Window.instance.m_InputText.Text);

		GameSession.Tap("m_ShotBtn");
		// The shout box's text is set directly because no keyboard opens.
		All<Chatting_Shout>().Single().m_InputText.Text = "big news";
		GameSession.Tap("m_ShoutBtn");
		Assert.True(ChatShows("[!] " + me + " : big news"), "the shout did not come back");

		using (var other = new SocketPeer())
		{
			// a busy channel: lines that come in a burst reach the game in reads that may cut one in two
			string[] burst = Enumerable.Range(0, 30).Select(i => "line " + i + new string('.', 300)).ToArray();
			// Thirty lines of more than 300 characters each are sent back to back with no wait
			// between them.
			foreach (string text in burst)
				SendAs(other, NETKIND.CHANEL_MESSAGE, 2102, "Finn", text);
			Assert.True(WaitReal(() => burst.All(t => All<MsgListItem>().Any(m => m.m_MsgText.text == "Finn : " + t))), "a line of the burst was lost");
			SendAs(other, NETKIND.CHANEL_MESSAGE, 2101, "Elin", "hi all");
			Assert.True(ChatShows("Elin : hi all"), "the other player's line did not show");
			MsgListItem line = All<MsgListItem>().Single(m => m.m_MsgText.text == "Elin : hi all");
			// Tapping the nickname opens that player's info popup.
			line.m_NickCollider.GetComponent<tk2dUIItem>().SimulateClick();
			FrameLoop.Run(2);
			Chatting_UserInfoPop info = All<Chatting_UserInfoPop>().Single();
			Assert.Equal("Elin", info.m_UserName.text);
			info.m_BlockBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => NetSockets.instance.Check_BlockUser(2101), 100), "the player was not blocked");
			// BlcClrTp 0 in the request means a block, as opposed to clearing one.
			Assert.Equal("0", LastRequest("SetChatBlc").Fields["BlcClrTp"]);
			GameSession.Tap("m_BlkListBtn");
			Assert.Equal("Elin", All<BlockListItem>().Single().m_NickName.text);
			All<Chatting_BlockList>().Single().m_OutBtn.SimulateClick();
		}
		// Elin is unblocked so later tests see her lines again.
		NetSockets.instance.BlockList.Remove(2101);
		GameSession.ToLobby();
	}

	[Fact]
	public void ChatLinesTypedInQuickSuccessionAllComeBack()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_ChattingBtn");
		string me = UserMain.instance.playerNickName;
		foreach (string text in new[] { "one", "two", "three" })
		{
			Chatting_Window.instance.m_InputText.SimulateKeyboardInput(text);
			// Each line must leave the input within 10 frames before the next is typed, so the
			// sends overlap.
			Assert.True(FrameLoop.RunUntil(() => Chatting_Window.instance.m_InputText.Text == "", 10), "the line was not sent");
		}
		Assert.True(ChatShows(me + " : three"), "the last line did not come back");
		// The middle line is checked after the last, so one still waiting to be sent is not lost.
		Assert.True(ChatShows(me + " : two"), "a line waiting to be sent was lost");
		GameSession.ToLobby();
	}

	[Fact]
	public void FriendsScreenGiftsInvitesClaimsALevelRewardAndCutsAFriend()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_BroBtn");
		Assert.Equal(UI_InfoType.BroUI, GameSession.Screen);
		// Gives the friend row with that name, or null once no row has it.
		Func<string, MyBroListItem> friend = name => All<MyBroListItem>().SingleOrDefault(r => r.m_BroInfo.m_UserName.text == name);
		Assert.NotNull(friend("Elin"));
		Assert.NotNull(friend("Finn"));

		friend("Elin").m_WtBellPresentBtn.SimulateClick();
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => friend("Elin").broData.TodayPresent, 100), "the bell was not sent");
		// ConIdx 11 identifies Elin's friendship in the gift request.
		Assert.Equal("11", LastRequest("BroActPwGift").Fields["ConIdx"]);
		Assert.False(friend("Elin").m_WtBellPresentBtn.enabled);

		// the friend's details: the card and the party the server sends
		friend("Elin").m_broInfoBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.BroDetailInfo, 100), "the friend's details did not open");
		Assert.Equal("2101", LastRequest("GetMonParties").Fields["PtnID"]);
		BroDetailInfo detail = (BroDetailInfo)UIManager.instance.NowUiBase();
		Assert.Equal("Elin", detail.m_BroInfo.m_UserName.text);
		// Elin's first team holds units 1 and 6, in that order.
		Assert.Equal(new[] { 1, 6 }, detail.m_FirstTeamTr.GetComponentsInChildren<Unit_IconObj>().Select(u => u.m_Data.unitTableID).ToArray());
		detail.m_CloseBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.BroUI, GameSession.Screen);

		GameSession.Tap("m_InviteTabBtn");
		Assert.True(FrameLoop.RunUntil(() => All<BroInviteListItem>().Length == 2, 100), "no recommended players");
		UI_Bro screen = (UI_Bro)UIManager.instance.NowUiBase();
		// The search text is set directly because no keyboard opens.
		screen.m_SearchInput.Text = "Iris";
		GameSession.Tap("m_SearchBtn");
		Assert.True(FrameLoop.RunUntil(() => All<BroInviteListItem>().Length == 1, 100), "the search found nobody");
		All<BroInviteListItem>()[0].m_InviteBtn.SimulateClick();
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => GameData.InviteBroList.Contains(2301), 100), "the invite was not sent");
		Assert.Equal("Iris", LastRequest("BroNickFind").Fields["NickName"]);

		GameSession.Tap("m_RewardTabBtn");
		// Only one reward row can be claimed, and it is the level-20 one.
		BroGetRewardListItem level20 = All<BroGetRewardListItem>().Single(r => r.m_GetRewardBtn.enabled);
		Assert.Equal(20, level20.m_TableData.level);
		level20.m_GetRewardBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.SvBell) == 200, 100), "the reward was not received");
		Assert.Equal(20, BroManager.instance.myBroDataList.Single(b => b.UserName == "Elin").RewardBroLv);
		Assert.False(level20.m_GetRewardBtn.enabled);

		GameSession.Tap("m_HistoryTabBtn");
		Assert.True(FrameLoop.RunUntil(() => All<BroHistoryListItem>().Any(h => h.m_MsgTextLabel.text == "Elin sent you a bell"), 100), "no history");

		GameSession.Tap("m_MyBroTabBtn");
		friend("Finn").m_BroCutBtn.SimulateClick();
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => friend("Finn") == null, 100), "the friend was not cut");
		// ConIdx 12 identifies Finn's friendship, leaving one friend.
		Assert.Equal("12", LastRequest("BroCut").Fields["ConIdx"]);
		Assert.Single(BroManager.instance.myBroDataList);

		// The friend list is reloaded so later tests find both friends again; this wait's result
		// is not asserted.
		BroManager.instance.load_BroDataList();
		FrameLoop.RunUntil(() => BroManager.instance.myBroDataList.Count == 2, 100);
		GameSession.ToLobby();
	}

	[Fact]
	public void ChatDropsBlockedPlayersAndWhispersMeantForOthers()
	{
		GameSession.ToLobby();
		string me = UserMain.instance.playerNickName;
		// Checks the game's stored chat list of one kind for a line with that view text.
		Func<ChattingKind, string, bool> listed = (kind, view) => NetSockets.instance.GetListData(kind).Any(c => c.ViewText == view);
		using (var other = new SocketPeer())
		{
			// This whisper is addressed to another nickname, so the player must not get it.
			SendAs(other, NETKIND.USER_SECRET_TALK, 2102, "Finn", "Gale", "not for you");
			// The pause spaces the two packets, so once the later whisper shows, the earlier one
			// has had time to be handled and the False check is meaningful.
			Thread.Sleep(50);
			SendAs(other, NETKIND.USER_SECRET_TALK, 2102, "Finn", me, "psst");
			Assert.True(WaitReal(() => listed(ChattingKind.SecretTalk, "[From] Finn : psst")), "the whisper to the player did not arrive");
			Assert.False(listed(ChattingKind.SecretTalk, "[From] Finn : not for you"));

			// Finn is blocked by writing the game's block list directly, and the finally block
			// removes him again.
			NetSockets.instance.BlockList[2102] = "Finn";
			try
			{
				SendAs(other, NETKIND.CHANEL_MESSAGE, 2102, "Finn", "blocked line");
				Thread.Sleep(50);
				SendAs(other, NETKIND.CHANEL_MESSAGE, 2103, "Gale", "open line");
				Assert.True(WaitReal(() => listed(ChattingKind.Chanel, "Gale : open line")), "the unblocked line did not arrive");
				Assert.False(listed(ChattingKind.Chanel, "Finn : blocked line"));
			}
			finally { NetSockets.instance.BlockList.Remove(2102); }
		}
	}
}
