/*
 * Parses one stage table row from a flat list of values in a fixed column order. Each fixed-size
 * array takes as many consecutive columns as its length, and the name is the last column. A
 * StageData is built from the stage index so its world and stage numbers are available. Nothing
 * changes the fields after construction.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Stage table row. The stage index packs dungeon type &lt;&lt; 12, world &lt;&lt; 6 and stage number,
/// so the dungeon type and world come from it.
/// </summary>
public class StageTableData
{
	public StageTableData(List<object> values)
	{
		// nIdx walks the columns: 6 single values, 7 + 3 * 5 = 22 array values and the name make
		// 29; a shorter row throws ArgumentOutOfRangeException.
		int nIdx = 0;
		m_nStageIndex = Convert.ToInt32(values[nIdx++]);
		m_StageType = (StageType)Convert.ToInt32(values[nIdx++]);
		m_nNeedPoint = Convert.ToInt32(values[nIdx++]);
		m_nRecommendBattlePoint = Convert.ToInt32(values[nIdx++]);
		m_nMapID = Convert.ToInt32(values[nIdx++]);
		m_nBossMonIndex = Convert.ToInt32(values[nIdx++]);

		// The field initializers run before this body, so the arrays already exist and their
		// lengths decide the column count of each group; changing a length shifts every later
		// column, the name included.
		for (int i = 0; i < m_aMonIndex.Length; i++)
			m_aMonIndex[i] = Convert.ToInt32(values[nIdx++]);
		for (int i = 0; i < m_aUnitPiece.Length; i++)
			m_aUnitPiece[i] = Convert.ToInt32(values[nIdx++]);
		for (int i = 0; i < m_aUpgradeUnitMat.Length; i++)
			m_aUpgradeUnitMat[i] = Convert.ToInt32(values[nIdx++]);
		for (int i = 0; i < m_aEquipmentMat.Length; i++)
			m_aEquipmentMat[i] = Convert.ToInt32(values[nIdx++]);
		for (int i = 0; i < m_aDropItemType.Length; i++)
			m_aDropItemType[i] = Convert.ToInt32(values[nIdx++]);
		for (int i = 0; i < m_aEtcItem.Length; i++)
			m_aEtcItem[i] = Convert.ToInt32(values[nIdx++]);

		m_sStageName = Convert.ToString(values[nIdx++]);

		m_StageData = new StageData(m_nStageIndex);
	}

	public int stageIndex { get { return m_nStageIndex; } }
	public StageType stageType { get { return m_StageType; } }
	/// <summary>
	/// Gives the same type as stageData.dungeonType: index (3 &lt;&lt; 12) + (2 &lt;&lt; 6) + 5 =
	/// 12421 yields type 3, with world 2 and stage 5 in stageData.
	/// </summary>
	public DungeonType dungeonType { get { return (DungeonType)(m_nStageIndex >> 12); } }
	public StageData stageData { get { return m_StageData; } }

	public int needPoint { get { return m_nNeedPoint; } }
	public int recommendBattlePoint { get { return m_nRecommendBattlePoint; } }
	public int mapID { get { return m_nMapID; } }
	public int bossMonIndex { get { return m_nBossMonIndex; } }

	/// <summary>
	/// The arrays are returned by reference, so a caller writing into one changes the row itself.
	/// </summary>
	public int[] aMonIndex { get { return m_aMonIndex; } }
	public int[] aUnitPiece { get { return m_aUnitPiece; } }
	public int[] aUpgradeUnitMat { get { return m_aUpgradeUnitMat; } }
	public int[] aEquipmentMat { get { return m_aEquipmentMat; } }
	public int[] aDropItemType { get { return m_aDropItemType; } }
	public int[] aEtcItem { get { return m_aEtcItem; } }

	public string stageName { get { return m_sStageName; } }

	#region Private
	private int m_nStageIndex;
	private StageType m_StageType;
	private StageData m_StageData;

	private int m_nNeedPoint;
	private int m_nRecommendBattlePoint;
	private int m_nMapID;
	private int m_nBossMonIndex;

	private int[] m_aMonIndex = new int[7];
	private int[] m_aUnitPiece = new int[3];
	private int[] m_aUpgradeUnitMat = new int[3];
	private int[] m_aEquipmentMat = new int[3];
	private int[] m_aDropItemType = new int[3];
	private int[] m_aEtcItem = new int[3];

	private string m_sStageName;
	#endregion
}
