/*
 * Fires a raid boss skill when the owner's AtkCount stat equals the table's mainRefValue, kept in
 * skillDelay. The count is checked only when it has changed. isAvailableSkill and isNextRunSkill
 * both use the last count read.
 */
using UnityEngine;

public class RaidBossSkillTypeCont : SkillTypeControl
{
    int m_nAtkCnt;
    int m_nTmpAtkCnt;

    public RaidBossSkillTypeCont(
        int nSkillID
        , ComponentController _pCon
        , AttackData _pAtkData
        ) 
        : base(
            nSkillID
            , _pCon
            , _pAtkData
            )
    {
        skillDelay = TableDataManager.instance.get_SkillTableData( nSkillID ).mainRefValue;     
		SkillDelayTime = skillDelay;           
    }

    public override void initRound_Skill()
    {
        base.initRound_Skill();

        m_nAtkCnt = 0;
    }
    public override bool isAvailableSkill() {
        
        m_nTmpAtkCnt = (int)m_pCon.get_UnitData(StatType.AtkCount);
        if(m_nAtkCnt != m_nTmpAtkCnt)
        {
            m_nAtkCnt = m_nTmpAtkCnt;

            // The match is exact: with a value of 5 the skill fires at count 5 only, not at 10.
            if (m_nAtkCnt == skillDelay)
            {
                return true;
            }
        }

        return false;
    }

    public bool isNextRunSkill()
    {
        // Returns true one attack early, for example at count 4 with a value of 5.
        return m_nAtkCnt + 1 == skillDelay;
    }
}
