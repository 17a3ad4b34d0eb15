/*
 * Fires a skill when the owner's team has a unit whose HP percentage is at or below the table
 * threshold. The cooldown is zeroed each round and counted down in Update. Here initRound_Skill
 * leaves the frame state as it is.
 */
using UnityEngine;

public class TeamHPLowSkillTypeCont : SkillTypeControl
{
    int m_nHpPer;
    public TeamHPLowSkillTypeCont(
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
    public override bool isAvailableSkill() {
        

        if (SkillDelayTime <= 0.0f)
        {
            // UnitManager picks the one ally matching NowHpLow, and only that unit's HpPer stat is
            // checked.
            ComponentController pController = UnitManager.instance.get_SkillTypeCondiUnit(m_pCon.get_TeamType(), SkillTargetCondi.NowHpLow);
            if (pController != null)
            {
                // HpPer is compared with mainRefValue as is. For example, 25 passes a threshold of
                // 30.
                return (pController.get_UnitData(StatType.HpPer) <= m_nHpPer);
            }
        }

        return false;
    }



	public override void Update ()
    {
		base.Update();
        SkillDelayTime -= UnityEngine.Time.deltaTime;

    }
}
