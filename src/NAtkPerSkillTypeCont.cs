/*
 * Fires a skill every N attacks, where N is the table's mainRefValue stored in skillDelay. It
 * watches the owner's AtkCount stat. On each change, it fires when the attacks since the last use
 * reach N, then advances the used count by N.
 */
using UnityEngine;

public class NAtkPerSkillTypeCont : SkillTypeControl
{
    

    int m_nAtkCnt;
    int m_nUseCnt;
    int m_nTmpAtkCnt;

    public NAtkPerSkillTypeCont(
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
        m_nUseCnt = 0;
    }
    public override bool isAvailableSkill() {
        
        m_nTmpAtkCnt = (int)m_pCon.get_UnitData(StatType.AtkCount);
        if(m_nAtkCnt != m_nTmpAtkCnt)
        {
            m_nAtkCnt = m_nTmpAtkCnt;

            // Example with N = 3: counts 1 and 2 do nothing. Count 3 fires and sets the used count
            // to 3, and count 6 fires again.
            if ((m_nAtkCnt - m_nUseCnt) >= skillDelay)
            {
                m_nUseCnt += (int)skillDelay;

                return true;
            }
        }

        return false;
    }
}
