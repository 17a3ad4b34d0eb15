/*
 * Runs damage-over-time and heal-over-time effects on one unit through its ComponentController.
 * DotComponent keeps one list of DotData timers per DotType, plus one visual effect object stored
 * in the array slot indexed by that type. DotHealComponent keeps a single list and a single
 * effect. Each Update ticks every DotData and drops the ones that report they are finished; once
 * nothing remains, the component removes itself from the controller. Every DotData fires its
 * callback once per second, and the owning component turns that into a set_Damage or set_Heal
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class DotComponent : ComponentBase
{
    /// <summary>
    /// Indexed by (int)DotType, and its length also bounds every loop over dot types, so each
    /// DotType used must have a value below 4.
    /// </summary>
    protected GameObject[] m_EffectObj = new GameObject[4];
    
    public DotComponent(ComponentController _con, DotType _type, DamageData _pDmgData, float endTime) : base(_con)
    {
        comType = ComponentType.DotComponent;

        add_Dot(_type, _pDmgData, endTime);

        m_State = CompState.Run;
    }

    /// <summary>
    /// One list per active dot type. A key is removed together with its effect as soon as its list
    /// is empty, in Update, or on InitRound.
    /// </summary>
    Dictionary<DotType, List<DotData>> dotDic = new Dictionary<DotType, List<DotData>>();
    public override void InitRound()
    {
        controller.remove_ComponentInGame(ComponentType.DotComponent);

        for (DotType eType = DotType.PoisonDamage; (int)eType < m_EffectObj.Length; ++eType)
        {
            if (dotDic.ContainsKey(eType))
                destroy(eType);
        }
        m_State = CompState.End;
    }
    public override void init()
    {
        
    }

    public override void pauseUnit(bool isPause)
    {
        // Once ended the component stays ended; pausing or resuming cannot bring it back to Run.
        if (m_State < CompState.End)
            m_State = isPause ? CompState.Pause : CompState.Run;
    }

    public override void Update()
    {
        if (m_State == CompState.Run)
        {
            for (DotType eType = DotType.PoisonDamage; (int)eType < m_EffectObj.Length; ++eType)
            {
                if (dotDic.ContainsKey(eType))
                {
                    // Walks backwards so RemoveAt does not shift entries that have not been
                    // visited yet.
                    for (int n = dotDic[eType].Count - 1; n >= 0; --n)
                    {
                        if (!dotDic[eType][n].Update())
                            dotDic[eType].RemoveAt(n);
                    }

                    if (dotDic[eType].Count == 0)
                        destroy(eType);
                }
            }

            // With every type finished the component detaches itself and stops ticking.
            if (dotDic.Count == 0)
            {
                controller.remove_ComponentInGame(ComponentType.DotComponent);

                m_State = CompState.End;
            }
        }
    }

    void destroy(DotType _type)
    {
        dotDic.Remove(_type);

        if (m_EffectObj[(int)_type] != null)
            Object.Destroy(m_EffectObj[(int)_type]);
    }

    public override void destroy()
    {
        for (DotType eType = DotType.PoisonDamage; (int)eType < m_EffectObj.Length; ++eType)
        {
            if (m_EffectObj[(int)eType] != null)
                Object.Destroy(m_EffectObj[(int)eType]);
        }
        dotDic.Clear();
    }

    public virtual void add_Dot(DotType _type, DamageData _pDmgData, float endTime)
    {
        if (m_EffectObj[(int)_type] == null)
            m_EffectObj[(int)_type] = EffectManager.instance.make_DotDamage(_type, controller, UnitEffPos.Head);
        else
        {
            // A second Bleeding while its effect already exists is dropped entirely: no instant
            // hit and no new timer.
            if(_type == DotType.Bleeding)
                return;
        }

        // The dot also hits once immediately on top of the per-second ticks, so a 3-second dot
        // deals four hits in all.
        controller.set_Damage(new DamageData(_pDmgData, _pDmgData.skillTableID), true);

        if (!dotDic.ContainsKey(_type))
            dotDic.Add(_type, new List<DotData>());
        
        // Other types stack: each call adds its own timer, and all timers share the one effect of
        // that type.
        dotDic[_type].Add(new DotData(dotUpdateEvent, _pDmgData, endTime));
    }

    void dotUpdateEvent(DamageData _pData)
    {
        // Ticks outside the battle state deal nothing but still count toward the dot's end.
        if (BattleManager.instance.isBattleState())
            controller.set_Damage(new DamageData(_pData, _pData.skillTableID), true);
    }
}

/// <summary>
/// Counts whole-second ticks for one dot or heal entry; Update reports false once the last tick has
/// fired.
/// </summary>
public class DotData
{
    OnDotUpdateEvent m_pDel;

    float m_fCheckTime = 1f;
    DamageData m_pDamage;

    int m_nRunCnt;

    int m_nEndCnt;

    float m_fDamageTime = 0;

    State state;

    enum State
    {
        Run,
        End
    }

    public DotData(OnDotUpdateEvent _del, DamageData _pDmgData, float endTime)
    {
        m_pDel = _del;

        m_pDamage = _pDmgData;

        // Truncates to whole ticks, so endTime 3.5 gives 3. Below 1 it gives 0, but Update still
        // fires one tick, because the count is compared only after being incremented.
        m_nEndCnt = (int)(endTime / m_fCheckTime);

        state = State.Run;
    }

    public bool Update()
    {
        if (state == State.End)
            return false;

        m_fDamageTime += Time.deltaTime;

        if (m_fDamageTime >= m_fCheckTime)
        {
            if (m_pDel != null)
                m_pDel(m_pDamage);

            // Resets to zero rather than subtracting the interval, so time past each second is
            // lost and ticks land slightly later than once per second.
            m_fDamageTime = 0;

            if (++m_nRunCnt >= m_nEndCnt)
            {
                state = State.End;
                return false;
            }
        }

        return true;
    }
}

public class DotHealComponent : ComponentBase
{
    private GameObject m_pEffect;

    public DotHealComponent(ComponentController _con, DamageData _pDmgData, float endTime) : base(_con)
    {
        comType = ComponentType.DotHealComponent;

        add_DotHeal(_pDmgData, endTime);

        m_State = CompState.Run; 
    }

    List<DotData> dotList = new List<DotData>();

    public override void InitRound()
    {
    }
    public override void init()
    {
    }

    public override void pauseUnit(bool isPause)
    {
        // Has no End check, and this component never sets End itself.
        m_State = isPause ? CompState.Pause : CompState.Run;
    }

    public override void Update()
    {
        if (m_State == CompState.Run)
        {        
            for (int n = dotList.Count - 1; n >= 0; --n)
            {
                if (!dotList[n].Update())
                    dotList.RemoveAt(n);
            }

            // Detaches from the controller once all heals finish, while m_State is left at Run.
            if (dotList.Count == 0)
                controller.remove_ComponentInGame(ComponentType.DotHealComponent);
        }
    }

    public override void destroy()
    {
        dotList.Clear();

        if (m_pEffect != null)
            Object.Destroy(m_pEffect, 1f);
        m_pEffect = null;
    }

    public void add_DotHeal(DamageData _pDmgData, float endTime)
    {
        dotList.Add(new DotData(dotUpdateEvent, _pDmgData, endTime));

        if (m_pEffect == null)
            m_pEffect = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Dot_Heal, controller, UnitEffPos.Center);
    }

    void dotUpdateEvent(DamageData _pData)
    {
        if(_pData != null)
        {
            controller.set_Heal(_pData.AD + _pData.AP, false, false);
            // Shows the healed amount at a random point within 5 units of the damage text
            // position. Unlike the damage dot, heals are applied without checking the battle
            // state.
            EffectManager.instance.showHitDamageEffect(controller.m_DamageTextTr.position + Random.insideUnitSphere * 5f, false, _pData.AD + _pData.AP, false, true, false);
        }
    }
}
