/*
 * Fires a skill toward a tombstone whenever either team's living unit count drops, once the
 * cooldown is over. It keeps separate baselines for heroes and monsters and checks heroes first. A
 * rise moves a baseline up silently. A drop moves it down, and if UnitManager has a tombstone unit
 * on that team, the owner's target is cleared and it turns to face the tombstone before the check
 * returns true. The cooldown is zeroed each round and counted down in Update.
 */
using UnityEngine;

public class TombStoneSkillTypeCont : SkillTypeControl
{

    int m_nHeroTeamCnt;
    int m_nMonsterTeamCnt;

    int m_nTmpCnt;

    public TombStoneSkillTypeCont(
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
    }
    public override void initRound_Skill()
    {
        base.reset_Skill(true);

        SkillDelayTime = 0.0f;
    }
    public override bool isAvailableSkill() {
        

        if (SkillDelayTime <= 0.0f)
        {
            ComponentController pController = null;
            
            // A hero drop is used up even when no tombstone is found: the baseline is lowered and
            // the check falls through to the monster side.
            m_nTmpCnt = BattleManager.instance.get_TeamUnitNum(TeamType.Hero);

            if (m_nHeroTeamCnt < m_nTmpCnt)
            {
                m_nHeroTeamCnt = m_nTmpCnt;
			}
            else if (m_nHeroTeamCnt > m_nTmpCnt)
            {

                m_nHeroTeamCnt = m_nTmpCnt;
                pController = UnitManager.instance.get_TombStoneUnit(TeamType.Hero);
                if (pController != null)
                {
                    // Returning here leaves the monster count unread on this call, so a monster
                    // drop in the same frame is seen on a later check.
                    m_pCon.resetTargetUnit();                   
                    m_pCon.set_LookAtTarget(pController.get_Pos());                    
                    return true;
                }
                
            }


            // Example: monsters going from 6 to 5 lowers the baseline to 5 and, with a monster
            // tombstone present, fires. A further drop to 4 fires again.
            m_nTmpCnt = BattleManager.instance.get_TeamUnitNum(TeamType.Monster);

            if (m_nMonsterTeamCnt < m_nTmpCnt)
            {
                m_nMonsterTeamCnt = m_nTmpCnt;

            }
            else if (m_nMonsterTeamCnt > m_nTmpCnt)
            {
                m_nMonsterTeamCnt = m_nTmpCnt;
                pController = UnitManager.instance.get_TombStoneUnit(TeamType.Monster);
                if (pController != null)
                {
                    m_pCon.resetTargetUnit();
                    m_pCon.set_LookAtTarget(pController.get_Pos());
                    return true;
                }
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
