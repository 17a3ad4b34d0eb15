/*
 * Plays whole PvP fights: the rank battle through HTTP requests, the three-battle match over a
 * socket with SocketPeer acting as the server, and a unit walked in the viewer scene. The fight
 * tests open their mode from the dungeon map, pick a party by clicking every unit icon, then wait
 * many frames for the fight and its result. SocketPeer is disposed by its using block before the
 * result screen is closed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PvpAndRaidTests
{
	/// <summary>
	/// Iterates over a copy of the list, so a click that changes it cannot break the loop; two
	/// frames let the party update.
	/// </summary>
	static void PickAllUnits(System.Collections.Generic.List<Unit_IconObj> icons)
	{
		foreach (Unit_IconObj icon in icons.ToList())
			icon.m_UnitIconObj.SimulateClick();
		FrameLoop.Run(2);
	}

	// Rank battle: the rivals, a challenge with a chosen party, the fight, the result and the history.
	[Fact]
	public void ARankFightAgainstARivalRaisesTheRankAndShowsInTheHistory()
	{
		GameSession.ToLobby();
		GameSession.TouchDungeonBuilding(DungeonMapType.RankBattle);
		// The rank screen must show 120 ranking points and three rivals.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RankBattle_Main, 300));
		Assert.Equal("120", Object.FindObjectOfType<RankBattle_Main>().m_RankingPoint.text);
		Assert.Equal(3, RankBattleManager.instance.rankUserList.Count);

		GameSession.Tap("m_Btn_Challenge");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RankBattle_GameEnter, 300));
		RankBattle_GameEnter enter = Object.FindObjectOfType<RankBattle_GameEnter>();
		Assert.Equal(3, RankBattleManager.instance.battleEnemyUser.unitList.Count);
		PickAllUnits(enter.m_aUnitList);
		Assert.NotEmpty(enter.partyUnitTableList);
		GameSession.Tap("m_Btn_Start");
		// A NormalPop may ask for a confirm before the fight; it is answered with yes only when it
		// shows.
		if (GameSession.Popup == PopUpUI.NormalPop)
			GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.UserBattle, 600));
		long enemy = RankBattleManager.instance.battleEnemyUser.UserID;
		// RkFight must name the chosen rival's ID in PtnUserID, and today's fight count must read
		// 4.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "RkFight" && r.Fields["PtnUserID"] == enemy.ToString());
		Assert.Equal(4, RankBattleManager.instance.todayBattleCnt);

		// The fight runs until it ends, won or lost, within 20000 frames.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.PvPWin || GameSession.Screen == UI_InfoType.PvPLose, 20000));
		// RkEnd carries PtnNum "7"; the rank becomes 101 and ActPw reads 65.
		Assert.Contains(GameSession.Server.Requests, r => r.Name == "RkEnd" && r.Fields["PtnNum"] == "7");
		Assert.Equal(101, RankBattleManager.instance.myRankData.RkNum);
		Assert.Equal(65, UserMain.instance.playerPoint(MoneyType.ActPw));
		PopUpManager.instance.releaseAllPopUp();
		GameSession.Tap("m_Btn_Ok");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && GameSession.Screen == UI_InfoType.RankBattle_Main, 600));

		GameSession.Tap("m_Btn_BattleHistory");
		// The history loads after the tap, and its second entry is a loss to Rival B.
		Assert.True(FrameLoop.RunUntil(() => RankBattleManager.instance.RankHisList.Count == 2, 300));
		Assert.Equal("Rival B", RankBattleManager.instance.RankHisList[1].ptnNickName);
		Assert.False(RankBattleManager.instance.RankHisList[1].isWin);
		GameSession.ToLobby();
	}

	// A unit in UnitData's packet layout: table ID, level, evolution, upgrade, seven skill levels.
	static object[] Unit(int tableID, int level)
	{
		// Evolution 1 and upgrade 0, with the first three skills at level 1 and the other four at
		// 0.
		return new object[] { tableID, level, 1, 0, 1, 1, 1, 0, 0, 0, 0 };
	}

	// Three battle: a party of three joins the match, the server pairs it with an AI rival, the
	// towers fall, the result the server answers shows and the player goes back to the lobby.
	[Fact]
	public void TheThreeBattlePartyOfThreeBeatsAnAiRivalOverTheSocket()
	{
		GameSession.ToLobby();
		int me = (int)UserMain.instance.UserID;
		GameSession.TouchDungeonBuilding(DungeonMapType.NetMode);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.NetDungeonMainUI, 300));
		((NetworkDungeonMain)UIManager.instance.NowUiBase()).m_Pvp.m_Btn.SimulateClick();
		FrameLoop.Run(5);
		ThreeBattle_SetParty setParty = Object.FindObjectOfType<ThreeBattle_SetParty>();
		PickAllUnits(setParty.m_aUnitList);
		Assert.Equal(3, setParty.partyUnitTableList.Count);
		using (SocketPeer server = new SocketPeer())
		{
			GameSession.Tap("m_Btn_Start");
			byte[] join = server.Next(NETKIND.PVP_MATCH_JOIN);
			int r = 0;
			string nick = null;
			// The join packet starts with the nickname; r then points at the next byte, which must
			// hold the player's level.
			NETPACKET.OutPutVariable(join, ref r, ref nick);
			Assert.Equal(UserMain.instance.playerNickName, nick);
			Assert.Equal(UserMain.instance.playerLv, join[r]);
			Assert.True(ThreeBattleManager.instance.JoinPvp);
			// Starting saves the chosen party as Three party 0.
			Assert.Equal(setParty.partyUnitTableList, UserMain.instance.get_PartyInfo(DungeonType.Three, 0));

			// The values are written in the order the client reads the match result: the leading
			// fields, the three units 128, 129 and 130, then two single entries of unit 768.
			server.Put(me, true, true, 9001, (byte)10, "AI Rival", 3);
			foreach (int id in new[] { 128, 129, 130 })
				server.Put(Unit(id, 1));
			server.Put(1);
			server.Put(Unit(768, 30));
			server.Put(1);
			server.Put(Unit(768, 1));
			server.Send(NETKIND.PVP_MATCH_RESULT);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.ThreeBattle_GameEnter, 300));
			Assert.True(FrameLoop.RunUntil(() => Object.FindObjectOfType<ThreeBattle_GameEnter>().m_RivalName.text == "AI Rival", 300));

			// The client sends PVP_AIGAME_RESULT during the fight; its first four bytes must hold
			// 1, and the rival's main tower must be a tombstone by then.
			Assert.True(FrameLoop.RunUntil(() => BattleManager.instance.battleState == BattleState.ThreeBattle, 3000));
			Assert.Equal(MainState.ThreeUserBattle, Main.instance.mainState);
			byte[] ai = server.Next(NETKIND.PVP_AIGAME_RESULT, 30000);
			Assert.Equal(1, System.BitConverter.ToInt32(ai, 0));
			Assert.Equal(AIState.TombStone, ThreeBattleManager.instance.enemyMainTower.get_AIState());

			// The game result names this player and carries JSON with PvpTk 4, which becomes the
			// free count.
			server.Put(me, 1, "{\"PvpTk\":4}");
			server.Send(NETKIND.PVP_GAME_RESULT);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RealPvPResult, 300));
			Assert.Equal(BattleResult.Win, ThreeBattleManager.instance.pvpResult);
			Assert.Equal(4, UserMain.instance.get_RealPVPFreeCnt());
		}
		// Closing the result goes back to the menu state on the network mode screen.
		GameSession.Tap("m_BtnOk");
		Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu && GameSession.Screen == UI_InfoType.NetDungeonMainUI, 600));
		GameSession.ToLobby();
	}

	// The viewer scene: a unit loaded under UnitTestControlView, led across the ground.
	[Fact]
	public void TheUnitViewerLoadsAUnitAndPlaysItsRunAndIdleAnimations()
	{
		GameSession.ToLobby();
		// The viewer is built in place: a new object with UnitViewTest, and the unit made as its
		// GUI child once it has loaded.
		GameObject scene = new GameObject("UnitViewTest");
		scene.AddComponent<UnitViewTest>();
		string asset = TableDataManager.instance.get_UnitTable(1).assetID.ToString();
		GameObject unit = null;
		AssetManager.instance.LoadUnit(asset, name => unit = UnitManager.instance.make_GUIUnit(name, Vector3.zero, Vector3.zero, scene.transform, TextData.GUILayer, true));
		Assert.True(FrameLoop.RunUntil(() => unit != null, 300));
		Animation ani = unit.GetComponent<Animation>();
		UnitTestControlView view = scene.AddComponent<UnitTestControlView>();
		FrameLoop.Run(2);
		// Sending the unit to x 30 starts its run animation; once it arrives it must idle at x 30
		// to one decimal place.
		view.set_AIState(AIState.ControlHero, new Vector3(30, 0, 0));
		Assert.True(ani.IsPlaying(TextData.Unit_AniName[(int)AniState.RUN]));
		Assert.True(FrameLoop.RunUntil(() => ani.IsPlaying(TextData.Unit_AniName[(int)AniState.IDLE]), 600));
		Assert.Equal(30f, unit.transform.position.x, 1);
		// Destroying the scene object also removes the unit made under it.
		Object.Destroy(scene);
		GameSession.ToLobby();
	}
}
