/*
 * Entry screen for the raid. The first BringIn builds a horizontal list of boss items from the
 * raid table entries that match the current week and hour bits, loads the saved unit ID from
 * PlayerPrefs into RaidManager, and shows the free entry count. Selecting a boss records its list
 * position. The create and join buttons both check the list and the free count, reset the raid
 * socket state, store the stage index and user limit, send the join request and swap to
 * RealRaidEnterUI. Save_UI and Load_UI keep the selected position and scroll back to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealRaidMainUI : UIBase
{
    public tk2dUIScrollableArea m_ScrollArea;
    public Transform m_Tr;                              // RealRaidBossListItem Root

    public tk2dUIItem m_RoomMakeBtn;                    // 방만들기
    public tk2dUIItem m_EnterBtn;                       // 참여하기

    public TextMesh m_EnterCountText;                  // 참여 입장권 갯수

    public GameObject m_WtBellMark;

    private int m_nSelectUnitTableID;
    /// <summary>
    /// A position in m_RaidBossList, not a raid table index; set_RaidData maps it to the table
    /// index.
    /// </summary>
    private int m_nSelectBossIndex;                     // HUD에 있는 참가하기 버튼 텍스트 변경 flag value
    private int m_nFreeCount;

    // define - item list
    List<RealRaidBossListItem> m_RaidBossList = new List<RealRaidBossListItem>();

    private float START_X = -315.0f;
    private float GAP_X = 315.0f; // view 폭은 1080 오른쪽 잘려서 표시

    /// <summary>
    /// Margin before the first item and after the last one in the scroll content.
    /// </summary>
    private float GAP_SE = 5.0f;        // 시작 간격

    private Vector3 m_ListItemPos = Vector3.zero;

    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.hide_BotBtn(true);
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);

        if (!m_bInit)
        {
            m_bInit = true;

            init_DefaultValue();

            set_BtnEvent();             // 버튼 이벤트 처리

            set_RaidBossList();

            load_RealRaidMyUnitID();

            reset_EnterPrice();

            if (TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRST_RAID_ENTER))
            {
                // Sent only while the first-raid-enter tutorial flag check passes; the response
                // refreshes the tutorial flag field and starts that tutorial story.
                NetManager.instance.Send_SetTabUI(4194304, ReceiveFirstUIEnter);
            }
        }
    }

    void ReceiveFirstUIEnter(Dictionary<string, object> _data)
    {
        JsonDecode.CheckDecode(ref UserMain.instance.m_TtlFlg, JsonKey.TtlFlg, _data);

        TutoManager.instance.TutoStoryStartCheck("FIRST_RAID_ENTER");

    }

    private void reset_EnterPrice()
    {
        m_nFreeCount = UserMain.instance.get_RealRaidFreeCnt();

        m_WtBellMark.SetActive(false);
        // The count text is recentred because the bell mark beside it is always hidden here.
        m_EnterCountText.transform.localPosition = new Vector3(0, 0, -1);
        m_EnterCountText.text = TextData.FormatText(TextData.RaidText[5], m_nFreeCount);  // 잔여횟수
    }

    public override void backPopUp()
    {
        base.backPopUp();

        Release();
    }

    private void Release()
    {
        for (int idx = 0; idx < m_RaidBossList.Count; idx++)
        {
            m_RaidBossList[idx].Release();
        }
    }

    // save ui - overrride
    public override void Save_UI()
    {
        m_SaveFormData = new UISaveForm(m_uiInfoType, m_nSelectBossIndex, SortType.Max, null, null, Vector3.zero, null);

        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
    }

    public override void Load_UI()
    {
        m_nSelectBossIndex = m_SaveFormData.TabIndex;
        BossListSelectDelReceive(m_nSelectBossIndex);

        // scoll position
        float _halfFrameSize = GAP_X / 2.0f;
        float _scrollCenterPos = m_ScrollArea.VisibleAreaLength / 2.0f;
        float _scrollHideFrameSize = m_ScrollArea.ContentLength - m_ScrollArea.VisibleAreaLength;
        m_ScrollArea.Value = ((m_nSelectBossIndex * (GAP_X)) + _halfFrameSize + GAP_SE - _scrollCenterPos) / _scrollHideFrameSize;

        reset_EnterPrice();
    }

    private void init_DefaultValue()
    {
        m_nSelectBossIndex = 0;
    }

    // 보스 아이템 셋팅
    private void set_RaidBossList()
    {
        Dictionary<int, RealRaidTableData>.Enumerator tables = TableDataManager.instance.get_RealRaidTableDic().GetEnumerator();
        Object itemLoad = Resources.Load("UI_RH/ListItem/RealRaidBossListItem");

        GameObject _go;
        RealRaidBossListItem _obj;

        int idx = 0;
        while (tables.MoveNext())
        {
            RealRaidTableData _data = tables.Current.Value;

            // Entries outside their week and hour bits get no item, and idx is not advanced for
            // them.
            if (TimeManager.instance.checkDayWeekHourBit(_data.weekValue, _data.hourValue) == false) continue;

            _go = Instantiate(itemLoad) as GameObject;
            _go.transform.parent = m_Tr;
            _go.transform.localScale = Vector3.one;
            // Because idx counts only the shown items, positions and list indices stay contiguous:
            // the third shown item sits at -315 + 630 = 315.
            m_ListItemPos.x = START_X + GAP_X * idx;
            _go.transform.localPosition = m_ListItemPos;

            _obj = _go.GetComponent<RealRaidBossListItem>();

            _obj.set_ListItem(_data, idx, BossListSelectDelReceive);

            m_RaidBossList.Add(_obj);

            idx++;
        }

        // set scroll bar contents length
        m_ScrollArea.ContentLength = (m_RaidBossList.Count * (GAP_X)) + (GAP_SE * 2);

        // Highlights the default first item once the list exists.
        BossListSelectDelReceive(m_nSelectBossIndex);
    }

    private void BossListSelectDelReceive(int _listIndex)
    {
        m_nSelectBossIndex = _listIndex;

        // Panel UI Update
        for (int idx = 0; idx < m_RaidBossList.Count; idx++)
        {
            m_RaidBossList[idx].set_SelectIcon(idx == m_nSelectBossIndex);
        }
    }

    // 선택한 유닛 로드
    private void load_RealRaidMyUnitID()
    {
        if (PlayerPrefs.HasKey(UserMain.instance.SaveRealRaidName))
        {
            RaidManager.instance.RaidUnitTableID = PlayerPrefs.GetInt(UserMain.instance.SaveRealRaidName);
        }
    }

    // set btn event
    private void set_BtnEvent()
    {
        m_RoomMakeBtn.OnClick += RoomMakeBtnUI;
        m_EnterBtn.OnClick += EnterBtnUI;
    }

    // to Recv
    private void set_RaidData()
    {
        // Converts the list position into the table index that the enter screen reads as its stage
        // index.
        RaidManager.instance.RaidStageIndex = m_RaidBossList[m_nSelectBossIndex].realRaidTableData.index;
        RaidManager.instance.MaxUserCnt = 5;
    }

    private void RoomMakeBtnUI()
    {
        // room make check
        if (!check_Point()) return;
        if (!NetSockets.instance.Check_RaidConnect()) return;

        NetSockets.instance.RaidInit();
        set_RaidData();
        // The stage index is looked up in the table again to get the index field sent with the
        // request.
        NetSockets.instance.Send_RaidJoin(NETKIND.RAID_SCERET_ROOMCREATE, TableDataManager.instance.get_RealRaidTableData(RaidManager.instance.RaidStageIndex).index);
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.RealRaidEnterUI);
    }

    private bool check_Point()
    {
        // An empty boss list blocks both buttons without any message.
        if (m_RaidBossList.Count == 0) return false;

        // With no free entries left, an alert is shown and nothing is sent.
        if (m_nFreeCount <= 0)
        {
            PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
            return false;
        }

        return true;
    }

    private void EnterBtnUI()
    {
        // check point
        if (!check_Point()) return;

        if (!NetSockets.instance.Check_RaidConnect()) return;

        NetSockets.instance.RaidInit();
        set_RaidData();
        NetSockets.instance.Send_RaidJoin(NETKIND.RAID_ROOMJOIN, TableDataManager.instance.get_RealRaidTableData(RaidManager.instance.RaidStageIndex).index);
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.RealRaidEnterUI);
    }
}
