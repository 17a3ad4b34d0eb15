/*
 * Fires a skill when UnitManager finds a unit on the owner's team matching the NoControl
 * condition, once the cooldown is over. The cooldown length depends on skill level. It starts at
 * zero so the skill can fire right away, and is zeroed again each round after the base reset.
 */
using UnityEngine;

public class TargetNoControlSkillTypeCont : SkillTypeControl
{
    TeamType m_teamType;

    public TargetNoControlSkillTypeCont(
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
        SkillTableData data = TableDataManager.instance.get_SkillTableData(nSkillID);
        skillDelay = data.get_coolTime(_pCon.get_UnitData().getSkillLv(nSkillID)); 
		SkillDelayTime = 0.0f;
        m_teamType = _pCon.get_TeamType();
        reset_Skill(false);
    }

    public override void initRound_Skill()
    {
        base.initRound_Skill();
		SkillDelayTime = 0.0f;
        
    }
    public override bool isAvailableSkill() {
        

		// Only whether such a unit exists matters here. Which unit it is, is not kept.
		if (SkillDelayTime <= 0.0f && UnitManager.instance.get_SkillTypeCondiUnit(m_teamType, SkillTargetCondi.NoControl) != null)
        {            
            return true;
        }

        return false;
    }



	public override void Update ()
    {
		base.Update();
        SkillDelayTime -= UnityEngine.Time.deltaTime;
    }
}
