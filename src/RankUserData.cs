/// <summary>
/// Describes one ranked user: profile fields, a rank number and an optional list of units. It can
/// be built from a positional value list or from a RankingData record. It can also be built from a
/// user ID and rank, in which case the profile is filled from the local player's data only when the
/// ID is the local user's. setUnitData and setThreeBattleUnitData replace the unit list from a
/// decoded part list.
/// </summary>
public class RankUserData
{
    public long UserID = 0;
    public int UserLv = 0;
    public string NkNm;
    public int MonFP = 0;
    public int RepMonIdx;
    public int FrmIdx;
    public string GuildNm;

    private System.Collections.Generic.List<UnitData> m_unitList = new System.Collections.Generic.List<UnitData>();

    //랭킹정보
    public int RkNum = 0;

    public RankUserData()
    {
    }

    /// <summary>
    /// Expects at least nine values in this order: user ID, level, one ignored value, nickname,
    /// rank, MonFP, RepMonIdx, FrmIdx and guild name.
    /// </summary>
    public RankUserData(System.Collections.Generic.List<object> _valus)
    {
        int cnt = 0;
        UserID    = System.Convert.ToInt64(_valus[cnt++]);
        UserLv    = System.Convert.ToInt32(_valus[cnt++]);
        cnt++;
        NkNm      = System.Convert.ToString(_valus[cnt++]);
        RkNum     = System.Convert.ToInt32(_valus[cnt++]);
        MonFP     = System.Convert.ToInt32(_valus[cnt++]);
        RepMonIdx = System.Convert.ToInt32(_valus[cnt++]);
        FrmIdx    = System.Convert.ToInt32(_valus[cnt++]);
        GuildNm   = System.Convert.ToString(_valus[cnt++]);
    }

    public RankUserData(long _nUserID, int _nRkNum)
    {
        UserID = _nUserID;
        // For any other user only UserID and RkNum are set. The guild name is filled only when the
        // local player has a guild index above zero and guild data is loaded.
        if(UserID == UserMain.instance.UserID)
        {
            UserLv = UserMain.instance.playerLv;            
            RepMonIdx = UserMain.instance.RepMonIdx;
            FrmIdx = UserMain.instance.FrmIdx;
            NkNm = UserMain.instance.playerNickName;
            if(UserMain.instance.GuildIdx > 0 && GuildManager.instance.myGuildData != null) 
            {
                GuildNm = GuildManager.instance.myGuildData.name;
            }
        }        
        setRankData(_nRkNum);
    }

    public RankUserData(RankingData _pData)
    {
        UserID = _pData.UserID;
        UserLv = _pData.UserLv;
        RepMonIdx = _pData.RepMonIdx;
        FrmIdx = _pData.FrmIdx;
        NkNm = _pData.NkNm;
        RkNum = _pData.UserRk;
        MonFP = _pData.RkVal;
        GuildNm = _pData.GuildName;
    }

    public void setRankData(int _nRkNum)
    {        
        RkNum = _nRkNum;
    }

    public bool haveUnitData
    {
        get { return m_unitList.Count > 0; }
    }

    public System.Collections.Generic.List<UnitData> unitList
    {
        get { return m_unitList; }
    }

    public void setUnitData(System.Collections.Generic.Dictionary<string, object> _pData)
    {        
        // Clears first, then looks up keys "1" to "5" in order. Missing keys are skipped, so the
        // list can be shorter than five and positions shift; for example, keys 1 and 3 give a
        // two-item list.
        m_unitList.Clear();

        System.Collections.Generic.Dictionary<string, object> unitDic = JsonDecode.toDic(JsonKey.MonPartLst, _pData);

        string key = null;

        for (int i = 0; i < 5; i++)
        {
            key = (i + 1).ToString();

            if (unitDic.ContainsKey(key))
            {
                m_unitList.Add(new UnitData((System.Collections.Generic.Dictionary<string, object>)unitDic[key]));
            }
        }
    }

    public void setThreeBattleUnitData(System.Collections.Generic.Dictionary<string, object> _pData)
    {
        m_unitList.Clear();

        System.Collections.Generic.Dictionary<string, object> unitDic = JsonDecode.toDic(JsonKey.MonPartLst, _pData);

        string key = null;

        for (int i = 0; i < 3; i++)
        {
            key = (i + 1).ToString();

            if (unitDic.ContainsKey(key))
            {
                m_unitList.Add(new UnitData((System.Collections.Generic.Dictionary<string, object>)unitDic[key]));
            }
        }
    }
}
