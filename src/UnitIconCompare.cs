using System;
using System.Collections.Generic;

/// <summary>
/// 파티 편성 화면 유닛 아이콘 정렬. 전투력/레벨은 높은 순, 인덱스는 테이블 번호 순.
/// 같은 값이면 테이블 번호 순.
/// </summary>
public class UnitIconCompare : IComparer<Unit_IconObj>
{
	SortType m_Type;

	public UnitIconCompare(SortType _type)
	{
		m_Type = _type;
	}

	public int Compare(Unit_IconObj x, Unit_IconObj y)
	{
		UnitData xData = x.m_Data;
		UnitData yData = y.m_Data;
		if (xData == null || yData == null)
			return (xData == null).CompareTo(yData == null);

		int nRet = 0;
		switch (m_Type)
		{
			case SortType.Power:
				nRet = yData.power.CompareTo(xData.power);
				break;
			case SortType.Lv:
				nRet = yData.level.CompareTo(xData.level);
				break;
			case SortType.Upgrade:
				nRet = yData.upgradeNum.CompareTo(xData.upgradeNum);
				break;
			case SortType.Evolution:
				nRet = yData.evolutionNum.CompareTo(xData.evolutionNum);
				break;
		}
		if (nRet == 0)
			nRet = xData.unitTableID.CompareTo(yData.unitTableID);
		return nRet;
	}
}
