/*
 * Holds one gamble's setup (a ceiling that decides how many picks can win, the earlier card colors
 * and an item) plus a result item set after the server replies. The history list is stored as
 * passed in, so trimming it in Result_Gamble also trims the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GambleData
{
    private int m_nMaxGambleNum;
    private List<CardColor> m_ColorHistoryList;
    private GetItemData m_GetItemData;
    private bool m_bSuccess;
    private GetItemData m_ResultItemData;


    public GambleData(int _maxGambleNum, List<CardColor> _colorHistoryList, GetItemData _getItemData)
    {
        m_nMaxGambleNum = _maxGambleNum;
        m_ColorHistoryList = _colorHistoryList;
        m_GetItemData = _getItemData;
        m_bSuccess = false;
        m_ResultItemData = null;
    }

    // Property
    public bool bSuccess {
        get {
            return m_bSuccess;
        }
    }

    /// <summary>
    /// The only member with a setter; Receive_RdCho writes it once per reward entry it decodes, so
    /// the last entry wins.
    /// </summary>
    public GetItemData resultItemData {
        get {
            return m_ResultItemData;
        }
        set {
            m_ResultItemData = value;
        }
    }
    
    public int maxGambleNum {
        get {
            return m_nMaxGambleNum;
        }
    }

    public List<CardColor> colorHistoryList {
        get {
            return m_ColorHistoryList;
        }
    }
    
    public GetItemData getItemData {
        get {
            return m_GetItemData;
        }
    }
}
