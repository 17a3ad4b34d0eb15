/*
 * Wraps a unit placed for guild play together with its placement flags. It can be built from a
 * long positional server list, from a few summary numbers, or around an existing UnitData. In
 * every constructor, bUse starts equal to bFirst. The default constructor leaves unitData null for
 * the caller to fill in.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class GuildUnitData
{
    private UnitData m_UnitData = null;

    private bool m_bFirst = false;
    private bool m_bUse = false;
    private bool m_bDie = false;

    private int m_nBattlePoint = 0;
    private string m_sUserNick = "";
    private int m_nGuildListIndex = 0;

    public GuildUnitData()
    {
    }

    public GuildUnitData(bool _bFirst, List<object> _data)
    {
        int nCnt = 0;

        // The list is read in a fixed order that uses 29 entries: index, exp, level, combat, 7
        // stat values, pmtRare, pHp, pTime, 12 raw entries, factionState, list index and nickname.
        // A shorter list throws.
        int monidx = System.Convert.ToInt32(_data[nCnt++]);
        int exp = System.Convert.ToInt32(_data[nCnt++]);
        int lv = System.Convert.ToInt32(_data[nCnt++]);

        // A level of 0 or below is raised to 1 before the UnitData is built.
        if(lv <= 0)
        {
            lv = 1;
        }

        int combat = System.Convert.ToInt32(_data[nCnt++]);
        ObscuredInt[] val = new ObscuredInt[7];
        for (int i = 0; i < val.Length; ++i)
            val[i] = System.Convert.ToInt32(_data[nCnt++]);

        int pmtRare = System.Convert.ToInt32(_data[nCnt++]);
        int pHp = System.Convert.ToInt32(_data[nCnt++]);

        long pTime = System.Convert.ToInt64(_data[nCnt++]);

        List<object> prt = new List<object>();
        for (int i = 0; i < 12; i++)
        {
            prt.Add(_data[nCnt++]);
        }
        int factionState = System.Convert.ToInt32(_data[nCnt++]);
        m_nGuildListIndex = System.Convert.ToInt32(_data[nCnt++]);
        m_sUserNick = System.Convert.ToString(_data[nCnt++]);

        m_bFirst = _bFirst;
        m_bUse = m_bFirst;
        m_UnitData = new UnitData(monidx, lv, combat, exp, val, pHp, pTime, pmtRare, prt, factionState);
    }

    public GuildUnitData(bool _bFirst, int _monID, int _monPower, int _evID, int _pmtRare)
    {
        m_bFirst = _bFirst;
        m_bUse = m_bFirst;
        // Only this constructor stores a battle point; the others leave it at 0.
        m_nBattlePoint = _monPower;
        m_UnitData = new UnitData(_monID, _evID, 1, _pmtRare, new ObscuredInt[] { 1, 1, 1, 1, 1, 1 }, 0, 0);
    }

    public GuildUnitData(bool _bFirst, UnitData _unitData)
    {
        m_bFirst = _bFirst;
        m_bUse = m_bFirst;
        m_UnitData = _unitData;
    }

    public UnitData unitData { get { return m_UnitData; } set { m_UnitData = value; } }

    public bool bFirst { get { return m_bFirst; } set { m_bFirst = value; } }
    public bool bUse { get { return m_bUse; } set { m_bUse = value; } }
    public int battlePoint { get { return m_nBattlePoint; } set { m_nBattlePoint = value; } }
    public bool bDie { get { return m_bDie; } set { m_bDie = value; } }

    public string userNick { get { return m_sUserNick; } }
    public int guildListIndex { get { return m_nGuildListIndex; } set { m_nGuildListIndex = value; } }
}
