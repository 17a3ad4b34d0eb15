using System;
using System.Collections.Generic;

/// <summary>
/// Town limit row: from which user level a town of this type opens how many unit slots.
/// </summary>
public class TownLimitTableData
{
	public TownLimitTableData(List<object> values)
	{
		int nIdx = 0;
		m_TownType = (TownType)Convert.ToInt32(values[nIdx++]);
		m_nUserLevel = Convert.ToInt32(values[nIdx++]);
		m_nOpenSlotNum = Convert.ToInt32(values[nIdx++]);
	}

	public TownType townType { get { return m_TownType; } }
	public int userLevel { get { return m_nUserLevel; } }
	public int openSlotNum { get { return m_nOpenSlotNum; } }

	#region Private
	private TownType m_TownType;
	private int m_nUserLevel;
	private int m_nOpenSlotNum;
	#endregion
}
