/*
 * Holds one skin row whose ID packs the unit table ID above four low bits that hold the skin
 * number.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UnitSkinTableData
{
	/// <summary>
	/// Sets only IDX and name; IDX is the unit ID times 16, which is skin number 0, while the other
	/// fields keep their defaults.
	/// </summary>
	public UnitSkinTableData(int _nUnitTableID, string skinName) {
		m_nIDX = _nUnitTableID * 16;
		m_skinName = skinName;
	}
	public UnitSkinTableData(List<object> values)
	{
        int nIdx = 0;
        m_nIDX = Convert.ToInt32(values[nIdx++]);
        // Example: IDX 50 gives unit 3 and number 2.
        m_nUnitTableID = m_nIDX >> 4;
        m_nNum = m_nIDX - (m_nUnitTableID * 16);
		m_buyType = (MoneyType)Convert.ToInt32(values[nIdx++]);
		m_nPrice = Convert.ToInt32(values[nIdx++]);
		m_skinName = Convert.ToString(values[nIdx++]);
	}

	public int		m_nIDX;
	public	int		m_nUnitTableID;
	public int    m_nNum;
	public	MoneyType m_buyType;
	public	int		m_nPrice;
	public	string  m_skinName;

}
