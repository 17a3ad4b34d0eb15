/*
 * Fires a skill when the owner's own team loses a unit, using the full team count from
 * get_TeamAllUnitNum. The cooldown starts at zero and is zeroed again each round, when
 * initRound_Skill also takes a fresh baseline count. Past the cooldown, a higher count only moves
 * the baseline up. A lower count moves it down and returns true, so each loss triggers once.
 */
using UnityEngine;

public class DeathTeamSkillTypeCont : SkillTypeControl
{
    int m_nTeamCnt;
    TeamType m_teamType;

    int m_nTmpCnt;

    public DeathTeamSkillTypeCont(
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
        SkillDelayTime = 0.0f;
        m_teamType = _pCon.get_TeamType();
        reset_Skill(false);

    }


    public override void initRound_Skill()
    {
        base.reset_Skill(true);
        SkillDelayTime = 0.0f;
        // Without this fresh baseline, the count left from the previous round would decide the
        // first comparison.
        m_nTeamCnt = BattleManager.instance.get_TeamAllUnitNum(m_teamType);
    }
    public override bool isAvailableSkill()
    {
        

        if (SkillDelayTime <= 0.0f)
        {          


            m_nTmpCnt = BattleManager.instance.get_TeamAllUnitNum(m_teamType);

            // A rise, for example 3 to 4, is absorbed so later losses are measured from 4. An
            // unchanged count returns false.
            if (m_nTeamCnt < m_nTmpCnt)
            {
                m_nTeamCnt = m_nTmpCnt;

            }
            else if (m_nTeamCnt > m_nTmpCnt)
            {
                m_nTeamCnt = m_nTmpCnt;
                return true;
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
