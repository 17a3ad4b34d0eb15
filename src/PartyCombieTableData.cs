/*
 * Builds a party-combination bonus from a table row: up to three unit IDs forming the set, the
 * stat it boosts and by how much, and display text; isPartyUnit tests membership and getInfo
 * formats the description.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PartyCombieTableData
{
    int m_nIDX;
    public int idx { get { return m_nIDX; } }

    StatType m_buffStat;
    public StatType statType { get { return m_buffStat; } }

    float m_nValue;
    public float value { get { return m_nValue; } }
    
    int[] m_aCombieUnit = new int[3];
    public int[] aCombieUnit { get { return m_aCombieUnit; } }

    public string CombieName;
    public string CombieInfo;

    public PartyCombieTableData(List<object> values)
    {
        int idx = 0;
        m_nIDX = Convert.ToInt32(values[idx++]);
        // A positive second column overrides the stat columns, making the bonus a main-skill
        // level-up by that amount. Example: diff 2 with stat columns RegenHp/10 yields MainSkLvUP
        // with value 2.
        int activeSkDiff = Convert.ToInt32(values[idx++]);
        m_buffStat = (StatType)Convert.ToInt32(values[idx++]);
        m_nValue = Convert.ToInt32(values[idx++]);
        if( 0 < activeSkDiff )
        {
            m_buffStat = StatType.MainSkLvUP;
            m_nValue = activeSkDiff;
        }

        // After the stat block come three unit IDs, then name and info text.
        for (int i = 0; i < 3; i++)
            m_aCombieUnit[i] = Convert.ToInt32(values[idx++]);

        CombieName = Convert.ToString(values[idx++]);
        CombieInfo = Convert.ToString(values[idx++]);
    }

    public bool isPartyUnit(int nTableID)
    {
        for (int i = 0; i < aCombieUnit.Length; ++i)
        {
            if (aCombieUnit[i] == nTableID)
                return true;
        }

        return false;
    }

    public string getInfo()
    {
        // Skill level-ups and HP regen use format entry 4, all other stats entry 3.
        int nOffset = statType == StatType.MainSkLvUP || statType == StatType.RegenHp ? 4 : 3;

        return string.Format(TextData.StatInfoText[0], TextData.StatTypeText[ (int)statType ], string.Format(TextData.StatInfoText[nOffset], value));
    }

    public int combieUnitNum
    {
        get
        {
            // A zero third slot marks a two-unit set.
            return m_aCombieUnit[2] == 0 ? 2 : 3;
        }
    }
}
