/*
 * Drives the world map screen. WorldMapUI keeps a stack of WorldUIData entries, mirrors the top
 * entry into its own fields, and builds a WorldObj map prefab for the shown dungeon type and world
 * number. BringIn, Recycle_BringIn and Load_UI push or restore entries and copy the top one into
 * the fields through set_CurrentWorldMapUIData. When a map is rebuilt, remove_World runs before
 * make_World so the previous map is released and destroyed first. The property setters write each
 * change back into the top entry, which Save_UI stores and check_SameWorldData compares against.
 * WorldObj loads its background texture asynchronously, places a StageObj in each stage slot and
 * sends stage taps to SelectStageEvent, which checks entry and tutorial rules before opening a
 * stage info menu.
 */
using UnityEngine;
using System.Collections.Generic;

/**************************************
 ** WorldMapUI_New.

 **************************************/
public class WorldMapUI : UIBase 
{
	/**************************************
	 ** Public(UI Control) Method 
	 **************************************/
	// WorldMapUI List Accessical Property
	public List<WorldUIData> worldMapUIDataList
	{
		get{ return m_WorldMapUIDataList; }
	}
	/// <summary>
	/// Top of the entry stack: the last element of m_WorldMapUIDataList. It throws on an empty
	/// list, so it must not be read before BringIn, Recycle_BringIn or Load_UI has put an entry in
	/// the list.
	/// </summary>
	private WorldUIData currentWorldMapUIData
	{
		get{ return m_WorldMapUIDataList[m_WorldMapUIDataList.Count - 1]; }
	}

	// NormalDungeon World Num
	public int lastNormalWorldNum
	{
		get{ return m_nLastNormalWorldNum; }
		// Each of the six setters here stores the value in its field and also writes it into the
		// top entry, so changes made by the buttons reach the entry that Save_UI stores and
		// check_SameWorldData compares against.
		set{ 
			m_nLastNormalWorldNum = value;
			currentWorldMapUIData.lastNormalWorldNum = m_nLastNormalWorldNum;
		}
	}
	// Elite World Num
	public int lastEliteWorldNum
	{
        get { return m_nLastEliteWorldNum; }
		set{ 
			m_nLastEliteWorldNum = value;
			currentWorldMapUIData.lastEliteWorldNum = m_nLastEliteWorldNum;
		}
	}
	// WorldMapUI OpenType : Story or Etc
	public WorldOpenType openType 
	{
		get{ return m_OpenType; }
		set{
			m_OpenType = value;
			currentWorldMapUIData.worldOpenType = m_OpenType;
		}
	}
	// Normal Dungeon Or Elite Dungeon
	public DungeonType dungeonType
	{
		get{ return m_DungeonType; }
		set{
			m_DungeonType = value;
			currentWorldMapUIData.dungeonType = m_DungeonType;
		}
	}
	// Clear Stage, Select Stage, Mark Stage
	public StageData markStage
	{
		get{ return m_MarkStage; }
		set{
			m_MarkStage = value;
			currentWorldMapUIData.markStage = m_MarkStage;
		}
	}
	// World Number
	public int worldNum
	{
		get{ return m_nWorldNum; }
		set{
			m_nWorldNum = value;
			currentWorldMapUIData.worldNum = m_nWorldNum;
		}
	}

	// Dismiss :: UI Window Dismiss
	public override void Dismiss()
	{
		base.Dismiss ();
	}

	// Refresh :: UI Data Refresh
	public override void refreshValue()
	{
		// Checks again whether a star reward is waiting and toggles the button shake;
		// set_AchieveAni ignores a repeat of its current state. It then has the current map
		// refresh its per-stage extra reward marks, so m_WorldObj must already exist.
		if (check_GetAchieve ())
		{
			set_AchieveAni (true);
		}
		else
		{
			set_AchieveAni (false);
		}
		m_WorldObj.Refresh_ExtraReward ();
	}

	/**************************************
	 ** Private Method
	 **************************************/
	// BackButton Event
	private void backUI ()
	{
		backPopUp ();
	}

	// Save/Load/Recycle Method
	public override void Save_UI()
	{
		// Stores the whole entry stack as the form's object; Load_UI casts it back to
		// List<WorldUIData>, so the type passed here and the cast there must match.
		m_SaveFormData = new UISaveForm (m_uiInfoType, 0, SortType.Max, null, null, Vector3.zero, m_WorldMapUIDataList);
		GameData.UISaveQueue.Add (m_uiInfoType, m_SaveFormData);
	}
	public override void Load_UI()
	{
		m_WorldMapUIDataList = (List<WorldUIData>)m_SaveFormData.UIObject;

		// A pending next-world request advances the top entry's world by one before the fields are
		// synced, and the flag is cleared so a later load does not advance again. Example: saved
		// world 4 with the flag set loads world 5.
		if (GameData.bNextWorld)
		{
			currentWorldMapUIData.worldNum++;
			GameData.bNextWorld = false;
		}

		set_CurrentWorldMapUIData ();
		remove_World ();
        make_World (currentWorldMapUIData.dungeonType, currentWorldMapUIData.worldNum);
    }
    public override void Recycle_BringIn()
	{
		// Pushes a copy of GameData.WorldUIData as the new top entry; Recycle_Dismiss pops it, so
		// the two calls must stay paired for the previous entry to be on top again afterwards.
		m_WorldMapUIDataList.Add (new WorldUIData (GameData.WorldUIData));

		set_CurrentWorldMapUIData ();
		remove_World ();
		make_World (currentWorldMapUIData.dungeonType, currentWorldMapUIData.worldNum);

		// 가이드 버튼 온오프
		m_GameGuideBtn.gameObject.SetActive(UserMain.instance.checkGuideNavigationList(currentWorldMapUIData.dungeonType));
	}
	public override void Recycle_Dismiss()
	{
		// Pops the top entry without resyncing the fields; if the popped entry held other values,
		// the next BringIn sees the fields differ from the new top entry and rebuilds the map.
		m_WorldMapUIDataList.RemoveAt (m_WorldMapUIDataList.Count - 1);
	}

