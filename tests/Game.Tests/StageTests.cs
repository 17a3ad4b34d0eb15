using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	[Fact]
	public void Explore()
	{
		GameSession.ToLobby();
		Console.WriteLine("units " + UserMain.instance.get_UnitDataDic.Count);
		GameSession.Tap("m_StoryBtn");
		FrameLoop.Run(10);
		Console.WriteLine("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
		StageObj st = UnityEngine.Object.FindObjectsOfType<StageObj>().First(s => s.m_nStageIndex == 65);
		st.m_NormalStageBtn.SimulateClick();
		FrameLoop.Run(5);
		Console.WriteLine("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
		UI_NormalStgEnterInfo info = (UI_NormalStgEnterInfo)UIManager.instance.NowUiBase();
		info.m_StageStart.SimulateClick();
		FrameLoop.Run(5);
		Console.WriteLine("SCREEN " + GameSession.Screen + " popup " + GameSession.Popup);
		UI_NormalStgEnterSetParty party = (UI_NormalStgEnterSetParty)UIManager.instance.NowUiBase();
		Console.WriteLine("unitlist " + party.m_aUnitList.Count + " party " + party.partyUnitTableList.Count);
		foreach (Unit_IconObj u in party.m_aUnitList.Take(5).ToList()) { u.m_UnitIconObj.SimulateClick(); FrameLoop.Run(1); }
		Console.WriteLine("party " + party.partyUnitTableList.Count);
		party.m_StageStart.SimulateClick();
		for (int i = 0; i < 3000; i++)
		{
			FrameLoop.Run(1);
			if (i == 200 || i == 210) foreach (ComponentController h in UnitManager.instance.heroUnitList.Concat(UnitManager.instance.monUnitList)) { Animation a = h.get_Obj().GetComponentInChildren<Animation>(); foreach (AnimationState st2 in a) Console.WriteLine("  ani " + st2.name + " en " + st2.enabled + " t " + st2.time + " sp " + st2.speed + " len " + st2.length + " wrap " + st2.wrapMode + "/" + a.wrapMode); Console.WriteLine(" hp " + h.get_UnitData(StatType.Hp) + " range " + h.get_UnitData(StatType.Range) + " delay " + h.get_UnitData(StatType.AttackDelay)+ " msd " + h.get_UnitData(StatType.MainSkillDelay)); }
			if (i % 30 == 0) Console.WriteLine(i + " state " + Main.instance.mainState + " battle " + BattleManager.instance.battleState + " round " + BattleManager.instance.battleRound + " screen " + (UIManager.instance.NowUiBase() == null ? "-" : UIManager.instance.NowUiBase().uiInfoType.ToString()) + " popup " + GameSession.Popup + " heroes " + UnitManager.instance.heroUnitList.Count + " mons " + UnitManager.instance.monUnitList.Count + " camAni " + CastleManager.instance.isPlayAni + " " + string.Join(",", UnitManager.instance.heroUnitList.Select(h => h.get_AIState() + "/" + h.get_AniState() + "@" + h.get_Pos())) + " | " + string.Join(",", UnitManager.instance.monUnitList.Select(h => h.get_AIState() + "/" + h.get_AniState() + "@" + h.get_Pos() + " hp" + h.get_UnitData(StatType.Hp))));
		}
	}
}
