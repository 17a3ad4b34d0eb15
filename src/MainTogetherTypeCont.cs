/*
 * Skill trigger with no cooldown or condition of its own. isAvailableSkill stays false from the
 * base, and run_Skill forces a fresh start.
 */
using UnityEngine;

public class MainTogetherTypeCont : SkillTypeControl
{

        public MainTogetherTypeCont(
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
        }
		
        public override void run_Skill(bool _bGuildBattleChange)
    {
        // Clearing leftover flags first lets a repeated run fire its effects again. The
        // guild-battle flag is always passed on as false.
        reset_Skill(false);
        base.run_Skill(false);
    }

}
