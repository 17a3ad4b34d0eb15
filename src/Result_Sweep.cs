/*
 * Runs a ticket sweep for the selected stage and plays back its results as an animated list. The
 * first BringIn sends the ticket request. recive_UseTicket applies the server's balances, compares
 * them with the values held before to get each gain, and builds one SweepData per battle.
 * set_SweepData then creates every row hidden. set_AniState and Update form a state machine: it
 * reveals each battle row with a scroll, pops its item icons and random cards in turn, then shows
 * the clear row and the total row, and finally the OK button. While the reveal runs, holding the
 * mouse speeds up time through TimeManager. Closing restores normal time and releases the icons.
 */
using UnityEngine;
using System.Collections.Generic;
public class Result_Sweep : UIBase
{
    /// <summary>
    /// Seconds for each scroll-down step; ITEMANI_TIME is the wait between icon reveals and
    /// ITEMPUNCH_TIME the length of each icon's punch-scale.
    /// </summary>
    private const float SCROLLANI_TIME = 0.35f;
    private const float ITEMANI_TIME = 0.35f;
    private const float ITEMPUNCH_TIME= 0.35f;

    /// <summary>
    /// Current step of the reveal sequence; it is changed only through set_AniState, which also
    /// resets runTime on every call.
    /// </summary>
    private AniState m_AniState = AniState.None;
    private AniState aniState{get{return m_AniState;}}

    public tk2dUIScrollableArea m_SweepItemScrollableAreaList;
    public Transform m_SweepItemContentTr;

    public tk2dUIItem m_OkBtn;

    /// <summary>
    /// One row per battle result, in the server's order; sweepAniCount indexes into it during the
    /// reveal.
    /// </summary>
    private List<SweepListItem> m_SweepItemList = new List<SweepListItem>();

    /// <summary>
    /// Ticket count copied from GameData on the first BringIn; it multiplies the stage point cost
    /// and divides the exp gain across battles.
    /// </summary>
    private int m_nUseTicketNum = 0;
    private int useTicketNum
    {
        get { return m_nUseTicketNum; }
        set { m_nUseTicketNum = value; }
    }

	private StageData m_StageData = null;

    /// <summary>
    /// Gains collected only for EtcIt entries, measured against get_EtcItemCount rather than
    /// get_ItemCount.
    /// </summary>
    private List<GetItemData> m_BonusItemList = new List<GetItemData>();
    private List<Item_IconObj> m_BonusItemIconList = new List<Item_IconObj>();

    private List<SweepData> m_SweepData = new List<SweepData>();

    private SweepClearListItem m_BonusListItem = null;
    private SweepTotalListItem m_TotalListItem = null;


    private float m_fAniEndTime = 0;
    private float aniEndTime { get { return m_fAniEndTime; } set { m_fAniEndTime = value; } }
    private float m_fRunTime = 0;
    private float runTime { get { return m_fRunTime; } set { m_fRunTime = value; } }

    /// <summary>
    /// Content length revealed so far; it grows by each row's height as that row appears.
    /// </summary>
    private float m_fListCurrentHei = 0;
    private float listCurrentHei { get { return m_fListCurrentHei; } set { m_fListCurrentHei = value; } }
    /// <summary>
    /// Full height of all rows, stored once the rows are built.
    /// </summary>
    private float m_fListTotalHei = 0;
    private float listTotalHei { get { return m_fListTotalHei; } set { m_fListTotalHei = value; } }
    /// <summary>
    /// Scroll Value captured when a scroll step starts; Update lerps from it toward 1.
    /// </summary>
    private float m_fAniScrollValue = 0;
    private float aniScrollValue { get { return m_fAniScrollValue; } set { m_fAniScrollValue = value; } }

    /// <summary>
    /// Index of the battle row being revealed; set_NextSweep advances it.
    /// </summary>
    private int m_nSweepAniCount = 0;
    private int sweepAniCount { get { return m_nSweepAniCount; } set { m_nSweepAniCount = value; } }
    /// <summary>
    /// Index of the next icon or card to reveal within the current row's list; reset whenever a
    /// reveal step starts.
    /// </summary>
    private int m_nItemAniCount = 0;
    private int itemAniCount { get { return m_nItemAniCount; } set { m_nItemAniCount = value; } }

