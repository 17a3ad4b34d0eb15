using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup for trading premium currency (GoBell) for gold or WtBell under daily VIP limits; the gold
/// variant also keeps a per-day trade history saved per user.
/// </summary>
public class ChargePopUp : PopupControl
{
    public GameObject m_Window;
    public GameObject m_HisWindow;

    public tk2dSprite m_Icon;
    public TextMesh m_TitleText;
    public TextMesh m_SubText;

    public TextReSize m_ResetTimeText;
    public TextLabel m_GuideText;
    public TextLabel m_AlertText;

    public GameObject m_TradeRate;
    public tk2dSprite m_TradeGoodsType;
    public TextMesh m_Diamond;
    public TextMesh m_Goods;

    public tk2dUIItem m_TradeBtn;
    public tk2dUIItem m_MultiTradeBtn;
    public tk2dUIItem m_VIPLinkBtn;
    public tk2dUIItem m_OutBtn;

    public tk2dUIScrollableArea m_ScrollArea;
    public Transform m_Tr;

    private Vector3 StartPos;
    private ShopType m_ChargeType;
    private int m_VIPLv;
    private VIPTableData m_VIPData;
    private ShopTableData m_StoreData;

    private int m_NeedGoBell;

    private List<ChangeGoldLog> m_ChangeGoldLogList;

    private Vector3 btnPos;
    private DateTime Now;

    /// <summary>
    /// Each frame the countdown is refreshed once initialised, which also triggers the daily reset
    /// when the reset time passes.
    /// </summary>
    void Update()
    {
#if UNITY_EDITOR
        // In the editor, a right mouse click sets the reset time to now, so the next refresh
        // performs the reset immediately.
        if ( Input.GetMouseButtonDown(1) )
        {
            m_ResetCountTime = TimeManager.instance.Now;
        }
#endif

		if (m_bInit)
			update_ResetTimeText();
    }

    private List<GoldChangeHisListItem> m_LogObjList = new List<GoldChangeHisListItem>();
    /// <summary>
    /// Builds one list item per loaded log entry, newest first, then sizes the scroll area: 4
    /// entries give 4 * 50 + 25 = 225.
    /// </summary>
    private void set_GoldChangeHis()
    {
        for (int i = 0; i < m_ChangeGoldLogList.Count; i++)
        {
            make_LogListItem(i, m_ChangeGoldLogList[i]);
        }

        m_ScrollArea.ContentLength = m_LogObjList.Count * GAP + 25f;
    }

    /// <summary>
    /// Creates the history folder on first use so the file streams below do not fail on a missing
    /// directory.
    /// </summary>
    private void check_Directory(string _path)
    {
        System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(_path);

        if (dir.Exists == false)
            dir.Create();
    }

    /// <summary>
    /// Overwrites the whole history file with the current list; FileMode.Create truncates any
    /// earlier content.
    /// </summary>
    private void save_His()
    {
        string path = DefineClass.FileDownUrl + "/GoldChangeHis"; check_Directory(path);

        path += "/" + UserMain.instance.UserID + "His.dat";
        // The stream is opened before the try, so a failure opening it skips the finally and is
        // not logged here.
        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create);

        System.Runtime.Serialization.DataContractSerializer bf = new System.Runtime.Serialization.DataContractSerializer(typeof(List<ChangeGoldLog>));

        try
        {
            bf.WriteObject(fs, m_ChangeGoldLogList);
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            Debug.LogError("save_His Error:" + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }
    }

    private DateTime m_GoGsShopResetTime;
    /// <summary>
    /// Loads the saved history, or starts an empty list when no file exists, then drops entries
    /// older than the last gold-shop reset.
    /// </summary>
    private void load_His()
    {
        string path = DefineClass.FileDownUrl + "/GoldChangeHis"; check_Directory(path);

        path += "/" + UserMain.instance.UserID + "His.dat";
        if (System.IO.File.Exists(path) == false)
        {
            m_ChangeGoldLogList = new List<ChangeGoldLog>();
            return;
        }

        System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open);

        try
        {
            System.Runtime.Serialization.DataContractSerializer bf = new System.Runtime.Serialization.DataContractSerializer(typeof(List<ChangeGoldLog>));
            m_ChangeGoldLogList = (List<ChangeGoldLog>)bf.ReadObject(fs);

        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            Console.WriteLine("load_His Error:" + e.Message);
            throw;
        }
        finally
        {
            fs.Close();
        }