	// 지금의 WorldUIData로 다시한번 셋팅(Load/Recycle_Bringin에서 사용)
	private void set_CurrentWorldMapUIData ()
	{
        // Copies the top entry into the fields through the setters; since each setter writes the
        // same value back into that entry, the order of these six assignments does not change the
        // result.
        openType = currentWorldMapUIData.worldOpenType;
        dungeonType = currentWorldMapUIData.dungeonType;
		worldNum = currentWorldMapUIData.worldNum;
		lastNormalWorldNum = currentWorldMapUIData.lastNormalWorldNum;
		lastEliteWorldNum = currentWorldMapUIData.lastEliteWorldNum;
		markStage = currentWorldMapUIData.markStage;
	}



	/**************************************
	 ** 월드 맵 열면 새로 생성한다.
	 **************************************/
	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.SetTopUserKind (TopUIType.WorldMap);
		UIManager.instance.hide_BotBtn (false);

		UIManager.instance.m_botUICont.update_ListButton ();

		// 최초 생성
		if (!m_bInit) 
		{
			// Handlers are attached only on the first BringIn, guarded by m_bInit, so later
			// BringIn calls do not register the same handler twice.
			m_LeftWorldBtn.OnClick += LeftWorldBtnUI;
			m_RightWorldBtn.OnClick += RightWorldBtnUI;
			m_NormalStageBtn.OnClick += NormalStageBtnUI;
			m_EliteStageBtn.OnClick += EliteStageBtnUI;
			m_GameGuideBtn.OnClick += GameGuideWindow;
			m_QuickSweepBtn.OnClick += QuickSweepBtnUI;
			m_StarAchieveBtn.OnClick += StarAchieveBtnUI;
			// 성단의 문
			m_DungeonGaugeButton.OnClick += GaugeDugeonBtnUI;
			m_worldInfoBtn.OnClick += TouchWorldInfoBtn;


			GameData.EnterWorldMap = true;

			m_bInit = true;

			// The first entry is a copy of GameData.WorldUIData; it must exist before
			// set_CurrentWorldMapUIData and make_World read the top entry.
			m_WorldMapUIDataList.Add (new WorldUIData (GameData.WorldUIData));

			set_CurrentWorldMapUIData ();


			// 튜토 버튼 추가
			TutoManager.instance.BtnAdd(29, m_StarAchieveBtn.gameObject);
			TutoManager.instance.BtnAdd(36, m_NormalStageBtn.gameObject);
			TutoManager.instance.BtnAdd(37, m_EliteStageBtn.gameObject);
			TutoManager.instance.BtnAdd(44, m_DungeonGaugeButton.gameObject);

			make_World(currentWorldMapUIData.dungeonType, currentWorldMapUIData.worldNum);

			SoundManager.instance.PlayBgm(SoundIndex.BGM_Map);

		}
		// 맵이 바뀌었으면 갱신한다
		else if (!check_SameWorldData ()) 
		{
			// On later BringIn calls the map is rebuilt only when check_SameWorldData finds a
			// difference between the fields and the top entry; otherwise the existing map object
			// is kept.
			set_CurrentWorldMapUIData ();

			remove_World();
			make_World (currentWorldMapUIData.dungeonType, currentWorldMapUIData.worldNum);

		}

