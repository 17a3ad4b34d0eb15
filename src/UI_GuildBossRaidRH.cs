/*
 * Drives a guild raid screen that alternates between a waiting phase, with a selectable boss list,
 * and a battle phase, with a damage ranking list. BringIn asks the server for raid info once, and
 * the reply stores it in GuildManager and runs init. Update does nothing until that reply sets
 * m_bInit. After that, once a second, Update compares the cached phase with check_GuildRaidTime:
 * on a change it adjusts the shared GuildRaidData and calls refresh_UI, otherwise it redraws the
 * countdown. Boss selection and upgrade choices go to the server, and their replies write the
 * stage index back into the same GuildRaidData before redrawing.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_GuildBossRaidRH : UIBase {
    public GameObject m_BattleTimeObj = null;
    public GameObject m_WaitTimeObj = null;

    public TextMesh m_GuildBattlePoint = null;
    public TextLabel m_SelectBossInfoText = null;
    // Open Wait
    public TextMesh m_OpenWaitText = null;
    public TextMesh m_OpenWaitTimeText = null;

    // Battle Time
    public TextMesh m_BattleLeftTimeText = null;

    public GameObject m_EnterTextObj = null; //Enter 텍스트
    public EasyFontTextMesh m_RaidRewardWaitText = null; //레이드 결과 정산중 텍스트

    public tk2dUIScrollableArea m_ScrollArea = null;
    public Transform m_ScrollTr = null;

    //-------------------
    public tk2dSprite m_TitleTextSp = null;
    public GameObject m_GuildBattlePointObj = null;

    public tk2dUIItem m_YesterDayRankBtn = null;
    public tk2dUIItem m_RewardBtn = null;
    public tk2dUIItem m_BossRaidInfoBtn = null;
    public tk2dUIItem m_StartBtn = null;

    public SelectBossInfoWindow m_SelectBossInfoWindow = null;
    public BossRaidEnterInfoWindow m_BossRaidEnterInfoWindow = null;
    public BossRaidUpgradeWindow m_BossRaidUpgradeWindow = null;

    /// <summary>
    /// Prefabs are loaded on first use. A non-null value means that list was already built, so
    /// make_ListUI reactivates and refreshes its items instead of instantiating new ones.
    /// </summary>
    private UnityEngine.Object m_pDmgListObj = null;
    private UnityEngine.Object m_pBossListObj = null;

    /// <summary>
    /// Stage index asked for by the last Change selection. receive_BldAlcSetRaidStg compares the
    /// server's reply against it.
    /// </summary>
    private int m_nChangeStageIndex = 0;
    private System.TimeSpan m_LeftTimeSpan;

    /// <summary>
    /// Damage rows sit at local y = 163 - 119 * index, so row 2 is at -75. The scroll length is
    /// count * 119 + 10.
    /// </summary>
    private int DMGLIST_START_Y = 163;
    private int DMGLIST_GAP_Y = 119;
    private List<BossRaidDmgListItem> m_BossDmgList = new List<BossRaidDmgListItem>();

    /// <summary>
    /// Boss rows sit at local y = 165 - 128 * index, so row 1 is at 37. The scroll length is count
    /// * 128 + 10.
    /// </summary>
    private int BOSSLIST_START_Y = 165;
    private int BOSSLIST_GAP_Y = 128;
    private List<BossRaidSelectListItemRH> m_BossList = new List<BossRaidSelectListItemRH>();
    /// <summary>
    /// Shared by both item builders. Only y is rewritten per item, so x and z stay zero.
    /// </summary>
    private Vector3 m_vListPos = Vector3.zero;


    private GuildManager m_pGuild = null;
    private GuildManager guild {
        get {
            return m_pGuild;
        }
    }
    /// <summary>
    /// Phase as of the last init or refresh_UI. Update compares it with the live check to detect a
    /// transition.
    /// </summary>
    private bool m_bGuildRaidTime = false; //길드 레이드 시간이냐

    private GuildRaidData m_GuildRaidData = null;
    private GuildRaidData guildRaidData {
        get {
            return m_GuildRaidData;
        }
    }


    /// <summary>
    /// Update subtracts this from m_fRunTime rather than resetting it, so leftover time carries
    /// over; a frame reaching 1.03 leaves 0.03 for the next second.
    /// </summary>
    private float m_fCheckTime = 1.0f;//1초 마다 체크 //시간 변경 체크
    private float m_fRunTime = 0.0f;
    private System.DateTime tempDateTime;


    /// <summary>
    /// Whole hours left, truncated by the int cast. A span of 26h 5m gives 26, not 2.
    /// </summary>
    private int totalHour;

    /// <summary>
    /// Button handlers are attached once, so the buttons do nothing before Start has run.
    /// </summary>
    void Start()
    {
   
        m_YesterDayRankBtn.OnClick += YesterDayRankUI;
        m_RewardBtn.OnClick += RewardUI;
        m_BossRaidInfoBtn.OnClick += BossRaidInfoUI;
        m_StartBtn.OnClick += StartBtnUI;
    }
    public override void Save_UI()
    {
        base.Save_UI();

        // Queues a save form holding only this UI's info type and 0.
        m_SaveFormData = new UISaveForm(m_uiInfoType,0);

        GameData.UISaveQueue.Add(m_uiInfoType,m_SaveFormData);
    }
    void Update()
    {
        // Guards against reading GuildRaidData before the server reply has arrived.
        if (m_bInit == false) return;
        m_fRunTime += Time.deltaTime;
        if (m_fRunTime >= m_fCheckTime)
        {
            m_fRunTime -= m_fCheckTime;

            // This is true only on the first tick after a phase boundary, because refresh_UI
            // stores the new phase in m_bGuildRaidTime.
            if (m_pGuild.guildRaidData.check_GuildRaidTime() != m_bGuildRaidTime)
            {
                if (m_bGuildRaidTime == false) //대기상태 -> 인게임
                {
                    // Entering battle: the stage set during the wait becomes the open stage, and
                    // the battle views read OpenStgIdx.
                    m_pGuild.guildRaidData.OpenStgIdx = m_pGuild.guildRaidData.SetStgIdx;
                }
                else//인게임 ->대기상태
                {
                    //유저가 요청하지 않고 날짜변경을 확인하여 처리
                    m_pGuild.guildRaidData.raidStartTime = m_pGuild.guildRaidData.raidStartTime.AddHours(24);
                    // Leaving battle: the raid window moves one day forward locally, with no
                    // server call, so the wait countdown aims at the next start.
                    m_pGuild.guildRaidData.raidEndTime = m_pGuild.guildRaidData.raidEndTime.AddHours(24);

                }
                refresh_UI();
            }
            else
            {
                update_LeftTime();
            }
        }
    }

    private void update_LeftTime()
    {
        if (m_bGuildRaidTime)
        {
            // Battle phase counts down to raidEndTime; the wait branch below counts to
            // raidStartTime.
            m_LeftTimeSpan = guildRaidData.raidEndTime - TimeManager.instance.Now;
            totalHour = (int)m_LeftTimeSpan.TotalHours;

            // Hours below 10 use TimeNumFormat and larger values print as-is. Minutes and seconds
            // always use TimeNumFormat, e.g. a span of 5h 3m 9s.
            m_BattleLeftTimeText.text =
                TextData.FormatText(TextData.TimeInfoText,             
                    (totalHour < 10) ? totalHour.ToString(TextData.TimeNumFormat) : totalHour.ToString(),
                    (m_LeftTimeSpan.Minutes).ToString(TextData.TimeNumFormat),
                    (m_LeftTimeSpan.Seconds).ToString(TextData.TimeNumFormat)
                );

            // Checked only while the Enter text is showing, so the switch to the reward-wait
            // state, with the start button disabled, happens once.
            if (m_EnterTextObj.activeSelf == true)
            {
                bool isWaitReward = guildRaidData.check_GuildRaidWaitRewardTime();
                if (isWaitReward)
                {
                    m_EnterTextObj.SetActive(false);
                    m_RaidRewardWaitText.gameObject.SetActive(true);
                    m_RaidRewardWaitText.Text = TextData.GuildUIText[93];

                    m_StartBtn.enabled = false;
                }
            }

        }
        else
        {
            m_LeftTimeSpan = (guildRaidData.raidStartTime - TimeManager.instance.Now);
            totalHour = (int)m_LeftTimeSpan.TotalHours;
            m_OpenWaitTimeText.text =
                TextData.FormatText(TextData.TimeInfoText,
                    (totalHour < 10) ? totalHour.ToString(TextData.TimeNumFormat) : totalHour.ToString(),
                    (m_LeftTimeSpan.Minutes).ToString(TextData.TimeNumFormat),
                    (m_LeftTimeSpan.Seconds).ToString(TextData.TimeNumFormat)
                    );
        }

    }

    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.hide_BotBtn(true);
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        // GuildManager is cached on the first BringIn; Update and the guild property read it from
        // here.
        if (m_pGuild == null)
        {
            m_pGuild = GuildManager.instance;
        }

        // The request goes out only until the first reply sets m_bInit. Later openings reuse the
        // data that Update keeps in step.
        if (m_bInit == false)
        {
            NetManager.instance.SendGetGuildRaidInfo(reciveGuildRaidData);//보장
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();
        Release();
    }
    /// <summary>
    /// Releases every list item and the three windows, then empties both lists. The loaded prefabs
    /// stay cached.
    /// </summary>
    public void Release() {
        for (int i = 0; i < m_BossList.Count; i++) {
            m_BossList[i].Release();
        }

        for (int i = 0; i < m_BossDmgList.Count; i++)
        {
            m_BossDmgList[i].Release();
        }

        m_BossList.Clear();
        m_BossDmgList.Clear();

        m_SelectBossInfoWindow.Release();
        m_BossRaidEnterInfoWindow.Release();
        m_BossRaidUpgradeWindow.Release();

    }
    /// <summary>
    /// Sets m_bInit first, then builds GuildRaidData and caches the reference before init reads it.
    /// The countdown is drawn at once instead of waiting for the first Update tick.
    /// </summary>
    private void reciveGuildRaidData(Dictionary<string, object> _pData)
    {
        m_bInit = true;
        //길드 데이터 만들기
        GuildManager.instance.set_GuildRaidData(_pData);
        m_GuildRaidData = GuildManager.instance.guildRaidData;

        init();
        m_SelectBossInfoWindow.init();//ui
        update_LeftTime();

    }

    private void init()
    {
        //Window
        m_GuildBattlePoint.text = TextData.FormatText( TextData.StatInfoText[20] /*소속 길드 총 전력 : ""{0}"{1}","*/, TextData.GuildUIText[13], guild.myGuildData.totalBattlePoint);
        m_SelectBossInfoText.text = TextData.GuildUIText[28];
        m_OpenWaitText.text = TextData.GuildUIText[31];//OpenWaitText;다음 개방 대기 중


        // The phase must be known before make_ListUI, because it decides which list gets built.
        m_bGuildRaidTime = guild.guildRaidData.check_GuildRaidTime();  
        

        make_ListUI();

        //Lv
        int stgIdx = (m_bGuildRaidTime == true) ? guildRaidData.OpenStgIdx : guildRaidData.SetStgIdx;

        GuildRaidTableData temp = TableDataManager.instance.get_GuildRaidTableData(stgIdx);

       

        m_SelectBossInfoWindow.init();
        m_SelectBossInfoWindow.set_Boss(guildRaidData, temp);

        //Upgrade Lv

        m_BossRaidUpgradeWindow.init(BossUpgradeEventDel);
        m_BossRaidUpgradeWindow.set_Boss(guildRaidData, temp);
        // DayChk inside refresh_UI equals the phase just stored, so the list is not rebuilt a
        // second time here.
        refresh_UI();
    }

    //리스트 item 생성
    private void make_ListUI()
    {
        // Hides the other list's items, builds this list on first use, or otherwise reactivates
        // and refreshes the existing items.
        if (m_bGuildRaidTime == true)
        {
            //보스 선택 리스트 지우기 
            for (int i = 0; i < m_BossList.Count; i++)
            {
                m_BossList[i].gameObject.SetActive(false);
            }           

            if (m_pDmgListObj == null)
            {
                m_pDmgListObj = Resources.Load("UI_RH/ListItem/BossRaidDmgListItem");
                // One row per server rank entry, in the order received.
                for (int i = 0; i < guildRaidData.RaidDmgRankList.Count; i++)
                {
                    make_GuildDmgListItem(i, guildRaidData.RaidDmgRankList[i].Rank, guildRaidData.RaidDmgRankList[i].Damage, guildRaidData.RaidDmgRankList[i].UserID);
                }
            }
            else
            {
                //리스트 리프레쉬
                for (int i = 0; i < m_BossDmgList.Count; i++)
                {
                    m_BossDmgList[i].gameObject.SetActive(true);
                    m_BossDmgList[i].refresh_Item();
                }
            }
            m_ScrollArea.ContentLength = m_BossDmgList.Count * DMGLIST_GAP_Y + 10;
        }
        else
        {//보스선택 리스트 띄우기
            for (int i = 0; i < m_BossDmgList.Count; i++)
            {
                m_BossDmgList[i].gameObject.SetActive(false);
            }

            if (m_pBossListObj == null)
            {
                m_pBossListObj = Resources.Load("UI_RH/ListItem/BossRaidSelectListItemRH");
                int idx = 0;
                // Only table entries whose stage belongs to a world of dungeon type RaidBoss get a
                // row. idx counts added rows only, so skipped entries leave no gaps in the layout.
                Dictionary<int, GuildRaidTableData>.Enumerator iter = TableDataManager.instance.Dic_GuildRaidTableData.GetEnumerator();
                while (iter.MoveNext())
                {
                    StageData tempStg = new StageData(iter.Current.Value.StgIDX);
                  
                    WorldTableData worldTable = TableDataManager.instance.get_WorldTableData( tempStg.worldIndex );
                    if ( worldTable.dungeonType == DungeonType.RaidBoss )
                    {
                        make_GuildBossListItem( idx++,
                                                m_pGuild.guildRaidData,
                                                iter.Current.Value,
                                                BossSelectEventDel
                                                );
                    }
                }
            }
            else
            {
                //리스트 리프레쉬
                for (int i = 0; i < m_BossList.Count; i++)
                {
                    m_BossList[i].gameObject.SetActive(true);
                    m_BossList[i].refresh_Item();
                }
            }
            m_ScrollArea.ContentLength = m_BossList.Count * BOSSLIST_GAP_Y + 10;
        }
    }
    /// <summary>
    /// Derives the JinRaidBoss stage with the same world and stage numbers as the set stage, then
    /// reads its needPoint and boss unit. The confirm popup appears only if the player has that
    /// many GoBell; otherwise nothing happens.
    /// </summary>
    private void BossUpgradeEventDel()
    {
        StageData myStg = new StageData(guildRaidData.SetStgIdx);
        StageData jinStg = new StageData(DungeonType.JinRaidBoss, myStg.worldNum, myStg.stageNum);

        StageTableData stgTable = TableDataManager.instance.get_StageTableData(jinStg.stageIndex);
        int unitIdx = TableDataManager.instance.get_GuildRaidTableData(jinStg.stageIndex).BossMonIdx;
        int point = stgTable.needPoint;

        if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, point) == true)
        {
            PopupData popData = new PopupData(
                PopupType.Choise,
                string.Empty,
                TextData.FormatText(TextData.GuildUIText[95],point , TableDataManager.instance.get_UnitTable(unitIdx).name)
                , JinOpenPopResult);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popData);
        }
    }

    private void JinOpenPopResult(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            StageData myStg = new StageData(guildRaidData.SetStgIdx);
            StageData jinStg = new StageData(DungeonType.JinRaidBoss, myStg.worldNum, myStg.stageNum);

            // Sends the Jin stage as the new target and the current stage as the old one. No
            // failure callback is passed.
            NetManager.instance.Send_GuildRaidTarget(jinStg.stageIndex, myStg.stageIndex, receive_BldAlcSetRaidStgJin, null);
        }

    }
    /// <summary>
    /// Reads the stage and user id the server set, plus an item type and amount, which update the
    /// player's currency.
    /// </summary>
    private void receive_BldAlcSetRaidStgJin(Dictionary<string, object> _data)
    {
        int tempStgIdx = 0;
        long tempJinUserID = 0;
        JsonDecode.Decode(ref tempStgIdx, JsonKey.SetStgIdx, _data);
        JsonDecode.Decode(ref tempJinUserID, JsonKey.RaidUserID, _data);

        int itTp = 0;
        long itNum = 0;
        JsonDecode.Decode(ref itTp, JsonKey.ItTp, _data);
        JsonDecode.Decode(ref itNum, JsonKey.ItNum, _data);


        // jinStg is derived before SetStgIdx is overwritten, so the check below compares against
        // the stage that was asked for.
        StageData myStg = new StageData(guildRaidData.SetStgIdx);
        StageData jinStg = new StageData(DungeonType.JinRaidBoss, myStg.worldNum, myStg.stageNum);
        UserMain.instance.updateSeverPoint( (MoneyType)itTp, itNum);
        guildRaidData.SetStgIdx = tempStgIdx;
        guildRaidData.JinUserID = tempJinUserID;

        // If the server set a different stage, a message is chosen by the dungeon type of the
        // stage now set. Otherwise the success effect and sound play.
        if (jinStg.stageIndex != tempStgIdx)
        {
            StageData checkData = new StageData(TableDataManager.instance.get_GuildRaidTableData(guildRaidData.SetStgIdx).StgIDX);
            if (checkData.dungeonType == DungeonType.JinRaidBoss)
            {
                PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[96]);
            }
            else
            {
                PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[97]);
            }
        }
        else
        {
            //Effect
            EffectManager.instance.addUIOneShotEffect("UI_Jin_Boss", m_SelectBossInfoWindow.m_EffectTr, Vector3.zero);
            SoundManager.instance.playFxSound(SoundIndex.successSound);
        }

            refresh_UI();
    }

    //선택된 버튼에 맞는 이벤트 발생
    private void BossSelectEventDel( UnityEngine.Object _obj)
    {
        // The callback object is cast directly, so it must be a BossRaidSelectListItemRH.
        BossRaidSelectListItemRH temp = (BossRaidSelectListItemRH)_obj;
        BossRaidBtnState eBtnState = temp.btnState;

        switch (eBtnState)
        {
            case BossRaidBtnState.Change:
                // Stored before sending so the reply can tell whether the server accepted this
                // stage.
                m_nChangeStageIndex = temp.raidTableData.StgIDX;
                // Only a leader or sub-leader sends the change; other members just get a message.
                if (guild.myGuildData.isLeader == true || guild.myGuildData.isSubLeader == true)
                {
                    NetManager.instance.Send_GuildRaidTarget(m_nChangeStageIndex, guildRaidData.SetStgIdx, receive_BldAlcSetRaidStg, receive_ResultCode);
                }
                else
                {
                    PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[49]);
                }
                break;
            default:
                Debug.LogError("Other State:" + temp.btnState);
                break;
        }
    }

    //네트워크 
    //ui 정보 갱신
    private void refresh_UI()
    {
        // Keeps the previous phase so the list is rebuilt only when the phase has changed.
        bool DayChk = m_bGuildRaidTime;
        m_bGuildRaidTime = guildRaidData.check_GuildRaidTime();
        m_BattleTimeObj.SetActive(m_bGuildRaidTime);
        m_WaitTimeObj.SetActive(!m_bGuildRaidTime);


        int stgIdx = (guildRaidData.check_GuildRaidTime() == true) ? guildRaidData.OpenStgIdx : guildRaidData.SetStgIdx;
        GuildRaidTableData temp = TableDataManager.instance.get_GuildRaidTableData(stgIdx);



        m_SelectBossInfoWindow.set_Boss(guildRaidData, temp);

        //Upgrade Lv
        m_BossRaidUpgradeWindow.set_Boss(guildRaidData, temp);

        //참여, 도전 Count
        m_BossRaidEnterInfoWindow.set_EnterCount(guildRaidData.RaidEnterMemCnt);

        if (DayChk != m_bGuildRaidTime)
        {
            make_ListUI();
        }

        // The title sprite name is formatted from ImageText with one of two numbers, chosen by
        // phase.
        m_TitleTextSp.SetSprite(TextData.FormatText(TextData.ImageText, (m_bGuildRaidTime)? 226 : 125));
        m_SelectBossInfoText.gameObject.SetActive(!m_bGuildRaidTime);
        m_SelectBossInfoText.ProcessText();
        m_GuildBattlePointObj.SetActive(!m_bGuildRaidTime);

        // Both branches set the Enter text, the reward-wait text and the start button, so a later
        // refresh restores Enter once reward wait no longer applies.
        if (m_bGuildRaidTime) //배틀중
        {
            if (m_GuildRaidData.check_GuildRaidWaitRewardTime() == true)
            {
                //Enter ->정산중
                //하위리스트없을때 정산 텍스트
                m_EnterTextObj.SetActive(false);
                m_RaidRewardWaitText.gameObject.SetActive(true);
                m_RaidRewardWaitText.Text = TextData.GuildUIText[93];

                m_StartBtn.enabled = false;
            }
            else
            {
                //ENTER 보장 // 레이드 결과 UI 떴을때도 들어오니까.
                m_EnterTextObj.gameObject.SetActive(true);
                m_RaidRewardWaitText.gameObject.SetActive(false);
                m_StartBtn.enabled = true;
            }
        }
        else //대기중
        {
            //보스 선택
            for (int i = 0; i < m_BossList.Count; i++)
            {
                if (m_BossList[i] != null)
                    m_BossList[i].refresh_Item();
            }
        }

        // The enter window is initialized again with the member count after set_EnterCount above.
        if (m_BossRaidEnterInfoWindow != null)
        {
            m_BossRaidEnterInfoWindow.init( guildRaidData.RaidEnterMemCnt);
        }


    }
    private void receive_ResultCode(Dictionary<string, object> _data)
    {
        Debug.LogError("receive_ResultCode");
        refresh_UI();
    }

    /// <summary>
    /// Both branches store the server's stage and user id and refresh. A mismatch with
    /// m_nChangeStageIndex also shows a message chosen by the dungeon type of the stage now set.
    /// </summary>
    private void receive_BldAlcSetRaidStg(Dictionary<string, object> _data)
    {
        int tempStgIdx = 0;
        long tempJinUserID = 0;
        JsonDecode.Decode(ref tempStgIdx, JsonKey.SetStgIdx, _data);
        JsonDecode.Decode(ref tempJinUserID, JsonKey.RaidUserID, _data);

        if (m_nChangeStageIndex == tempStgIdx)
        {
            m_GuildRaidData.SetStgIdx = tempStgIdx;
            m_GuildRaidData.JinUserID = tempJinUserID;
            refresh_UI();
        }
        else
        {
            m_GuildRaidData.SetStgIdx = tempStgIdx;
            m_GuildRaidData.JinUserID = tempJinUserID;
            refresh_UI();

            StageData checkData = new StageData(TableDataManager.instance.get_GuildRaidTableData(m_GuildRaidData.SetStgIdx).StgIDX);
            if (checkData.dungeonType == DungeonType.JinRaidBoss)
            {
                PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[96]);
            }
            else
            {
                PopUpManager.instance.addTimePopDialog(TextData.GuildUIText[97]);
            }
        }



    }


    //리스트 item 생성
    private void make_GuildDmgListItem( int _nIndex, int _nRank, int _dmg, long _userID )
    {
        GameObject tempObj = Instantiate(m_pDmgListObj) as GameObject;

        tempObj.transform.parent = m_ScrollTr;
        tempObj.transform.localScale = Vector3.one;
        // Index 3 gives y = 163 - 357 = -194.
        m_vListPos.y = DMGLIST_START_Y + (_nIndex * -DMGLIST_GAP_Y);
        tempObj.transform.localPosition = m_vListPos;

        BossRaidDmgListItem component = tempObj.GetComponent<BossRaidDmgListItem>();
        component.set_ListItem(_nRank, _dmg, _userID);

        m_BossDmgList.Add(component);
    }

    private void make_GuildBossListItem( int _nIndex, GuildRaidData _raidData, GuildRaidTableData _pData, Delegate_Object _del)
    {
        GameObject tempObj = Instantiate(m_pBossListObj) as GameObject;

        tempObj.transform.parent = m_ScrollTr;
        tempObj.transform.localScale = Vector3.one;
        // Index 3 gives y = 165 - 384 = -219.
        m_vListPos.y = BOSSLIST_START_Y + (_nIndex * -BOSSLIST_GAP_Y);
        tempObj.transform.localPosition = m_vListPos;

        BossRaidSelectListItemRH component = tempObj.GetComponent<BossRaidSelectListItemRH>();
        component.init(_del);
        component.set_Boss(_raidData, _pData );
        m_BossList.Add(component);
    }
    private void StartBtnUI()
    {
        // The open stage is stored as the stage to enter before this UI is dismissed.
        GameData.SelectStage = new StageData(guildRaidData.OpenStgIdx);
        UIManager.instance.Dismiss_UI();//다다로 갈라고 기존 UI는 가버림
        UIManager.instance.addUIMenu(UI_InfoType.UI_BossRaidEnter);
    }

    private void BossRaidInfoUI()
    {
        UIManager.instance.addUIMenu(UI_InfoType.GuildBossRaidRule);
    }

    private void YesterDayRankUI()
    {
        // The yesterday ranking replaces this UI; the rule and reward menus are added on top of
        // it.
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.GuildBossRaidYesterday);
    }
    private void RewardUI()
    {
        UIManager.instance.addUIMenu(UI_InfoType.GuildBossRewardInfo);
    }

}
