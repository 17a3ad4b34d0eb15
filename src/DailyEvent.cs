/*
 * Builds a popup grid of login-reward cells for the current month and lets the player claim the
 * current day's reward. initPopUp keeps the login missions that match the month's parity and asks
 * set_CurrentMission for the player's current day and state. It then creates one cell per day, up
 * to the month's day count, and calls set_CurrentMissionObj to paint them. A tap on a cell calls
 * get_MissionReward, which requests the reward from the server. MissionRewardReceive applies the
 * reply and re-runs the two state methods through UpdateMissionDel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DailyEvent : PopupControl
{
    public Transform m_ListTr;
    public tk2dUIItem m_OutBtn;

    void Start()
    {
        m_OutBtn.OnClick += OutEvent;
    }

    /// <summary>
    /// Captured once in initPopUp and used for both the month parity and the days-in-month count.
    /// </summary>
    DateTime m_CurrentDay;

    /// <summary>
    /// Current mission index, day number and state, written only by set_CurrentMission and read by
    /// set_CurrentMissionObj and get_MissionReward.
    /// </summary>
    int m_nCurrentMissionIDX;
    int m_nCurrentSubCategory;
    MissionSta m_CurrentMissionSta;

    List<DailyEventListItem> m_MissionObjectList = new List<DailyEventListItem>();
    List<MissionTableData> m_MissionTableDataList = new List<MissionTableData>();

    DailyEventListItem m_CurrentMissionItem;

    /// <summary>
    /// TERM is the spacing between cells in local units on both axes; MAX_WIDTH is the number of
    /// cells per row.
    /// </summary>
    float TERM = 102f;
    int MAX_WIDTH = 7;

    /// <summary>
    /// Recorded on the first BringIn and restored on later ones, undoing the z offset that Dismiss
    /// adds.
    /// </summary>
    Vector3 StartPos;

    static string resPath = "UI_RH/EventUI/DailyEventListItem";
    static string resPathBig = "UI_RH/EventUI/DailyEventListItemBig";

    public override void BringIn()
    {
        if(gameObject.activeSelf == false)
            gameObject.SetActive(true);

        if (!m_bInit)
        {
            m_bInit = true;

            StartPos = transform.localPosition;
        }
        else
        {
            transform.localPosition = StartPos;
        }
    }

    public override void Dismiss()
    {
        // Hides by pushing the popup 100 units back along z instead of deactivating it; BringIn
        // puts it back at StartPos.
        transform.localPosition += new Vector3(0, 0, 100);
    }

    public override void initPopUp(PopupData _popupData)
    {
        m_CurrentDay = TimeManager.instance.Now;

        Dictionary<int, MissionTableData> dic = TableDataManager.instance.get_MissionTableDic(MissionType.LogInMission);
        // For example, March (month 3) is odd, so OddDailyLogin missions are kept.
        LoginMissionType type = m_CurrentDay.Month % 2 == 0 ? LoginMissionType.EvenDailyLogin : LoginMissionType.OddDailyLogin;

        // A null or empty table leaves the list empty, so no cells are created.
        if (dic != null && dic.Count > 0)
        {
            Dictionary<int, MissionTableData>.Enumerator _iter = dic.GetEnumerator();
            while (_iter.MoveNext())
            {
                if (_iter.Current.Value.isLoginMissionType(type))
                {
                    // Entries are appended in the order the dictionary enumerates them, and that
                    // position becomes the cell's index in the grid.
                    m_MissionTableDataList.Add(_iter.Current.Value);
                }
            }
        }

        // Must run before set_CurrentMissionObj, which reads the fields this sets.
        set_CurrentMission();

        // Caps the number of cells at the days in the month, so a 28-day February shows 28 cells
        // even if more missions matched.
        int MissionNum = DateTime.DaysInMonth(m_CurrentDay.Year, m_CurrentDay.Month);

        for (int idx = 0; idx < m_MissionTableDataList.Count && idx < MissionNum; idx++)
        {
            make_DailyEventListItem(m_MissionTableDataList[idx], idx);
        }

        set_CurrentMissionObj(); 
    }

    /// <summary>
    /// With no login data, the current day is the last day of the month in state Open, so every
    /// cell ends up checked. A state other than None or Clear leaves the three fields unchanged.
    /// </summary>
    void set_CurrentMission()
    {
        MissionData data = MissionManager.instance.getLoginDayMissionData();

        if(data == null)
        {
            m_nCurrentMissionIDX = 0;
            m_nCurrentSubCategory = DateTime.DaysInMonth(m_CurrentDay.Year, m_CurrentDay.Month);
            m_CurrentMissionSta = MissionSta.Open;

            return;
        }

        if (data.sta == MissionSta.None)
        {
            m_nCurrentMissionIDX = data.idx;
            // With state None, the previous day becomes current and is marked Open. For example,
            // day 5 unresolved gives current day 4: days 1–4 are checked and day 5 is not.
            m_nCurrentSubCategory = data.table.subCategory - 1;
            m_CurrentMissionSta = MissionSta.Open;
        }
        else if(data.sta == MissionSta.Clear)
        {
            m_nCurrentMissionIDX = data.idx;
            // With state Clear, the mission's own day is current and its tap requests the reward.
            m_nCurrentSubCategory = data.table.subCategory;
            m_CurrentMissionSta = MissionSta.Clear;
        }
    }

    /// <summary>
    /// Cells before the current day get a check mark from set_MissionState. The current cell is
    /// highlighted and kept in m_CurrentMissionItem, and its mark shows only for Open.
    /// </summary>
    void set_CurrentMissionObj()
    {
        for (int idx = 0; idx < m_MissionObjectList.Count; idx++)
        {
            m_MissionObjectList[idx].set_MissionState(m_nCurrentSubCategory);

            if(m_nCurrentSubCategory == m_MissionObjectList[idx].missionData.subCategory)
            {
                m_CurrentMissionItem = m_MissionObjectList[idx];
                m_CurrentMissionItem.set_CheckMark(m_CurrentMissionSta == MissionSta.Open);
            }
        }
    }

    void make_DailyEventListItem(MissionTableData _data, int _idx)
    {
        // Example: index 13 gives column 6 and row 1. Column 6 is the last one, so it uses the big
        // prefab and x = 52 + 6*102 = 664, y = -102.
        int xIdx = _idx % MAX_WIDTH;
        int yIdx = _idx / MAX_WIDTH;

        bool isWeekend = xIdx == MAX_WIDTH - 1;

        float xPos = isWeekend ? 52f : 0;

        GameObject MissionObj = Instantiate(Resources.Load(isWeekend ? resPathBig : resPath)) as GameObject;
        DailyEventListItem MissionItem = MissionObj.GetComponent<DailyEventListItem>();
        // Parenting before setting localPosition makes the position relative to m_ListTr.
        MissionItem.transform.parent = m_ListTr;
        MissionItem.transform.localPosition = new Vector3(xPos + (xIdx * TERM), (-yIdx) * TERM, 0f);
        
        // The cell calls get_MissionReward with its day number when tapped.
        MissionItem.set_Data(_data, get_MissionReward);

        m_MissionObjectList.Add(MissionItem);
    }

    /// <summary>
    /// Only the current day's cell responds. In state Clear it sends a reward request; otherwise it
    /// shows timed popup text 27.
    /// </summary>
    void get_MissionReward(int _subCat)
    {
        if (m_nCurrentSubCategory == _subCat)
        {
            if (m_CurrentMissionSta == MissionSta.Clear)
            {
                NetManager.instance.GetMissionReward(m_nCurrentMissionIDX, MissionRewardReceive);
            }
            else
            {
                PopUpManager.instance.addTimePopDialog(TextData.PopUpText[27], true);
            }
        }
    }

    void MissionRewardReceive(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Star_result);

        // Refreshes the login mission; UpdateMissionDel then re-resolves the current day and
        // repaints the cells.
        MissionManager.instance.updateLoginMission(UpdateMissionDel);

        m_CurrentMissionItem.GetRewardEffect();

        MoneyType _rwdMoneyType     = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, data);
        int _rwdMoenyKeyIdx = JsonDecode.toInt(JsonKey.ItIdx, data);

        // The server sends the new total. Subtracting the count held before updateSeverPoint gives
        // the amount gained, for example 150 - 100 = 50, so the subtraction must come first.
        long nGetNum = JsonDecode.toInt(JsonKey.ItNum, data);
        long nRwdItemNum = nGetNum - UserMain.instance.get_ItemCount(_rwdMoneyType, _rwdMoenyKeyIdx);

        GetItemData getItembPiece = new GetItemData(_rwdMoneyType, _rwdMoenyKeyIdx, nRwdItemNum);
        UIManager.instance.make_GetItemPopup(getItembPiece);

        // The returned flag decides whether unit actions are re-checked at the end.
        bool isActAction = UserMain.instance.updateSeverPoint(_rwdMoneyType, _rwdMoenyKeyIdx, nGetNum);

        int nBell = (int)JsonDecode.toInt(JsonKey.WtBell, data);
        // Stores the previous WtBell amount before it is overwritten with the server value.
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, nBell);

        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        if (isActAction)
        {
            UserMain.instance.check_ActiveActionAllUnit();
        }
    }

    void UpdateMissionDel()
    {
        set_CurrentMission();
        set_CurrentMissionObj();
    }

    void OutEvent()
    {
        TouchOkButton();

        UIManager.instance.BringIn_UI();
    }
}
