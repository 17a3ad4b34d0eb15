/*
 * Fires a skill when enough enemies are targeting the owner. The opposing team is fixed at
 * construction and the required count comes from mainRefValue. Once the cooldown has run out, each
 * check asks UnitManager how many opposing units target this one. The cooldown is zeroed each
 * round and counted down in Update.
 */
using UnityEngine;

public class TargetMeSkillTypeCont : SkillTypeControl
{
    TeamType m_targetTeam;

    int m_nTagetMeCnt;

    public TargetMeSkillTypeCont(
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
        m_nTagetMeCnt = TableDataManager.instance.get_SkillTableData( nSkillID ).mainRefValue;
        m_targetTeam = m_pCon.get_TeamType() == TeamType.Hero ? TeamType.Monster : TeamType.Hero;
    }

    public override void initRound_Skill()
    {
        base.reset_Skill(true);

        SkillDelayTime = 0.0f;
        
    }
    public override bool isAvailableSkill() {
        

        // The test is at least, not exactly: with a requirement of 3, four attackers also fire.
        if (SkillDelayTime <= 0.0f && m_nTagetMeCnt <= UnitManager.instance.get_TargetMeUnitNum(m_pCon, m_targetTeam))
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