    public override void BringIn()
    {
        base.BringIn();

        // Runs once per instance. It wires the OK button, hides it until the reveal ends, and
        // sends the ticket request whose reply drives everything else.
        if (!m_bInit)
        {
            m_OkBtn.OnClick += OkBtnUI;
            m_OkBtn.gameObject.SetActive(false);

            m_bInit = true;

			m_StageData = GameData.SelectStage;
			useTicketNum = GameData.UseTicketNum;

			// recive_UseTicket handles the reply; recive_ResultDel, the other callback, just
			// closes the popup.
			NetManager.instance.Send_UseTicket(m_StageData.stageIndex, (int)(m_StageData.dungeonType), useTicketNum, recive_UseTicket, recive_ResultDel);

            TutoManager.instance.BtnAdd(39, m_OkBtn.gameObject);
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();

        // Holding the mouse during the reveal can leave time at UIFast, so closing forces it back
        // to Normal before the underlying UI is refreshed.
        TimeManager.instance.set_TimeState(TimeState.Normal);

        Relase();

        UIManager.instance.NowUiBase().refreshValue();

        UserMain.instance.check_ActiveActionAllUnit();

        TutoManager.instance.LevelLvUpTutoPlayCheck();
    }

	
    private void OkBtnUI()
    {
        UIManager.instance.release_UI();
    }


	/// <summary>
	/// Second callback given to Send_UseTicket; it closes the popup the same way the OK button
	/// does, with no results built.
	/// </summary>
	private void recive_ResultDel(Dictionary<string, object> _pData)
	{
		OkBtnUI ();
	}

	/// <summary>
	/// Applies the server's user values, gets each gain as new minus old, builds one SweepData per
	/// battle and starts the reveal. Each old value must be read before its updateSeverPoint call,
	/// or its delta comes out as zero.
	/// </summary>
	private void recive_UseTicket( Dictionary<string, object> _pData )
	{
		int gainExp = 0;
		long gainGoldNum = 0;
		List<GetItemData> bonusItemList = new List<GetItemData>(); // 보상으로 얻은 골드, 티켓는 나중에 계산해서 보여준다
		
		SoundManager.instance.playFxSound(SoundIndex.Gacha_result);

		Dictionary<string, object> pUI = (Dictionary<string, object>)_pData [JsonKey.UserInfo];

		// Stores the WtBell balance minus the stage cost for all tickets. For example, needPoint 6
		// with 3 tickets subtracts 18. It is taken before the server value replaces the balance.
		GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint (MoneyType.WtBell);
		StageTableData pStageTableData = TableDataManager.instance.get_StageTableData (GameData.SelectStage.stageIndex);
		int teamBellNum = pStageTableData.needPoint * useTicketNum;
		GameData.PreTeamWtBell -= teamBellNum;


		int nClrTk = 0;
		int nWtBell = 0;

		// Ticket balance expected after spending: 10 held and 3 used gives 7. If the server's
		// balance is 8, one ticket counts as won below.
		long oClrTk = UserMain.instance.playerPoint (MoneyType.ClrTk) - (long)GameData.UseTicketNum;
		JsonDecode.Decode (ref nClrTk, JsonKey.ClrTk, pUI);
		JsonDecode.Decode (ref nWtBell, JsonKey.WtBell, pUI);
			
		UserMain.instance.updateSeverPoint (MoneyType.ClrTk, nClrTk);
		UserMain.instance.updateSeverPoint (MoneyType.WtBell, nWtBell);
		
		
		int opLvExp = UserMain.instance.playerExp;
		int userExp = 0;
		int userLv = 0;
		
		JsonDecode.Decode (ref userExp, JsonKey.UserExp, pUI);
		JsonDecode.Decode (ref userLv, JsonKey.UserLv, pUI);
		
		UserMain.instance.updatePlayerLvExp(userLv,userExp);
		
		
		long opGoBell = UserMain.instance.playerPoint(MoneyType.GoBell);
		
		// GoBell and Gold are overwritten only when the reply contains them; otherwise their
		// deltas come out as zero.
		if( pUI.ContainsKey(JsonKey.GoBell) == true )
			UserMain.instance.updateSeverPoint(MoneyType.GoBell, JsonDecode.toInt(JsonKey.GoBell, pUI));
		
		long opGold = UserMain.instance.playerPoint(MoneyType.Gold);
		
		if( pUI.ContainsKey(JsonKey.Gold) == true )
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, pUI));
		
		
		// Splits the exp gain evenly across battles with integer division, so 310 over 3 tickets
		// gives 103 per battle. useTicketNum must be nonzero here.
		int nAddExp = (userExp-opLvExp)/useTicketNum;
		gainExp = userExp-opLvExp;
		// The gold gain does not go into bonusItemList; the total row gets it as a figure of its
		// own.
		gainGoldNum = UserMain.instance.playerPoint(MoneyType.Gold) - opGold;
		long addGoBell = UserMain.instance.playerPoint(MoneyType.GoBell) - opGoBell;
		
