/*
 * Trigger with no availability rule of its own. Each run resets frame state before starting.
 */
using UnityEngine;

public class RaidBossAddSkTypeCont : SkillTypeControl
{


    public RaidBossAddSkTypeCont(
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
        // The reset clears flags from a previous run, so the ready effect and skill fire again.
        reset_Skill(false);
        base.run_Skill(_bGuildBattleChange);
    }
    
}
