/*
 * Runs the dungeon lobby screen, where each DungeonMapType is a clickable object placed in 3D on
 * map 1. BringIn sets the camera and loads map 1 if needed, then a polling coroutine waits for the
 * map before placing the buttons and playing a camera animation. Update turns a mouse press and
 * release on the same object into TouchUIObj. TouchUIObj checks the tutorial step and the level
 * gate, sometimes waits for a server reply, and then RunUIOpenAni moves the camera toward the
 * button. The end of that tween calls openUI to show the selected menu. Buttons are stored in
 * DungeonMapType order, so list index i always matches type i.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_DungeonMain : UIBase {

	public GameObject m_btnObj;

	DungeonMapType m_selectType;

	/// <summary>
	/// False until the first camera animation plays. Later loads play the Battle1 animation instead
	/// of Round1.
	/// </summary>
	bool m_bAniPlay;


	#region View
	List<Dungeon_UIBtn> m_DungeBtns = new List<Dungeon_UIBtn> ();

	public GameObject m_TouchLockObj;

	/// <summary>
	/// True while a map load is pending, so OnEnable can restart the polling coroutine. Unity stops
	/// coroutines when the object is deactivated.
	/// </summary>
	bool checkEnableLoadingEnd = false;

	#endregion

	#region public
	public override void BringIn ()
	{
		base.BringIn ();
		UIManager.instance.hide_BotBtn(false);
		UIManager.instance.BotUiCont.update_ListButton ();
		UIManager.instance.SetTopUserKind (TopUIType.GoBell_Gold_WtBell);
		// The field of view is 30 by default, 36 for 4:3 screens and 33 for 3:2 screens. backPopUp
		// restores it to 52.
		float fov = 30f;
		switch (UIManager.instance.resolutionType) {
		case ResolutionType.Resolution4_3:
			fov = 36f;break;
		case ResolutionType.Resolution3_2:
			fov = 33f;break;
		}

		CameraManager.instance.mainCamera.fieldOfView = fov;

		if(CastleManager.instance.nowMapID != 1)
		{
			UIManager.instance.showLoading(true);
			CameraManager.instance.endBattle();

			CastleManager.instance.releaseMap();
			CastleManager.instance.LoadMap(1);

			checkEnableLoadingEnd = true;
			StartCoroutine(checkLoadingEnd());
		}
		else
		{

		
			if(CastleManager.instance.isMapInfo())
			{

				CameraManager.instance.setMainCameraTrans(CastleManager.instance.MapCameraTrans(GameData.MapCameraTransNo));

			}
		}



		// makeBtn runs only on the first BringIn because it creates and adds buttons. Calling it
		// again would append duplicates after the indices that refreshValue and initBtn use. Later
		// visits release the touch lock set while opening a menu.
		if (! m_bInit) {
	
			m_bInit = true;

			makeBtn();

		} else {


			set_TouchLock (false);
			refreshValue ();
		}




	}


	/// <summary>
	/// Locking shows the blocking object and marks the UI animation as Run. Unlocking hides the
	/// object and marks it End.
	/// </summary>
	void set_TouchLock(bool _bLock)
	{
		m_bTouchLock = _bLock;
		m_TouchLockObj.SetActive (_bLock);

		m_UIAniState = _bLock ? UIAniState.Run : UIAniState.End;
	}
	
	#region Refresh

	public override void refreshValue ()
	{
		base.refreshValue ();

		// This indexes m_DungeBtns by type, so it needs makeBtn to have filled all
		// DungeonMapType.Max entries.
		for (int i = 0; i < (int)DungeonMapType.Max; i++) {
			m_DungeBtns[i].updateBtn(getEnterLv((DungeonMapType)i));
		}

	}

	#endregion
	

	
	#region BackPopUp
	public override void backPopUp ()
	{
		base.backPopUp ();

		CameraManager.instance.endBattle ();
		CastleManager.instance.releaseMap ();

		CameraManager.instance.mainCamera.fieldOfView = 52f;

	}
	#endregion
	
	#region Save_Load
	public override void Save_UI ()
	{
		m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero, null);
		GameData.UISaveQueue.Add (m_uiInfoType, m_SaveFormData);

		CameraManager.instance.endBattle ();


	}

	public override void Load_UI ()
	{
		base.Load_UI ();


		// openUI sets this flag for the Guardian path. The first load after that path clears it
		// and leaves the loading display as it is.
		if (GameData.FreeCompanyOut) {

			GameData.FreeCompanyOut = false;
			return;
		}

		UIManager.instance.showLoading(false);
	
	}
	#endregion

	
	void OnEnable()
	{
		if (checkEnableLoadingEnd) {
			StartCoroutine(checkLoadingEnd());
		}
	}
	#endregion

	void makeBtn()
	{
		GameObject buttonObj = null;
		
		
		Transform pTrans = this.transform;

		// Buttons are added in enum order, which is how an index doubles as a DungeonMapType
		// everywhere else in this class.
		for (int i = 0; i<(int)DungeonMapType.Max ; i++) {
			buttonObj = (GameObject)Instantiate (m_btnObj);
			buttonObj.transform.parent = pTrans;

			Dungeon_UIBtn dbtn = buttonObj.GetComponent<Dungeon_UIBtn>();

			m_DungeBtns.Add(dbtn);
		}
	}
	
	IEnumerator  checkLoadingEnd()
	{
		while(true)
		{			
			// Checks for the map every 0.1 seconds and stops after the first check that finds it.
			yield return new WaitForSeconds(0.1f);
			
			if(CastleManager.instance.isMapInfo())
			{
				UIManager.instance.loadingCancle();
				UIManager.instance.showLoading(false);

				CameraManager.instance.setMainCameraTrans(CastleManager.instance.MapCameraTrans(GameData.MapCameraTransNo));

				//btn
				initBtn(CastleManager.instance.get_mapObj().GetComponent<DungeonMapPosData>());
				
				checkEnableLoadingEnd = false;

				if(!m_bAniPlay)
					CastleManager.instance.playGameCameraAni(BattleRound.Round1);
				else
					CastleManager.instance.playGameCameraAni(CastleManager.CameraAni.Battle1);

				m_bAniPlay = true;

				break;
			}
		}
	}

	/// <summary>
	/// 버튼별 포지션과 좌표를 읽어옴
	/// </summary>
	/// <param name="pDungeonPosData">맵 정보</param>
	void initBtn(DungeonMapPosData pDungeonPosData)
	{
		for (int i = 0; i<(int)DungeonMapType.Max ; i++) {

			m_DungeBtns[i].setBtn(pDungeonPosData.DungeonObjPos[i], pDungeonPosData.DungeonEffectObjs[i], (DungeonMapType)i);

			if (TutoManager.instance.IsPlay) {
				// In a tutorial, each button is registered under id 17 plus its enum index.
				TutoManager.instance.BtnAdd(17 + i, m_DungeBtns[i].UIObj).SetPosChangeFlag(false).SetViewCamera(CameraManager.instance.mainCamera).ChangeArrowPos = new Vector3(47f, 48f, 0f);
			}

		}

		refreshValue ();

	}

	bool m_bTouchLock;
	void Update () {
		
		// A press counts only when it is not over UI, or always while a tutorial plays. Objects on
		// the GUI layer are ignored.
		if(Input.GetMouseButtonDown(0))
		{
			if(!CameraManager.instance.checkUIEvent(Input.mousePosition)
				|| TutoManager.instance.IsPlay)
			{
				

				m_selectObj = CameraManager.instance.check_TouchObj();
				if (m_selectObj != null) {

					if(m_selectObj.layer == LayerMask.NameToLayer(TextData.GUILayer) ){
						m_selectObj = null;
						return;
					}

					// The first scale seen for an object is stored, and each press starts from
					// that scale. This way, repeated presses cannot shrink the object further and
					// further.
					if (!m_BtnScaleDic.ContainsKey (m_selectObj)) {
						m_BtnScaleDic.Add(m_selectObj, m_selectObj.transform.localScale);
					}
					m_selectObj.transform.localScale = m_BtnScaleDic[m_selectObj];

					m_selObjScale = m_BtnScaleDic[m_selectObj];

					TransAni.Scale(m_selectObj).set(m_selObjScale * 0.9f,0.2f);

				}
				return;
			}

		}

		
		// The press scale is undone first. The action fires only if the release lands on the same
		// object that was pressed.
		if (Input.GetMouseButtonUp (0) && m_selectObj != null) {
			m_selectObj.transform.localScale = m_selObjScale;
			if(!CameraManager.instance.checkUIEvent(Input.mousePosition)
				|| TutoManager.instance.IsPlay)
			{
				GameObject touchObj = CameraManager.instance.check_TouchObj();
				
				if (touchObj != null) {
					
					if(touchObj == m_selectObj)
						TouchUIObj(m_selectObj);
				}
			}

			m_selectObj = null;
		}
	}

	GameObject m_selectObj;
	Vector3 m_selObjScale;

	Dictionary<Object, Vector3> m_BtnScaleDic = new Dictionary<Object, Vector3>();

	void TouchUIObj(GameObject touchObj)
	{
		if (m_bTouchLock) {
			return;
		}

		// 토토리얼 버튼 체크
		bool TFlag = true;
		// During a tutorial, only the object the current TOUCH_BTN step expects is accepted, and
		// touching it advances the tutorial. Any other touch is dropped.
		if(TutoManager.instance.IsPlay)
		{
			TFlag = false;
			TutoData tdat = TutoManager.instance.TutoNowData;
			
			if(tdat.kind == TutoKind.TOUCH_BTN)
			{
				if(tdat.touchObj.Obj == touchObj)
				{
					TFlag = true;
					TutoManager.instance.TutoNext();
				}
			}
		}
		
		if(!TFlag)
		{
			return;
		}

		for(int i = 0; i<m_DungeBtns.Count;i++)
		{
			if(m_DungeBtns[i].UIObj == touchObj)
			{
				
				m_selectType = (DungeonMapType)i;
				
				switch(m_selectType)
				{
				case DungeonMapType.TimeTower :
					TimeDungeonBtnUI();
					break;
				case DungeonMapType.Market :
					// The Market level comes from the table, the same source getEnterLv uses, so
					// the gate and the displayed level agree.
					if(checkMenuEnter(TableDataManager.instance.getDungeonShopOpenLv(), 6))
					{
						RunUIOpenAni();
					}
					break;
				case DungeonMapType.EquipDungeon :
					EquipDungeonBtnUI();
					break;
				case DungeonMapType.Evdafen :
					EvdafenBtnUI();
					break;
				case DungeonMapType.DayDungeon :
					DailyDungeonBtnUI();
					break;
				case DungeonMapType.RankBattle :
					m_RankBattleBtnUI();
					break;
				case DungeonMapType.Alchemy :
					TownBtnUI();
					break;
				case DungeonMapType.Guardian :
					FreeCompanyUI();
					break;
				case DungeonMapType.NetMode :
					NetModeUI();
					break;
				}

				break;

			}
		}
		
	}
	
	
	/// <summary>
	/// The second argument is passed through to PopUpManager along with the level. Each menu passes
	/// its own value.
	/// </summary>
	bool checkMenuEnter(int nLimitLv, int nKeepOutIndex)
	{


		return PopUpManager.instance.checkMenuEnter (nLimitLv, nKeepOutIndex);
	}
	


	/// <summary>
	/// Returns the level needed to enter, or 0 when already unlocked. Example: at player level 20,
	/// Evdafen returns 25 while TimeTower (17) returns 0.
	/// </summary>
	int getEnterLv(DungeonMapType _type)
	{

		int lv = 0;

		switch(_type)
		{
		case DungeonMapType.TimeTower :

			lv = 17;
			break;
		case DungeonMapType.Market :
			lv = TableDataManager.instance.getDungeonShopOpenLv ();
			break;
		case DungeonMapType.EquipDungeon :
			lv = 15;
			break;
		case DungeonMapType.Evdafen :
			lv = 25;
			break;
		case DungeonMapType.DayDungeon :
			lv = 13;
			
			break;
		case DungeonMapType.RankBattle :
			lv = 12;
			
			break;
		case DungeonMapType.Alchemy :
		{

			lv = 30;
		}
			break;
		case DungeonMapType.Guardian : {
			lv = 9;
			break;
		}
		case DungeonMapType.NetMode :
		{
			lv = 28;
		}
			break;
		}

		return lv > UserMain.instance.playerLv ? lv : 0;
	}
	
	#region Button

	
	void DailyDungeonBtnUI()
	{
		if (checkMenuEnter (13, 1)){

			RunUIOpenAni ();
		}
	}
	
	void EquipDungeonBtnUI()
	{
		if (checkMenuEnter (15, 2)){
			
			RunUIOpenAni ();
		}
	}
	
	void TimeDungeonBtnUI()
	{
		if (checkMenuEnter (17, 10)) {

			RunUIOpenAni ();

		}
	}
	
	
	
	void EvdafenBtnUI()
	{
		if (checkMenuEnter (25, 3)){

			RunUIOpenAni ();
		}
	}
	
	/// <summary>
	/// Paths that need server data lock touch before sending, so more taps are ignored until the
	/// reply arrives and starts the camera move.
	/// </summary>
	void m_RankBattleBtnUI()
	{
		if (checkMenuEnter (12, 0)) {
			
			set_TouchLock(true);
			NetManager.instance.Send_PvpEnter (reciveRankBattleData);
		}
	}
	
	void reciveRankBattleData(Dictionary<string,object> _pData)
	{
		RankBattleManager.instance.setRankUserBattleData(_pData);

		RunUIOpenAni ();
		
	}
	
	void FreeCompanyUI()
	{
		if (checkMenuEnter(9, 9)) {

			set_TouchLock(true);
			
			NetManager.instance.Send_FreCmyEnter(false, Receive_FreeCmyEnter);

		}
	}

	void Receive_FreeCmyEnter(Dictionary<string,object> _data)
	{

		FreeCompanyManager_2.instance.Receive_FreeCompanyEnter(_data);
		RunUIOpenAni ();
	}


	void TownBtnUI()
	{
		if (checkMenuEnter (30, 7)) {

			set_TouchLock(true);
			NetManager.instance.Send_TownEnter(recive_TownData);

		}
	}
	
	void recive_TownData(Dictionary<string,object> _pData)
	{
		TownManager.instance.Receive_Town(_pData);
		RunUIOpenAni ();
	}


	void NetModeUI()
	{
		if (checkMenuEnter (28, 11)) {

			RunUIOpenAni ();
		}
	}
	
	#endregion


	/// <summary>
	/// The camera is aimed with LookAt only to read the target angles, then its rotation is
	/// restored so the tween starts from the current view. It moves 60% of the way toward the
	/// button. For example, from (0,10,0) toward (10,0,0) it ends at (6,4,0), and openUI runs when
	/// the 0.8-second rotation ends.
	/// </summary>
	void RunUIOpenAni()
	{
		set_TouchLock (true);

		GameObject target = m_DungeBtns [(int)m_selectType].UIObj;
		Vector3 tpos = target.transform.position;
		Quaternion lookqt = CameraManager.instance.m_mainCameraTrans.rotation;
		CameraManager.instance.m_mainCameraTrans.LookAt (tpos);

		Vector3 goRotate = CameraManager.instance.m_mainCameraTrans.rotation.eulerAngles;


		Vector3 goPos = Vector3.Lerp (CameraManager.instance.m_mainCameraTrans.position, tpos, 0.6f);
		CameraManager.instance.m_mainCameraTrans.rotation = lookqt;

		TransManager.instance.Get (CameraManager.instance.mainCameraTrans.gameObject, false).Rotation.set
			(goRotate, .8f, openUI);
		
		TransManager.instance.Get (CameraManager.instance.mainCameraTrans.gameObject, false).position.set (goPos, .8f);
	}

	void openUI(Trans _trans)
	{
		switch(m_selectType)
		{
		case DungeonMapType.TimeTower :
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.TimeTowerUI);
			
			break;
		case DungeonMapType.Market :
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.LobbyShopUI);
			break;
		case DungeonMapType.EquipDungeon :
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.EquipDungeon);
			break;
		case DungeonMapType.Evdafen :
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.EvdafenUI);
			break;
		case DungeonMapType.DayDungeon :
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.DailyDungeon);
			break;
			
		case DungeonMapType.RankBattle :
			
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.RankBattle_Main);
			break;
			
		case DungeonMapType.Alchemy :
			
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.TownUI);
			break;
			
		case DungeonMapType.Guardian :
		{
			// Guardian starts the free company mode directly instead of adding a menu. It sets the
			// flag that the next Load_UI consumes.
			GameData.FreeCompanyOut = true;
			FreeCompanyManager_2.instance.startFreeCompany();
			break;
		}
		case DungeonMapType.NetMode :
		{
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.NetDungeonMainUI);
			break;
		}
		}
	}



}
