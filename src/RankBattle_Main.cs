/*
 * Drives the rank battle lobby. BringIn shows the player's rank, class mark, summed party power
 * and remaining daily entries. It then either asks the server for rivals (on the first entry with
 * fewer than two cached) or fills the five pooled rival rows from RankBattleManager.rankUserList.
 * setCoolTime picks one of three command button states and restyles the button only when the state
 * changes. Update re-checks the cooldown twice a second and counts down to the daily reset. The
 * command button goes through confirmation popups to server reset calls, and their replies refresh
 * the state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankBattle_Main : UIBase
{
    public Transform m_rankMarkTrans;
    public TextMesh m_clsTitleText;

    public tk2dTextMesh m_RankingPoint;
    
    public TextLabel m_RankInfoTxt;

    private TimeSpan m_TimeSpan;
    
    public TextMesh m_LeftTimeText;

    public TextMesh m_BattlePointTitle;
    public tk2dTextMesh m_BattlePointText;

    public TextMesh m_myRankCls;

    GameObject m_pMarkIcon;

    //탭버튼 모음..
    public tk2dUIItem m_Btn_Rule;
    public tk2dUIItem m_Btn_RankReward;
    public tk2dUIItem m_Btn_BattleHistory;
    public tk2dUIItem m_Btn_Top100;
    public tk2dUIItem m_Btn_RankShop;

    public TextMesh m_EnterNum;
    public TextReSize m_EnterCoolTime;

    public tk2dUIItem m_Btn_RivalRefresh;

    public tk2dSprite m_cmdSprite;
    public GameObject m_priceObj;
    public TextMesh m_priceText;

    /// <summary>
    /// Starts at Max so the first setCoolTime always sees a change and paints the button.
    /// </summary>
    RankBattleSta m_sta = RankBattleSta.Max;
    enum RankBattleSta
    {
        BattleOn,
        CoolTime,
        BuyBattleCnt,
        Max
    }

    public tk2dUIScrollableArea m_scroll;
    public Transform m_rivalListTrans;

    List<RankBattle_RivalListItem> m_aRivalList = new List<RankBattle_RivalListItem>();

    /// <summary>
    /// The first rival row sits at y 145, and each later row is m_rivalListHei (125) lower.
    /// </summary>
    Vector3 m_rivalListStartPos = new Vector3(0, 145, -1f);
    float m_rivalListHei = 125;

    /// <summary>
    /// m_bCoolTimeOn is written by setCoolTime. m_nCoolTime is the seconds until Update's next
    /// re-check; it starts at 0, so the first Update during a cooldown checks at once.
    /// </summary>
    bool m_bCoolTimeOn = false;
    float m_nCoolTime = 0;

    /// <summary>
    /// Used for the command sprite in any state other than BattleOn, lifting it to y 15 to leave
    /// room for the price.
    /// </summary>
    Vector3 cmdPriceOnPos = new Vector3(0, 15, -1f);

    /// <summary>
    /// Frees each row's user icon asset but keeps the five row objects for reuse.
    /// </summary>
    void Release()
    {
        for (int i = 0; i < m_aRivalList.Count; i++)
        { 
            m_aRivalList[i].Release();
        }
    }

    public override void BringIn()
    {
        base.BringIn();

		UIManager.instance.hide_BotBtn(false);
        
        // One-time setup that builds the rows and wires handlers. m_bInit is set only at the end
        // of BringIn because the rival-list branch below still reads it.
        if (m_bInit == false)
        {
		    makeRivalList();
            
            m_Btn_Rule.OnClickUIItem += click_Tab;
            m_Btn_RankReward.OnClickUIItem += click_Tab;
            m_Btn_BattleHistory.OnClickUIItem += click_Tab;
            m_Btn_Top100.OnClickUIItem += click_Tab;
            m_Btn_RankShop.OnClickUIItem += click_Tab;

            m_Btn_RivalRefresh.OnClick += TouchCmdBtn;

			TutoManager.instance.TutoReservationStart("Rank_First_Enter");
			
			if(m_Btn_RivalRefresh != null)
				TutoManager.instance.BtnAdd((int)TUTO_BTN_IDX.Ranking_Target_Refresh, m_Btn_RivalRefresh.gameObject);
        }
        
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_ActPw);
		UIManager.instance.hide_BotBtn(true);
        

        RankUserData myRankData = RankBattleManager.instance.myRankData;

        m_RankInfoTxt.text = TextData.RankBattleUIText[2];
        m_RankingPoint.text = myRankData.RkNum.ToString();

        m_BattlePointTitle.text = TextData.RankBattleUIText[7];

        // Sums power over the Rank party in slot 0. Ids with no unit data are skipped, so empty
        // slots add nothing.
        List<int> myParty = UserMain.instance.get_PartyInfo(DungeonType.Rank, 0);
        int cmdBattlePoint = 0;

        for (int i = 0; i < myParty.Count; i++)
        {
            if (UserMain.instance.get_UnitData(myParty[i]) != null)
            {
                cmdBattlePoint += UserMain.instance.get_UnitData(myParty[i]).power;
            }
        }        
        
        m_BattlePointText.text = cmdBattlePoint.ToString();

        m_myRankCls.text = RankBattleManager.instance.getRankClassUIStr(myRankData.RkNum);

        // The previous mark is destroyed first so repeated BringIn calls don't stack marks.
        // getRankMarkObj may return null, which leaves the area empty.
        if (m_pMarkIcon != null)
        {
            Destroy(m_pMarkIcon);
            m_pMarkIcon = null;
        }

        m_pMarkIcon = RankBattleManager.instance.getRankMarkObj(myRankData.RkNum);
        
        if (m_pMarkIcon != null)
        {
            m_pMarkIcon.transform.parent = m_rankMarkTrans;
            m_pMarkIcon.transform.localPosition = Vector3.zero;
        }
        setCoolTime();

        // Shows todayBattleCnt against DefineClass.Max_DayUserBattleCnt.
        m_EnterNum.text = TextData.FormatText(TextData.StatInfoText[8], TextData.UnitUIText[33], string.Format(TextData.StatInfoText[11], RankBattleManager.instance.todayBattleCnt, DefineClass.Max_DayUserBattleCnt));

        int cntList = RankBattleManager.instance.rankUserList.Count;
        
        // Only the first entry requests rivals when fewer than two are cached. Later entries
        // render whatever the cache holds, even a short list.
        if (m_bInit == false && cntList < 2)
        {
            NetManager.instance.Send_getRankMatchUsers(recive_RankUserList);
        }
        else
        { 
            update_RivalList();
        }

        m_bInit = true;
    }

    public override void backPopUp()
    {
        Release();
        
        base.backPopUp();
    }

    public override void Save_UI() {
        base.Save_UI();

        m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero, null);
		
		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}
	
    public override void Load_UI()
    {
        base.Load_UI();
    }
    
    int get_ResetCntGoBell()
    { 
        // The remaining reset count is the VIP allowance minus todayResetBattleCnt. For example,
        // an allowance of 5 with 2 used gives 3, which the shop table turns into the GoBell price.
        int resetCnt = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetRankBattle - RankBattleManager.instance.todayResetBattleCnt;
        
        return TableDataManager.instance.get_ShopTableData(ShopType.RsRkCnt).get_ResetNum(resetCnt);
    }

    void setCoolTime()
    {
        RankBattleSta cmdSta = RankBattleSta.BattleOn;

        // A cooldown counts only while BattleCoolTime is still ahead and entries remain. With zero
        // entries the else branch runs even if the time hasn't passed.
        m_bCoolTimeOn = RankBattleManager.instance.BattleCoolTime > TimeManager.instance.Now && RankBattleManager.instance.todayBattleCnt > 0;

        if (m_bCoolTimeOn == true)
        {
            m_EnterCoolTime.text = string.Format(TextData.StatInfoText[0], TextData.UnitUIText[34], TextData.UI_Orange(TimeManager.instance.getCountDownText(RankBattleManager.instance.BattleCoolTime)));
            
            // Without the VIP openRkSkipTm flag, the button stays in BattleOn during a cooldown
            // and only the countdown text changes.
            if (TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).openRkSkipTm == true)
            {
                cmdSta = RankBattleSta.CoolTime;
            }
        }
        else
        { 
            // With no entries and no resets left, cmdSta keeps its default of BattleOn.
            if (RankBattleManager.instance.todayBattleCnt > 0)
            {
                cmdSta = RankBattleSta.BattleOn;
            }
            else if (RankBattleManager.instance.todayResetBattleCnt > 0)
            {
                cmdSta = RankBattleSta.BuyBattleCnt;
            }
                
            m_EnterCoolTime.text = TextData.UI_Orange(TextData.RankBattleUIText[4]);
        }

        // Sprite, position and price change only on a state change, so Update's repeated calls
        // leave the button alone while the state holds.
        if (m_sta != cmdSta)
        { 
            m_sta = cmdSta;

            // BattleOn puts the sprite at gUIZFrontPos. Both priced states move it to
            // cmdPriceOnPos above the price.
            m_cmdSprite.transform.localPosition = m_sta == RankBattleSta.BattleOn ? DefineClass.gUIZFrontPos : cmdPriceOnPos;
            
            int cmdSpriteIdx = 0;
            int cmdPrice = 0;
            switch (m_sta)
            { 
                case RankBattleSta.BattleOn:
                    cmdSpriteIdx = 141; //도전하기
                    break;

                case RankBattleSta.BuyBattleCnt:
                    cmdSpriteIdx = 181; //도전갯수사기
                    cmdPrice = get_ResetCntGoBell();
                    break;

                case RankBattleSta.CoolTime:
                    cmdSpriteIdx = 182; //시간없이 도전하기
                    cmdPrice = DefineClass.RankCoolTimeGoBell;
                    break;
                default:
                    break;
            }

            m_cmdSprite.SetSprite(TextData.getSpriteName(TextData.ButtonText, cmdSpriteIdx));
            
            // The price object is hidden when the price is 0, which is always the case for
            // BattleOn.
            m_priceObj.SetActive(cmdPrice > 0);

            if (cmdPrice > 0)
            { 
                m_priceText.text = cmdPrice.ToString();
            }
        }
    }
    
    void Update()
    {
        if (m_bCoolTimeOn == true)
        {
            // Counts down with frame time. Once it reaches zero, setCoolTime runs and the timer
            // restarts at 0.5 s, so the button and text refresh about twice a second.
            m_nCoolTime -= Time.deltaTime;
            if (m_nCoolTime <= 0)
            {
                setCoolTime();
                m_nCoolTime = 0.5f;
            }
        }

        // Once the reset time passes, it moves ahead by 24 hours. This happens at most once per
        // frame, so a time more than a day old catches up over several frames.
        if (RankBattleManager.instance.rankResetTime < TimeManager.instance.Now)
        {
            RankBattleManager.instance.rankResetTime = RankBattleManager.instance.rankResetTime.AddHours(24);
        }

        m_TimeSpan = RankBattleManager.instance.rankResetTime - TimeManager.instance.Now;
        m_LeftTimeText.text =  TextData.FormatText(TextData.StatInfoText[19], m_TimeSpan.Hours, m_TimeSpan.Minutes, m_TimeSpan.Seconds);

		// The flag is consumed here so the story tutorial starts only once per win.
		if(TutoManager.instance.firstRankWin == true)
        {
            TutoManager.instance.firstRankWin = false;
            TutoManager.instance.TutoStoryStartCheck("R_1_0");
        }
    }
    
    void makeRivalList()
    {

        GameObject ListObj = null;


        Vector3 pos = m_rivalListStartPos;

        // Five rows are made once and stacked 125 apart. update_RivalList later hides unused rows
        // and repositions the rest.
        for (int i = 0; i < 5; i++)
        {
            ListObj = Instantiate(Resources.Load("UI_RH/ListItem/RankBattleRivalListItem")) as GameObject;
            ListObj.transform.parent = m_rivalListTrans;
            ListObj.transform.localPosition = pos;

            pos.y -= m_rivalListHei;

            m_aRivalList.Add(ListObj.GetComponent<RankBattle_RivalListItem>());
        }
    }
    
    bool bRefreshSound = false;
    void update_RivalList()
    {
        // The sound plays only when the refresh came from set_RivalList, and the flag is cleared
        // either way.
        if(bRefreshSound)
            SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
        bRefreshSound = false;
        
        int cntData = RankBattleManager.instance.rankUserList.Count;
        
        int cntObj = 0;
        // Rows are paired with the first five cached users by index. With 3 users, rows 3 and 4
        // are hidden. setRankUserData skips a row whose user object is unchanged.
        for (int i = 0; i < 5; i++)
        {
            m_aRivalList[i].gameObject.SetActive(i < cntData);
            
            if (i < cntData)
            {
                m_aRivalList[i].setRankUserData(RankBattleManager.instance.rankUserList[i]);
                cntObj++;
            }
        }

        // Sorting reorders the pooled rows themselves, so the next call pairs rows with users in
        // this new order.
        m_aRivalList.Sort(new RankUserDataCompare());

        Vector3 pos = m_rivalListStartPos;
        int cntMove = 0;

        for (int i = 0; i < m_aRivalList.Count; i++)
        {
            if (m_aRivalList[i].gameObject.activeSelf == true)
            {
                // Active rows are packed from the top. For example, the third active row lands at
                // 145 - 125*2 = -105.
                pos = m_rivalListStartPos;
                
                pos.y -= m_rivalListHei * cntMove;
                cntMove++;
                m_aRivalList[i].transform.localPosition = pos;
            }
        }


        // The content fits the visible rows plus 10. For example, 3 rows give 385. The scroll is
        // then reset to the top.
        m_scroll.ContentLength = cntObj * m_rivalListHei + 10;
        m_scroll.Value = 0.0f;
    }

    void click_Tab(tk2dUIItem _Btn)
    {
        if (_Btn == m_Btn_Rule)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RankBattle_Rule);
        }
        else if (_Btn == m_Btn_RankReward)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RankBattle_RankReward);
        }
        else if (_Btn == m_Btn_BattleHistory)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RankBattle_BattleHistory);
        }
        else if (_Btn == m_Btn_Top100)
        {
            // Top100 and the shop dismiss this screen before opening theirs, while the other tabs
            // open on top of it.
            UIManager.instance.Dismiss_UI();
            UIManager.instance.addUIMenu(UI_InfoType.Ranking_Main);
        }
        else if (_Btn == m_Btn_RankShop) {
			GameData.SelectedShopType = ShopType.RankShop;
		
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.LobbyShopUI);
        }
    }
    

    private void TouchCmdBtn()
    {
        // The shop table's openVIPLv gates both paid actions below.
        ShopTableData shopTable = TableDataManager.instance.get_ShopTableData(ShopType.RsRkCnt);
        
        switch(m_sta)
        {
            case RankBattleSta.BattleOn:
                //새로운 리스트
                set_RivalList();
                break;

            case RankBattleSta.CoolTime:
                if (UserMain.instance.VIPLv < shopTable.openVIPLv)
                { 
                    PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], shopTable.openVIPLv)));
                }
                else
                { 
                    //딜레이 없이 도전
                    PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, string.Format(TextData.PopUpText[89], TextData.GlovalText[22], DefineClass.RankCoolTimeGoBell), resetPopResult));
                }
                break;

            case RankBattleSta.BuyBattleCnt:
                // The VIP level is checked first, then whether any resets remain. Each failure
                // shows a guide popup instead of the purchase confirmation.
                if (UserMain.instance.VIPLv < shopTable.openVIPLv)
                {
                    PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], shopTable.openVIPLv)));
                }
                else if (RankBattleManager.instance.todayResetBattleCnt <= 0)
                { 
                    PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[8], string.Format(TextData.StatInfoText[0], TextData.GlovalText[22], TextData.GlovalText[24]), TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetRankBattle)));
                }
                else
                { 
                    //횟수 증가, 고벨소비
                    PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, string.Format(TextData.PopUpText[90], TextData.GlovalText[22], get_ResetCntGoBell(), RankBattleManager.instance.todayResetBattleCnt), resetPopResult));
                }
                break;
        }
    }

    /// <summary>
    /// Shared by both confirmation popups. It branches on m_sta at answer time, and it sends the
    /// server request only when checkPlayerPoint accepts the GoBell cost.
    /// </summary>
    void resetPopResult(PopResult _res, object param)
    { 
        if (_res == PopResult.Yes)
        {
            if (m_sta == RankBattleSta.CoolTime)
            {
                if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, DefineClass.RankCoolTimeGoBell) == true)
                {
                    NetManager.instance.SendRankCoolReset(reciveCoolResetDel);
                }
            }
            else
            {
                if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, get_ResetCntGoBell()) == true)
                {
                    NetManager.instance.SendRankEnterReset(reciveCntResetDel);
                }
            }
        }
    }
    
    void reciveCntResetDel(Dictionary<string, object> _pData)
    {
        SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
        // The manager is updated from the reply before setCoolTime, so the new entry count picks
        // the button state and the entry text.
        RankBattleManager.instance.setResetCntData(_pData);
        
        setCoolTime();
        m_EnterNum.text = TextData.FormatText(TextData.StatInfoText[8], TextData.UnitUIText[33], string.Format(TextData.StatInfoText[11], RankBattleManager.instance.todayBattleCnt, DefineClass.Max_DayUserBattleCnt));
    }

    void reciveCoolResetDel(Dictionary<string, object> _pData)
    {
        SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
        RankBattleManager.instance.setResetCoolData(_pData);
        setCoolTime();
    }
    
    void set_RivalList()
    {
        // Marks the next update_RivalList call to play the refresh sound.
        bRefreshSound = true;
        
        // Removes the users now on the rows from the cache. For example, 7 cached minus 5 shown
        // leaves 2, which are shown without a request, while 1 left triggers a server fetch.
        for (int i = 0; i < m_aRivalList.Count; i++)
        {
            RankBattleManager.instance.removeRankUserData(m_aRivalList[i].userData);
        }

        int cntList = RankBattleManager.instance.rankUserList.Count;

        if (cntList < 2)
        {
            NetManager.instance.Send_getRankMatchUsers(recive_RankUserList);
        }
        else
        {
            update_RivalList();
        }
    }

    void recive_RankUserList(Dictionary<string, object> _pData)
    {
        // The reply's PtnRkInfos list is handed to the manager before the rows are refreshed from
        // its updated rankUserList.
        RankBattleManager.instance.updateRankUserBattleList(JsonDecode.toList(JsonKey.PtnRkInfos, _pData));
        update_RivalList();
    }
}
