/*
 * Drives the timing of one unit's normal attack: a cooldown between attacks and, within each
 * attack, the moments for the sound, the ready effect and each hit. Timings come from frame
 * numbers in AttackData, converted at about 30 frames per second and shrunk when the attack
 * animation is sped up to fit a shorter delay. The owner checks check_AvailableAttack, then calls
 * set_Attack to start an attack. It must later call reset_Attack to return to Wait, because Update
 * never leaves the Attacking state by itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeCompanyAttack
{
    FreeCompanyUnitController m_Con;
    enum State
    {
        Wait,
        Attacking
    }

    int m_nTableID;

    GameObject m_Owner;
    UnitTableData m_UnitTableData;

    AttackData m_selectAtkData;
    float m_AttackDelay;

    State state;

    int m_nFxPlayCnt;
    int nUseAttackCount;
    bool bUseReadyEffect;

    // 현재 진행된 시간
    float AttackDelayTime;
    /// <summary>
    /// Time since set_Attack started the current attack, compared against the sound, ready-effect
    /// and hit times.
    /// </summary>
    float AttackFrameTime;

    // 임펙트 만들어 지는 시간 
    float[] makeAttackEffectTime;
    float makeReadyEffectTime;

    private List<UnitSkillData> m_aUnitSkillDataList = new List<UnitSkillData>();

    int m_nAttackCount = 1;
    public int attackCount { get { return m_nAttackCount; } }

    AttackData normalAtkData;

    bool m_bRealDamage;

    /// <summary>
    /// Inverse of the animation speed given to set_AttackSpeed; it scales every frame-based time.
    /// </summary>
    float attackAniSpeedRatio = 1f;

    public FreeCompanyAttack(FreeCompanyUnitController _con, GameObject obj, float _attackDelay, int _unitTableID)
    {
        m_Con = _con;
        m_nTableID = _unitTableID;
        m_UnitTableData = TableDataManager.instance.get_UnitTable(m_nTableID);
        m_Owner = obj;
        m_AttackDelay = _attackDelay;
    }

    public void InitRound()
    {
        reset_Attack();

        // 끝나고 다음 isAvailableAttack을 할시에 false 로 할경우 딜레이를 체크 하기때문에 true로 시작한다
        ready_AttackDelay();
    }

    
    public void init()
    {
        UnitAttackData pUnitAtkData = m_Owner.GetComponent<UnitAttackData>();

        normalAtkData = pUnitAtkData.getNorAtkData;
       
        if( normalAtkData.skillID > 0)
            m_aUnitSkillDataList.Add( new UnitSkillData( normalAtkData.skillID, 1));


        AttackDelayTime = 0f;
        AttackFrameTime = 0f;

        state = State.Wait; 
        nUseAttackCount = 0;
        m_nFxPlayCnt = 0;
        bUseReadyEffect = false;

        m_selectAtkData = normalAtkData;
        set_AttackDelay(m_Con.attackSpeed);

        // Splits the damage across a multi-hit attack, because Update calls set_Attack once per
        // hit: 300 damage over 3 attack frames gives 100 per hit.
        if (normalAtkData.m_pNNumAtk != null)
            m_Con.attackDamage = m_Con.attackDamage / normalAtkData.m_pNNumAtk.attackFrame.Length;

        // 끝나고 다음 isAvailableAttack을 할시에 false 로 할경우 딜레이를 체크 하기때문에 true로 시작한다
        ready_AttackDelay();
    }

    void set_AttackDelay(float _attackDelay)
    {
        AniState eState = AniState.ATTACK;

        float aniTime = m_Con.ani[m_Con.get_AniName(eState)].length;

        float fAniPerSpeed = 0f;

        // The clip is sped up only when the delay is shorter than the clip. A 1.5 s clip with a
        // 1.0 s delay plays at speed 1.5, so the ratio becomes 1/1.5, and a hit at frame 15 lands
        // near 0.33 s instead of 0.5 s.
        if (_attackDelay >= aniTime)
        {
            fAniPerSpeed = 1f;
        }
        else
        {
            fAniPerSpeed = (aniTime) / _attackDelay;
        }

        m_Con.ani[m_Con.get_AniName(eState)].speed = fAniPerSpeed;

        set_AttackSpeed(fAniPerSpeed, _attackDelay); 
    }

    void setMakeTime(AttackData _pAtkData)
    {
        int AtkCnt = _pAtkData.m_pNNumAtk == null ? 1 : _pAtkData.m_pNNumAtk.attackFrame.Length;

        makeAttackEffectTime = new float[AtkCnt];
        // When m_pNNumAtk lists exactly one frame, the AttackData's own attackFrame is used
        // instead of that entry.
        if (AtkCnt > 1)
        {
            for (int n = 0; n < AtkCnt; ++n)
                makeAttackEffectTime[n] = (_pAtkData.m_pNNumAtk.attackFrame[n] * 0.0333f) * attackAniSpeedRatio;
        }
        else
        {
            makeAttackEffectTime[0] = (_pAtkData.attackFrame * 0.0333f) * attackAniSpeedRatio;
        }

        makeReadyEffectTime = _pAtkData.readyEffectFrame * 0.0333f * attackAniSpeedRatio;
    }

    public void set_Delay(float _delay)
    {
        // Changes only the cooldown; hit times keep what set_AttackSpeed last computed.
        m_AttackDelay = _delay;
    }

    public void set_AttackSpeed(float _aniSpeed, float _delay)
    {
        attackAniSpeedRatio = 1f / _aniSpeed;

        m_AttackDelay = _delay;
        setMakeTime(m_selectAtkData);
    }

    public void destroy()
    {
    }

    // 공격 딜레이를 ready상태로 만든다
    public void ready_AttackDelay()
    {
        AttackDelayTime = m_AttackDelay;
    }

    // 공격딜레이를 0상태로 만든다
    // false로 변경시 원하는곳에서 ready_..를 만든다
    public void reset_AttackDelay()
    {
        AttackDelayTime = 0;
    }

    // 공격 가능상태로 만든다
    // 원하는곳에서 ready_AttackDelay() , reset_AttackDelay() 를 만든다.
    public void reset_Attack()
    {
        state = State.Wait;
        AttackFrameTime = 0f;
        nUseAttackCount = 0;
        m_nFxPlayCnt = 0;
        bUseReadyEffect = false;
    }

    public void Update()
    {
        switch (state)
        {
            case State.Attacking:
                AttackFrameTime += Time.deltaTime;

                // At most one sound, one ready effect and one hit are handled per Update, so two
                // hit times passed within one frame fire on consecutive frames.
                if (m_nFxPlayCnt < m_selectAtkData.FxFrame.Length && check_FxFrame(AttackFrameTime, m_nFxPlayCnt))
                {
                    SoundManager.instance.playUnitFxSound(m_UnitTableData.normalAtkSnd, 0.6f);
                    ++m_nFxPlayCnt;
                }

                if (!bUseReadyEffect && check_ReadyEffectFrame(AttackFrameTime))
                {
                    GameObject go = EffectManager.instance.makeUnitReadyEffect(null, m_Owner.transform, m_selectAtkData.readyEffectType, m_selectAtkData.readyEffectName, m_selectAtkData.readyEffectPos);
                    EffectManager.instance.reset_ReadyEffectTime(go, attackAniSpeedRatio);
                    bUseReadyEffect = true;
                }
             
                // 설정한 공격 횟수 만큼 effect를 만든다
                if (nUseAttackCount < makeAttackEffectTime.Length && check_AttackFrame(AttackFrameTime, nUseAttackCount))
                {
                    if (m_selectAtkData.skillID > 0)
                    {
                        if(m_bRealDamage)
                            m_Con.set_Attack();
                    }
                    else
                    {
                        if(m_bRealDamage)
                            m_Con.set_Attack();
                    }

                    // Counted even when no damage is dealt, so an attack without real damage still
                    // runs through all its hits.
                    ++nUseAttackCount;
                }

                break;

            case State.Wait:
                // 쉬는 상태에선 특별히 하는게 없다 - ready만 한다
                break;
        }

      
        // The cooldown keeps running during an attack and stops growing once it reaches
        // m_AttackDelay.
        if(this.AttackDelayTime < m_AttackDelay)
            this.AttackDelayTime += Time.deltaTime;
    }

    public AttackData get_NormalAttackData()
    {
        return m_selectAtkData;
    }

    public void set_Attack(bool _bDamage)
    {
        // Leaves the cooldown timer alone; the caller resets or readies it as needed.
        state = State.Attacking;
        m_bRealDamage = _bDamage;
    }

    public bool check_AvailableAttack()
    {
        if (this.state != State.Wait)
            return false;

        return check_AttackDelayTime();
    }

    bool check_AttackFrame(float AttackFrameTime, int _nAtkCnt)
    {
        return makeAttackEffectTime[_nAtkCnt] <= AttackFrameTime;
    }

    bool check_FxFrame(float AttackFrameTime, int _nFxCnt)
    {
        return m_selectAtkData.FxFrame[_nFxCnt] <= AttackFrameTime;
    }

    bool check_ReadyEffectFrame(float AttackFrameTime)
    {
        return makeReadyEffectTime <= AttackFrameTime;
    }
   
    bool check_AttackDelayTime()
    {
        return AttackDelayTime >= m_AttackDelay;
    }
    
}
