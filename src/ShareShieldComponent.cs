/*
 * Timed damage-sharing buff on a unit. While it runs, shareDamageData moves a percentage of
 * incoming AD and AP damage off the holder and hands it to UnitManager, split evenly across the
 * other living teammates. The effect is spawned on the first Update, and the duration counts down
 * each frame unless paused. When time runs out or a round starts, the component removes itself
 * from the controller and destroys the effect. update_Shild lets a recast refresh the duration and
 * rate in place.
 */
using UnityEngine;

//쉐어 쉴드
public class ShareShieldComponent : ComponentBase
{
    private float m_fEndTime;
    private float m_fSharePer;//ShareShield : 실드 능력치 배율

    private GameObject m_EffectObj;

    public ShareShieldComponent(ComponentController _con, UnitSkillData _pData) : base(_con)
    {
        m_fEndTime = _pData.timeValue;
        init();
        update_Shild(_pData);
    }

    public override void init()
    {
        comType = ComponentType.ShareShieldComponent;
        m_State = CompState.Init;
    }

    public override void InitRound()
    {
        set_Destroy();
    }
    public void update_Shild(UnitSkillData _pData)
    {
        m_fEndTime = _pData.timeValue;
        // Skill value index 1 is the share rate, applied later as a percent by multiplying by
        // 0.01.
        m_fSharePer = _pData.get_SkillValue(1);
    }
    /// <summary>
    /// Pausing saves the current state and restores it on resume, so neither the effect spawn nor
    /// the countdown advances while paused.
    /// </summary>
    public override void pauseUnit(bool isPause)
    {
        if (isPause)
        {
            m_pauseState = m_State;
            m_State = CompState.Pause;
        }
        else
        {
            m_State = m_pauseState;
        }
    }

    public override void Update()
    {
        if (m_State == CompState.Init)
        {
            // The effect is created on the first Update rather than in the constructor.
            m_EffectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Share_Damage, controller, UnitEffPos.Bot);
            m_State = CompState.Run;
        }
        else if (m_State ==CompState.Run)
        {
            m_fEndTime -= Time.deltaTime;

            // The duration ends when it goes below zero, not at exactly zero.
            if (m_fEndTime < 0.0f)
            {
                m_fEndTime = 0.0f;

                set_Destroy();
            }
        }
    }
    public void set_Destroy()
    {
        controller.remove_ComponentInGame(ComponentType.ShareShieldComponent);
        GameObject.Destroy(m_EffectObj);
        m_State = CompState.End;
    }

    public override void destroy()
    {

        if (m_EffectObj != null)
        {
            GameObject.Destroy(m_EffectObj);
        }
        m_State = CompState.End;
    }

    public DamageData shareDamageData(DamageData _pData)
    {
        int nApShare = 0;
        int nAdShare = 0;
        // The minus one excludes the holder. With no other living teammate, nothing is shared and
        // the damage passes through unchanged.
        int nTeamUnitCnt = UnitManager.instance.get_TeamLiveUnitNum(controller.get_TeamType()) - 1;
        if (nTeamUnitCnt > 0)
        {
            if (_pData.AD > 0)
            {
                // Example: AD 200 at 30 percent removes 60, leaving 140. With 3 teammates the
                // per-unit argument is 60/3 = 20, and integer division drops any remainder.
                nApShare = (int)(((float)_pData.AD) * m_fSharePer * 0.01f);
                _pData.AD -= nApShare;
            }
            if (_pData.AP > 0)
            {
                nAdShare = (int)(((float)_pData.AP) * m_fSharePer * 0.01f);
                _pData.AP -= nAdShare;
            }
            // The reduced damage record is passed along with both per-teammate shares.
            UnitManager.instance.set_ShareDamage(controller, _pData, nApShare / nTeamUnitCnt, nAdShare / nTeamUnitCnt);
        }

        
        return _pData;
    }
}