		// 맵은 같아도 팀원 뿐만 아니라 출전몬이 바뀌었을수도 잇으니 체크
		if ( !TutoManager.instance.IsPlay && UserMain.instance.normalStageIndex >= 67 && TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_CHOICE_MONLST) ){
			// When no tutorial is running, the player's normal stage index is at least 67 and the
			// TUTO_CHOICE_MONLST flag check passes, this screen is dismissed and the member setup
			// menu is opened instead.
			UIManager.instance.Dismiss_UI ();
            UIManager.instance.addUIMenu (UI_InfoType.SetMemberMonUI);
		}

        // The gauge is refreshed on every BringIn, whether or not the map was rebuilt.
        updateSpDungeonGauge();

        // 가이드 버튼 온오프
        m_GameGuideBtn.gameObject.SetActive(UserMain.instance.checkGuideNavigationList(currentWorldMapUIData.dungeonType));

    }
	// 월드 갱신 데이터를 체크 한다.
	private bool check_SameWorldData()
	{
        // Returns false as soon as any of the six mirrored fields differs from the top entry, as
        // happens after Recycle_Dismiss pops an entry or when the entry is changed through
        // worldMapUIDataList.
        if (dungeonType != currentWorldMapUIData.dungeonType) return false;
        if (worldNum != currentWorldMapUIData.worldNum) return false;
		if (openType != currentWorldMapUIData.worldOpenType) return false;
		if (markStage != currentWorldMapUIData.markStage) return false;
		if (lastEliteWorldNum != currentWorldMapUIData.lastEliteWorldNum) return false;
        if (lastNormalWorldNum != currentWorldMapUIData.lastNormalWorldNum) return false;

        return true;
	}



	/**************************************
	 ** World Data Set
	 **************************************/
	// 맵 오브젝트를 생성한다
	private void make_World (DungeonType _dungeonType, int _worldNum)
	{
		// The prefab path comes from a format string given the folder prefix and the world number;
		// the loaded prefab is instantiated and parented under this UI at its local origin.
		GameObject obj = Instantiate (Resources.Load (string.Format (TextData.StatInfoText [ 7 ], "UI_RH/WorldMapUI/WorldObj_", _worldNum))) as GameObject;

		m_WorldObj = obj.GetComponent<WorldObj> ();
		m_WorldObj.transform.parent = this.transform;
		m_WorldObj.transform.localPosition = Vector3.zero;

		WorldObj world = m_WorldObj.GetComponent<WorldObj> ();
		// The map receives SelectStageEvent as its tap callback, so stage icons call back into
		// this UI.
		world.set_WorldObj (_dungeonType, _worldNum, SelectStageEvent);

		// Title, type sprites, arrows and the selection icon are set only after the map exists,
		// because set_SelectIcon reads stage objects from m_WorldObj.
		set_WorldTitleUI (_dungeonType, _worldNum);
        set_WorldTypeUI (_dungeonType);
        set_WorldArrow (_dungeonType, _worldNum);
		set_SelectIcon (_dungeonType, _worldNum);

		set_StarAchieve ();
	}

	// 맵 타이틀을 설정
	private void set_WorldTitleUI (DungeonType _dungeonType, int _worldNum)
	{
		// A world missing from the table leaves the previous title text in place.
		WorldTableData worldData = TableDataManager.instance.get_WorldTableData (_dungeonType, _worldNum);

		if (worldData != null) {
			m_TitleNameText.text = worldData.worldName;
		}
	}
	// 맵 타입 ( 노멀, 엘리트 ) UI 세팅
	private void set_WorldTypeUI (DungeonType _dungeonType)
	{
        // Normal gets the nOn/nOff button pair and arrow icon 31; any other type gets the elite
        // pair and icon 32.
        if (dungeonType == DungeonType.Normal) {
            m_NormalStageBtnImg.SetSprite (TextData.CommonButton_nOn);
            m_EliteStageBtnImg.SetSprite (TextData.CommonButton_nOff);

			m_LeftWorldBtnImg.SetSprite( TextData.getSpriteName(TextData.CommonIcon, 31 ) );
			m_RightWorldBtnImg.SetSprite( TextData.getSpriteName(TextData.CommonIcon, 31 ) );

        } else {
            m_NormalStageBtnImg.SetSprite (TextData.CommonButton_eOff);
            m_EliteStageBtnImg.SetSprite (TextData.CommonButton_eOn);

			m_LeftWorldBtnImg.SetSprite( TextData.getSpriteName(TextData.CommonIcon, 32 ) );
			m_RightWorldBtnImg.SetSprite( TextData.getSpriteName(TextData.CommonIcon, 32 ) );
        }
    }
    // 왼쪽 / 오른쪽 월드 화살표 세팅
    private void set_WorldArrow (DungeonType _dungeonType, int _worldNum)
	{
		// The left arrow shows for worlds above 1 and the right arrow for worlds below 12; world 1
		// shows only the right arrow and world 12 only the left.
		m_LeftWorldBtn.gameObject.SetActive ((_worldNum > 1) ? true : false);
		m_RightWorldBtn.gameObject.SetActive ((_worldNum < 12) ? true : false);

		// The last index in the world's stage list is taken as its final stage; with no stars on
		// it the right arrow is hidden even below world 12. The list must not be empty.
		List<int> worldstageInfo = TableDataManager.instance.get_WorldStageList(_dungeonType,_worldNum);
		int stageidx = worldstageInfo [worldstageInfo.Count - 1];

		// 스토리 모드는 클리어 전까지 오른쪽 월드 화살표 사용불가
		if (UserMain.instance.get_StageStarNum (stageidx) <= 0) {
			m_RightWorldBtn.gameObject.SetActive (false);
		}
	}
	// 유저가 치고있는 스테이지 세팅
	private void set_SelectIcon (DungeonType _dungeonType, int _worldNum)
	{
		// 클리어 스테이지 카운트
		if ( currentWorldMapUIData.worldOpenType == WorldOpenType.ClearStage ) {
			set_LastScenarioSelectIcon (_dungeonType, _worldNum);
		}
		else 
		{
			// 선택 스테이지를 못받아왔는데 확인하면 무조건 클리어 스테이지
			if (markStage == null) {
				set_LastScenarioSelectIcon (_dungeonType, _worldNum);
			} else {
				// 지금 세팅된 던전 타입과 선택한 스테이지의 던전타입이 다를 수가 잇다
				if (_dungeonType != currentWorldMapUIData.markStage.dungeonType) {
					set_LastScenarioSelectIcon (_dungeonType, _worldNum);
				} else {
					if (_worldNum == currentWorldMapUIData.worldNum) {
						set_MarkStageSelectIcon (_dungeonType, _worldNum);
					}
				}
			}
		}

		// 튜토가 동작중이면 세팅된 SelectIcon을 보여주면 안된다.
		if (TutoManager.instance.IsPlay) {
			// Checked last so a running tutorial overrides whatever the branches above set.
			m_WorldMapSelectObj.gameObject.SetActive (false);
		}
	}
	//클리어 스테이지까지 현재 스테이지를 셀렉된 것처럼 표시
	private void set_LastScenarioSelectIcon (DungeonType _dungeonType, int _worldNum)
	{
		// The player's current stage for this type is highlighted only when it lies in the built
		// world; its stageNum is 1-based and indexes the map's stage objects.
		StageData nowStage = UserMain.instance.get_NowStage (_dungeonType);

		if (_worldNum == nowStage.worldNum) {
			// A stage index with no table row hides the icon and logs an error instead of placing
			// it.
			if (TableDataManager.instance.get_StageTableData(nowStage.stageIndex) == null) {
				m_WorldMapSelectObj.gameObject.SetActive (false);
				Debug.LogError ("Not Found Select Stage:" + _dungeonType + " : " + _worldNum + " : " + nowStage.stageIndex);
			} else {
				m_WorldMapSelectObj.gameObject.SetActive (true);
				m_WorldMapSelectObj.set_SelectImg (m_WorldObj.aStageObj [nowStage.stageNum - 1].transform, _dungeonType, TableDataManager.instance.get_StageTableData(nowStage.stageIndex).stageType);
			}
		}
		else {
			m_WorldMapSelectObj.gameObject.SetActive (false);
		}
	}
	// 선택 스테이지를 셀렉된 것처럼 표시
	private void set_MarkStageSelectIcon (DungeonType _dungeonType, int _worldNum)
	{
		// Hides the icon when there is no mark stage, when it belongs to another dungeon type or
		// when it lies in another world; only a match on both places the icon on its 1-based stage
		// slot.
		if (markStage == null) {
			m_WorldMapSelectObj.gameObject.SetActive (false);
			return;
		}

		if (markStage.dungeonType != _dungeonType) {
			m_WorldMapSelectObj.gameObject.SetActive (false);
			return;
		}

		if (markStage.worldNum == _worldNum) {
			m_WorldMapSelectObj.gameObject.SetActive (true);
			m_WorldMapSelectObj.set_SelectImg (m_WorldObj.aStageObj [ markStage.stageNum - 1 ].transform, _dungeonType, TableDataManager.instance.get_StageTableData(markStage.stageIndex).stageType);
		} else {
			m_WorldMapSelectObj.gameObject.SetActive (false);
		}
	}



	// 월드 오브젝트를 지우고 메모리 릴리즈를 시킨다
	private void remove_World ()
	{
		if (m_WorldObj != null) {
			// Release frees the background asset and the stage objects before the GameObject is
			// destroyed.
			m_WorldObj.Release ();
			Destroy (m_WorldObj.gameObject);
		}
	}



	/**************************************
	 ** Star Achieve
	 **************************************/
	// 현재 보상이 남았는지 표시
	private bool m_bAchieveAni = false;
	/// <summary>
	/// Tracks the last shake state; the early return on an unchanged state keeps a second ObjShake
	/// from being added to the button.
	/// </summary>
	private void set_AchieveAni ( bool _bAni )
	{
		if (m_bAchieveAni == _bAni)
			return;

		m_bAchieveAni = _bAni;

		if (m_bAchieveAni) {
			// Rotation is reset before shaking starts and again after the shake component is
			// destroyed, so the button is upright in either state.
			m_StarAchieveBtn.gameObject.transform.localRotation = Quaternion.identity;
			ObjShake Shake = m_StarAchieveBtn.gameObject.AddComponent <ObjShake> ();
			Shake.set_Shake (15, 3, 1, 0.5f);

			m_AchieveEffectObj.SetActive (true);
		} else {
			Destroy (m_StarAchieveBtn.gameObject.GetComponent <ObjShake> ());
			m_StarAchieveBtn.gameObject.transform.localRotation = Quaternion.identity;

			m_AchieveEffectObj.SetActive (false);
		}
	}

    /**************************************
     ** Touch Event Method
     **************************************/
    // WorldMapUI PopUp Event
    public override void backPopUp()
	{
		// After the base back handling the map object is released and destroyed.
		base.backPopUp ();
		// 뒤로가기를 누르면 백그라운드 이미지 릴리즈를 시키고 월드 오브젝트도 지우게 된다.
		remove_World();
    }

	// 성성 업적 달성 체크
	private bool check_GetAchieve ()
	{
		// 성단별 업적 정보를 받아온다
		List<AchieveTableData> Datas = TableDataManager.instance.get_AchieveTableData (dungeonType, worldNum);

		// 유저데이터 정보를 받아온다
		AchieveData User = UserMain.instance.get_AchieveData((AchieveType)dungeonType , worldNum );

		// No user achievement record means no reward is pending.
		if (User == null) {
			return false;
		}

		// A tier counts when its required count is reached and its bit in rwdIndex is clear.
		// Example: smallNum 2 tests mask 4; with rwdIndex 3 that bit is clear, so a reached tier
		// returns true. An empty table list returns false.
		for (int i = 0; i < Datas.Count; i++) {
			// 업적 달성 수가 내가 달성한 수보다 높거나 같고
			if (Datas [i].achieveCnt <= User.achieveCnt) {
				// 보상을 받지 않았다면
				if (((1 << Datas [i].smallNum) & User.rwdIndex) == 0) {
					return true;
				}
			}
		}

		return false;
	}

    /****************************************
     * @brief 성단의문 게이지 탭 이벤트.  
     ****************************************/
    void GaugeDugeonBtnUI()
    {
        // The special stage opens only when SpDungeonFlag is set and the gauge is at least 100;
        // the stage is looked up by player level and a missing row does nothing. SelectStageEvent
        // opens the normal info menu for it, since only Elite selects the elite one. Otherwise an
        // alert is shown.
        if (UserMain.instance.SpDungeonFlag && UserMain.instance.SpDungeonGauge >= 100)
        {
            StageTableData tableData = TableDataManager.instance.get_SpStageTableData(DungeonType.Sp, SpDungeonType.SpStory, UserMain.instance.playerLv);

            if(tableData != null)
                SelectStageEvent(tableData.stageIndex, DungeonType.Sp);

            return;
        }

        PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[61]);
        return;
    }


    /*************************************
	 * @brief 현재 업적 달성률 체크. 
     ************************************/

    // 유저가 현재 스테이지의 성단 업적과 보상을 볼때
    private void set_StarAchieve ()
	{
		// The shown dungeon type and world are written to GameData first, and both counts are then
		// read using those GameData values.
		GameData.AchieveDungeonType = this.dungeonType;
		GameData.AchieveWorldNum = this.worldNum;

        int nClearStarCount = UserMain.instance.get_ClearWorldStarAchieveCount(GameData.AchieveDungeonType, GameData.AchieveWorldNum);
        int nAllSmallAchieveCount = TableDataManager.instance.get_MaxClearWorldStar(GameData.AchieveDungeonType, GameData.AchieveWorldNum);

        // Cleared stars go first in the format and the world's maximum second.
        m_StarAchieveCountText.text = string.Format(TextData.StatInfoText[11], nClearStarCount, nAllSmallAchieveCount );

        // 별 성단의 보상이 남아있는지 확인한다
        if ( check_GetAchieve() )
		{
			set_AchieveAni ( true );
		}
		else
		{
			set_AchieveAni ( false );
		}
	}

	// 성단 버튼을 누르면 업적 창 띄운다.
	private void StarAchieveBtnUI()
	{
		PopUpManager.instance.addPopDialog( PopUpUI.ClearStarAchievePopUp, new PopupData (PopupType.Notice, string.Empty) );

       
	}


	/**************************************
	 ** LeftWorldButton Event
	 **************************************/
	void LeftWorldBtnUI()
	{
        // The button is hidden at world 1 by set_WorldArrow, so no lower bound is checked here.
        remove_World ();
		worldNum--;
		make_World (dungeonType,worldNum);
	}

	// rightWorldButton
	void RightWorldBtnUI()
	{
        // Builds a table key from the dungeon type shifted left 12 bits plus the next world
        // shifted left 6 bits; from world 3 the world part is 4 << 6 = 256. The entry level is
        // checked before the elite world limit.
        int _selectStageIndex = ((int)dungeonType << 12) + ((worldNum + 1) << 6);
		int enterLevel = TableDataManager.instance.get_WorldTableData(_selectStageIndex).enterLevel;

        if ( enterLevel > UserMain.instance.playerLv )
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.StageUIText[ 13 ], enterLevel));
			return;
		}

		// 최근 엘리트 월드를 사용할 수 잇는지 먼저 체크를 한다
		if (dungeonType == DungeonType.Elite) 
		{
			// Elite worlds past get_MaxEliteWorldNum are refused with a popup naming the next
			// world number.
			if (worldNum + 1 > UserMain.instance.get_MaxEliteWorldNum ())
			{
                PopUpManager.instance.addTimePopDialog(string.Format(TextData.StageUIText[14], worldNum + 1));
				return;
			}
		}

		// The old map is removed before worldNum changes, and the setter writes the new world into
		// the top entry.
		remove_World();
		worldNum++;
		make_World (dungeonType, worldNum);
	}

	/**************************************
	 ** 노멀스테이지버튼 ( 노멀 스테이지로 이동 )
	 **************************************/
	void NormalStageBtnUI()
	{
		if (dungeonType == DungeonType.Normal) 	{ 
			return;
		}
		
		// The elite world is saved before worldNum is overwritten; a stored normal world of 0, the
		// value the WorldUIData constructors set, falls back to the player's current normal world.
		// Example: on elite world 3 with lastNormalWorldNum 0 and progress in normal world 5, this
		// saves 3 and opens normal world 5.
		lastEliteWorldNum = worldNum;
        worldNum = lastNormalWorldNum == 0 ? UserMain.instance.get_NowStage(DungeonType.Normal).worldNum : lastNormalWorldNum;
        dungeonType = DungeonType.Normal;

        remove_World ();
		make_World (DungeonType.Normal, worldNum);
	}
	// 엘리트스테이지버튼 ( 엘리트 스테이지로 이동 )
	void EliteStageBtnUI()
	{
		if (dungeonType == DungeonType.Elite) {
			return;
		}

		// Elite maps are refused until check_1WorldClear passes.
		if (!UserMain.instance.check_1WorldClear ()) {
			PopUpManager.instance.addTimePopDialog (TextData.StageUIText[ 12 ]);
			return;
		}

		// Mirror of the normal switch: the normal world is saved, and lastEliteWorldNum, or
		// current elite progress when it is 0, is opened.
		lastNormalWorldNum = worldNum;
        worldNum = lastEliteWorldNum == 0 ? UserMain.instance.get_NowStage(DungeonType.Elite).worldNum : lastEliteWorldNum;
        dungeonType = DungeonType.Elite;

        remove_World ();
		make_World (DungeonType.Elite, worldNum);
	}



	/**************************************
	 ** 
	 **************************************/
	// 실질적인 스테이지를 선택하면 이벤트 동작
	public void SelectStageEvent ( int _stageIndex, DungeonType _dungeonType )
	{
		// 스테이지 입장 조건체크
		if ( !UserMain.instance.check_EnterStage( new StageData( _stageIndex ) ) ) {
			return;
		}

		// 시나리오 모드의 튜토리얼 체크
        if (!TutoManager.instance.IsPlay && _dungeonType == DungeonType.Normal && _stageIndex != 65){
			TutoManager.instance.Check_TutoStart( _stageIndex -1 );
			if ( TutoManager.instance.IsPlay ) {
				return;
			}
		}

		// The chosen stage is published through GameData.SelectStage before the menu opens; Elite
		// picks the elite info menu and every other type, Sp included, the normal one.
		GameData.SelectStage = new StageData( _stageIndex );

        UIManager.instance.addUIMenu (_dungeonType == DungeonType.Elite ? 
									  UI_InfoType.EliteStageInfoEnter : 
									  UI_InfoType.NormalStageInfoEnter );
    }

	// 맵 아이콘 보여주기
	public void Chueck_ArrowView()
	{
		// Only shows the selection icon; its position is left as set_SelectIcon placed it.
		m_WorldMapSelectObj.gameObject.SetActive( true );
	}


	/// <summary>
	/// Effect shown on the gauge goal while the gauge is full; created once and destroyed when the
	/// gauge is below 100.
	/// </summary>
	GameObject m_spDungeonOnEff;
    /* 성단 게이지 업데이트. */
    private void updateSpDungeonGauge()
    {       
         
        // The whole gauge group follows SpDungeonFlag; with the flag off nothing else here is
        // updated.
        m_SpDungeonObjs.SetActive(UserMain.instance.SpDungeonFlag);

        if( UserMain.instance.SpDungeonFlag ) {
            int nGaugeValue = UserMain.instance.SpDungeonGauge;

            StageTableData data = TableDataManager.instance.get_SpStageTableData(DungeonType.Sp, SpDungeonType.SpStory, UserMain.instance.playerLv);
            // A level with no SpStory row leaves the info text as it is, as in GaugeDugeonBtnUI.
            if (data != null)
                m_SpGaugeInfoText.text = string.Format(TextData.StatInfoText[ 0 ], data.stageName, string.Format(TextData.StageUIText[29], nGaugeValue));

            // The gauge is scaled by 0.01 for the bar and maps the key x from -202 to 202; a gauge
            // of 50 gives 0.5 and x = -202 + 404 * 0.5 = 0, and 100 gives 1 and x 202.
            m_DungeonGauge.Value = UserMain.instance.SpDungeonGauge*0.01f;

            // Icon 35 is used at 100 or more, 34 below.
            int nIconIndex = UserMain.instance.SpDungeonGauge >= 100 ? 35 : 34;
            m_DungeonGaugeGoal.SetSprite(TextData.getSpriteName(TextData.CommonIcon, nIconIndex));


            /* 게이지 바의 위치를 체크. */
            m_DungeonGaugeKeyTrans.localPosition = new Vector3(-202 + 404 * m_DungeonGauge.Value, 0, -1);

            /* 게이지 Max가 되면. 이펙트 on. */
            if ( UserMain.instance.SpDungeonGauge >= 100 ) {
                // Created only when none exists, so repeated BringIn calls do not stack effects;
                // Unity treats a destroyed object as null, so a later full gauge creates a new
                // one.
                if (m_spDungeonOnEff == null)
                {
                    m_spDungeonOnEff = Instantiate( Resources.Load(TextData.UIEffectPath("Sp_DungeonOpen")) ) as GameObject;
                    m_spDungeonOnEff.transform.parent = m_DungeonGaugeGoal.transform;
                    m_spDungeonOnEff.transform.localPosition = new Vector3(0f, -5f, 2f);
                }
	
            }
			else {
				if (m_spDungeonOnEff != null)
					Destroy (m_spDungeonOnEff);
			}
        }
    }


	// 가이드 창
	private void GameGuideWindow ()
	{
		UIManager.instance.addUIMenu( UI_InfoType.GameGuideUI );
	}

    // 퀵 스위프 버튼 이벤트
    private void QuickSweepBtnUI()
    {
        UIManager.instance.addUIMenu(UI_InfoType.QuickSweepUI);
    }

	// 월드 스토리 설명
	private void TouchWorldInfoBtn()
	{
		// The popup title comes from the Normal world table and the story text from the top
		// entry's world number, whatever dungeon type is shown.
		WorldTableData worldData = TableDataManager.instance.get_WorldTableData (DungeonType.Normal, currentWorldMapUIData.worldNum);
		PopUpManager.instance.addPopDialog(PopUpUI.WorldStoryPopUp, new PopupData(PopupType.Notice, worldData.worldName, TextData.get_worldStory(currentWorldMapUIData.worldNum) ) );
	}


	/**************************************
	 ** Private(Component Value) Field
	 **************************************/
	// WorldMapUI_New Component Value
	public TextMesh m_StarAchieveCountText;

	// Star Achieve 버튼 이벤트
	public tk2dUIItem m_StarAchieveBtn;

	// 현재 별의 수에 해당하는 단계에 있는지 여부 이미지 표시
	public tk2dSprite m_BoxBtnImg;

    // 가이드 창
    public tk2dUIItem m_GameGuideBtn;
    // Auto(Quick) Sweep
    public tk2dUIItem m_QuickSweepBtn;

	// 스테이지 선택을 나타내는 이미지
	public WorldMapSelectObj m_WorldMapSelectObj;

	// Normal or Dungeon Btn
	public tk2dUIItem m_NormalStageBtn;
	public tk2dUIItem m_EliteStageBtn;

	// Left or Right Btn
	public tk2dUIItem m_LeftWorldBtn;
	public tk2dUIItem m_RightWorldBtn;

	// WorldName
	public TextMesh m_TitleNameText;

	// Direction Arrow Img
	public tk2dSprite m_LeftWorldBtnImg;
	public tk2dSprite m_RightWorldBtnImg;
	public tk2dSprite m_NormalStageBtnImg;
	public tk2dSprite m_EliteStageBtnImg;
	public tk2dSprite m_NormalStageTextImg;
	public tk2dSprite m_EliteStageTextImg;

	/* 성단의 문 */
	public GameObject m_SpDungeonObjs;
	public tk2dUIProgressBar m_DungeonGauge;
    public TextReSize m_SpGaugeInfoText;
	public Transform m_DungeonGaugeKeyTrans;
	public tk2dSprite m_DungeonGaugeGoal;
	public tk2dUIItem m_DungeonGaugeButton;

	// 업적 보상을 받을수 있는지에 대한 연출
	public GameObject m_AchieveEffectObj;

	// 월드 스토리 설명 버튼
	public tk2dUIItem m_worldInfoBtn;

    /**************************************
     ** WorldMapUI_New Field
     **************************************/
    // WorldMapUIList
	private List<WorldUIData> m_WorldMapUIDataList = new List<WorldUIData> ();

    /// <summary>
    /// The map object currently under this UI, set by make_World and released by remove_World.
    /// </summary>
    private WorldObj m_WorldObj;

	// 몇 단계 ( 몇 번째 세계인지 ) 
	private int m_nWorldNum;

	// 어떤 경로로 들어왔는지에 대한 정보
	private WorldOpenType m_OpenType;

	// 선택한 스테이지
	private StageData m_MarkStage;

    // 타이틀창에서 선택한 스테이지
    private StageData m_EnterStage;

    //엘리트 혹은 노멀중 어떤던전인지?
    private DungeonType m_DungeonType;

	// 노멀월드에서 엘리트월드로 넘어갓을때 다시 노말로 돌아올시 어떤 스테이지로 가게될지
	private int m_nLastNormalWorldNum;

	// 엘리트월드에서 노멀월드로 넘어갓을때 다시 월드로 돌아올시 어떤 월드 맵으로 갈지
	private int m_nLastEliteWorldNum;
}