		if( addGoBell > 0 )
			bonusItemList.Add( new GetItemData(MoneyType.GoBell, 0, addGoBell));
		
		long additionTicket = UserMain.instance.playerPoint(MoneyType.ClrTk) - oClrTk;
		
		if( additionTicket > 0 )
			bonusItemList.Add( new GetItemData(MoneyType.ClrTk, 0, additionTicket) );
		
		// Each entry is a two-element list of item ID and the new absolute count; the listed gain
		// is that count minus the count held before the update.
		List<object> uItemList = JsonDecode.toList(JsonKey.UpMtrLst, pUI);
		for (int i = 0; i < uItemList.Count; i++) {
			List<object> itemList = (List<object>)uItemList[i];
			int uItemID = System.Convert.ToInt32(itemList[0]);
			int nUitemNum = System.Convert.ToInt32(itemList[1]);
			
			long opCount = UserMain.instance.get_ItemCount(MoneyType.UpMtr, uItemID);
			
			UserMain.instance.updateSeverPoint(MoneyType.UpMtr,uItemID,nUitemNum);
			
			bonusItemList.Add( new GetItemData(MoneyType.UpMtr, uItemID, nUitemNum-opCount) );
		}
		
		
		uItemList = JsonDecode.toList(JsonKey.PmtMtrLst, pUI);
		for (int i = 0; i < uItemList.Count; i++) {
			List<object> itemList = (List<object>)uItemList[i];
			int uItemID = System.Convert.ToInt32(itemList[0]);
			int nUitemNum = System.Convert.ToInt32(itemList[1]);
			
			long opCount = UserMain.instance.get_ItemCount(MoneyType.PmtMtr, uItemID);
			
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr,uItemID,nUitemNum);
			
