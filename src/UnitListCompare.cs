/*
 * Orders unit cards by the chosen stat, ascending unless m_Flag is set, and breaks ties by table
 * ID ascending. Cards without unit data skip the stat step and are ordered only by ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 유닛 목록 카드 정렬. m_Flag 가 true 면 내림차순. 같은 값이면 테이블 번호 순.
/// </summary>
public class UnitListCompare : IComparer<Unit_CardObj>
{
	SortType m_Type;
	bool m_Flag;

	public UnitListCompare(SortType _type, bool _flag)
	{
		m_Type = _type;
		m_Flag = _flag;
	}

	public int Compare(Unit_CardObj x, Unit_CardObj y)
	{
		int nRet = 0;
		UnitData xData = x.m_Data;
		UnitData yData = y.m_Data;
		if (xData != null && yData != null)
		{
			switch (m_Type)
			{
				case SortType.Lv:
					nRet = xData.level.CompareTo(yData.level);
					// Equal levels are ordered by experience, so a card with more exp counts as
					// higher.
					if (nRet == 0) nRet = xData.exp.CompareTo(yData.exp);
					break;
				case SortType.Upgrade:
					nRet = xData.upgradeNum.CompareTo(yData.upgradeNum);
					break;
				case SortType.Evolution:
					nRet = xData.evolutionNum.CompareTo(yData.evolutionNum);
					break;
				case SortType.SoStone:
					nRet = xData.piece.CompareTo(yData.piece);
					break;
				case SortType.Power:
					nRet = xData.power.CompareTo(yData.power);
					break;
			}
		}
		// Only the stat result is negated, so the ID tie-break below stays ascending in both
		// directions.
		if (m_Flag) nRet = -nRet;
		if (nRet == 0)
		{
			int xID = (xData != null) ? xData.unitTableID : (x.m_TableData != null ? x.m_TableData.tableID : 0);
			int yID = (yData != null) ? yData.unitTableID : (y.m_TableData != null ? y.m_TableData.tableID : 0);
			nRet = xID.CompareTo(yID);
		}
		return nRet;
	}
}
