/*
 * Exercises the hero screens by tapping named buttons and running frames, then checks the UI, the
 * player's data and the requests the fake server logged. OpenList and OpenHero are the shared
 * entry path: lobby menu button 1 to the list, then a hero's card to its main screen. All tests
 * share one player, so several save the values they change and put them back in a finally block,
 * gold through GiveBack. Waits use FrameLoop.RunUntil, whose false result fails the assert with
 * the given message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The hero list, growth, materials, skills, polishing, skins and team bonuses, and the hero board.
// The player owns the Knight (1), Swordsman (3) and Priest (6) and 4 Archer (4) pieces.
public class UnitTests
{
	/// <summary>
	/// The screen type is asserted before the cast, so a wrong screen fails as an assertion rather
	/// than an invalid cast.
	/// </summary>
	static UI_UnitList OpenList()
	{
		GameSession.Tap("m_aMenu_ListButton[1]");
		Assert.Equal(UI_InfoType.UnitUI, GameSession.Screen);
		return (UI_UnitList)UIManager.instance.NowUiBase();
	}

	/// <summary>
	/// First throws if no card has that table id; the two frames let the main screen come up before
	/// its type is checked.
	/// </summary>
	static UI_UnitMain OpenHero(int id)
	{
		OpenList();
		GameData.m_aUnitList.First(c => c.m_Data.unitTableID == id).m_UnitCardObj.SimulateClick();
		FrameLoop.Run(2);
		Assert.Equal(UI_InfoType.Unit_Main, GameSession.Screen);
		return (UI_UnitMain)UIManager.instance.NowUiBase();
	}

	// The session is shared: what a test spends is given back at its end.
	static void GiveBack(long gold)
	{
		// It is handed the saved total, so gold ends where it began whatever the test spent.
		UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);
	}

	[Fact]
	public void TheHeroListFiltersByJobAndOpensAHeroWithItsStats()
	{
		GameSession.ToLobby();
		UI_UnitList list = OpenList();
		// Only active cards count, sorted by table id so the on-screen order does not matter.
		Func<int[]> shown = () => list.Get_UnitList.Where(c => c.gameObject.activeSelf).Select(c => c.m_Data.unitTableID).OrderBy(i => i).ToArray();
		// The Archer (4) is listed although not owned: the owned list on the next line lacks it.
		Assert.Equal(new[] { 1, 3, 4, 6, 26, 37 }, shown());
		Assert.Equal(new[] { 1, 3, 6, 26, 37 }, list.Get_UnitList.Where(c => c.m_bIsHave).Select(c => c.m_Data.unitTableID).OrderBy(i => i).ToArray());

		GameSession.Tap("m_aBtn_Type[2]");
		Assert.Equal(new[] { 6, 37 }, shown());
		GameSession.Tap("m_aBtn_Type[0]");
		Assert.Equal(new[] { 1 }, shown());
		GameSession.Tap("m_aBtn_Type[3]");
		// Type tab 3 brings all six cards back.
		Assert.Equal(6, shown().Length);

		list.Get_UnitList.First(c => c.m_Data.unitTableID == 1).m_UnitCardObj.SimulateClick();
		FrameLoop.Run(2);
		UI_UnitMain main = (UI_UnitMain)UIManager.instance.NowUiBase();
		UnitData knight = UserMain.instance.get_UnitData(1);
		// Same, not Equal: the screen must hold the player's own UnitData object.
		Assert.Same(knight, main.unitdata);
		Assert.Equal("Lv." + knight.level, main.m_unitLv.text);
		Assert.Equal(knight.power.ToString(), main.m_bpText.text);
		Assert.True(knight.power > 0);
	}

	[Fact]
	public void EvolvingAndUpgradingAHeroSpendsGoldAndRaisesItsStars()
	{
		GameSession.ToLobby();
		long gold = UserMain.instance.playerPoint(MoneyType.Gold);
		try
		{
			UI_UnitMain main = OpenHero(1);
			UnitData knight = main.unitdata;
			int stars = knight.evolutionNum;
			GameSession.Tap("m_Btn_Evolution");
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			// The evolution is applied after the popup's Yes, so the star count is polled rather
			// than read at once.
			Assert.True(FrameLoop.RunUntil(() => knight.evolutionNum == stars + 1, 100), "the evolution was not applied");
			Assert.Equal(5, knight.piece);
			Assert.Equal(45000, UserMain.instance.playerPoint(MoneyType.Gold));
			Assert.Equal("5 / 50", main.m_HaveSoStone.text);

			// The Priest has all six promotion materials in place: the upgrade button is up. The upgrade
			// absorbs them, so the power stays, and opens the boots slot.
			GameSession.ToLobby();
			main = OpenHero(6);
			UnitData priest = main.unitdata;
			// Exceptions raised before the upgrade are skipped later by their count, so only the
			// upgrade's own errors fail the test.
			int power = priest.power, errors = FrameLoop.Exceptions.Count;
			int[] before = { priest.CON, priest.STR, priest.DEX, priest.INT };
			Assert.True(main.m_Btn_Upgrade.gameObject.activeSelf);
			GameSession.Tap("m_Btn_Upgrade");
			GameSession.Tap("btn_Yes");
			Assert.True(FrameLoop.RunUntil(() => priest.upgradeNum == 3, 100), "the upgrade was not applied");
			Assert.Empty(FrameLoop.Exceptions.Skip(errors));
			Assert.All(priest.upgradeUnitMat, m => Assert.NotEqual(UpgradeMatState.SET, m.state));
			Assert.True(priest.power > power);
			// The set materials are now absorbed, so the stats rise by the step between the cumulative
			// upgrade growth rows of the Priest's grow type (45), times the evolution's 10 %.
			UpgradeGrowTableData from = TableDataManager.instance.get_UpgradeGrowTableData(45, 2), to = TableDataManager.instance.get_UpgradeGrowTableData(45, 3);
			int[] after = { priest.CON, priest.STR, priest.DEX, priest.INT }, step = { to.CON - from.CON, to.STR - from.STR, to.DEX - from.DEX, to.INT - from.INT };
			for (int i = 0; i < 4; i++)
				Assert.InRange(after[i] - before[i], (int)(step[i] * 1.1f), (int)(step[i] * 1.1f) + 1);
			Assert.False(main.m_Btn_Upgrade.gameObject.activeSelf);
			Assert.Equal(48000, UserMain.instance.playerPoint(MoneyType.Gold));
			// Equipment slot 4 is the boots slot the upgrade opened; tapping it now reaches the
			// equipment window.
			GameSession.Tap("m_aEquipment[4]");
			Assert.Equal(UI_InfoType.Equipment_InfoWindow, GameSession.Screen);
		}
		finally { GiveBack(gold); }
	}

	[Fact]
	public void EquippingAllMaterialsFillsTheLastSlotAndTheNavigationShowsWhereToGetPieces()
	{
		GameSession.ToLobby();
		UI_UnitMain main = OpenHero(1);
		UnitData knight = main.unitdata;
		int power = knight.power;
		// The sixth material is owned but not set; the all-equip tap below is what sets it.
		Assert.Equal(UpgradeMatState.HAVE, knight.upgradeUnitMat[5].state);
		GameSession.Tap("m_Btn_AllEquip");
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => knight.upgradeUnitMat[5].state == UpgradeMatState.SET, 100), "the material was not put on");
		// The slot index sent is one-based: array slot 5 goes as "6", as slot 0 goes as "1"
		// further down.
		Assert.Equal("6", GameSession.Server.Requests.Last(r => r.Name == "PmtMtrWr").Fields["PmtMtrSlotIdx"]);
		Assert.Equal(1, UserMain.instance.get_UpgradeUnitMatCount(6));
		Assert.True(knight.power > power);
		Assert.Equal(knight.power.ToString(), main.m_bpText.text);
		// With all six materials set the upgrade button shows.
		Assert.True(main.m_Btn_Upgrade.gameObject.activeSelf);

		GameSession.Tap("m_Btn_Navigation");
		Assert.Equal(UI_InfoType.SoStone_NaviWindow, GameSession.Screen);
	}

	/// <summary>
	/// Shows the navigation window, covers it with a skill's info window and goes back; the hero
	/// name and piece count must survive being shown again.
	/// </summary>
	[Fact]
	public void TheNavigationWindowKeepsTheHeroNameWhenShownAgain()
	{
		GameSession.ToLobby();
		OpenHero(1);
		GameSession.Tap("m_Btn_Navigation");
		SoStone_NaviWindow navi = (SoStone_NaviWindow)UIManager.instance.NowUiBase();
		string name = navi.m_UnitName.text, pieces = navi.haveSoStoneCnt.text;
		GameSession.Tap("m_aSkillInfoIcon[0]");
		Assert.Equal(UI_InfoType.Skill_InfoWindow, GameSession.Screen);
		GameSession.Tap("m_btnBack");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.SoStone_NaviWindow, 100), "the navigation window did not come back");
		Assert.Equal(name, navi.m_UnitName.text);
		Assert.Equal(pieces, navi.haveSoStoneCnt.text);
	}

	[Fact]
	public void TheMaterialWindowEquipsAndCombinesAndTheEquipmentWindowUpgradesAndReinforces()
	{
		GameSession.ToLobby();
		UnitData swordsman = UserMain.instance.get_UnitData(3), knight = UserMain.instance.get_UnitData(1);
		EquipmentData sword = knight.equipmentArr[0];
		// Counts taken before any change, for the finally block to restore.
		int mat1 = UserMain.instance.get_UpgradeUnitMatCount(1), mat11 = UserMain.instance.get_UpgradeUnitMatCount(11);
		int fragments = UserMain.instance.get_EquipmentMatCount(257), stones = UserMain.instance.get_EtcItemCount(17);
		try
		{
			OpenHero(3);
			int power = swordsman.power;
			GameSession.Tap("m_aMaterial[0]");
			Assert.Equal(UI_InfoType.Material_InfoWindow, GameSession.Screen);
			Material_InfoWindow mat = (Material_InfoWindow)UIManager.instance.NowUiBase();
			Assert.Equal("Bronze Blade", mat.m_MatName.text);
			GameSession.Tap("m_Btn_Equip");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.Unit_Main, 100), "the material was not put on");
			Assert.Equal(UpgradeMatState.SET, swordsman.upgradeUnitMat[0].state);
			Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "PmtMtrWr").Fields["PmtMtrSlotIdx"]);
			Assert.True(swordsman.power > power);

			// From the slot's Bronze Blade up to the Silver Blade, made from three of them.
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 1, 3);
			GameSession.Tap("m_aMaterial[0]");
			mat = (Material_InfoWindow)UIManager.instance.NowUiBase();
			// The slot's material is already set, so the window offers no Equip.
			Assert.False(mat.m_Btn_Equip.gameObject.activeSelf);
			// Clicking the higher material in m_HighMatTr switches the window to table id 11.
			mat.m_HighMatTr.GetComponentsInChildren<Material_IconObj>().First(i => i.MatData.tableID == 11).m_Collider.SimulateClick();
			FrameLoop.Run(2);
			Assert.Equal("Silver Blade", mat.m_MatName.text);
			Assert.Equal("3 / 3", mat.m_aRecipeCount[0].text);
			GameSession.Tap("m_Btn_Combine");
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.get_UpgradeUnitMatCount(11) == 2, 100), "the material was not combined");
			Assert.Equal("11", GameSession.Server.Requests.Last(r => r.Name == "PmtMtrSnts").Fields["PmtMtrIdx"]);
			// The combine used the three Bronze Blades, so the recipe falls from 3 / 3 to 0 / 3.
			Assert.Equal("0 / 3", mat.m_aRecipeCount[0].text);
			GameSession.Tap("m_Btn_Out");

			GameSession.ToLobby();
			UI_UnitMain main = OpenHero(1);
			power = knight.power;
			GameSession.Tap("m_aEquipment[0]");
			Assert.Equal(UI_InfoType.Equipment_InfoWindow, GameSession.Screen);
			Equipment_InfoWindow equip = (Equipment_InfoWindow)UIManager.instance.NowUiBase();
			Assert.Equal("Fine Sword", equip.m_NextEquipName.text);
			// Five fragments held against three needed; the upgrade leaves 5 - 3 = 2, checked
			// below.
			Assert.Equal("5 / 3", equip.m_aMatCount[0].text);
			GameSession.Tap("m_Btn_EquipUpgrade");
			Assert.True(FrameLoop.RunUntil(() => knight.equipmentArr[0].tableID == 130, 100), "the sword was not upgraded");
			Assert.Equal(PopUpUI.UpgradeSuccessPop, GameSession.Popup);
			Assert.Equal("Fine Sword", ((UpgradeSuccessPopControl)PopUpManager.instance.getLastPopUp()).m_EquipName.text);
			Assert.Equal(2, UserMain.instance.get_EquipmentMatCount(257));
			GameSession.Tap("m_Btn_OK");
			// After the upgrade the window points to the following grade.
			Assert.Equal("Superior Sword", equip.m_NextEquipName.text);

			// A grade-2 sword takes two reinforcements; one enchant stone each.
			Assert.Equal("0/2", equip.m_ReinforceCount.text);
			GameSession.Tap("m_Btn_Reinforce");
			Assert.True(FrameLoop.RunUntil(() => knight.equipmentArr[0].equipUpgradeNum == 1, 100), "the sword was not reinforced");
			GameServer.ReceivedRequest reinforce = GameSession.Server.Requests.Last(r => r.Name == "EquiRef");
			// Hero 1, target 1, and an item list of one enchant stone (item 17).
			Assert.Equal(new[] { "1", "1", "[[17,1]]" }, new[] { "MonIdx", "TarIdx", "EtcItLst" }.Select(f => reinforce.Fields[f]).ToArray());
			Assert.Equal("1/2", equip.m_ReinforceCount.text);
			Assert.Equal(9, UserMain.instance.get_EtcItemCount(17));
			Assert.True(knight.power > power);
			Assert.Equal(knight.power.ToString(), main.m_bpText.text);
		}
		finally
		{
			// The slot state and the original sword object are put back on the data before
			// reset_UnitData is called on each hero.
			swordsman.upgradeUnitMat[0].state = UpgradeMatState.HAVE;
			knight.equipmentArr[0] = sword;
			swordsman.reset_UnitData();
			knight.reset_UnitData();
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 1, mat1);
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, 11, mat11);
			// The fragments are restored through MoneyType.UpMtr with the same id 257.
			UserMain.instance.updateSeverPoint(MoneyType.UpMtr, 257, fragments);
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 17, stones);
		}
	}

	// The skill rows are kept while another tab is shown: back on them after the arrow moved to
	// another hero, they follow the new hero's skill levels. The Knight's first skill at 6 is past
	// what the Swordsman's level 5 allows; the Swordsman's is at 1.
	[Fact]
	public void ASkillLevelsUpAfterTheArrowMovesToAnotherHero()
	{
		GameSession.ToLobby();
		long gold = UserMain.instance.playerPoint(MoneyType.Gold), skPo = UserMain.instance.playerPoint(MoneyType.SkPo);
		UnitData knight = UserMain.instance.get_UnitData(1), swordsman = UserMain.instance.get_UnitData(3);
		int knightSkill = knight.skillLevelArr[0], swordsmanSkill = swordsman.skillLevelArr[0];
		try
		{
			knight.set_UnitSkillLevel(0, 6);
			UI_UnitMain main = OpenHero(1);
			GameSession.Tap("m_aBtn_Tab[1]");
			// Showing tab 1 and then tab 0 builds the skill rows and leaves them kept while
			// hidden, which is the case under test.
			GameSession.Tap("m_aBtn_Tab[0]");
			// The previous-hero arrow moves to the Swordsman, as Assert.Same confirms.
			GameSession.Tap("m_PreUnitButton");
			Assert.Same(swordsman, main.unitdata);
			GameSession.Tap("m_aBtn_Tab[1]");
			main.GetComponentsInChildren<Unit_SkillObj>().First().m_Btn_SkillUp.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => swordsman.skillLevelArr[0] == 2, 100), "the skill did not level up");
			// MonIdx 3 shows the request went for the Swordsman, not the Knight whose rows were
			// built first.
			Assert.Equal("3", GameSession.Server.Requests.Last(r => r.Name == "MonSkLvUp").Fields["MonIdx"]);
		}
		finally
		{
			knight.set_UnitSkillLevel(0, knightSkill);
			swordsman.set_UnitSkillLevel(0, swordsmanSkill);
			UserMain.instance.updateSeverPoint(MoneyType.SkPo, skPo);
			GiveBack(gold);
		}
	}

	[Fact]
	public void ASkillLevelsUpForSkillPoints()
	{
		GameSession.ToLobby();
		long gold = UserMain.instance.playerPoint(MoneyType.Gold);
		try
		{
			UI_UnitMain main = OpenHero(1);
			GameSession.Tap("m_aBtn_Tab[1]");
			Unit_SkillObj first = main.GetComponentsInChildren<Unit_SkillObj>().First();
			first.m_Btn_SkillUp.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => main.unitdata.skillLevelArr[0] == 2, 100), "the skill did not level up");
			Assert.Equal(9, UserMain.instance.playerPoint(MoneyType.SkPo));
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "MonSkLvUp");
		}
		finally { GiveBack(gold); }
	}

	[Fact]
	public void PolishingRollsAndCommitsAndASkinIsBoughtAndWorn()
	{
		GameSession.ToLobby();
		UI_UnitMain main = OpenHero(3);
		GameSession.Tap("m_aBtn_Tab[2]");
		UnitPolishingListItem star3 = main.GetComponentsInChildren<UnitPolishingListItem>().First();
		int power = main.unitdata.power, errors = FrameLoop.Exceptions.Count;
		// The roll's reply lists the stars up to the third: the other rows have no roll to show.
		star3.m_polishingBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => star3.m_applyBtn.gameObject.activeSelf, 100), "no polishing result");
		Assert.Empty(FrameLoop.Exceptions.Skip(errors));
		Assert.Equal(2, UserMain.instance.get_PolishingTk(1));
		// Applying commits the rolled value; before that the roll only shows it.
		star3.m_applyBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => main.unitdata.getUnitPolishingData(3, 2) == 10, 100), "the polishing was not applied");
		Assert.True(main.unitdata.power > power);

		GameSession.ToLobby();
		long goBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		try
		{
			main = OpenHero(1);
			GameSession.Tap("m_TouchUnitInfo");
			Assert.Equal(PopUpUI.Unit3DModelPop, GameSession.Popup);
			Unit3DModelPopControl model = (Unit3DModelPopControl)PopUpManager.instance.getLastPopUp();
			// The right arrow moves to the next skin, which is not owned yet.
			GameSession.Tap("m_Btn_Right");
			// The Black Armor is not owned yet: it is offered for 200 gold bells.
			Assert.False(model.m_Btn_Use.gameObject.activeSelf);
			Assert.Equal("200", model.m_buyPrice.text);
			GameSession.Tap("m_Btn_Buy");
			GameSession.Tap("btn_Yes");
			// On the hero the skin is number 1, while the buy request carries its table index 17.
			Assert.True(FrameLoop.RunUntil(() => main.unitdata.haveSkinNum(1), 100), "the skin was not bought");
			Assert.Equal("17", GameSession.Server.Requests.Last(r => r.Name == "BuySkn").Fields["SknIdx"]);
			// The 200-bell price is taken, leaving 100.
			Assert.Equal(100, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.False(model.m_Btn_Buy.gameObject.activeSelf);
			GameSession.Tap("m_Btn_Use");
			GameSession.Tap("m_Btn_Out");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "ChgSkn");
			Assert.Equal(1, main.unitdata.useSkinNo);
			// The worn skin's name is appended to the hero's name.
			Assert.Equal("Knight - Black Armor", main.m_UnitName.text);
		}
		finally { UserMain.instance.updateSeverPoint(MoneyType.GoBell, goBell); }
	}

	/// <summary>
	/// Each combine row becomes "title: units", so a whole list compares as strings in screen
	/// order.
	/// </summary>
	static string[] Bonuses(Component _in)
	{
		return _in.GetComponentsInChildren<UnitCombieListItem>().Select(i => i.m_title.text + ": " + i.m_unitText.text).ToArray();
	}

	[Fact]
	public void TheCombineBookAndTheHeroTabShowTheTeamBonuses()
	{
		GameSession.ToLobby();
		OpenList();
		GameSession.Tap("m_unitCombieBtn");
		Assert.Equal(PopUpUI.UnitCombieBookPopup, GameSession.Popup);
		UnitCombieBookPopup book = (UnitCombieBookPopup)PopUpManager.instance.getLastPopUp();
		Assert.Equal(new[] { "Holy Shield: Knight,Priest", "Arcane Bond: Guardian,Mage" }, Bonuses(book.m_2PartyTr));
		// The three-member bonuses sit in their own tab and list.
		GameSession.Tap("m_3PartyBtn");
		Assert.Equal(new[] { "Vanguard: Swordsman,Archer,Mage" }, Bonuses(book.m_3PartyTr));
		GameSession.Tap("m_OutBtn");
		Assert.Equal(PopUpUI.None, GameSession.Popup);

		GameSession.ToLobby();
		UI_UnitMain main = OpenHero(1);
		GameSession.Tap("m_aBtn_Tab[3]");
		// The hero tab lists only bonuses the Knight belongs to.
		Assert.Equal(new[] { "Holy Shield: Knight,Priest" }, Bonuses(main.m_aTab[3]));
	}

	[Fact]
	public void ThePartyScreenListsThePartysTeamBonuses()
	{
		GameSession.ToLobby();
		GameSession.Tap("m_StoryBtn");
		StageObj icon = UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == 65);
		(icon.m_NormalStageBtn != null ? icon.m_NormalStageBtn : icon.m_BossStageBtn).SimulateClick();
		FrameLoop.Run(2);
		GameSession.Tap("m_StageStart");
		Assert.Equal(UI_InfoType.NormalStageSetPartyEnter, GameSession.Screen);
		UI_NormalStgEnterSetParty party = (UI_NormalStgEnterSetParty)UIManager.instance.NowUiBase();
		int[] wanted = { 1, 3, 6 };
		// An icon is clicked when its selection differs from whether it is wanted, so unwanted
		// units drop out and wanted ones join; ToList fixes the set before clicks change the
		// flags.
		foreach (Unit_IconObj unit in party.m_aUnitList.Where(u => u.m_bIsSelect != wanted.Contains(u.m_Data.unitTableID)).ToList())
		{
			unit.m_UnitIconObj.SimulateClick();
			FrameLoop.Run(1);
		}
		Assert.Equal(new[] { 1, 3, 6 }, party.partyUnitTableList.OrderBy(i => i).ToArray());

		// Knight and Priest make Holy Shield; the Swordsman's Vanguard lacks the Archer and Mage.
		GameSession.Tap("m_unitCombieBtn");
		Assert.Equal(PopUpUI.UnitPartyCombieBookPopup, GameSession.Popup);
		UnitPartyCombieBookPopup book = (UnitPartyCombieBookPopup)PopUpManager.instance.getLastPopUp();
		Assert.Equal(new[] { "Holy Shield: Knight,Priest", "Vanguard: Swordsman,Archer,Mage" }, Bonuses(book.m_listTr));
		UnitCombieListItem[] rows = book.m_listTr.GetComponentsInChildren<UnitCombieListItem>();
		// The met bonus shows its on-objects; the unmet one stays off with a gray title.
		Assert.True(rows[0].m_pCombieOnObjs.activeSelf);
		Assert.False(rows[1].m_pCombieOnObjs.activeSelf);
		Assert.Equal(Color.gray, rows[1].m_title.color);
	}

	[Fact]
	public void TheHeroBoardListsPostsAndTakesARating()
	{
		GameSession.ToLobby();
		OpenHero(1);
		GameSession.Tap("m_TouchBoard");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.UnitBoard, 100), "the board did not open");
		UI_UnitBoard board = (UI_UnitBoard)UIManager.instance.NowUiBase();
		Assert.Equal("Knight", board.m_unitName.text);
		// Only active rows count; inactive list items are left out.
		string[] posts = board.GetComponentsInChildren<UnitBoardListItem>().Where(i => i.gameObject.activeSelf).Select(i => i.boardData.BrdTxt).ToArray();
		Assert.Equal(new[] { "Best tank early on.", "Upgrade him first." }, posts);

		GameSession.Tap("m_starBtn");
		Assert.Equal(PopUpUI.UnitBoardStarPop, GameSession.Popup);
		GameSession.Tap("m_aStarBtn[3]");
		GameSession.Tap("m_BtnOK");
		// The star buttons count from zero, so index 3 gives a rating of 4.
		Assert.True(FrameLoop.RunUntil(() => UnitBoardMain.instance.ItrNum == 4.0f, 100), "the rating was not taken");
		Assert.Equal("4", GameSession.Server.Requests.Last(r => r.Name == "ChkMon").Fields["ItrNum"]);

		// A like on Rowan's post, then the like taken back.
		UnitBoardListItem best = board.GetComponentsInChildren<UnitBoardListItem>().First(i => i.boardData.BrdIdx == 7);
		best.m_goodBtn.SimulateClick();
		// The like raises the count from 12 to 13 and is sent with CalcFlg 0; the second click
		// sends CalcFlg 1 and brings it back to 12.
		Assert.True(FrameLoop.RunUntil(() => best.m_goodCnt.text == "13", 100), "the like was not taken");
		GameServer.ReceivedRequest like = GameSession.Server.Requests.Last(r => r.Name == "ChkBrd");
		Assert.Equal(new[] { "7", "0", "0" }, new[] { "BrdIdx", "BrdFlg", "CalcFlg" }.Select(f => like.Fields[f]).ToArray());
		best.m_goodBtn.SimulateClick();
		Assert.True(FrameLoop.RunUntil(() => best.m_goodCnt.text == "12", 100), "the like was not taken back");
		Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "ChkBrd").Fields["CalcFlg"]);
	}

	[Fact]
	public void APostIsWrittenOnTheHeroBoardAndDeleted()
	{
		GameSession.ToLobby();
		OpenHero(1);
		GameSession.Tap("m_TouchBoard");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.UnitBoard, 100), "the board did not open");
		UI_UnitBoard board = (UI_UnitBoard)UIManager.instance.NowUiBase();
		Func<string[]> posts = () => board.GetComponentsInChildren<UnitBoardListItem>().Select(i => i.boardData.BrdTxt).ToArray();

		GameSession.Tap("m_writeBtn");
		// Setting done ends the input; the trailing newline is not in the text sent to SetBrd.
		TouchScreenKeyboard.Last.text = "Holds the line well.\n";
		TouchScreenKeyboard.Last.done = true;
		Assert.True(FrameLoop.RunUntil(() => UnitBoardMain.instance.myBoardData != null, 100), "the post was not written");
		FrameLoop.Run(2);
		Assert.Equal("Holds the line well.", GameSession.Server.Requests.Last(r => r.Name == "SetBrd").Fields["BrdTxt"]);
		// The new post is listed first.
		Assert.Equal(new[] { "Holds the line well.", "Best tank early on.", "Upgrade him first." }, posts());
		// The write button stays hidden while the player has a post on this board, and its return
		// marks the deletion as done.
		Assert.False(board.m_writeBtn.gameObject.activeSelf);

		UnitBoardListItem mine = board.GetComponentsInChildren<UnitBoardListItem>().First();
		Assert.True(mine.m_deleteBtn.gameObject.activeSelf);
		mine.m_deleteBtn.SimulateClick();
		FrameLoop.Run(2);
		GameSession.Tap("btn_Yes");
		Assert.True(FrameLoop.RunUntil(() => board.m_writeBtn.gameObject.activeSelf, 100), "the post was not deleted");
		FrameLoop.Run(2);
		// DelBrd names the hero (1), not a post index.
		Assert.Equal("1", GameSession.Server.Requests.Last(r => r.Name == "DelBrd").Fields["MonIdx"]);
		Assert.Equal(new[] { "Best tank early on.", "Upgrade him first." }, posts());
	}

	[Fact]
	public void ExpPotionsFromTheBagLevelAHeroUp()
	{
		GameSession.ToLobby();
		UnitData swordsman = UserMain.instance.get_UnitData(3);
		int level = swordsman.level, exp = swordsman.exp, potions = UserMain.instance.get_EtcItemCount(2);
		try
		{
			GameSession.Tap("m_aMenu_ListButton[0]");
			UI_Inventory bag = (UI_Inventory)UIManager.instance.NowUiBase();
			// Selecting the potion (etc item 2) and then Detail opens the hero cards to use it on;
			// inactive cards are included in the search.
			bag.m_ItemList.First(i => i.type == MoneyType.EtcIt && i.tableID == 2).m_Collider.SimulateClick();
			bag.m_Btn_Detail.SimulateClick();
			FrameLoop.Run(1);
			UseExpItemUnit_CardObj card = bag.GetComponentsInChildren<UseExpItemUnit_CardObj>(true).First(c => c.m_Data == swordsman);
			// Three 500-exp potions: 1500 exp is level 5's whole requirement.
			card.m_ExpMaxUpBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => swordsman.level == 6, 100), "the potions were not applied");
			GameServer.ReceivedRequest use = GameSession.Server.Requests.Last(r => r.Name == "UseEtcIt");
			// Classification 0, item 2, three potions, hero 3.
			Assert.Equal(new[] { "0", "2", "3", "3" }, new[] { "EtcItClssfctn", "EtcItIdx", "EtcItCnt", "MonIdx" }.Select(f => use.Fields[f]).ToArray());
			Assert.Equal(string.Format(TextData.StatInfoText[16], 6), card.m_UnitLevel.text);
			Assert.Equal(1500, swordsman.exp);
			Assert.Equal(0, UserMain.instance.get_EtcItemCount(2));
		}
		finally
		{
			// Level and exp are restored together.
			swordsman.setUpdateExp(level, exp);
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 2, potions);
		}
	}

	[Fact]
	public void SkillPointsAreBoughtForGoldBellsOnlyFromVipOne()
	{
		GameSession.ToLobby();
		long points = UserMain.instance.playerPoint(MoneyType.SkPo), bells = UserMain.instance.playerPoint(MoneyType.GoBell);
		int vip = UserMain.instance.VIPLv, vipPoint = UserMain.instance.VIPPoint, bought = UserMain.instance.BuySkPoCnt;
		try
		{
			// The buy button is up only while the player has no skill points left.
			UserMain.instance.updateSeverPoint(MoneyType.SkPo, 0);
			OpenHero(1);
			GameSession.Tap("m_aBtn_Tab[1]");
			GameSession.Tap("m_SkPoBuyBtn");
			// At the saved VIP level the buy tap brings the VIP guide instead of the purchase;
			// releaseAllPopUp closes it.
			Assert.Equal(PopUpUI.VIPGuidePop, GameSession.Popup);
			PopUpManager.instance.releaseAllPopUp();

			// VIP level 1 with 100 points makes the purchase offered.
			UserMain.instance.setUserVipData(new Dictionary<string, object> { { JsonKey.VIPLv, 1 }, { JsonKey.VIPP, 100 } });
			GameSession.Tap("m_SkPoBuyBtn");
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			// Bought from zero, so the points read exactly 30.
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.SkPo) == 30, 100), "the skill points were not bought");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "BuySkP");
			Assert.Equal(280, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.Equal(bought + 1, UserMain.instance.BuySkPoCnt);
		}
		finally
		{
			UserMain.instance.setUserVipData(new Dictionary<string, object> { { JsonKey.VIPLv, vip }, { JsonKey.VIPP, vipPoint } });
			UserMain.instance.updateSeverPoint(MoneyType.SkPo, points);
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, bells);
			// The purchase count is put back as well, since it rose by one.
			UserMain.instance.BuySkPoCnt = bought;
		}
	}
}
