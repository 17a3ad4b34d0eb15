/*
 * Holds one growth-table row: a grow ID plus four base stats kept in anti-cheat ObscuredInt fields
 * and exposed as plain ints. The grow ID is split into job, hero and attack types when the row is
 * built.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GrowTableData
{
    JobType m_JobType;
    public JobType jobType { get { return m_JobType; } }

    HeroType m_HeroType;
    public HeroType heroType { get { return m_HeroType; } }

    AttackType m_AttackType;
    public AttackType attackType { get { return m_AttackType; } }

    int m_nGrowID;
    public int growID { get { return m_nGrowID; } }

    ObscuredInt m_nCon;
    public int CON { get { return m_nCon; } }

    ObscuredInt m_nStr;
    public int STR { get { return m_nStr; } }

    ObscuredInt m_nDex;
    public int DEX { get { return m_nDex; } }

    ObscuredInt m_nInt;
    public int INT { get { return m_nInt; } }
    
    List<int> m_HeroIDList = new List<int>();
    public List<int> heroList { get { return m_HeroIDList; } }

    /// <summary>
    /// Reads columns in fixed order: grow ID, CON, STR, DEX, INT. The list must hold at least five
    /// entries.
    /// </summary>
    public GrowTableData(List<object> values)
    {
        int idx = 0;
        m_nGrowID = Convert.ToInt32(values[idx++]);
        m_nCon = Convert.ToInt32(values[idx++]);
        m_nStr = Convert.ToInt32(values[idx++]);
        m_nDex = Convert.ToInt32(values[idx++]);
        m_nInt = Convert.ToInt32(values[idx++]);

        // The grow ID packs three fields: bits 4 and up are the job, bit 3 the hero type, bits 0–2
        // the attack type. Example: 45 gives job 2, then 45−32=13 and 13>>3 gives hero 1, then
        // 13−8 leaves attack 5.
        m_JobType = (JobType)(m_nGrowID >> 4);
        m_HeroType = (HeroType)((m_nGrowID - (int)m_JobType * 16) >> 3);
        m_AttackType = (AttackType)(m_nGrowID - (int)m_JobType * 16 - (int)m_HeroType * 8);
    }
}
