/*
 * Fires a skill each time the owner's accumulated TotalDmg stat passes another step, where a step
 * is a table percentage of max HP. The step is computed once at construction. The used amount
 * resets each round. Each firing advances it past every full step already reached, so one big hit
 * fires once, not once per step.
 */
using UnityEngine;

public class TotalDmgSkillTypeCont : SkillTypeControl
{

    int m_nUseDamage;
    int m_nUnitDamage;
    int m_nRunDamage;





    public TotalDmgSkillTypeCont(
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
        // Step size example: max HP 2000 with mainRefValue 10 gives 2000*0.01*10 = 200.
        m_nRunDamage = (int)(m_pCon.get_UnitData(StatType.MaxHp) * 0.01f * TableDataManager.instance.get_SkillTableData( nSkillID ).mainRefValue);
    }

    public override void initRound_Skill()
    {
        base.initRound_Skill();

        m_nUseDamage = 0;
    }
    public override void Update ()
    {
		base.Update();
        SkillDelayTime -= UnityEngine.Time.deltaTime;

    }

    public override bool isAvailableSkill ()
    {
        if (SkillDelayTime <= 0.0f)
        {
            m_nUnitDamage = (int)m_pCon.get_UnitData(StatType.TotalDmg);

            if (m_nUseDamage + m_nRunDamage <= m_nUnitDamage)
            {
                // The step > 0 test in the loop condition stops the loop from spinning on a zero
                // step. A zero step then fires on every check once the cooldown is over.
                do
                {
                    // With step 200, used 0 and total 650, the loop advances to 600 and fires
                    // once. The next firing needs a total of 800.
                    m_nUseDamage += m_nRunDamage;
                }
                while (m_nRunDamage > 0 && m_nUseDamage + m_nRunDamage <= m_nUnitDamage);

                return true;
            }
        }

        return false;
    }


}
