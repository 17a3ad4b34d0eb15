/*
 * Holds one level row of the experience table and turns a current experience total into progress
 * within that level. The constructor reads only level, max points, unit experience and team
 * experience. The start and level-up spans stay 0 until set_BeforeTeamExp or set_BeforeUnitExp is
 * called with the previous total. The progress and current-experience methods rely on that call
 * having been made first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpTableData  {
	int m_nLevel;
	int m_nMaxWtBellPoint;
	int m_nUnitExp;
	int m_nTeamExp;

	int m_nTeamStartExp;
	int m_nTeamLvUpExp;
	int m_nUnitStartExp;
	int m_nUnitLvUpExp;

	public ExpTableData(List<object> values){
		int i = 0;
		m_nLevel 		        = System.Convert.ToInt32(values[i++]);
		m_nMaxWtBellPoint       = System.Convert.ToInt32(values[i++]);
		m_nUnitExp 	            = System.Convert.ToInt32(values[i++]);
		m_nTeamExp 	            = System.Convert.ToInt32(values[i++]);
	}

	#region get Property
	public int level {
		get{ return m_nLevel; }
	}

	public int maxActionPoint {
		get{ return m_nMaxWtBellPoint; }
	}

	public int unitExp {
		get{ return m_nUnitExp; }
	}

	public int teamExp {
		get{ return m_nTeamExp; }
	}

	public int teamStartExp {
		get{ return m_nTeamStartExp; }
	}

	public int teamLvUpExp {
		get{ return m_nTeamLvUpExp; }
	}


	public int unitStartExp {
		get{ return m_nUnitStartExp; }
	}

	public int unitLvUpExp {
		get{ return m_nUnitLvUpExp; }
	}
	#endregion

	/// <summary>
	/// teamExp is treated as the total needed to finish this level. With a previous total of 100
	/// and teamExp of 250, the start is 100 and the span is 150.
	/// </summary>
	public void set_BeforeTeamExp(int nBeforeTeamExp)
	{
		m_nTeamStartExp = nBeforeTeamExp;
		m_nTeamLvUpExp = teamExp - nBeforeTeamExp;
	}

	public float get_TeamExpPer(int nNowExp)
	{
		// Continuing that example, nNowExp 175 gives (175 - 100) / 150 = 0.5. Values below 0 or
		// above 1 are clamped into that range.
		return Mathf.Clamp( (nNowExp - m_nTeamStartExp) / (float)m_nTeamLvUpExp , 0, 1);
	}

	public int get_TeamCurrentExp(int nNowExp)
	{
		return nNowExp - m_nTeamStartExp;
	}


	public void set_BeforeUnitExp(int nBeforeUnitExp)
	{
		m_nUnitStartExp = nBeforeUnitExp;
		m_nUnitLvUpExp = unitExp - nBeforeUnitExp;
	}

	/// <summary>
	/// Same calculation as get_TeamExpPer, but using the unit start and span set by
	/// set_BeforeUnitExp.
	/// </summary>
	public float get_UnitExpPer(int nNowExp)
	{
		return Mathf.Clamp( (nNowExp - m_nUnitStartExp) / (float)m_nUnitLvUpExp , 0, 1);
	}

	public int get_UnitCurrentExp(int nNowExp)
	{
		return nNowExp - m_nUnitStartExp;
	}
}
