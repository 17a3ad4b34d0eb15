/*
 * Entry screen for one stage. It lists the boss, up to six other monsters and the possible drops,
 * and it offers start and sweep buttons. On the first BringIn it loads the selected stage's table
 * data, builds the icons and hooks up the buttons. On every BringIn and refreshValue,
 * set_LimitEnterText recomputes the remaining entry count before set_BotBtn uses it to size and
 * enable the sweep buttons, so that order must be kept. The start button goes through TouchCmdBtn,
 * which either opens the elite reset flow or continues to StageStartUI and StageStart. The sweep
 * buttons check clear state, VIP rights, entries, points and tickets, then call Call_SweepUI.
 * While auto retry is on, Update presses the start path every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_NormalStgEnterInfo : UIBase
{
	/// <summary>
	/// Horizontal distance between the two monster icon columns in get_MonIconPos.
	/// </summary>
	const int monIconWidGap = 84;
    /// <summary>
    /// Used only to center the monster rows vertically; the step between rows is a fixed 90.
    /// </summary>
    const int monIconHeiGap = 90;

    //getter, setter-----------------------------------------       
    public int stageIndex
    {
        get { return m_nStageIndex; }
        set { m_nStageIndex = value; }
    }

    int m_nStageIndex;

    public TextMesh m_LimitEnterText;
    public TextReSize m_LimitEnterTitleText;
    /// <summary>
    /// Written only by set_LimitEnterText, and only for elite, daily, equip and tower stages; other
    /// stage types leave it unchanged. It is read by set_BotBtn, TouchCmdBtn and the sweep
    /// handlers.
    /// </summary>
    int m_nLeftCount;

    StageTableData m_StageData;

	public TextReSize m_StageTitle;
    public tk2dSprite[] m_aStar;

    public TextMesh m_EnemyInfoText; // 적 정보 텍스트
	public TextMesh m_GetItemInfoText; // 획득 정보 텍스트
    public Transform m_BossIconTr; // 보스 아이콘 위치
    public List<Item_IconObj> m_aEnemyList; // 적 리스트
    public Transform m_EnemyTr; // 적 리스트
    public List<Item_IconObj> m_aGetItemList; // 획득 리스트
    public Transform m_GetItemTr; // 획득 리스트
    public tk2dUIScrollableArea m_GetItemScroll;

    public TextMesh m_NeedWtBell;

    public GameObject m_SweepObj;
    #region----------------------------------------
    public tk2dUIItem m_StageStart;
    public tk2dUIItem m_Sweep;
    public tk2dUIItem m_Sweep10;
    public tk2dUIItem m_BackBtn;
    public TextReSize m_SweepText;
    public EasyFontTextMesh m_SweepBtnCount;
    public TextMesh m_Ticket;
    public tk2dSprite m_TicketImg;
	public tk2dSprite m_itTypeIcon;
	public tk2dSprite m_btnCmdText;
    
    FreeCompanyMonIcon m_BossIconObj;

    #endregion

    /// <summary>
    /// Number of runs the multi-sweep button will use. It is the smallest of the cap, tickets,
    /// remaining entries and affordable runs, and it can be 0.
    /// </summary>
    int m_EnterSweepCount;

	public override void BringIn ()
	{
		base.BringIn ();
        UIManager.instance.hide_TopUI(false);
        UIManager.instance.hide_BotBtn(true);

		// Setup runs once, so repeated BringIn calls don't add click handlers twice or rebuild the
		// icons.
		if ( !m_bInit )
		{
			m_bInit = true;
			set_StageData ();
		
			m_StageStart.OnClick 	+= TouchCmdBtn;
			m_Sweep.OnClick 		+= SweepUI;
            m_Sweep10.OnClick       += SweepUI10;
			m_BackBtn.OnClick 		+= backBtnUI;

			// Registers the start and sweep buttons with the tutorial under ids 2 and 38.
			TutoManager.instance.BtnAdd( 2, m_StageStart.gameObject );
			TutoManager.instance.BtnAdd( 38, m_Sweep.gameObject );
		}

        // Must come before set_BotBtn, which depends on m_nLeftCount.
        set_LimitEnterText();
		set_BotBtn ();
	}

    void set_LimitEnterText()
    {
        if (m_LimitEnterText != null)
        {
            if (m_StageData.dungeonType == DungeonType.Elite)
            {
                m_LimitEnterTitleText.text = TextData.UnitUIText[33];
                // Example: a maximum of 3 with one recorded entry for this stage leaves 2.
                m_nLeftCount = DefineClass.MAX_ELITENUM - UserMain.instance.get_EliteStageEnterCount(m_StageData.stageIndex);
                m_LimitEnterText.text = TextData.FormatText(TextData.StatInfoText[11], m_nLeftCount, DefineClass.MAX_ELITENUM);
            }
            else if (m_StageData.dungeonType == DungeonType.Daily 
                || m_StageData.dungeonType == DungeonType.Equip 
                || m_StageData.dungeonType == DungeonType.TimeTower)
            {
                m_LimitEnterTitleText.text = TextData.UnitUIText[33];
                // The count for these types is kept per world, so the world index is taken from
                // the stage index.
                StageData sData = new StageData(m_StageData.stageIndex);
                m_nLeftCount = UserMain.instance.get_DungeonEnterCount(sData.worldIndex);
                m_LimitEnterText.text = m_nLeftCount.ToString();
            }
            else
            {
                // Other dungeon types hide both texts and keep the previous m_nLeftCount.
                m_LimitEnterText.gameObject.SetActive(false);
                m_LimitEnterTitleText.gameObject.SetActive(false);
            }
        }
	}

	void set_BotBtn ()
	{
        bool onCheck = false;
		// onCheck true hides the whole sweep area; dungeon types not listed here always hide it.
		switch ( m_StageData.dungeonType )
		{
            case DungeonType.Normal :
            case DungeonType.Elite :
            case DungeonType.Daily :
            case DungeonType.Equip :
            case DungeonType.TimeTower :
                break ;
            default :
                onCheck = true;
                break;
		}

        // 별이 세개가 아니면 버튼  비활성화.
        if (UserMain.instance.get_StageStarNum(stageIndex) < 3)
        {
            onCheck = true;
        }

        int ticketCount = (int)UserMain.instance.playerPoint( MoneyType.ClrTk );

        m_TicketImg.SetSprite(TextData.getSpriteName(TextData.CommonIcon,"Tickets"));
        m_TicketImg.scale = DefineClass.g0_5Vector;

        if(m_SweepText != null)
		    m_SweepText.text = TextData.UserPointText[26];

		m_SweepObj.SetActive (!onCheck);

        int canSweepCnt = 10;

        long haveWtBell = UserMain.instance.playerPoint(MoneyType.WtBell);

        int availableCount = 0;
        // The guard avoids a division by zero; with no cost the affordable count stays 0.
        if (m_StageData.needPoint > 0)
        {
            availableCount = (int)(haveWtBell / m_StageData.needPoint);
        }

        bool enableTen = true;
		m_Ticket.text = ticketCount.ToString ();

		if ( m_StageData.dungeonType == DungeonType.Elite )
		{
			// Elite runs are capped at 3. Example: 5 tickets, 2 entries left, 500 WtBell at a cost
			// of 100 gives min(3,5)=3, then min(2,3)=2, then min(5,2)=2.
			canSweepCnt = 3;
			m_EnterSweepCount = (ticketCount < canSweepCnt ? ticketCount : canSweepCnt);
			m_EnterSweepCount = (m_nLeftCount < m_EnterSweepCount) ? m_nLeftCount : m_EnterSweepCount;

            m_EnterSweepCount = (availableCount < m_EnterSweepCount) ? availableCount : m_EnterSweepCount;
			
            m_Sweep10.gameObject.SetActive(enableTen);
            m_SweepBtnCount.Text = string.Format(TextData.StageUIText[32], m_EnterSweepCount);

            // With no entries left, both sweep buttons are hidden.
            if (m_nLeftCount <= 0)
            {
                m_Sweep10.gameObject.SetActive(false);
                m_Sweep.gameObject.SetActive(false);
            }
            else
            {
                m_Sweep10.gameObject.SetActive(enableTen);
                m_Sweep.gameObject.SetActive(true);
            }

            // The icon and the button text sprites switch on whether entries remain.
            m_itTypeIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon,(m_nLeftCount>0?27:11)));
            m_btnCmdText.SetSprite(TextData.getSpriteName(TextData.ButtonText,(m_nLeftCount>0?5:27)));

            // With no entries left, the price shown is the elite reset cost instead of the stage
            // cost.
            m_NeedWtBell.text = m_nLeftCount <= 0 ? get_EliteResetGobell(m_StageData.stageIndex).ToString() : m_StageData.needPoint.ToString();
		}
        else if (m_StageData.dungeonType == DungeonType.Equip
                || m_StageData.dungeonType == DungeonType.Daily
                || m_StageData.dungeonType == DungeonType.TimeTower)
        {
            // 1회 도전, 차감 형태--------------------------------------------------
            canSweepCnt = m_nLeftCount;
            // For these types the cap is the remaining count itself, and WtBell affordability is
            // not part of the count.
            m_EnterSweepCount = (ticketCount < canSweepCnt ? ticketCount : canSweepCnt);
            m_EnterSweepCount = (m_nLeftCount < m_EnterSweepCount) ? m_nLeftCount : m_EnterSweepCount;

            m_Sweep10.gameObject.SetActive(enableTen);
            m_SweepBtnCount.Text = string.Format(TextData.StageUIText[32], m_EnterSweepCount);

            if (m_nLeftCount <= 0)
            {
                m_Sweep10.gameObject.SetActive(false);
                m_Sweep.gameObject.SetActive(false);
            }
            else
            {
                m_Sweep10.gameObject.SetActive(enableTen);
                m_Sweep.gameObject.SetActive(true);
            }

            m_NeedWtBell.text = m_StageData.needPoint.ToString();


        }
        else
        {
            // Normal stages keep the cap of 10, limited by tickets and by how many runs WtBell can
            // pay for.
            m_Sweep10.gameObject.SetActive(enableTen);

            if (enableTen)
            {
                m_EnterSweepCount = (ticketCount < canSweepCnt ? ticketCount : canSweepCnt);
                m_EnterSweepCount = (availableCount < m_EnterSweepCount) ? availableCount : m_EnterSweepCount;
                m_SweepBtnCount.Text = string.Format(TextData.StageUIText[32], m_EnterSweepCount);
            }
        }
	}

    public override void refreshValue()
    {
        // Recomputes in the same order as BringIn so that the buttons follow the current counts.
        base.refreshValue();
        set_LimitEnterText();
        set_BotBtn();
    }

	void backBtnUI ()
	{
        // Releases this UI and shows the one beneath it.
        UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI ();
	}

    public override void backPopUp()
    {
        base.backPopUp();

        // Releases the boss icon and every enemy and drop icon built in set_StageData, going
        // backwards through each list.
        if (m_BossIconObj != null)
        {
            m_BossIconObj.Release();
        }

        for (int i = m_aEnemyList.Count - 1; i >= 0; --i)
        {
            m_aEnemyList[i].Release();
        }

        for (int i = m_aGetItemList.Count - 1; i >= 0; --i)
        {
            m_aGetItemList[i].Release();
        }
    }

    void set_UIText()
    {
        m_EnemyInfoText.text = TextData.StageUIText[46];
        m_GetItemInfoText.text = TextData.FreeCompanyText[10];
    }

	void set_StageData ()
	{
		// The stage comes from GameData.SelectStage, which must be set before the first BringIn.
		stageIndex = GameData.SelectStage.stageIndex;

		m_StageData = TableDataManager.instance.get_StageTableData (stageIndex);
        
		m_StageTitle.text = m_StageData.stageName; 

        int curStar = UserMain.instance.get_StageStarNum(stageIndex);
        // Turns on one star sprite per earned star, so the star count must not exceed the length
        // of m_aStar.
        for (int i = 0; i < curStar; ++i)
        {
            m_aStar[i].gameObject.SetActive(true);
        }

        set_UIText();
        set_EnemyList();

        set_GetItemList();

        m_NeedWtBell.text = m_StageData.needPoint.ToString();
	}

    void make_BossIcon()
    {
        // The boss icon is made from a Resources prefab, not from the shared item icon factory.
        GameObject reqObj = Instantiate(Resources.Load("UI_RH/ListItem/FreeCompanyMonIcon")) as GameObject;
        m_BossIconObj = reqObj.GetComponent<FreeCompanyMonIcon>();

        int iconSize = 4;
        UnitTableData temp = TableDataManager.instance.get_UnitTable(m_StageData.bossMonIndex);

        switch (temp.monGroupType)
        {
            case MonGroupType.WorldBoss:
                break;
            case MonGroupType.RaidBoss:
                break;
        }

        m_BossIconObj.set_UnitData(temp.assetID / 10, iconSize);
        m_BossIconObj.set_ActiveBossMark(true);

        // Parenting first and then resetting local scale and position puts the icon exactly on
        // m_BossIconTr.
        m_BossIconObj.transform.parent = m_BossIconTr;
        m_BossIconObj.transform.localScale = Vector3.one;
        m_BossIconObj.transform.localPosition = Vector3.zero;
    }

    void set_EnemyList()
    {
        // 보스 몬스터를 제외시켜주기 위한 카운트 변수. 보스 몬스터가 6번째 이후 순차를 밀기 위해선 카운트 변수가 필요.
        int bossMonCntOver6 = 0;
        make_BossIcon();

        // Passed to the layout as the total: 6 when there are more than six entries, otherwise the
        // array length minus one. Example: 4 entries give 3.
        int tempRowCnt = m_StageData.aMonIndex.Length > 6 ? 6 : m_StageData.aMonIndex.Length-1;

        for (int i = 0; i < m_StageData.aMonIndex.Length; ++i)
        {
            // Empty slots and the boss, which has its own icon, are skipped. The counter doubles
            // as layout index and stops the loop at six icons.
            if (m_StageData.aMonIndex[i] != 0 && m_StageData.aMonIndex[i] != m_StageData.bossMonIndex)
            {
                make_StageIcon(MoneyType.Mon, m_StageData.aMonIndex[i], 0.9f, bossMonCntOver6++, tempRowCnt);
                if (bossMonCntOver6 >= 6)
                {
                    break;
                }
            }
        }
    }

    void set_GetItemList()
    {
        // cnt only numbers the icons; drop icons are placed by get_ItemIconPos after sorting.
        int cnt = 0;

        for (int i = 0; i < m_StageData.aUnitPiece.Length; ++i)
        {
            if (m_StageData.aUnitPiece[i] != 0)
            {
                make_StageIcon(MoneyType.SoStn, m_StageData.aUnitPiece[i], 1f, cnt++);
            }
        }

        for (int i = 0; i < m_StageData.aUpgradeUnitMat.Length; ++i)
        {
            if (m_StageData.aUpgradeUnitMat[i] != 0)
            {
                make_StageIcon(MoneyType.PmtMtr, m_StageData.aUpgradeUnitMat[i], 1f, cnt++);
            }
        }

        for (int i = 0; i < m_StageData.aEquipmentMat.Length; ++i)
        {
            if (m_StageData.aEquipmentMat[i] != 0)
            {
                make_StageIcon(MoneyType.UpMtr, m_StageData.aEquipmentMat[i], 1f, cnt++);
            }
        }

        for (int i = 0; i < m_StageData.aDropItemType.Length; ++i)
        {
            // 장비(3) 일때는 돌이없음.
            if (m_StageData.aDropItemType[i] != 3 && m_StageData.aDropItemType[i] != 0)
            {
                // The drop type value itself is cast to MoneyType, with index 0.
                make_StageIcon((MoneyType)m_StageData.aDropItemType[i], 0, 1f, cnt++);
            }
        }

        for (int i = 0; i < m_StageData.aEtcItem.Length; ++i)
        {
            if (m_StageData.aEtcItem[i] != 0)
            {
                make_StageIcon(MoneyType.EtcIt, m_StageData.aEtcItem[i], 1f, cnt++);
            }
        }

        // Sorting happens before positioning, so the grid follows the sorted order.
        m_aGetItemList.Sort(new ItemIconCompare(SortType.SoStone));

        for (int i = 0; i < m_aGetItemList.Count; ++i)
        {
            m_aGetItemList[i].transform.localPosition = get_ItemIconPos(i, m_aGetItemList.Count);
        }

        // Rows of three, rounded up. Example: 7 icons give 6/3+1 = 3 rows and a scroll length of
        // 300; 0 icons give -1/3+1 = 1 row.
        int nRH = (m_aGetItemList.Count - 1) / 3 + 1;
        m_GetItemScroll.ContentLength = 100f * nRH;
    }

    void make_StageIcon(MoneyType _type, int _idx, float _size, int _cnt)
    {
        make_StageIcon(_type, _idx, _size, _cnt, 0);
    }

    void make_StageIcon(MoneyType _type, int _idx, float _size, int _cnt, int _totalCnt)
    {
        // Every icon is created under m_EnemyTr and then reparented by type below.
        Item_IconObj tempIcon = UIManager.instance.MakeItemIconObj(m_EnemyTr, Vector3.zero);
        tempIcon.set_IconData(_type, _idx);
        tempIcon.hide_HaveNum(true);
        // Collision is turned off for monster icons and left on for drop icons.
        tempIcon.collideOn(_type == MoneyType.Mon ? false : true);
        Transform curTr = tempIcon.transform;

        switch( _type )
        {
            case MoneyType.Mon:
                curTr.parent = m_EnemyTr;
                curTr.localScale = new Vector3(_size, _size, 1f);
                curTr.localPosition = get_MonIconPos(_cnt, _totalCnt);

                m_aEnemyList.Add(tempIcon);

                tempIcon.set_BossIcon(false);
                break;
            
            case MoneyType.SoStn:
            case MoneyType.PmtMtr:
            case MoneyType.UpMtr:
            case MoneyType.EtcIt:
                curTr.parent = m_GetItemTr;
                curTr.localScale = new Vector3(_size, _size, 1f);

                m_aGetItemList.Add(tempIcon);
                break;

            // Drop types cast from aDropItemType land here and are treated like the other drop
            // icons.
            default:
                curTr.parent = m_GetItemTr;
                curTr.localScale = new Vector3(_size, _size, 1f);

                m_aGetItemList.Add(tempIcon);
                break;
        }

        if( _type == MoneyType.SoStn )
        {
            // Soul stone icons get a shine effect slightly in front of them (z -5), shrunk to 0.8.
            GameObject tempShine = EffectManager.instance.addUIOneShotEffect("UI_Ch_Line_6", curTr, new Vector3(0f,0f,-5f));
            ParticleSize pSize = tempShine.GetComponent<ParticleSize>();
            pSize.SetSize(0.8f);
        }
    }

    Vector3 get_Position(MoneyType _type, int _cnt)
    {
        float fwid = -155f;
        float total_width = 95f;

        // Example: _cnt 2 gives x = -155 + 95*2 = 35.
        float nx = fwid + (( total_width ) * _cnt);

        return new Vector3(nx, 0, -10f);
    }

    Vector3 get_ItemIconPos(int _cnt, int _totalCnt)
    {
        // Three columns 100 apart, starting at x -100 and stepping down 100 per row. The top row's
        // y depends on the row count: -18 for one row, 32 for two, 60 for more.
        int nRH = (_totalCnt - 1) / 3 + 1;

        int nx = -100;
        int ny = 60;

        int nRiX = (_cnt % 3) * 100;
        int nRyi = (_cnt / 3) * -100;

        if (nRH == 1)
        {
            ny = -18;
        }
        else if (nRH == 2)
        {
            ny = 32;
        }

        // Example: index 4 of 5 gives 2 rows, column 1 and row 1, so the result is (0, -68, 0).
        return new Vector3(nx+nRiX, ny+nRyi, 0);
    }

    Vector3 get_MonIconPos(int _cnt, int _totalCnt)
    {
        // Mon 텍스트의 길이.
        int nx = -42;

        // Integer math. Example: a total of 6 gives (5/2)*90/2 = 90, and _cnt 3 then lands at
        // column 1, row 1, which is (42, 0).
        int totalY = ((_totalCnt - 1) / 2) * monIconHeiGap / 2;
        
        int ny = _cnt % 2;
        int nH = _cnt / 2;

        return new Vector3(nx + (monIconWidGap * ny), (totalY) + -90 * nH, 0);
    }

    int get_EliteResetGobell(int _nStgIDX)
    {
        // The reset price is looked up by how many times this stage's entries have already been
        // reset.
        return TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt).get_ResetNum(UserMain.instance.EliteStgResetCnt(_nStgIDX));
    }

    void TouchCmdBtn()
    {
        // With no elite entries left, the start button becomes the reset flow: first the VIP level
        // check, then the remaining resets, then a confirmation with the price.
        if (m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0)
        {
            if (GameData.bAutoRetry)
            {
                // Auto retry is switched off here; otherwise Update would call back into this
                // method every frame.
                UIManager.instance.set_AutoRetry(false);
            }

            ShopTableData tempData = TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt);
            if (UserMain.instance.VIPLv < tempData.openVIPLv)
            {
                PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], tempData.openVIPLv)));
                return;
            }

            // Resets left are the VIP level's allowance minus the resets already used for this
            // stage.
            int nMax = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite;
            if (nMax - UserMain.instance.EliteStgResetCnt(m_StageData.stageIndex) <= 0)
            {
                if (UserMain.instance.VIPLv >= TableDataManager.instance.MaxVIPLv)
                {
                    PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
                }
                else
                {
                    PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[8],
                        string.Format(TextData.StatInfoText[0], TextData.GlovalText[23], TextData.GlovalText[24]), TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite)));
                }
            }
            else
            {
                PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, string.Format(TextData.PopUpText[90], TextData.GlovalText[23], 
                    get_EliteResetGobell(m_StageData.stageIndex), nMax - UserMain.instance.EliteStgResetCnt(m_StageData.stageIndex)), resetPopResult));
            }
        }
        else
        {
            if (m_StageData.dungeonType == DungeonType.Daily
                || m_StageData.dungeonType == DungeonType.Equip
                || m_StageData.dungeonType == DungeonType.TimeTower)
            {
                if (m_nLeftCount <= 0)
                {
                    if (GameData.bAutoRetry)
                    {
                        UIManager.instance.set_AutoRetry(false);
                    }

                    PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
                    return;
                }
            }

            StageStartUI();
        }
    }

    void resetPopResult(PopResult _res, object _param )
	{
		// The reset request is sent only when the player confirms and has enough GoBell for the
		// current price.
		if( _res == PopResult.Yes && UserMain.instance.checkPlayerPoint(MoneyType.GoBell, get_EliteResetGobell(m_StageData.stageIndex))) 
		{
			NetManager.instance.SendEliteEnterReset(m_StageData.stageIndex, receiveCntResetDel);
		}
	}

	void receiveCntResetDel(Dictionary<string, object> _pData)
    {
        // Applies the server's reply, then recomputes the counts and buttons in the same order as
        // BringIn.
        UserMain.instance.reset_ElitStageEnterCount(m_StageData.stageIndex, _pData);
        set_LimitEnterText();
        set_BotBtn();
    }

	void StageStartUI ()
	{
        // Without enough WtBell the start stops here, and auto retry is turned off so it doesn't
        // repeat.
        if (!UserMain.instance.checkPlayerPoint(MoneyType.WtBell, m_StageData.needPoint))
        {
            if ( GameData.bAutoRetry )
            {
                UIManager.instance.set_AutoRetry(false);
            }
            return;
        }

        if (m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0)
        {
            if(GameData.bAutoRetry)
            {
                UIManager.instance.set_AutoRetry(false);
            }

            PopUpManager.instance.addTimePopDialog(TextData.StageUIText[26]);
            return;
        }        
        else if (  m_StageData.dungeonType == DungeonType.Equip 
                || m_StageData.dungeonType == DungeonType.Daily 
                || m_StageData.dungeonType == DungeonType.TimeTower )
        {
            if (m_nLeftCount <= 0)
            {
                // Unlike the elite case above, this path leaves auto retry on.
                PopUpManager.instance.addTimePopDialog(TextData.StageUIText[26]);
                return;
            }
        }

        StageStart();
    }

    void receiveStartResult(PopResult _res, object _param )
	{
		// Only a Yes result starts the stage.
		if( _res == PopResult.Yes ) 
		{
			//성공시
			StageStart();
        }
    }

	void StageStart()
    {
        // This UI is dismissed before the party setup opens. Elite, daily, equip and tower stages
        // use the elite setup screen.
        UIManager.instance.Dismiss_UI();

        UI_InfoType type = UI_InfoType.NormalStageSetPartyEnter;
        switch (m_StageData.dungeonType)
        {
            case DungeonType.Elite:
            case DungeonType.Daily:
            case DungeonType.Equip:
            case DungeonType.TimeTower:
                type = UI_InfoType.EliteStageSetPartyEnter;
       break;
        }

        UIManager.instance.addUIMenu(type);
    }

	void SweepUI()
	{
        // Sweeping requires the first world to be cleared.
        if (!UserMain.instance.check_1WorldClear())
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[50]);
            return;
        }

		// An elite stage with no entries left sends the sweep button into the reset flow.
		if ( m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0 )
		{
			//엘리트 던전 초기화-----------------------
			TouchCmdBtn();
			return;
		}
		else if (  m_StageData.dungeonType == DungeonType.Equip 
                || m_StageData.dungeonType == DungeonType.Daily 
                || m_StageData.dungeonType == DungeonType.TimeTower )
		{
			if (m_nLeftCount <= 0)
			{
				PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
                return;
			}
        }

        // A single sweep needs one run's WtBell cost and one clear ticket.
        if (UserMain.instance.checkPlayerPoint(MoneyType.WtBell, m_StageData.needPoint) && check_ClearTkCount(1))
        {
            Call_SweepUI(1);
        }			
	}

    void SweepUI10()
    {
        // Checks use at least one run, so cost and tickets are tested for count × cost. Example:
        // cost 6 and count 3 need 18 WtBell and 3 tickets.
        int _enterCount = m_EnterSweepCount == 0 ? 1 : m_EnterSweepCount;
        if (!UserMain.instance.check_1WorldClear())
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[50]);
            return;
        }

        if (!TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).open10Sweep)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(TextData.PopUpText[61]));
            return;
        }

        if (m_StageData.dungeonType == DungeonType.Equip
                || m_StageData.dungeonType == DungeonType.Daily
                || m_StageData.dungeonType == DungeonType.TimeTower)
        {
            if (m_nLeftCount <= 0)
            {
                PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
                return;
            }
        }

        if (UserMain.instance.checkPlayerPoint(MoneyType.WtBell, m_StageData.needPoint * _enterCount) && check_ClearTkCount(_enterCount))
        {
            // The run count passed on is the one shown on the button.
            Call_SweepUI(m_EnterSweepCount);
        }
    }

    void UseGoBellSweepResult(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            // The param carries the run count as a boxed int.
            Call_SweepUI((int)_param);
        }
    }

    bool check_ClearTkCount( int _useCount )
    {
        return UserMain.instance.checkPlayerPoint( MoneyType.ClrTk, _useCount );
    }

    void Call_SweepUI(int _ticketNum)
    {
        // The result sweep UI reads the run count from GameData.
        GameData.UseTicketNum = _ticketNum;
        UIManager.instance.addUIMenu(UI_InfoType.ResultSweep);

        if (m_StageData.dungeonType == DungeonType.Equip
                || m_StageData.dungeonType == DungeonType.Daily
                || m_StageData.dungeonType == DungeonType.TimeTower)
        {
            if (m_StageData.dungeonType == DungeonType.Equip
                    || m_StageData.dungeonType == DungeonType.Daily)
            {
                // Walks world tables by stage index nW*8+1 until the first missing one. Each found
                // world is set to the same remaining count minus the runs used, keyed by the world
                // of the stage just before it (for example 9, then 8).
                for (int nW = 0; nW < 64; ++nW)
                {
                    int nSTAGEIDX = (nW * 8) + 1;
                    StageData wData = new StageData(m_StageData.dungeonType, nSTAGEIDX);
                    if(TableDataManager.instance.get_WorldTableData(wData.worldIndex) != null)
                    {
                        wData = new StageData(m_StageData.dungeonType, nSTAGEIDX - 1);
                        UserMain.instance.set_DungeonEnterCount(wData.worldIndex, m_nLeftCount - GameData.UseTicketNum);
                    }
                    else
                        break;
                }
            }
            else
            {//타워
                // Towers only update the world of this stage.
                StageData sData = new StageData(m_StageData.stageIndex);
                UserMain.instance.set_DungeonEnterCount(sData.worldIndex, m_nLeftCount - GameData.UseTicketNum);
            }
        }
    }

	void Update()
	{
        // While auto retry is on this fires every frame; the failure paths in TouchCmdBtn and
        // StageStartUI switch it off, and the start path dismisses this UI.
        if (GameData.bAutoRetry)
        {
            TouchCmdBtn();
        }
	}
}
