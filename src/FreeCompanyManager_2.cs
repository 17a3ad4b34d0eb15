/*
 * Runs the free company boss mode as a singleton created on first access. Server responses fill
 * the boss list, the selected boss and the deployed hero ids, and set_FreeCompanyState drives a
 * state machine from map loading through battle, reward request, orb drop and result to release.
 * The in-game screen must call update_FreeCompany every frame; in battle it updates the five hero
 * controllers and the boss controller, and turns map clicks into tap damage held in m_dTapDamage.
 * That pending damage goes to the server either with the reward request when the boss dies or
 * alone through Send_TapDamage, and it is zeroed after each send. Boss selection, the clear check
 * and the remaining count all skip index 0 of the boss list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 자유 전대(자이언트 보스): 서버의 보스 목록, 출전 영웅, 보스 전투와 보상 흐름을 맡는다.
/// 목록의 0번은 보스 초기화 대기 보스이고, 1번부터가 차례로 잡는 보스다.
/// </summary>
public class FreeCompanyManager_2
{
	/// <summary>
	/// Created on first access to instance; set_CompanyRelease clears its contents but never
	/// replaces this object.
	/// </summary>
	private static FreeCompanyManager_2 m_pFreeCompany = null;
	public static FreeCompanyManager_2 instance {
		get {
			if(m_pFreeCompany == null) {
				m_pFreeCompany = new FreeCompanyManager_2();
			}
			return m_pFreeCompany;
		}
	}

	private const int FREECOMPANY_MAPID = 506;					// 자유 전대 맵
	private const int MAX_HERO = 5;								// 보스를 둘러싼 영웅 자리 수
	/// <summary>
	/// A tap is critical when Random.Range(0, 100), an int from 0 to 99, is below this value, so 10
	/// of the 100 results hit.
	/// </summary>
	private const int TAP_CRI_PER = 10;							// 탭 치명타 확률(%)
	private const int TAP_CRI_MULTIPLE = 2;						// 탭 치명타 배수
	/// <summary>
	/// Orb i falls at DROP_START_TIME + DROP_GAP_TIME * i. With three orbs that is 0.5, 0.8 and 1.1
	/// seconds, and adding RESULT_WAIT_TIME puts ShowResult at 2.1 seconds.
	/// </summary>
	private const float DROP_START_TIME = 0.5f;					// 첫 구슬이 떨어지기까지
	private const float DROP_GAP_TIME = 0.3f;					// 구슬 사이 간격
	/// <summary>
	/// Used as a separate random offset from -30 to 30 on x and on z, with y fixed at 0.
	/// </summary>
	private const float DROP_RANGE = 30f;						// 보스 주위 떨어지는 범위
	private const float RESULT_WAIT_TIME = 1f;					// 마지막 구슬 뒤 결과까지

	/// <summary>
	/// Stays Init until startFreeCompany, and returns to Init at the end of ReleaseFreeCompany.
	/// </summary>
	private FreeCompanyState m_FreeCompanyState = FreeCompanyState.Init;
	private FreeCompanyUI_2 m_FreeCompanyUI = null;

	private List<FreeCompanyData> m_FreeCompanyList = new List<FreeCompanyData>();
	private FreeCompanyData m_SelectFreeCompanyData = null;
	/// <summary>
	/// Index i is the hero in seat i. Zero ids from the server are skipped, so later heroes move
	/// down a seat.
	/// </summary>
	private List<int> m_FreeCompanyUnitList = new List<int>();			// 출전 영웅 unitTableID

	/// <summary>
	/// Holds exactly MAX_HERO controllers, built in the constructor; each index is a seat.
	/// </summary>
	private List<FreeCompanyUnitController> m_HeroConList = new List<FreeCompanyUnitController>();
	private FreeCompanyUnitController m_MonCon = new FreeCompanyUnitController();

	/// <summary>
	/// Items with the same type and id inside one grade are merged into one entry by
	/// add_ResultItem.
	/// </summary>
	private Dictionary<int, List<GetItemData>> m_ResultItemDic = new Dictionary<int, List<GetItemData>>();	// 구슬 등급별 획득 아이템
	/// <summary>
	/// Built in server order, so fall times rise with the index; update_DropItem depends on that
	/// order.
	/// </summary>
	private List<FreeCompanyWaitItemData> m_RewardItemList = new List<FreeCompanyWaitItemData>();			// 떨어뜨릴 구슬

	private DateTime m_ResetTimeData;				// 전체 초기화 가능 시간
	private DateTime m_CheckTimeData;				// 자유편성 확인 시간 (로그인)

	/// <summary>
	/// Multiplies each hero's STR to give the hero attack figure in reset_StatInfo.
	/// </summary>
	private int m_nMultipleNum = 1;					// 영웅 공격력 배수
	private double m_dTapDamage = 0;				// 서버에 보내지 않은 탭 대미지
	/// <summary>
	/// Elapsed seconds since DropItem began, and the number of orbs already shown; entering
	/// DropItem resets both.
	/// </summary>
	private float m_fDropTime = 0f;
	private int m_nDropCnt = 0;

	#region property
	public FreeCompanyState freeCompanyState {
		get { return m_FreeCompanyState; }
	}

	public FreeCompanyUI_2 freeCompanyUI {
		get { return m_FreeCompanyUI; }
	}

	public List<FreeCompanyData> freeCompanyList {
		get { return m_FreeCompanyList; }
	}

	public FreeCompanyData selectFreeCompanyData {
		get { return m_SelectFreeCompanyData; }
		set { m_SelectFreeCompanyData = value; }
	}

	public List<int> freeCompanyUnitList {
		get { return m_FreeCompanyUnitList; }
	}

	public Dictionary<int, List<GetItemData>> resultItemDic {
		get { return m_ResultItemDic; }
	}

	public List<FreeCompanyWaitItemData> rewardItemList {
		get { return m_RewardItemList; }
	}

	public DateTime resetTimeData {
		get { return m_ResetTimeData; }
	}

	public DateTime checkTimeData {
		get { return m_CheckTimeData; }
		set { m_CheckTimeData = value; }
	}

	public int multipleNum {
		get { return m_nMultipleNum; }
	}
	#endregion

	public FreeCompanyManager_2()
	{
		// Every later loop over m_HeroConList covers these five seats.
		for(int i = 0; i < MAX_HERO; i++) {
			m_HeroConList.Add(new FreeCompanyUnitController());
		}
	}

	#region Receive
	/// <summary>
	/// 입장 응답: 보스 목록, 초기화 시간, 저장된 출전 영웅.
	/// </summary>
	public void Receive_FreeCompanyEnter(Dictionary<string, object> _data)
	{
		// Clearing the selection first means the list rebuild keeps no previous choice, so
		// select_NextBoss picks afresh.
		m_SelectFreeCompanyData = null;
		Recieve_FreeCompanyLst(JsonDecode.toList(JsonKey.FreCmyLst, _data));

		string t_sResetTime = null;
		JsonDecode.CheckDecode(ref t_sResetTime, JsonKey.FreCmyRstTime, _data);
		m_ResetTimeData = TimeManager.instance.ParseExact(t_sResetTime);

		// The hero list is replaced only when the key is present; otherwise the previous
		// deployment is kept.
		if(_data.ContainsKey(JsonKey.MonLst)) {
			m_FreeCompanyUnitList.Clear();
			List<object> t_MonList = JsonDecode.toList(JsonKey.MonLst, _data);
			for(int i = 0; i < t_MonList.Count; i++) {
				int t_nUnitID = Convert.ToInt32(t_MonList[i]);
				if(t_nUnitID != 0) {
					m_FreeCompanyUnitList.Add(t_nUnitID);
				}
			}
		}

		select_NextBoss();
	}

	/// <summary>
	/// 보스 목록을 새로 만든다. 선택된 보스는 같은 목록 인덱스의 새 데이터로 바뀐다.
	/// </summary>
	public void Recieve_FreeCompanyLst(List<object> _list)
	{
		// The selection is remembered by freeCompayIndex, not by its position, and re-found in the
		// new list.
		int t_nSelectIndex = (m_SelectFreeCompanyData != null) ? m_SelectFreeCompanyData.freeCompayIndex : -1;

		m_FreeCompanyList.Clear();
		for(int i = 0; i < _list.Count; i++) {
			m_FreeCompanyList.Add(new FreeCompanyData((Dictionary<string, object>)_list[i]));
		}

		if(t_nSelectIndex >= 0) {
			// The search starts at 1, so entry 0 is never reselected. If no entry matches, the old
			// data object stays selected.
			for(int i = 1; i < m_FreeCompanyList.Count; i++) {
				if(m_FreeCompanyList[i].freeCompayIndex == t_nSelectIndex) {
					m_SelectFreeCompanyData = m_FreeCompanyList[i];
					break;
				}
			}
		}
	}

	// 보상을 받지 않은 첫 보스를 고른다. 모두 받았으면 마지막 보스를 둔다.
	private bool select_NextBoss()
	{
		// Example: if entries 1 to 3 have bGetItem true, false, false, entry 2 is selected and
		// true is returned. With an empty list the selection is left unchanged.
		for(int i = 1; i < m_FreeCompanyList.Count; i++) {
			if(m_FreeCompanyList[i].bGetItem == false) {
				m_SelectFreeCompanyData = m_FreeCompanyList[i];
				return true;
			}
		}

		if(m_FreeCompanyList.Count > 0) {
			m_SelectFreeCompanyData = m_FreeCompanyList[m_FreeCompanyList.Count - 1];
		}
		return false;
	}

	/// <summary>
	/// 전체 초기화 응답: 새 목록으로 첫 보스부터 다시 싸운다.
	/// </summary>
	public void reset_FreeCompany(Dictionary<string, object> _data)
	{
		// Rebuilds the list and selects the next boss. Pending tap damage and reward data are then
		// dropped without being sent.
		Receive_FreeCompanyEnter(_data);

		m_dTapDamage = 0;
		m_ResultItemDic.Clear();
		m_RewardItemList.Clear();

		// The boss is built before the state change, so the UI refresh that the new state triggers
		// shows the new boss.
		make_Monster();
		set_FreeCompanyState(check_AllClear() ? FreeCompanyState.AllClear : FreeCompanyState.FreeCompanyBattle);
	}

	/// <summary>
	/// 출전 영웅 기록(Send_FreCmyStart) 응답.
	/// </summary>
	public void Receive_FreeCompanyStart(Dictionary<string, object> _data)
	{
		if(_data.ContainsKey(JsonKey.FreCmyLst)) {
			Recieve_FreeCompanyLst(JsonDecode.toList(JsonKey.FreCmyLst, _data));
		}
		set_FreeCompanyInGameUI();
	}

	void Receive_TapDamage(Dictionary<string, object> _data)
	{
	}

	/// <summary>
	/// 쌓인 탭 대미지를 보상 없이 서버에 기록한다.
	/// </summary>
	public void Send_TapDamage()
	{
		if(m_dTapDamage <= 0 || m_SelectFreeCompanyData == null) {
			return;
		}

		// The false flag records damage only; the reward request in SendFreeCompanyReward passes
		// true.
		NetManager.instance.Send_FreCmyRwd(m_SelectFreeCompanyData.freeCompayIndex, false, m_dTapDamage, Receive_TapDamage);
		// Zeroed at send time, not on the reply, so taps made after this point start a new total.
		m_dTapDamage = 0;
	}

	/// <summary>
	/// 보스 처치 보상: 갱신된 목록, 골드, DrItLst([구슬 등급, 타입, 인덱스, 획득 개수, 보유 개수]).
	/// </summary>
	void Receive_FreeCompanyReward(Dictionary<string, object> _data)
	{
		if(_data.ContainsKey(JsonKey.FreCmyLst)) {
			Recieve_FreeCompanyLst(JsonDecode.toList(JsonKey.FreCmyLst, _data));
		}

		if(_data.ContainsKey(JsonKey.Gold)) {
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));
		}

		// Cleared for each reward, so the result screen shows only this kill.
		m_ResultItemDic.Clear();
		m_RewardItemList.Clear();

		// Every orb starts from this one boss effect position, read once per reward.
		Vector3 t_StartPos = m_MonCon.get_EffectPos();

		if(_data.ContainsKey(JsonKey.DrItLst)) {
			List<object> t_ItemList = JsonDecode.toList(JsonKey.DrItLst, _data);
			for(int i = 0; i < t_ItemList.Count; i++) {
				// Each entry is [grade, type, index, count] with an optional fifth held count. The
				// held count, when present, overwrites the inventory count.
				List<object> t_Item = (List<object>)t_ItemList[i];
				int t_nGrade = Convert.ToInt32(t_Item[0]);
				MoneyType t_Type = (MoneyType)Convert.ToInt32(t_Item[1]);
				int t_nIdx = Convert.ToInt32(t_Item[2]);
				int t_nNum = Convert.ToInt32(t_Item[3]);

				if(t_Item.Count > 4) {
					UserMain.instance.set_UpdateItemCount(t_Type, t_nIdx, Convert.ToInt32(t_Item[4]));
				}

				add_ResultItem(t_nGrade, t_Type, t_nIdx, t_nNum);

				Vector3 t_DropPos = new Vector3(UnityEngine.Random.Range(-DROP_RANGE, DROP_RANGE), 0f, UnityEngine.Random.Range(-DROP_RANGE, DROP_RANGE));
				m_RewardItemList.Add(new FreeCompanyWaitItemData(t_nGrade, new GetItemData(t_Type, t_nIdx, t_nNum), t_StartPos, t_DropPos, DROP_START_TIME + DROP_GAP_TIME * i));
			}
		}

		set_FreeCompanyState(FreeCompanyState.DropItem);
	}

	/// <summary>
	/// Example: gold 100 and gold 50 in grade 2 become a single grade-2 gold entry of 150.
	/// Different grades stay apart.
	/// </summary>
	private void add_ResultItem(int _grade, MoneyType _type, int _idx, int _num)
	{
		if(!m_ResultItemDic.ContainsKey(_grade)) {
			m_ResultItemDic.Add(_grade, new List<GetItemData>());
		}

		List<GetItemData> t_List = m_ResultItemDic[_grade];
		for(int i = 0; i < t_List.Count; i++) {
			if(t_List[i].itemIconType == _type && t_List[i].itemID == _idx) {
				t_List[i].Add_ItemCount(_num);
				return;
			}
		}
		t_List.Add(new GetItemData(_type, _idx, _num));
	}
	#endregion

	#region Start / Release
	/// <summary>
	/// 지금 화면을 저장하고 자유 전대 맵으로 들어간다.
	/// </summary>
	public void startFreeCompany()
	{
		// The current screen is saved before every UI is released, so it can be restored after
		// leaving.
		UIManager.instance.save_UI();
		UIManager.instance.showLoading(true);
		UIManager.instance.hide_BotBtn(true);
		UIManager.instance.release_AllUI();

		m_dTapDamage = 0;
		m_ResultItemDic.Clear();
		m_RewardItemList.Clear();

		// The main state changes first, then LoadMap starts loading the map.
		Main.instance.set_State(MainState.FreeCompany);
		set_FreeCompanyState(FreeCompanyState.LoadMap);
	}

	/// <summary>
	/// 인게임 화면이 열릴 때 부른다.
	/// </summary>
	public void set_Start(FreeCompanyUI_2 _ui)
	{
		m_FreeCompanyUI = _ui;
		set_FreeCompanyInGameUI();
	}

	public void back_FreeCompany()
	{
		// Leaving is ignored while a reward request, orb drop or result is in progress.
		if(freeCompanyState != FreeCompanyState.FreeCompanyBattle && freeCompanyState != FreeCompanyState.AllClear) {
			return;
		}

		set_FreeCompanyState(FreeCompanyState.ReleaseFreeCompany);
	}

	private void release_Unit()
	{
		for(int i = 0; i < m_HeroConList.Count; i++) {
			m_HeroConList[i].release_Hero();
		}
		m_MonCon.release_Monster();
	}

	/// <summary>
	/// 게임 재시작 때 모든 자유 전대 정보를 지운다.
	/// </summary>
	public void set_CompanyRelease()
	{
		release_Unit();

		// Assigned directly rather than through set_FreeCompanyState, so no state actions run.
		m_FreeCompanyState = FreeCompanyState.Init;
		m_FreeCompanyUI = null;

		m_FreeCompanyList.Clear();
		m_SelectFreeCompanyData = null;
		m_FreeCompanyUnitList.Clear();
		m_ResultItemDic.Clear();
		m_RewardItemList.Clear();

		m_dTapDamage = 0;
		m_ResetTimeData = DateTime.MinValue;
		m_CheckTimeData = DateTime.MinValue;
	}
	#endregion

	#region State
	public void set_FreeCompanyState(FreeCompanyState _state)
	{
		// The state is stored before the switch, so nested calls made from a case see the new
		// state. LoadUnit relies on this when it moves on to battle or all clear.
		m_FreeCompanyState = _state;

		switch(m_FreeCompanyState) {
		case FreeCompanyState.LoadMap:
			CastleManager.instance.LoadMap(FREECOMPANY_MAPID);
			break;

		case FreeCompanyState.LoadUnit:
			CameraManager.instance.initBattle(CastleManager.instance.MapCameraTrans(0));

			make_Monster();

			UIManager.instance.newUIMenu(UI_Type.GameUI, UI_InfoType.InGameFreeCompanyUI_2);
			// 영웅 팀 생성과 출전 기록은 화면의 refreshValue 가 한다.
			UIManager.instance.refreshMenuControl();
			UIManager.instance.showLoading(false);

			// Recursive call: both target states refresh the in-game UI.
			set_FreeCompanyState(check_AllClear() ? FreeCompanyState.AllClear : FreeCompanyState.FreeCompanyBattle);
			break;

		case FreeCompanyState.FreeCompanyBattle:
			set_FreeCompanyInGameUI();
			break;

		case FreeCompanyState.SendFreeCompanyReward:
			// The true flag requests the reward. Pending tap damage is sent with it and zeroed
			// before the reply arrives.
			NetManager.instance.Send_FreCmyRwd(m_SelectFreeCompanyData.freeCompayIndex, true, m_dTapDamage, Receive_FreeCompanyReward);
			m_dTapDamage = 0;
			break;

		case FreeCompanyState.DropItem:
			m_fDropTime = 0f;
			m_nDropCnt = 0;
			break;

		case FreeCompanyState.ShowResult:
			UIManager.instance.addUIMenu(UI_InfoType.FreeCompanyResultUI);
			break;

		case FreeCompanyState.AllClear:
			set_FreeCompanyInGameUI();
			break;

		case FreeCompanyState.ReleaseFreeCompany:
			// Unsent tap damage is recorded before the units and the map are released.
			Send_TapDamage();
			release_Unit();

			m_FreeCompanyUI = null;
			// Overwrites ReleaseFreeCompany with Init directly, without running the switch again.
			m_FreeCompanyState = FreeCompanyState.Init;

			UIManager.instance.showLoading(true);
			UIManager.instance.release_AllUI();
			CastleManager.instance.releaseMap();
			Main.instance.set_State(MainState.EndGame);
			break;
		}
	}

	private bool check_AllClear()
	{
		// Skips entry 0. An empty list, or one holding only entry 0, counts as all clear.
		for(int i = 1; i < m_FreeCompanyList.Count; i++) {
			if(m_FreeCompanyList[i].bGetItem == false) {
				return false;
			}
		}
		return true;
	}
	#endregion

	#region Unit
	/// <summary>
	/// 출전 목록대로 영웅을 자리에 세운다. 빈 자리의 영웅은 내린다.
	/// </summary>
	public void make_HeroTeam()
	{
		for(int i = 0; i < m_HeroConList.Count; i++) {
			UnitData t_UnitData = null;
			// Seats beyond the deployed count get null and are emptied.
			if(i < m_FreeCompanyUnitList.Count) {
				t_UnitData = UserMain.instance.get_UnitData(m_FreeCompanyUnitList[i]);
			}

			// 같은 영웅이 다른 자리로 옮긴 경우 다시 세운다.
			if(t_UnitData != null && m_HeroConList[i].unitData == t_UnitData && m_HeroConList[i].listIndex != i) {
				// If this seat already holds the unit but recorded a different listIndex, it is
				// released first, so init_Hero starts from an empty seat.
				m_HeroConList[i].release_Hero();
			}

			if(t_UnitData == null) {
				m_HeroConList[i].release_Hero();
			} else {
				m_HeroConList[i].init_Hero(t_UnitData, i);
			}
		}
	}

	/// <summary>
	/// 선택된 보스를 만든다.
	/// </summary>
	public void make_Monster()
	{
		// Released before the null check, so with no selection the boss is simply removed.
		m_MonCon.release_Monster();

		if(m_SelectFreeCompanyData == null) {
			return;
		}

		m_MonCon.init_Monster(m_SelectFreeCompanyData.freeCompayIndex, m_SelectFreeCompanyData.monIndex, m_SelectFreeCompanyData.currentHp, m_SelectFreeCompanyData.maxHp);
		set_FreeCompanyInGameUI();
	}

	/// <summary>
	/// 보스 초기화(교체) 확정 뒤, 바뀐 보스를 다시 만든다.
	/// </summary>
	public void reset_Boss()
	{
		Send_TapDamage();
		make_Monster();
	}

	public void set_HeroDamage(int _damage)
	{
		// Hero hits outside battle are dropped.
		if(freeCompanyState != FreeCompanyState.FreeCompanyBattle) {
			return;
		}

		m_MonCon.set_Damage(_damage);
	}

	/// <summary>
	/// 보스가 쓰러진 애니가 끝나면 보상을 요청한다. (한번만)
	/// </summary>
	public void set_BossDie()
	{
		// After the first call the state is SendFreeCompanyReward, so later calls for the same
		// kill are ignored.
		if(freeCompanyState != FreeCompanyState.FreeCompanyBattle) {
			return;
		}

		set_FreeCompanyState(FreeCompanyState.SendFreeCompanyReward);
	}

	public void reset_Hp(int _freeCompanyIndex, int _hp, int _maxHp)
	{
		// Stored hp changes only for the selected boss, but the bar below is updated for whatever
		// values were passed in.
		if(m_SelectFreeCompanyData != null && m_SelectFreeCompanyData.freeCompayIndex == _freeCompanyIndex) {
			m_SelectFreeCompanyData.currentHp = _hp;
		}

		if(m_FreeCompanyUI == null) {
			return;
		}

		// Example: 300 / 1200 gives a bar value of 0.25. A maxHp of 0 gives an empty bar instead
		// of a division by zero.
		m_FreeCompanyUI.m_BossHpBar.Value = (_maxHp > 0) ? (float)_hp / (float)_maxHp : 0f;
		m_FreeCompanyUI.m_BossHpText.text = _hp + " / " + _maxHp;
	}
	#endregion

	#region UI
	/// <summary>
	/// 인게임 화면의 영웅 아이콘, 보스 정보, 남은 보스 수를 갱신한다.
	/// </summary>
	public void set_FreeCompanyInGameUI()
	{
		if(m_FreeCompanyUI == null) {
			return;
		}

		List<FreeCompanyInGameUnitIconObj> t_IconList = m_FreeCompanyUI.ingameUnitList;
		for(int i = 0; i < m_FreeCompanyUI.m_HeroIconTrArr.Length; i++) {
			// Icons are created on first need, one under each seat transform, and reused on later
			// refreshes.
			if(t_IconList.Count <= i) {
				GameObject t_IconObj = GameObject.Instantiate(Resources.Load("UI_RH/InGameUI/FreeCompanyInGameUnitIconObj")) as GameObject;
				t_IconObj.transform.parent = m_FreeCompanyUI.m_HeroIconTrArr[i];
				t_IconObj.transform.localScale = Vector3.one;
				t_IconObj.transform.localPosition = Vector3.zero;
				t_IconList.Add(t_IconObj.GetComponent<FreeCompanyInGameUnitIconObj>());
			}

			UnitData t_UnitData = null;
			if(i < m_FreeCompanyUnitList.Count) {
				t_UnitData = UserMain.instance.get_UnitData(m_FreeCompanyUnitList[i]);
			}
			// Empty seats pass null.
			t_IconList[i].set_FreeCompanyInGameUnitIcon(t_UnitData, i, HeroIconDel);
		}

		if(m_FreeCompanyUI.freeCompanyMonIcon == null) {
			GameObject t_MonObj = GameObject.Instantiate(Resources.Load("UI_RH/ListItem/FreeCompanyMonIcon")) as GameObject;
			t_MonObj.transform.parent = m_FreeCompanyUI.m_MonIconTr;
			t_MonObj.transform.localScale = Vector3.one;
			t_MonObj.transform.localPosition = Vector3.zero;
			m_FreeCompanyUI.freeCompanyMonIcon = t_MonObj.GetComponent<FreeCompanyMonIcon>();
		}

		if(m_SelectFreeCompanyData != null) {
			// Integer division: a monIndex of 1234 gives unit table index 123.
			int t_nUnitIndex = m_SelectFreeCompanyData.monIndex / 10;
			m_FreeCompanyUI.freeCompanyMonIcon.set_UnitData(t_nUnitIndex, m_SelectFreeCompanyData.monGradeNum);
			m_FreeCompanyUI.freeCompanyMonIcon.set_ActiveBossMark(true);

			UnitTableData t_UnitTable = TableDataManager.instance.get_UnitTable(t_nUnitIndex);
			m_FreeCompanyUI.m_BossNameText.text = (t_UnitTable != null) ? t_UnitTable.name : string.Empty;

			reset_Hp(m_SelectFreeCompanyData.freeCompayIndex, m_SelectFreeCompanyData.currentHp, m_SelectFreeCompanyData.maxHp);
		}

		// 남은 보스 수 / 전체 보스 수 (0번 대기 보스 제외)
		int t_nTotal = Mathf.Max(m_FreeCompanyList.Count - 1, 0);
		// Example: entries 0 to 3 with bGetItem false, true, false, false give a total of 3 and a
		// left count of 3, shown as "3/3"; entry 0 is never counted.
		int t_nLeft = 0;
		for(int i = 1; i < m_FreeCompanyList.Count; i++) {
			if(m_FreeCompanyList[i].bGetItem == false) {
				t_nLeft++;
			}
		}
		m_FreeCompanyUI.m_ResetCountText.text = t_nLeft + "/" + t_nTotal;

		// Both labels depend on the current state, so the state must be set before this runs to
		// show the right one.
		bool t_bAllClear = freeCompanyState == FreeCompanyState.AllClear;
		m_FreeCompanyUI.m_AllClearObj.SetActive(t_bAllClear);
		m_FreeCompanyUI.m_LeftCountObj.SetActive(!t_bAllClear);
	}

	// 영웅 자리를 누르면 영웅 선택 화면
	void HeroIconDel(FreeCompanyInGameUnitIconObj _obj)
	{
		// Hero selection opens only in battle or all clear.
		if(freeCompanyState != FreeCompanyState.FreeCompanyBattle && freeCompanyState != FreeCompanyState.AllClear) {
			return;
		}

		UIManager.instance.addUIMenu(UI_InfoType.SelectFreeCompanyHero);
	}

	/// <summary>
	/// 영웅 팀의 전투력(DPS), 탭 공격력, 영웅 공격력을 보인다.
	/// </summary>
	public void reset_StatInfo()
	{
		if(m_FreeCompanyUI == null) {
			return;
		}

		float t_fDps = 0f;
		int t_nTap = get_TapDamage();
		int t_nHeroAttack = 0;
		for(int i = 0; i < m_HeroConList.Count; i++) {
			if(m_HeroConList[i].unitData != null) {
				// Hero attack sums STR times multipleNum, while DPS sums each controller's own DPS
				// value.
				int t_nAttack = m_HeroConList[i].unitData.STR * multipleNum;
				t_nHeroAttack += t_nAttack;
				t_fDps += m_HeroConList[i].DPS;
			}
		}

		m_FreeCompanyUI.m_DpsText.text = TextData.FreeCompanyText[0];
		m_FreeCompanyUI.m_DpsTextNum.text = ((int)t_fDps).ToString();
		m_FreeCompanyUI.m_TapAttackText.text = TextData.FreeCompanyText[1];
		m_FreeCompanyUI.m_TapAttackNumText.text = t_nTap.ToString();
		m_FreeCompanyUI.m_HeroAttackText.text = TextData.FreeCompanyText[2];
		m_FreeCompanyUI.m_HeroAttackNumText.text = t_nHeroAttack.ToString();
	}

	// 탭 한번의 대미지는 출전 영웅 힘의 합
	private int get_TapDamage()
	{
		int t_nTap = 0;
		for(int i = 0; i < m_HeroConList.Count; i++) {
			if(m_HeroConList[i].unitData != null) {
				t_nTap += m_HeroConList[i].tapDamage;
			}
		}
		return t_nTap;
	}
	#endregion

	#region Update
	/// <summary>
	/// 인게임 화면의 Update 에서 매 프레임 부른다.
	/// </summary>
	public void update_FreeCompany()
	{
		switch(freeCompanyState) {
		case FreeCompanyState.FreeCompanyBattle:
			for(int i = 0; i < m_HeroConList.Count; i++) {
				m_HeroConList[i].UpdateBattleHero();
			}
			m_MonCon.UpdateBattleMon();

			check_TapAttack();
			break;

		// These states only animate the loaded heroes and the boss; there are no hero attacks or
		// taps.
		case FreeCompanyState.SendFreeCompanyReward:
		case FreeCompanyState.ShowResult:
		case FreeCompanyState.AllClear:
			update_HeroAni();
			m_MonCon.UpdateBattleMon();
			break;

		case FreeCompanyState.DropItem:
			update_HeroAni();
			m_MonCon.UpdateBattleMon();
			update_DropItem();
			break;
		}

		// Compares the enum's underlying values, so the reset countdown shows in FreeCompanyBattle
		// and in every state declared after it.
		if(m_FreeCompanyUI != null && freeCompanyState >= FreeCompanyState.FreeCompanyBattle) {
			m_FreeCompanyUI.m_LeftTimeText.text = TimeManager.instance.getCountDownText(m_ResetTimeData);
		}
	}

	private void update_HeroAni()
	{
		for(int i = 0; i < m_HeroConList.Count; i++) {
			// Heroes that are not yet loaded are skipped.
			if(m_HeroConList[i].bLoadCom) {
				m_HeroConList[i].UpdateAni();
			}
		}
	}

	// 화면 밖(맵)을 누르면 탭 공격
	private void check_TapAttack()
	{
		if(!Input.GetMouseButtonDown(0)) {
			return;
		}

		// Clicks that checkUIEvent reports as hitting the UI do not attack.
		if(CameraManager.instance.checkUIEvent(Input.mousePosition)) {
			return;
		}

		if(!m_MonCon.bLoadCom) {
			return;
		}

		int t_nDamage = get_TapDamage();
		// With no deployed heroes a tap does nothing.
		if(t_nDamage <= 0) {
			return;
		}

		bool t_bCri = UnityEngine.Random.Range(0, 100) < TAP_CRI_PER;
		if(t_bCri) {
			t_nDamage *= TAP_CRI_MULTIPLE;
		}

		// Adds the value that set_Damage returns, not the raw tap damage, to the pending total.
		m_dTapDamage += m_MonCon.set_Damage(t_nDamage, t_bCri, true);
	}

	// 구슬이 차례로 떨어진 뒤 결과를 보인다.
	private void update_DropItem()
	{
		m_fDropTime += Time.deltaTime;

		// A while loop, so all orbs that became due within one long frame are played in that
		// frame.
		while(m_nDropCnt < m_RewardItemList.Count && m_RewardItemList[m_nDropCnt].fallTime <= m_fDropTime) {
			EffectManager.instance.addUIOneShotEffect("mercenary_00", UnitManager.instance.monsterParent, m_RewardItemList[m_nDropCnt].dropPos);
			if(m_FreeCompanyUI != null) {
				PunchScale.Do(m_FreeCompanyUI.m_GetItemIcon.gameObject, Vector3.one, 0.5f);
			}
			m_nDropCnt++;
		}

		// Ends RESULT_WAIT_TIME after the last orb's fall time; with no orbs, ShowResult comes 1
		// second after DropItem starts.
		float t_fEndTime = RESULT_WAIT_TIME;
		if(m_RewardItemList.Count > 0) {
			t_fEndTime += m_RewardItemList[m_RewardItemList.Count - 1].fallTime;
		}

		// Both conditions are needed: every orb must have been shown and the wait must have
		// passed.
		if(m_nDropCnt >= m_RewardItemList.Count && m_fDropTime >= t_fEndTime) {
			set_FreeCompanyState(FreeCompanyState.ShowResult);
		}
	}
	#endregion
}
