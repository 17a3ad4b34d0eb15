/*
 * Turns a server sweep-result dictionary into a flat reward list and, when a random-choice bonus
 * was played, a sequence of steps for showing it. The constructor reads gold and clear tickets
 * into fields, then appends GoBell, each material and item map, and clear tickets to
 * getItemDataList as GetItemData entries tagged by MoneyType. Gold stays only in addGold, which
 * callers can overwrite. The random-choice block picks one reward and expands the reported count
 * and outcome into randomChoiceData entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class SweepData
{
    [SerializeField]private int m_nBattleNum;
    [SerializeField]private int m_nExp;
    [SerializeField]private int m_nGold;
    [SerializeField]private int m_nClrTk;
    List<GetItemData> m_GetItemDataList = new List<GetItemData>();
    public List<GetItemData> getItemDataList { get { return m_GetItemDataList; } }

    List<RandomChoiceData> m_RandomChoiceData = new List<RandomChoiceData>();
    public List<RandomChoiceData> randomChoiceData { get { return m_RandomChoiceData; } }

    /// <summary>
    /// _battleNum and _addExp come from the caller; everything else is read from _data through
    /// JsonKey lookups.
    /// </summary>
    public SweepData(int _battleNum, int _addExp, Dictionary<string, object> _data)
    {
        m_nBattleNum = _battleNum;
        m_nExp = _addExp;
        m_nGold = JsonDecode.toInt(JsonKey.DrGo, _data);
        m_nClrTk = JsonDecode.toInt(JsonKey.ClrTk, _data);

        // GoBell is listed only when the key exists and the amount is positive; zero or negative
        // amounts add nothing.
        if (_data.ContainsKey(JsonKey.DrGoBell))
        {
            int addGoBell = JsonDecode.toInt(JsonKey.DrGoBell, _data);
            if (addGoBell > 0)
            {
                getItemDataList.Add(new GetItemData(MoneyType.GoBell, 0, addGoBell));
            }
        }

        // Each map is keyed by item ID as a string with the count as value, so "1203": 5 becomes
        // an entry with ID 1203 and count 5.
        Dictionary<string, object> upMtrLst = JsonDecode.toDic(JsonKey.UpMtrLst, _data);
        Dictionary<string, object> pmtMtrLst = JsonDecode.toDic(JsonKey.PmtMtrLst, _data);
        Dictionary<string, object> soStnLst = JsonDecode.toDic(JsonKey.SoStn, _data);
        Dictionary<string, object> etcItLst = JsonDecode.toDic(JsonKey.EtcItLst, _data);

        Dictionary<string, object>.Enumerator enumer = upMtrLst.GetEnumerator();
        int itemID = 0;
        int itemNum = 0;

        // Entries are appended map by map in this order: UpMtr, PmtMtr, SoStn, then EtcIt.
        while (enumer.MoveNext())
        {
            itemID = System.Convert.ToInt32(enumer.Current.Key);
            itemNum = System.Convert.ToInt32(enumer.Current.Value);
            getItemDataList.Add(new GetItemData(MoneyType.UpMtr, itemID, itemNum));
        }
        enumer = pmtMtrLst.GetEnumerator();
        while (enumer.MoveNext())
        {
            itemID = System.Convert.ToInt32(enumer.Current.Key);
            itemNum = System.Convert.ToInt32(enumer.Current.Value);
            getItemDataList.Add(new GetItemData(MoneyType.PmtMtr, itemID, itemNum));
        }

        enumer = soStnLst.GetEnumerator();
        while (enumer.MoveNext())
        {
            itemID = System.Convert.ToInt32(enumer.Current.Key);
            itemNum = System.Convert.ToInt32(enumer.Current.Value);
            getItemDataList.Add(new GetItemData(MoneyType.SoStn, itemID, itemNum));
        }

        // The EtcIt map is skipped when toDic returns null.
        if (null != etcItLst)
        {
            enumer = etcItLst.GetEnumerator();
            while (enumer.MoveNext())
            {
                itemID = System.Convert.ToInt32(enumer.Current.Key);
                itemNum = System.Convert.ToInt32(enumer.Current.Value);
                getItemDataList.Add(new GetItemData(MoneyType.EtcIt, itemID, itemNum));
            }
        }
        
        // Reads the field set from ClrTk above, so it must stay after that assignment; a zero
        // count adds no entry.
        if (0 != clrTk)
            getItemDataList.Add(new GetItemData(MoneyType.ClrTk, 0, clrTk));

        // The random-choice block runs only if the count key is present; the success flag and
        // reward map are read alongside it.
        if (_data.ContainsKey(JsonKey.RdChoCnt))
        {
            int nRDCount = JsonDecode.toInt(JsonKey.RdChoCnt, _data);
            bool bRDSuccess = JsonDecode.toBool(JsonKey.RdChoSuccess, _data);
            Dictionary<string, object> rdChoLst = JsonDecode.toDic(JsonKey.RdCho, _data);
            GetItemData rdGet = null;
            // The reward map is checked in a fixed order (gold, ClrTk, GoBell, PmtMtr, UpMtr,
            // SoStn) and the first key found decides the reward; if none match, rdGet stays null
            // and the steps below carry a null reward.
            if (rdChoLst.ContainsKey(JsonKey.DrGo))
            {
                var value = JsonDecode.toInt(JsonKey.DrGo, rdChoLst);
                rdGet = new GetItemData(MoneyType.Gold, 0, value);
            }
            else if (rdChoLst.ContainsKey(JsonKey.ClrTk))
            {
                var value = JsonDecode.toInt(JsonKey.ClrTk, rdChoLst);
                rdGet = new GetItemData(MoneyType.ClrTk, 0, value);
            }
            else if (rdChoLst.ContainsKey(JsonKey.DrGoBell))
            {
                var value = JsonDecode.toInt(JsonKey.DrGoBell, rdChoLst);
                rdGet = new GetItemData(MoneyType.GoBell, 0, value);
            }
            else if (rdChoLst.ContainsKey(JsonKey.PmtMtrLst))
            {
                Dictionary<string, object> pmtMtrLstRd = JsonDecode.toDic(JsonKey.PmtMtrLst, rdChoLst);
                enumer = pmtMtrLstRd.GetEnumerator();
                // rdGet is overwritten each pass, so with several entries only the last one
                // enumerated is kept.
                while (enumer.MoveNext())
                {
                    itemID = System.Convert.ToInt32(enumer.Current.Key);
                    itemNum = System.Convert.ToInt32(enumer.Current.Value);
                    rdGet = new GetItemData(MoneyType.PmtMtr, itemID, itemNum);
                }
            }
            else if (rdChoLst.ContainsKey(JsonKey.UpMtrLst))
            {
                Dictionary<string, object> upMtrLstRd = JsonDecode.toDic(JsonKey.UpMtrLst, rdChoLst);
                enumer = upMtrLstRd.GetEnumerator();
                while (enumer.MoveNext())
                {
                    itemID = System.Convert.ToInt32(enumer.Current.Key);
                    itemNum = System.Convert.ToInt32(enumer.Current.Value);
                    rdGet = new GetItemData(MoneyType.UpMtr, itemID, itemNum);
                }
            }
            else if (rdChoLst.ContainsKey(JsonKey.SoStn))
            {
                Dictionary<string, object> soStnLstRd = JsonDecode.toDic(JsonKey.SoStn, rdChoLst);
                enumer = soStnLstRd.GetEnumerator();
                while (enumer.MoveNext())
                {
                    itemID = System.Convert.ToInt32(enumer.Current.Key);
                    itemNum = System.Convert.ToInt32(enumer.Current.Value);
                    rdGet = new GetItemData(MoneyType.SoStn, itemID, itemNum);
                }
            }

            // The count selects which steps are recorded, each tagged 2, 4 or 8. Count 2: one step
            // at 2 whose state is the outcome, plus a Stop at 4 on success.
            if (nRDCount == 2)
            {
                randomChoiceData.Add(new RandomChoiceData(bRDSuccess ? RandomChoiceState.Success : RandomChoiceState.Fail, rdGet, 2));

                if (bRDSuccess)
                    randomChoiceData.Add(new RandomChoiceData(RandomChoiceState.Stop, rdGet, 4));
            }
            else if (nRDCount == 4)
            {
                // Count 4: a Success at 2, the outcome at 4, and a Stop at 8 on success.
                randomChoiceData.Add(new RandomChoiceData(RandomChoiceState.Success, rdGet, 2));
                randomChoiceData.Add(new RandomChoiceData(bRDSuccess ? RandomChoiceState.Success : RandomChoiceState.Fail, rdGet, 4));

                if (bRDSuccess)
                    randomChoiceData.Add(new RandomChoiceData(RandomChoiceState.Stop, rdGet, 8));
            }
            else if (nRDCount == 8)
            {
                // Count 8: Pow gives 2 and 4 for i = 0 and 1, both Success, then the outcome at 8
                // with no Stop after it. Any other count adds no steps.
                for (int i = 0; i < 2; ++i)
                {
                    randomChoiceData.Add(new RandomChoiceData(RandomChoiceState.Success, rdGet, (int)Mathf.Pow(2, i + 1)));
                }

                randomChoiceData.Add(new RandomChoiceData(bRDSuccess ? RandomChoiceState.Success : RandomChoiceState.Fail, rdGet, 8));
            }
        }
    }

    public int battleNum { get { return m_nBattleNum; } }

    public int addExp { get { return m_nExp; } }

    /// <summary>
    /// The only settable value, so callers may replace the gold after construction.
    /// </summary>
    public int addGold
    {
        get { return m_nGold; }
        set { m_nGold = value; }
    }

    public int clrTk { get { return m_nClrTk; } }
}
