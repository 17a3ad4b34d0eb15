/*
 * Runs the lobby screen. BringIn reloads the lobby map when another map is loaded, refreshes
 * badges and event buttons, and spawns the normal-dungeon party's unit models under the unitPos
 * slots. Unit prefabs arrive through an asynchronous load callback. When the last party slot's
 * model arrives, checkLoadingEnd waits for the map, hides the loading screen, plays the camera
 * intro and tries the first-time popups. If the object is inactive at that moment,
 * checkEnableLoadingEnd defers that wait to OnEnable. Update lets the player spin a touched unit
 * by dragging and tap it to play its victory animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GooglePlayGames;

public class LobbyUI3 : UIBase 
{
	bool m_bLoadCom;
	public tk2dUIItem m_SubBtnRanking;
	public tk2dUIItem m_SubBtnTap;
	public tk2dUIItem m_StoryBtn;
	public tk2dUIItem m_DungeonBtn;
	public tk2dUIItem m_DailyEventBtn;
	public tk2dUIItem m_SpecialEventBtn;			// ------------ 특수 이벤트
	public tk2dUIItem m_Challenge7Btn;
	public tk2dUIItem m_PackageEvent1Btn;
	public tk2dUIItem m_PackageEvent2Btn;
	public tk2dUIItem m_BroBtn;						// ---------------- 발전소
	public tk2dUIItem m_GrowBtn;
	public tk2dUIItem m_UpEvtBtn;
	public tk2dUIItem m_MoreGamesBtn;
	public GameObject m_eventMenuAlarm;
	public GameObject m_DailyEventAlarm;
	public GameObject m_SpecialEventAlarm;
	public GameObject m_ChallengeAlarm;
	public GameObject m_TapAlarm;
	public GameObject m_BroAlarm;
	public GameObject m_GrowEventAlarm;

	public tk2dUIItem EventUIOpenBtn;
	public Transform EventUIArrowTrans;
	public GameObject EventUIOpenObj; 
	/// <summary>
	/// Open and closed local positions of the sliding event panel; OpenEventUI animates between
	/// them and OnEnable snaps it closed.
	/// </summary>
	bool m_bEventUIOpen = false;
	Vector3 m_EvtUIOpenPos = new Vector3(111f, -200f, 0f);
	Vector3 m_EvtUIClosePos = new Vector3(-129f, -200f, 0f);

	public Transform unitParentTrans;
	/// <summary>
	/// Parallel per-slot arrays for up to five party members: the spawned model, the asset name it
	/// was loaded under and its asset id, all cleared together by ReleaseUnit.
	/// </summary>
	GameObject[] unitObjList = new GameObject[5];
	string[] unitAssetName = new string[5];
	int[] unitIdList = new int[5];
	public tk2dUIItem GamecenterBtn;
	public tk2dUIItem ArchiveBtn;
	/// <summary>
	/// Visibility of the achievements button, toggled by the game center button.
	/// </summary>
	bool m_bArchiveIcon;
	#region Method : Start
	void Start() {
		m_SubBtnRanking.OnClick += RankingUI;
		m_SubBtnTap.OnClick += TapInfoUI;
		m_DailyEventBtn.OnClick += DailyEvent;
		m_Challenge7Btn.OnClick += Challenge7BtnUI;
		m_SpecialEventBtn.OnClick += SpecialEventUI;
		m_PackageEvent1Btn.OnClickUIItem += PackageEventBtnUI;
		m_PackageEvent2Btn.OnClickUIItem += PackageEventBtnUI;

		EventUIOpenBtn.OnClick += OpenEventUI;
		m_StoryBtn.OnClick += StoryBtnUI;
		m_DungeonBtn.OnClick += DungeonBtnUI;
		m_BroBtn.OnClick += BroBtnUI;
		m_GrowBtn.OnClick += GrowBtnUI;
		m_UpEvtBtn.OnClick += UpEvtBtnUI;
		m_MoreGamesBtn.OnClick += MoreGamesBtn;
		GamecenterBtn.OnClick += Touch_GameCenterBtn;
		ArchiveBtn.OnClick += Touch_ArchiveBtn;

		TutoManager.instance.BtnAdd(1, m_StoryBtn.gameObject);
		TutoManager.instance.BtnAdd(12, m_SubBtnTap.gameObject);
		TutoManager.instance.BtnAdd(16, m_DungeonBtn.gameObject);
		TutoManager.instance.BtnAdd(53, m_BroBtn.gameObject);
		TutoManager.instance.BtnAdd(54, EventUIOpenBtn.gameObject);
	}
	#endregion

	#region Method : OnEnable
	/// <summary>
	/// Set when the last unit finished loading while this object was inactive, where a coroutine
	/// cannot be started; OnEnable then starts the wait.
	/// </summary>
	bool checkEnableLoadingEnd = false;
	void OnEnable() {
		if(checkEnableLoadingEnd) StartCoroutine( checkLoadingEnd() );

		// Every enable resets the event panel to closed; the arrow's x scale is -1 for closed and
		// 1 for open.
		m_bEventUIOpen = false;
		EventUIOpenObj.transform.localPosition = m_EvtUIClosePos;
		EventUIArrowScale.x = m_bEventUIOpen ? 1f : -1f;
		EventUIArrowTrans.localScale = EventUIArrowScale;
	}
	#endregion

	#region Method : Challenge Trans Effect
	/// <summary>
	/// Plays a horizon effect on the challenge button, pops it to double scale in front at z -20,
	/// then eases its scale back to one with a bounce.
	/// </summary>
	public void ChallenageTransDel( Trans _trans ) {
		EffectManager.instance.addUIOneShotEffect( "HorizonEffect", m_Challenge7Btn.transform, new Vector3( 0, 0, -10 ) );

		Vector3 _pos = this.m_Challenge7Btn.transform.localPosition;
		this.m_Challenge7Btn.transform.localScale = Vector3.one * 2.0f;
		this.m_Challenge7Btn.transform.localPosition = new Vector3( _pos.x, _pos.y, -20f );

		TransManager.instance.Get( this.m_Challenge7Btn.gameObject, true ).Scale.Init();
		TransManager.instance.Get( this.m_Challenge7Btn.gameObject, true ).Scale.set( Vector3.one, 1.0f, new EasingFunction( TransType.easeInBounce ) );
	}
	#endregion

	#region Method : BringIn
	public override void BringIn() {
		base.BringIn();
		
		// Map id 0 is the lobby map, so any other id is released and the lobby reloaded behind a
		// loading screen. Only after the first BringIn is the wait started here; on the first,
		// LoadUnit or unitLoadComDel starts it.
		if(CastleManager.instance.nowMapID != 0) {
			UIManager.instance.showLoading();
			CameraManager.instance.endBattle();
			CastleManager.instance.releaseMap();
			CastleManager.instance.LoadMap(0);
			
			if(m_bInit) {
				StartCoroutine( this.checkLoadingEnd() );
			}
		}

		UIManager.instance.SetTopUserKind( TopUIType.Default );
		UIManager.instance.hide_BotBtn( false );
		UIManager.instance.BotUiCont.update_ListButton();
		UIManager.instance.BotUiCont.check_UnitAlarm();

		if(MissionManager.instance.getLoginDayMissionData() != null) {
			m_DailyEventAlarm.SetActive(MissionManager.instance.getLoginDayMissionData().sta == MissionSta.Clear);
		}
		m_SpecialEventAlarm.SetActive(EventManager.instance.check_NewEvent());
		m_TapAlarm.SetActive(TapManager.instance.isTapAlram);
		m_BroAlarm.SetActive(BroManager.instance.check_BroReward() == true);
		SoundManager.instance.PlayBgm(SoundIndex.BGM_Main);

		// 챌린지
		bool _bChallenge = MissionManager.instance.get_MissionList( MissionType.Challenge7 ).Count > 0;
		this.m_Challenge7Btn.gameObject.SetActive(_bChallenge);
		if(_bChallenge) m_ChallengeAlarm.SetActive( MissionManager.instance.onChallengeAlram );

		// 시간이 지결됬는지 판단
		refTime = EventManager.instance.refreshTime;
		curTime = TimeManager.instance.Now;
		// Each time field is compared on its own, e.g. a refresh time of 10:00 on the 5th against
		// 09:00 on the 6th triggers through the day check.
		if( refTime.Hour < curTime.Hour || refTime.Day < curTime.Day || refTime.Month < curTime.Month || refTime.Year < curTime.Year ) {
			EventManager.instance.update_EventData();
		}

		// 미션 재갱신
		if(curTime.Day != MissionManager.instance.AllMissionReciveDay) {
			MissionManager.instance.get_AllEventData(null);
		}

		UserMain.instance.noticeData.showNotice();
		refreshValue();

		LoadUnit();

		bool _active = EventManager.instance.check_LevelEventAlarm();
		m_GrowEventAlarm.SetActive(_active);

		// The collapsed event menu badge sums up four sub badges; the grow event badge is not
		// among them.
		m_eventMenuAlarm.SetActive(m_ChallengeAlarm.activeSelf || 
									m_BroAlarm.activeSelf || 
									m_DailyEventAlarm.activeSelf || 
									m_SpecialEventAlarm.activeSelf);

		m_PackageEvent1Btn.gameObject.SetActive(EventManager.instance.packageEventList.Count > 0);
		m_PackageEvent2Btn.gameObject.SetActive(EventManager.instance.packageEventList.Count > 1);
		// Package buttons step right from ChallengeBtnPos by 75, skipping one step when the
		// challenge button shows: with it, x is 5 and 80; without, -70 and 5.
		if(EventManager.instance.packageEventList.Count > 0) {
			Vector3 _pos = this.ChallengeBtnPos;
			if(_bChallenge) _pos.x += 75;
			this.m_PackageEvent1Btn.transform.localPosition = _pos;
			_pos.x += 75;
			this.m_PackageEvent2Btn.transform.localPosition = _pos;
		}

		this.m_UpEvtBtn.gameObject.SetActive(UserMain.instance.m_upEvtRewardList.Count > 0);

		// After the first load completed, popups are checked here; before that, checkLoadingEnd
		// does it.
		if(m_bLoadCom)check_FirstPopup();

		m_bInit = true;
	}

	/// <summary>
	/// Does nothing during a tutorial, a forced monster-choice tutorial, or while another UI is
	/// current. Otherwise it opens the first eligible of challenge, daily login and grow package,
	/// each once per GameData flag. The last two branches have empty bodies, so only their checks
	/// are called.
	/// </summary>
	private void check_FirstPopup ()
	{
		if( TutoManager.instance.IsPlay ) {	// 튜토리얼 구동 중
			return;
		}

		if( TutoManager.instance.Get_TutoFlagCheck( TutoBitFlag.TUTO_CHOICE_MONLST ) ) {	// 강제 튜토중에는 패스
			return;
		}

		// A null current UI still passes.
		if( UIManager.instance.NowUiBase() != null &&
			UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.Lobby_Menu ) {
			return;
		}

		if( GameData.OpenChallengeEvent == false &&
			MissionManager.instance.get_MissionList(MissionType.Challenge7).Count > 0 && MissionManager.instance.onChallengeAlram ) {

			UIManager.instance.addUIMenu( UI_InfoType.Challenge7 );
			GameData.OpenChallengeEvent = true;
		} 

		else if( GameData.OpenDailyEvent == false &&	// 출석 이벤트
			MissionManager.instance.getLoginDayMissionData() != null && MissionManager.instance.getLoginDayMissionData().sta == MissionSta.Clear ) {
			
			PopUpManager.instance.addPopDialog( PopUpUI.DailyEvent );
			GameData.OpenDailyEvent = true;
		}

		else if( GameData.OpenGrowPackage == false && UserMain.instance.check_GrowPackagePop() ) {

			UIManager.instance.addUIMenu(UI_InfoType.GrowEventUI);
			GameData.OpenGrowPackage = true;
		}

		else if ( LevelPackageManager.instance.check_OpenLevelPackage() ) {	// 레벨 패키지 오픈
			// nothing
		}
		else if( EventManager.instance.check_PackageEventPop() ) {
			// nothing
		}
	}

	#endregion

	#region Method : BackPopUp
	/// <summary>
	/// Leaving the lobby ends the camera battle state, releases the map and every unit slot, and
	/// frees cached FX sounds.
	/// </summary>
	public override void backPopUp () {
		base.backPopUp();
		CameraManager.instance.endBattle();
		CastleManager.instance.releaseMap();

		for (int i = 0; i < unitAssetName.Length; i++) {
			ReleaseUnit(i);
		}
		AssetManager.instance.releaseAllFxSound();
	}
	#endregion

	#region Method : SaveUI
	public override void Save_UI() {
		CameraManager.instance.endBattle();

		// One save entry per UI type: a call while one is queued keeps the earlier entry.
		if(GameData.UISaveQueue.ContainsKey(m_uiInfoType)) return;
		
		m_SaveFormData = new UISaveForm(m_uiInfoType, -1, SortType.Max, null, null, Vector3.zero);
		GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}
	#endregion

	#region Method : LoadUI
	public override void Load_UI() {
		base.Load_UI();
		UIManager.instance.showLoading(false);
	}
	#endregion

	bool checkMenuEnter (int nLimitLv, int nKeepOutIndex) {
		return PopUpManager.instance.checkMenuEnter( nLimitLv, nKeepOutIndex );
	}

	#region Event : Menu Open
	void StoryBtnUI () {
		GameData.WorldUIData = new WorldUIData( WorldOpenType.Scenario, DungeonType.Normal );
		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu( UI_InfoType.NormalWorld );
	}
	
	void DungeonBtnUI () {
		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu( UI_InfoType.DungeonMainUI );
	}

	void StoreBtnUI () {
		ShopTableData _data = TableDataManager.instance.get_ShopTableData( ShopType.NormalShop );
		if(checkMenuEnter(_data.openTeamLv, 6)) {
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.LobbyShopUI);
		}
	}

	void GuildBtnUI () {
		if(checkMenuEnter(20, 4)) {
			UIManager.instance.Dismiss_AllUI();
			UIManager.instance.hide_TopUI(true);
			if(UserMain.instance.GuildIdx == 0) {
				UIManager.instance.addBotUIMenu(UI_InfoType.GuildList);
			}
			else {
				UIManager.instance.addBotUIMenu(UI_InfoType.GuildMain);
			}
		}
	}
	
	void MailBtnUI () {
		UIManager.instance.Dismiss_AllUI();
		UIManager.instance.addUIMenu(UI_InfoType.Post_Main);
	}
	
	void TapBtnUI () {
		setUIOpen(UI_InfoType.TapMainUI);
	}
	
	/// <summary>
	/// Dismisses the current UI and hides the top bar before opening _type.
	/// </summary>
	void setUIOpen(UI_InfoType _type) {
		UIManager.instance.Dismiss_UI();
		UIManager.instance.hide_TopUI(true);
		UIManager.instance.addUIMenu(_type);
	}
	
	void RankingUI () { // 서브 메뉴
		setUIOpen(UI_InfoType.Ranking_Main);
	}

	void TapInfoUI () { // 서브 메뉴
		setUIOpen(UI_InfoType.TapMainUI);
	}

	void BroBtnUI () { // 서브 메뉴
		setUIOpen(UI_InfoType.BroUI);
	}

	void GrowBtnUI () { // 서브 메뉴
		// Opens on top of the lobby without dismissing it.
		UIManager.instance.addUIMenu(UI_InfoType.GrowEventUI);
	}

	void UpEvtBtnUI () {
		PopUpManager.instance.addPopDialog( PopUpUI.UpEventPopUp );
	}

	void MoreGamesBtn () {
		NativeBinding.shopDeveloperSiteGoogle();
	}
	void DailyEvent () {
		PopUpManager.instance.addPopDialog(PopUpUI.DailyEvent);
	}
	void SpecialEventUI () {
		// With no events, a timed popup with text entry 95 is shown instead.
		if(EventManager.instance.check_EventCount()) {
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.EventUI);
		}
		else {
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[95]);
		}
	}

	/// <summary>
	/// Both package buttons share this handler; any item other than the first opens the second
	/// package UI.
	/// </summary>
	private void PackageEventBtnUI(tk2dUIItem _item) {
		UIManager.instance.Dismiss_UI();
		if( _item == m_PackageEvent1Btn ) {
			UIManager.instance.addUIMenu(UI_InfoType.PackageUI1);
		}
		else {
			UIManager.instance.addUIMenu(UI_InfoType.PackageUI2);
		}
	}

	private void Challenge7BtnUI () {
		UIManager.instance.addUIMenu( UI_InfoType.Challenge7 );
	}


	#endregion

	#region OnEventUI
	Vector3 EventUIArrowScale = Vector3.one;
	/// <summary>
	/// Each tap flips the state, mirrors the arrow and slides the panel from wherever it is now
	/// over 0.2, so a tap mid-slide reverses from that point.
	/// </summary>
	void OpenEventUI() {
		m_bEventUIOpen = !m_bEventUIOpen;
		EventUIArrowScale.x = m_bEventUIOpen ? 1f : -1f;
		EventUIArrowTrans.localScale = EventUIArrowScale;
		GameObject _obj = EventUIOpenObj;
		AnimatePosition.Do(_obj, EZAnimation.ANIM_MODE.FromTo, _obj.transform.localPosition, 
			m_bEventUIOpen ? m_EvtUIOpenPos : m_EvtUIClosePos, 
			EZAnimation.linear, 0.2f);
	}
	#endregion


	Vector3 m_unitPos = new Vector3();
	/// <summary>
	/// Compares the party with the five slots. A slot whose asset id is unchanged keeps its model
	/// and replays idle. Any other slot is released, and if a party member sits there, its asset is
	/// requested under a name equal to the id as text. An empty party has nothing to load, so the
	/// loading wait starts at once.
	/// </summary>
	void LoadUnit() {
		List<int> party = UserMain.instance.get_PartyInfo(DungeonType.Normal);
		checkEnableLoadingEnd = false;
		if(party.Count == 0) StartCoroutine( checkLoadingEnd() );

		m_unitPos.x = 0;
		// 파티원이 2명or4명만 조금 옆으로 치우치게 해준다
		if(party.Count == 2 || party.Count == 4) m_unitPos.x = 7.5f;
		
		unitParentTrans.localPosition = m_unitPos;

		for (int i = 0; i < unitAssetName.Length; i++) {
			int _nUnitID = i < party.Count ? UserMain.instance.get_UnitData(party[i]).assetID : 0;
			// Slots beyond the party fail the party.Count test and are released, e.g. going from
			// three members to two releases slot 2.
			if(unitIdList.Length > i && party.Count > i && unitIdList[i] == _nUnitID) {
				if(unitObjList[i] != null) {
					Animation _nAni = unitObjList[i].GetComponentInChildren<Animation>();
					if(_nAni != null)_nAni.Play(TextData.Unit_AniName[(int)UnitAction.Idle]);
				}
			}
			else {
				ReleaseUnit(i);

				if(i < party.Count) {
					unitAssetName[i] = _nUnitID.ToString();
					AssetManager.instance.LoadUnit(unitAssetName[i], new assetLoadCompleteDel(unitLoadComDel));
					unitIdList[i] = _nUnitID;
				}
			}
		}
	}

	/// <summary>
	/// Each part checks before acting, so an empty slot only gets its id reset to 0.
	/// </summary>
	void ReleaseUnit(int i) {
		if(unitObjList[i] != null) {
			Destroy(unitObjList[i]);
			unitObjList[i] = null;
		}
		if(!string.IsNullOrEmpty(unitAssetName[i])) {
			AssetManager.instance.ReleaseAsset(unitAssetName[i]);
			unitAssetName[i] = null;
		}
		unitIdList[i] = 0;
	}

	/// <summary>
	/// Falls back to slot 0 when the name is not found. Among slots holding the same asset name,
	/// the first one without a unit object is chosen, else the first of them.
	/// </summary>
	int getUnitAssetIdx(string _name) {
		// Slot 0 is the fallback when no name matches.
		int _first = -1;
		for (int i = 0; i < unitAssetName.Length; i++) {
			if(unitAssetName[i] == _name) {
				if(unitObjList[i] == null) return i;
				if(_first < 0) _first = i;
			}
		}
		return _first < 0 ? 0 : _first;
	}

	public Transform[] unitPos;
	/// <summary>
	/// Load callback: a null prefab is dropped. Otherwise the instance goes into the slot from
	/// getUnitAssetIdx, under unitPos at that index, with its NavMeshAgent disabled so it stays
	/// put. The loading wait starts only when that slot is the last party slot, e.g. slot 2 with
	/// three members, whatever order the loads arrive in.
	/// </summary>
	void unitLoadComDel(string _name) {
		UnityEngine.Object _loadObj = AssetManager.instance.getAssetPrefab( _name );
		if(_loadObj == null) return;
		int _nIdx = getUnitAssetIdx(_name);
		GameObject _unit = (GameObject)Instantiate(_loadObj);
		
		// Four-bone skinning unless low mode is on.
		if(!Main.instance.isLowModeOption) {
			SkinnedMeshRenderer _Smesh = _unit.GetComponentInChildren<SkinnedMeshRenderer>();
			_Smesh.quality = SkinQuality.Bone4;
		}
		
		_unit.tag = TextData.HERO;

		// Scale is read before reparenting and written back after, since assigning parent changes
		// localScale to keep the world scale.
		Vector3 _parentScale = _unit.transform.localScale;;
		_unit.transform.parent = unitPos[_nIdx];
		_unit.transform.localPosition = Vector3.zero;
		_unit.transform.localRotation = Quaternion.identity;
		_unit.transform.localScale = _parentScale;
		
		NavMeshAgent _navMesh = _unit.GetComponent<NavMeshAgent>();
		_navMesh.enabled = false;
		
		unitObjList[_nIdx] = _unit;

		if(_nIdx == UserMain.instance.get_PartyInfo(DungeonType.Normal).Count-1) {
			checkEnableLoadingEnd = !gameObject.activeSelf;
			if(gameObject.activeSelf) StartCoroutine( checkLoadingEnd() );
		}
	}

	bool m_bAniPlay = false;
	/// <summary>
	/// Polls every 0.1 s until the map reports ready. It toggles each model off and on and ends the
	/// loading screen. The first time it plays the Round1 camera animation, and Battle1 afterwards.
	/// It then runs the tutorial and first-popup checks before marking the load complete.
	/// </summary>
	IEnumerator checkLoadingEnd () {
		while(true) {
			yield return new WaitForSeconds(0.1f);

			if(CastleManager.instance.isMapInfo()) {
				// 자식 오브젝트 생성 순서 맞춤 딜레이 해결
				for(int i = 0; i < unitObjList.Length; ++i) {
					if(unitObjList[i] != null) {
						unitObjList[i].SetActive(false);
						unitObjList[i].SetActive(true);
					}
				}

				UIManager.instance.loadingCancle();
				UIManager.instance.showLoading(false);
				if (m_bAniPlay == false) {
					CastleManager.instance.playGameCameraAni( BattleRound.Round1 );
				}
				else {
					CastleManager.instance.playGameCameraAni( CastleManager.CameraAni.Battle1 );
				}
				m_bAniPlay = true;

				TutoManager.instance.LevelLvUpTutoPlayCheck( "lobbyui3" );
				check_FirstPopup();
				m_bLoadCom = true;
				break;
			}
		}
	}

	DateTime refTime, curTime;
	Vector3 ChallengeBtnPos = new Vector3(-70,-44,-1f);
	Vector3 m_upEvtPos = new Vector3(-43f, -185f, 0);

	#region Method : Update
	GameObject m_selectUnitObj;
	Transform m_selectUnitTrans;
	void Update () {
		// Input is ignored only when another UI is current and a popup is open; the selection is
		// dropped then.
		if(UIManager.instance.NowUiBase() != this && PopUpManager.instance.get_PopNum() > 0) {
			m_selectUnitObj = null;
			return;
		}

		// 파티원 터치시 모션 발생
		if(Input.GetMouseButtonDown(0)) {
			// Presses over UI select nothing; otherwise the touched unit is selected and
			// TouchMoveUpdate starts rotating it on drag.
			if(!CameraManager.instance.checkUIEvent(Input.mousePosition) ) {
				m_selectUnitObj = CameraManager.instance.check_TouchUnit( TeamType.Max );
			}
			else {
				m_selectUnitObj = null;
			}
			
			if(m_selectUnitObj != null) {
				m_selectUnitTrans = m_selectUnitObj.transform;
				touchMoveOn = true;
				tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
			}
		}
		else if(Input.GetMouseButtonUp(0)) {
			if(m_selectUnitObj != null) {
				Animation _ani = m_selectUnitObj.GetComponentInChildren<Animation>();
				if(_ani != null) {
					string aniName = TextData.Unit_AniName[(int)UnitAction.Victory_2];
					// Victory plays only if the clip exists and is not already playing, with idle
					// queued behind it; the skill sound comes from the party member at the same
					// slot index.
					if(_ani.GetClip(aniName) != null && _ani.IsPlaying(TextData.Unit_AniName[(int)UnitAction.Victory_2]) == false) {
						for(int i = 0; i < unitObjList.Length; i++) {
							if(m_selectUnitObj == unitObjList[i]) {
								UnitTableData _tableData = UserMain.instance.get_UnitData(UserMain.instance.get_PartyInfo( DungeonType.Normal )[i]).unitTableData;
								int _skillID = _tableData.aSkill[0];
								SoundManager.instance.playUnitFxSound( _tableData.mainSkillAddSnd( _skillID ) );
								break;
							}
						}
						
						_ani.Play( aniName );
						_ani.PlayQueued( TextData.Unit_AniName[(int)UnitAction.Idle] );
					}
				}
			}
			if(touchMoveOn) {
				tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
			}
		}
	}
	
	bool touchMoveOn = false;
	/// <summary>
	/// Turns the selected unit about its local up axis by 3 degrees per unit of horizontal delta,
	/// sign flipped. Any y value clears the selection so release won't play victory. With touch,
	/// that takes more than 0.2 of accumulated touchMoveTime while moving; with the mouse, any
	/// horizontal movement does it.
	/// </summary>
	void TouchMoveUpdate () {
		float x = 0, y = 0, s = 3;
		if(Input.touchCount > 0) {
			x = -Input.touches[0].deltaPosition.x;
			y = 0;

			if(Input.touches[0].phase == TouchPhase.Moved) {
				UIManager.instance.touchMoveTime += Time.deltaTime;
				if(UIManager.instance.touchMoveTime > 0.2f) {
					y = -Input.touches[0].deltaPosition.x;
				}
			}
			else {
				UIManager.instance.touchMoveTime = 0;
			}
		}
		else {
			x = -Input.GetAxis(TextData.MouseX);
			y = x;
		}

		if(x != 0) {
			m_selectUnitTrans.rotation = m_selectUnitTrans.rotation * Quaternion.AngleAxis(x * s, Vector3.up);
		}

		if(y != 0) {
			m_selectUnitObj = null;
		}
	}
	#endregion

	#region GPGS

	private void Touch_GameCenterBtn() {
		m_bArchiveIcon = !m_bArchiveIcon;
		ArchiveBtn.gameObject.SetActive(m_bArchiveIcon);
	}

	private void Touch_ArchiveBtn() {
		// Already authorized and logged in skips a new login and goes straight to the result
		// handler.
		if(PlatformNativeExtension.Instance.isAuthorized() && PlatformManager.instance.SocialLoginOn) {
			socialLoginResult(true, null);
		}
		else {
			PlatformManager.instance.SocialLogin( socialLoginResult );
		}
	}
	
	private void socialLoginResult (bool bSucess, string param) {
		// Failure is ignored; success opens the Google Play Games achievements screen.
		if(bSucess) {
			GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
	}

	#endregion
}
