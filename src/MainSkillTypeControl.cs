/*
 * Drives a unit's main skill. Its cooldown comes from the unit's MainSkillDelay stat and starts
 * full. run_Skill adds a ground effect for non-tower units below the Supporter job, tells
 * BattleManager when a hero starts the skill, and clears m_bFocusStop. The next reset, or Update
 * after the skill has fired, sets the flag back and reports the end once.
 */
using UnityEngine;

public class MainSkillTypeControl : SkillTypeControl
{
    bool m_bFocusStop;
    public MainSkillTypeControl(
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
		skillDelay = _pCon.get_UnitData (StatType.MainSkillDelay);
		SkillDelayTime = skillDelay;
    }

    public override void reset_Skill(bool isCancel)
    {
        base.reset_Skill(isCancel);
        // This guard makes each cleared m_bFocusStop produce a single EndHeroUnitMainSkillRun
        // call, whichever of reset or Update reaches it first.
        if (m_bFocusStop == false)
        {
            m_bFocusStop = true;
            BattleManager.instance.EndHeroUnitMainSkillRun(m_pCon);
        }
    }

    public override void run_Skill(bool _bGuildBattleChange)
    {
        base.run_Skill(_bGuildBattleChange);
        if (!m_pCon.isTowerUnit && m_pCon.get_UnitTable().jobType < JobType.Supporter)
        {
            EffectManager.instance.make_MainSkEffect(m_pCon, UnitEffPos.Ground);   
        }
        
        if(m_pCon.get_TeamType() == TeamType.Hero)
        {
            BattleManager.instance.HeroUnitMainSkillRun(m_pCon, _bGuildBattleChange);   
        }

        m_bFocusStop = false;
    }
		public override bool isAvailableSkill ()
    {
        return SkillDelayTime <= 0.0f;
    }
		
    public override void addSkillCoolTime(float _nTime)
    {
        SkillDelayTime -= _nTime;
        // Cooldown bonuses and the per-frame countdown both pass through here, kept within 0 to
        // skillDelay. For example, 0.2 seconds left minus a 0.5 bonus gives 0.
        SkillDelayTime = Mathf.Clamp(SkillDelayTime, 0.0f, skillDelay);
    }
		public override void Update ()
    {
        base.Update();
        // bUseSkill becomes true in the base Update once the skill frame is reached, so the end is
        // reported right after the skill fires.
        if (m_bFocusStop == false && bUseSkill)
        {
            m_bFocusStop = true;
            BattleManager.instance.EndHeroUnitMainSkillRun(m_pCon);
        }

		addSkillCoolTime (UnityEngine.Time.deltaTime);
	}


}