        ShopTableData shopData = TableDataManager.instance.get_ShopTableData(ShopType.GoGsShop);
        // Reset instant for today at the table's base hour; if that is still ahead, the previous
        // day's reset applies. With baseTime 5 and Now at 03:00, the cutoff becomes yesterday
        // 05:00.
        m_GoGsShopResetTime = new DateTime(Now.Year, Now.Month, Now.Day, shopData.baseTime, 0, 0);

        if (m_GoGsShopResetTime > Now)
            m_GoGsShopResetTime = m_GoGsShopResetTime.AddHours(-24);

        if (m_ChangeGoldLogList.Count > 0)
        {
            // Iterates backwards so RemoveAt does not shift entries not yet visited.
            for (int i = m_ChangeGoldLogList.Count - 1; i >= 0; --i)
            {
                if (m_GoGsShopResetTime > m_ChangeGoldLogList[i].logTime)
                {
                    m_ChangeGoldLogList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Accepts only the log list, non-delegate types from the log type's own assembly, primitives,
    /// enums, strings and DateTime; anything else throws.
    /// </summary>
    private sealed class GoldChangeHisBinder : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);

            if (type == null)
                throw new System.Runtime.Serialization.SerializationException("Unknown type: " + typeName);

            if (type == typeof(List<ChangeGoldLog>)
                || (type.Assembly == typeof(ChangeGoldLog).Assembly && typeof(Delegate).IsAssignableFrom(type) == false)
                || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime))
                return type;

            throw new System.Runtime.Serialization.SerializationException("Type not allowed: " + typeName);
        }
    }

    private Vector3 listPos = Vector3.zero;
    private float START_Y = 140f,GAP = 50f;

    #region PopupData

    /// <summary>
    /// Now is captured once here and used for both history pruning and new log timestamps, so it
    /// does not advance while the popup stays open.
    /// </summary>
    public override void initPopUp(PopupData _popupData)
    {
        Now = TimeManager.instance.Now;

        base.initPopUp(_popupData);

        m_TradeBtn.OnClick += Trade_Btn;
        m_MultiTradeBtn.OnClick += MultiTrade_Btn;
        m_VIPLinkBtn.OnClick += pop_VIPGuide;
        m_OutBtn.OnClick += OutEvent;

		TutoManager.instance.BtnAdd(59,m_TradeBtn.gameObject);

        BringIn();
    }

    public override void Release()
    {
        base.Release();

        UIManager.instance.BringIn_UI();
    }

    public override void BringIn()
    {
        if (this.gameObject.activeSelf == false)
            this.gameObject.SetActive(true);

        // The first bring-in records the resting position; later ones restore it after Dismiss
        // moved the popup away.
        if (m_bInit == false)
            StartPos = this.transform.position;
        else
            this.transform.position = StartPos;


        set_Popup();
    }

    public override void Dismiss()
    {
        // Hides by pushing the popup 100 units along z instead of deactivating it, so state and
        // the countdown in Update keep running.
        this.transform.position = StartPos + new Vector3(0, 0, 100);
    }

    private void set_Popup()
    {
        switch ( popupID )
        {
            case PopUpUI.ChargeGoldPopUp: m_ChargeType = ShopType.GoGsShop; break;
            case PopUpUI.ChargeWtBellPopUp: m_ChargeType = ShopType.WtBellShop; break;
        }


        m_VIPLv = UserMain.instance.VIPLv;
        m_VIPData = TableDataManager.instance.get_VIPTableData(m_VIPLv);

        m_StoreData = TableDataManager.instance.get_ShopTableData(m_ChargeType);

        set_ResetTime();

        switch ( m_ChargeType )
        {
            case ShopType.WtBellShop:
                {
                    m_Icon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 74));
                    m_TitleText.text = string.Format(TextData.ChargeUIText[0], TextData.UserPointText[8]);
                    m_AlertText.text = TextData.ChargeUIText[1];
                    m_HisWindow.SetActive(false);
                    break;
                }
            case ShopType.GoGsShop:
                {
                    m_Icon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 73));
                    m_TitleText.text = TextData.ChargeUIText[5];
                    m_GuideText.text = TextData.ChargeUIText[6];
                    m_AlertText.text = TextData.ChargeUIText[7];
                    m_HisWindow.SetActive(true);

                    m_Window.transform.localPosition = new Vector3(200, 0, 0);

                    // The history is loaded and its list items built only once per popup instance;
                    // later bring-ins reuse them.
                    if (m_ChangeGoldLogList == null)
                    {
                        m_ChangeGoldLogList = new List<ChangeGoldLog>();
                        load_His();

                        set_GoldChangeHis();
                    }
                    break;
                }
        }

        set_TradeRate();
        m_bInit = true;
    }

    private DateTime m_ResetCountTime;

    private void set_ResetTime()
    {
        m_ResetCountTime = TimeManager.instance.get_ResetTime(m_StoreData.baseTime, m_StoreData.resetTerm);

        update_ResetTimeText();
    }

    private TimeSpan leftTime;
    private void update_ResetTimeText()
    {
        // When the countdown passes, the local trade count is zeroed and the next reset time
        // fetched, so the display shows a fresh day without a server round trip.
        if ( TimeManager.instance.Now > m_ResetCountTime )
        {
            m_ResetCountTime = TimeManager.instance.get_ResetTime(m_StoreData.baseTime, m_StoreData.resetTerm);
            switch ( m_ChargeType)
            {
                case ShopType.WtBellShop: { UserMain.instance.resetWtBellCount = 0; break; }
                case ShopType.GoGsShop: { UserMain.instance.GoldGooseCount = 0; break; }
            }

            set_TradeRate();
        }

        leftTime = m_ResetCountTime - TimeManager.instance.Now;

        // Only Hours, Minutes and Seconds are shown; a remaining span of a day or more loses its
        // days.
        m_ResetTimeText.text = TextData.FormatText(TextData.TimeText[17],TextData.FormatText(TextData.StatInfoText[19], leftTime.Hours, leftTime.Minutes, leftTime.Seconds ) );
    }

    private int multiNeedGoBell;
    private bool autoTextFlg = false;
    private List<AutoScrollText> m_ScrollTextList = new List<AutoScrollText>();
    #endregion PopupData

    #region Tradding

    // work Function
    private void set_TradeRate()
    {
        switch ( m_ChargeType )
        {
            case ShopType.WtBellShop:
                {
                    int tradeCount = UserMain.instance.resetWtBellCount;

                    m_NeedGoBell = m_StoreData.get_ResetNum(tradeCount);
                    m_SubText.text = TextData.FormatText(TextData.ChargeUIText[8],
                                  TextData.FormatText(TextData.StatInfoText[11], tradeCount, m_VIPData.resetWtBell));
                    m_GuideText.text = string.Format(TextData.ChargeUIText[2],m_NeedGoBell);

                    if ( tradeCount < m_VIPData.resetWtBell )
                    {
                        m_TradeRate.SetActive(true);
                        m_Diamond.text = m_NeedGoBell.ToString();
                        m_Goods.text = 120.ToString();
                        m_TradeGoodsType.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 27));
                        m_TradeBtn.gameObject.SetActive(true);

                        m_AlertText.gameObject.SetActive(false);
                        m_VIPLinkBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_TradeRate.SetActive(false);
                        m_TradeBtn.gameObject.SetActive(false);
                        m_AlertText.gameObject.SetActive(true);
                        m_AlertText.ProcessText();
                        m_VIPLinkBtn.gameObject.SetActive(true);
                    }
                    break;
                }
            case ShopType.GoGsShop:
                {
                    int tradeCount = UserMain.instance.GoldGooseCount;

                    m_NeedGoBell = m_StoreData.get_ResetNum(tradeCount);

                    // Gold offered rises with player level and trades done today: level 30 with 2
                    // trades gives 20000 + 3000 + 2940 = 25940.
                    int getGold = 20000 + UserMain.instance.playerLv * 100 + tradeCount * 1470;

                    m_SubText.text = string.Format(TextData.ChargeUIText[8],
                                   string.Format(TextData.StatInfoText[11], tradeCount, m_VIPData.dailyGoGs));

                    if ( tradeCount < m_VIPData.dailyGoGs )
                    {
                        m_TradeRate.SetActive(true);
                        m_Diamond.text = m_NeedGoBell.ToString();
                        m_Goods.text = getGold.ToString();
                        m_TradeGoodsType.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 12));
                        m_TradeBtn.gameObject.SetActive(true);

                        btnPos = m_TradeBtn.transform.localPosition;
                        // With VIP level 0 the single trade button is centred; otherwise it moves
                        // left to make room for the multi-trade button.
                        btnPos.x = m_VIPLv == 0 ? 0 : -110;
                        m_TradeBtn.transform.localPosition = btnPos;
                        m_MultiTradeBtn.gameObject.SetActive(m_VIPLv != 0);

                        m_AlertText.gameObject.SetActive(false);
                        m_VIPLinkBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        m_TradeRate.SetActive(false);
                        m_TradeBtn.gameObject.SetActive(false);
                        m_MultiTradeBtn.gameObject.SetActive(false);
                        m_AlertText.gameObject.SetActive(true);
                        m_AlertText.ProcessText();
                        m_VIPLinkBtn.gameObject.SetActive(true);
                    }
                    break;
                }
        }
    }

    private void Trade_Btn()
    {
        // During the tutorial the currency check is skipped so the guided trade can go through.
        if (!TutoManager.instance.IsPlay) if ( UserMain.instance.checkPlayerPoint(MoneyType.GoBell, m_NeedGoBell) == false ) return;

        switch ( m_ChargeType )
        {
            case ShopType.WtBellShop:
                {
                    // A WtBell trade is refused above 880 held WtBell.
                    if ( UserMain.instance.playerPoint(MoneyType.WtBell) > 880L )
                    {
                        PopUpManager.instance.addTimePopDialog(TextData.ChargeUIText[3], true);
                        return;
                    }
                    NetManager.instance.SendBuyWtBell(new netReceiveDataDel(WtBellTradeRecieveDel));
                    break;
                }
            case (ShopType.GoGsShop):
                {
                    autoTextFlg = false;
                    NetManager.instance.SendBuyGold(false, new netReceiveDataDel(GoldTradeRecieveDel));
                    break;
                }
        }
    }

    /// <summary>
    /// Counts consecutive trades that share the current price, up to 20, summing their cost for the
    /// confirm dialog. If prices for counts 3, 4 and 5 are 10, 10 and 20, starting at 3 gives 2
    /// trades for 20.
    /// </summary>
    private void MultiTrade_Btn()
    {
        autoTextFlg = false;
        multiNeedGoBell = 0;
        int resetCount = UserMain.instance.GoldGooseCount;
        int count = 0;

        while (true)
        {
            multiNeedGoBell += m_StoreData.get_ResetNum(resetCount);
            ++count;

            if (m_StoreData.get_ResetNum(resetCount) != m_StoreData.get_ResetNum(++resetCount) || count >= 20) break;
        }

        PopupData data = new PopupData(PopupType.Choise, "", String.Format ( TextData.ChargeUIText[10], TextData.UI_Orange ( multiNeedGoBell.ToString() ), TextData.UI_Orange ( count.ToString() ) ), MultiTradeReceive);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
    }
    private void MultiTradeReceive(PopResult _result, object _param)
    {
        if ( _result != PopResult.Yes ) return;

        if ( UserMain.instance.checkPlayerPoint(MoneyType.GoBell, multiNeedGoBell) == false ) return;

        NetManager.instance.SendBuyGold(true, new netReceiveDataDel(GoldTradeRecieveDel));
    }
    #endregion Tradding

    #region NetProcess

    /// <summary>
    ///     NetData Receive
    /// </summary>
    private void WtBellTradeRecieveDel(Dictionary<string, object> _data)
    {
		long bell = JsonDecode.toInt(JsonKey.WtBell, _data);
		UserMain.instance.updateSeverPoint(MoneyType.WtBell, bell);

		long goldbell = JsonDecode.toInt(JsonKey.GoBell, _data);
		UserMain.instance.updateSeverPoint(MoneyType.GoBell, goldbell);

        UserMain.instance.resetWtBellCount = JsonDecode.toInt(JsonKey.RsWtBellCnt, _data);

        set_TradeRate();
        PopUpManager.instance.addTimePopDialog(TextData.ChargeUIText[4],true);
    }

    /// <summary>
    /// Server reply to a gold trade: balances and trade count come from the server, and each
    /// returned log entry becomes a history row and a floating text.
    /// </summary>
    private void GoldTradeRecieveDel(Dictionary<string, object> _data)
    {
        TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_GOGS_FREE);

        long gold = JsonDecode.toLong(JsonKey.Gold, _data);
        UserMain.instance.updateSeverPoint(MoneyType.Gold, gold);

        long bell = JsonDecode.toInt(JsonKey.GoBell, _data);
        UserMain.instance.updateSeverPoint(MoneyType.GoBell, bell);

        UserMain.instance.GoldGooseCount = JsonDecode.toInt(JsonKey.GoGsCnt, _data);

        List<string> goldLogList = new List<string>();
        List<object> goldChangeLogList = JsonDecode.toList(JsonKey.Log, _data);

        for (int i = 0; i < goldChangeLogList.Count; i++)
        {
            Dictionary<string, object> goldLog = (Dictionary<string, object>)goldChangeLogList[i];

            int needBell = JsonDecode.toInt(JsonKey.GoBell, goldLog);
            int multi = JsonDecode.toInt(JsonKey.MulNum, goldLog);
            long getGold = JsonDecode.toLong(JsonKey.Gold, goldLog);

            goldLogList.Add(string.Format(TextData.ChargeUIText[9], multi, getGold));
            add_Log(needBell, (int)getGold, multi);
        }

        // History is saved before the list is laid out, so the file already holds the new entries.
        save_His();
        update_ListItemPos();
        StartCoroutine(GetGoldText(goldLogList));

        set_TradeRate();

        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
    }

    /// <summary>
    /// Clears previous floating texts, then shows one per log 0.35 s apart; a new trade sets
    /// autoTextFlg false and stops an earlier run.
    /// </summary>
    private IEnumerator GetGoldText(List<string> _logList)
    {
        for (int i = 0; i < m_ScrollTextList.Count; i++)
        {
            if (m_ScrollTextList[i] != null)
                Destroy(m_ScrollTextList[i].gameObject);
        }
        m_ScrollTextList.Clear();

        autoTextFlg = true;

        for (int i = 0; i < _logList.Count && autoTextFlg; ++i)
        {
            m_ScrollTextList.Add(EffectManager.instance.AutoScrollText(this.gameObject.transform, new Vector3(0, 0, -100), _logList[i], 25, new Color(255f / 255f, 189f / 255f, 1f / 255f), new Color(255f / 255f, 189f / 255f, 1f / 255f), EasyFontTextMesh.TEXT_ANCHOR.MiddleCenter, true, 0.5f, Color.black, 0f, 100, 1f, true));

            if (autoTextFlg)
                yield return new WaitForSeconds(0.35f);
        }
    }

    #endregion NetProcess

    #region Work Function
    /// <summary>
    /// New entries go to the front so the list stays newest first; positions are recalculated
    /// afterwards in update_ListItemPos.
    /// </summary>
    private void add_Log(int _dia, int _gold, int _multi)
    {
        m_ChangeGoldLogList.Insert(0, new ChangeGoldLog(_dia, _gold, _multi, Now));

        make_LogListItem(0, m_ChangeGoldLogList[0]);
    }

    private void update_ListItemPos()
    {
        for (int i = 0; i < m_LogObjList.Count; i++)
        {
            m_LogObjList[i].transform.localPosition = get_ListItemPos(i);
        }

        m_ScrollArea.ContentLength = m_LogObjList.Count * GAP + 25f;
    }

    private void make_LogListItem(int _index, ChangeGoldLog _logData)
    {
        if (m_ListObj == null)
        {
            m_ListObj = Resources.Load("UI_RH/ListItem/GoldChangeHisListItem");
        }

        GameObject obj = Instantiate(m_ListObj) as GameObject;
        obj.transform.parent = m_Tr;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = get_ListItemPos(_index);

        GoldChangeHisListItem logObj = obj.GetComponent<GoldChangeHisListItem>();
        logObj.set_Data(_logData);
        m_LogObjList.Insert(_index, logObj);
    }

    private Vector3 get_ListItemPos(int _index)
    {
        // Rows go downward from y = 140 in 50-unit steps: index 2 sits at 40.
        listPos.y = START_Y + _index * -GAP;
        return listPos;
    }

    private UnityEngine.Object m_ListObj;
    #endregion Work Function


    private void pop_VIPGuide()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.VIPBenefitGuide2, null);
    }

    private void OutEvent()
    {
        TouchOkButton();
    }
}
