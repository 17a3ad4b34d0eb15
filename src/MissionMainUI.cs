/*
 * Shows missions by tab, chosen through a toggle group, in a list of pooled items spaced 135 units
 * apart going down from y=150. On tab 0 a month-pay guide row takes slot 0. Under the list, a
 * gauge panel shows either the special-dungeon progress of the selected day-type tab or the
 * current special mission. Opening, tab changes, loading and every reward or error callback all
 * end in MissionTypeChange, which hides the pool, refills it, lays it out and refreshes the gauge
 * panel. Only the tab index is stored through the UI save queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionMainUI : UIBase
{
    public tk2dUIToggleButtonGroup toggleGroub;

    public tk2dUIScrollableArea scrollList;
    public Transform listTrans;
    public GameObject[] m_AlramIcons;

    public tk2dSprite       m_SpInfoTitle;
    public TextLabel        m_spInfoText;
    public GameObject       m_pGaugeObj;
    public GameObject       m_SpDungeonObjs;
    public tk2dUIProgressBar m_DungeonGauge;
    public TextMesh         m_SpGaugeInfoText;
    public GameObject       itemIconObj;

    public GameObject m_totalSpInfo;
    public tk2dUIItem m_spMissionHelpBtn;
    public Transform  m_spRewardIconTrans;

    public GameObject m_daySpInfo;
    public tk2dTextMesh m_rewardVipText;
    public tk2dUIItem m_SpRewardButton;
    public tk2dSprite m_SpRewardBtnText;
    public GameObject m_SpRewardEffect;
    public GameObject m_SpRewardComIcon;
    public tk2dTextMesh m_rewardVipPoint;

    private List<MissionListItem> m_ListItemList = new List<MissionListItem>();

    private string  m_sListItemResName = "UI_RH/MissionUI/MissionListItem";
    private MissionSpDungeonData m_pSelMiSpDungeonData;

    private MonthPayGuideListItem m_MonthPayGuideItem;
    private MissionData   m_selectMissionData;
    private int           m_nSelectMenuIndex;
    public int SelectMenuIndex { get { return m_nSelectMenuIndex; }}

    private float   listStartY = 150.0f;
    private float   listHei = 135.0f;
    private Vector3 listStartPos;

    private Vector3 m_dayInfoTextPos = new Vector3(0.0f, 80.0f, -2.0f);
    private Vector3 m_spInfoTextPos = new Vector3(0.0f, 135.0f, -2.0f);

    private Item_IconObj m_pSpRewardItemIcon;

    override public void BringIn()
    {
        base.BringIn();

        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        UIManager.instance.hide_BotBtn(true);
		
        // Handlers are attached only on the first BringIn, so later BringIns do not add them a
        // second time.
        if ( !m_bInit )
        {
            toggleGroub.OnChange += TouchTapBtn; 

            m_SpRewardButton.OnClick += TouchRewardBtn;         // Special Reward
            m_spMissionHelpBtn.OnClick += TouchSpMissionBtn;    // Special Mission

            if (m_uiInfoType == UI_InfoType.MissionList_Mission)
            {
                // The loop runs from last to first, so the lowest index whose completion flag is
                // set wins; with flags false, true, true the selection is 1, and with none set the
                // index keeps its current value.
                for (int i = m_AlramIcons.Length - 1; i >= 0; i--)
                {
                    if (MissionManager.instance.isComMissionTypes[i] == true)
                        m_nSelectMenuIndex = i;
                }

                // m_nSelectMenuIndex already equals the new index here, so if the toggle group
                // raises OnChange, TouchTapBtn's guard skips a second rebuild.
                toggleGroub.SelectedIndex = m_nSelectMenuIndex;
            }

            if(TutoManager.instance.IsPlay)
            {
                TutoManager.instance.BtnAdd(62, toggleGroub.ToggleBtns[0].gameObject);            
            }
        }

        MissionTypeChange(m_nSelectMenuIndex);

        m_bInit = true;

        return;
    }

	void hideAllListItem()
	{
		for(int i = 0; i < m_ListItemList.Count; i++)
			m_ListItemList[i].gameObject.SetActive(false);
	}
	
	void makeListItem()
	{
		Object makeItem = Resources.Load(m_sListItemResName);
		
		GameObject infoObj = (GameObject)UnityEngine.Object.Instantiate(makeItem);
		infoObj.transform.parent = listTrans;
		// This position is only provisional, because MissionTypeChange moves every item to its
		// slot afterward.
		listStartPos.y = listStartY - (m_ListItemList.Count * listHei);
		infoObj.transform.localPosition = listStartPos;
		
		m_ListItemList.Add(infoObj.GetComponent<MissionListItem>());
	}

	void UpdateMissionListItem(int nNum, MissionData _pData)
	{
		// Callers pass consecutive numbers starting at 0, so the pool grows by exactly one item
		// whenever nNum reaches its current size.
		if(nNum >= m_ListItemList.Count)
			makeListItem();

		m_ListItemList[nNum].gameObject.SetActive(true);
		// The last argument tells the item whether it is shown on the special tab.
		m_ListItemList[nNum].set_Mission(_pData, missionCompleteEventDel, m_nSelectMenuIndex == (int)MissionType.Special);

        if (TutoManager.instance.IsPlay)
        {
            // Tutorial button keys are offset by the mission idx, so each mission's command button
            // gets its own key.
            TutoManager.instance.BtnAdd(TutoManager.BtnIndex.MISSION_BTN + _pData.idx, m_ListItemList[nNum].btn_command.gameObject);
        }
	}

	void MissionTypeChange(int _nIndex)
	{
        m_nSelectMenuIndex = _nIndex;

        // The special tab uses the SP_MISSION title image; any other tab uses DAY_MISSION plus the
        // tab index.
        m_SpInfoTitle.SetSprite(TextData.getSpriteName(TextData.ImageText, _nIndex == (int)MissionType.Special ? (int)TextData.ImageTextName.SP_MISSION : (int)TextData.ImageTextName.DAY_MISSION + _nIndex));

		List<MissionData> list = MissionManager.instance.get_MissionList((MissionType)_nIndex);

		// Hiding the whole pool first keeps items left over from a longer previous list out of
		// view.
		hideAllListItem();

		int nCreate = 0;
		
		if(_nIndex == (int)MissionType.Daily)
		{
			make_MonthPayGuideItem();

			// On the daily tab, DailyEvent missions are listed ahead of the regular daily missions
			// and share the same numbering.
			List<MissionData> dailyList = MissionManager.instance.get_MissionList(MissionType.DailyEvent);	
			for(int i = 0; i < dailyList.Count; i++)
				UpdateMissionListItem(nCreate++, dailyList[i]);
		}

		for(int i = 0; i < list.Count; i++)
			UpdateMissionListItem(nCreate++, list[i]);

        // On tab 0, slot 0 is reserved for the guide row, which pushes every list item down one
        // slot.
        int nCount =  (_nIndex == 0) ? 1 : 0;

        if (m_MonthPayGuideItem != null)
        {
            m_MonthPayGuideItem.gameObject.SetActive(nCount == 1);
        }

        // Hidden pooled items are moved too; item i goes to slot i+nCount, so on tab 0 item 0 ends
        // up at y = 150 - 135 = 15.
        for (int i = 0; i < m_ListItemList.Count; i++)
        {
            m_ListItemList[i].transform.localPosition = get_ListItemPos(i + nCount);
        }

        // The content length covers the shown items plus the guide row; four items on tab 0 give
        // 135 * 5 = 675. The scroll then resets to the top.
        scrollList.ContentLength = (listHei * (nCreate + nCount));
		scrollList.Value = 0.0f;

        // Each tab's alarm icon mirrors that mission type's completion flag.
        for (int i = 0; i < m_AlramIcons.Length; i++)
        {
            m_AlramIcons[i].SetActive(MissionManager.instance.isComMissionTypes[i]);
        }

		updateSpDungeonGauge();
	}

    void make_MonthPayGuideItem()
    {
        if (m_MonthPayGuideItem == null)
        {
            GameObject listItem = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI_RH/MissionUI/MonthPayGuideListItem"));
            m_MonthPayGuideItem = listItem.GetComponent<MonthPayGuideListItem>();

            m_MonthPayGuideItem.transform.parent = listTrans;
            m_MonthPayGuideItem.transform.localPosition = get_ListItemPos(0);
        }

        m_MonthPayGuideItem.gameObject.SetActive(true);
        m_MonthPayGuideItem.refreshData();

    }

    /// <summary>
    /// This writes y into the shared listStartPos field and returns a copy of it, since Vector3 is
    /// a struct; x and z stay zero because only y is ever assigned.
    /// </summary>
    Vector3 get_ListItemPos(int _Index)
    {
        listStartPos.y = listStartY - (_Index * listHei);
        return listStartPos;
    }

    override public void backPopUp()
    {
        base.backPopUp();

        for (int i = m_ListItemList.Count - 1; i >= 0; i--)
        {
            m_ListItemList[i].Release();
        }

        if (m_MonthPayGuideItem != null)
        {
            m_MonthPayGuideItem.Release();
        }
    }

    override public void Save_UI()
    {
        // Only the UI type and the selected tab are stored; every other field of the save form is
        // left empty or default.
        m_SaveFormData = new UISaveForm(m_uiInfoType, m_nSelectMenuIndex, SortType.Max, null, null, Vector3.zero, null);
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
    }

    override public void Load_UI()
    {
        // Restores the saved tab and rebuilds it directly, without going through BringIn's
        // completion-flag selection.
        m_nSelectMenuIndex = m_SaveFormData.TabIndex;
        
        toggleGroub.SelectedIndex = m_nSelectMenuIndex;        
        MissionTypeChange(m_nSelectMenuIndex);
        
        m_bInit = true;
    }

	void TouchTapBtn(tk2dUIToggleButtonGroup toggleGroub)
	{
		// Reselecting the current tab does nothing, which also stops programmatic SelectedIndex
		// changes from rebuilding twice.
		if(m_nSelectMenuIndex == toggleGroub.SelectedIndex)
			return;

		MissionTypeChange(toggleGroub.SelectedIndex);
	}

    void updateSpDungeonGauge()
    {
        // The total special-mission info appears only on the special tab; the day info and gauge
        // appear only on the tabs before it.
        m_totalSpInfo.SetActive(m_nSelectMenuIndex == (int)MissionType.Special);
        m_daySpInfo.SetActive(m_nSelectMenuIndex < (int)MissionType.Special);
        m_pGaugeObj.SetActive(m_nSelectMenuIndex < (int)MissionType.Special);

		bool bEffect = false;

        if (m_nSelectMenuIndex < (int)MissionType.Special)
        {
            // Tab index plus one gives the matching SpDungeonType.
            m_pSelMiSpDungeonData = MissionManager.instance.get_MissionSpDungeonData((SpDungeonType)(m_nSelectMenuIndex + 1));
            if (m_pSelMiSpDungeonData != null)
            {
                m_SpGaugeInfoText.text = string.Format(TextData.StatInfoText[11], m_pSelMiSpDungeonData.m_nNowCnt, m_pSelMiSpDungeonData.m_nTotalCnt);
                m_DungeonGauge.Value = m_pSelMiSpDungeonData.SpDungeonGauge;
                // The button stays visible while entry is enabled or progress is below total; the
                // complete icon shows exactly when neither is true.
                m_SpRewardButton.gameObject.SetActive(m_pSelMiSpDungeonData.isEnterEnable || m_pSelMiSpDungeonData.m_nNowCnt < m_pSelMiSpDungeonData.m_nTotalCnt);
				m_SpRewardBtnText.SetSprite(TextData.FormatText(TextData.ButtonText, m_pSelMiSpDungeonData.isEnterEnable ? (int)TextData.ButtonTextName.DUNGEON_ENTER : (int)TextData.ButtonTextName.Title_VIP_ENTER_CNT));
				m_SpRewardComIcon.SetActive(!m_pSelMiSpDungeonData.isEnterEnable && !(m_pSelMiSpDungeonData.m_nNowCnt < m_pSelMiSpDungeonData.m_nTotalCnt));

                if (m_pSelMiSpDungeonData.m_DungeonType == SpDungeonType.SpDaily)
                {
                    // For the daily special dungeon, completion on today's day of the month hides
                    // the button and shows the complete icon whatever the counts.
                    if (m_pSelMiSpDungeonData.m_nComDay == TimeManager.instance.Now.Day)
                    {
                        m_SpRewardButton.gameObject.SetActive(false);
                        m_SpRewardComIcon.SetActive(true);
                    }
                }

                // The glow appears only when the button is visible and entry is enabled, meaning a
                // claim is possible.
                bEffect = m_SpRewardButton.gameObject.activeSelf && m_pSelMiSpDungeonData.isEnterEnable;
            }

            m_rewardVipPoint.text = DefineClass.MissionVIPPoint[m_nSelectMenuIndex].ToString();

            // The info text takes the server-time line matching the tab, placed in the lower
            // position used while the gauge is shown.
            m_spInfoText.text = TextData.FormatText(TextData.GlovalText[55],
                                        TextData.GlovalText[(int)TextData.GlovalTextIndex.SEVER_TIME_INFO_01 + m_nSelectMenuIndex]);

            m_spInfoText.transform.localPosition = m_dayInfoTextPos;
        }
        else
        {
            m_SpRewardComIcon.SetActive(false);

            MissionData pSpecialMission = MissionManager.instance.get_SpecialMission();

            // On the special tab the button appears only when the special mission has status
            // Clear.
            m_SpRewardButton.gameObject.SetActive(pSpecialMission != null && pSpecialMission.sta == MissionSta.Clear);

            if (m_SpRewardButton.gameObject.activeSelf)
            {
            	m_SpRewardBtnText.SetSprite(TextData.FormatText(TextData.ButtonText, (int)TextData.ButtonTextName.DUNGEON_ENTER));

                bEffect = true;
            }

            m_pGaugeObj.SetActive(pSpecialMission != null);

            // Without a special mission the gauge is hidden, and the info text moves up to y=135
            // into the space it leaves.
            m_spInfoText.transform.localPosition = (pSpecialMission != null) ? m_dayInfoTextPos : m_spInfoTextPos;

            if (pSpecialMission != null)
            {
                // rewardIcon
                if (m_pSpRewardItemIcon == null)
                {
                    // The reward icon is created once and reused on later refreshes.
                    GameObject pIconObj = (GameObject)UnityEngine.Object.Instantiate(itemIconObj);
                    pIconObj.transform.parent = m_spRewardIconTrans;
                    pIconObj.transform.localPosition = Vector3.zero;

                    m_pSpRewardItemIcon = pIconObj.GetComponent<Item_IconObj>();
                }

                m_pSpRewardItemIcon.set_IconData(pSpecialMission.table.moneyType, pSpecialMission.table.rewardIdx);
                m_pSpRewardItemIcon.set_HaveNum(pSpecialMission.table.rewardNum);

                m_SpGaugeInfoText.text = string.Format(TextData.StatInfoText[11], pSpecialMission.Count, pSpecialMission.missionTable.GlCount);
                // The gauge shows the fraction of the count done; a count of 3 with GlCount 10
                // gives 0.3.
                m_DungeonGauge.Value = (float)pSpecialMission.Count / (float)pSpecialMission.missionTable.GlCount;
                m_spInfoText.text = pSpecialMission.table.missionText;
            }
            else
            {
                m_spInfoText.text = TextData.GlovalText[54];

                // delet Icon
                if (m_pSpRewardItemIcon != null)
                    m_pSpRewardItemIcon.gameObject.SetActive(false);
            }
        }

        m_SpRewardEffect.SetActive(bEffect);
	}

	void TouchRewardBtn()
	{
		// On day-type tabs the server is asked for the reward only when entry is enabled and the
		// count has reached the total; any other tap opens the VIP benefit guide.
		if(m_nSelectMenuIndex < (int)MissionType.Special)
		{
			if( m_pSelMiSpDungeonData != null && m_pSelMiSpDungeonData.isEnterEnable && m_pSelMiSpDungeonData.m_nNowCnt >= m_pSelMiSpDungeonData.m_nTotalCnt)
			{
				
				NetManager.instance.GetSpComMissionReward(m_nSelectMenuIndex, reciveSpComMissionReward, netReceiveDataDel);
			}
			else
				PopUpManager.instance.addPopDialog(PopUpUI.VIPBenefitGuide2, null);
		}
		else
		{
			// The special mission is remembered in m_selectMissionData so that reciveMissionReward
			// knows which mission to show and remove.
			m_selectMissionData = MissionManager.instance.get_SpecialMission();
			NetManager.instance.GetMissionReward(m_selectMissionData.idx, reciveMissionReward, netReceiveDataDel);
		}
	}

    void reciveSpComMissionReward(Dictionary<string, object> _pData)
    {
        // The VIP level is read before and after applying the server data to find how many levels
        // were gained.
        int curVipLv = UserMain.instance.VIPLv;

        UserMain.instance.setUserVipData(_pData);

		int nowVipLv = UserMain.instance.VIPLv;

		// VIP 레벨이 올라간 경우에 팝업
		if (nowVipLv > curVipLv)
		{
			// One level-up popup is queued per level gained, starting with the highest; going from
			// 2 to 4 queues 4 and then 3.
			for (int i = nowVipLv; i > curVipLv; i--)
			{
				PopupData pData = new PopupData(string.Empty);
				pData.set_Object(i);
				
				PopUpManager.instance.addPopDialog(PopUpUI.VipLevelUpPopup, pData);
			}
		}

		SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
        // The special dungeon entry is recorded before the rebuild, so the gauge panel shows the
        // new state.
        MissionManager.instance.missionSpDungeonEnter((SpDungeonType)(m_nSelectMenuIndex + 1));
		MissionTypeChange(m_nSelectMenuIndex);
    }

	void missionCompleteEventDel(MissionListItem selectItem)
	{		
		// A reward is requested only for an item that has mission data; otherwise the tap is
		// ignored.
		if(selectItem != null && selectItem.data != null)
		{
			m_selectMissionData = selectItem.data;

	    	NetManager.instance.GetMissionReward(m_selectMissionData.idx, reciveMissionReward, netReceiveDataDel);
		}
	}

	void netReceiveDataDel(Dictionary<string, object> data)
	{
		// Any non-zero result code reloads all event data and then rebuilds the current tab
		// through getMissionLoadComDel; zero does nothing here.
		int resultCode = JsonDecode.toInt(JsonKey.ResultCode, data);
		if(resultCode != 0)
			MissionManager.instance.get_AllEventData(getMissionLoadComDel);
		
	}
	
	void getMissionLoadComDel()
	{
		MissionTypeChange(m_nSelectMenuIndex);
	}

	void reciveMissionReward(Dictionary<string, object> _pData)
	{
		if(m_selectMissionData != null && m_selectMissionData.missionTable != null)
        {
            int rewardNum = m_selectMissionData.missionTable.rewardNum;

            // The popup normally shows the table's reward count, but a DailyEvent mission with
            // code 772 shows maxClrTk from the VIP table row for the current VIP level.
            if (m_selectMissionData.table.type == MissionType.DailyEvent && m_selectMissionData.table.code == 772 )
            {
                rewardNum = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).maxClrTk;
            }
            GetItemData pGetItemData = new GetItemData(m_selectMissionData.missionTable.moneyType,
                                                       m_selectMissionData.missionTable.rewardIdx, rewardNum);
            UIManager.instance.make_GetItemPopup(pGetItemData);
        }

		SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
			
		// The claimed mission is removed, and if the server sends a next index above zero, that
		// mission is added with its executed count.
		MissionManager.instance.removeMission(m_selectMissionData);

		int nextIdx = JsonDecode.toInt(JsonKey.NextMsnIdx, _pData);
		if(nextIdx > 0)
		{
			int exeCnt = JsonDecode.toInt(JsonKey.ExeCnt, _pData);
			MissionManager.instance.updateMissionData(nextIdx, exeCnt, false);
		}

        MoneyType type = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, _pData);
        int idx = JsonDecode.toInt(JsonKey.ItIdx, _pData);
        long count = JsonDecode.toLong(JsonKey.ItNum, _pData);
        // When this point update returns true, every unit's active actions are checked again.
        bool h = UserMain.instance.updateSeverPoint(type, idx, count);

		// 결과 보상
		int userExp = JsonDecode.toInt(JsonKey.UserExp, _pData);
		int userLv = JsonDecode.toInt(JsonKey.UserLv, _pData);
        int nRefundWtBell   = JsonDecode.toInt(JsonKey.WtBell, _pData);

        // 차액 재설정
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, nRefundWtBell);

        UserMain.instance.updatePlayerLvExp(userLv, userExp);

		
		UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        
		if(h == true)
        {
            UserMain.instance.check_ActiveActionAllUnit();
        }

        // Both lists are optional in the response and are applied only when their keys are
        // present.
        if (_pData.ContainsKey(JsonKey.ProcMsnLst) == true)
        {            
            MissionManager.instance.set_MissionSpDungeonData(JsonDecode.toList(JsonKey.ProcMsnLst, _pData));
        }

        if (_pData.ContainsKey(JsonKey.MsnLst) == true)
        { 
            // 새로운 미션 아이디가 넘어옴.
            MissionManager.instance.updateMissionData(JsonDecode.toList(JsonKey.MsnLst, _pData));
        }

        // The rebuild runs after every manager update, so the list no longer shows the claimed
        // mission and does show any new ones.
        MissionTypeChange(m_nSelectMenuIndex);

        TutoManager.instance.LevelLvUpTutoPlayCheck();
        TutoManager.instance.Check_UnitFirstEvolution();
	}

    void TouchSpMissionBtn()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.SpMissionListPopUp, null);
    }


    /// <summary>
    /// Scrolls to the pooled item holding the given mission idx, using its index over the pool
    /// size; item 2 of 8 gives 0.25. Hidden items are searched as well.
    /// </summary>
    public void TutoScroll(int _idx)
    {
        for (int i = 0; i < m_ListItemList.Count; ++i)
        {
            if( m_ListItemList[i].data.idx == _idx )
            {
                scrollList.Value = (float)i / (float)m_ListItemList.Count;
                break;
            }
        }
    }

}
