using System;
using System.Collections.Generic;

/// <summary>
/// Equipment material row. The table ID packs group &lt;&lt; 7, type &lt;&lt; 4 and grade like the
/// equipment it belongs to; a piece is a part of that equipment. A material made from others lists
/// them in matID and matCount.
/// </summary>
public class EquipmentMatTableData
{
	public EquipmentMatTableData(List<object> values)
	{
		int nIdx = 0;
		m_nTableID = Convert.ToInt32(values[nIdx++]);
		m_bPiece = Convert.ToInt32(values[nIdx++]) == 1;

		bool bMake = false;
		for (int i = 0; i < m_aMatID.Length; i++)
		{
			m_aMatID[i] = Convert.ToInt32(values[nIdx++]);
			m_aMatCount[i] = Convert.ToInt32(values[nIdx++]);

			if (m_aMatID[i] != 0)
				bMake = true;
		}
		m_bMake = bMake;

		m_sName = Convert.ToString(values[nIdx++]);

		m_nGradeNum = m_nTableID & 0x0f;
		m_nTypeNum = (m_nTableID >> 4) & 0x07;
		m_nGroupNum = m_nTableID >> 7;
	}

	public int tableID { get { return m_nTableID; } }
	public string name { get { return m_sName; } }
	public int groupNum { get { return m_nGroupNum; } }
	public int typeNum { get { return m_nTypeNum; } }
	public int gradeNum { get { return m_nGradeNum; } }
	public bool isPiece { get { return m_bPiece; } }

	public int[] matID { get { return m_aMatID; } }
	public int[] matCount { get { return m_aMatCount; } }
	public bool bMake { get { return m_bMake; } }

	public List<StageData> dropStageList { get { return m_DropStageList; } }
	public List<int> highEquipmentList { get { return m_HighEquipmentList; } }

	/// <summary>
	/// The sell price comes from the grade's row of the equipment evolution table; a missing grade
	/// gives 0.
	/// </summary>
	public int get_SellPrice()
	{
		EquipmentEvolutionTableData _gradeData = TableDataManager.instance.get_EquipmentEvolutionTableData(gradeNum);
		if (_gradeData != null)
			return _gradeData.sellPrice;

		return 0;
	}

	#region Private
	private int m_nTableID;
	private string m_sName;
	private int m_nGroupNum;
	private int m_nTypeNum;
	private int m_nGradeNum;
	private bool m_bPiece;

	private int[] m_aMatID = new int[3];
	private int[] m_aMatCount = new int[3];
	private bool m_bMake;

	private List<StageData> m_DropStageList = new List<StageData>();
	private List<int> m_HighEquipmentList = new List<int>();
	#endregion
}
