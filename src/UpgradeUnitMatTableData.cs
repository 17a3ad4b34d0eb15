/*
 * Describes one upgrade material: grade, level limit, stat bonuses, up to three ingredient
 * materials with counts, store prices and name, all read from a positional value list. The sell
 * price is looked up from the grade table during construction, so grade rows must be loaded first.
 * check_MakeNoCombine compares the user's held counts with the ingredient needs. The drop stage,
 * higher material and recipe lists start empty and are exposed as live lists.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UpgradeUnitMatTableData
{
	public UpgradeUnitMatTableData(List<object> values)
	{
		uint nIndex = 0;
		m_nUpgradeUnitMatTableID = Convert.ToInt32(values[(int)nIndex++]);
		// The event ID is the table ID shifted right by nine, so 1100 gives 2.
		m_nEventID = m_nUpgradeUnitMatTableID >> 9;
		m_nMatGrade = Convert.ToInt32(values[(int)nIndex++]);
		m_nLimitLevel = Convert.ToInt32(values[(int)nIndex++]);

		m_nCon = Convert.ToInt32(values[(int)nIndex++]);
		m_nStr = Convert.ToInt32(values[(int)nIndex++]);
		m_nDex = Convert.ToInt32(values[(int)nIndex++]);
		m_nInt = Convert.ToInt32(values[(int)nIndex++]);

		bool bMake = false;
		// Each of the three slots reads an ID column, then a count column. bMake becomes true when
		// any slot has a nonzero ID.
		for ( int idx=0; idx<3; idx++ ) {
			m_aMatID[idx] = Convert.ToInt32(values[(int)nIndex++]);
			m_aMatNum[idx] = Convert.ToInt32(values[(int)nIndex++]);

			if ( m_aMatID[idx] != 0 ) {
				bMake = true;
			}
		}

		m_nStoreGold = Convert.ToInt32(values[(int)nIndex++]);
		m_nStoreGoBell = Convert.ToInt32(values[(int)nIndex++]);

		m_sName = Convert.ToString(values[(int)nIndex++]);

		// The price is cached once here, so a grade row that is missing at this point leaves
		// sellNum at 0.
		m_nSellNum = get_SellPrice();
		m_bMake = bMake;
	}

	public string name { get { return m_sName; } }
	public int tableID { get { return m_nUpgradeUnitMatTableID; } }
	public int eventID { get { return m_nEventID; } }
	public int matGrade { get { return m_nMatGrade; } }
	public int limitLevel { get { return m_nLimitLevel; } }

	public int CON { get { return m_nCon; } }
	public int STR { get { return m_nStr; } }
	public int DEX { get { return m_nDex; } }
	public int INT { get { return m_nInt; } }
	
	public int[] aMatID { get { return m_aMatID; } }
	public int[] aMatNum { get { return m_aMatNum; } }

	public int storeGold { get { return m_nStoreGold; } }
	public int storeGoBell { get { return m_nStoreGoBell; } }
	public int sellNum { get { return m_nSellNum; } }
	
	public bool bMake { get { return m_bMake; } }

	public List<StageData> dropStageList { get { return m_DropStageList; } }

	public List<int> highMatList { get { return m_HighMatList; } }
	public List<int> recipeList { get { return m_RecipeList; } }

	/// <summary>
	/// Returns 0 when no grade row exists for matGrade.
	/// </summary>
	public int get_SellPrice() {
		UpgradeUnitMatGradeTableData _gradeData = TableDataManager.instance.get_UpgradeUnitMatGradeTableData(matGrade);
		if ( _gradeData != null ) {
			return _gradeData.sellPrice;
		}

		return 0;
	}

	/// <summary>
	/// Returns 0 when no grade row exists for matGrade.
	/// </summary>
	public int get_UpgradeCost() {
		UpgradeUnitMatGradeTableData _gradeData = TableDataManager.instance.get_UpgradeUnitMatGradeTableData(matGrade);
		if ( _gradeData != null ) {
			return _gradeData.needGold;
		}

		return 0;
	}

	/// <summary>
	/// First counts the nonzero IDs, then checks only that many leading slots, so it relies on
	/// ingredients being packed from slot 0. Example: IDs 7,0,9 give a count of 2, so slot 2 is
	/// never checked. With no ingredients it returns true.
	/// </summary>
	public bool check_MakeNoCombine() {
		int nMaxIdx = 0;
		for ( int idx=0; idx<m_aMatID.Length; idx++ ) {
			if ( m_aMatID[idx] != 0 ) {
				nMaxIdx++;
			}
		}

		for ( int idx=0; idx<nMaxIdx; idx++ ) {
			if ( m_aMatID[idx] != 0 ) {
				if ( UserMain.instance.get_UpgradeUnitMatCount(m_aMatID[idx]) < m_aMatNum[idx] ) {
					return false;
				}
			}
		}

		return true;
	}

	#region Private
	private int m_nUpgradeUnitMatTableID;
	private int m_nEventID;
	private string m_sName;
	private ObscuredInt m_nMatGrade;
	private int m_nLimitLevel;

	private ObscuredInt		m_nCon;
	private ObscuredInt		m_nStr;
	private ObscuredInt		m_nDex;
	private ObscuredInt		m_nInt;

	private int[] m_aMatID = new int[3];
	private int[] m_aMatNum = new int[3];

	private int m_nStoreGold;
	private int m_nStoreGoBell;
	private int m_nSellNum;

	private bool m_bMake;

	private List<StageData> m_DropStageList = new List<StageData>();

	private List<int> m_HighMatList = new List<int>();
	private List<int> m_RecipeList = new List<int>();
	#endregion
}