/**************************************
 ** WorldUIData Data class
 **************************************/
public class WorldUIData
{
	private WorldOpenType	m_WorldOpenType;
	private DungeonType		m_DungeonType;
	private int	m_nWorldNum;
	private StageData m_MarkStage;
	private StageData m_EnterStage;
	private int m_nLastNormalWorldNum;
	private int m_nLastEliteWorldNum;

	/// <summary>
	/// Builds an entry from a stage index: type and world come from that stage, which also becomes
	/// the mark stage. Both last-world values start at 0, which the normal and elite switches read
	/// as unset.
	/// </summary>
	public WorldUIData ( WorldOpenType _worldOpenType , int _stageIndex )
	{
		m_WorldOpenType = _worldOpenType;
		StageData stageData = new StageData (_stageIndex);
		m_DungeonType = stageData.dungeonType;
		m_nWorldNum = stageData.worldNum;
		m_MarkStage = stageData;
		m_EnterStage = null;
		m_nLastNormalWorldNum = 0;
		m_nLastEliteWorldNum = 0;
	}
	/// <summary>
	/// Opens at the player's current world for the given type, with no mark stage.
	/// </summary>
	public WorldUIData ( WorldOpenType _worldOpenType , DungeonType _dungeonType)
	{
		m_WorldOpenType = _worldOpenType;
		m_DungeonType = _dungeonType;
		m_nWorldNum = UserMain.instance.get_NowStage (m_DungeonType).worldNum;
		m_MarkStage = null;
		m_EnterStage = null;
		m_nLastNormalWorldNum = 0;
		m_nLastEliteWorldNum = 0;
	}
	public WorldUIData ( WorldOpenType _worldOpenType , DungeonType _dungeonType, int _worldNum, StageData _markStage, StageData _enterStage, int _lastNormalWorldNum, int _lastEliteWorldNum )
	{
		m_WorldOpenType = _worldOpenType;
		m_DungeonType = _dungeonType;
		m_nWorldNum = _worldNum;
		m_MarkStage = _markStage;
		m_EnterStage = _enterStage;
		m_nLastNormalWorldNum = _lastNormalWorldNum;
		m_nLastEliteWorldNum = _lastEliteWorldNum;
	}
	/// <summary>
	/// Copies field by field; markStage and enterStage end up referring to the same StageData
	/// objects as the source.
	/// </summary>
	public WorldUIData ( WorldUIData _data )
	{
		m_WorldOpenType = _data.worldOpenType;
		m_DungeonType = _data.dungeonType;
		m_nWorldNum = _data.worldNum;
		m_MarkStage = _data.markStage;
		m_EnterStage = _data.enterStage;
		m_nLastNormalWorldNum = _data.lastNormalWorldNum;
		m_nLastEliteWorldNum = _data.lastEliteWorldNum;
	}

