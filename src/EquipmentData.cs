using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 유닛이 장착한 장비 하나 : 장비 테이블 ID와 강화(연마) 단계.
/// </summary>
public class EquipmentData
{
	public EquipmentData(int _tableID, int _nUpgradeNum, int _unitTableID)
	{
		m_nTableID = _tableID;
		m_nEquipUpgradeNum = _nUpgradeNum;
		m_nUnitTableID = _unitTableID;
		m_Table = TableDataManager.instance.get_EquipmentTableData(_tableID);
		m_State = UpgradeMatState.None;
	}

	public int tableID { get { return m_nTableID; } }
	public int unitTableID { get { return m_nUnitTableID; } }
	public EquipmentTableData table { get { return m_Table; } }
	public int equipUpgradeNum { get { return m_nEquipUpgradeNum; } set { m_nEquipUpgradeNum = value; } }
	public UpgradeMatState state { get { return m_State; } set { m_State = value; } }

	/// <summary>
	/// 장비 등급만큼 강화할 수 있다(일반 0, 한 등급마다 1씩).
	/// </summary>
	public int get_MaxUpgradeNum()
	{
		if (m_Table == null) return 0;
		return (int)m_Table.grade;
	}

	/// <summary>
	/// 장비 옵션 수치의 합과 강화 단계 하나당 5.
	/// </summary>
	public int get_StatBonus()
	{
		int nBonus = m_nEquipUpgradeNum * 5;
		if (m_Table == null || m_Table.aOption == null) return nBonus;
		for (int i = 0; i < m_Table.aOption.Length; i++)
		{
			if (m_Table.aOption[i] != null)
				nBonus += (int)m_Table.aOption[i].statNum;
		}
		return nBonus;
	}

	#region Private
	private int m_nTableID;
	private int m_nUnitTableID;
	private int m_nEquipUpgradeNum;
	private EquipmentTableData m_Table;
	private UpgradeMatState m_State;
	#endregion
}
