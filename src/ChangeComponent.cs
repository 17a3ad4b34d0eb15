/*
 * Turns a unit into a changed form for a limited time and blocks its skill casting while the
 * change lasts. The base class sets the skill-fail flag on init and clears it on destroy. The frog
 * subclass spawns an effect on its first Update, hands it to the controller as the unit's changed
 * look, counts its timer down, then removes itself from the controller. A small record class
 * snapshots a component's type and id with a change type.
 */
using UnityEngine;

public class ChangeComponent : ComponentBase
{
    protected ChangeType m_changeType;
    /// <summary>
    /// Seconds of change left; FrogComponent counts it down each frame once running.
    /// </summary>
    protected float m_fEndTime = 0;
    //버프 이펙트
    protected GameObject m_pEffectObj = null;

    public ChangeComponent(ComponentController _con) : base(_con) { }

    public ChangeType changeType
    {
        get { return m_changeType; }
    }
    /// <summary>
    /// Only extends the timer: with 2 seconds left, a call with 5 sets 5, while a call with 1
    /// leaves 2.
    /// </summary>
    public void reset_EndTime(float _timeValue)
    {
        if (m_fEndTime < _timeValue)
        {
            m_fEndTime = _timeValue;
        }
    }
    public override void InitRound() { }
    public override void init()
    {
        comType = ComponentType.ChangeComponent;
         //버프가 걸리면 다른 스킬 캐스팅을 못하도록 설정
        controller.set_SkillCondiFail(true);
    }
    public override void destroy()
    {
        if (m_pEffectObj != null)
        {
            GameObject.Destroy(m_pEffectObj);
        }
        //버프 해제시 스킬 캐스팅 가능하도록 설정
        controller.set_SkillCondiFail(false);
    }
    /// <summary>
    /// Remembers the current state so unpausing resumes exactly where it stopped, whether Init or
    /// Run.
    /// </summary>
    public override void pauseUnit(bool bPause)
    {
        if (bPause)
        {
            m_pauseState = m_State;
            m_State = CompState.Pause;
        }
        else
            m_State = m_pauseState;
    }

    public override void Update() { }
}



//개구리 변신한 상태
public class FrogComponent : ChangeComponent
{
    /// <summary>
    /// The time value is the remaining duration in seconds, which Update starts counting down once
    /// the state reaches Run.
    /// </summary>
    public FrogComponent(ComponentController _controller, float _timeValue)
        : base(_controller)
    {
        m_fEndTime = _timeValue;
        init();
    }
    public override void init()
    {
        base.init();
        m_changeType = ChangeType.Frog;
        m_State = CompState.Init;
    }

    public override void InitRound()
    {
        set_Destroy();
    }
    public override void cleanUnit()
    {
        set_Destroy();
    }

    public override void Update()
    {
        base.Update();
        switch (m_State)
        {
            case CompState.Init:
                // Spawned on the first Update rather than in the constructor; the returned object
                // also becomes the controller's changed appearance.
                m_pEffectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Hax, controller, UnitEffPos.None);
                controller.set_UnitChange(m_pEffectObj);            
                m_State = CompState.Run;
                break;
            case CompState.Run:
                {
                    m_fEndTime -= Time.deltaTime;
                    if (m_fEndTime < 0)
                    {
                        set_Destroy();
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// Shared by the timer, round start and cleanup: zeroes the timer, asks the controller to drop
    /// this component, marks it ended and clears the changed appearance with null.
    /// </summary>
    void set_Destroy()
    {
        m_fEndTime = 0;
        controller.remove_ComponentInGame(ComponentType.ChangeComponent);
        m_State = CompState.End;
        controller.set_UnitChange(null);
    }

    public override void destroy()
    {
        //말들 되돌림        
        base.destroy();
        //이펙트 삭제        
        if (m_pEffectObj != null)
        {
            GameObject.Destroy(m_pEffectObj);
        }
        m_State = CompState.End;
    }
}


public class ComponentChangeClass
{
    /// <summary>
    /// Copies the component's type and id at construction, so later changes to the component do not
    /// alter them.
    /// </summary>
    public ComponentChangeClass(ComponentChangeType _type, ComponentBase _pCom)
    {
        changeType = _type;
        componentType = _pCom.comType;
        uniqueID = _pCom.uniqueID;
        comBase = _pCom;
    }

    #region AI Part
    public ComponentChangeType changeType { get; set; } //액션 타입                
    #endregion
    #region CommandComponent Part
    public ComponentType componentType { get; set; } //컴포넌트 타입
    public int uniqueID { get; set; } //유니크 코드
    public ComponentBase comBase { get; set; }
    #endregion
}
