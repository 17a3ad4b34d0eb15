/*
 * Sells items from the inventory screen and uses one item, then checks the new balances, the bag
 * contents and the last request of each kind the server got. Two helpers look up the active
 * inventory screen and its icons. Each test saves the balances it changes and writes them back in
 * a finally block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	/// <summary>
	/// Inactive copies may stay in the scene, so only an active one is returned; null means none is
	/// open.
	/// </summary>
	static T Find<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Returns null once the bag no longer holds the item, which is how sold-out items are checked.
	/// </summary>
	static Item_IconObj Icon(MoneyType type, int id)
	{
		return Find<UI_Inventory>().m_ItemList.FirstOrDefault(i => i.type == type && i.tableID == id);
	}

	[Fact]
	public void SellingBothGoldBarsPaysTheirPriceAndTakesThemOutOfTheBag()
	{
		GameSession.ToLobby();
		long gold = UserMain.instance.playerPoint(MoneyType.Gold), silver = UserMain.instance.playerPoint(MoneyType.SvBell);
		int pieces = UserMain.instance.get_UnitData(1).piece;
		try
		{
			GameSession.Tap("m_aMenu_ListButton[0]");
			Assert.Equal(UI_InfoType.Inventory_Main, GameSession.Screen);
			Icon(MoneyType.EtcIt, 33).m_Collider.SimulateClick();
			// One etc item 33 sells for 10000.
			Assert.Equal("10000", Find<UI_Inventory>().m_ItemSellPrice.text);

			Find<UI_Inventory>().m_Btn_Sell.SimulateClick();
			FrameLoop.Run(1);
			ItemSellWindow window = Find<ItemSellWindow>();
			window.m_PlusBtn.SimulateClick();
			window.m_PlusBtn.SimulateClick();   // no more than the two owned
			Assert.Equal("2/2", window.m_SellCountNum.text);
			// Two items at 10000 each give 20000.
			Assert.Equal("20000", window.m_GetGold.text);
			window.m_Btn_Sell.SimulateClick();
			// The window closing shows that the sale reply has been handled.
			Assert.True(FrameLoop.RunUntil(() => Find<ItemSellWindow>() == null, 120));

			ReceivedRequestAssert("SaleItem", "ItIdx", "33", "ItNum", "2");
			// 70000 is the 50000 held before plus the 20000 from the sale.
			Assert.Equal(70000, UserMain.instance.playerPoint(MoneyType.Gold));
			Assert.Equal(0, UserMain.instance.get_EtcItemCount(33));
			Assert.Null(Icon(MoneyType.EtcIt, 33));

			// a hero's soul stones sell for silver bells, through their own request
			Icon(MoneyType.SoStn, 1).m_Collider.SimulateClick();
			Find<UI_Inventory>().m_Btn_Sell.SimulateClick();
			FrameLoop.Run(1);
			Find<ItemSellWindow>().m_Btn_Sell.SimulateClick();
			Assert.True(FrameLoop.RunUntil(() => Find<ItemSellWindow>() == null, 120));
			// The request sells one soul stone of hero 1.
			ReceivedRequestAssert("ChgSvBell", "MonIdx", "1", "SoStn", "1");
			Assert.Equal(110, UserMain.instance.playerPoint(MoneyType.SvBell));
			// The hero has 24 pieces left after one is sold.
			Assert.Equal(24, UserMain.instance.get_UnitData(1).piece);
			Assert.Equal("24", Icon(MoneyType.SoStn, 1).m_Have.text);
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);
			UserMain.instance.updateSeverPoint(MoneyType.SvBell, silver);
			// Soul stones are written back by hero ID, the same as the piece count saved above.
			UserMain.instance.updateSeverPoint(MoneyType.SoStn, 1, pieces);
		}
	}

	[Fact]
	public void AHeroesLegacyIsTurnedIntoCrystalBells()
	{
		GameSession.ToLobby();
		long stamina = UserMain.instance.playerPoint(MoneyType.WtBell);
		try
		{
			GameSession.Tap("m_aMenu_ListButton[0]");
			// Etc item 49's detail button asks for confirmation in a popup instead of opening
			// details.
			Icon(MoneyType.EtcIt, 49).m_Collider.SimulateClick();
			Find<UI_Inventory>().m_Btn_Detail.SimulateClick();
			Assert.Equal(PopUpUI.NormalPop, GameSession.Popup);
			GameSession.Tap("btn_Yes");
			// A few frames let the use request and its reply go through.
			FrameLoop.Run(5);

			ReceivedRequestAssert("UseEtcIt", "EtcItClssfctn", "2", "EtcItIdx", "49");
			// Using the item leaves 20 bells of this kind.
			Assert.Equal(20, UserMain.instance.playerPoint(MoneyType.WtBell));
			Assert.Null(Icon(MoneyType.EtcIt, 49));
		}
		finally
		{
			UserMain.instance.updateSeverPoint(MoneyType.WtBell, stamina);
		}
	}

	static void ReceivedRequestAssert(string name, string field1, string value1, string field2, string value2)
	{
		// Last picks the newest request of that name, so earlier tests sending the same request
		// don't matter. If there is none, Last throws and the test fails.
		GameServer.ReceivedRequest r = GameSession.Server.Requests.Last(q => q.Name == name);
		Assert.Equal(value1, r.Fields[field1]);
		Assert.Equal(value2, r.Fields[field2]);
	}
}
