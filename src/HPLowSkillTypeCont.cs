/*
 * Triggers a skill when the owner's own HP falls to a table percentage of its max HP. It caches
 * max HP at construction and the last HP it saw, and re-evaluates only when HP has changed. Update
 * counts the cooldown down and clamps it at zero.
 */
using UnityEngine;

public class HPLowSkillTypeCont : SkillTypeControl
{
    int m_nHpPer;
    int m_nHP;
    int m_nMaxHp;

    public HPLowSkillTypeCont(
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

        // Max HP is read once here, so later max HP changes do not affect the percentage.
        m_nMaxHp = (int)m_pCon.get_UnitData(StatType.MaxHp);
        m_nHP = m_nMaxHp;
        reset_Skill(false);
    }

    public override void initRound_Skill() {
        m_nHP = m_nMaxHp;
        SkillDelayTime = 0.0f;
        
    }
	public override bool isAvailableSkill ()
    {
        // Because unchanged HP is skipped, the skill fires at most once per HP change. A unit that
        // stays below the threshold does not keep retriggering.
        if( SkillDelayTime <= 0.0f && m_nHP != m_pCon.get_UnitData(StatType.Hp))
        {
            m_nHP = (int)m_pCon.get_UnitData(StatType.Hp);
            // Integer percentage example: max 1000, HP 299 and threshold 30 give 299*100/1000 =
            // 29, which is at or below 30, so the skill fires.
            return ((m_nHP * 100) / m_nMaxHp <= m_nHpPer);
        }
        
        return false;
    }

    public override void Update ()
    {
        base.Update();
        if (SkillDelayTime > 0.0f)
        {
            SkillDelayTime -= UnityEngine.Time.deltaTime;

            if (SkillDelayTime < 0.0f)
            {
                SkillDelayTime = 0.0f;

            }
        }
	}
}
