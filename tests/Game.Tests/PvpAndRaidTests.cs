using System.Linq;
using UnityEngine;
using Xunit;

public class PvpAndRaidTests
{
	[Fact]
	public void RankBattleEntersFightsAndEnds()
	{
		GameSession.ToLobby();
		NetManager.instance.Send_PvpEnter(RankBattleManager.instance.setRankUserBattleDataOpenUI);
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RankBattle_Main, 300));
		RankBattle_Main main = Object.FindObjectOfType<RankBattle_Main>();
		Assert.Equal("120", main.m_RankingPoint.text);
		GameSession.Tap("m_Btn_Challenge");
		Assert.True(FrameLoop.RunUntil(() => GameSession.Screen == UI_InfoType.RankBattle_GameEnter, 300));
		RankBattle_GameEnter enter = Object.FindObjectOfType<RankBattle_GameEnter>();
		System.Console.WriteLine("units " + enter.m_aUnitList.Count);
		foreach (Unit_IconObj icon in enter.m_aUnitList.ToList()) icon.m_UnitIconObj.SimulateClick();
		FrameLoop.Run(2);
		System.Console.WriteLine("party " + string.Join(",", enter.partyUnitTableList) + " " + enter.m_PartyPower.text);
		GameSession.Tap("m_Btn_Start");
		System.Console.WriteLine("popup " + GameSession.Popup + " state " + Main.instance.mainState);
		int n = 0;
		FrameLoop.RunUntil(() => { n++; return Main.instance.mainState == MainState.UserBattle; }, 600);
		System.Console.WriteLine("frames " + n + " state " + Main.instance.mainState + " bs " + BattleManager.instance.battleState);
		n = 0;
		FrameLoop.RunUntil(() => { n++; return GameSession.Screen == UI_InfoType.PvPWin || GameSession.Screen == UI_InfoType.PvPLose; }, 20000);
		System.Console.WriteLine("frames " + n + " state " + Main.instance.mainState + " bs " + BattleManager.instance.battleState + " screen " + GameSession.Screen + " popup " + GameSession.Popup);
		System.Console.WriteLine("rk " + RankBattleManager.instance.myRankData.RkNum + " actpw " + UserMain.instance.playerPoint(MoneyType.ActPw));
		PopUpManager.instance.releaseAllPopUp();
		GameSession.Tap("m_Btn_Ok");
		n = 0;
		FrameLoop.RunUntil(() => { n++; return Main.instance.mainState == MainState.Menu; }, 600);
		System.Console.WriteLine("frames " + n + " state " + Main.instance.mainState + " screen " + GameSession.Screen);
		GameSession.Tap("m_Btn_BattleHistory");
		FrameLoop.Run(30);
		System.Console.WriteLine("screen " + GameSession.Screen + " his " + RankBattleManager.instance.RankHisList.Count);
		foreach (var r in GameSession.Server.Requests.Skip(27)) System.Console.WriteLine("req " + r.Name + " " + string.Join(";", r.Fields.Select(f => f.Key + "=" + f.Value)));
		foreach (var e in FrameLoop.Exceptions) System.Console.WriteLine("EX " + e.ToString().Split('\n')[0] + e.ToString().Split('\n')[1]);
		GameSession.ToLobby();
	}
}
