/*
 * Holds one material grade row read in fixed column order: grade number, exp, gold needed and sell
 * price. UpgradeUnitMatTableData looks these rows up by grade to get its sell price and upgrade
 * cost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UpgradeUnitMatGradeTableData
{
	public UpgradeUnitMatGradeTableData(List<object> _values) {
		int nIdx = 0;
		m_nGradeNum = Convert.ToInt32(_values[nIdx++]);
		m_nExp = Convert.ToInt32(_values[nIdx++]);
		m_nNeedGold = Convert.ToInt32(_values[nIdx++]);
		m_nSellPrice = Convert.ToInt32(_values[nIdx++]);
	}

	public int gradeNum { get { return m_nGradeNum; } }
	public int exp { get { return m_nExp; } }
	public int needGold { get { return m_nNeedGold; } }
	public int sellPrice { get { return m_nSellPrice; } }
	#region Private
	private int m_nGradeNum;
	private int m_nExp;

	private int m_nNeedGold;
	private int m_nSellPrice;
	#endregion
}
