/// <summary>
/// Snapshot of a raid boss for network sync. It captures local position, local Euler angles,
/// animation state, AI state and skill index from a ComponentController. GetByteData writes these
/// into a byte buffer, and the byte-array constructor rebuilds them. Both directions advance a
/// shared index passed by ref, so several records can sit back to back in one buffer. Hp and MaxHp
/// are not in the byte layout; they are set only through set_HpData. RotationCheck adjusts the
/// stored yaw relative to a live object.
/// </summary>
public class RaidBossPacket
{
    private UnityEngine.Vector3 m_localPosition;
    private UnityEngine.Vector3 m_localEulerAngles;    

    
    private int m_nMaxHp;
    private int m_nHp;
    
    private AniState m_AniState = AniState.IDLE;
    private AIState m_AiState = AIState.IDLE;

    private ushort m_nSkillIndex;

    public RaidBossPacket()
    {
    }

    public RaidBossPacket(ComponentController _unit)
    {
        UnityEngine.Transform trans = _unit.get_Obj().transform;
        m_localPosition = trans.localPosition;
        m_localEulerAngles = trans.localEulerAngles;
        m_AniState = _unit.get_AniState();
        m_AiState = _unit.get_AIState(); 
        m_nSkillIndex = (ushort)_unit.realRaidSkillIndex;
    }

        

    /// <summary>
    /// Reads fields in the same order GetByteData writes them: the two enum states travel as ints
    /// and the skill index as a ushort. Changing the order or types on either side breaks the
    /// other.
    /// </summary>
    public RaidBossPacket(byte[] _data, ref int _dataIndex)
    {                         
        NETPACKET.OutPutVariable(_data, ref _dataIndex, ref m_localPosition);
        NETPACKET.OutPutVariable(_data, ref _dataIndex, ref m_localEulerAngles);

        int nValue = 0;
        NETPACKET.OutPutVariable(_data, ref _dataIndex, ref nValue);
        m_AniState = (AniState)nValue;

        int aiValue = 0;
        NETPACKET.OutPutVariable(_data, ref _dataIndex, ref aiValue);
        m_AiState = (AIState)aiValue;

        NETPACKET.OutPutVariable(_data, ref _dataIndex, ref m_nSkillIndex);
    }



    public UnityEngine.Vector3 localPosition
    {
        get { return m_localPosition; }
    }

    public UnityEngine.Vector3 localEulerAngles
    {
        get { return m_localEulerAngles; }
    }

    public AniState AniState
    {
        get { return m_AniState; }
    }

    public AIState AiState
    {
        get { return m_AiState; }
        set { m_AiState = value; }
    }    
    
    public int MaxHp
    {
        get { return m_nMaxHp; }
    }
    public int Hp
    {
        get { return m_nHp; }
    }

    public ushort skillIndex
    {
        get { return m_nSkillIndex; }
    }

    public void set_RaidBossPacket(ComponentController _unit)
    {
        UnityEngine.Transform trans = _unit.get_Obj().transform;
        m_localPosition = trans.localPosition;
        m_localEulerAngles = trans.localEulerAngles;
        m_AniState = _unit.get_AniState();
        m_AiState = _unit.get_AIState();  
        m_nSkillIndex = (ushort)_unit.realRaidSkillIndex;
    }

    public void GetByteData(byte[] _data, ref int _dataIndex)
    {
        NETPACKET.InPutByte(_data, ref _dataIndex, m_localPosition);
        NETPACKET.InPutByte(_data, ref _dataIndex, m_localEulerAngles);

        NETPACKET.InPutByte(_data, ref _dataIndex, (int)m_AniState);

        NETPACKET.InPutByte(_data, ref _dataIndex, (int)m_AiState);

        NETPACKET.InPutByte(_data, ref _dataIndex, m_nSkillIndex);
    }

    public void RotationCheck(UnityEngine.GameObject _obj)
    {
        UnityEngine.Transform trans = _obj.transform;
        UnityEngine.Vector3 eulerAngles = trans.localEulerAngles;

        // Shifts the stored yaw by 360 when it lies more than 180 degrees from the object's
        // current yaw, so the two differ by at most 180. Example: current 10 and stored 350 are
        // 340 apart, so the stored yaw becomes -10, which is only 20 degrees away.
        if (eulerAngles.y < m_localEulerAngles.y)
        {

            float fAngle = m_localEulerAngles.y - eulerAngles.y;
            if (fAngle > 180.0f)
            {                
                m_localEulerAngles -= new UnityEngine.Vector3(0, 360, 0);
            }

        }
        else
        {
            float fAngle = eulerAngles.y - m_localEulerAngles.y;
            if (fAngle > 180.0f)
            {
                m_localEulerAngles += new UnityEngine.Vector3(0, 360, 0);
            }
        }
    } 

    public void set_HpData(int _hp, int _maxHp)
    {
        m_nMaxHp = _maxHp;
        m_nHp = _hp;
    }


}
