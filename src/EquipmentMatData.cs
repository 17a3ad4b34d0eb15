using System;
using System.Collections.Generic;

/// <summary>
/// 보유 중인 장비 재료(진화 소재) 한 종류와 개수.
/// </summary>
public class EquipmentMatData
{
	/// <summary>
	/// 서버 목록 한 줄 : 재료 ID, 개수.
	/// </summary>
	public EquipmentMatData(List<object> _values)
	{
		int nIdx = 0;
		m_nTableID = Convert.ToInt32(_values[nIdx++]);
		m_nCount = Convert.ToInt32(_values[nIdx++]);
		m_Table = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
	}

	public EquipmentMatData(int _tableID, int _nCount)
	{
		m_nTableID = _tableID;
		m_nCount = _nCount;
		m_Table = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
	}

	public int tableID { get { return m_nTableID; } }
	public int count { get { return m_nCount; } }
	public EquipmentMatTableData table { get { return m_Table; } }

	public void set_Count(int _nCount) { m_nCount = _nCount; }

	#region Private
	private int m_nTableID;
	private int m_nCount;
	private EquipmentMatTableData m_Table;
	#endregion
}
