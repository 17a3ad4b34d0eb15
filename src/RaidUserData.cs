/// <summary>
/// Holds one raid participant's profile, read from a network byte buffer by SetData, plus public
/// result and status fields that SetData does not touch.
/// </summary>
public class RaidUserData
{
    private string m_NickName;
    private int m_nUserLv;

    private UnitData m_UnitData;

    public int ResultDmg;
    
    public int RankNum;
    public bool AiUserFlg;
    public bool AskFlag;
    public bool ItemOpenUIIndex;
    public int UserID;
    public bool ReadyFlg;

    public RaidUserData()
    {
    }

    public UnitData unit
    {
        get { return m_UnitData; }
    }

    public string NickName
    {
        get { return m_NickName; }
    }
    public int UserLevel
    {
        get { return m_nUserLv; }
    }

    public void SetData(byte[] _data, ref int _dataindex)
    {
        NETPACKET.OutPutVariable(_data, ref _dataindex, ref AiUserFlg);
        byte byData = 0;
        NETPACKET.OutPutVariable(_data, ref _dataindex, ref byData);
        m_nUserLv = (int)byData;
        NETPACKET.OutPutVariable(_data, ref _dataindex, ref m_NickName);
        NETPACKET.OutPutVariable(_data, ref _dataindex, ref AskFlag);
        // Unit data is read only when AskFlag is false; then an int flag of 0 clears the unit, and
        // any other value parses a UnitData from the following bytes. When AskFlag is true, no
        // more bytes are consumed and the previous unit stays.
        if (!AskFlag)
        {
            int visitorStartFlg = 0;
            NETPACKET.OutPutVariable(_data, ref _dataindex, ref visitorStartFlg);
            if (visitorStartFlg == 0)
            {
                m_UnitData = null;
            }
            else
            {
                m_UnitData = new UnitData(_data, ref _dataindex);
            }
        }
    }



}
