/*
 * Shows the player's own guild profile and lets them choose which owned unit is dispatched to the
 * guild, or leave the guild. On its first run, BringIn builds a grid icon for every owned unit
 * with a nonzero upgradeNum, fills the stat texts from GameData.GuildUserData and marks the
 * currently dispatched unit. The job-type tabs filter the grid and lay it out again. Tapping a
 * grid icon changes only the local selection in m_nCurrentUnitIDX. OK confirms and sends
 * SendGuildDispatch, and the reply either stores the new unit or restores the saved one. Update
 * refreshes the coin count and defence time about once a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMyInfoWindow : UIBase
{
    GuildUserData m_UserData;

    JobType m_CurrentType;

    Unit_IconObj m_UnitIcon;
    /// <summary>
    /// Holds one grid icon per owned unit with a nonzero upgradeNum; each sort_UnitList call
    /// reorders it.
    /// </summary>
    List<Unit_IconObj> m_UnitList = new List<Unit_IconObj>();
    /// <summary>
    /// Holds the table ID of the locally chosen unit, where 0 means none. OKBtn compares it with
    /// the saved unit to decide whether a dispatch request is needed.
    /// </summary>
    int m_nCurrentUnitIDX;
    bool bUnitSelectFlag;

    /// <summary>
    /// Sets the grid origin and spacing: the icon at column w, row l sits at (-226 + 113w, 105 -
    /// 113l).
    /// </summary>
    float START_X = -226f;
    float START_Y = 105f;
    float TERM = 113f;

    /// <summary>
    /// Holds the seconds gathered toward the next refresh. set_Data sets it to 1 so the first
    /// Update after opening refreshes at once.
    /// </summary>
    float fRunTime;

    public TextReSize m_TeamLvText;
    public TextMesh m_PartyPower;
    public TextLabel m_TodayKillCount;
    public TextMesh m_TotalKillCount;

    public Transform m_UnitIconTr;
    public TextLabel m_UnitNoneText;

    public TextLabel m_GetBlkCoText;
    public TextMesh m_GetBlkCoCnt;
    public TextLabel m_DefenceTimeText;
    public TextMesh m_DefenceTimeCnt;

    public tk2dUIItem[] m_aTypeBtn;
    public tk2dSlicedSprite[] m_aTypeBtnSprite;
    public tk2dSprite[] m_aTypeBtnText;
    Vector3 m_typeBtnPos;

    public tk2dUIScrollableArea m_Scroll;
    public Transform m_UnitListTr;
    
    public tk2dUIItem m_OKBtn;
    public tk2dUIItem m_CloseBtn;

    public tk2dUIItem m_GuildOutBtn;

    void Start()
    {
        for (int i = 0; i < m_aTypeBtn.Length; i++)
            m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;

        m_OKBtn.OnClick += OKBtn;
        m_CloseBtn.OnClick += close_Window;

        m_GuildOutBtn.OnClick += GuildOut;
    }

    void Update()
    {
        fRunTime += Time.deltaTime;

        // Once a full second has built up, the timer resets to zero, dropping any remainder, and
        // both live texts are rebuilt.
        if (fRunTime >= 1f)
        {
            fRunTime = 0f;

            m_GetBlkCoCnt.text = m_UserData.get_BlkCoCount(true).ToString();
            m_DefenceTimeCnt.text = string.Format(TextData.StatInfoText[7], m_UserData.get_DefenceTime(), TextData.TimeText[9]);
        }
    }

    public override void backPopUp()
    {
        Release();
        base.backPopUp();
    }

    void Release()
    {
        if (m_UnitIcon != null)
            m_UnitIcon.Release();

        // Grid icons are released but stay in the list and are not destroyed.
        for (int i = 0; i < m_UnitList.Count; i++)
            m_UnitList[i].Release();
    }

    public override void BringIn()
    {
        base.BringIn();

        if (m_bInit == false)
        {
            m_bInit = true;

            transform.localPosition = new Vector3(0f, 0f, -1200f);

            // This first layout runs before m_UserData is read and uses the default m_CurrentType.
            // The set_TypeBtn call below lays the grid out again with JobType.Max, which shows
            // every unit.
            set_UnitList();

            m_UserData = GameData.GuildUserData;

            set_Data();

            m_CurrentType = JobType.Max;
            set_TypeBtn();
        }
    }

    void set_Data()
    {
        m_TeamLvText.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[20], 
            string.Format(TextData.StatInfoText[9], string.Format(TextData.StatInfoText[16], UserMain.instance.playerLv), string.Format(TextData.GuildUIText[18], UserMain.instance.VIPLv)));

        m_PartyPower.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[21], m_UserData.guildUnitData.unitData.power);

        m_TodayKillCount.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[22],
            string.Format(TextData.StatInfoText[7], m_UserData.todayKillCnt, TextData.GuildUIText[24]));
        m_TotalKillCount.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[23],
            string.Format(TextData.StatInfoText[7], m_UserData.totalKillCnt, TextData.GuildUIText[24]));

        set_StartUnit();
        fRunTime = 1f;

        m_UnitNoneText.text = TextData.GuildUIText[15];
        m_GetBlkCoText.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[12], string.Empty);
        m_DefenceTimeText.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[27], string.Empty);

        bool bCheckOutFlg = true;
        // The leave button is hidden only for a leader whose guild has other members. A leader
        // alone in the guild, or any non-leader, sees it.
        if (GuildManager.instance.myGuildData.get_MyGuildUserData().bLeader == true && GuildManager.instance.myGuildData.guildUserList.Count > 1)
            bCheckOutFlg = false;

        m_GuildOutBtn.gameObject.SetActive(bCheckOutFlg);
    }

    void set_StartUnit()
    {
        // A saved table ID of 0 means no unit is dispatched. In that case the placeholder text
        // shows, no preview icon is built and the grid checkmarks are left untouched.
        m_nCurrentUnitIDX = m_UserData.guildUnitData.unitData.unitTableID;

        bUnitSelectFlag = (m_nCurrentUnitIDX == 0) ? false : true;
        m_UnitNoneText.gameObject.SetActive(!bUnitSelectFlag);

        if (bUnitSelectFlag == true)
        {
            // The old preview is released and destroyed before a new one is made, so at most one
            // preview icon exists.
            if (m_UnitIcon != null)
            {
                m_UnitIcon.Release();
                Destroy(m_UnitIcon.gameObject);
                m_UnitIcon = null;
            }

            for (int i = 0; i < m_UnitList.Count; i++)
            {
                // The checkmark goes only on the grid icon whose table ID matches the saved unit;
                // all others are cleared.
                if (m_UnitList[i].m_Data.unitTableID == m_UserData.guildUnitData.unitData.unitTableID)
                    m_UnitList[i].set_CheckSelect(true);
                else
                    m_UnitList[i].set_CheckSelect(false);
            }

            make_SelectedUnitIcon(m_UserData.guildUnitData.unitData);
        }
    }

    void make_SelectedUnitIcon(UnitData _data)
    {
        m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, DefineClass.gUIZFrontPos);
        m_UnitIcon.set_UnitData(_data);
    }

    void click_TypeBtn(tk2dUIItem _typeBtn)
    {
        JobType ClickedType = JobType.Max;

        // The m_aTypeBtn indices 0 to 3 map to Tanker, Dealer, Supporter and all units
        // (JobType.Max). An unrecognised button also counts as Max.
        if (_typeBtn == m_aTypeBtn[0])
            ClickedType = JobType.Tanker;
        else if (_typeBtn == m_aTypeBtn[1])
            ClickedType = JobType.Dealer;
        else if (_typeBtn == m_aTypeBtn[2])
            ClickedType = JobType.Supporter;
        else if (_typeBtn == m_aTypeBtn[3])
            ClickedType = JobType.Max;

        // Clicking the tab that is already active does nothing, which avoids a needless relayout.
        if (ClickedType == m_CurrentType)
            return;

        m_CurrentType = ClickedType;
        set_TypeBtn();
    }

    void set_TypeBtn()
    {
        bool bClick = false;
        for (int i = 0; i < m_aTypeBtn.Length; i++)
        {
            // The highlighted tab is the one whose array index equals (int)m_CurrentType, so the
            // button arrays must follow the JobType value order.
            bClick = (i == (int)m_CurrentType) ? true : false;
            m_aTypeBtnSprite[i].SetSprite((bClick == true) ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
        }

        sort_UnitList();
    }

    void set_UnitList()
    {
        Dictionary<int, UnitData>.Enumerator enume = UserMain.instance.get_UnitDataDic.GetEnumerator();
        while (enume.MoveNext())
        {
            // Null entries and units with upgradeNum 0 get no icon.
            if (enume.Current.Value != null)
            {
                if (enume.Current.Value.upgradeNum != 0)
                    make_UnitIcon(enume.Current.Value); 
            }
        }

        sort_UnitList();
    }

    void make_UnitIcon(UnitData _data)
    {
        Unit_IconObj Obj = UIManager.instance.MakeUnitIconObj(m_UnitListTr, Vector3.zero);
        // set_SelectUnit is handed to the icon as its tap callback.
        Obj.set_UnitData(_data, set_SelectUnit);
        m_UnitList.Add(Obj);
    }

    public void set_SelectUnit(Unit_IconObj _obj)
    {
        if (m_UnitIcon != null)
        {
            m_UnitIcon.Release();
            Destroy(m_UnitIcon.gameObject);
            m_UnitIcon = null;
        }
        make_SelectedUnitIcon(_obj.m_Data);
        // Turning off the preview's collider stops it from taking touches like a grid icon.
        m_UnitIcon.collider.enabled = false;
        // Only the local choice changes; the saved guild unit stays as it is until a dispatch
        // reply succeeds.
        m_nCurrentUnitIDX = _obj.tableID;

        m_UnitNoneText.gameObject.SetActive(false);

        for (int i = 0; i < m_UnitList.Count; i++)
            m_UnitList[i].set_CheckSelect(false);

        _obj.set_CheckSelect(true);
    }

    void sort_UnitList()
    {
        // Every icon is first parked at x -500 and hidden, so icons filtered out by the current
        // tab stay hidden.
        for (int i = m_UnitList.Count - 1; i >= 0; i--)
        {
            m_UnitList[i].transform.localPosition = new Vector3(-500f, 0f, 0f);
            m_UnitList[i].gameObject.SetActive(false);
        }

        // Icons are ordered with UnitIconCompare by power before they are placed.
        m_UnitList.Sort(new UnitIconCompare(SortType.Power));

        int wid = 0;
        int line = 0;
        for (int i = 0; i < m_UnitList.Count; i++)
        {
            if (m_UnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
            {
                // Rows hold five icons. With 7 matching units, row 0 takes columns 0 to 4 and row
                // 1 takes columns 0 and 1, so line ends at 1.
                if (wid >= 5)
                {
                    wid = 0;
                    line++;
                }

                m_UnitList[i].transform.localPosition = get_Position(wid++, line);
                m_UnitList[i].gameObject.SetActive(true);
            }
        }

        // The scroll length is (line + 1) * 96.05 + 15. Two rows give 207.1. With no matching
        // units it still counts one row, giving 111.05.
        m_Scroll.ContentLength = (line + 1) * (TERM * 0.85f) + 15f;
    }

    Vector3 get_Position(int _wid, int _line)
    {
        float x = START_X + _wid * TERM;
        float y = START_Y - _line * TERM;

        return new Vector3(x, y, 0f);
    }

    void OKBtn()
    {
        // During guild battle time a notice popup appears and closes the window when dismissed,
        // and no dispatch is sent.
        if (GuildManager.instance.check_GuildBattleTime() == true)
        {
            PopupData data = new PopupData(PopupType.Notice, string.Empty, TextData.GuildUIText[78], TimeErrorPopResult);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
        }
        else 
        if (m_nCurrentUnitIDX != m_UserData.guildUnitData.unitData.unitTableID)
        {
            // A changed selection asks for confirmation; an unchanged one just closes the window.
            PopupData data = new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[76], DispatchPopResult);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
        }
        else
            close_Window();
    }

    void TimeErrorPopResult(PopResult _result, object _param)
    {
        close_Window();
    }

    void DispatchPopResult(PopResult _result, object _param)
    {
        switch(_result)
        {
            case PopResult.Yes:
                NetManager.instance.SendGuildDispatch(m_nCurrentUnitIDX, DispatchReceive);
                break;

            // Any answer other than Yes puts the grid and preview back to the saved unit.
            default:
                set_StartUnit();
                break;
        }
    }

    void DispatchReceive(Dictionary<string, object> data)
    {
        // Status 0 is success. The DspTm time from the reply is parsed and stored on the player's
        // own member entry. The saved unit then becomes the preview icon's data, so later OK
        // presses compare against it. The window stays open.
        int nState = JsonDecode.toInt(JsonKey.Status, data);
        if (nState == 0)
        {
            GuildManager.instance.myGuildData.get_MyGuildUserData().update_DispatchTime(TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.DspTm, data)));

            m_UserData.guildUnitData.unitData = m_UnitIcon.m_Data;
            m_PartyPower.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[21], m_UserData.guildUnitData.unitData.power);
        }
        else 
        {
            // Any other status shows the message for that code and restores the saved selection.
            PopUpManager.instance.addTimePopDialog(NetManager.instance.ErrText.getResultCodeMsg(nState));
            set_StartUnit();
        }
    }

    public void close_Window()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    void GuildOut()
    {
        PopupData data = new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[81], GuildOutPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, data);
    }

    void GuildOutPopResult(PopResult _result, object _param)
    {
        switch (_result)
        {
            case PopResult.Yes:
                // The request carries the player's own UserID.
                NetManager.instance.SendGuildOut(UserMain.instance.UserID, GuildOutReceive);
                break;
        }
    }

    void GuildOutReceive(Dictionary<string, object> data)
    {
        PopUpManager.instance.addTimePopDialog(TextData.PopUpText[82]);

        // Clears the guild index and notifies the socket connection. release_UI then runs here and
        // again inside close_Window, before BringIn_UI.
        UserMain.instance.GuildIdx = 0;
        NetSockets.instance.SendGuildOut();

        UIManager.instance.release_UI();
        close_Window();

    }
}