			bonusItemList.Add( new GetItemData(MoneyType.PmtMtr, uItemID, nUitemNum-opCount) );
		}
		
		
		uItemList = JsonDecode.toList(JsonKey.SoStn, pUI);
		for (int i = 0; i < uItemList.Count; i++) {
			List<object> itemList = (List<object>)uItemList[i];
			int uItemID = System.Convert.ToInt32(itemList[0]);
			int nUitemNum = System.Convert.ToInt32(itemList[1]);
			
			long opCount = UserMain.instance.get_ItemCount(MoneyType.SoStn, uItemID);
			
			UserMain.instance.updateSeverPoint(MoneyType.SoStn,uItemID,nUitemNum);
			
			bonusItemList.Add( new GetItemData(MoneyType.SoStn, uItemID, nUitemNum-opCount) );
		}
		
		
		uItemList = JsonDecode.toList(JsonKey.EtcItLst, pUI);
		for (int i = 0; i < uItemList.Count; i++) {
			List<object> itemList = (List<object>)uItemList[i];
			int uItemID = System.Convert.ToInt32(itemList[0]);
			int nUitemNum = System.Convert.ToInt32(itemList[1]);
			
			long opCount = UserMain.instance.get_ItemCount(MoneyType.EtcIt, uItemID);
			// EtcIt gains are computed twice: against get_ItemCount for the total row, and against
			// get_EtcItemCount for m_BonusItemList.
			long addItemNum = nUitemNum - UserMain.instance.get_EtcItemCount(uItemID);
			
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt,uItemID,nUitemNum);
			
			m_BonusItemList.Add( new GetItemData(MoneyType.EtcIt, uItemID, addItemNum) );
			bonusItemList.Add( new GetItemData(MoneyType.EtcIt, uItemID, nUitemNum-opCount) );
		}


		// ClkList holds one dictionary per battle; each becomes a SweepData tagged with its index
		// and the per-battle exp share.
		List<object> resultSweepData = (List<object>)_pData [JsonKey.ClkList];

		for( int i = 0; i < resultSweepData.Count; ++i )
		{
			m_SweepData.Add( new SweepData(i, nAddExp, (Dictionary<string, object>)resultSweepData[i] ) );
		}

		// Rows are built only after every balance is updated, so the total row receives the final
		// deltas.
		set_SweepData( gainExp, gainGoldNum, bonusItemList );
        set_BonusData();

		// Adds the ticket count to this stage's elite entry count.
		UserMain.instance.add_EliteStageEnterCount( GameData.SelectStage.stageIndex, GameData.UseTicketNum );


		// 스토리 돌파 이벤트
        UserMain.instance.update_SpDoyeonData((Dictionary<string, object>)pUI);
	}


    /// <summary>
    /// Builds every row hidden and stacks them top-down: the battle rows, then the clear row, then
    /// the total row. Positions start at y 253 and drop by each row's height. For example, battle
    /// rows of 300 and 520 put the second row at -47 and the clear row at -567.
    /// </summary>
    private void set_SweepData( int _totalExp, long _totalGold, List<GetItemData> _totalGetItemList )
    {
        Object listItemPrefab = Resources.Load("UI_RH/ResultUI/SweepListItem");
        float currentHei = 0;
        float scrollTopEmptyEtc = 253;
        for( int i = 0; i < m_SweepData.Count; ++i )
        {
            GameObject listItem = GameObject.Instantiate(listItemPrefab) as GameObject;
            listItem.transform.parent = m_SweepItemContentTr;

            SweepListItem script = listItem.GetComponent<SweepListItem>();
            script.set_SweepData( m_SweepData[i], null, null );
            m_SweepItemList.Add(script);

            listItem.transform.localPosition = new Vector3( 0, -currentHei + scrollTopEmptyEtc, 0 );

            currentHei += script.listItemHei;
            // Rows, their item icons and their random cards all start hidden, because the state
            // machine reveals them one by one.
            listItem.SetActive(false);

            for(int g = 0; g < script.getItemIconObjList.Count; ++g )
            {
                script.getItemIconObjList[g].gameObject.SetActive(false);
            }

            for(int r = 0; r < script.randomChoiceItemList.Count; ++r )
            {
                script.randomChoiceItemList[r].gameObject.SetActive(false);
            }
        }


        GameObject bonusListItem = GameObject.Instantiate( Resources.Load("UI_RH/ResultUI/SweepClearListItem") ) as GameObject;
        bonusListItem.transform.parent = m_SweepItemContentTr;
        SweepClearListItem bonusScript = bonusListItem.GetComponent<SweepClearListItem>();
        bonusListItem.transform.localPosition = new Vector3( 0, -currentHei + scrollTopEmptyEtc, 0 );
        currentHei += bonusScript.listItemHei;
        m_BonusListItem = bonusScript;
        m_BonusListItem.gameObject.SetActive(false);

        GameObject totalListItem = GameObject.Instantiate( Resources.Load("UI_RH/ResultUI/SweepTotalListItem") ) as GameObject;
        totalListItem.transform.parent = m_SweepItemContentTr;
        SweepTotalListItem totalScript = totalListItem.GetComponent<SweepTotalListItem>();
        totalListItem.transform.localPosition = new Vector3( 0, -currentHei + scrollTopEmptyEtc, 0 );
        currentHei += totalScript.listItemHei;
        totalScript.set_TotalData(_totalExp, _totalGold, _totalGetItemList);
        m_TotalListItem = totalScript;
        m_TotalListItem.gameObject.SetActive(false);

        m_SweepItemScrollableAreaList.ContentLength = currentHei;

        // Content length restarts at zero and grows as each row is revealed, so the scroll area
        // covers only the rows already shown.
        listTotalHei = currentHei;
        listCurrentHei = 0;
        m_SweepItemScrollableAreaList.ContentLength = 0;

        set_AniState(AniState.Init);
    }


    /// <summary>
    /// Releases the icons owned by the battle rows, by m_BonusItemIconList and by the total row;
    /// the clear row has nothing to release.
    /// </summary>
    private void Relase()
    {
        for( int i = 0; i < m_SweepItemList.Count; ++i )
        {
            m_SweepItemList[i].Release();
        }

        for(int i = 0; i < m_BonusItemIconList.Count; ++i )
        {
            m_BonusItemIconList[i].Release();
        }

        if( m_TotalListItem != null )
            m_TotalListItem.Release();
    }


    private void set_BonusData()
    {

    }


    /// <summary>
    /// Enters a state and does its setup. States with nothing to wait for call set_AniState again
    /// at once, so one call can pass through several states, while Update runs the timed part.
    /// Order: Init, then for each row MoveScroll, ItemAni and RandomAni, then EtcScroll or EtcAni,
    /// then TotalScroll and End.
    /// </summary>
    private void set_AniState(AniState _state)
    {
        m_AniState = _state;

        m_fRunTime =0;

        if( aniState == AniState.Init )
        {
            sweepAniCount = 0;
            itemAniCount = 0;

            aniEndTime = 0;

            set_AniState(AniState.MoveScroll);
        }
        else if( aniState == AniState.MoveScroll )
        {
            // Indexes the row at sweepAniCount, so at least one battle row must exist by the time
            // Init runs.
            m_SweepItemList[ sweepAniCount ].gameObject.SetActive(true);

            listCurrentHei += m_SweepItemList[ sweepAniCount ].listItemHei;

            m_SweepItemScrollableAreaList.ContentLength = listCurrentHei;

            aniScrollValue = m_SweepItemScrollableAreaList.Value;

            // Scrolls only when the revealed content is taller than the visible area; otherwise
            // the icon reveal starts at once.
            if( m_SweepItemScrollableAreaList.VisibleAreaLength < listCurrentHei )
            {
                aniEndTime = SCROLLANI_TIME;
            }
            else
            {
                set_AniState(AniState.ItemAni);
            }
        }
        else if( aniState == AniState.ItemAni )
        {
            // A row with no item icons skips straight to its random cards, and a row with neither
            // moves on to the next row.
            if( m_SweepItemList[ sweepAniCount ].getItemIconObjList.Count <= 0 )
            {
                set_AniState(AniState.RandomAni);
            }
            else
            {
                itemAniCount = 0;
                runTime = 0;
                aniEndTime = ITEMANI_TIME;
            }            
        }
        else if( aniState == AniState.RandomAni )
        {
            if( m_SweepItemList[sweepAniCount].randomChoiceItemList.Count > 0 )
            {
                itemAniCount = 0;
                runTime = 0;
                aniEndTime = ITEMANI_TIME;
            }
            else
            {
                set_NextSweep();
            }
        }
        else if( aniState == AniState.EtcScroll )
        {
            // The same reveal-and-scroll step as MoveScroll, applied to the clear row.
            m_BonusListItem.gameObject.SetActive(true);
            
            listCurrentHei += m_BonusListItem.listItemHei;
            
            m_SweepItemScrollableAreaList.ContentLength = listCurrentHei;
            
            aniScrollValue = m_SweepItemScrollableAreaList.Value;
            
            if( m_SweepItemScrollableAreaList.VisibleAreaLength < listCurrentHei )
            {
                aniEndTime = SCROLLANI_TIME;
            }
            else
            {
                set_AniState(AniState.EtcAni);
            }
        }
        else if( aniState == AniState.EtcAni )
        {
            itemAniCount = 0;
            runTime = 0;
            aniEndTime = ITEMANI_TIME;
        }
        else if( aniState == AniState.TotalScroll )
        {
            m_TotalListItem.gameObject.SetActive(true);
            
            listCurrentHei += m_TotalListItem.listItemHei;
            
            m_SweepItemScrollableAreaList.ContentLength = listCurrentHei;
            
            aniScrollValue = m_SweepItemScrollableAreaList.Value;
            
            if( m_SweepItemScrollableAreaList.VisibleAreaLength < listCurrentHei )
            {
                aniEndTime = SCROLLANI_TIME;
            }
        }
        else if( aniState == AniState.TotalAni )
        {

        }
        else if( aniState == AniState.End )
        {
            // Marks the UI animation finished, shows the OK button with a punch and restores
            // normal time, whatever state the mouse left it in.
            m_UIAniState = UIAniState.End;

            m_OkBtn.gameObject.SetActive(true);

            PunchScale.Do(m_OkBtn.gameObject, Vector3.one, 0.5f, 0);

            TimeManager.instance.set_TimeState(TimeState.Normal);
        }
    }


    /// <summary>
    /// Moves to the next battle row, or to the clear row after the last one; with 3 rows, a count
    /// of 3 leads to EtcScroll.
    /// </summary>
    private void set_NextSweep()
    {
        sweepAniCount++;

        if( sweepAniCount >= m_SweepItemList.Count )
        {
            set_AniState(AniState.EtcScroll);
        }
        else
        {
            set_AniState(AniState.MoveScroll);
        }
    }

    /// <summary>
    /// Runs the timed states: it adds to runTime, scrolls or reveals the next icon, and calls
    /// set_AniState when a step finishes. Until End, pressing the mouse switches TimeManager to
    /// UIFast and releasing it returns to Normal.
    /// </summary>
    private void Update()
    {
        if( aniState != AniState.End )
        {
            if( Input.GetMouseButtonDown(0) )
            {
                TimeManager.instance.set_TimeState(TimeState.UIFast);
            }
            else if( Input.GetMouseButtonUp(0) )
            {
                TimeManager.instance.set_TimeState(TimeState.Normal);
            }
        }

        if( aniState == AniState.MoveScroll )
        {
            runTime += Time.deltaTime;

            // Mathf.Lerp clamps its factor, so Value holds at 1 once runTime passes aniEndTime.
            m_SweepItemScrollableAreaList.Value = Mathf.Lerp(aniScrollValue, 1, runTime/aniEndTime);

            if( runTime >= aniEndTime )
            {
                set_AniState(AniState.ItemAni);
            }
        }
        else if( aniState == AniState.ItemAni )
        {
            runTime += Time.deltaTime;
            
            // One icon appears every ITEMANI_TIME seconds. runTime resets for the next icon, and
            // after the last one the random cards follow.
            if( runTime >= aniEndTime )
            {
                GameObject itemObj = m_SweepItemList[sweepAniCount].getItemIconObjList[itemAniCount].gameObject;

                itemObj.SetActive(true);
                
                set_ItemPunchAni ( itemObj, ITEMPUNCH_TIME, Vector3.one );
                
                itemAniCount++;

                if( itemAniCount >= m_SweepItemList[sweepAniCount].getItemIconObjList.Count )
                {
                    set_AniState(AniState.RandomAni);
                }
                else
                {
                    runTime = 0;
                }
            }
        }
        else if( aniState == AniState.RandomAni )
        {
            runTime += Time.deltaTime;
            
            if( runTime >= aniEndTime )
            {
                GameObject multipleObj = m_SweepItemList[sweepAniCount].randomChoiceItemList[itemAniCount].gameObject;
                multipleObj.SetActive(true);
                
                set_ItemPunchAni ( multipleObj, ITEMPUNCH_TIME, Vector3.one );
                
                itemAniCount++;
                
                if( itemAniCount >= m_SweepItemList[sweepAniCount].randomChoiceItemList.Count )
                {
                    // After the last random card, moves on to the next battle row or to the clear
                    // row.
                    set_NextSweep();
                }
                else
                {
                    runTime = 0;
                }
            }
        }
        else if( aniState == AniState.EtcScroll )
        {
            runTime += Time.deltaTime;
            
            m_SweepItemScrollableAreaList.Value = Mathf.Lerp(aniScrollValue, 1, runTime/aniEndTime);
            
            if( runTime >= aniEndTime )
            {
                // After the clear row's scroll, goes directly to TotalScroll.
                set_AniState(AniState.TotalScroll);
            }
        }
        else if( aniState == AniState.EtcAni )
        {
            runTime += Time.deltaTime;
            
            // EtcAni lasts a single frame before TotalScroll.
            set_AniState(AniState.TotalScroll);
        }
        else if( aniState == AniState.TotalScroll )
        {
            runTime += Time.deltaTime;
            
            m_SweepItemScrollableAreaList.Value = Mathf.Lerp(aniScrollValue, 1, runTime/aniEndTime);
            
            if( runTime >= aniEndTime )
            {
                set_AniState(AniState.End);
            }
        }
    }
    
    /// <summary>
    /// Plays the result sound and punch-scales the object toward the given scale.
    /// </summary>
    private void set_ItemPunchAni( GameObject _obj, float _punchTime, Vector3 _scale )
    {
        SoundManager.instance.playFxSound( SoundIndex.Star_result );

        PunchScale.Do(_obj, _scale, _punchTime, 0);
    }
    

    /// <summary>
    /// Steps of the reveal sequence, numbered in the order set_AniState and Update move through
    /// them.
    /// </summary>
    private enum AniState
    {
        None        = 0,
        Init        = 1,

        MoveScroll  = 2,
        ItemAni     = 3,
        RandomAni   = 4,

        EtcScroll   = 5,
        EtcAni      = 6,

        TotalScroll = 7,
        TotalAni    = 8,
        End         = 9,
    }
}
