/*
 * Tracks how many of one upgrade material are held and links it to its table row through
 * TableDataManager, which must already hold that row. The list constructor reads ID and count and
 * sets state None. The other constructor takes a given state and sets the equipment-material flag.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UpgradeUnitMatData
{
	public UpgradeUnitMatData(int _tableID, UpgradeMatState _state, int _nCount) {
		m_nTableID = _tableID;
		m_nCount = _nCount;
		m_Table = TableDataManager.instance.get_UpgradeUnitMatTableData(tableID);
		m_State = _state;
		m_bEquipMat = true;
	}

	public UpgradeUnitMatData(List<object> _values) {
		uint nIdx = 0;
		m_nTableID = Convert.ToInt32(_values[(int)nIdx++]);
		m_nCount = Convert.ToInt32(_values[(int)nIdx++]);
		m_Table = TableDataManager.instance.get_UpgradeUnitMatTableData(tableID);

		m_State = UpgradeMatState.None;
	}

	public int tableID { get { return m_nTableID; } }
	public int count { get { return m_nCount; } }

	public UpgradeUnitMatTableData table { get { return m_Table; } }
	public UpgradeMatState state { get { return m_State; } set { m_State = value; } }

	/// <summary>
	/// Overwrites the count with no range check.
	/// </summary>
	public void set_Count(int _updateCount) { m_nCount = _updateCount; }
	public void add_Count(int _minNum) { m_nCount += _minNum; }
	/// <summary>
	/// Clamps at zero, so removing more than is held leaves 0 rather than a negative count.
	/// </summary>
	public void remove_Count(int _minNum) { 
		if ( count < _minNum ) m_nCount = 0;
		else m_nCount -= _minNum;
	}

	#region Private
	private int m_nTableID;
	private int m_nCount;
	private UpgradeUnitMatTableData m_Table;

	private UpgradeMatState m_State;

	private bool m_bEquipMat;
	#endregion
}
