/*
 * Builds an event screen from EventManager's lists: a scrolling column of one tab per open event
 * group, and a center panel with the selected group's list items or info text. On the first
 * BringIn the tabs are created, sorted and placed, and the first one is selected. Later BringIn
 * calls only refresh the existing tabs and center items. Selecting a tab runs set_EventUI, which
 * destroys the old center items, stores the selection through an Initialize overload, and lets
 * set_Data dispatch to a per-type builder. Buy-cash and buff selections also set m_pEventData,
 * which Update uses to redraw the remaining-time text once per second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_Event : UIBase
{
    private enum BtnSettingType
    {
        None = 0,
        MoveShop,
        LockedMoveShop,
        GetReward,
        LockedGetReward,
		Complete
    }

    /// <summary>
    /// State of the current selection, written by the Initialize overloads and read by set_Data and
    /// the builders; only the fields that match m_EventType describe the tab being shown.
    /// </summary>
    KEventType m_EventType = 0;
    int m_EventTitleCode = 0;
    string m_MissionEventDataKey = string.Empty;
    BuyCashEventData m_BuyCashEventData = null;
    TradeEventData m_TradeEventData = null;
    BuffEventData m_BuffEventData = null;

    /// <summary>
    /// Position of the highlighted tab in m_EventBtnList; set_EventUI compares against it to ignore
    /// a repeat click, and set_EventAlarm refreshes the tab at this position.
    /// </summary>
    int m_CurrentEventIndex = 0;

    public tk2dUIScrollableArea m_TopScroll;
    public Transform m_EventListTr;
    public tk2dSprite m_BannerImg;
    public TextMesh m_evtTitleText;
    public GameObject m_timeObj;
    public TextMesh m_timeText;
    /// <summary>
    /// Seconds until Update next rewrites m_timeText; set_Data sets it to 0 so the first frame
    /// after a selection redraws at once.
    /// </summary>
    float m_nUpdateTime = 0f;

    /// <summary>
    /// Non-null only while a buy-cash or buff event is shown; its StartTime and EndTime feed the
    /// countdown text.
    /// </summary>
    GSEventData m_pEventData = null;

    //vector3 변수 반복을 줄이려고 만듬
    Vector3 TabBasePos = new Vector3(0f, 0f, -10f);
    /// <summary>
    /// Tab i sits at y = 210 - 100 * i, so the third tab (i = 2) lands at y = 10, and the top
    /// scroll grows by 100 per tab.
    /// </summary>
    float TAB_START_Y = 210f;
    float TAB_TERM = 100f;

    public tk2dUIScrollableArea m_CenterScroll;
    public Transform m_RewardListTr;
    public TextLabel m_EventInfoText;

    //vector3 변수 반복을 줄이려고 만듬
    float CENTER_START_Y = 65f; // = 210f - 145f; //중간
    /// <summary>
    /// CENTER_TERM spaces items horizontally in get_Position; CENTER_MISSIONEVENT_TERM spaces list
    /// rows down from CENTER_START_Y, so row 2 sits at 65 - 340 = -275.
    /// </summary>
    float CENTER_TERM = 170f;
    float CENTER_MISSIONEVENT_TERM = 170f;

    /// <summary>
    /// Restored on every tab change so a tall text from the previous event does not leave the label
    /// offset.
    /// </summary>
    Vector3 EVENTINFOTEXT_BASEPOS = new Vector3(-270f, 20f, -10f);

    /// <summary>
    /// List prefabs are loaded from Resources on first use and dropped again by Release; the tab
    /// prefab is loaded once during the first BringIn.
    /// </summary>
    UnityEngine.Object m_TapMenuObj = null;
    UnityEngine.Object m_MissionListObj = null;
    UnityEngine.Object m_ShopListObj = null;
    UnityEngine.Object m_LoginListObj = null;
    UnityEngine.Object m_TradeListObj = null;

    /// <summary>
    /// Tabs persist for the life of the screen, while center items are destroyed and rebuilt on
    /// each tab change.
    /// </summary>
    List<EventBtnListItem> m_EventBtnList = new List<EventBtnListItem>();
    List<EventListItem> m_EventItemList = new List<EventListItem>();

    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.set_AllUI();
        UIManager.instance.hide_BotBtn(true);

        // m_bInit makes the tab build happen once, so events that open or close later only show
        // through Refresh on the existing tabs.
        if (m_bInit == false)
        {
            m_bInit = true;
            m_TapMenuObj = Resources.Load("UI_RH/EventUI/EventBtnListItem");

            set_TopEventBtnList();

            // Passing false bypasses the same-tab check, which would otherwise return early
            // because m_CurrentEventIndex already starts at 0.
            if (m_EventBtnList.Count != 0)
                set_EventUI(m_EventBtnList[0], false);
        }
        else
        {
            for (int ii = 0; ii < m_EventBtnList.Count; ++ii)
            {
                m_EventBtnList[ii].Refresh();
            }

            refresh_ListEvent();
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();
        // Release drops the prefab references and releases the center items but leaves the tab and
        // item objects in their lists.
        Release();
    }

    /// <summary>
    /// Requires m_TapMenuObj to be loaded, which the first BringIn does before building tabs.
    /// </summary>
    EventBtnListItem makeTapBtnListItem()
    {
        GameObject newObj = GameObject.Instantiate(m_TapMenuObj) as GameObject;
        return newObj.GetComponent<EventBtnListItem>();
    }

    /// <summary>
    /// True when no tab of any event type already uses this title code, so a shop event sharing a
    /// login event's title code gets no tab of its own.
    /// </summary>
    bool createCheckEvtTitleCodeList(int nTitleCode)
    {
        for (int ii = 0; ii < m_EventBtnList.Count; ii++)
        {
            if (nTitleCode == m_EventBtnList[ii].titleCode)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Scans the lists in a fixed order (login, mission, buy-cash, shop, trade, buff), skips closed
    /// events, and gives each title code or mission key to the first event that reaches it, then
    /// sorts and places the tabs.
    /// </summary>
    void set_TopEventBtnList()
    {
        List<LoginEventData> loginEventList = EventManager.instance.loginEventList;
        List<MissionEventData> missionEventList = EventManager.instance.missionEventList;
        List<BuyCashEventData> buyCashEventList = EventManager.instance.buyCashEventList;
        List<ShopEventData> shopEventList = EventManager.instance.shopEventList;
        List<TradeEventData> tradeEventList = EventManager.instance.tradeEventList;
        List<BuffEventData> buffEventList = EventManager.instance.buffEventList;

        EventBtnListItem newBtnObj = null;

        bool CheckEvtKey;

        for (int ii = 0; ii < loginEventList.Count; ++ii)
        {
            // 종료 안된 LoginEvent
            if (loginEventList[ii].isEventEnable() == false ||        //이벤트가 열심일때와 이벤트 조건이 성립하는 순간 사이에 서버와의 시간 오차가 미세하게 발생해서 enable인데 서버에서 줘지 않는 시간에 이벤트 puh가 오는 경우가 있어 isEventEnable를 넣어줌
                                                       loginEventList[ii].getEventState() == KEventComSta.Closed)
                continue;

            if (createCheckEvtTitleCodeList(loginEventList[ii].nTitleCode))
            {
                newBtnObj = makeTapBtnListItem();
                newBtnObj.set_EventData(KEventType.LoginEvent, loginEventList[ii].nTitleCode, set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        for (int ii = 0; ii < missionEventList.Count; ++ii)
        {
            // 종료 안된 MoneyEvent
            if (missionEventList[ii].getEventState() == KEventComSta.Closed)
                continue;

            // Mission tabs are grouped by mission key and checked only against other mission tabs,
            // so several mission events with one key share a single tab.
            CheckEvtKey = true;
            for (int jj = 0; jj < m_EventBtnList.Count; jj++)
            {
                if (m_EventBtnList[jj].eventType == KEventType.MissionEvent &&
                    m_EventBtnList[jj].missionEventKey.Equals(missionEventList[ii].get_MissionEventKey()))
                {
                    CheckEvtKey = false;
                    break;
                }
            }

            if (CheckEvtKey)
            {
                newBtnObj = makeTapBtnListItem();

                newBtnObj.set_EventData(missionEventList[ii], set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        // Buy-cash events whose EvTp is 1 never get a tab here.
        for (int ii = 0; ii < buyCashEventList.Count; ++ii)
        {
            // 종료 안된 BuyCashEvent
            if (buyCashEventList[ii].getEventState() == KEventComSta.Closed
                || buyCashEventList[ii].EvTp == 1)
                continue;

            if (createCheckEvtTitleCodeList(buyCashEventList[ii].nTitleCode))
            {
                newBtnObj = makeTapBtnListItem();
                newBtnObj.set_EventData(buyCashEventList[ii], set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        for (int ii = 0; ii < shopEventList.Count; ++ii)
        {
            // 종료 안된 ShopEvent
            if (shopEventList[ii].getEventState() == KEventComSta.Closed)
                continue;

            if (createCheckEvtTitleCodeList(shopEventList[ii].nTitleCode))
            {
                newBtnObj = makeTapBtnListItem();
                newBtnObj.set_EventData(KEventType.ShopEvent, shopEventList[ii].nTitleCode, set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        for (int ii = 0; ii < tradeEventList.Count; ++ii)
        {
            // 종료 안된 TradeEvent
            if (tradeEventList[ii].getEventState() == KEventComSta.Closed)
                continue;

            if (createCheckEvtTitleCodeList(tradeEventList[ii].nTitleCode))
            {
                newBtnObj = makeTapBtnListItem();
                newBtnObj.set_EventData(KEventType.TradeEvent, tradeEventList[ii].nTitleCode, set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        for (int ii = 0; ii < buffEventList.Count; ++ii)
        {
            // 종료 안된 Buffevent
            if (buffEventList[ii].getEventState() == KEventComSta.Closed)
                continue;

            if (createCheckEvtTitleCodeList(buffEventList[ii].nTitleCode))
            {
                newBtnObj = makeTapBtnListItem();
                newBtnObj.set_EventData(buffEventList[ii], set_EventUI);
                m_EventBtnList.Add(newBtnObj);
            }
        }

        set_TopList();
    }

    void set_TopList()
    {
        // Sorting happens before positioning, so a tab's screen slot follows the comparer's order,
        // not the scan order above.
        m_EventBtnList.Sort(new EventBtnListItemCompare());

        for (int ii = 0; ii < m_EventBtnList.Count; ii++)
        {
            m_EventBtnList[ii].transform.parent = m_EventListTr;
            m_EventBtnList[ii].transform.localPosition = get_TopListPosition(ii);
        }

        // Content length is 100 per tab, e.g. five tabs give 500.
        m_TopScroll.ContentLength = m_EventBtnList.Count * TAB_TERM;
    }
    /// <summary>
    /// Writes y into the shared TabBasePos, which get_ListItemtPosition also writes, and returns a
    /// copy because Vector3 is a struct.
    /// </summary>
    Vector3 get_TopListPosition(int _idx)
    {
        TabBasePos.y = TAB_START_Y - (TAB_TERM * _idx);
        return TabBasePos;
    }

    /// <summary>
    /// Called by tab buttons through the delegate given in set_EventData (with the check on) and by
    /// BringIn (with it off).
    /// </summary>
    void set_EventUI(EventBtnListItem _Btn, bool _check)
    {
        if (_Btn == m_EventBtnList[m_CurrentEventIndex] && _check)
            return;

        m_CurrentEventIndex = m_EventBtnList.IndexOf(_Btn);

        for (int ii = 0; ii < m_EventBtnList.Count; ++ii)
        {
            m_EventBtnList[ii].set_Active(false);
        }
        m_EventBtnList[m_CurrentEventIndex].set_Active(true);


        // Each item is released before its GameObject is destroyed, and the list is cleared
        // afterwards so the builders number new rows from 0.
        for (int ii = m_EventItemList.Count - 1; ii >= 0; --ii)
        {
            m_EventItemList[ii].Release();
            Destroy(m_EventItemList[ii].gameObject);
        }
        m_EventItemList.Clear();

        m_EventInfoText.text = string.Empty;
        m_EventInfoText.transform.localPosition = EVENTINFOTEXT_BASEPOS;
        m_CenterScroll.Value = 0;

        // Login, shop and trade tabs are looked up by title code, mission tabs by key, and
        // buy-cash and buff tabs carry their own data object.
        switch (_Btn.eventType)
        {
            case KEventType.LoginEvent:
                Initialize(_Btn.eventType, _Btn.titleCode);
                break;

            case KEventType.MissionEvent:
                Initialize(_Btn.missionEventKey);
                break;

            case KEventType.BuyCashEvent:
                Initialize(_Btn.eventData as BuyCashEventData);
                break;

            case KEventType.ShopEvent:
                Initialize(_Btn.eventType, _Btn.titleCode);
                break;

            case KEventType.TradeEvent:
                Initialize(_Btn.eventType, _Btn.titleCode);
                break;

            case KEventType.BuffEvent:
                Initialize(_Btn.eventData as BuffEventData);
                break;
        }
    }

    void Initialize(string _missionEventKey)
    {
        m_EventType = KEventType.MissionEvent;
        m_MissionEventDataKey = _missionEventKey;

        set_Data();
    }

    /// <summary>
    /// The banner sprite name is formatted from the event type's integer value.
    /// </summary>
    void Initialize(KEventType _type, int _nTitleCode)
    {
        m_EventType = _type;
        m_EventTitleCode = _nTitleCode;

        set_Data();


		m_BannerImg.SetSprite(TextData.FormatText(TextData.EvtBanner, (int)m_EventType));
    }

    /// <summary>
    /// Buy-cash banners use the fixed index 2 rather than the event type's value.
    /// </summary>
    void Initialize(BuyCashEventData _data)
    {
        m_EventType = KEventType.BuyCashEvent;
        m_EventTitleCode = _data.nTitleCode;
        m_BuyCashEventData = _data;

        set_Data();

		m_BannerImg.SetSprite(TextData.FormatText(TextData.EvtBanner, 2));
        m_evtTitleText.text = _data.Title;

        //해당 구매이벤트를 확인한 시간 저장
        PlayerPrefs.SetString(TextData.BuyCashEventKey, TimeManager.instance.Now.ToString());
    }

    /// <summary>
    /// Stores the trade data and uses the fixed banner index 4.
    /// </summary>
    void Initialize(TradeEventData _data)
    {
        m_EventType = KEventType.TradeEvent;
        m_EventTitleCode = _data.nTitleCode;
        m_TradeEventData = _data;

        set_Data();

		m_BannerImg.SetSprite(TextData.FormatText(TextData.EvtBanner, 4));
        m_evtTitleText.text = (_data as TradeEventData).Title;
    }

    Vector3 get_TradeEventPosition(int _idx, int _cnt, int _line)
    {
        float fxPos = -(75 * (_cnt - 1)) + (150 * _idx);
        float fyPos = (140 - (_line * 230));

        return new Vector3(fxPos, fyPos, -10f);
    }

    /// <summary>
    /// Buff banners use the fixed index 5.
    /// </summary>
    void Initialize(BuffEventData _data)
    {
        m_EventType = KEventType.BuffEvent;
        m_EventTitleCode = _data.nTitleCode;
        m_BuffEventData = _data;

        set_Data();

		m_BannerImg.SetSprite(TextData.FormatText(TextData.EvtBanner, 5));
        m_evtTitleText.text = (_data as BuffEventData).Title;
    }
    
    void set_Data()
    {
		// Only buy-cash and buff events show the time row; clearing m_pEventData makes Update skip
		// the countdown for every other type.
		m_timeObj.SetActive(m_EventType == KEventType.BuyCashEvent || m_EventType == KEventType.BuffEvent);

        m_pEventData = null;
        m_nUpdateTime = 0f;

        switch (m_EventType)
        {
            case KEventType.LoginEvent:
                set_LoginEvent();
                break;

            case KEventType.MissionEvent:
                set_MissionEvent();
                break;

            case KEventType.BuyCashEvent:
                {
                    set_BuyCashEvent();
                }
                break;

            case KEventType.ShopEvent:
                set_ShopEvent();
                break;

            case KEventType.TradeEvent:
                set_TradeEvent();
                break;

            case KEventType.BuffEvent:
                {
                    set_BuffEvent();
                }
                break;
        }
    }

    /// <summary>
    /// Each row gets set_EventAlarm so it can refresh the selected tab, and is added to
    /// m_EventItemList so the next tab change destroys it.
    /// </summary>
    void makeEventListItem(UnityEngine.Object _obj, GSEventData _pData, int _idx)
    {
        GameObject makeObj = GameObject.Instantiate(_obj) as GameObject;
        EventListItem listItem = makeObj.GetComponent<EventListItem>();

        listItem.transform.parent = m_RewardListTr;
        listItem.transform.localPosition = get_ListItemtPosition(_idx);
        listItem.set_MissionData(_pData, set_EventAlarm);
        m_EventItemList.Add(listItem);
    }

    /// <summary>
    /// TabCount counts only matching events, so rows stay contiguous even when other title codes
    /// sit between them in the list.
    /// </summary>
    void set_LoginEvent()
    {
        List<LoginEventData> loginEventList = EventManager.instance.loginEventList;

        int TabCount = 0;
        for (int ii = 0; ii < loginEventList.Count; ++ii)
        {
            if (loginEventList[ii].nTitleCode == m_EventTitleCode)
                make_LoginListItem(loginEventList[ii], TabCount++);
        }
        // With no rows, TextData.TimeText[0] is shown as the title.
        m_evtTitleText.text = m_EventItemList.Count > 0 ? m_EventItemList[0].eventData.Title : TextData.TimeText[0];
        // Rows are 170 apart plus 10 of padding: three rows give 520.
        m_CenterScroll.ContentLength = m_EventItemList.Count * CENTER_MISSIONEVENT_TERM + 10f;
    }

    void make_LoginListItem(LoginEventData _data, int _idx)
    {
        if (m_LoginListObj == null)
            m_LoginListObj = Resources.Load("UI_RH/EventUI/LoginEventListItem");

        makeEventListItem(m_LoginListObj, _data, _idx);
    }

    /// <summary>
    /// Keeps only missions with the selected key and sorts them with MissionEventDataCompare; the
    /// title comes from the first sorted entry.
    /// </summary>
    void set_MissionEvent()
    {
        List<MissionEventData> missionEventList = EventManager.instance.missionEventList;
        List<MissionEventData> currentList = new List<MissionEventData>();

        for (int ii = 0; ii < missionEventList.Count; ++ii)
        {
            if (missionEventList[ii].get_MissionEventKey().Equals(m_MissionEventDataKey))
                currentList.Add(missionEventList[ii]);
        }

        
        //옵션 리스트가 0일 경우 return
        m_BannerImg.SetSprite(TextData.FormatText(TextData.EvtBanner, 1));
        if (currentList.Count == 0)
        {
            m_evtTitleText.text = TextData.TimeText[0];
            return;
        }
        currentList.Sort(new MissionEventDataCompare());

        for (int ii = 0; ii < currentList.Count; ++ii)
        {
            make_MissionEventListItem(currentList[ii], ii);
        }
        m_CenterScroll.ContentLength = m_EventItemList.Count * CENTER_MISSIONEVENT_TERM + 10f;


        m_evtTitleText.text = currentList[0].Title;
    }

    void make_MissionEventListItem(MissionEventData _data, int _idx)
    {
        if (m_MissionListObj == null)
            m_MissionListObj = Resources.Load("UI_RH/EventUI/MissionEventListItem");
        makeEventListItem(m_MissionListObj, _data, _idx);
    }

    //vector3 변수 반복을 줄이려고 만듬
    Vector3 get_ListItemtPosition(int _idx)
    {
        // Row 0 lands at y = 65 and row 1 at y = -105, with x and z taken from TabBasePos.
        TabBasePos.y = CENTER_START_Y - (CENTER_MISSIONEVENT_TERM * _idx);
        return TabBasePos;
    }

    /// <summary>
    /// Used when the screen is shown again, so rows redraw from current data without being rebuilt.
    /// </summary>
    void refresh_ListEvent()
    {
        for (int ii = 0; ii < m_EventItemList.Count; ++ii)
        {
            m_EventItemList[ii].Refresh();
        }
    }

    /// <summary>
    /// Row callback; only the currently selected tab is refreshed.
    /// </summary>
    void set_EventAlarm()
    {
        m_EventBtnList[m_CurrentEventIndex].Refresh();
    }

    /// <summary>
    /// Shows the event's text instead of list rows. Scroll length is the visible area minus 200
    /// plus the text height, e.g. 600 and 300 give 700.
    /// </summary>
    void set_BuyCashEvent()
    {
        m_EventInfoText.text = m_BuyCashEventData.Text;
        m_pEventData = m_BuyCashEventData;

        m_CenterScroll.ContentLength = (m_CenterScroll.VisibleAreaLength - 200f) + m_EventInfoText.GetHeightSize();
    }

    /// <summary>
    /// Same row pattern as set_LoginEvent, filtered by title code over the shop list.
    /// </summary>
    void set_ShopEvent()
    {
        List<ShopEventData> shopEventList = EventManager.instance.shopEventList;
        int TabCount = 0;
        for (int ii = 0; ii < shopEventList.Count; ++ii)
        {
            if (shopEventList[ii].nTitleCode == m_EventTitleCode)
                make_ShopListItem(shopEventList[ii], TabCount++);
        }
        m_evtTitleText.text = m_EventItemList.Count > 0 ? m_EventItemList[0].eventData.Title : TextData.TimeText[0];
        m_CenterScroll.ContentLength = m_EventItemList.Count * CENTER_MISSIONEVENT_TERM + 10f;
    }

    void make_ShopListItem(ShopEventData _data, int _idx)
    {
        if (m_ShopListObj == null)
            m_ShopListObj = Resources.Load("UI_RH/EventUI/ShopEventListItem");

        makeEventListItem(m_ShopListObj, _data, _idx);
    }

    /// <summary>
    /// Same row pattern as set_LoginEvent, filtered by title code over the trade list.
    /// </summary>
    void set_TradeEvent()
    {
        List<TradeEventData> tradeEventList = EventManager.instance.tradeEventList;
        int TabCount = 0;
        for (int ii = 0; ii < tradeEventList.Count; ++ii)
        {
            if (tradeEventList[ii].nTitleCode == m_EventTitleCode)
                make_TradeListItem(tradeEventList[ii], TabCount++);
        }
        m_evtTitleText.text = m_EventItemList.Count > 0 ? m_EventItemList[0].eventData.Title : TextData.TimeText[0];
        m_CenterScroll.ContentLength = m_EventItemList.Count * CENTER_MISSIONEVENT_TERM + 10f;
    }

    void make_TradeListItem(TradeEventData _data, int _idx)
    {
        if (m_TradeListObj == null)
            m_TradeListObj = Resources.Load("UI_RH/EventUI/TradeEventListItem");

        makeEventListItem(m_TradeListObj, _data, _idx);
    }

    /// <summary>
    /// Same text layout as set_BuyCashEvent, and it also sets m_pEventData to start the countdown.
    /// </summary>
    void set_BuffEvent()
    {
        m_EventInfoText.text = m_BuffEventData.Text;
        m_pEventData = m_BuffEventData;

        m_CenterScroll.ContentLength = (m_CenterScroll.VisibleAreaLength - 200f) + m_EventInfoText.GetHeightSize();
    }
    
    /// <summary>
    /// Centres _cnt items 170 apart on y = 120: two items give x = -85 and 85.
    /// </summary>
    Vector3 get_Position(int _idx, int _cnt)
    {
        float xpos = -(CENTER_TERM / 2f * (_cnt - 1)) + (CENTER_TERM * _idx);
        return new Vector3(xpos, 120f, -10f);
    }

    /// <summary>
    /// Checks the VIP level first, opening the VIP guide dialog, then the team level, opening a
    /// timed dialog; returns true only when both requirements are met.
    /// </summary>
    bool MoveShopCheckLv(ShopType _type)
    {
        ShopTableData shopTableData = TableDataManager.instance.get_ShopTableData(_type);

        if (shopTableData.openVIPLv > UserMain.instance.VIPLv)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop,
                   new PopupData(string.Format(TextData.PopUpText[46], shopTableData.openVIPLv, TextData.ShopTypeText[shopTableData.shopIDX])));

            return false;
        }

        if (shopTableData.openTeamLv > UserMain.instance.playerLv)
        {
            PopUpManager.instance.addTimePopDialog(string.Format(TextData.PopUpText[4], shopTableData.openTeamLv));
            return false;
        }

        return true;
    }

    /// <summary>
    /// The countdown text is rebuilt once per second rather than every frame, and only while
    /// m_pEventData is set.
    /// </summary>
    void Update()
    {
        if (m_timeText != null && m_pEventData != null)
        {
            m_nUpdateTime -= Time.deltaTime;

            if (m_nUpdateTime <= 0)
            {
                m_timeText.text = TimeManager.instance.GetEventTimeString(m_pEventData.StartTime, m_pEventData.EndTime);
                m_nUpdateTime = 1.0f;
            }
        }
    }
    /// <summary>
    /// Clearing the prefab references makes the next use load them again from Resources; the center
    /// items are released but stay in m_EventItemList.
    /// </summary>
    void Release()
    {
        m_MissionListObj = null;
        m_ShopListObj = null;
        m_LoginListObj = null;
        m_TradeListObj = null;

        for (int ii = 0; ii < m_EventItemList.Count; ++ii)
        {
            m_EventItemList[ii].Release();
        }
    }
}
