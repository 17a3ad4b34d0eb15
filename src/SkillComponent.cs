/*
 * Owns every skill a unit can use and decides which one runs. init reads skill IDs from the unit
 * table, up to the unit's skill count, and wraps each in a SkillTypeControl subclass chosen by the
 * table's main type; some types instead modify the already-registered main skill. m_skillIDList
 * and m_skillContList are kept parallel, so a skill's controller is found with IndexOf on the ID
 * list. During battle every controller is updated each frame. Callers start skills through the
 * run_ methods, all ending in run_Skill, and reset_Skill clears the running skill.
 */
using System.Collections.Generic;

public class SkillComponent : ComponentBase
{
    public enum SkillState
    {
        Wait,
        RunSkill
    }

    UnitTableData m_UnitDataTable;

    UnitAttackData m_pUnitAtkData;

    /// <summary>
    /// Parallel to m_skillContList: entry n here is the ID of controller n, so every add must
    /// append to both lists. IndexOf returns the first match, so a duplicate ID always resolves to
    /// its first controller.
    /// </summary>
    protected List<int> m_skillIDList = new List<int>();
    protected List<SkillTypeControl> m_skillContList = new List<SkillTypeControl>();

    /// <summary>
    /// IDs remembered for special roles; 0 means the unit has no skill in that role, which is why
    /// methods test them with &gt; 0.
    /// </summary>
    int m_nMainSkillIdx, m_nMainTogetherIdx;
    int m_nFirstSkillIdx;
    int m_nDeathSkillIdx;
    /// <summary>
    /// ID of the skill now running, or 0 when none. run_Skill sets it and reset_Skill clears it.
    /// </summary>
    int m_nRunSkillID;

    TeamType m_TeamType;

    protected float attackAniSpeed = 1;

    bool m_bRaidBoss;


    List<RaidBossSkillTypeCont> m_raidBossMainSkillList = new List<RaidBossSkillTypeCont>();

    public SkillComponent(ComponentController _con) : base(_con) { }

    public override void init()
    {
        comType = ComponentType.SkillComponent;

        m_pUnitAtkData = controller.get_UnitAtkData();

        m_TeamType = controller.get_TeamType();

        m_bRaidBoss = controller.get_UnitTable().monGroupType == MonGroupType.RaidBoss;

        int[] aSkilList = controller.get_UnitTable().aSkill;
        // Only the first haveSkillNum entries count: with haveSkillNum 2 and three table skills,
        // the third is never added. Entries of 0 or less are skipped. Order matters because
        // AddType, Main_Together and Main_SkillUp attach to a main skill registered earlier in
        // this loop.
        for (int nSkillIndex = 0, nMaxSkillCount = (int)controller.get_UnitData().haveSkillNum; nSkillIndex < aSkilList.Length && nSkillIndex < nMaxSkillCount; ++nSkillIndex)
        {
            if (aSkilList[nSkillIndex] > 0)
                addSkillTypeControl(TableDataManager.instance.get_SkillTableData(aSkilList[nSkillIndex]));
        }
    }

    public override void InitRound()
    {
        for (int n = 0; n < m_skillContList.Count; ++n)
            m_skillContList[n].initRound_Skill();
    }

