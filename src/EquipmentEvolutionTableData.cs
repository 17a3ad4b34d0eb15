using System;
using System.Collections.Generic;

/// <summary>
/// Per material grade: its price in the shop in gold and in gold bells, and its sell price.
/// </summary>
public class EquipmentEvolutionTableData
{
	public EquipmentEvolutionTableData(List<object> values)
	{
		int nIdx = 0;
		m_nGradeNum = Convert.ToInt32(values[nIdx++]);
		m_nGold = Convert.ToInt32(values[nIdx++]);
		m_nGoBell = Convert.ToInt32(values[nIdx++]);
		m_nSellPrice = Convert.ToInt32(values[nIdx++]);
	}

	public int gradeNum { get { return m_nGradeNum; } }
	public int gold { get { return m_nGold; } }
	public int goBell { get { return m_nGoBell; } }
	public int sellPrice { get { return m_nSellPrice; } }

	#region Private
	private int m_nGradeNum;
	private int m_nGold;
	private int m_nGoBell;
	private int m_nSellPrice;
	#endregion
}