	public WorldOpenType worldOpenType
	{
		get{ return m_WorldOpenType; }
		set{ m_WorldOpenType = value; }
	}
    public DungeonType dungeonType
	{
		get{ return m_DungeonType; }
		set{ m_DungeonType = value; }
	}
	public int worldNum
	{
		get{ return m_nWorldNum; }
		set{ m_nWorldNum = value; }
	}
	public StageData enterStage
	{
		get{ return m_EnterStage; }
		set{ m_EnterStage = value; }
	}
	public StageData markStage
	{
		get{ return m_MarkStage; }
		set{ m_MarkStage = value; }
	}
	public int lastNormalWorldNum
	{
		get{ return m_nLastNormalWorldNum; }
		set{ m_nLastNormalWorldNum = value; }
	}
	public int lastEliteWorldNum
	{
		get{ return m_nLastEliteWorldNum; }
		set{ m_nLastEliteWorldNum = value; }
	}
	public void refresh_Data ()
	{

	}
}

/**************************************
 ** WorldObj Class.
 **************************************/
public class WorldObj : MonoBehaviour
{
	/**************************************
	 ** Public Method
	 **************************************/
	// StageObj List Access Property
	public StageObj[] aStageObj
	{
		get{ return m_aStageObj; }
	}
	// Stage Num
	public int worldNum
	{
		get{ return m_nWorldNum; }
	}

