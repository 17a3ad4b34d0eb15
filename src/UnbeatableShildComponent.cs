/*
 * Timed invulnerability marker on a unit. It lasts the given number of seconds and shows the
 * shield effect only for the Unbeatable_Shild command type. It removes itself from the controller
 * when the time runs out or a round starts. The effect is created on the first Update in Init
 * state, the time counts down in Run, and a pause freezes it by saving and restoring the state.
 */
using UnityEngine;

public class UnbeatableShildComponent : ComponentBase
{
    private float m_fEndTime;

    private GameObject m_EffectObj;

    private SkillCommandType m_cmdType;

    public UnbeatableShildComponent(ComponentController control, SkillCommandType _type,float _timeValue) : base(control)
    {
        m_fEndTime = _timeValue;
        m_cmdType = _type;
        init();
    }

    public override void init()
    {
        comType = ComponentType.UnbeatableComponent;
        m_State = CompState.Init;
    }

    public override void InitRound()
    {
        set_Destroy();
    }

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

            // Other command types still get the timed component, but with no visual.
            if (m_cmdType == SkillCommandType.Unbeatable_Shild)
            {
                m_EffectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Unbeatable_Shild, controller, UnitEffPos.Bot);
            }
            
            m_State = CompState.Run;
        }
        else if (m_State == CompState.Run)
        {
            m_fEndTime -= Time.deltaTime;

            // The test is below zero, not at zero, so a 2-second shield ends on the first frame
            // after 2 seconds have passed.
            if (m_fEndTime < 0.0f)
            {
                m_fEndTime = 0.0f;
                set_Destroy();
            }
        }
    }

    public void set_Destroy()
    {
        // This step removes the component registration and marks it End. The effect object is
        // freed in destroy().
        controller.remove_ComponentInGame(ComponentType.UnbeatableComponent);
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
}
