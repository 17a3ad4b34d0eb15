/*
 * Holds the per-upgrade stat gains for one job, hero and attack combination, all decoded from a
 * packed ID. add_PreData turns these gains into running totals. It adds the caller's accumulated
 * stats to this row, then stores the sum both in the row and in the caller's array. Rows therefore
 * need to be visited in upgrade order, and calling it again on the same row adds the totals a
 * second time.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

public class UpgradeGrowTableData
{
	public UpgradeGrowTableData(List<object> values)
	{
		uint nIndex = 0;
		m_nUpgradeGrowID = Convert.ToInt32(values[(int)nIndex++]);
        
        m_nCon = Convert.ToInt32(values[(int)nIndex++]);
		m_nStr = Convert.ToInt32(values[(int)nIndex++]);
		m_nDex = Convert.ToInt32(values[(int)nIndex++]);
		m_nInt = Convert.ToInt32(values[(int)nIndex++]);
        
		// The ID holds the job in bits 8 and up, the hero in bit 7, the attack in bits 4 to 6 and
		// the upgrade number in bits 0 to 3. Example: 419 (0x1A3) gives job 1, hero 1, attack 2,
		// upgrade 3.
		m_JobType = (JobType)(m_nUpgradeGrowID >> 8);
		m_HeroType = (HeroType)((m_nUpgradeGrowID - ((int)m_JobType << 8)) >> 7);
		m_AttackType = (AttackType)((m_nUpgradeGrowID - ((int)m_JobType << 8) - ((int)m_HeroType << 7)) >> 4);
        
		m_nUpgradeNum = m_nUpgradeGrowID - ((int)m_JobType << 8) - ((int)m_HeroType << 7) - ((int)m_AttackType << 4);
	}

	public JobType	jobType { get { return m_JobType;} }
	public HeroType heroType { get { return m_HeroType;} }
	public AttackType attackType { get { return m_AttackType;} }

	public int upgradeNum { get { return m_nUpgradeNum; } }
	public int upgradeGrowID { get { return m_nUpgradeGrowID;} }

	public int CON { get { return m_nCon; } }
	public int STR { get { return m_nStr; } }
	public int DEX { get { return m_nDex; } }
    public int INT { get { return m_nInt; } }
	
	/// <summary>
	/// Example: an accumulated Con of 10 and a row Con of 4 leave both at 14.
	/// </summary>
	public void add_PreData(ref int[] _preStatData) {
		_preStatData[(int)eStatIdx.Con] = m_nCon = m_nCon + _preStatData[(int)eStatIdx.Con];
		_preStatData[(int)eStatIdx.Str] = m_nStr = m_nStr + _preStatData[(int)eStatIdx.Str];
		_preStatData[(int)eStatIdx.Dex] = m_nDex = m_nDex + _preStatData[(int)eStatIdx.Dex];
		_preStatData[(int)eStatIdx.Int] = m_nInt = m_nInt + _preStatData[(int)eStatIdx.Int];
	}

	#region private
	private JobType	m_JobType;
	private HeroType m_HeroType;
	private AttackType m_AttackType;
	
	private int m_nUpgradeNum;
	private int m_nUpgradeGrowID;

	private ObscuredInt		m_nCon;
	private ObscuredInt		m_nStr;
	private ObscuredInt		m_nDex;
	private ObscuredInt		m_nInt;
	#endregion
}
