/*
 * Runs the party-setup screen shown before entering a stage: it lists the player's units, lets up
 * to five be placed in the party and starts the battle through the server. BringIn builds
 * everything once, in order: stage data, unit list, filter buttons, recommended-power range, then
 * the saved party. Each add or remove of a party icon ends in set_PartyData, which rebuilds the
 * party ID list, combo icons and total power. Starting goes through TouchCmdBtn, which either
 * opens the elite-entry reset flow or runs StageStartUI's checks before StageStart sends the
 * request and receive_StageStart loads the battle. Update re-presses the start button once a
 * second while auto-retry is on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_NormalStgEnterSetParty : UIBase {

	/// <summary>
	/// Set once a start request is sent by auto-retry, so Update does not send it again; only
	/// set_AutoRetryCancel clears it.
	/// </summary>
	bool m_bSendAutoRetry = false;

	/// <summary>
	/// Grid layout for unit icons: first column x, first row y, and the spacing used both across
	/// and down.
	/// </summary>
	float START_X = -240f;
	float START_Y = 130f;
	float TERM = 119f;

	int m_nStageIndex = 0;
	public int stageIndex
	{
		get{ return m_nStageIndex; }
		set{ m_nStageIndex = value; }
	}
	/// <summary>
	/// Elite entries left today; set_LimitEnterText writes it only on the elite party screen for an
	/// elite dungeon.
	/// </summary>
	int m_nLeftCount;

	/* 파티 변경시 사용 변수 */
	bool m_bPartyChange;
	/// <summary>
	/// Seconds counted toward the next auto-retry press; reset to zero each time it reaches one
	/// second.
	/// </summary>
	float m_fWaitRetryCount = 0f;
	
	[SerializeField]
	StageTableData m_StageData;
	
	[SerializeField]
	WorldTableData m_WorldData;

	public TextReSize m_StageTitle;
	public TextMesh m_NeedWtBell;
	
	private TapEquipWindow_RH m_TapEquipWindow_RH = null;
	public GameObject m_pTapEquipObj = null;
	public Transform m_tapEquipWinTrans = null;

	/// <summary>
	/// Tap skill slot at the time the screen was built; StageStart compares against it to decide
	/// whether to save the new choice.
	/// </summary>
	private int m_nStartSelectTapSkillIDX = 0;
	
	public tk2dUIItem[] m_aTypeBtn;
	public tk2dSlicedSprite[] m_aSp_TypeBtn;
	public tk2dSprite[] m_aSP_TypeText;
	Vector3 m_typeBtnPos;
	/*****
	 * 유닛선택패널
	 *****/
	public List<Unit_IconObj> m_aUnitList;
	
	public GameObject m_UnitIconPrefab;
	public Transform m_List;
	public tk2dUIScrollableArea m_Scroll;
	JobType m_CurrentType;
	
	/*****
	 * 파티패널
	 *****/
	public List<Unit_IconObj> m_aPartyList;
	public TextReSize m_PartyPowerTitle;
	public TextMesh m_PartyPower;
	public Transform[] m_aPartyTr;
	
	public List<int> m_PartyUnitTableList;
	/// <summary>
	/// Row is party size minus one, column is the unit's place after sorting, value is the party
	/// slot. With three units the row is {1,0,2}: the first sorted unit goes to slot 1, the second
	/// to slot 0, the third to slot 2.
	/// </summary>
	int[,] UnitPartyPositionIndex = new int[5,5] {{0,0,0,0,0},
												  {1,0,0,0,0},
												  {1,0,2,0,0},
												  {2,1,3,0,0},
												  {2,1,3,0,4}};

	public List<int> partyUnitTableList {
		get { return m_PartyUnitTableList; }
		set { m_PartyUnitTableList = value; }
	}

	/*****
	 * 유닛 조합 정보 보이기
	 *****/
	public tk2dSprite[] m_aCombieIcon;
	
	/* 버튼 */
	public tk2dUIItem m_StageStart;
	public tk2dUIItem m_AutoRetry;
	public tk2dUIItem m_BtnOut;
	public tk2dSprite m_itTypeIcon;
	public tk2dSprite m_btnCmdText;
	/* 일괄 클리어 사용 횟수 */
	int m_EnterSweepCount = 0;

	/* 유닛 조합 시스템 */
	public tk2dUIItem m_unitCombieBtn;
	public tk2dUIItem m_combieInfoBtn;
	public Transform m_combieInfoTrans;
	private PartyCombieInfo m_combieInfoObj;

	public TextLabel m_RecommendBattlePointTitleText;
	public TextMesh m_RecommendBattlePointText;
	public tk2dSprite m_RecommendPointSp;
	/// <summary>
	/// Recommended battle point minus and plus five percent, set in BringIn before set_PartyData
	/// uses them.
	/// </summary>
	private int minPoint;
	private int maxPoint;

	void Start() {
		for(int i = 0; i < m_aTypeBtn.Length; i++) {
			m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;
		}

		m_StageStart.OnClick += TouchCmdBtn;
		m_AutoRetry.OnClick += AutoRetryBtn;

		/* 유닛 조합 시스템 */
		m_unitCombieBtn.OnClick += TouchUnitCombie;
		m_combieInfoBtn.OnDown += TouchDownCombieInfo;
		m_combieInfoBtn.OnUp += TouchUpCombieInfo;

		m_BtnOut.OnClick += TouchBtnOutUI;

		TutoManager.instance.BtnAdd(3, m_StageStart.gameObject);

		reset_CombieBtn();
	}

	/// <summary>
	/// The combo buttons are visible only while the party holds at least one unit.
	/// </summary>
	private void reset_CombieBtn() {
		m_unitCombieBtn.gameObject.SetActive(m_aPartyList.Count > 0);
		m_combieInfoBtn.gameObject.SetActive(m_aPartyList.Count > 0);
	}

	/// <summary>
	/// Callback from the tap equip window; writes the chosen slot straight into GameData.
	/// </summary>
	public void TapSlotChangeDel(int _nIDX)
	{
		GameData.battleTapSkillIDX = _nIDX;
	}

	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.hide_TopUI(false);

		// The screen is built only on the first BringIn; later calls just refresh the tap slot
		// list and the entry counters.
		if(!m_bInit)
		{
			m_bInit = true;

			m_CurrentType = JobType.Max;

			if(m_TapEquipWindow_RH == null)
			{
				GameObject pTapEquip = Instantiate(m_pTapEquipObj) as GameObject;
				pTapEquip.transform.parent = m_tapEquipWinTrans;
				pTapEquip.transform.localPosition = Vector3.zero;
				m_TapEquipWindow_RH = pTapEquip.GetComponent<TapEquipWindow_RH>();
			}

			m_TapEquipWindow_RH.set_TapEquipWindow((m_uiInfoType == UI_InfoType.EliteStageSetPartyEnter), GameData.battleTapSkillIDX, TapSlotChangeDel);
			m_TapEquipWindow_RH.updateSlotListItem();
			m_nStartSelectTapSkillIDX = GameData.battleTapSkillIDX;

			// Order matters: make_UnitIcon reads the stage and world data, and load_PartyData
			// needs the unit icons already created and sorted.
			set_StageData();
			set_UnitList();
			set_TypeBtn();

			m_RecommendBattlePointTitleText.text = TextData.StageUIText[58];
			m_RecommendBattlePointText.text = m_StageData.recommendBattlePoint.ToString();
			// Example: a recommended point of 1000 gives minPoint 950 and maxPoint 1050.
			float numb = (float)m_StageData.recommendBattlePoint;
			minPoint = (int)(numb * (-0.05f) + numb);
			maxPoint = (int)(numb * (0.05f) + numb);

			load_PartyData();
			set_PartyData();
		}
		else
		{
			m_TapEquipWindow_RH.updateSlotListItem();
		}

		// set_LimitEnterText must run before set_BotBtn, because the sweep count is capped by
		// m_nLeftCount.
		set_LimitEnterText();
		set_BotBtn();
	}

	void Update() {
		/* 자동 재시작하기 타이머 */
		if(GameData.bAutoRetry)
		{
			if(m_bSendAutoRetry == false)
			{
				m_fWaitRetryCount += Time.deltaTime;
				if(m_fWaitRetryCount >= 1f)
				{
					m_fWaitRetryCount = 0f;
					// A running tutorial turns auto-retry off instead of starting the stage.
					if(TutoManager.instance.IsPlay)
					{
						set_AutoRetryCancel();
					}
					else
					{
						// Waits while any popup is open, so the press is retried a second later.
						if(PopUpManager.instance.get_PopNum() <= 0)
						{
							m_bSendAutoRetry = true;
							TouchCmdBtn();
						}
					}
				}
			}
		}
	}
	
	void set_LimitEnterText()
	{
		if (m_uiInfoType == UI_InfoType.EliteStageSetPartyEnter) {
			if (m_StageData.dungeonType == DungeonType.Elite) {
				m_nLeftCount = DefineClass.MAX_ELITENUM - UserMain.instance.get_EliteStageEnterCount(m_StageData.stageIndex);
			}
		}
	}

	/// <summary>
	/// Works out how many clears one multi-sweep uses: the clear tickets held, capped at 10, or at
	/// 3 and the entries left for elite dungeons. Example: 7 tickets and 2 entries left in an elite
	/// stage gives 2.
	/// </summary>
	void set_BotBtn()
	{
		int nHaveCnt = (int)UserMain.instance.playerPoint(MoneyType.ClrTk);
		int nClrCnt = 10;
		bool bPartyChange = true;
		if(m_StageData.dungeonType == DungeonType.Elite)
		{
			nClrCnt = 3;
			m_EnterSweepCount = nHaveCnt < nClrCnt ? nHaveCnt : nClrCnt;
			m_EnterSweepCount = m_nLeftCount < m_EnterSweepCount ? m_nLeftCount : m_EnterSweepCount;
		}
		else if(bPartyChange)
		{
			m_EnterSweepCount = nHaveCnt < nClrCnt ? nHaveCnt : nClrCnt;
		}
	}

	public override void refreshValue(){
		base.refreshValue ();

		set_LimitEnterText();
		set_BotBtn();
	}

	/// <summary>
	/// Releases the combo info panel and every unit and party icon, walking the lists backwards.
	/// </summary>
	public override void backPopUp ()
	{
		base.backPopUp ();

		if (m_combieInfoObj != null) {
			m_combieInfoObj.Release();
		}
		
		for (int i = m_aUnitList.Count - 1; i >= 0; --i) {
			m_aUnitList[i].Release ();
		}
		for (int i = m_aPartyList.Count - 1; i >= 0; --i) {
			m_aPartyList[i].Release ();
		}
	}

	/* 스테이지 테이블 데이터 셋팅 */
	void set_StageData()
	{
		stageIndex = GameData.SelectStage.stageIndex;
		
		m_StageData = TableDataManager.instance.get_StageTableData(stageIndex);
		
		m_WorldData = TableDataManager.instance.get_WorldTableData(GameData.SelectStage.worldIndex);
		
		m_StageTitle.text = m_StageData.stageName;
		m_NeedWtBell.text = m_StageData.needPoint.ToString();

		int starCnt = UserMain.instance.get_StageStarNum(m_StageData.stageIndex);
		
		//	튜토리얼 동화 실행 검사
		bool bStarCnt = (starCnt == 0);
		// On a stage with no stars yet, asks the tutorial manager to start the story tied to this
		// stage.
		if(bStarCnt)
		{
			TutoManager.instance.TutoStoryStartCheck(m_StageData.stageIndex + "_ss");
		}
		
		//	보상 획득 체크
		if(m_StageData.dungeonType == DungeonType.Normal && UserMain.instance.get_StageStarNum(m_StageData.stageIndex) >= 3)
		{
			set_AutoRetryBtnSetActive(true);
		}
		else
		{
			set_AutoRetryBtnSetActive(false);
		}
	}

	/// <summary>
	/// Places the n-th item on a row: for Mon, start at -160 and step 85, so item 2 sits at x 10;
	/// otherwise start at -155 and step 95.
	/// </summary>
	Vector3 get_Position(MoneyType _type, int _cnt)
	{
		float startPosX;
		float gapPosX;
		if(_type == MoneyType.Mon)
		{
			startPosX = -160f;
			gapPosX = 85f;
		}
		else
		{
			startPosX = -155f ;
			gapPosX = 95f;
		}
		float tmpPosX = startPosX + gapPosX * _cnt;
		return new Vector3(tmpPosX, 0f, -10f);
	}

	void set_UnitList()
	{	
		List<UnitData> tmpList = new List<UnitData>(UserMain.instance.get_UnitDataDic.Values);
		int listCnt = tmpList.Count;
		for(int i = 0;i < listCnt;i ++)
		{
			if(tmpList[i] != null)
			{
				// Only units whose upgradeNum is not zero get an icon.
				if(tmpList[i].upgradeNum != 0)
				{
					make_UnitIcon(tmpList[i]);
				}
			}
		}

		// Registers the drawn unit's icon with the tutorial under id 7000, then clears the index
		// so this happens once.
		if(TutoManager.instance.DrawItemMonIdx != 0)
		{
			for(int i = 0; i < m_aUnitList.Count; i++)
			{
				if(m_aUnitList[i].m_Data.unitTableID == TutoManager.instance.DrawItemMonIdx)
				{
					TutoManager.instance.BtnAdd(7000, m_aUnitList[i].m_UnitIconObj.gameObject);
					break;
				}
			}

			TutoManager.instance.DrawItemMonIdx = 0;
		}
		
		sort_UnitList();
	}

	void make_UnitIcon(UnitData _data)
	{
		GameObject obj = Instantiate(m_UnitIconPrefab) as GameObject;
		Transform child = obj.transform;
		child.parent = m_List;
		child.localScale = Vector3.one;
		
		Unit_IconObj pObj = obj.GetComponent<Unit_IconObj>();
		pObj.set_UnitData(_data, set_InOutPartyUnit);
		// Up/down arrows appear only in TimeTower stages whose world has a tribe; the direction
		// depends on whether the unit's tribe matches it.
		pObj.setUpDownArrow(((m_StageData.dungeonType == DungeonType.TimeTower) && (m_WorldData.tribeType != TribeType.None)), m_WorldData.tribeType == _data.unitTableData.tribeType);
		pObj.setAtkType((m_StageData.dungeonType == DungeonType.TimeTower), (TimeDungeonType)m_WorldData.subType);
		
		// In tutorials each icon is registered under 8000 plus its unit table ID.
		if (TutoManager.instance.IsPlay)
			TutoManager.instance.BtnAdd(8000 + _data.unitTableID, pObj.m_UnitIconObj.gameObject);
		
		m_aUnitList.Add(pObj);
	}

	void set_TypeBtn()
	{
		bool bSet = false;
		string sSpriteName = null;
		string sTexturName = null;
		for(int i = 0; i < m_aTypeBtn.Length; i++)
		{
			// The button whose index equals the current job type gets the "on" texture; the others
			// get "off".
			bSet = (i == (int)m_CurrentType);

			// Elite, Equip, Daily and TimeTower stages use the e-style button textures, all others
			// the n-style ones.
			if(m_StageData.dungeonType == DungeonType.Elite || m_StageData.dungeonType == DungeonType.Equip
			   || m_StageData.dungeonType == DungeonType.Daily || m_StageData.dungeonType == DungeonType.TimeTower)
			{
				sTexturName = (bSet == true ? TextData.CommonButton_eOn:TextData.CommonButton_eOff);
				sSpriteName = TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i);
			}
			else
			{
				sTexturName = (bSet == true ? TextData.CommonButton_nOn:TextData.CommonButton_nOff);
				sSpriteName = TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i);
			}

			m_aSp_TypeBtn[i].SetSprite(sTexturName);
			m_aSP_TypeText[i].SetSprite(sSpriteName);
		}
		
		sort_UnitList();
	}

	void click_TypeBtn(tk2dUIItem _typeBtn)
	{
		JobType sType = JobType.Max;
		// Buttons 0 to 2 filter by job; button 3, or any other, means Max, which shows every unit.
		if(_typeBtn == m_aTypeBtn[0]) sType = JobType.Tanker;
		else if(_typeBtn == m_aTypeBtn[1]) sType = JobType.Dealer;
		else if(_typeBtn == m_aTypeBtn[2]) sType = JobType.Supporter;
		else if(_typeBtn == m_aTypeBtn[3]) sType = JobType.Max;
		if (sType == m_CurrentType) return;
		m_CurrentType = sType;
		
		set_TypeBtn();
	}

	/// <summary>
	/// Gold cost of the next elite entry reset, taken from the shop table by how many resets this
	/// stage has already had.
	/// </summary>
	int get_EliteResetGobell(int _nStgIDX)
	{
		ShopTableData tmpShop = TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt);
		int nResetCnt = UserMain.instance.EliteStgResetCnt(_nStgIDX);

		return tmpShop.get_ResetNum(nResetCnt);
	}

	void AutoRetryBtn()
	{
		if (!GameData.bAutoRetry) {
			// The flag is set before the press so Update does not send a second request for the
			// same start.
			m_bSendAutoRetry = true;
			UIManager.instance.set_AutoRetry(true);
			TouchCmdBtn();
		}		
	}
	
	void set_AutoRetryBtnSetActive(bool _bActive)
	{
		m_AutoRetry.gameObject.SetActive(_bActive);
	}
	
	void set_AutoRetryCancel()
	{
		m_bSendAutoRetry = false;
		UIManager.instance.set_AutoRetry(false);
	}

	/// <summary>
	/// Entry point for the start button and for auto-retry. An elite stage with no entries left
	/// goes to the reset flow: VIP level too low, resets used up, or a yes/no popup showing cost
	/// and resets left. Otherwise StageStartUI runs its checks.
	/// </summary>
	void TouchCmdBtn()
	{
		//	엘리트이고 잔여 on일 때
		if (m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0) {
			
			ShopTableData tmpShop = TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt);
			
			/* vip레벨 체크 */
			if(UserMain.instance.VIPLv < tmpShop.openVIPLv)
			{
				/* vip 가이드 팝업 생성 */
				PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], tmpShop.openVIPLv)));
			}
			else if (TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite - UserMain.instance.EliteStgResetCnt(m_StageData.stageIndex) <= 0) {
				/* vip 초기화 횟수 초과 팝업 생성 */
				PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(
					string.Format(TextData.PopUpText[8], string.Format(TextData.StatInfoText[0], TextData.GlovalText[23], TextData.GlovalText[24]),
					              TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite)));
			}
			else{
				PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null,
					string.Format(TextData.PopUpText[90], 
				              TextData.GlovalText[23], get_EliteResetGobell(m_StageData.stageIndex),
				              TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite - UserMain.instance.EliteStgResetCnt(m_StageData.stageIndex)), resetPopResult));
			}
		}
		else {
			StageStartUI();
		}
	}

	/// <summary>
	/// Sends the reset only when the player confirms and has enough GoBell; receiveCntResetDel then
	/// refreshes the counts.
	/// </summary>
	void resetPopResult(PopResult _res, object _param)
	{
		if (_res == PopResult.Yes) {
			// 초기화
			if(UserMain.instance.checkPlayerPoint(MoneyType.GoBell, get_EliteResetGobell(m_StageData.stageIndex)))
			{
				NetManager.instance.SendEliteEnterReset(m_StageData.stageIndex, receiveCntResetDel);
			}
		}
	}

	void receiveCntResetDel(Dictionary<string, object> _pData)
	{
		UserMain.instance.reset_ElitStageEnterCount(m_StageData.stageIndex, _pData);
		
		set_LimitEnterText();
		set_BotBtn();
	}

	/// <summary>
	/// Checks run in order: empty party, not enough WtBell for the stage cost, no elite entries
	/// left. The first three cancel auto-retry and stop.
	/// </summary>
	void StageStartUI()
	{
		/* 파티 검사 */
		if (partyUnitTableList.Count <= 0) {
			PopUpManager.instance.addTimePopDialog(TextData.StageUIText[8]);
			set_AutoRetryCancel();
			return;
		}

		if(!UserMain.instance.checkPlayerPoint(MoneyType.WtBell, TableDataManager.instance.get_StageTableData(m_StageData.stageIndex).needPoint)) {
			set_AutoRetryCancel();
			return;
		}

		if (m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0) {
			PopUpManager.instance.addTimePopDialog(TextData.StageUIText[26]);	// 일일 참여 제한 횟수가 없습니다.
			set_AutoRetryCancel();
			return;
		}

		// A party under five while more units are owned asks for confirmation first, except during
		// tutorials or auto-retry.
		if (partyUnitTableList.Count < 5 && UserMain.instance.get_UnitCount() > partyUnitTableList.Count
			&& !TutoManager.instance.IsPlay && !GameData.bAutoRetry) {
			PopupData tmpData = new PopupData(PopupType.Choise, string.Empty,
				TextData.StageUIText[44], receiveStartResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, tmpData);
			return;
		}
		
		StageStart();
	}

	void receiveStartResult(PopResult _res, object _param)
	{
		if (_res == PopResult.Yes) {
			StageStart();
		}
	}

	void StageStart()
	{
		// The party IDs are copied into an array for the request.
		int[] arrParty = new int[partyUnitTableList.Count];
		for (int i = 0; i < partyUnitTableList.Count; ++i) {
			arrParty[i] = partyUnitTableList[i];
		}

		// The tap slot is written to PlayerPrefs only when it differs from the one present when
		// the screen opened.
		if (m_nStartSelectTapSkillIDX != GameData.battleTapSkillIDX) {
			PlayerPrefs.SetInt(UserMain.instance.SaveTapSlotName, GameData.battleTapSkillIDX);
		}

		GameData.battlePartyList = partyUnitTableList;
		/* 파티 변경이 있으면, 저장된 파티 정보을 수정한다. */
		if (m_bPartyChange)
			UserMain.instance.set_PartyInfo(m_StageData.dungeonType, m_StageData.stageIndex, partyUnitTableList);

		// The server is told the party changed only for Normal dungeons; the local party save
		// above applies to every dungeon type.
		bool _bPartyChange = m_bPartyChange && (m_StageData.dungeonType == DungeonType.Normal);
		NetManager.instance.Send_StageStart(m_StageData.stageIndex, arrParty, _bPartyChange, receive_StageStart);

		ThirdPartyManager.instance.setDungeonBattlestart(m_StageData);
	}

	/* 유닛 파티에 넣는 시스템 */
	void load_PartyData()
	{
		// Loads the saved party for this dungeon type and stage and drops IDs of units the player
		// no longer has.
		partyUnitTableList = UserMain.instance.get_PartyInfo(m_StageData.dungeonType, m_StageData.stageIndex);
		for (int i = partyUnitTableList.Count - 1; i >= 0; --i) {
			if (UserMain.instance.get_UnitData(partyUnitTableList[i]) == null) {
				partyUnitTableList.RemoveAt (i);
			}
		}
		
		if(TutoManager.instance.IsPlay)
		{
			// During tutorials past stage 66, a party whose entries are all zero, or empty, is
			// replaced by up to the first five units of the sorted list.
			if(stageIndex > 66)
			{
				bool bFull = true;
				for(int i = 0; i < partyUnitTableList.Count; i++)
				{
					if(partyUnitTableList[i] != 0) bFull = false;
				}

				if(bFull)
				{
					partyUnitTableList.Clear();
					for(int i = 0; i < 5; i++)
					{
						if(i < m_aUnitList.Count)
						{
							partyUnitTableList.Add(m_aUnitList[i].tableID);
						}
					}
				}
			}
		}
		
		for(int i = 0; i < partyUnitTableList.Count; i++)
		{
			// Icons are parented to slots by list order for now; set_PartyData moves them to their
			// final slots.
			make_PartyIcon(UserMain.instance.get_UnitData(partyUnitTableList[i]), m_aPartyTr[i]);
		}
		
		// Marks every listed unit already in the party as selected.
		for(int i = 0; i < m_aUnitList.Count; i++)
		{
			if(partyUnitTableList.Contains(m_aUnitList[i].tableID))
			{
				m_aUnitList[i].set_CheckSelect(true);
			}
		}
	}
	
	void set_PartyData()
	{
		// Sorting first fixes each icon's column in UnitPartyPositionIndex, and so its slot.
		m_aPartyList.Sort(new UnitIconCompare(SortType.Index));
		
		// m_PartyUnitTableList is the same list partyUnitTableList returns; it is rebuilt below in
		// slot order from chk.
		m_PartyUnitTableList.Clear();
		int[] chk = new int[m_aPartyList.Count];
		List<int> unitIdList = new List<int>();
		int nIdx = 0;
		int nTotPartyPower = 0;
		for(int i = 0; i < m_aPartyList.Count; i++)
		{
			nIdx = UnitPartyPositionIndex[m_aPartyList.Count - 1, i];
			Transform tr = m_aPartyList[i].transform;
			tr.parent = m_aPartyTr[nIdx].transform;
			tr.localScale = Vector3.one;
			tr.localPosition = DefineClass.gUIZFrontPos;
			chk[nIdx] = m_aPartyList[i].m_Data.unitTableID;
			unitIdList.Add(m_aPartyList[i].m_Data.unitTableID);
		}

		reset_CombieBtn();
		UserMain.instance.setPartyCombieData(unitIdList);

		bool _bPlay = false;
		for (int i = 0; i < m_aCombieIcon.Length; i++) {
			// The punch animation plays only for combo icons that were hidden and are now shown.
			_bPlay = (i < UserMain.instance.partyCombieList.Count && !m_aCombieIcon[i].gameObject.activeSelf);
			m_aCombieIcon[i].gameObject.SetActive(i < UserMain.instance.partyCombieList.Count);
			if (i < UserMain.instance.partyCombieList.Count) {
				m_aCombieIcon[i].SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int)TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType));
				if (_bPlay) PunchScale.Do(m_aCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f);
			}
		}
		
		for (int i = 0; i < chk.Length; i++) {
			partyUnitTableList.Add (chk [i]);

			// Party power is each unit's power plus its combo battle point.
			nTotPartyPower += (UserMain.instance.get_UnitData(chk[i]).power + UserMain.instance.get_UnitData(chk[i]).get_UnitCombieBattlePoint());
		}
		
		m_PartyPowerTitle.text = TextData.StageUIText[3];
		m_PartyPower.text = nTotPartyPower.ToString();

		// Sprite 19 means below the recommended range, 21 above it, 20 within. Example: with range
		// 950 to 1050, a power of 900 gives 19.
		int nSpriteIdx = 20;
		if(nTotPartyPower < minPoint)
		{
			nSpriteIdx = 19;
		}
		else if(nTotPartyPower > maxPoint)
		{
			nSpriteIdx = 21;
		}
		
		m_RecommendPointSp.SetSprite(TextData.FormatText(TextData.Storymode, nSpriteIdx));
	}

	/// <summary>
	/// Click callback for list icons: a selected unit is taken out, otherwise it is added if the
	/// party has fewer than five. The added icon is built from GameData.SelectedUnit, not from
	/// _obj.
	/// </summary>
	public void set_InOutPartyUnit(Unit_IconObj _obj)
	{
		if (_obj.m_bIsSelect) {
			set_OutPartyUnit ();
		}
		else if (m_aPartyList.Count < 5) {
			_obj.set_CheckSelect (!_obj.m_bIsSelect);
			// The new icon goes under the next free slot for now; set_PartyData repositions it.
			make_PartyIcon (GameData.SelectedUnit, m_aPartyTr [m_aPartyList.Count]);
			m_bPartyChange = true;
		}
		else {
			PopUpManager.instance.addTimePopDialog(TextData.StageUIText[4]);
		}
		
		set_PartyData ();
	}

	/// <summary>
	/// Finds the party icon matching GameData.SelectedUnit, unchecks the matching list icon,
	/// destroys the party icon and stops at the first match.
	/// </summary>
	void set_OutPartyUnit()
	{
		for (int i = 0; i < m_aPartyList.Count; i++) {
			if (m_aPartyList [i].m_Data.unitTableID == GameData.SelectedUnit.unitTableID) {
				for (int j = 0; j < m_aUnitList.Count; j++) {
					if (m_aPartyList [i].m_Data.unitTableID == m_aUnitList [j].m_Data.unitTableID) {
						m_aUnitList [j].set_CheckSelect (false);
					}
				}
				m_aPartyList [i].Release ();
				Destroy (m_aPartyList [i].gameObject);
				m_aPartyList.Remove (m_aPartyList [i]);
				m_bPartyChange = true;
				break;
			}
		}

		set_PartyData();
	}

	void make_PartyIcon(UnitData _data, Transform _tr)
	{
		GameObject obj = Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Unit_IconObj pObj = obj.GetComponent<Unit_IconObj>();
		pObj.transform.parent = _tr;
		pObj.transform.localScale = Vector3.one;
		// Party icons call set_OutPartyUnit when clicked, so tapping one removes it.
		pObj.set_UnitData(_data, set_OutPartyUnit);
		m_aPartyList.Add(pObj);
	}

	/// <summary>
	/// Hides every icon off-screen, sorts the list, then shows and lays out only icons matching the
	/// job filter, five per row.
	/// </summary>
	void sort_UnitList()
	{	
		for(int i = m_aUnitList.Count - 1; i >= 0; i--)
		{
			m_aUnitList[i].transform.localPosition = new Vector3(-500, 0, 0);
			m_aUnitList[i].gameObject.SetActive(false);
		}

		// Stages 65 and 66 use the tutorial sort order; all others sort by power.
		if(m_StageData.stageIndex == 65 || m_StageData.stageIndex == 66)
		{
			m_aUnitList.Sort(new UnitIconCompare(SortType.Tuto));
		}
		else
		{
			m_aUnitList.Sort(new UnitIconCompare(SortType.Power));
		}

		int tmpStepIdx = 0;
		int nLine = 0;
		for(int i = 0; i < m_aUnitList.Count; i++)
		{
			if(m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
			{
				if(tmpStepIdx >= 5)
				{
					tmpStepIdx = 0; nLine++;
				}
				
				m_aUnitList[i].transform.localPosition = get_Position(tmpStepIdx ++, nLine);
				
				m_aUnitList[i].gameObject.SetActive(true);
			}
		}
		
		// Scroll length is rows times 95.2 plus 15; two rows give 205.4.
		m_Scroll.ContentLength = (nLine + 1) * (TERM * 0.8f) + 15f;
	}

	/// <summary>
	/// Column and row to local position: the seventh visible unit is column 1, row 1, giving (-121,
	/// 11).
	/// </summary>
	Vector3 get_Position(int _wid, int _line)
	{
		float tmpPosX = START_X + _wid * TERM;
		float tmpPosY = START_Y - _line * TERM;
		return new Vector3(tmpPosX, tmpPosY, -10f);
	}
	
	/// <summary>
	/// Applies the consumed goods from the reply, loads the waves (Daily dungeons use the wave
	/// loader) and switches the game to its loading state.
	/// </summary>
	void receive_StageStart(Dictionary<string,object> _pData)
	{
		UIManager.instance.save_UI();
		
		MoneyType mGType = (MoneyType)JsonDecode.toInt(JsonKey.CnsmGds, _pData);
		int nGCnt = JsonDecode.toInt(JsonKey.CnsmGdsptn, _pData);
		UserMain.instance.updateSeverPoint(mGType, nGCnt);

		List<object> tmpObj = JsonDecode.toList(JsonKey.WvLst, _pData);
		if (m_StageData.dungeonType == DungeonType.Daily) StageManager.instance.load_WaveStageData(tmpObj);
		else StageManager.instance.load_StageData(tmpObj);
		
		UIManager.instance.showLoading(true);
		UIManager.instance.hide_BotBtn(true);
		UIManager.instance.release_AllUI();
		Main.instance.set_State(MainState.LoadGame);				//	스테이지 셋팅
		
		// Counts one more auto-retry run.
		UIManager.instance.add_AutoRetryCount();
	}
	
	/// <summary>
	/// Single sweep: needs world 1 cleared; an elite stage with no entries left goes to the reset
	/// flow, otherwise it needs one ticket and the stage's WtBell cost.
	/// </summary>
	void SweepUI()
	{
		if (!UserMain.instance.check_1WorldClear()) {
			PopUpManager.instance.addTimePopDialog (TextData.PopUpText [50]);
			return;
		}

		//	엘리트이고 잔여 on일 때
		if (m_StageData.dungeonType == DungeonType.Elite && m_nLeftCount <= 0) {
			TouchCmdBtn();
		}
		else {
			if (check_ClearTkCount(1) && UserMain.instance.checkPlayerPoint(MoneyType.WtBell, TableDataManager.instance.get_StageTableData(m_StageData.stageIndex).needPoint)) {
				Call_SweepUI(1);
			}
		}
	}

	void SweepUI10()
	{
		if (!UserMain.instance.check_1WorldClear()) {
			PopUpManager.instance.addTimePopDialog (TextData.PopUpText [50]);
			return;
		}

		// 10회 정복 사용하기 검사
		if (!TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).open10Sweep) {
			PopUpManager.instance.addPopDialog (PopUpUI.VIPGuidePop, new PopupData (TextData.PopUpText [61]));
			return;
		}
	
		if (check_ClearTkCount(m_EnterSweepCount) && UserMain.instance.checkPlayerPoint(MoneyType.WtBell, TableDataManager.instance.get_StageTableData(m_StageData.stageIndex).needPoint * m_EnterSweepCount)) {
			Call_SweepUI(m_EnterSweepCount);
		}
	}

	void UseGoBellSweepResult(PopResult _result, object _param)
	{
		if(_result == PopResult.Yes)
		{
			// The popup parameter must be a boxed int ticket count.
			Call_SweepUI((int)_param);
		}
	}


	bool check_ClearTkCount(int _useCount)
	{
		// A count of zero is checked as ten tickets.
		if(_useCount == 0) {
			_useCount = 10;
		}
		return UserMain.instance.checkPlayerPoint (MoneyType.ClrTk, _useCount);
	}

	/// <summary>
	/// Stores the ticket count in GameData and opens the sweep result screen.
	/// </summary>
	void Call_SweepUI(int _ticketNum)
	{
		GameData.UseTicketNum = _ticketNum;
		UIManager.instance.addUIMenu (UI_InfoType.ResultSweep);
	}

	void TouchUnitCombie() {
		PopUpManager.instance.addPopDialog (PopUpUI.UnitPartyCombieBookPopup, null);
	}

	/// <summary>
	/// The combo info panel is loaded from Resources on first press and kept; it shows while
	/// pressed and TouchUpCombieInfo hides it on release.
	/// </summary>
	void TouchDownCombieInfo() {
		if (m_combieInfoObj == null) {
			GameObject tmpObj = Instantiate(Resources.Load("UI_RH/UnitUI/PartyCombieInfo")) as GameObject;
			tmpObj.transform.parent = m_combieInfoTrans;
			tmpObj.transform.localPosition = Vector3.zero;
			m_combieInfoObj = tmpObj.GetComponent<PartyCombieInfo>();
		}

		m_combieInfoObj.gameObject.SetActive(true);
	}

	void TouchUpCombieInfo() {
		m_combieInfoObj.gameObject.SetActive(false);
	}

	/// <summary>
	/// Closes this screen and brings the previous one back in.
	/// </summary>
	void TouchBtnOutUI()
	{
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
}
