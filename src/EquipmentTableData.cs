using System;
using System.Collections.Generic;

/// <summary>
/// Equipment table row. The table ID packs group &lt;&lt; 7, equipment type &lt;&lt; 4 and grade, so
/// type and grade come from it.
/// </summary>
public class EquipmentTableData
{
	public EquipmentTableData(List<object> values)
	{
		int nIdx = 0;
		m_nTableID = Convert.ToInt32(values[nIdx++]);
		m_nNeedLevel = Convert.ToInt32(values[nIdx++]);
		m_nNextTableID = Convert.ToInt32(values[nIdx++]);

		for (int i = 0; i < m_aOption.Length; i++)
		{
			StatType _statType = (StatType)Convert.ToInt32(values[nIdx++]);
			int _statNum = Convert.ToInt32(values[nIdx++]);
			m_aOption[i] = new EquipmentOption(_statType, _statNum);
		}

		// An empty material slot (ID 0) stays null.
		for (int i = 0; i < m_aUpgradeMat.Length; i++)
		{
			int _matID = Convert.ToInt32(values[nIdx++]);
			int _matCount = Convert.ToInt32(values[nIdx++]);
			if (_matID != 0)
				m_aUpgradeMat[i] = new EquipmentUpgradeMat(_matID, _matCount);
		}

		m_sName = Convert.ToString(values[nIdx++]);

		m_nGrade = m_nTableID & 0x0f;
		m_EquipmentType = (EquipmentType)((m_nTableID >> 4) & 0x07);
	}

	public int tableID { get { return m_nTableID; } }
	public string name { get { return m_sName; } }
	public int grade { get { return m_nGrade; } }
	public EquipmentType equipmentType { get { return m_EquipmentType; } }
	public int needLevel { get { return m_nNeedLevel; } }

	/// <summary>
	/// The equipment this one becomes on its next grade; 0 at the top grade.
	/// </summary>
	public int nextTableID { get { return m_nNextTableID; } }

	public EquipmentOption[] aOption { get { return m_aOption; } }
	public EquipmentUpgradeMat[] aUpgradeMat { get { return m_aUpgradeMat; } }

	/// <summary>
	/// True when the user holds every material in full, without making any from others.
	/// </summary>
	public bool check_MakeNoCombine()
	{
		for (int i = 0; i < m_aUpgradeMat.Length; i++)
		{
			if (m_aUpgradeMat[i] == null)
				continue;

			if (UserMain.instance.get_EquipmentMatCount(m_aUpgradeMat[i].matID) < m_aUpgradeMat[i].matCount)
				return false;
		}
		return true;
	}

	#region Private
	private int m_nTableID;
	private string m_sName;
	private int m_nGrade;
	private EquipmentType m_EquipmentType;
	private int m_nNeedLevel;
	private int m_nNextTableID;

	private EquipmentOption[] m_aOption = new EquipmentOption[3];
	private EquipmentUpgradeMat[] m_aUpgradeMat = new EquipmentUpgradeMat[3];
	#endregion
}