    void addSkillTypeControl(SkillTableData _pData)
    {
        if (_pData != null)
        {
            // Units that are neither GameUnit nor tower units get no skills at all.
            if (controller.unitOwnerType != UNIT_OWNER.GameUnit && !controller.isTowerUnit)
                return;

            switch (_pData.mainType)
            {
                case SkillMainType.Main:
                    m_nMainSkillIdx = _pData.idx;
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new MainSkillTypeControl(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.AddType:
                    // AddType and Main_SkillUp skills get no controller of their own. Each is
                    // handed, with its level, to the main skill's controller, and is dropped if no
                    // main skill came before it.
                    if (m_nMainSkillIdx > 0)
                        m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].addSkillID(_pData.idx, controller.get_UnitData().getSkillLv(_pData.idx));
                    break;
                case SkillMainType.NAtkPer:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new NAtkPerSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.HpLow:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new HPLowSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.DeathTeam:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new DeathTeamSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.DeathEnemy:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new DeathEnemySkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.FirstSkill:
                case SkillMainType.RoundStartBuff:
                    // FirstSkill and RoundStartBuff both need a GameUnit owner and both become
                    // m_nFirstSkillIdx, but only FirstSkill gets a controller. A RoundStartBuff is
                    // run later by run_FirstSkill through SkillManager.
                    if (controller.unitOwnerType == UNIT_OWNER.GameUnit)
                    {
                        m_nFirstSkillIdx = _pData.idx;
                        if (_pData.mainType != SkillMainType.RoundStartBuff)
                        {
                            m_skillIDList.Add(_pData.idx);
                            m_skillContList.Add(new FirstSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                        }
                    }
                    break;
                case SkillMainType.Death:
                    m_nDeathSkillIdx = _pData.idx;
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new DeathSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.TombStone:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TombStoneSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.TargetMe:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TargetMeSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.Main_Together:
                    // A together skill is registered only alongside an earlier main skill;
                    // run_Skill fires it each time the main skill runs.
                    if (m_nMainSkillIdx > 0)
                    {
                        m_nMainTogetherIdx = _pData.idx;
                        m_skillIDList.Add(_pData.idx);
                        m_skillContList.Add(new MainTogetherTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    }
                    break;
                case SkillMainType.Main_SkillUp:
                    if (m_nMainSkillIdx > 0)
                        m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].upgradeSkillMainSkill(_pData.idx, controller.get_UnitData().getSkillLv(_pData.idx));
                    break;
                case SkillMainType.TargetHpLow:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TargetHPLowSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.RaidBossAtkPer:
                    m_skillIDList.Add(_pData.idx);
                    var raidBossAtkPerSkill = new RaidBossSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx));
                    m_skillContList.Add(raidBossAtkPerSkill);
                    m_raidBossMainSkillList.Add(raidBossAtkPerSkill);
                    break;
                case SkillMainType.RaidBossSkillPer:
                    m_skillIDList.Add(_pData.idx);
                    var raidBossSkillPerSkill = new RaidBossSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx));
                    m_skillContList.Add(raidBossSkillPerSkill);
                    m_raidBossMainSkillList.Add(raidBossSkillPerSkill);
                    break;
                case SkillMainType.RaidBossReadySkill:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new RaidBossAddSkTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.TargetNoControl:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TargetNoControlSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.CoolTime:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new CoolTimeSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.TotalDmg:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TotalDmgSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
                case SkillMainType.TeamHPLow:
                    m_skillIDList.Add(_pData.idx);
                    m_skillContList.Add(new TeamHPLowSkillTypeCont(_pData.idx, controller, m_pUnitAtkData.getSkillData(_pData.idx)));
                    break;
            }
        }
    }

    public override void destroy()
    {
        // Role IDs such as m_nMainSkillIdx keep their values.
        m_skillIDList.Clear();
        m_skillContList.Clear();
    }

    public override void Update()
    {
        // Controllers advance only while the battle state holds.
        if (BattleManager.instance.isBattleState())
        {
            for (int n = 0; n < m_skillContList.Count; ++n)
                m_skillContList[n].Update();
        }
    }

    public void run_Skill(int nSkillID)
    {
        run_Skill(nSkillID, false);
    }

    public void run_Skill(int nSkillID, bool _bGuildBattleChange)
    {
        // The ID must be registered: IndexOf returns -1 otherwise, and the list indexer throws.
        m_nRunSkillID = nSkillID;
        controller.realRaidSkillIndex = m_nRunSkillID;

        m_skillContList[m_skillIDList.IndexOf(m_nRunSkillID)].run_Skill(_bGuildBattleChange);


        AttackData pAtkData = m_pUnitAtkData.getSkillData(m_nRunSkillID);

        if (pAtkData.m_pSpaData != null)
        {
            // In PvP the SPA component is added only for the hero side or when the enemy is
            // AI-driven; outside PvP it is added whenever the attack has SPA data.
            if (!BattleManager.instance.isPvpBattle() || ThreeBattleManager.instance.aiEnemy || TeamType.Hero == controller.get_TeamType())
                controller.add_ComponentInGame(new SPAComponent(pAtkData.m_pSpaData, controller, controller.get_UnitData(StatType.AttackDelay), m_nRunSkillID));
        }

        setLookSkillTaget(TableDataManager.instance.get_SkillTableData(nSkillID));


        // Running the main skill also runs the together skill, and the main controller records the
        // together skill's ID as useFxSkillID.
        if (m_nMainTogetherIdx > 0 && m_nRunSkillID == m_nMainSkillIdx)
        {
            m_skillContList[m_skillIDList.IndexOf(m_nRunSkillID)].useFxSkillID = m_nMainTogetherIdx;
            m_skillContList[m_skillIDList.IndexOf(m_nMainTogetherIdx)].run_Skill(false);
        }

        // The sound comes from the running skill's attack data, not from the together skill.
        SoundManager.instance.playUnitFxSound(controller.get_UnitTable().mainSkillAddSnd(pAtkData.skillID));
    }

    public void reset_Skill(bool isCancel)
    {
        // The SPA component is removed only when a skill was running, but m_nRunSkillID returns to
        // 0 in every case.
        if (m_nRunSkillID > 0)
        {
            controller.remove_ComponentInGame(ComponentType.SPAComponent);

            if (m_skillIDList.Contains(m_nRunSkillID))
                m_skillContList[m_skillIDList.IndexOf(m_nRunSkillID)].reset_Skill(isCancel);
        }

        m_nRunSkillID = 0;
    }

    public AttackData runSkillAttackData()
    {
        // Gives null whenever m_nRunSkillID is not a registered ID.
        return get_SkillAttackData(m_nRunSkillID);
    }

    public AttackData get_SkillAttackData(int _nSkillID)
    {
        if (m_skillIDList.Contains(_nSkillID))
            return m_skillContList[m_skillIDList.IndexOf(_nSkillID)].get_SkillAttackData();
        else
            return null;
    }

    public void add_skillCoolTime(float _nAddTime)
    {
        // Cooldown queries and changes apply only to the main skill; without one they do nothing
        // or report 0.
        if (!m_skillIDList.Contains(m_nMainSkillIdx))
            return;

        m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].addSkillCoolTime(_nAddTime);
    }

    public override float get_SkillCoolTime(bool bMax)
    {
        if (!m_skillIDList.Contains(m_nMainSkillIdx))
            return 0f;

        return m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].get_SkillCoolTime(bMax);
    }

    public override float get_SkillCoolGaugeValue()
    {
        if (m_skillIDList.Contains(m_nMainSkillIdx))
            return m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].coolTimeGaugeValue;
        else
            return 0f;
    }
    
    public int run_AvailableSkillID()
    {
        // Controllers are checked in registration order and the first available one runs, so
        // earlier table entries win. The hero team's main skill is skipped unless auto battle is
        // on, or the unit is under HeroAI in a real raid battle.
        for (int n = 0; n < m_skillContList.Count; ++n)
        {
            if (m_skillContList[n].skillID == m_nMainSkillIdx && m_TeamType == TeamType.Hero)
            {
                if (BattleManager.instance.battleState == BattleState.RealRaidBattle && controller.get_RaidAIType() == RaidAIType.HeroAI)
                {
                }
                else if (!BattleManager.instance.bAuto)
                    continue;
            }

            if (m_skillContList[n].isAvailableSkill())
            {
                run_Skill(m_skillContList[n].skillID);
                return m_skillContList[n].skillID;
            }
        }

        // 0 means no skill was started by this call.
        return 0;
    }

    public bool run_FirstSkill()
    {
        if (m_skillIDList.Contains(m_nFirstSkillIdx) && m_skillContList[m_skillIDList.IndexOf(m_nFirstSkillIdx)].isAvailableSkill())
        {
            run_Skill(m_nFirstSkillIdx);
            return true;
        }

        // Reached when the first skill is not registered, as with RoundStartBuff, or is not
        // available. In both cases it is run as a round-start buff at the unit's skill level.
        if (m_nFirstSkillIdx > 0)
        {
            var readySkillData = new List<UnitSkillData>();
            readySkillData.Add(new UnitSkillData(m_nFirstSkillIdx, controller.get_UnitData().getSkillLv(m_nFirstSkillIdx)));
            UnitSkillCmdData pCmdData = new UnitSkillCmdData(controller, readySkillData, m_pUnitAtkData.getNorAtkData, false, false);
            pCmdData.m_bHeroSkill = TeamType.Hero == controller.get_TeamType();
            SkillManager.instance.runRoundStartBuffSkill(pCmdData);
        }

        return false;
    }

    public bool run_DeathSkill()
    {
        if (isAvailable_DeathSkill())
        {
            run_Skill(m_nDeathSkillIdx);
            return true;
        }
        return false;
    }

    public bool isAvailable_DeathSkill()
    {
        bool bCheck = true;
        // True only when a death skill is registered and its controller reports it available.
        return m_skillIDList.Contains(m_nDeathSkillIdx) && m_skillContList[m_skillIDList.IndexOf(m_nDeathSkillIdx)].isAvailableSkill() == bCheck;
    }

    public bool run_MainSkill(bool _bGuildBattleChange)
    {
        // There is no Contains check here, so the unit must have a main skill, or IndexOf gives -1
        // and the indexer throws.
        if (m_skillContList[m_skillIDList.IndexOf(m_nMainSkillIdx)].isAvailableSkill())
        {
            run_Skill(m_nMainSkillIdx, _bGuildBattleChange);
            return true;
        }

        return false;
    }

    public bool run_UIBattleSkill(int nSkillID)
    {
        // Checks only that the skill is registered, not that its controller reports it available.
        if (m_skillIDList.Contains(nSkillID))
        {
            run_Skill(nSkillID);
            return true;
        }

        return false;
    }

    void setLookSkillTaget(SkillTableData _pData)
    {
        if (_pData == null)
            return;

        // Skips retargeting while the unit is angry, or when it has a control target and the skill
        // aims at the enemy team.
        if (controller.isAngry())
            return;

        if (controller.get_ControlTargetUnit != null && SkillTarget.EnemyTeam == _pData.target)
            return;

        // Only these stat-based conditions retarget the caster. The unit that UnitManager picks
        // for the condition on the skill's target team becomes the target, and the caster turns to
        // face it. If none is found, the target is unchanged.
        if (_pData.targetCondi == SkillTargetCondi.HpLow ||
            _pData.targetCondi == SkillTargetCondi.HpHigh ||
            _pData.targetCondi == SkillTargetCondi.ADLow ||
            _pData.targetCondi == SkillTargetCondi.ADHigh ||
            _pData.targetCondi == SkillTargetCondi.APLow ||
            _pData.targetCondi == SkillTargetCondi.ApHigh ||
            _pData.targetCondi == SkillTargetCondi.NowHpLow)
        {
            TeamType eTeamType = UnitManager.instance.get_SkillSendTeamType(TeamType.Hero == controller.get_TeamType(), _pData.target);
            ComponentController con = UnitManager.instance.get_SkillTypeCondiUnit(eTeamType, _pData.targetCondi);
            if (con != null)
            {
                controller.set_Target(con);
                controller.set_LookAtTarget(con.get_Pos());
            }
        }
    }
}
