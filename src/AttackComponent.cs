/*
 * Runs a unit's normal attack as a timed sequence. init reads the normal and wide attack data and
 * the attack-delay stat. set_Attack switches to Attacking, after which Update accumulates time and
 * plays sound cues, the ready effect once, and controller.use_Skill at each scheduled hit time. In
 * the Wait state, Update instead counts down any temporary switch to the wide attack.
 * check_AvailableAttack allows a new attack only in Wait after the delay timer has filled, and
 * reset_Attack returns the component to Wait. Raid bosses alternate between the normal and wide
 * attack on each set_Attack call.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackComponent : ComponentBase {
    private enum State {
        Wait,
        Attacking
    }

    private GameObject m_Owner;

    /// <summary>
    /// Skill lists passed to use_Skill. The buff list holds a single entry, whose level
    /// change_AttackData overwrites.
    /// </summary>
    private List<UnitSkillData> m_aUnitSkillDataList = new List<UnitSkillData>();

    private List<UnitSkillData> m_aBuffUnitSkillDataList = new List<UnitSkillData>();

    private AttackData m_selectAtkData;
    private List<UnitSkillData> m_aSelectSkillData;

    /// <summary>
    /// Cooldown length in seconds. AttackDelayTime counts up toward it, and an attack is allowed
    /// once it is reached.
    /// </summary>
    private float m_AttackDelay;

    private State state;

    /// <summary>
    /// Index of the next FxFrame sound cue. Heroes start at 99, so the check against FxFrame.Length
    /// skips sounds for any FxFrame array shorter than 100, unless the unit is a raid or world
    /// boss, which resets it to 0.
    /// </summary>
    private int m_nFxPlayCnt = 0;
    private int nUseAttackCount;

    private bool bUseReadyEffect;

    private float		AttackDelayTime;
    private float		AttackFrameTime;
    /// <summary>
    /// Hit times in seconds from the start of the attack, one per hit, and nUseAttackCount indexes
    /// the next one.
    /// </summary>
    private float[]		makeAttackEffectTime;
    private float		makeReadyEffectTime;

    private AttackData normalAtkData;
    private AttackData buffNormalAtkData;

    /// <summary>
    /// Seconds left on the wide attack; while it is positive, the Wait state counts it down.
    /// </summary>
    private float       m_nAtkChangeTime = 0;

    /// <summary>
    /// Toggles between 0 and 1 on each raid-boss attack, picking the wide or normal attack.
    /// </summary>
    private int         m_nRaidBossAtkNum;

    /// <summary>
    /// The inverse of the attack animation speed, so a faster animation pulls every effect time
    /// earlier.
    /// </summary>
    private float attackAniSpeedRatio = 1.0f;

    public AttackComponent(ComponentController con) : base(con) { }
    public override void InitRound() {
        reset_Attack();
        // The round starts on the normal attack, with the delay timer already full so the first
        // attack is available immediately.
        removeAtkChage();
        ready_AttackDelay();
    }

    public override void init()
    {
        m_Owner  = controller.get_Obj();

        UnitAttackData atkData = m_Owner.GetComponent<UnitAttackData>();

        normalAtkData = atkData.getNorAtkData;
        m_AttackDelay = controller.get_UnitData(StatType.AttackDelay);

        if (string.IsNullOrEmpty(normalAtkData.attackEffectName) == false)
        {
            m_aUnitSkillDataList.Add(new UnitSkillData(normalAtkData.skillID, 1));
        }

        buffNormalAtkData = atkData.getNorWideAtkData;
        if (buffNormalAtkData != null)
            m_aBuffUnitSkillDataList.Add(new UnitSkillData(buffNormalAtkData.skillID, 1));
        
        this.AttackDelayTime = 0;
        this.AttackFrameTime = 0f;
        this.state = State.Wait;
        this.nUseAttackCount = 0;
        
        m_nFxPlayCnt = controller.get_TeamType() == TeamType.Hero ? 99 : 0;

        if (controller.isRaidBoss ||
            controller.get_UnitTable().monGroupType == MonGroupType.WorldBoss)
        {
            m_nFxPlayCnt = 0;
        }
        this.bUseReadyEffect = false;
        
        comType           = ComponentType.AttackComponent;

        m_selectAtkData   = normalAtkData;
        m_aSelectSkillData = m_aUnitSkillDataList;

        controller.set_AttackDelay(m_AttackDelay);
        // Fills the delay timer so the unit can attack right after init.
        ready_AttackDelay();
    }

    /// <summary>
    /// Does nothing for units without wide attack data. Otherwise it selects the wide attack for
    /// _nTime seconds at the given skill level and recomputes the hit times.
    /// </summary>
    public void change_AttackData(float _nTime, int _nSkillLv) {
        if (buffNormalAtkData != null) {
            m_selectAtkData = buffNormalAtkData;
            m_aSelectSkillData = m_aBuffUnitSkillDataList;
            m_aBuffUnitSkillDataList[0].skillLv = _nSkillLv;
            m_nAtkChangeTime = _nTime;

            setMakeTime(buffNormalAtkData);
        }
    }

    private void setMakeTime( AttackData _pAtkData)
    {
        // Multi-hit data supplies one time per frame in m_pNNumAtk.attackFrame; otherwise there is
        // a single hit at attackFrame.
        int count = _pAtkData.m_pNNumAtk == null ? 1 : _pAtkData.m_pNNumAtk.attackFrame.Length;

        makeAttackEffectTime = new float[count];
        if (count > 1)
        {
            for (int i = 0; i < count; ++i)
            {
                // Frames are scaled by 0.0333 and by attackAniSpeedRatio. For example, frames 10
                // and 20 at animation speed 2 (ratio 0.5) become 0.1665 and 0.333 seconds.
                makeAttackEffectTime[i] = _pAtkData.m_pNNumAtk.attackFrame[i] * 0.0333f * attackAniSpeedRatio;
            }
        }
        else
        {
            makeAttackEffectTime[0] = _pAtkData.attackFrame * 0.0333f * attackAniSpeedRatio;
        }

        this.makeReadyEffectTime = _pAtkData.readyEffectFrame * 0.0333f * attackAniSpeedRatio;
    }

    public void set_AttackSpeed(float _aniSpeed, float _delay)
    {
        // Both new values take effect at once, and the hit times of the current attack are
        // recomputed.
        attackAniSpeedRatio = 1f / _aniSpeed;
        m_AttackDelay = _delay;
        setMakeTime(m_selectAtkData);
    }

    private void removeAtkChage() {
        // Reverts only when the wide attack is the one currently selected, so calling this
        // repeatedly is harmless.
        if (buffNormalAtkData != null &&
            buffNormalAtkData == m_selectAtkData) {
            m_nAtkChangeTime = 0;
            setMakeTime(normalAtkData);
            m_selectAtkData = normalAtkData;
            m_aSelectSkillData = m_aUnitSkillDataList;
        }
    }
    public override void destroy() { }

    public void ready_AttackDelay() { this.AttackDelayTime = m_AttackDelay; }
    public void reset_AttackDelay() { this.AttackDelayTime = 0f; }

    public void reset_Attack()
    {
        this.state = State.Wait;
        this.AttackFrameTime = 0;
        this.nUseAttackCount = 0;

        // Sound-cue counters are reset with the same hero and boss rule that init uses.
        m_nFxPlayCnt = controller.get_TeamType() == TeamType.Hero ? 99 : 0;

        if (controller.isRaidBoss ||
            controller.get_UnitTable().monGroupType == MonGroupType.WorldBoss)
        {
            m_nFxPlayCnt = 0;
        }

        this.bUseReadyEffect = false;

        // A SPAComponent added by set_Attack for this attack data is removed when the attack
        // resets.
        if (m_selectAtkData.m_pSpaData != null)
        {
            controller.remove_ComponentInGame(ComponentType.SPAComponent);
        }
    }

    public override void Update()
    {
        switch (state)
        {
            case State.Attacking:
                // At most one sound cue and one hit can fire per frame, even if the elapsed time
                // has passed several scheduled times. This state never returns to Wait by itself;
                // reset_Attack does that.
                this.AttackFrameTime += Time.deltaTime;

                if (m_nFxPlayCnt < m_selectAtkData.FxFrame.Length)
                {
                    if (check_FxFrame(this.AttackFrameTime, m_nFxPlayCnt))
                    {
                        SoundManager.instance.playUnitFxSound(controller.get_UnitTable().normalAtkSnd, 0.6f);
                        ++m_nFxPlayCnt;
                    }
                }
                if (!bUseReadyEffect && check_ReadyEffectFrame(this.AttackFrameTime))
                {
                    EffectManager.instance.makeUnitReadyEffect( controller, 
                                                                controller.get_transform, 
                                                                m_selectAtkData.readyEffectType, 
                                                                m_selectAtkData.readyEffectName, 
                                                                m_selectAtkData.readyEffectPos);
                    bUseReadyEffect = true;
                }

                if (this.nUseAttackCount < makeAttackEffectTime.Length)
                {
                    if (check_AttackFrame(this.AttackFrameTime, this.nUseAttackCount))
                    {
                        controller.use_Skill(m_selectAtkData, m_aSelectSkillData, true);
                        ++this.nUseAttackCount;
                    }
                }
                break;
            case State.Wait:
                // The wide-attack timer runs only while waiting, so time spent attacking does not
                // use it up.
                if (m_nAtkChangeTime > 0f) {
                    m_nAtkChangeTime -= Time.deltaTime;
                    if (m_nAtkChangeTime <= 0) {
                        removeAtkChage();
                    }
                }
                break;
        }

        // The cooldown keeps filling during both states and stops once it reaches m_AttackDelay.
        if (this.AttackDelayTime < m_AttackDelay) { this.AttackDelayTime += Time.deltaTime; }
    }

    public AttackData get_NormalAttackData() { return m_selectAtkData; }

    public void set_Attack()
    {
        if (controller.isRaidBoss)
        {
            // The first raid-boss attack switches to the wide attack for 5 seconds at level 1, the
            // next one reverts to the normal attack, and so on alternately.
            m_nRaidBossAtkNum = 1 - m_nRaidBossAtkNum;
            if (m_nRaidBossAtkNum == 1)
            {
                change_AttackData(5f, 1);
            }
            else {
                removeAtkChage();
            }
        }
        
        if (m_selectAtkData.m_pSpaData != null)
        {
            // The SPA component is added outside PvP, against an AI enemy, or for the hero team.
            if (BattleManager.instance.isPvpBattle() == false ||
                ThreeBattleManager.instance.aiEnemy ||
                controller.get_TeamType() == TeamType.Hero)
            {
                controller.add_ComponentInGame(new SPAComponent(m_selectAtkData.m_pSpaData, controller, controller.get_UnitData(StatType.AttackDelay), m_selectAtkData.skillID));
            }
        }

        this.state = State.Attacking;
    }

    public bool check_AvailableAttack()
    {
        // An attack in progress blocks a new one even when the cooldown is already full.
        if (state != State.Wait) { return false; }

        return check_AttackDelayTime();
    }

    private bool check_AttackFrame (float AttackFrameTime, int _nAtkCnt)
    {
        return makeAttackEffectTime[_nAtkCnt] <= AttackFrameTime;
    }

    private bool check_FxFrame(float AttackFrameTime, int _nFxCnt)
    {
        return m_selectAtkData.FxFrame[_nFxCnt] <= AttackFrameTime;
    }

    private bool check_ReadyEffectFrame( float AttackFrameTime )
    {
        return makeReadyEffectTime <= AttackFrameTime;
    }

    private bool check_AttackDelayTime ()
    {
        return AttackDelayTime >= m_AttackDelay;
    }
}
