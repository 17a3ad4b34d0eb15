/*
 * Fires a skill when the owner's current target is at or below a table percentage of its max HP,
 * once the cooldown is over. It re-reads the target on every check, so a target that stays low
 * makes the skill available again whenever the cooldown ends. Update counts down without a floor.
 */
using UnityEngine;

public class TargetHPLowSkillTypeCont : SkillTypeControl
{
    int m_nHpPer;
    int m_nHP;
    int m_nMaxHp;

    public TargetHPLowSkillTypeCont(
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
        m_nHpPer = TableDataManager.instance.get_SkillTableData( nSkillID ).mainRefValue;
        reset_Skill(false);
    }

    public override void initRound_Skill() {

        SkillDelayTime = 0.0f;
        
    }
	public override bool isAvailableSkill ()
    {
        // With no current target, the check fails even when the cooldown is over.
        if( SkillDelayTime <= 0.0f && m_pCon.get_TargetUnit() != null )
        {
            m_nHP = (int)m_pCon.get_TargetUnit().get_UnitData( StatType.Hp);
            m_nMaxHp = (int)m_pCon.get_TargetUnit().get_UnitData(StatType.MaxHp);
            // Integer percent example: HP 450 of 1000 gives 45, which fires at a threshold of 50.
            return ((m_nHP * 100) / m_nMaxHp <= m_nHpPer);
        }
        
        return false;
    }

    public override void Update ()
    {
        base.Update();
        SkillDelayTime -= UnityEngine.Time.deltaTime;
	}


}
