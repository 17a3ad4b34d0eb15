/// <summary>
/// Fires a skill when the opposing team loses a unit after the cooldown is over. initRound_Skill
/// stores the opposing team's unit count from BattleManager as a baseline. Each check past the
/// cooldown re-reads that count. A rise only raises the baseline, and a drop lowers it and returns
/// true, so each drop fires once. For example, baseline 5 and a read of 4 fires and stores 4.
/// Update counts the cooldown down with no lower bound.
/// </summary>
public class DeathEnemySkillTypeCont : SkillTypeControl
{
    int m_nTeamCnt;
    TeamType m_teamType;

    int m_nTmpCnt;
    public DeathEnemySkillTypeCont(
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
        skillDelay = TableDataManager.instance.get_SkillTableData(nSkillID).coolTime;

        m_teamType = _pCon.get_TeamType() == TeamType.Hero ? TeamType.Monster : TeamType.Hero;
        reset_Skill(false);

    }

    public override void initRound_Skill()
    {
        base.reset_Skill(true);

        m_nTeamCnt = BattleManager.instance.get_TeamUnitNum(m_teamType);
    }
    public override bool isAvailableSkill() {
        

        if (SkillDelayTime <= 0.0f)
        {


            m_nTmpCnt = BattleManager.instance.get_TeamUnitNum(m_teamType);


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
