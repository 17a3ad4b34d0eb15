
/// <summary>
/// Tracks one timed buff. It stores the buff's skill, type, stat and value, and on each Update it
/// adds the frame's delta time. Once the added time reaches the end time, it switches to End and
/// passes itself to the destroy callback; after that, Update returns early, so the callback fires
/// only once. Setting updateSec restarts the timer with a new duration but leaves the state as it
/// is. remainSec truncates toward zero, so 2.9 left reads as 2.
/// </summary>
public class BuffData
{
    private enum State
    {
        Run,
        End
    }

    private BuffSkillType m_BuffSkillType;
    private BuffType m_BuffType;
    private BuffStatType m_BuffStatType;
    private float m_fBuffValue;

    private float m_fRunTime;
    private float m_fEndTime;

    private State m_State;

    private DestroyBuffEventDel m_DestroyBuffEventDel;

    public BuffData(BuffSkillType _buffSkillType, 
                    BuffType _buffType, 
                    BuffStatType _buffStatType,
                    float _buffValue, 
                    float _endTime, DestroyBuffEventDel _buffDestroyDel)
    {
        m_BuffSkillType = _buffSkillType;
        m_BuffType = _buffType;
        m_BuffStatType = _buffStatType;
        m_fBuffValue = _buffValue;
        m_fEndTime = _endTime;
        m_DestroyBuffEventDel = _buffDestroyDel;

        m_State = State.Run;
    }

    public BuffSkillType buffSkillType
    {
        get { return m_BuffSkillType; }
    }

    public BuffType buffType
    {
        get { return m_BuffType; }
    }

    public float buffValue
    {
        get { return m_fBuffValue; }
    }

    public BuffStatType buffStatType
    {
        get { return m_BuffStatType; }
    }

    private State state
    {
        get { return m_State;}
        set { m_State = value; }
    }

    private DestroyBuffEventDel destroyBuffDel
    {
        get { return m_DestroyBuffEventDel;}
    }

    public void Update()
    {
        if(state == State.End)
        {
            return;
        }

        m_fRunTime += UnityEngine.Time.deltaTime;

        if(m_fRunTime >= m_fEndTime)
        {
            state = State.End;
            destroyBuffDel(this);
        }
    }

    public void Destroy()
    {        
    }

    public int remainSec
    {
        get { return (int)( m_fEndTime - m_fRunTime); }
    }

    public float updateSec
    {
        set {
            // A buff that has already ended stays in End even after this reset.
            m_fEndTime = value;
            m_fRunTime = 0;
            }
    }

}
