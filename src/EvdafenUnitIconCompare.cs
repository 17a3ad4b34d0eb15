using System.Collections.Generic;

/// <summary>
/// Orders the evdafen unit icons: Power puts the strongest first, Index orders by unit table id;
/// ties go by unit table id.
/// </summary>
public class EvdafenUnitIconCompare : IComparer<EvdafenUnitIconObj>
{
	SortType m_SortType;

	public EvdafenUnitIconCompare(SortType _type)
	{
		m_SortType = _type;
	}

	public int Compare(EvdafenUnitIconObj x, EvdafenUnitIconObj y)
	{
		UnitData xData = x.unitIconObj.m_Data;
		UnitData yData = y.unitIconObj.m_Data;

		int nCom = 0;
		if (m_SortType == SortType.Power)
			nCom = yData.power.CompareTo(xData.power);
		if (nCom != 0) return nCom;
		return xData.unitTableID.CompareTo(yData.unitTableID);
	}
}
