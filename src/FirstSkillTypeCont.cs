/*
 * Makes a skill available from the start of each round. The cooldown is zero at creation and after
 * initRound_Skill. Nothing in this class lowers it again once run_Skill sets it to 1, so the skill
 * fires once per round.
 */
using UnityEngine;

public class FirstSkillTypeCont : SkillTypeControl
{

    public FirstSkillTypeCont(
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
        skillDelay = 1;
        SkillDelayTime = 0;    
    }
    public override void initRound_Skill()
    {
        base.reset_Skill(true);
        SkillDelayTime = 0.0f;
    }
    public override bool isAvailableSkill() {
        

        if (SkillDelayTime <= 0.0f)
        {

            // While ready, each availability check also has the owner pick a target before
            // reporting true.
            m_pCon.find_Target();
            
        }

        return SkillDelayTime <= 0.0f;
    }



}
