/*
 * Fires a unit's skill once after it dies. isAvailableSkill returns true the first time the
 * owner's AI state is DIE or TombStone. After that it stays false for the life of this object,
 * because nothing here clears the used flag, initRound_Skill included. After the base cleanup,
 * reset_Skill finishes the death if the unit was mid-skill with no HP left.
 */
using UnityEngine;

public class DeathSkillTypeCont : SkillTypeControl
{
    bool m_bSkillEndDieCheck;
    bool m_bUse;
    public DeathSkillTypeCont(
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
        skillDelay = TableDataManager.instance.get_SkillTableData( nSkillID ).coolTime;
        SkillCommandType type = TableDataManager.instance.get_SkillTableData(nSkillID).cmdType;
        // Revival skills skip the die-after-skill check in reset_Skill. Every other command type
        // sets this flag.
        m_bSkillEndDieCheck = type != SkillCommandType.Revival;

        Debug.Log("DeathSkillTypeCont Make " + m_nSkillID + " , " + m_pSkillAtkData.readyEffectName);
    }
    public override void reset_Skill(bool isCancel)
    {
        base.reset_Skill(isCancel);
        // The unit is marked dead only while it is in SKILL state with HP at zero or below. A
        // death skill cast at zero HP therefore still ends in death once it resets.
        if(m_bSkillEndDieCheck && m_pCon.get_AIState()== AIState.SKILL && m_pCon.get_UnitData(StatType.Hp) <= 0.0f)
        {
            m_pCon.set_UnitDie();
        }
    }
    public override void initRound_Skill()
    {
        base.reset_Skill(true);
    }
    public override bool isAvailableSkill()
    {
        if(!m_bUse == true)
        {
            if (m_pCon.get_AIState() == AIState.DIE || m_pCon.get_AIState() == AIState.TombStone)
            {
                m_bUse = true;

                return true;
            }
        }
        
        return false;
    }

}
