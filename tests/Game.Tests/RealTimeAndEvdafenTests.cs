/*
 * Runs the real-time raid and the Evdafen tower from start to finish. The raid tests open the
 * network mode's raid row with OpenRealRaid and let SocketPeer act as the socket server. Next is
 * used to take the packet of a kind the client sent, with its sender; SendRoom pushes a room state
 * with its members, and Send pushes a built packet. Room slots are found by the nickname they
 * show, and raid tests call NetSockets.instance.RaidInit() after the peer is disposed. The Evdafen
 * test plays a floor through HTTP replies, then takes the floors after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static SocketPeer;

// Real-time raid rooms and the raid over the socket, and Evdafen.
public class RealTimeAndEvdafenTests
{
	/// <summary>
	/// The loaded active objects of type T that Unity finds.
	/// </summary>
	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }

	static RealRaidEnterListItem Slot(string nick)
	{
		// Null when no slot shows that nickname; SingleOrDefault throws if two do.
		return All<RealRaidEnterListItem>().SingleOrDefault(s => s.m_UserNickName.text == nick);
	}

	// The dungeon map's network building, then its menu's raid row.
	static void OpenRealRaid()
	{
		GameSession.TouchDungeonBuilding(DungeonMapType.NetMode);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.NetDungeonMainUI, 300));
		NetworkDungeonMain menu = (NetworkDungeonMain)UIManager.instance.NowUiBase();
		Assert.True(menu.m_RealRaid.m_Btn.enabled, "the raid row is closed");
		menu.m_RealRaid.m_Btn.SimulateClick();
		// Five frames let the raid main screen open.
		FrameLoop.Run(5);
		Assert.Equal(UI_InfoType.RealRaidMainUI, GameSession.Screen);
	}

	[Fact]
	public void ARaidRoomIsMadeAHeroChosenAndTheRoomChatsReadiesAndLeavesOverTheSocket()
	{
		GameSession.ToLobby();
		// The game socket must be connected before any room packet is exchanged.
		Assert.Equal(NETSTATE.CONNECT, NetSockets.instance.state);
		OpenRealRaid();

		int me = (int)UserMain.instance.UserID;
		string nick = UserMain.instance.playerNickName;
		using (SocketPeer server = new SocketPeer())
		{
			GameSession.Tap("m_RoomMakeBtn");
			Assert.Equal(UI_InfoType.RealRaidEnterUI, GameSession.Screen);
			int sender, r = 0, raid = 0;
			string name = null;
			byte level = 0;
			byte[] create = server.Next(NETKIND.RAID_SCERET_ROOMCREATE, out sender);
			NETPACKET.OutPutVariable(create, ref r, ref name);
			NETPACKET.OutPutVariable(create, ref r, ref level);
			NETPACKET.OutPutVariable(create, ref r, ref raid);
			// The create packet reads as the nickname, a level byte and the raid stage index, and
			// its sender is this player.
			Assert.Equal((me, nick, UserMain.instance.playerLv, RaidManager.instance.RaidStageIndex), (sender, name, (int)level, raid));

			// Each member tuple is ID, nickname, hero table ID and ready flag, as the later sends
			// show: this player's hero goes from 0 to 6 after the change, and Elin's flag turns
			// true before the ready mark is checked.
			server.SendRoom(RoomState.SECRET_ROOM, 0, (me, nick, 0, false), (2101, "Elin", 4, false));
			Assert.True(WaitReal(() => Slot("Elin") != null && Slot(nick) != null), "the room did not show both players");
			RealRaidEnterUI room = (RealRaidEnterUI)UIManager.instance.NowUiBase();
			// The master sees the invite and kick buttons, but no start button while Elin is not
			// ready.
			Assert.True(room.m_InviteBtn.gameObject.activeSelf);
			Assert.False(room.m_StartBtn.gameObject.activeSelf);
			Assert.True(Slot("Elin").m_KickoutBtn.gameObject.activeSelf);
			Assert.True(Slot(nick).m_UserStateText.gameObject.activeSelf);

			Slot(nick).m_UnitChangeBtn.SimulateClick();
			FrameLoop.Run(3);
			Assert.Equal(UI_InfoType.RealRaidHeroChangeUI, GameSession.Screen);
			// Hero 6 is picked among the visible icons; the change sends RAID_HEROCHANGE with 6
			// and saves it in PlayerPrefs.
			All<Unit_IconObj>().First(u => u.gameObject.activeInHierarchy && u.tableID == 6).m_UnitIconObj.SimulateClick();
			GameSession.Tap("m_ChangeBtn");
			Assert.Equal(UI_InfoType.RealRaidEnterUI, GameSession.Screen);
			int hero = 0;
			r = 0;
			NETPACKET.OutPutVariable(server.Next(NETKIND.RAID_HEROCHANGE, out sender), ref r, ref hero);
			Assert.Equal((me, 6), (sender, hero));
			Assert.Equal(6, PlayerPrefs.GetInt(UserMain.instance.SaveRealRaidName));

			// With Elin ready and this player's hero set, the master's start button appears.
			server.SendRoom(RoomState.SECRET_ROOM, 0, (me, nick, 6, false), (2101, "Elin", 4, true));
			Assert.True(WaitReal(() => room.m_StartBtn.gameObject.activeSelf), "the master could not start with everyone ready");
			Assert.True(Slot("Elin").m_ReadyMark.activeSelf);
			Assert.Equal(6, RaidManager.instance.RoomUser[0].unit.unitTableID);

			// The line is typed into the room's chat input; the room shows it back as "nick : go
			// go".
			room.m_ChattingWindow.m_InputText.SimulateKeyboardInput("go go");
			Assert.True(WaitReal(() => All<RealRaidMsgListItem>().Any(m => m.m_TextLabel.text == nick + " : go go")), "the room line did not come back");

			room.m_StartBtn.SimulateClick();
			bool ready = false;
			r = 0;
			// Start sends RAID_READY with true and hides the button.
			NETPACKET.OutPutVariable(server.Next(NETKIND.RAID_READY, out sender), ref r, ref ready);
			Assert.True(ready);
			Assert.False(room.m_StartBtn.gameObject.activeSelf);

			room.m_OutBtn.SimulateClick();
			FrameLoop.Run(3);
			// Leaving sends ROOM_OUT from this player and returns to the raid main screen.
			server.Next(NETKIND.ROOM_OUT, out sender);
			Assert.Equal(me, sender);
			Assert.Equal(UI_InfoType.RealRaidMainUI, GameSession.Screen);
		}
		NetSockets.instance.RaidInit();
		GameSession.ToLobby();
	}

	// A member (not the master) without a hero cannot ready; a kick aimed at another member is
	// not for this player, a kick aimed at it sends it out of the room.
	[Fact]
	public void ARoomMemberWithoutAHeroCannotReadyAndIsSentOutOnlyByAKickAimedAtIt()
	{
		GameSession.ToLobby();
		OpenRealRaid();
		int me = (int)UserMain.instance.UserID;
		string nick = UserMain.instance.playerNickName;
		using (SocketPeer server = new SocketPeer())
		{
			// Joining sends RAID_ROOMJOIN; the room then comes with Elin first as master, and this
			// player second with hero 0.
			GameSession.Tap("m_EnterBtn");
			int sender;
			server.Next(NETKIND.RAID_ROOMJOIN, out sender);
			server.SendRoom(RoomState.GAME_RECRUIT, 0, (2101, "Elin", 4, false), (me, nick, 0, false), (2102, "Finn", 3, true));
			Assert.True(WaitReal(() => Slot(nick) != null && Slot("Finn") != null), "the room did not show");
			RealRaidEnterUI room = (RealRaidEnterUI)UIManager.instance.NowUiBase();
			// Being second puts this player at index 1. Without a hero the ready button shows but
			// is disabled, and a member gets no start, invite or kick buttons.
			Assert.Equal(1, RaidManager.instance.MyUnitIndex);
			Assert.True(room.m_ReadyBtn.gameObject.activeSelf);
			Assert.False(room.m_ReadyBtn.enabled);
			Assert.False(room.m_StartBtn.gameObject.activeSelf);
			Assert.False(room.m_InviteBtn.gameObject.activeSelf);
			Assert.False(Slot("Finn").m_KickoutBtn.gameObject.activeSelf);
			Assert.True(Slot("Elin").m_RoomMasterMark.activeSelf);

			// The kick packet holds two ints, 2101 then 2102; the test expects only the second,
			// the target, to decide who is sent out.
			byte[] m = new byte[16];
			int i = 0;
			NETPACKET.InPutByte(m, ref i, 2101);
			NETPACKET.InPutByte(m, ref i, 2102);
			server.Send(NETKIND.RAID_ROOM_FORCE_OUT, m, i);
			// Assert.False means the room screen must stay for all 300 frames.
			Assert.False(WaitReal(() => GameSession.Screen != UI_InfoType.RealRaidEnterUI, 300), "a kick aimed at another sent the player out");

			// Rewinding to offset 4 rewrites the second value with this player's ID, so the packet
			// becomes 2101 then this player.
			i = 4;
			NETPACKET.InPutByte(m, ref i, me);
			server.Send(NETKIND.RAID_ROOM_FORCE_OUT, m, i);
			Assert.True(WaitReal(() => GameSession.Screen == UI_InfoType.RealRaidMainUI), "the kick did not send the player out");
			// The kicked player lands on the raid main screen with a NormalPop and sends ROOM_OUT.
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			server.Next(NETKIND.ROOM_OUT, out sender);
			Assert.Equal(me, sender);
		}
		NetSockets.instance.RaidInit();
		GameSession.ToLobby();
	}

	// The host's raid: the room goes to loading, the stage's map and boss load, the loading end is
	// answered by the game start, the heroes fight the boss until the server sends the result.
	[Fact]
	public void ARealTimeRaidHostLoadsTheBossFightsItAndTakesTheServersResult()
	{
		GameSession.ToLobby();
		OpenRealRaid();
		int me = (int)UserMain.instance.UserID;
		string nick = UserMain.instance.playerNickName;
		(int lv, int exp, int tickets) = (UserMain.instance.playerLv, UserMain.instance.playerExp, UserMain.instance.get_RealRaidFreeCnt());
		// Level, exp and free tickets are kept for the finally; the CbrEnd reply keeps the level
		// and adds 120 exp.
		GameSession.Server.SetReply("CbrEnd", "{\"Data\":{\"UserLv\":" + lv + ",\"UserExp\":" + (exp + 120) + "}}");
		try
		{
			using (SocketPeer server = new SocketPeer())
			{
				GameSession.Tap("m_RoomMakeBtn");
				int sender;
				server.Next(NETKIND.RAID_SCERET_ROOMCREATE, out sender);
				server.SendRoom(RoomState.SECRET_ROOM, 0, (me, nick, 4, false));
				Assert.True(WaitReal(() => Slot(nick) != null), "the room did not show");
				RealRaidEnterUI room = (RealRaidEnterUI)UIManager.instance.NowUiBase();
				// A host alone in the room can start.
				Assert.True(room.m_StartBtn.gameObject.activeSelf, "the host could not start alone");
				room.m_StartBtn.SimulateClick();
				server.Next(NETKIND.RAID_READY, out sender);

				// LOAD_WAIT makes the client load; it answers RAID_LOADEND with map 6 loaded and
				// the free count at 4.
				server.SendRoom(RoomState.LOAD_WAIT, 0, (me, nick, 4, true));
				server.Next(NETKIND.RAID_LOADEND, out sender);
				Assert.Equal(me, sender);
				Assert.Equal(MainState.RealRaid, Main.instance.mainState);
				Assert.Equal(BattleState.WaitRealRaidLoadCom, BattleManager.instance.battleState);
				Assert.Equal(6, CastleManager.instance.nowMapID);
				Assert.Equal(4, UserMain.instance.get_RealRaidFreeCnt());
				// GAME_START with four zero bytes starts the battle.
				server.Send(NETKIND.GAME_START, new byte[4], 4);
				Assert.True(WaitReal(() => BattleManager.instance.battleState == BattleState.RealRaidBattle, 10000), "the raid did not start");

				// Single asserts exactly one boss, table 896, and one hero, table 4, which is this
				// player's own.
				ComponentController boss = UnitManager.instance.monUnitList.Single();
				Assert.Equal(896, boss.get_UnitTable().tableID);
				ComponentController hero = UnitManager.instance.heroUnitList.Single();
				Assert.Equal((4, RaidAIType.My), (hero.get_UnitTable().tableID, hero.get_RaidAIType()));
				Assert.Equal(RaidManager.instance.BossMaxHp, boss.get_UnitData(StatType.MaxHp));
				// The boss's HP is the server's: the hero's blows count as this player's damage.
				Assert.True(WaitReal(() => RaidManager.instance.myDamage > 0, 20000), "the hero did not hit the boss");
				// Hp still equals BossMaxHp after the hero's hits.
				Assert.Equal(RaidManager.instance.BossMaxHp, boss.get_UnitData(StatType.Hp));

				byte[] m = new byte[32];
				// The result packet leaves its first four bytes zero, then holds WIN, 1, this
				// player's ID and damage 9000.
				int i = 4;
				foreach (int v in new[] { (int)RaidResult.WIN, 1, me, 9000 })
					NETPACKET.InPutByte(m, ref i, v);
				server.Send(NETKIND.RAID_RESULT, m, i);
				Assert.True(WaitReal(() => GameSession.Screen == UI_InfoType.RealRaidWinUI, 10000), "the result screen did not open");
				server.Next(NETKIND.ROOM_OUT, out sender);
				// 9000 is stored as this player's result damage and shown on the single win icon;
				// the CbrEnd reply then raises exp by 120.
				Assert.Equal(9000, RaidManager.instance.RoomUser[0].ResultDmg);
				Assert.True(WaitReal(() => UserMain.instance.playerExp == exp + 120));
				Assert.Equal(9000.ToString(), All<RealRaidWinUserIcon>().Single().m_TotalDmgText.text);
			}
			// Closing the result goes to the menu state and then back to the raid screen.
			GameSession.Tap("m_BtnOk");
			Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600), "the result did not go back");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RealRaidMainUI, 60), "the raid screen did not come back");
		}
		finally
		{
			// The finally clears the canned reply and restores level, exp and tickets even when an
			// assert fails.
			GameSession.Server.ClearReplies();
			UserMain.instance.updatePlayerLvExp(lv, exp);
			UserMain.instance.set_RealraidFreeCnt(tickets);
		}
		NetSockets.instance.RaidInit();
		GameSession.ToLobby();
	}

	static EvdafenRoomObj Room(int floor)
	{
		// The room object of that floor; Single throws when there is none or more than one.
		return All<EvdafenRoomObj>().Single(r => r.evdafenData != null && r.evdafenData.floorNum == floor);
	}

	// The tower, opened as the dungeon map's flight opens it, lets only its next floor be entered:
	// the rival's battle, then back in the tower the reward and the holy place.
	[Fact]
	public void TheEvdafenTowerFightsItsNextFloorThenGivesItsRewardAndHolyPlace()
	{
		GameSession.ToLobby();
		long gold = UserMain.instance.playerPoint(MoneyType.Gold);
		GameSession.TouchDungeonBuilding(DungeonMapType.Evdafen);
		// Three floor rooms show once EvdafenEnter is answered, and the request's Reset must read
		// false, compared ignoring case.
		Assert.True(FrameLoop.RunUntil(() => All<EvdafenRoomObj>().Length == 3, 300), "the floors did not come");
		EvdafenUI tower = (EvdafenUI)UIManager.instance.NowUiBase();
		Assert.Equal("False", GameSession.Server.Requests.Last(r => r.Name == "EvdafenEnter").Fields["Reset"], true);
		Assert.Equal("1", tower.m_ResetCountText.text);
		// Floor 2 shows a reward but is not the next floor, so clicking it sends no EvdafenReward.
		Assert.True(Room(2).m_RewardObj.activeSelf);
		Room(2).m_RoomBtn.SimulateClick();
		FrameLoop.Run(3);
		Assert.DoesNotContain(GameSession.Server.Requests, r => r.Name == "EvdafenReward");

		Room(1).m_RoomBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.EvdafenEnterInfoUI, GameSession.Screen);
		UI_EvdafenEnterInfo info = (UI_EvdafenEnterInfo)UIManager.instance.NowUiBase();
		EvdafenMonsterData rival = (EvdafenMonsterData)EvdafenManager.instance.selectEvdafenData;
		// The info screen shows the rival's level and nickname, with the battle point as the last
		// word.
		Assert.Equal("Lv.18 Rival C", info.m_NickNameText.text);
		Assert.EndsWith(" " + rival.battlePoint, info.m_BattlePointText.text);

		GameSession.Tap("m_StartBtn");
		Assert.Equal(UI_InfoType.EvdafenEnterSetPartyUI, GameSession.Screen);
		UI_EvdafenEnterSetParty2 party = (UI_EvdafenEnterSetParty2)UIManager.instance.NowUiBase();
		Assert.Equal("Rival C", party.m_RivalName.text);
		// Fills the party up to three with units not in it yet; ToList is taken first because the
		// clicks change partyUnitTableList, which the Where reads.
		foreach (EvdafenUnitIconObj icon in party.m_aUnitList.Where(u => !party.partyUnitTableList.Contains(u.unitIconObj.tableID)).Take(3 - party.partyUnitTableList.Count).ToList())
			icon.unitIconObj.m_UnitIconObj.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(3, party.partyUnitTableList.Count);
		GameSession.Tap("m_Btn_Start");
		// Five heroes owned and three sent: the game asks first.
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.EvdafenBattle, 600), "the battle did not load");

		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.EvdafenWin || GameSession.Screen == UI_InfoType.EvdafenLose, 20000), "the battle did not end");
		// EvdafenEnd must name index 1, and its clear flag must match the result screen ("True" or
		// "False", ignoring case). MonStatus must be a JSON array of three entries.
		GameServer.ReceivedRequest end = GameSession.Server.Requests.Last(r => r.Name == "EvdafenEnd");
		Assert.Equal("1", end.Fields["EvdafenIdx"]);
		bool won = GameSession.Screen == UI_InfoType.EvdafenWin;
		Assert.Equal(won.ToString(), end.Fields["EvdafenClr"], true);
		Assert.Equal(3, System.Text.Json.JsonDocument.Parse(end.Fields["MonStatus"]).RootElement.GetArrayLength());
		PopUpManager.instance.releaseAllPopUp();
		// The win screen closes with m_Btn_Ok, the fail screen with its close button.
		if (won)
			GameSession.Tap("m_Btn_Ok");
		else
			((Result_Fail)UIManager.instance.NowUiBase()).m_CloseBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && All<EvdafenRoomObj>().Length == 3, 600), "the result did not go back");
		Assert.Equal(UI_InfoType.EvdafenUI, GameSession.Screen);
		Assert.Equal(2, EvdafenManager.instance.currentFloor);	// the reply reports floor 1 cleared
		Assert.True(Room(1).m_ComObj.activeSelf);

		try
		{
			// Floor 2 is next now: its reward must be a single item of 500, and the gold balance
			// must read 50500.
			Room(2).m_RoomBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 300), "the reward did not show");
			Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "EvdafenReward").Fields["EvdafenIdx"]);
			Assert.Equal(500, PopUpManager.instance.rewardItemList.Single().itemCount);
			Assert.Equal(50500, UserMain.instance.playerPoint(MoneyType.Gold));
			Assert.True(Room(2).m_ComObj.activeSelf);
			Assert.Equal(3, EvdafenManager.instance.currentFloor);
			PopUpManager.instance.releaseAllPopUp();

			// Floor 3 is the holy place; taking it sends EvdafenSntmBuf with EvdafenIdx "1" and
			// marks the room done.
			Room(3).m_RoomBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Room(3).m_ComObj.activeSelf, 300), "the holy place was not taken");
			Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "EvdafenSntmBuf").Fields["EvdafenIdx"]);
		}
		finally
		{
			// Gold is restored even when an assert fails.
			UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);
		}
		GameSession.ToLobby();
	}
}
