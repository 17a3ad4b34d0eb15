/*
 * Builds one polishing row from a positional value list: grow index, star count, a bit mask of
 * stat types, then one maximum value per set bit. The two public lists line up by position, so
 * optionMaxList[i] is the cap for statTypeList[i].
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UnitPolishingTableData
{
	public UnitPolishingTableData(List<object> values)
	{
		uint nIndex = 0;
		m_nGrowIDX = Convert.ToInt32(values[(int)nIndex++]);
		m_nStarNum = Convert.ToInt32(values[(int)nIndex++]);
        m_nOption = Convert.ToInt32(values[(int)nIndex++]);

		m_StatTypeList.Clear();
		// Bit idx maps to StatType idx+1, and only bits 0 to 14 are checked. Example: option 5
		// (binary 101) yields StatType 1 and 3.
		for ( int idx=0; idx<15; idx++ ) {
			if ( ((0x01 << idx) & m_nOption ) != 0x00 ) {
				m_StatTypeList.Add((StatType)(idx+1));
			}
		}

		m_nOptionMaxValue.Clear();
		// Reads exactly as many trailing columns as bits were set in the mask.
		for ( int idx=0; idx<m_StatTypeList.Count; idx++ ) {
			m_nOptionMaxValue.Add(Convert.ToInt32(values[(int)nIndex++]));
		}
	}

	public int growIDX { get { return m_nGrowIDX; } }
	public int starNum { get { return m_nStarNum; } }

	public List<StatType> statTypeList { get { return m_StatTypeList; } }
	public List<int> optionMaxList { get { return m_nOptionMaxValue; } }

	#region
	private int m_nGrowIDX;
	private int m_nStarNum;
    private int m_nOption;

	private List<int> m_nOptionMaxValue = new List<int>();

	private List<StatType> m_StatTypeList = new List<StatType>();
	#endregion
}
