/*
 * Drives the dungeon screens the way a player would. Each test opens a screen from the dungeon
 * map, clicks through SimulateClick or GameSession.Tap, and advances the game with FrameLoop. It
 * then checks the screen shown, the UI text and the requests that GameSession.Server recorded. The
 * game state lives in shared singletons, so all three tests end with GameSession.ToLobby, and
 * OpenFromDungeonMap also goes back to the lobby first.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests
{
	// The dungeon map's building is touched; the camera flies to it and its screen opens.
	static void OpenFromDungeonMap(DungeonMapType building, UI_InfoType screen)
	{
		GameSession.ToLobby();
		GameSession.TouchDungeonBuilding(building);
		// If the screen never opens within 300 frames, the test fails here rather than at a later
		// null lookup.
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == screen, 300));
		FrameLoop.Run(5);
	}

	[Fact]
	public void TheDailyDungeonListsItsWorldsAndATicketResetsTheEntries()
	{
		OpenFromDungeonMap(DungeonMapType.DayDungeon, UI_InfoType.DailyDungeon);
		// The last recorded GetDgnLst request shows which list was asked for: DgnTp 2 for the
		// daily dungeon, and 5 for the time tower below.
		Assert.Equal("2", GameSession.Server.Requests.Last(r => r.Name == "GetDgnLst").Fields["DgnTp"]);
		Dungeon_Daily daily = UnityEngine.Object.FindObjectOfType<Dungeon_Daily>();
		Assert.True(daily.m_DungeonList[0].isOpen);
		Assert.False(daily.m_DungeonList[3].isOpen);	// a kind the server keeps closed

		daily.m_DungeonList[0].m_EnterBtn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.Dungeon_SelectLevel, GameSession.Screen);
		Dungeon_SelectLevel select = UnityEngine.Object.FindObjectOfType<Dungeon_SelectLevel>();
		Assert.Equal("Gold Cave, level 1.", select.m_InfoText.text);
		// Each level button shows, through StatInfoText[16], the team level it needs: 5 for level
		// 1 and 35 for level 4.
		Assert.Equal(string.Format(TextData.StatInfoText[16], 5), select.m_aLevelBtn[0].m_LevelText.text);
		Assert.Equal(string.Format(TextData.StatInfoText[16], 35), select.m_aLevelBtn[3].m_LevelText.text);
		Assert.Equal(1, UserMain.instance.get_DungeonEnterCount(8256));
		Assert.Equal("2", select.m_RsTkCnt.text);

		GameSession.Tap("m_ResetBtn");
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.TimePop, 60));
		// The reset names stage 8192, yet it raises the entries of both 8256 and 8768 to 3. It
		// also spends a ticket, so 2 tickets become 1.
		var reset = GameSession.Server.Requests.Last(r => r.Name == "RsSpcDgnCnt");
		Assert.Equal("8192", reset.Fields["StgIdx"]);
		Assert.Equal(3, UserMain.instance.get_DungeonEnterCount(8256));
		Assert.Equal(3, UserMain.instance.get_DungeonEnterCount(8768));	// one reset counts for every kind
		Assert.Equal("1", select.m_RsTkCnt.text);
		Assert.Equal(1, UserMain.instance.playerPoint(MoneyType.RsWkDgnCnt));
		// With the popups cleared here, the TimePop checked after the level 4 click must come from
		// that click and not from the reset.
		PopUpManager.instance.releaseAllPopUp();

		// level 4 needs team level 35; level 1 opens its stage's info
		select.m_aLevelBtn[3].m_Btn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(PopUpUI.TimePop, GameSession.Popup);
		Assert.Equal(UI_InfoType.Dungeon_SelectLevel, GameSession.Screen);
		PopUpManager.instance.releaseAllPopUp();
		select.m_aLevelBtn[0].m_Btn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.EliteStageInfoEnter, GameSession.Screen);
		Assert.Equal(8257, GameData.SelectStage.stageIndex);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheTimeTowerShowsSixTowersWithTheirEntriesAndOpensTheLevels()
	{
		OpenFromDungeonMap(DungeonMapType.TimeTower, UI_InfoType.TimeTowerUI);
		Assert.Equal("5", GameSession.Server.Requests.Last(r => r.Name == "GetDgnLst").Fields["DgnTp"]);
		TowerListItem[] towers = UnityEngine.Object.FindObjectsOfType<TowerListItem>();
		Assert.Equal(6, towers.Length);
		Assert.All(towers, t => Assert.True(t.m_EnterCntText.gameObject.activeSelf));
		// FindObjectsOfType returns the towers in no set order, so the tower is chosen by the name
		// of its list slot.
		towers.First(t => t.transform.parent.name == "m_listTrans[2]").m_btn.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.Dungeon_SelectLevel, GameSession.Screen);
		Assert.Equal("Muhsin Tower, floor 1.", UnityEngine.Object.FindObjectOfType<Dungeon_SelectLevel>().m_InfoText.text);
		GameSession.ToLobby();
	}

	[Fact]
	public void TheEquipmentDungeonHidesTheSlotsWithoutAWorld()
	{
		OpenFromDungeonMap(DungeonMapType.EquipDungeon, UI_InfoType.EquipDungeon);
		Dungeon_Equipment equip = UnityEngine.Object.FindObjectOfType<Dungeon_Equipment>();
		// Only the first three slots are checked: the two with a world are shown and the third is
		// hidden.
		Assert.Equal(new[] { true, true, false }, equip.m_DungeonList.Take(3).Select(d => d.gameObject.activeSelf).ToArray());
		GameSession.ToLobby();
	}
}
