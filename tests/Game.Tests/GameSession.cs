using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("TestOrder", "Game.Tests")]
[assembly: TestCaseOrderer("TestOrder", "Game.Tests")]

// The tests share one game, so they run one at a time in one order: classes, then tests, by name.
public class TestOrder : ITestCollectionOrderer, ITestCaseOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
	}

	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> cases) where T : ITestCase
	{
		return cases.OrderBy(c => c.TestMethod.Method.Name, StringComparer.Ordinal);
	}
}

// One game for the whole test run, as a player has one: the game-server stand-in in process, the
// first scene opened as the start opens it, the title taken to the lobby by taps. Each test starts
// from the lobby and goes back to it.
public static class GameSession
{
	public static GameServer.StandIn Server;

	public static void ToLobby()
	{
		if (Server == null)
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Application.persistentDataPath);
			Application.systemLanguage = SystemLanguage.English;
			FrameLoop.FrameSleepMilliseconds = 1;
			Server = new GameServer.StandIn();
			Server.Start(0);
			FirstScene.Open(Server.Url);
			Tap("m_GuestLogin");
			Tap("btn_Yes");
			Tap("m_GameStartButton");
			Assert.True(FrameLoop.RunUntil(() => Main.instance.mainState == MainState.Menu, 600), "the title did not reach the lobby");
		}
		PopUpManager.instance.releaseAllPopUp();
		// A test that failed half way may have left a battle or another screen stack: the lobby is
		// rebuilt the way the title opens it.
		if (Main.instance.mainState != MainState.Menu || UIManager.instance.FindUIBase(UI_InfoType.Lobby_Menu) == null)
		{
			UIManager.instance.release_AllUI();
			Main.instance.set_State(MainState.Menu);
		}
		// The lobby may open its first popups (attendance, level packages) each time it comes back.
		do
		{
			while (UIManager.instance.GetBaseLitCount() > 1)
				UIManager.instance.TouchBackUIBtn();
			FrameLoop.Run(2);
			FrameLoop.RunUntil(() => !NetManager.instance.bConnecting && !UIManager.instance.m_LoadingView.gameObject.activeSelf, 300);
			PopUpManager.instance.releaseAllPopUp();
		} while (UIManager.instance.GetBaseLitCount() > 1);
		Assert.Equal(UI_InfoType.Lobby_Menu, UIManager.instance.NowUiBase().uiInfoType);
		// Past stage 1-3, the world map first asks for the starter heroes (after each login: the stand-in
		// keeps nothing): the player takes the offered three.
		if (TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_CHOICE_MONLST))
		{
			Tap("m_StoryBtn");
			Tap("SelectOkBtn");
			Tap("SelectOkBtn");
			Tap("SelectOkBtn");
			Tap("StartBtn");
			Assert.True(FrameLoop.RunUntil(() => !TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_CHOICE_MONLST), 300), "the starter heroes were not chosen");
			ToLobby();
		}
	}

	// Taps the named item as soon as it is on screen, then lets a frame pass.
	public static void Tap(string name, int maxFrames = 300)
	{
		Assert.True(FrameLoop.RunUntil(() => FirstScene.Tap(name), maxFrames), "nothing to tap named " + name);
		FrameLoop.Run(2);
	}

	// Opens the dungeon map and touches one of its buildings as a finger would: the game's own ray picks it.
	public static void TouchDungeonBuilding(DungeonMapType building)
	{
		Tap("m_DungeonBtn");
		Assert.True(FrameLoop.RunUntil(() => FirstScene.Touch("DungeonObjPos[" + (int)building + "]"), 300), "no building " + building);
		FrameLoop.Run(2);
	}

	// The game's clock follows the server time (GetSerTm), as after a resume.
	public static void SetServerTime(DateTime time)
	{
		Server.SetReply("GetSerTm", "{\"Data\":{\"ServerTime\":\"" + time.ToString("yyyy-MM-dd HH:mm:ss") + "\"}}");
		TimeManager.instance.GetServerTime();
		Assert.True(FrameLoop.RunUntil(() => Math.Abs((TimeManager.instance.Now - time).TotalMinutes) < 1, 300));
	}

	public static UI_InfoType Screen { get { return UIManager.instance.NowUiBase().uiInfoType; } }

	public static PopUpUI Popup
	{
		get { return PopUpManager.instance.get_PopNum() > 0 ? PopUpManager.instance.getLastPopUp().popupID : PopUpUI.None; }
	}
}
