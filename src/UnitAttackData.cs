/*
 * Unity component holding a unit's attack entries, with index 0 as the normal attack plus an
 * optional separate wide normal attack; lookups search the list by skill ID.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UnitAttackData:MonoBehaviour
{
    public AttackData m_NorWideAtkData;

    //유닛의 통상, 특수기, 스킬 정보..
    public List<AttackData>	m_pAtkDataList = new List<AttackData>();
    
    /// <summary>
    /// Needs a non-empty list.
    /// </summary>
    public AttackData getNorAtkData { get { return m_pAtkDataList[0]; } }

    public bool haveNorWideAtk { get { return m_NorWideAtkData != null; } }
    public AttackData getNorWideAtkData { get { return m_NorWideAtkData; } }

    public AttackData getSkillData(int _nSkillIDX)
    {
        for (int i = 0; i < m_pAtkDataList.Count; i++)
        {
            if(m_pAtkDataList[i].skillID == _nSkillIDX)
            {
                return m_pAtkDataList[i];
            }
        }

        // Null when no entry has that skill ID.
        return null;
    }

    /// <summary>
    /// Returns 0 when no entry matches, the same as a match at the first entry.
    /// </summary>
    public int getSkillIndex(int _nSkillIDX)
    {       
        for (int i = 0; i < m_pAtkDataList.Count; i++)
        {
            if (m_pAtkDataList[i].skillID == _nSkillIDX)
            {
                return i;
            }
        }

        return 0;
    }

    public int getSkillID(int _nIdx)
    {
        // Indexes at or beyond the count fall back to entry 0.
        if (_nIdx >= m_pAtkDataList.Count) _nIdx = 0;
        return m_pAtkDataList[_nIdx].skillID;
    }
}
