/*
 * Holds the limits and unlocks for one VIP level, read in fixed column order from a value list,
 * along with the level's description text. Most columns are counts. Three become flags: two
 * through Convert.ToBoolean and one by comparing with 1, while the apprentice gift column stays an
 * int. vipLvUpText returns the part of the description after its first line break.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VIPTableData
{
    public VIPTableData(List<object> values) {
        uint index = 0;
        m_nVIPLv = Convert.ToInt32(values[(int)index++]);
        m_nVIPNeedPoint = Convert.ToInt32(values[(int)index++]);
        m_nMaxClrTkNum = Convert.ToInt32(values[(int)index++]);
        m_nDailyGoldGoose = Convert.ToInt32(values[(int)index++]);
        m_nWtBellResetCount = Convert.ToInt32(values[(int)index++]);
        m_nEliteResetCount = Convert.ToInt32(values[(int)index++]);
        m_nRankBattleResetCount = Convert.ToInt32(values[(int)index++]);
        m_nEvdafenResetCount = Convert.ToInt32(values[(int)index++]);

        m_nBldWorshipCount = Convert.ToInt32(values[(int)index++]);
        m_nBuySkPoCnt = Convert.ToInt32(values[(int)index++]);
        // For a boxed number, Convert.ToBoolean gives true for any nonzero value. A string must
        // read True or False, or the conversion throws.
        m_bOpen10Sweep = Convert.ToBoolean(values[(int)index++]);
        m_nMaxSkPo = Convert.ToInt32(values[(int)index++]);

        m_nMaxPlunder = Convert.ToInt32(values[(int)index++]);
        m_bOpenGoBellReinforce = Convert.ToBoolean(values[(int)index++]);
        m_nMaxCompanyUnitNum = Convert.ToInt32(values[(int)index++]);
        m_bApprenticeGift = Convert.ToInt32(values[(int)index++]);
        // Only exactly 1 counts as open here, so 2 is closed, unlike the ToBoolean columns above.
        m_bOpenRkSkipTm = Convert.ToInt32(values[(int)index++]) == 1 ? true : false;
        m_sVipText = Convert.ToString(values[(int)index++]);
    }

    public int vipLv { get { return m_nVIPLv; } }
    public int needPoint { get { return m_nVIPNeedPoint; } }
    public int dailyGoGs { get { return m_nDailyGoldGoose; } }
    public int maxClrTk { get { return m_nMaxClrTkNum; } }
    public int resetWtBell { get { return m_nWtBellResetCount; } }
    public int resetElite { get { return m_nEliteResetCount; } }
    public int resetRankBattle { get { return m_nRankBattleResetCount; } }
    public int resetEvdafen { get { return m_nEvdafenResetCount; } }

    public int worshipCnt { get { return m_nBldWorshipCount; } }
    public int buySkPoCnt { get { return m_nBuySkPoCnt; } }
    public bool open10Sweep { get { return m_bOpen10Sweep; } }
    public int maxSkPo { get { return m_nMaxSkPo; } }

    public int maxPldCnt { get { return m_nMaxPlunder; } }
    public bool openReinf { get { return m_bOpenGoBellReinforce; } }
    public int maxCompUnitNum { get { return m_nMaxCompanyUnitNum; } }
    public int apnGift { get { return m_bApprenticeGift; } }
    public bool openRkSkipTm { get { return m_bOpenRkSkipTm; } }
    public string vipText { get { return m_sVipText; } }
    /// <summary>
    /// Returns the text after the first newline. Example: "Lv 3", a newline, then "More sweeps"
    /// returns "More sweeps". With no newline, IndexOf gives -1 and Substring(0) returns the whole
    /// text. A null text throws.
    /// </summary>
    public string vipLvUpText {
        get {
            int nline = m_sVipText.IndexOf('\n');
            return m_sVipText.Substring(nline + 1);
        }
    }


    #region Private
    int m_nVIPLv;
    int m_nVIPNeedPoint;
    int m_nMaxClrTkNum;
    int m_nDailyGoldGoose;
    int m_nWtBellResetCount;
    int m_nEliteResetCount;
    int m_nRankBattleResetCount;
    int m_nEvdafenResetCount;

    int m_nBldWorshipCount;
    int m_nBuySkPoCnt;
    bool m_bOpen10Sweep;
    int m_nMaxSkPo;

    int m_nMaxPlunder;
    bool m_bOpenGoBellReinforce;
    int m_nMaxCompanyUnitNum;
    int m_bApprenticeGift;
    bool m_bOpenRkSkipTm;
    string m_sVipText;
    #endregion
}