	/**************************************
	 ** Set World Obj Method
	 **************************************/
	public void set_WorldObj ( DungeonType _dungeonType, int _worldNum, StageEventDel _del )
	{
		// The world number is stored first because mapIdx reads it through worldNum; the
		// background stays hidden until the texture callback shows it.
		m_nWorldNum = _worldNum;
		m_BackImg.gameObject.SetActive(false);

		// Backgrounds repeat every four worlds and elite ones are offset by 100: world 5 gives 1,
		// world 8 gives 4, elite world 6 gives 102.
		int mapIdx = ( worldNum - 1 ) % 4 + 1;
		if (_dungeonType == DungeonType.Elite) {
			mapIdx += 100;
		}


		// The asset name is kept so Release can free it; the callback can arrive after this method
		// returns.
		m_sMapAssetName = AssetManager.instance.LoadWorldMapTex(mapIdx, worldMapImgLoadComDel);


		// Slots are filled from the Normal stage list even for elite maps; the second list
		// supplies elite stage indexes, and for a Normal map both calls take the same arguments.
		List<int> stageIndexList = TableDataManager.instance.get_WorldStageList (DungeonType.Normal, _worldNum);

        List<int> eliteStageIndex = TableDataManager.instance.get_WorldStageList(_dungeonType, _worldNum);

        m_aStageObj = new StageObj[m_aStageTr.Length];
			
        // The StageObj prefab is loaded once per WorldObj and reused for every slot.
        if (stageObj == null)
            stageObj = Resources.Load("UI_RH/WorldMapUI/StageObj");

		// Counts elite indexes used so far; each Boss-type normal stage takes the next one in
		// order.
		int eliteStageCount = 0;
		for (int i = 0; i < stageIndexList.Count; i++) 
		{
			// Stages beyond the number of slot transforms end the loop; unused array entries stay
			// null, which Refresh_ExtraReward and Release skip.
			if (m_aStageObj.Length <= i) {
				return;
			}

			m_aStageObj[i] = (Instantiate(stageObj) as GameObject).GetComponent<StageObj>();

			// 엘리트 던전에서 가져온 스테이지가 보스스테이지면 대표스테이지로 바꾼다
			int stageIndex = stageIndexList[i];
			if (_dungeonType == DungeonType.Elite && TableDataManager.instance.get_StageTableData (stageIndex).stageType == StageType.Boss) {
				// When elite indexes run out, warnings are logged and the normal stage index is
				// kept for that slot.
				if (eliteStageIndex.Count <= eliteStageCount) {
					Debug.LogWarning("stageIndexList.Count:"+eliteStageIndex.Count);
					Debug.LogWarning("eliteStageIndex:"+eliteStageCount);
					Debug.LogWarning("Over StageCount Error:" + _dungeonType + " : " + _worldNum);
				} else {
					stageIndex = eliteStageIndex[eliteStageCount];
					++eliteStageCount;
				}
			}

			StageTableData stageData = TableDataManager.instance.get_StageTableData (stageIndex);
			int stageStarNum = UserMain.instance.get_StageStarNum ( stageIndex );
			m_aStageObj[i].set_StageIcon( _dungeonType, stageData.stageType, stageData.stageIndex, stageStarNum, _del );

			// Each icon is parented to its slot transform at local origin.
			m_aStageObj[i].gameObject.transform.parent = m_aStageTr[i];
			m_aStageObj[i].gameObject.transform.localPosition = Vector3.zero;

			// 튜토리얼 버튼 추가
			TutoManager.instance.BtnAdd(10000 + stageIndex, m_aStageObj[i].GetStageObject().gameObject);
        }
		
	}

