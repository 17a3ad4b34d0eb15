/*
 * Holds one upgrade recipe: a grow type, an upgrade number, six material IDs and a gold cost, read
 * in that column order.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UpgradeUnitMatRecipeTableData
{
	public UpgradeUnitMatRecipeTableData(List<object> values)
	{
		uint nIndex = 0;
		m_nGrowType = Convert.ToInt32(values[(int)nIndex++]);
		m_nUpgradeNum = Convert.ToInt32(values[(int)nIndex++]);

		m_aMatID = new int[6];
		for ( int idx=0; idx<6;idx++) {
			m_aMatID[idx] = Convert.ToInt32(values[(int)nIndex++]);
		}
		m_nGoldNum = Convert.ToInt32(values[(int)nIndex++]);
        
		// The key puts the grow type above five low bits holding the upgrade number, so upgrade
		// numbers must stay below 32 to keep keys distinct. Example: grow type 29 and upgrade 3
		// give 931.
		m_nMatRecipeIndex = (growType << 5) + upgradeNum;
	}

	public int matRecipeIndex { get { return m_nMatRecipeIndex; } }
	public int growType { get { return m_nGrowType; } }
	public int upgradeNum { get { return m_nUpgradeNum; } }
	public int[] aMatID { get { return m_aMatID; } }
	public int goldNum { get { return m_nGoldNum; } }

	#region Private
	private int m_nMatRecipeIndex;
	private int m_nGrowType;
	private int m_nUpgradeNum;

	private int[] m_aMatID;
	private int m_nGoldNum;
	#endregion
}
