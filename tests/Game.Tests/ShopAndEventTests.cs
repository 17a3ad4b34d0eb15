/*
 * Tests of the shop, summon, VIP and top-bar trade flows, each driven through the one shared game:
 * a test starts from the lobby with GameSession.ToLobby, taps or clicks the game's own UI items,
 * and lets frames pass with FrameLoop until a condition holds. It then checks two things: the
 * request the game sent, read back from GameSession.Server.Requests, and the player's resulting
 * state. Since every test works on the same player, most tests save the currencies with Keep, and
 * the items they touch, before acting. They restore them in a finally block, so a failed assert
 * does not leak into later tests. Scripted server replies are cleared the same way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopAndEventTests
{
	/// <summary>
	/// Returns the first object of type T that is active in the hierarchy, or null when none is, so
	/// the checks read what is on screen rather than an inactive copy.
	/// </summary>
	static T Find<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Enumerable.Last with a predicate throws when no request of that name was recorded, so a
	/// request the game never sent fails the test at this call.
	/// </summary>
	static GameServer.ReceivedRequest Last(string name)
	{
		return GameSession.Server.Requests.Last(r => r.Name == name);
	}

	// What a purchase spends and gives is put back afterwards: the tests share one player.
	static readonly MoneyType[] Kept = { MoneyType.Gold, MoneyType.GoBell, MoneyType.WtBell, MoneyType.ClrTk };
	/// <summary>
	/// Reads each currency in Kept in array order, so index i of the result belongs to Kept[i] when
	/// PutBack writes it back.
	/// </summary>
	static long[] Keep() { return Kept.Select(t => UserMain.instance.playerPoint(t)).ToArray(); }
	/// <summary>
	/// Writes every saved amount back through the two-argument updateSeverPoint; kept must come
	/// from Keep so both arrays have the same length and order.
	/// </summary>
	static void PutBack(long[] kept) { for (int i = 0; i < Kept.Length; i++) UserMain.instance.updateSeverPoint(Kept[i], kept[i]); }

	[Fact]
	public void AGemSummonRevealsTheHeroDrawnAndItsSoulStones()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		// The star count of stage 74 and the soul-stone pieces of unit 6 are saved here because
		// the test changes both, and the finally block puts them back.
		int stars = UserMain.instance.get_StageStarNum(74), pieces = UserMain.instance.get_UnitData(6).piece;
		UserMain.instance.set_StageStarNum(74, 3);   // the summon opens with stage 1-10
		try
		{
			// 300 gems, all of which the single gem draw is expected to spend: the balance is
			// checked to be 0 after it.
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			// Scripted before the draw so that the notice request the draw triggers gets this
			// reply; its old notice text is what the later real-time check must never see.
			GameSession.Server.SetReply("DrawItemNotice", "{\"Data\":{\"ResultCode\":0,\"NoticeLst\":[[1,\"Old notice\"]],\"Log\":[[2,\"Aster\",27,6,3]]}}");
			// Menu list button 4 opens the summon screen, as the next assert checks.
			GameSession.Tap("m_aMenu_ListButton[4]");
			Assert.Equal(UI_InfoType.GachaUI, GameSession.Screen);
			GameSession.Tap("m_DiaGacha_1");
			// ItTp carries the money type as its integer text, which tells a gem draw from a gold
			// draw in the recorded request.
			Assert.Equal(((int)MoneyType.GoBell).ToString(), Last("DrawItem").Fields["ItTp"]);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.GetUnitPopUp, 300), "no hero shown");
			Assert.Equal("Priest", Find<GetUnitPopUp>().m_unitName.text);
			Assert.Equal(10, UserMain.instance.get_UnitData(6).piece);
			Assert.Equal(0, UserMain.instance.playerPoint(MoneyType.GoBell));
			// a three-star hero is told to everyone on the notice bar, without the older notices
			NoticeUIControl notice = UIManager.instance.NoticeUiCont;
			// Only 60 frames are allowed for the notice bar to get any text at all; what that text
			// must not be is checked next.
			Assert.True(FrameLoop.RunUntil(() => notice.m_NoticeText.text != null, 60), "no notice");
			Assert.Contains(GameSession.Server.Requests, r => r.Name == "DrawItemNotice");
			// WaitReal waits in real time rather than in frames; it returning false means the old
			// notice never appeared during the whole wait.
			Assert.False(SocketPeer.WaitReal(() => notice.m_NoticeText.text == "Old notice", 1000), "the older notices came back");

			// Tapping the popup's mask closes the hero reveal, after which the summon screen shows
			// its OK button.
			GameSession.Tap("m_Mask");
			Assert.True(FrameLoop.RunUntil(() => Find<UI_Gacha>().m_OKBtn.gameObject.activeSelf, 300), "the reveal did not end");
			// One gem draw moves the mileage gauge to 1 of GACHA_MAXGAGECOUNT, shown with
			// StatInfoText[9] as its format.
			Assert.Equal(string.Format(TextData.StatInfoText[9], 1, DefineClass.GACHA_MAXGAGECOUNT), Find<UI_Gacha>().m_MileageText.text);
			GameSession.Tap("m_OKBtn");
		}
		finally
		{
			UserMain.instance.set_StageStarNum(74, stars);
			// The three-argument form sets the soul-stone count of unit 6 back to what it had
			// before the draw.
			UserMain.instance.updateSeverPoint(MoneyType.SoStn, 6, pieces);
			PutBack(kept);
			// Clears the scripted notice reply so later tests get the server's default answer.
			GameSession.Server.ClearReplies();
		}
	}

	[Fact]
	public void AGoldSummonOfAHeroLeavesTheGemMileageAsItWas()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int stars = UserMain.instance.get_StageStarNum(74), pieces = UserMain.instance.get_UnitData(6).piece;
		UserMain.instance.set_StageStarNum(74, 3);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, 100000);
			GameSession.Tap("m_aMenu_ListButton[4]");
			// The mileage text is read before the draw so the check after it compares against this
			// exact string.
			string mileage = Find<UI_Gacha>().m_MileageText.text;
			GameSession.Tap("m_GoldGacha_1");
			Assert.Equal(((int)MoneyType.Gold).ToString(), Last("DrawItem").Fields["ItTp"]);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.GetUnitPopUp, 300), "no hero shown");
			// The hero popup is closed by clicking its mask directly instead of tapping by name.
			Find<GetUnitPopUp>().m_Mask.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Find<UI_Gacha>().m_OKBtn.gameObject.activeSelf, 300), "the reveal did not end");
			Assert.Equal(mileage, Find<UI_Gacha>().m_MileageText.text);
			GameSession.Tap("m_OKBtn");
		}
		finally
		{
			UserMain.instance.set_StageStarNum(74, stars);
			UserMain.instance.updateSeverPoint(MoneyType.SoStn, 6, pieces);
			PutBack(kept);
		}
	}

	/// <summary>
	/// Like Find, but also matching a predicate, used to pick one shop row by its index; it gives
	/// null until that row exists, which is what the RunUntil waits poll for.
	/// </summary>
	static T Item<T>(System.Func<T, bool> match) where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy && match(c));
	}

	[Fact]
	public void TheSoulStoneShopSellsASlotOnceAndARefreshBringsNewSlots()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int pieces = UserMain.instance.get_UnitData(3).piece;
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_aMenu_ListButton[5]");
			Assert.Equal(UI_InfoType.CashShopUI, GameSession.Screen);
			// Tab 3 of the cash shop is the soul stone shop; its list request carries ShopTp 7, as
			// checked below.
			GameSession.Tap("m_CashShopBtnArr[3]");
			Assert.True(FrameLoop.RunUntil(() => Item<ShopListItem>(i => i.shopIDX == 1) != null, 120), "no shop list");
			Assert.Equal("7", Last("ItemLst").Fields["ShopTp"]);
			ShopListItem stones = Item<ShopListItem>(i => i.shopIDX == 1);
			Assert.Equal("40", stones.m_NeedGoods.text);   // 5 stones at 10 gems, 20 % off
			// Slot 3 is already sold out when the list opens, before anything is bought here.
			Assert.True(Item<ShopListItem>(i => i.shopIDX == 3).m_SoldOutIcon.activeSelf);

			stones.m_BuyBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => stones.m_SoldOutIcon.activeSelf, 120), "not bought");
			Assert.Equal("1", Last("BuyItem").Fields["ShopIdx"]);
			Assert.Equal(8, UserMain.instance.get_UnitData(3).piece);
			// 300 gems minus the 40-gem price leaves 260.
			Assert.Equal(260, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.True(stones.m_SoldOutIcon.activeSelf);

			CashShopUI shop = Find<CashShopUI>();
			Assert.Equal("20", shop.m_RefreshPrice.text);
			shop.m_RefreshBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Item<ShopListItem>(i => i.shopIDX == 4) != null, 120), "no refresh");
			Assert.Equal("7", Last("RsShop").Fields["ShopTp"]);
			// The 20-gem refresh takes the balance from 260 to 240.
			Assert.Equal(240, UserMain.instance.playerPoint(MoneyType.GoBell));
			// After the refresh only slots 4 and 5 are active; sorting makes the check independent
			// of scene order.
			Assert.Equal(new[] { 4, 5 }, Object.FindObjectsOfType<ShopListItem>().Where(i => i.gameObject.activeInHierarchy).Select(i => i.shopIDX).OrderBy(i => i));
			Assert.Equal("20", shop.m_RefreshPrice.text);   // the first two refreshes cost the same
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.SoStn, 3, pieces);
			PutBack(kept);
		}
	}

	// At its reset time the open soul stone shop asks for the new slots (ItemLst) and shows them.
	[Fact]
	public void TheOpenSoulStoneShopShowsNewSlotsAtItsResetTime()
	{
		GameSession.ToLobby();
		try
		{
			GameSession.Tap("m_aMenu_ListButton[5]");
			GameSession.Tap("m_CashShopBtnArr[3]");
			Assert.True(FrameLoop.RunUntil(() => Item<ShopListItem>(i => i.shopIDX == 1) != null, 120), "no shop list");
			// The reply for the next list request is set before the clock moves, so the refetch at
			// reset time brings slots 4 and 5.
			GameSession.Server.SetReply("ItemLst", "{\"Data\":{\"RsCnt\":0,\"ItemLst\":{\"Data\":[[4,35,1,3,3,0,0,1],[5,28,1,2,2,0,0,1]]}}}");
			// One day ahead of the game's clock is past the shop's reset time.
			GameSession.SetServerTime(TimeManager.instance.Now.AddDays(1));
			Assert.True(FrameLoop.RunUntil(() => Item<ShopListItem>(i => i.shopIDX == 4) != null, 300), "the old slots stay");
		}
		finally
		{
			GameSession.Server.ClearReplies();
			// The clock goes back to the machine's local time after the scripted replies are
			// cleared, so no later list request gets the scripted slots.
			GameSession.SetServerTime(System.DateTime.Now);
		}
	}

	[Fact]
	public void AVipDailyOfferIsBoughtAfterTheConfirmation()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int potions = UserMain.instance.get_EtcItemCount(2);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_aMenu_ListButton[5]");
			// Tab 1 of the cash shop lists the VIP daily offers.
			GameSession.Tap("m_CashShopBtnArr[1]");
			VIPShopListItem offer = null;
			// The row is assigned inside the condition so the test keeps the same object it waited
			// for.
			Assert.True(FrameLoop.RunUntil(() => (offer = Item<VIPShopListItem>(i => i.idx == 0)) != null, 120), "no offer listed");
			// The shop asks for both VIP lists, ShopTp 13 and 14; Distinct lets repeated requests
			// pass the check.
			Assert.Equal(new[] { "13", "14" }, GameSession.Server.Requests.Where(r => r.Name == "VIPItemLst").Select(r => r.Fields["ShopTp"]).Distinct().OrderBy(t => t));
			Assert.Equal("50", offer.m_PriceText.text);
			offer.m_BuyBtn.SimulateClick();
			// The buy click only opens a confirmation; nothing is bought until btn_Yes is tapped.
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 120), "nothing received");

			Assert.Equal(6, UserMain.instance.get_EtcItemCount(2));
			// 300 gems minus the 50-gem price leaves 250.
			Assert.Equal(250, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.True(offer.m_CheckImg.gameObject.activeSelf);   // bought for today
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 2, potions);
			PutBack(kept);
		}
	}

	[Fact]
	public void GemsBuyGoldAndStaminaFromTheTopBar()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_Btn_Gold");
			Assert.Equal(PopUpUI.ChargeGoldPopUp, GameSession.Popup);
			ChargePopUp gold = Find<ChargePopUp>();
			// The gold offered is 20000 plus 100 per player level.
			Assert.Equal((20000 + UserMain.instance.playerLv * 100).ToString(), gold.m_Goods.text);
			gold.m_TradeBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.GoldGooseCount == 1, 120), "no gold bought");
			Assert.Equal("false", Last("GoGs").Fields["MultiUse"]);
			// The expected gold balance after one trade.
			Assert.Equal(71000, UserMain.instance.playerPoint(MoneyType.Gold));
			Assert.False(gold.m_TradeBtn.gameObject.activeSelf);   // VIP 0 trades once a day
			gold.m_OutBtn.SimulateClick();
			// Two frames let the popup close before the gold button is tapped again.
			FrameLoop.Run(2);
			GameSession.Tap("m_Btn_Gold");   // the day's trades are kept on the device
			// Exactly one active history row means the single trade above was recorded.
			Assert.Single(Object.FindObjectsOfType<GoldChangeHisListItem>(), i => i.gameObject.activeInHierarchy);
			Find<ChargePopUp>().m_OutBtn.SimulateClick();
			FrameLoop.Run(2);

			UserMain.instance.updateSeverPoint(MoneyType.WtBell, 10);
			GameSession.Tap("m_Btn_WtBell");
			Assert.Equal(PopUpUI.ChargeWtBellPopUp, GameSession.Popup);
			Find<ChargePopUp>().m_TradeBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.resetWtBellCount == 1, 120), "no stamina bought");
			// Stamina goes from the 10 set above to 130 after one trade.
			Assert.Equal(130, UserMain.instance.playerPoint(MoneyType.WtBell));
			Assert.False(Find<ChargePopUp>().m_TradeBtn.gameObject.activeSelf);
		}
		finally
		{
			// The trade counters are not currencies, so PutBack does not restore them and they are
			// reset by hand.
			UserMain.instance.GoldGooseCount = 0;
			UserMain.instance.resetWtBellCount = 0;
			PutBack(kept);
		}
	}

	// The billing stand-in answers unpaid: nothing reaches the game server and no gems are given.
	// Only a purchase the store reports paid is sent on (CashBuyItem) and its gems applied; the first-buy
	// offer on it (FirstBuyRwdLst of GetAllMsnEvLst) goes with that purchase.
	[Fact]
	public void GemsComeOnlyWithAPaidPurchase()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int vipPoint = UserMain.instance.VIPPoint;
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_aMenu_ListButton[5]");
			// Picks the cash item of type Cash with id 1, the one carrying the first-buy offer.
			CashShopListItem gems = Item<CashShopListItem>(i => i.cashData.itemType == MoneyType.Cash && i.cashData.itemID == 1);
			// The CashBuyItem count before the unpaid attempt, so the test can show that attempt
			// sent nothing.
			int sent = GameSession.Server.Requests.Count(r => r.Name == "CashBuyItem");
			Assert.True(gems.m_LimitedIcon.activeSelf);
			Assert.Equal(TextData.UI_Yellow(TextData.ShopUIText[5]), gems.m_SubText.text);

			gems.m_Collider.SimulateClick();
			FrameLoop.Run(10);
			// After an unpaid purchase the game must not stay waiting for payment or leave UI
			// input switched off.
			Assert.False(PlatformManager.instance.isPaymentWait);
			Assert.True(tk2dUIManager.Instance.InputEnabled);
			Assert.Equal(sent, GameSession.Server.Requests.Count(r => r.Name == "CashBuyItem"));
			Assert.Equal(300, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.True(gems.m_LimitedIcon.activeSelf);

			// Makes the next purchase report paid; the finally block turns it back off so later
			// tests see unpaid purchases again.
			GoogleIAB.TestSetNextPurchasePaid(true);
			gems.m_Collider.SimulateClick();
			// 300 gems plus the 60 from the purchase gives 360.
			Assert.True(FrameLoop.RunUntil(() => UserMain.instance.playerPoint(MoneyType.GoBell) == 360, 120), "no gems after a paid purchase");
			GameServer.ReceivedRequest buy = Last("CashBuyItem");
			Assert.Contains("gem_60", buy.Fields["Result"]);
			Assert.True(buy.Fields.ContainsKey("Signature"));
			Assert.Equal(11, UserMain.instance.VIPPoint);
			Assert.Equal(PopUpUI.TimePop, GameSession.Popup);
			// The first-buy offer is now marked bought, so its limited icon goes away.
			Assert.Equal(1, EventManager.instance.get_BuyCashEventData(MoneyType.Cash, 1).buyFlag);
			Assert.False(gems.m_LimitedIcon.activeSelf);
		}
		finally
		{
			EventManager.instance.update_BuyCashEventBuyFlag(MoneyType.Cash, 1, 0);
			GoogleIAB.TestSetNextPurchasePaid(false);
			// VIP data is reset to level 0 with the points saved before the test.
			UserMain.instance.setUserVipData(new System.Collections.Generic.Dictionary<string, object> { { JsonKey.VIPLv, 0 }, { JsonKey.VIPP, vipPoint } });
			PutBack(kept);
		}
	}

	// The lobby prefab's store button sends StoreBtnUI to the lobby; the normal shop opens, as nothing chose another.
	[Fact]
	public void TheLobbyStoreSellsAnItemAndARefreshBringsNewOnes()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int potions = UserMain.instance.get_EtcItemCount(1);
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, 50000);
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			// Five potions of item 1 before buying, so five more make the 10 checked below.
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 1, 5);
			// SendMessage calls StoreBtnUI on the current screen directly, as the lobby's store
			// button does.
			UIManager.instance.NowUiBase().SendMessage("StoreBtnUI");
			Assert.Equal(UI_InfoType.LobbyShopUI, GameSession.Screen);
			ShopListItem potion = null;
			Assert.True(FrameLoop.RunUntil(() => (potion = Item<ShopListItem>(i => i.shopIDX == 1)) != null, 120), "no shop list");
			Assert.Equal("1", Last("ItemLst").Fields["ShopTp"]);
			Assert.Equal("5000", potion.m_NeedGoods.text);   // 5 potions at 1000 gold
			// Slot 2's price, shown next to slot 1's 5000-gold one.
			Assert.Equal("40", Item<ShopListItem>(i => i.shopIDX == 2).m_NeedGoods.text);
			Assert.True(Item<ShopListItem>(i => i.shopIDX == 3).m_SoldOutIcon.activeSelf);

			potion.m_BuyBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => potion.m_SoldOutIcon.activeSelf, 120), "not bought");
			Assert.Equal("1", Last("BuyItem").Fields["ShopTp"]);
			Assert.Equal(10, UserMain.instance.get_EtcItemCount(1));
			// 50000 gold minus 5000 for the potions leaves 45000.
			Assert.Equal(45000, UserMain.instance.playerPoint(MoneyType.Gold));

			LobbyShopUI shop = Find<LobbyShopUI>();
			Assert.Equal("10", shop.m_RefreshPrice.text);
			shop.m_RefreshBtn.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Item<ShopListItem>(i => i.shopIDX == 4) != null, 120), "no refresh");
			Assert.Equal("1", Last("RsShop").Fields["ShopTp"]);
			// The 10-gem refresh takes 300 gems to 290.
			Assert.Equal(290, UserMain.instance.playerPoint(MoneyType.GoBell));
			// The bought slot 1 is gone after the refresh.
			Assert.Null(Item<ShopListItem>(i => i.shopIDX == 1));

			GameSession.Tap("m_menuBackBtn");
			Assert.Equal(UI_InfoType.Lobby_Menu, GameSession.Screen);
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 1, potions);
			PutBack(kept);
		}
	}

	[Fact]
	public void TheTopBarVipButtonShowsEachLevelsBenefitsAndOffer()
	{
		GameSession.ToLobby();
		// The guide's first page depends on the player being VIP 0, so this is checked before
		// opening it.
		Assert.Equal(0, UserMain.instance.VIPLv);
		GameSession.Tap("m_vipInfoBtn");
		Assert.Equal(PopUpUI.VIPBenefitGuide2, GameSession.Popup);
		VIPBenefitGuide2 guide = Find<VIPBenefitGuide2>();
		Assert.Equal(TableDataManager.instance.get_VIPTableData(0).vipLvUpText, guide.m_VipInfoText.text);
		// On the lowest level there is no previous page.
		Assert.False(guide.m_PrevBtn.gameObject.activeSelf);
		Assert.False(guide.m_VIPSpShopObj.gameObject.activeSelf);   // the one special offer is VIP 1's

		GameSession.Tap("m_NextBtn");
		Assert.True(FrameLoop.RunUntil(() => guide.m_VIPSpShopObj.gameObject.activeSelf, 120), "no VIP 1 offer");
		// Moving to VIP 1 makes the guide ask for the VIP list with ShopTp 13.
		Assert.Equal("13", Last("VIPItemLst").Fields["ShopTp"]);
		Assert.Equal(TableDataManager.instance.get_VIPTableData(1).vipLvUpText, guide.m_VipInfoText.text);
		Assert.Equal("500", guide.m_VIPSpShopObj.m_PriceText.text);
		GameSession.Tap("m_ExitBtn");
		// Exit closes the guide with no other popup left open.
		Assert.Equal(PopUpUI.None, GameSession.Popup);
	}

	// Bought from the guide the cash shop opened, the offer is marked bought in the shop's VIP list too.
	[Fact]
	public void AVipOfferBoughtInTheGuideIsMarkedInTheCashShop()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int potions = UserMain.instance.get_EtcItemCount(3), vipPoint = UserMain.instance.VIPPoint;
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 600);
			// Item 3 starts at 0, so the 5 checked after the purchase are exactly what the offer
			// gave.
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 3, 0);
			// The player is made VIP 1 so the guide opens on level 1, where the offer is.
			UserMain.instance.setUserVipData(new System.Collections.Generic.Dictionary<string, object> { { JsonKey.VIPLv, 1 }, { JsonKey.VIPP, 100 } });
			GameSession.Tap("m_aMenu_ListButton[5]");
			// The VIP lists must be loaded before the VIP tab is opened, or its rows would not be
			// there to find.
			Assert.True(FrameLoop.RunUntil(() => EventManager.instance.VIPSpecialShopList.Count > 0, 120), "no VIP lists");
			GameSession.Tap("m_CashShopBtnArr[2]");
			// The shop row is taken before the purchase so the same object is checked for its mark
			// afterwards.
			VIPShopListItem listed = Item<VIPShopListItem>(i => i.idx == 1);
			Assert.False(listed.m_CheckImg.activeSelf);
			GameSession.Tap("m_VIPBenefit");
			VIPBenefitGuide2 guide = Find<VIPBenefitGuide2>();
			Assert.True(FrameLoop.RunUntil(() => guide.m_VIPSpShopObj.gameObject.activeSelf, 120), "no offer in the guide");   // opens on VIP 1

			guide.m_VIPSpShopObj.m_BuyBtn.SimulateClick();
			GameSession.Tap("btn_Yes");
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.RewardPopUp, 120), "nothing received");
			Assert.Equal("13", Last("BuyVIPItem").Fields["ShopTp"]);
			Assert.Equal(5, UserMain.instance.get_EtcItemCount(3));
			// 600 gems minus the 500-gem offer leaves 100.
			Assert.Equal(100, UserMain.instance.playerPoint(MoneyType.GoBell));
			Assert.True(guide.m_VIPSpShopObj.m_CheckImg.activeSelf);
			// The mark on the cash shop row shows the purchase reached the shop's list as well as
			// the guide.
			Assert.True(listed.m_CheckImg.activeSelf);
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, 3, potions);
			UserMain.instance.setUserVipData(new System.Collections.Generic.Dictionary<string, object> { { JsonKey.VIPLv, 0 }, { JsonKey.VIPP, vipPoint } });
			PutBack(kept);
		}
	}
}
