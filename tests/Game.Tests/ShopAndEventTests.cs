using System.Linq;
using UnityEngine;
using Xunit;

public class ShopAndEventTests
{
	static T Find<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy);
	}

	static GameServer.ReceivedRequest Last(string name)
	{
		return GameSession.Server.Requests.Last(r => r.Name == name);
	}

	// What a purchase spends and gives is put back afterwards: the tests share one player.
	static readonly MoneyType[] Kept = { MoneyType.Gold, MoneyType.GoBell, MoneyType.WtBell };
	static long[] Keep() { return Kept.Select(t => UserMain.instance.playerPoint(t)).ToArray(); }
	static void PutBack(long[] kept) { for (int i = 0; i < Kept.Length; i++) UserMain.instance.updateSeverPoint(Kept[i], kept[i]); }

	[Fact]
	public void AGemSummonRevealsTheHeroDrawnAndItsSoulStones()
	{
		GameSession.ToLobby();
		long[] kept = Keep();
		int stars = UserMain.instance.get_StageStarNum(74), pieces = UserMain.instance.get_UnitData(6).piece;
		UserMain.instance.set_StageStarNum(74, 3);   // the summon opens with stage 1-10
		try
		{
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, 300);
			GameSession.Tap("m_aMenu_ListButton[4]");
			Assert.Equal(UI_InfoType.GachaUI, GameSession.Screen);
			GameSession.Tap("m_DiaGacha_1");
			Assert.Equal("27", Last("DrawItem").Fields["ItTp"]);
			Assert.True(FrameLoop.RunUntil(() => GameSession.Popup == PopUpUI.GetUnitPopUp, 300), "no hero shown");
			Assert.Equal("Priest", Find<GetUnitPopUp>().m_unitName.text);
			Assert.Equal(10, UserMain.instance.get_UnitData(6).piece);
			Assert.Equal(0, UserMain.instance.playerPoint(MoneyType.GoBell));

			GameSession.Tap("m_Mask");
			Assert.True(FrameLoop.RunUntil(() => Find<UI_Gacha>().m_OKBtn.gameObject.activeSelf, 300), "the reveal did not end");
			Assert.Equal("1/10", Find<UI_Gacha>().m_MileageText.text);
			GameSession.Tap("m_OKBtn");
		}
		finally
		{
			UserMain.instance.set_StageStarNum(74, stars);
			UserMain.instance.updateSeverPoint(MoneyType.SoStn, 6, pieces);
			PutBack(kept);
		}
	}
}