	// 부가 보상 가능한지 여부를 갱신시킨다.
	public void Refresh_ExtraReward()
	{
		for (int i = 0; i < aStageObj.Length; i++) {
			if (aStageObj [i] != null) {
				aStageObj[i].Refresh_ExtraReward();
			}
		}
	}

	/**************************************
	 ** Release 월드 맵 배경 이미지 릴리즈
	 **************************************/
	public void Release ()
	{
		// The flag is set before the asset is released so a texture callback arriving later does
		// not show it.
		m_bRelease = true;

		AssetManager.instance.ReleaseAsset(m_sMapAssetName);

		if (m_aStageObj != null) {
			for (int i = 0; i < m_aStageObj.Length; i++) {
                
                if (m_aStageObj[i] != null) {
					m_aStageObj[i].Release();
				}
			}
		}
	}
    
    /**************************************
	 ** 맵 텍스쳐 로딩 이벤트.
	 **************************************/
	
	private void worldMapImgLoadComDel( string _imgName )
	{
		// Shows the texture only if Release has not run and the sprite still exists, then hides
		// the loading indicator; a late callback changes nothing.
		if (!m_bRelease && m_BackImg != null) {
			m_BackImg.gameObject.SetActive(true);
			m_BackImg.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_imgName), tk2dBaseSprite.Anchor.MiddleCenter, m_BackImg.transform);
            UIManager.instance.showLoading(false);
		}

	}


	void OnDestroy()
	{
		// Clears the background sprite and drops the references to the stage objects and the
		// prefab.
		if (m_BackImg != null) {
			m_BackImg.Clear();
			m_BackImg = null;
		}

		if (m_aStageObj != null) {
			for (int i = 0; i < m_aStageObj.Length; i++) {
				if (m_aStageObj[i] != null) {
					m_aStageObj[i] = null;
				}
			}
			m_aStageObj = null;
		}

        stageObj = null;
	}

    

    /**************************************
	 ** 월드 오브젝트.
	 **************************************/
    public tk2dSpriteFromTexture	m_BackImg;
	/// <summary>
	/// Slot transforms set on the prefab; their count sizes m_aStageObj and caps how many stages
	/// are placed.
	/// </summary>
	public Transform[]				m_aStageTr;

	// Stage Num
	private int m_nWorldNum;
	// Stage Object List
	private StageObj[] m_aStageObj;

	private string m_sMapAssetName;

	private bool m_bRelease;

    

    private UnityEngine.Object stageObj;
   
}
