/*
 * Runs scripted tutorials as a list of steps loaded from a localized JSON table, through one
 * global instance. LoadData turns each JSON row into a TutoData. The row's kind decides how
 * TutoNext presents it: a talk line, an arrow on a registered button, a timed delay or a
 * reservation. Its Start, Update and End numbers pick handlers from the TutoEvent table.
 * TutoNowIndex is the shared cursor: entry points such as TutoStart, TutoStoryStartCheck, queued
 * level-up keys and reservations place it on a start-point row and call TutoNext, and each step
 * then advances through Update (a touch on the target or an expired DelayTimer), through a handler
 * that calls TutoNext, or through outside calls such as NetRecvNext. TutoEnd puts the cursor back
 * to -1, destroys the overlay objects and may chain into the next queued tutorial, while bits in
 * UserMain's m_TtlFlg record which one-time tutorials have already started.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutoManager : MonoBehaviour {
    public const bool DebugLogShow = false;
    public static class BtnIndex { public const int MISSION_BTN = 20000; }   // 미션 버튼 = MISSION_BTN + 미션 idx
    /// <summary>
    /// Touch targets for TOUCH_BTN steps, keyed by the index a step stores in TouchIndex; BtnAdd
    /// replaces any object already registered under the same index.
    /// </summary>
    public Dictionary<int, TutoBtnClass> TutoObject = new Dictionary<int, TutoBtnClass>();
    /// <summary>
    /// Rows of every tutorial in JSON order; TutoNext walks from a TUTO_STARTPOINT row onward until
    /// a TUTO_END row calls TutoEnd. LoadData fills it only while it is empty.
    /// </summary>
    public List<TutoData> TutoDataList = new List<TutoData>();
    /// <summary>
    /// Maps a start-point row's Text to that same row object, so a named tutorial can be found in
    /// TutoDataList by reference; a duplicate key keeps the later row.
    /// </summary>
    public Dictionary<string, TutoData> StoryTutoPoint = new Dictionary<string, TutoData>();
    /// <summary>
    /// Handler table filled in LoadData. A JSON number of 1000 or more is looked up by its
    /// thousands (9047 uses entry 9000), while the full number is stored and passed to the handler
    /// as its index.
    /// </summary>
    public Dictionary<int, voidDelTutoData> TutoEvent = new Dictionary<int, voidDelTutoData>();
    public Queue<string> GameEndCallTutoList = new Queue<string>();

    /// <summary>
    /// Called by TutoEnd after the overlay objects are gone; BattleStart clears it.
    /// </summary>
    public voidDel TutoEndDel;

    /// <summary>
    /// Cursor into TutoDataList. -1 means no tutorial is running; TutoNext moves it forward and
    /// TutoInit puts it back to -1.
    /// </summary>
    public int TutoNowIndex = -1;
    public string TutoKey = string.Empty;
    /// <summary>
    /// Keys of tutorials waiting to run once nothing is playing. TutoLvUpCheck fills it and
    /// LevelLvUpTutoPlayCheck takes one key per call.
    /// </summary>
    Queue<string> LvUpTutoKey = new Queue<string>();

    /// <summary>
    /// Keys recorded by TUTO_RESERVATION steps. TutoReservationStart runs a key once and removes
    /// it, and TutoEnd holds back queued level-up tutorials while any key remains.
    /// </summary>
    Dictionary<string, bool> TutoReservationData = new Dictionary<string, bool>();
    public string TutoTestString = string.Empty;

    /// <summary>
    /// Overlay objects built from Resources prefabs that survive scene loads. The arrow shows for
    /// TOUCH_BTN and ARROW_DELAY steps, the block for every kind but TUTO_DELAY_TOUCH, the dark
    /// image for TOUCH_BTN steps, and the finger is the animated hand used by the battle handlers.
    /// </summary>
    public TutoArrowUi ArrowUi;
    public GameObject BlockObj;
    public GameObject DrawImg;
    public GameObject FingerObj;

    /// <summary>
    /// Seconds left before TutoNext runs on its own. Delay kinds set it from the step's text,
    /// Update counts it down, and 0 means no countdown.
    /// </summary>
    public float DelayTimer;

    public int TestExeInt;
    public int TestExeIdx;
    public bool FlgChallengeIcon;
    public int DrawItemMonIdx;
    /// <summary>
    /// Table ID of the unit found by Check_UnitFirstEvolution; SetEvUnitListScroll reads it later.
    /// </summary>
    public int UnitEvTableID;

    /// <summary>
    /// Phase of Check_GachaAniEnd: false while waiting for the first popup to appear, true while
    /// waiting for all popups to close.
    /// </summary>
    bool PopupOpenFlag = false;
    /// <summary>
    /// Mouse x at the press; GameDragWaitFlow compares it with the x at release.
    /// </summary>
    float DragCnt;
    /// <summary>
    /// Presses counted by the two-touch handlers; reset whenever the finger object is created or
    /// deleted.
    /// </summary>
    int TouchCnt;
    /// <summary>
    /// Hero picked by the finger handlers, kept across frames until its step completes.
    /// </summary>
    ComponentController SelectUnit;

	public static TutoManager m_instance = null;
	/// <summary>
	/// Creates the holder object on first access, under Main's transform, and keeps it across scene
	/// loads; Main.instance must exist by then.
	/// </summary>
	public static TutoManager instance {
		get {
			if( m_instance == null ) {
				GameObject go = new GameObject("TutoManager");
				go.transform.parent = Main.instance.transform;
				DontDestroyOnLoad(go);

				m_instance = (TutoManager)go.AddComponent(typeof(TutoManager));
			}
			return m_instance;
		}
	}

    /// <summary>
    /// Null when no tutorial is running (index -1) or when the cursor is outside the list.
    /// </summary>
    public TutoData TutoNowData
    {
        get
        {
            if( 0 <= TutoNowIndex && TutoNowIndex < TutoDataList.Count ) {
                return TutoDataList[TutoNowIndex];
            } else {
                return null;
            }
        }
    }

    public bool IsPlay
    {
        get
        {
            // TutoNext wraps the cursor to 0 rather than -1 at the end of the list, so only
            // TutoInit makes this false.
            return ( TutoNowIndex != -1 );
        }
    }

    public bool firstRankWin = false;

    /// <summary>
    /// TOUCH_SHILED_SEC steps set this to the current time plus the step's seconds.
    /// </summary>
    public DateTime TouchBlockTimer = DateTime.Now;

    /// <summary>
    /// Each frame this counts down the delay, runs the current step's update handler, and for
    /// TOUCH_BTN steps treats an accepted press as completing the step.
    /// </summary>
    void Update()
    {
        if( DelayTimer > 0 ) {
            DelayTimer -= Time.deltaTime;
            // Clamped to 0 so the countdown branch stops on later frames and TutoNext fires only
            // once.
            if( DelayTimer <= 0 ) {
                DelayTimer = 0;
                TutoNext();
            }
        }

        if(TutoNowData != null && TutoNowData.update != null) {
            // Passes the full JSON number stored in DelUpdateIndex, so a handler such as
            // UnitSkillFull can read the digits below the thousand.
            TutoNowData.update(TutoNowData.DelUpdateIndex, TutoNowData);
        }

        if( Input.GetMouseButtonDown(0) ) {
            if(TutoNowData != null && TutoNowData.kind == TutoKind.TOUCH_BTN ) {
                // A press counts only when TouchCheck accepts it and no network request is in
                // flight; otherwise the step stays where it is.
                if( TutoNowData.TouchCheck() && NetManager.instance.bConnecting == false) {
                    if( TutoNowData.touchObj != null )
                    {
                        // The registered target's TouchEvent runs before the step advances.
                        TutoNowData.touchObj.TouchEvent();
                    }
                    TutoNext();
                }
            }
        }
    }

    #region - TutoBtnAdd
    public TutoBtnClass BtnAdd( int _index , GameObject _obj )
    {
        TutoObject[_index] = new TutoBtnClass(_obj);
        return TutoObject[_index];
    }

    /// <summary>
    /// Same as the overload above, but also stores the UI camera with the target.
    /// </summary>
    public TutoBtnClass BtnAdd(int _index, GameObject _obj , Camera _uiCameara)
    {
        TutoObject[_index] = new TutoBtnClass(_obj);
        TutoObject[_index].UiCameara = _uiCameara;
        return TutoObject[_index];
    }
    #endregion

    // 튜토리얼을 Json에서 로딩합니다.
    void LoadData()
    {
        // Makes loading happen once: both the handler table and the rows are built on the first
        // call only.
        if( TutoDataList.Count > 0 )
        {
            return;
        }

        // 튜토리얼 시작시 함수 
        TutoEvent[1] = new voidDelTutoData(PartyListAllNull);                           // 선택 유닛 제거 챕타1. 66스테이지.
        TutoEvent[2] = new voidDelTutoData(BattleStart);                        // 전투 시작
        TutoEvent[3] = new voidDelTutoData(BattlePause);                        // 전투 정지
        TutoEvent[4] = new voidDelTutoData(BattleResume);                           // 전투 이어하기
        TutoEvent[6] = new voidDelTutoData(BattleEnd);                          // 전투 종료.
        TutoEvent[9] = new voidDelTutoData(AllUnitSkillGageFull);                   // 스킬 게이지 풀로 봄
        TutoEvent[10] = new voidDelTutoData(LoadingEndCheck);                           // 로딩 화면 끝낫는지 체크
        TutoEvent[13] = new voidDelTutoData(SetTapFullGage);                            // 전체 스킬 풀게이지로 만들기
        TutoEvent[14] = new voidDelTutoData(OpenSetMemberMonUI);                    // 유닛 선택UI 화면이 열렷는가.
        TutoEvent[15] = new voidDelTutoData(GameDragWaitFlow);                      // 선택 몬스터 드래근버리는 것 기다림
        TutoEvent[16] = new voidDelTutoData(GameContinue2TouchFlow);                // 선택 몬스터 2회 터치
        TutoEvent[17] = new voidDelTutoData(UiUnitPmtFreeSet);                      // 유닛상세정보 무작위 1강
        TutoEvent[18] = new voidDelTutoData(UnitTargetTuto);                        // 유닛 타겟 걸기
        TutoEvent[19] = new voidDelTutoData(SetTapSkillLevel);                      // 탭 스킬 레벨 풀로
        TutoEvent[20] = new voidDelTutoData(MoveToLobbyUI);                         // 로비 UI로 강제로 어동 시킴
        TutoEvent[21] = new voidDelTutoData(Ui_StgEnter_UnitChange);                    // 파티 변경
        TutoEvent[22] = new voidDelTutoData(SetTapSkillLevelZero);                      // 탭 스킬 레벨 제로로.
        TutoEvent[24] = new voidDelTutoData(CheckDailyMissionBtn);                  // 일일 미션 일때만 넘어감
        TutoEvent[26] = new voidDelTutoData(SetUnitListScroll);                     // 유닛 리스트 스크롤
        TutoEvent[27] = new voidDelTutoData(SetLobbyuiScrollTop);                       // 로비 UI 스크롤 위로
        TutoEvent[28] = new voidDelTutoData(SetMissionPopupOpen);                       // 미션이벤트 폴업 오픈하면 체크
        TutoEvent[29] = new voidDelTutoData(Check_ArrowView);                       // E 표시의 표시 여부
        TutoEvent[30] = new voidDelTutoData(BtnAddEquiUnitIcon);                    // 강화 버튼 추가
        TutoEvent[31] = new voidDelTutoData(BtnAddEquiUpBtn);                   // 표창 강화 버튼 추가
        TutoEvent[32] = new voidDelTutoData(CreateEquiRefItem);             // 표창강화 아이템 생성 
        TutoEvent[33] = new voidDelTutoData(TowerFingerTuto);               // 성자람
        TutoEvent[34] = new voidDelTutoData(SetDeleteStarItem);             // 강화 튜토 끝나고 아이템 지워버리기
        TutoEvent[35] = new voidDelTutoData(GameContinue2TouchHeroFlow);    // 선택 몬스터 2회 터치. 각성 완료용. 토치 아의뚜막 측면 터치 
        TutoEvent[36] = new voidDelTutoData(SetTopEvolUnitListScroll);      // 유닛 리스트 스크롤 가장 높이 진화한 유닛 선택
        TutoEvent[40] = new voidDelTutoData(CreateCharRefItem);               // 캐릭터 카드 생성
        TutoEvent[41] = new voidDelTutoData(Set_PartyUIConnectUnit);        // 파티 선택 창 연결 유닛 설정
        TutoEvent[42] = new voidDelTutoData(SetUnitGoBackArrow);            // 유닛 보내기,회수하게 만들기.
        TutoEvent[43] = new voidDelTutoData(SetThumTouchUnitBack);          // 유닛 보내기,회수하게 만들기.
        TutoEvent[44] = new voidDelTutoData(TutoAutoActive);                        // 자동 버튼 보이게 만들기
        TutoEvent[45] = new voidDelTutoData(TutoSpeedBtnActive);            // 스피드 버튼 보이게 만들기 x1 x2 x3
        TutoEvent[46] = new voidDelTutoData(SetEvUnitListScroll);           // 유닛 리스트 스크롤 진화 연결 캐릭터로 선택
        TutoEvent[47] = new voidDelTutoData(PartyListAllNullElite);         // 파티 정리
        TutoEvent[48] = new voidDelTutoData(Check_GachaAniEnd);             // 튜토 가차 연출의 팝업의 수를 체크하여 종료 시점을 확인하기
        TutoEvent[49] = new voidDelTutoData(SetMissionScroll);              // 미션 최종 스크롤
        TutoEvent[50] = new voidDelTutoData(NetRecvWait);                   // 네트웍 수신 기다림
        // 9000 is the only key at or above 1000. For example, the column value 9047 reaches
        // UnitSkillFull with index 9047, which fills the gauge of unit table 47.
        TutoEvent[9000] = new voidDelTutoData(UnitSkillFull);                       // 스킬 게이지 풀로 봄 - TutoEvent[1000*N + Index] == 에서 Index가 9000-번호가 돌아가는 번호. UnitTable과 연결.

        // Text comes from the file for the current support language. TutoStart counts start points
        // by their position in the resulting list.
        string serch = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "TutoData");
        // The top level must be a JSON array of objects, or these casts throw.
        List<object> jsonList = (List<object>)Json.Deserialize(serch);
        for ( int i = 0; i < jsonList.Count; i++)
        {
            Dictionary<string, object> list = (Dictionary<string, object>)jsonList[i];
            SubTutoData(list);
        }
    }

    /// <summary>
    /// Builds one step from a row. Rows with an empty Kind are dropped and take no slot in the
    /// list. Kind, Start, Update, End and Idx are read with the indexer, so every row needs these
    /// keys even when they are empty.
    /// </summary>
    void SubTutoData( Dictionary<string,object> _sub )
    {
        TutoData _tutdata = new TutoData();

        if( string.IsNullOrEmpty(_sub["Kind"].ToString()) == false )
        {
            _tutdata.kind = (TutoKind)System.Convert.ToInt32(_sub["Kind"]);

            // 튜토리얼의 시작을 뜻함.
            if( string.IsNullOrEmpty(_sub["Start"].ToString()) == false ) {
                int KeyNo = System.Convert.ToInt32(_sub["Start"]);
                int ref_KeyNo = KeyNo;
                // Integer division keeps only the thousands, so 9047 / 1000 * 1000 = 9000; a
                // number below 1000 is used as it is.
                if( ref_KeyNo >= 1000 ) ref_KeyNo = ref_KeyNo / 1000 * 1000;

                // An unknown number leaves the delegate null and its index at the default, so the
                // step simply has no handler for that phase.
                if( TutoEvent.ContainsKey(ref_KeyNo) ) {
                    _tutdata.DelStartIndex = KeyNo;
                    _tutdata.start = TutoEvent[ref_KeyNo];
                }
            }

            // 튜토리얼 업데이트
            if( string.IsNullOrEmpty(_sub["Update"].ToString()) == false ) {
                int KeyNo = System.Convert.ToInt32(_sub["Update"]);
                int ref_KeyNo = KeyNo;
                if( ref_KeyNo >= 1000 ) ref_KeyNo = ref_KeyNo / 1000 * 1000;

                if( TutoEvent.ContainsKey(ref_KeyNo) ) {
                    _tutdata.DelUpdateIndex = KeyNo;
                    _tutdata.update = TutoEvent[ref_KeyNo];
                }
            }

            // 튜토 종료시
            if( string.IsNullOrEmpty(_sub["End"].ToString()) == false ) {
                int KeyNo = System.Convert.ToInt32(_sub["End"]);
                int ref_KeyNo = KeyNo;
                if( ref_KeyNo >= 1000 ) ref_KeyNo = ref_KeyNo / 1000 * 1000;

                if( TutoEvent.ContainsKey(ref_KeyNo) ) {
                    _tutdata.DelEndIndex = KeyNo;
                    _tutdata.end = TutoEvent[ref_KeyNo];
                }
            }

            if( string.IsNullOrEmpty(_sub["Idx"].ToString()) == false ) {
                // Start-point rows use Text as their name and never take a unit index.
                if( _tutdata.kind != TutoKind.TUTO_STARTPOINT ) {
                    if( _sub.ContainsKey("Idx") ) {
                        JsonDecode.Decode(ref _tutdata.UnitIndex, "Idx", _sub);
                    }
                }
            }

            if( _sub.ContainsKey("Text") ) {
                JsonDecode.Decode(ref _tutdata.text, "Text", _sub);
            }

            // For TOUCH_BTN and ARROW_DELAY rows, Text is read twice: as the text and as
            // TouchIndex, the TutoObject key of the target.
            if( _tutdata.kind == TutoKind.TOUCH_BTN ) {
                if ( _sub.ContainsKey("Text") == true )
                    JsonDecode.Decode(ref _tutdata.TouchIndex, "Text", _sub);
            }

            if( _tutdata.kind == TutoKind.ARROW_DELAY ) {
                if ( _sub.ContainsKey("Text") == true )
                    JsonDecode.Decode(ref _tutdata.TouchIndex, "Text", _sub);
                // Any ARROW_DELAY step lasts two seconds: TutoNext turns this text into
                // DelayTimer, whatever the row's Text held.
                _tutdata.text = "2";
            }

            if( _tutdata.kind == TutoKind.TUTO_STARTPOINT ) {
                // Text is read with the indexer here, so start-point rows must have it.
                string key = _sub["Text"].ToString();

                if( string.IsNullOrEmpty(key) == false ) {
                    StoryTutoPoint[key] = _tutdata;
                }
            }

            // Rows are added in file order, and their positions are what TutoNowIndex points to.
            TutoDataList.Add(_tutdata);
        }
    }

    /// <summary>
    /// Extra conditions for some named tutorials; any key not listed passes.
    /// </summary>
    bool Check_TutoStart( string _tutoKey )
    {
        switch( _tutoKey ) {
            // 보너스 스테이지 진입.
            case "Bonus_stage":
                // The bonus stage tutorial needs the special dungeon flag. It is also held back in
                // the one state where the normal index is 80, the elite index is 0 and stage 4161
                // is selected.
                if( UserMain.instance.SpDungeonFlag == false ) return false;
                // 최초창.
                if(UserMain.instance.normalStageIndex == 80 && UserMain.instance.eliteStageIndex == 0 && GameData.SelectStage.stageIndex == 4161) {
                    return false;
                }
            break;

            // 테레사의 이동
            case "70_3_S":
                // Runs only if unit table 47 is in the current hero list.
                if( UnitCheckIsPlayGame(47) == false) {
                    return false;
                }
                break;
        }

        return true;
    }

    public void Check_TutoStart()
    {
        // Uses the player's current normal stage index.
        Check_TutoStart(UserMain.instance.normalStageIndex);
    }

    /// <summary>
    /// Only the first call can start a tutorial here. Later calls only try to start a queued
    /// level-up tutorial.
    /// </summary>
    public void Check_TutoStart( int _normalStgIdx )
    {
        if( LodingChkFlag == true ) {
            LevelLvUpTutoPlayCheck();
            return;
        }
        LodingChkFlag = true;

        // 튜토리얼중이 아니면서 메인상태에서만 발현
        if( Main.instance.mainState == MainState.Menu && IsPlay == false ) {
            // Tests UserMain's index rather than _normalStgIdx, so a player at stage 0 gets the
            // first start point whatever number was passed.
            if( UserMain.instance.normalStageIndex == 0 ) {
                TutoStart(Convert.ToInt32(0));
            } else if( _normalStgIdx == 65 ) {
                StageMenuMove();
                TutoStoryStartCheck("65_0");
            } else if( _normalStgIdx >= 66 && Get_TutoFlagCheck(TutoBitFlag.TUTO_CHOICE_MONLST ) == true ) {
                UIManager.instance.Dismiss_UI();
                UIManager.instance.addUIMenu(UI_InfoType.SetMemberMonUI);
            }
        }
    }

    /// <summary>
    /// Does nothing when the world UI is already open. Otherwise it sets WorldUIData before
    /// opening, so the map opens in scenario mode for normal dungeons.
    /// </summary>
    void StageMenuMove()
    {
        if( UIManager.instance.FindUIBase(UI_InfoType.NormalWorld) != null )
            return;

        GameData.WorldUIData = new WorldUIData( WorldOpenType.Scenario , DungeonType.Normal );
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.NormalWorld);
    }

    #region - Tuto Life Cycle
    /// <summary>
    /// _tutoIndex counts start-point rows from 0. With start points at rows 0, 12 and 30, index 1
    /// puts the cursor on 12 and TutoNext presents row 13 first. With too few start points the
    /// cursor is left as it was.
    /// </summary>
    public void TutoStart(int _tutoIndex)
    {
        LoadData();

        int i = 0;
        for( ; i < TutoDataList.Count; i++) {
            if( TutoDataList[i].kind == TutoKind.TUTO_STARTPOINT ) {
                if( _tutoIndex <= 0 ) {
                    TutoNowIndex = i;
                    break;
                } else {
                    --_tutoIndex;
                }
            }
        }

        // The overlay objects exist before TutoNext so that the step can switch them on or off.
        CreateArrowSprite();
        CreateBlockObject();
        CreateDrawImgDark();
        TutoNext();
    }

    /// <summary>
    /// Starts the tutorial whose start-point Text equals _key, if its gate passes. It does not
    /// check IsPlay, so callers that must not interrupt a running tutorial check it first or queue
    /// through TutoLvUpCheck.
    /// </summary>
    public void TutoStoryStartCheck( string _key ) {
        LoadData();
        if( StoryTutoPoint.ContainsKey(_key) == false ) return;
        if( Check_TutoStart(_key) == false ) return;
        for( int i = 0; i < TutoDataList.Count; i++ ) {
            // A reference match works because StoryTutoPoint holds the same objects that were
            // added to the list.
            if( TutoDataList[i] == StoryTutoPoint[_key] ) {
                TutoNowIndex = i;
                break;
            }
        }
        // Kept so TutoEnd can report this tutorial's completion.
        TutoKey = _key;

        // Unlike TutoStart, this path does not create the dark image.
        CreateArrowSprite();
        CreateBlockObject();
        TutoNext();
    }

    /// <summary>
    /// Only keys of known start points are queued. There is no duplicate check, so the same key can
    /// be queued twice.
    /// </summary>
    public void TutoLvUpCheck( string _key )
    {
        LoadData();
        if( StoryTutoPoint.ContainsKey(_key) == false ) return;

        LvUpTutoKey.Enqueue(_key);
    }

    public void LevelLvUpTutoPlayCheck( )
    {
        LevelLvUpTutoPlayCheck(string.Empty);
    }

    public void LevelLvUpTutoPlayCheck(string _debug)
    {
        if( IsPlay == true ) return;
        if( LvUpTutoKey.Count == 0 ) return;

        // Starts one tutorial per call; TutoEnd calls again once that tutorial finishes.
        TutoStoryStartCheck(LvUpTutoKey.Dequeue());
    }

    public bool CheckReadyTuto()
    {
        return LvUpTutoKey.Count > 0;
    }

    /// <summary>
    /// Runs only keys that a TUTO_RESERVATION step recorded, each once.
    /// </summary>
    public void TutoReservationStart( string _tutokey )
    {
        if( TutoReservationData.ContainsKey(_tutokey) == false ) return;
        TutoReservationData.Remove( _tutokey );

        TutoStoryStartCheck( _tutokey );
    }

    /// <summary>
    /// Resets only the cursor, the timer and the network wait; TutoEnd is what destroys the overlay
    /// objects.
    /// </summary>
    public void TutoInit()
    {
        TutoNowIndex = -1;
        DelayTimer = 0f;
        NetRecvWaitFlag = false;
    }

    /// <summary>
    /// Saved activeSelf of the four overlay slots, in the order arrow, block, dark image, talk
    /// manager.
    /// </summary>
    List<bool> TutoShowSaveData = new List<bool>();
    /// <summary>
    /// Hiding records each slot's activeSelf and then deactivates it; showing reactivates only the
    /// slots that were active when hidden. Showing with no earlier hide does nothing because the
    /// list is empty. Two hides in a row record false for every slot, so a later show restores
    /// nothing.
    /// </summary>
    public void TutoShowHide(bool _show)
    {
        if( IsPlay == false ) return;
        if( _show == false ) TutoShowSaveData.Clear();

        List<GameObject> tmp = new List<GameObject>();
        // Both lists get exactly four slots, so their indexes line up with tmp.
        for( int idx = 0; idx < 4;++idx ) {
            if( _show == false ) TutoShowSaveData.Add(false);
            tmp.Add(null);
        }

        if( ArrowUi != null ) tmp[0] = ArrowUi.gameObject;
        if( BlockObj != null ) tmp[1] = BlockObj.gameObject;
        if( DrawImg != null ) tmp[2] = DrawImg.gameObject;
        if( UITalkManager.instance != null ) tmp[3] = UITalkManager.instance.gameObject;

        if(_show == false) {
            for(int idx = 0; idx < tmp.Count; ++idx) {
                if(tmp[idx] != null) {
                    TutoShowSaveData[idx] = tmp[idx].activeSelf;
                    tmp[idx].SetActive(false);
                }
            }
        } else {
            for(int idx = 0; idx < TutoShowSaveData.Count; ++idx) {
                if(tmp[idx] != null) {
                    if(TutoShowSaveData[idx] == true)
                        tmp[idx].SetActive(true);
                }
            }
        }
    }

    public void TutoEnd()
    {
        // The completion report comes before the IsPlay check, so it is sent even when nothing is
        // running.
        if( string.IsNullOrEmpty(TutoKey) == false ) {
            ThirdPartyManager.instance.sendTutoCom(TutoKey);
        }

        if(IsPlay == false) return;
        TutoInit();

        // Objects are destroyed and their references nulled, so the Create methods build fresh
        // ones next time.
        if( ArrowUi != null ) Destroy(ArrowUi.gameObject);
        if( BlockObj != null ) Destroy(BlockObj);
        if( DrawImg != null ) Destroy(DrawImg);
        BlockObj = null;
        DrawImg = null;
        ArrowUi = null;

        NetRecvWaitFlag = false;
        UITalkManager.instance.DeleteTuto();

        if( TutoEndDel != null ) {
            TutoEndDel();
        }
        
        // In the menu, the next queued level-up tutorial starts only when no reserved key is
        // pending. If nothing started and the world map is the current UI, its arrow is refreshed.
        if( Main.instance.mainState == MainState.Menu ) {
            if( TutoReservationData.Count == 0 ) {
                LevelLvUpTutoPlayCheck();
            }

            if(IsPlay == false && UIManager.instance.NowUiBase() != null)
            {
                if (UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.NormalWorld)
                {
                    Check_ArrowView(0, null);
                }
            }
        }
    }

    /// <summary>
    /// Leaves the current row and presents the next one. It can recurse in the same frame: talk
    /// chains, reservations, shield steps and unhandled kinds call it again at once.
    /// </summary>
    public void TutoNext()
    {
        // A pending network wait belongs to the step being left, so it is cleared.
        NetRecvWaitFlag = false;
        if(TutoNowIndex > 0) {
            // The End handler of the row being left runs only when the cursor is above 0.
            TutoDataList[TutoNowIndex].End();
        }
        TutoNowIndex ++;

        // Past the last row the cursor wraps to 0 and nothing is started.
        if( TutoNowIndex >= TutoDataList.Count ) {
            TutoNowIndex = 0;
            return;
        }
        // Clears the previous step's timer; delay kinds set their own value below.
        DelayTimer = 0f;

        TutoData pstTutoData = TutoDataList[TutoNowIndex];

        if(FingerObj != null) {
            FingerObj.SetActive(false);
        }

        // The Start handler runs before the kind switch and may itself move the cursor.
        pstTutoData.Start();

        #region - Effect Next
        // The block is hidden only for TUTO_DELAY_TOUCH steps, and the dark image shows only on
        // TOUCH_BTN steps whose Check_MoveObjZ returns false.
        if( ArrowUi != null ) ArrowUi.gameObject.SetActive(pstTutoData.kind == TutoKind.TOUCH_BTN || pstTutoData.kind == TutoKind.ARROW_DELAY);
        if( BlockObj != null ) BlockObj.SetActive( pstTutoData.kind != TutoKind.TUTO_DELAY_TOUCH );
        if( DrawImg != null ) DrawImg.SetActive( pstTutoData.kind == TutoKind.TOUCH_BTN && pstTutoData.Check_MoveObjZ() == false );
        #endregion

        // Removes the previous step's finger; finger handlers recreate it from their update calls.
        DeleteFingerObj();
        switch( pstTutoData.kind ) {
            case TutoKind.NONE:
                break;
            case TutoKind.TALK_TUTO: {
                TalkData _talk = null;

                // The placeholder is replaced in the stored row text, so later visits already hold
                // the name.
                if(pstTutoData.text.IndexOf("(%NICKNAME)") >= 0)
                {
                    pstTutoData.text = pstTutoData.text.Replace("(%NICKNAME)", UserMain.instance.playerNickName);
                }

                // Narration rows (UnitIndex 0) are wrapped in green unless the text already starts
                // with a color tag.
                if(pstTutoData.UnitIndex == 0 && pstTutoData.text.IndexOf("<color=") != 0) {
                    pstTutoData.text = String.Format("<color=#00ff24>{0}</color>" , pstTutoData.text);
                }

                _talk = UITalkManager.instance.Add(pstTutoData.text, pstTutoData.UnitIndex);

                // Through recursion, consecutive talk rows are all added to the talk manager at
                // once. Only the last one gets EndDel, so the tutorial waits until that talk ends.
                if( (TutoDataList.Count > (TutoNowIndex + 1)) && TutoDataList[TutoNowIndex + 1].kind == TutoKind.TALK_TUTO ) {
                    TutoNext();
                } else {
                    _talk.EndDel = TutoNext;
                }
                break;
            }
            case TutoKind.TOUCH_BTN:
                // Start() may already have advanced the cursor, so the arrow is set up only while
                // this row is still current.
                if( pstTutoData == TutoNowData ) {
                    CreateBlockObject();
                    ArrowUi.DataSetting(pstTutoData);
                }
                break;
            case TutoKind.TUTO_DELAY:
            case TutoKind.TUTO_DELAY_TOUCH:
                // Text holds seconds as a float, such as "1.5"; Update calls TutoNext when the
                // time runs out.
                DelayTimer = System.Convert.ToSingle(pstTutoData.text);
                break;
            case TutoKind.TUTO_END:
                TutoEnd();
                break;
            case TutoKind.ARROW_DELAY: {
                DelayTimer = System.Convert.ToSingle(pstTutoData.text);
                ArrowUi.DataSetting(pstTutoData);
                break;
            }
            case TutoKind.TUTO_RESERVATION: {
                // Records the key for a later TutoReservationStart and does not run it now.
                TutoReservationData[pstTutoData.text] = true;
                TutoNext();
                break;
            }
            case TutoKind.TOUCH_SHILED_SEC: {
                // TutoNext runs first and presents the later rows; only then is the shield time
                // set, in whole seconds, from this row's text.
                TutoNext();
                TouchBlockTimer = DateTime.Now.AddSeconds(Convert.ToInt32(pstTutoData.text));
                break;
            }
            // Unlisted kinds are skipped at once. NONE rows stay until a handler or an outside
            // call advances them.
            default:
                TutoNext();
                break;
        }
    }
    #endregion

    #region - Create Object
    /// <summary>
    /// Each Create method does nothing while its object exists. The instances survive scene loads
    /// until TutoEnd destroys them.
    /// </summary>
    void CreateArrowSprite()
    {
        if( ArrowUi != null ) return;
        GameObject prefabObj = Instantiate(Resources.Load("UI_RH/Tutorial/TutoArrow")) as GameObject;
        DontDestroyOnLoad(prefabObj);
        Transform ImgTrans = prefabObj.transform;
        ImgTrans.localScale = Vector3.one;
        ArrowUi = prefabObj.GetComponent<TutoArrowUi>();
    }

    void CreateBlockObject()
    {
        if( BlockObj != null ) return;
        BlockObj = Instantiate(Resources.Load("UI_RH/Tutorial/TutoBlock")) as GameObject;
        DontDestroyOnLoad(BlockObj);
    }

    public void CreateDrawImgDark()
    {
        if( DrawImg != null ) return;

        DrawImg = Instantiate(Resources.Load("UI_RH/Tutorial/TutoDark")) as GameObject;
        DontDestroyOnLoad(DrawImg);
    }
    #endregion

    #region - Check
	/// <summary>
	/// Starts "GOLD_BUY" when bit 2 is clear in _flg; any other bit does nothing.
	/// </summary>
	public void TutoFlagCheck(int _flg, int _bit)
    {
        bool bCheck = (_flg & _bit) == 0;

        if( bCheck == true )
        {
            switch( _bit )
            {
                case 2:
                    TutoStoryStartCheck("GOLD_BUY");
                    break;
            }
        }
    }

    public bool CheckGet_CompulsionTuto()
    {
        // True while stage 66 has no stars.
        return UserMain.instance.get_StageStarNum(66) == 0;
    }

    /// <summary>
    /// Starts "70_0" whenever unit 47 is at evolution 1, even if the return value ends up false.
    /// The method returns true only when, in addition, the normal stage index is 70 and stage 71
    /// has no stars.
    /// </summary>
    public bool CheckGet_RearUpCheck()
    {
        bool bMove = false;
        UnitData uData = UserMain.instance.get_UnitData(47);
        if(uData != null && uData.evolutionNum == 1) {
            TutoStoryStartCheck("70_0");
            bMove = true;
        }
        return UserMain.instance.normalStageIndex == 70 && UserMain.instance.get_StageStarNum(71) == 0 && bMove;
    }

    public bool Get_TutoFlagCheck(TutoBitFlag _tuto)
    {
        // True means the bit is still clear, so that tutorial may still run.
        return ((UserMain.instance.m_TtlFlg & (int)_tuto) == 0);
    }

    public void Set_TutoFlag(TutoBitFlag _flag)
    {
        // Bits are only ever set here, never cleared.
        UserMain.instance.m_TtlFlg |= (int)_flag;
    }

    public void Set_EquiUpTutoStartCheck()
    {
        // The bit is set before the start, so this fires once. If a tutorial is already playing,
        // the key is queued instead.
        if(Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRSTEQUIUP) == true) {
            UnitData uda = Get_EquiUpUnit();
            if(uda != null) {
                Set_TutoFlag(TutoBitFlag.TUTO_FIRSTEQUIUP);
                string _startkey = "Equip_grade_first";

                if(IsPlay == true) {
                    TutoLvUpCheck(_startkey);
                } else {
                    TutoStoryStartCheck(_startkey);
                }
            }
        }
    }

    public void Set_EquiRefTutoStartCheck()
    {
        if(Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRSTEQUIREF) == true) {
            UIBase _ui = UIManager.instance.FindUIBase(UI_InfoType.Unit_Main);
            if(_ui != null && _ui.gameObject != null) {
                UI_UnitMain _unitMain = _ui.gameObject.GetComponent<UI_UnitMain>();
                if(_unitMain != null) {
                    Set_TutoFlag(TutoBitFlag.TUTO_FIRSTEQUIREF);
                    TutoStoryStartCheck("Equip_plus_2");
                    // Registers the equipment slot of the selected equipment's type as button 122,
                    // so the started tutorial can point at it.
                    BtnAdd(122, _unitMain.m_aEquipment[(int)GameData.SelectedEquip.table.equipmentType].gameObject);
                }
            }
        }
    }


    /// <summary>
    /// Finds the first unit in dictionary order that passes Check_EvolutionHaveSoStn and has
    /// evolutionNum above 0, and stores its table ID for SetEvUnitListScroll. The bit is set only
    /// when such a unit is found.
    /// </summary>
    public void Check_UnitFirstEvolution()
    {
        if(TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_FIRST_UNIT_EVOLUTION) == false) return;
        if(TutoManager.instance.IsPlay == true) return;

        foreach(KeyValuePair<int,UnitData> citer in UserMain.instance.get_UnitDataDic) {
            if(citer.Value.Check_EvolutionHaveSoStn() == true) {
                if(citer.Value.evolutionNum > 0) {
                    UnitEvTableID = citer.Value.unitTableID;
                    TutoManager.instance.Set_TutoFlag(TutoBitFlag.TUTO_FIRST_UNIT_EVOLUTION);
                    TutoManager.instance.TutoStoryStartCheck("Evolution_first");
                    break;
                }
            }
        }
    }
    #endregion

    #region - TutoEvent
    void PartyListAllNull(int _index , TutoData _data)
    {
        // Empties the party of normal stage 65.
        UserMain.instance.set_PartyInfo( DungeonType.Normal , 65 , new List<int>());
    }

    void PartyListAllNullElite(int _index, TutoData _data)
    {
        // Empties the party of elite stage 3.
        UserMain.instance.set_PartyInfo(DungeonType.Elite, 3, new List<int>());
    }

    /// <summary>
    /// Called every frame as an update handler. It waits first for the popup count to rise above 0
    /// and then for it to fall back to 0 before advancing.
    /// </summary>
    void Check_GachaAniEnd(int _index, TutoData _data)
    {
        int Number = PopUpManager.instance.get_PopNum();

        if(PopupOpenFlag == false) {
            if(Number > 0) {
                PopupOpenFlag = true;
            }
        } else {
            if(PopupOpenFlag == true && Number == 0) {
                PopupOpenFlag = false;
                TutoNext();
            }
        }
    }

    public void BattleStart()
    {
        BattleStart(0, null);
    }

    /// <summary>
    /// Keeps WaitResult if the battle is already in that state, and otherwise starts it.
    /// </summary>
    public void BattleStart( int _index , TutoData _data)
    {
        BattleState _state = BattleState.Start;
        if( BattleManager.instance.battleState == BattleState.WaitResult ) {
            _state = BattleState.WaitResult;
        }
        BattleManager.instance.set_BattleState(_state);
        TutoEndDel = null;
    }

    void BattlePause( int _index , TutoData _data)
    {
        BattleManager.instance.Pause_Battle();
    }

    void BattleResume( int _index , TutoData _data)
    {
        BattleManager.instance.Resume_Battle();
    }

    void UnitSkillFull( int _index , TutoData _data)
    {
        // For example, index 9047 % 1000 = 47.
        int _tableID = _index % 1000;
        SelectUnitSkillGageFull(_tableID);
    }

    void CreateFingerObj()
    {
        TouchCnt = 0;
        FingerObj = Instantiate(Resources.Load("UI_RH/Tutorial/TutoFinger")) as GameObject;
        DontDestroyOnLoad(FingerObj);
    }

    void DeleteFingerObj()
    {
        // Deleting the finger also resets the press count.
        TouchCnt = 0;
        Destroy(FingerObj);
        FingerObj = null;
    }

    /// <summary>
    /// Update handler: shows the drag animation until the step is advanced elsewhere.
    /// </summary>
    void GameDragWaitFlow(int _index , TutoData _data)
    {
        bool NewCreate = false;
        if(FingerObj == null) {
            FingerObj = Instantiate(Resources.Load("UI_RH/Tutorial/TutoFinger")) as GameObject;
            DontDestroyOnLoad(FingerObj);
            NewCreate = true;
        }
        else if(FingerObj.activeSelf == false) {
            NewCreate = true;
            FingerObj.SetActive(true);
        }

        // The drag animation restarts whenever the finger was created or reactivated on this
        // frame.
        if(NewCreate == true) {
            FingerObj.GetComponent<TutoTouchAni>().DragFlow(null);
        }

        if(Input.GetMouseButtonDown(0)) {
            DragCnt = Input.mousePosition.x;
        }
        else if(Input.GetMouseButtonUp(0)) {
            float MoveDist = Input.mousePosition.x - DragCnt;
            // A rightward drag of more than 200 pixels hides the finger. This does not advance the
            // step, and the next frame's call reactivates the finger and restarts the animation.
            if(MoveDist > 200.0f) {
                FingerObj.SetActive(false);
            }
            DragCnt = 0.0f;    
        }
    }

    /// <summary>
    /// Creates the finger once per step. Each frame the finger is placed on the first living unit
    /// in monUnitList: its main-camera screen point is turned into a GUI-camera world point and
    /// offset by (-30, -10).
    /// </summary>
    void GameContinue2TouchFlow(int _index , TutoData _data)
    {
        if( FingerObj == null ) {
            CreateFingerObj();
            FingerObj.GetComponent<TutoTouchAni>().TouchFlow();
        }

        if( Input.GetMouseButtonDown(0) ) {
            // Every press anywhere on screen counts.
            ++TouchCnt;
        }

        List<ComponentController> pakPartyMember = UnitManager.instance.monUnitList;

        for( int i = 0; i < pakPartyMember.Count; ++i ) {
            ComponentController pakUnit = pakPartyMember[i];
            if( pakUnit == null ) continue;

            if(pakUnit.get_UnitData(StatType.Hp) <= 0 ) continue;

            Vector3 ObjPos = CameraManager.instance.mainCamera.WorldToScreenPoint( pakUnit.get_transform.position );
            Vector3 OriObjPos = CameraManager.instance.GUICamera.ScreenToWorldPoint(new Vector3(ObjPos.x, ObjPos.y, 0));

            Vector3 MoveFingerPos = OriObjPos + new Vector3( -30f , -10f , 0f );
            FingerObj.transform.position = new Vector3(MoveFingerPos.x, MoveFingerPos.y, 0f);
            break;
        }

        // 몬스터 선택 UI가 사라지는 버그 수정.
        Main.instance.checkBattleTouchTarget(true);
            
        // After eight presses the finger is deleted, which also resets the count, and the step
        // advances.
        if(TouchCnt >= 8) {
            DeleteFingerObj();
            TutoNext();
        }
    }

    /// <summary>
    /// On the first frame this picks the hero with HpHigh and animates a drag from that hero to its
    /// start position for the current round. The step advances once that hero's AI state becomes
    /// ControlHero.
    /// </summary>
    void SetUnitGoBackArrow(int _index, TutoData _data)
    {
        if(FingerObj == null) {
            CreateFingerObj();
            SelectUnit = null;
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.HpHigh);

            // TutoAni의 확장.
            FingerObj.GetComponent<TutoTouchAni>().Set_DragGameObjectToVector(SelectUnit.get_Obj() , CastleManager.instance.getHeroStartPos(BattleManager.instance.battleRound, SelectUnit.roundStartPos));
        }

        // If no hero was picked, it tries again each frame, resetting that hero's skill and state.
        if(SelectUnit == null) {
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.HpHigh);
            SelectUnit.Reset_Skill(true);
            SelectUnit.set_CleanUnit();
        }
        else if( SelectUnit.get_AIState() == AIState.ControlHero ) {
            DeleteFingerObj();
            SelectUnit = null;
            TutoNext();
        }
    }

    /// <summary>
    /// Works like SetUnitGoBackArrow, but the drag starts at the hero's left-side icon, offset by
    /// (-40, 0, -30).
    /// </summary>
    void SetThumTouchUnitBack(int _index, TutoData _data)
    {
        if(FingerObj == null) {
            CreateFingerObj();
            SelectUnit = null;
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.HpHigh);

            List<InGameLeftUnitIconObj> _hplist =  UIManager.instance.FindUIBase(UI_InfoType.InGameUI).gameObject.GetComponent<InGameUI>().m_HeroInfoObjUI.leftHeroIconObjList;


            for(int i = 0; i < _hplist.Count; ++i) {
                if(_hplist[i] != null && _hplist[i].con == SelectUnit ) {
                    FingerObj.GetComponent<TutoTouchAni>()
                        .Set_DragGameObjectToVector2(_hplist[i].transform.position + new Vector3(-40.0f , 0f , -30f) , CastleManager.instance.getHeroStartPos(BattleManager.instance.battleRound, SelectUnit.roundStartPos));
                    break;
                }
            }
        }

        if(SelectUnit == null) {
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.HpHigh);
            SelectUnit.Reset_Skill(true);
            SelectUnit.set_CleanUnit();
        } else if(SelectUnit.get_AIState() == AIState.ControlHero) {
            DeleteFingerObj();
            SelectUnit = null;
            TutoNext();
        }
    }

    void SetTapSkillLevel(int _index, TutoData _data)
    {
        TapManager.instance.setTutoTapSkill(20);
    }

    void SetTapSkillLevelZero(int _index, TutoData _data)
    {
        TapManager.instance.setTutoTapSkill(0);
    }

    void CheckDailyMissionBtn(int _index, TutoData _data)
    {
        MissionMainUI _ui = UIManager.instance.FindUIBase(UI_InfoType.MissionList_Mission).gameObject.GetComponent<MissionMainUI>();

        // Advances only while the mission UI has menu index 0 selected.
        if(_ui.SelectMenuIndex == 0) {
            TutoNext();
        }
    }

    /// <summary>
    /// The finger is mirrored on x. The hero with the lowest current HP is picked once, and each
    /// frame the finger moves to that hero's icon plus (30, -20); the loop has no break, so the
    /// last matching icon wins.
    /// </summary>
    void GameContinue2TouchHeroFlow(int _index , TutoData _data)
    {
        if( FingerObj == null ) {
            SelectUnit = null;
            CreateFingerObj();
            TutoTouchAni _tta = FingerObj.GetComponent<TutoTouchAni>();
            _tta.ScaleSize = new Vector3(-1f, 1f, 1f);
            _tta.TouchFlow();
        }

        if( Input.GetMouseButtonDown(0) ) {
            ++TouchCnt;
        }

        if(UnitManager.instance.heroUnitList.Count > 0) {
            if(SelectUnit == null) {
                SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit( TeamType.Hero , SkillTargetCondi.NowHpLow );
            }

            if(SelectUnit != null) {
                List<InGameLeftUnitIconObj> _hplist = UIManager.instance.FindUIBase(UI_InfoType.InGameUI).gameObject.GetComponent<InGameUI>().m_HeroInfoObjUI.leftHeroIconObjList;

                for(int i = 0; i < _hplist.Count; ++i) {
                    if(_hplist[i].con.get_UnitData().unitTableID == SelectUnit.get_UnitTable().tableID) {
                        Vector3 fingerPos = _hplist[i].transform.position;
                        FingerObj.transform.position = new Vector3(fingerPos.x, fingerPos.y, 0f) + new Vector3(30f, -20f, 0f);
                    }
                }
            }
        }

        // 몬스터 선택 UI가 사라지는 버그 수정.
        Main.instance.checkBattleTouchTarget(true);

        if(TouchCnt >= 8) {
            DeleteFingerObj();
            TutoNext();
        }
    }

    /// <summary>
    /// Update handler that marks every upgrade material as SET and then refreshes the unit UI.
    /// </summary>
    void UiUnitPmtFreeSet(int _index , TutoData _data)
    {
        // 무작위 뽑기를 선택하게끔 강제로 패치
        UI_UnitMain _ui = UIManager.instance.FindUIBase(UI_InfoType.Unit_Main).gameObject.GetComponent<UI_UnitMain>();

        for( int i = 0; i < _ui.unitdata.upgradeUnitMat.Length; i++ ) {
            _ui.unitdata.upgradeUnitMat[i].state = UpgradeMatState.SET;
        }

        _ui.refreshValue();
    }

    /// <summary>
    /// Adds cooldown only to the first hero with that table ID.
    /// </summary>
    void SelectUnitSkillGageFull(int _tableID)
    {
        List<ComponentController> UnitList = UnitManager.instance.heroUnitList;
        for(int i = 0; i < UnitList.Count; i++) {
            if(UnitList[i].get_UnitData().unitTableID == _tableID) {
                UnitList[i].add_SkillCoolTime(1000f);
                break;
            }
        }
    }

    void AllUnitSkillGageFull(int _index , TutoData _data)
    {
        List<ComponentController> UnitList = UnitManager.instance.heroUnitList;
        for( int i = 0; i < UnitList.Count; i++) {
            UnitList[i].add_SkillCoolTime(1000f);
        }
    }

    /// <summary>
    /// Acts only for TUTO_DELAY rows. It advances as soon as the loading UI is gone, and otherwise
    /// the row's timer still advances the step.
    /// </summary>
    void LoadingEndCheck(int _index , TutoData _data)
    {
        if( _data.kind != TutoKind.TUTO_DELAY ) return;

        if( UIManager.instance.GetLoadingUIActive() == false ) {
            TutoNext();   
        }
    }

    void BattleEnd(int _index , TutoData _data)
    {
        // Rounds below 4 move to NextMoveWait; round 4 and later set Clear.
        if((int)BattleManager.instance.battleRound < 4)
        {
            BattleManager.instance.set_BattleState(BattleState.NextMoveWait);
        }
        else
        {
            BattleManager.instance.set_BattleState(BattleState.Clear);
        }
    }

    /// <summary>
    /// Animates a drag from the hero with the highest AD to the monster with the highest AD. The
    /// step advances once that hero has a control target.
    /// </summary>
    void UnitTargetTuto(int _index, TutoData _data)
    {
        if(FingerObj == null) {
            CreateFingerObj();
            SelectUnit = null;
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.ADHigh);

            // TutoAni의 확장.
            ComponentController MonUnit = UnitManager.instance.get_SkillTypeCondiUnit( TeamType.Monster , SkillTargetCondi.ADHigh );
            FingerObj.GetComponent<TutoTouchAni>().Set_DragGameObject( SelectUnit.get_Obj() , MonUnit.get_Obj() );
        }

        // 몬스터 선택 UI가 사라지는 버그 수정.
        Main.instance.checkBattleTouchTarget(true);

        if(SelectUnit == null) {
            SelectUnit = UnitManager.instance.get_SkillTypeCondiUnit(TeamType.Hero, SkillTargetCondi.ADHigh);
        } else if(SelectUnit.get_ControlTargetUnit != null) {
            DeleteFingerObj();
            TutoNext();
        }
    }

    void TowerFingerTuto(int _index, TutoData _data)
    {        
        // On the first frame the finger goes over the first tower unit in monUnitList, offset by
        // (-30, 20), and a touch animation starts with a 0.5 timer.
        if(FingerObj == null) {
            
            CreateFingerObj();

            List<ComponentController> pakPartyMember = UnitManager.instance.monUnitList;
            for(int i = 0; i < pakPartyMember.Count; ++i) {
                if( pakPartyMember[i] != null && pakPartyMember[i].isTowerUnit == true ) {
                    Vector3 ObjPos = CameraManager.instance.mainCamera.WorldToScreenPoint(pakPartyMember[i].get_transform.position);
                    Vector3 OriObjPos = CameraManager.instance.GUICamera.ScreenToWorldPoint(new Vector3(ObjPos.x, ObjPos.y, 0));

                    Vector3 MoveFingerPos = OriObjPos + new Vector3(-30f, 20f, 0);
                    FingerObj.transform.position = new Vector3(MoveFingerPos.x, MoveFingerPos.y, 0f);
                    break;
                }
            }
            TutoTouchAni _ttoa = FingerObj.GetComponent<TutoTouchAni>();
            _ttoa.Timer = 0.5f;
            _ttoa.TouchFlow();
        }

        ComponentController _con = null;

        // Advances when no hero is left that is a non-tower game unit, alive, able to move and
        // without a control target; an empty hero list advances at once.
        bool bTuto = true;
        for(int i = 0; i < UnitManager.instance.heroUnitList.Count; ++i) {
            _con = UnitManager.instance.heroUnitList[i];

            if( _con.isTowerUnit == true ) continue;

            if( _con.unitOwnerType != UNIT_OWNER.GameUnit ) continue;

            if(_con.check_UnitLive() == false || _con.check_AvailableMove() == false) continue;

            if(_con.get_ControlTargetUnit != null) continue;

            bTuto = false;
            break;
        }

        if(bTuto == true) {
            TutoNext();
        }
    }

    /// <summary>
    /// Returns the first unit in monUnitList with the given table ID, or null if there is none.
    /// </summary>
    ComponentController Get_FindGameUnitCon(int _SelecttableID)
    {
        List<ComponentController> pakPartyMember = UnitManager.instance.monUnitList;
        ComponentController NowFind = null;

        for(int i = 0; i < pakPartyMember.Count; ++i) {
            if(pakPartyMember[i] != null && pakPartyMember[i].get_UnitTable().tableID == _SelecttableID) {
                NowFind = pakPartyMember[i];
                break;
            }
        }

        return NowFind;
    }

    void SetTapFullGage(int _index , TutoData _data)
    {
        TapManager.instance.initStageTapData();
    }

    void OpenSetMemberMonUI(int _index , TutoData _data)
    {
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.SetMemberMonUI);
    }

    void MoveToLobbyUI(int _index , TutoData _data)
    {
        // Outside the menu, the battle is released and the state set to EndGame before the UI is
        // switched.
        if(Main.instance.mainState != MainState.Menu) {
            BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
            Main.instance.set_State(MainState.EndGame);
        }

        // 로비로 강제 이동 시키기.
        UIManager.instance.release_AllUI();
        UIManager.instance.addUIMenu(UI_InfoType.Lobby_Menu);
        UIManager.instance.BotUiCont.update_ListButton();
        PopUpManager.instance.releaseAllPopUp();
    }

    /// <summary>
    /// Key 21 is reached only by the column value 21, since values under 1000 are used as they are,
    /// so _index here is 21 and the unit handled is table ID 21. If that unit is already in the
    /// party, nothing changes.
    /// </summary>
    void Ui_StgEnter_UnitChange(int _index , TutoData _data)
    {
        UI_NormalStgEnterSetParty _ui = UIManager.instance.FindUIBase(UI_InfoType.NormalStageSetPartyEnter).gameObject.GetComponent<UI_NormalStgEnterSetParty>();

        for( int i = 0; i < _ui.m_aPartyList.Count; i++ ) {
            if( _ui.m_aPartyList[i].tableID == _index ) {
                return;
            }
        }

        // With five or more members, the member with the lowest power is taken out first; on ties
        // the first one found is taken.
        if(_ui.m_aPartyList.Count >= 5 ) {
            Unit_IconObj _ico = null;
            for(int i = 0; i < _ui.m_aPartyList.Count; i++) {
                if(_ico == null || _ico.m_Data.power > _ui.m_aPartyList[i].m_Data.power) {
                    _ico = _ui.m_aPartyList[i];
                }
            }
            if(_ico != null) {
                _ico.m_bIsSelect = true;
                GameData.SelectedUnit = _ico.m_Data;
                _ui.set_InOutPartyUnit(_ico);
            }
        }
        // Then the unit with the matching table ID is moved from the available list into the
        // party.
        for( int i = 0; i < _ui.m_aUnitList.Count; i++ ) {
            if( _ui.m_aUnitList[i].tableID == _index ) {
                GameData.SelectedUnit = _ui.m_aUnitList[i].m_Data;
                _ui.set_InOutPartyUnit(_ui.m_aUnitList[i]);
                break;
            }
        }
    }

    void Set_PartyUIConnectUnit(int _index , TutoData _data)
    {
        // Sets the selected stage's party to unit tables 25 and 26.
        List<int> pakPartyList = new List<int>();
        pakPartyList.Add(25);
        pakPartyList.Add(26);
        UserMain.instance.set_PartyInfo(GameData.SelectStage.dungeonType, GameData.SelectStage.stageIndex, pakPartyList);
    }

    /// <summary>
    /// Picks the first unit in dictionary order with upgradeNum not 0 and sets TouchIndex to its
    /// table ID plus 7000, so 12 becomes 7012. With no such unit the list scrolls to 0 and
    /// TouchIndex stays as it was.
    /// </summary>
    void SetUnitListScroll(int _index , TutoData _data)
    {
        Dictionary<int, UnitData>.Enumerator citer = UserMain.instance.get_UnitDataDic.GetEnumerator();

        int tmpTableId = 0;
        while(citer.MoveNext()) {
            if(citer.Current.Value != null) {
                if( citer.Current.Value.upgradeNum != 0) {
                    tmpTableId = citer.Current.Value.unitTableID;
                    _data.TouchIndex = tmpTableId + 7000;
                    break;
                }
            }
        }

        UI_UnitList _ui = UIManager.instance.FindUIBase(UI_InfoType.UnitUI).gameObject.GetComponent<UI_UnitList>();
        _ui.SetUnitScroll(tmpTableId);
    }

    /// <summary>
    /// Picks the highest evolution among upgraded units. The strict comparison keeps the first unit
    /// found on ties, and a unit at evolution 0 is never chosen; with null data it only logs.
    /// </summary>
    void SetTopEvolUnitListScroll(int _index, TutoData _data)
    {
        Dictionary<int, UnitData>.Enumerator citer = UserMain.instance.get_UnitDataDic.GetEnumerator();

        int tmpEvoNum = 0;
        int tmpTableId = 0;
        while (citer.MoveNext())
        {
            if (citer.Current.Value != null)
            {
                if (citer.Current.Value.upgradeNum != 0)
                {
                    if (citer.Current.Value.evolutionNum > tmpEvoNum)
                    {
                        tmpEvoNum = citer.Current.Value.evolutionNum;
                        tmpTableId = citer.Current.Value.unitTableID;
                        if (_data != null)
                        {
                            _data.TouchIndex = tmpTableId + 7000;
                        }
                        else
                        {
                            Debug.Log("SetTopEvolUnitListScroll : " + tmpTableId);
                        }
                    }
                }
            }
        }

        // 유닛 리스트로 넘어온 후 스크롤을 가장 강한 유닛 위치로 옮김.
        UI_UnitList _ui = UIManager.instance.FindUIBase(UI_InfoType.UnitUI).gameObject.GetComponent<UI_UnitList>();
        _ui.SetUnitScroll(tmpTableId);
    }
    
    void SetLobbyuiScrollTop( int _index , TutoData _data )
    {
        SetLobbyUiScroll(100000f);
    }

    void SetLobbyuiScrollBottom( int _index , TutoData _data )
    {
        SetLobbyUiScroll(0f);
    }

    void SetLobbyUiScroll( float _value )
    {
    }

    void SetMissionScroll(int _index, TutoData _data)
    {
        MissionMainUI _ui = UIManager.instance.FindUIBase(UI_InfoType.MissionList_Mission).gameObject.GetComponent<MissionMainUI>();
        _ui.TutoScroll(897);
    }

    bool MissionCloseFlag = false;
    /// <summary>
    /// Arms SetMissionPopupCloseNext, which advances once the popup closes.
    /// </summary>
    void SetMissionPopupOpen(int _index, TutoData _data)
    {
        MissionCloseFlag = true;
    }

    /// <summary>
    /// Ignored unless a tutorial is playing and the flag was armed. Clearing DelayTimer stops a
    /// running countdown from calling TutoNext a second time.
    /// </summary>
    public void SetMissionPopupCloseNext()
    {
        if( IsPlay == false ) return;
        if( MissionCloseFlag == false ) return;
        MissionCloseFlag = false;
        DelayTimer = 0f;
        TutoNext();
    }

    /// <summary>
    /// TutoEnd also calls this directly, with null data.
    /// </summary>
    void Check_ArrowView(int _index , TutoData _data)
    {
        UIBase _ui = UIManager.instance.FindUIBase(UI_InfoType.NormalWorld);
        if( _ui != null && _ui.gameObject != null) {
            WorldMapUI _worldMapUi = _ui.gameObject.GetComponent<WorldMapUI>();
            if( _worldMapUi != null ) {
                _worldMapUi.Chueck_ArrowView();
            }
        }
    }

    /// <summary>
    /// Get_EquiUpUnit must return a unit here. Its card is registered as button 7000 and the list
    /// scrolls to it.
    /// </summary>
    void BtnAddEquiUnitIcon(int _index , TutoData _data)
    {
        UI_UnitList _ui = UIManager.instance.FindUIBase(UI_InfoType.UnitUI).gameObject.GetComponent<UI_UnitList>();
        List<Unit_CardObj> _uList = _ui.Get_UnitList;
        UnitData _data1 = Get_EquiUpUnit();
        for( int i = 0; i < _uList.Count; i++ ) {
            if( _uList[i].m_Data.unitTableID == _data1.unitTableID ) {
                BtnAdd(7000 , _uList[i].m_UnitCardObj.gameObject);
                _ui.SetUnitScroll(_data1.unitTableID);
                break;
            }
        }
    }

    /// <summary>
    /// Registers as button 65 the slot of the first equipment whose next tier passes
    /// check_MakeNoCombine.
    /// </summary>
    void BtnAddEquiUpBtn(int _index , TutoData _data)
    {
        UI_UnitMain _ui = UIManager.instance.FindUIBase(UI_InfoType.Unit_Main).gameObject.GetComponent<UI_UnitMain>();
        for( int i = 0; i < _ui.m_UnitData.equipmentArr.Length; i++ ) {
            EquipmentData _data1 = _ui.m_UnitData.equipmentArr[i];
            if(_data1 == null) continue;
            EquipmentTableData _tData = TableDataManager.instance.get_EquipmentTableData(_data1.table.nextTableID);
            if(_tData == null) continue;

            if( _tData.check_MakeNoCombine() == true ) {
                BtnAdd(65, _ui.m_aEquipment[i].gameObject);
                break;
            }
        }
    }

    void CreateEquiRefItem(int _index, TutoData _data)
    {
        // Adds 3 of item 18; SetDeleteStarItem later takes one back.
        UserMain.instance.add_EtcItem(18 , 3);
    }

    void CreateCharRefItem(int _index, TutoData _data)
    {
        // Adds 5 of item 3 and tells the open inventory about item 3.
        UserMain.instance.add_EtcItem(3, 5);
        UIManager.instance.FindUIBase(UI_InfoType.Inventory_Main).gameObject.GetComponent<UI_Inventory>().Set_TutoOri(3);
    }

    void SetDeleteStarItem(int _index , TutoData _data)
    {
        UserMain.instance.add_EtcItem(18 , -1);
    }

    /// <summary>
    /// Returns the first unit in dictionary order with upgradeNum above 0 that has an unlocked
    /// equipment with a next tier, where that tier's needLevel is at most the unit's level and
    /// check_MakeNoCombine passes. Returns null otherwise.
    /// </summary>
    UnitData Get_EquiUpUnit()
    {
        UnitData pakUnitData = null;
        EquipmentData equData = null;

        foreach(KeyValuePair<int,UnitData> iter in UserMain.instance.get_UnitDataDic) {
            pakUnitData = iter.Value;
            if(pakUnitData.upgradeNum > 0) {
                for( int j = 0; j < pakUnitData.equipmentArr.Length; j++) {
                    equData = pakUnitData.equipmentArr[j];

                    if( equData != null && pakUnitData.check_UnLockEquipment(equData.table.equipmentType, pakUnitData.upgradeNum) && equData.table.nextTableID != 0 ) {
                        EquipmentTableData equTableData = TableDataManager.instance.get_EquipmentTableData(equData.table.nextTableID);

                        if( equTableData != null && equTableData.needLevel <= pakUnitData.level && equTableData.check_MakeNoCombine()) {
                            return pakUnitData;
                        }
                    }
                }
            }
        }

        return null;
    }

    void TutoAutoActive( int _tutoIndex, TutoData _tuto)
    {
        InGameUI _UI = UIManager.instance.FindUIBase(UI_InfoType.InGameUI).gameObject.GetComponent<InGameUI>();
        _UI.m_AutoBtn.gameObject.SetActive(true);
    }

    void TutoSpeedBtnActive( int _tutoIndex , TutoData _tuto)
    {
        InGameUI _UI = UIManager.instance.FindUIBase(UI_InfoType.InGameUI).gameObject.GetComponent<InGameUI>();

        _UI.m_SpeedBtn.gameObject.SetActive(true);
    }

    void SetEvUnitListScroll(int _index, TutoData _data)
    {
        UI_UnitList _ui = UIManager.instance.FindUIBase(UI_InfoType.UnitUI).gameObject.GetComponent<UI_UnitList>();
        // Uses UnitEvTableID from Check_UnitFirstEvolution, which is 0 if it was never set.
        _data.TouchIndex = UnitEvTableID + 7000;

        _ui.SetUnitScroll(UnitEvTableID);
    }

    /// <summary>
    /// Set by the NetRecvWait handler; TutoNext, TutoInit and TutoEnd clear it.
    /// </summary>
    bool NetRecvWaitFlag = false;

    void NetRecvWait( int _index, TutoData _data)
    {
        NetRecvWaitFlag = true;
    }

    /// <summary>
    /// Called when a network reply arrives. It advances only if the current step armed the wait.
    /// </summary>
    public void NetRecvNext()
    {
        if(IsPlay == false) return;
        if(NetRecvWaitFlag == false) return;

        NetRecvWaitFlag = false;
        TutoNext();
    }
    #endregion

    /// <summary>
    /// True if any hero in the current battle has the given table ID.
    /// </summary>
    bool UnitCheckIsPlayGame(int _tableID)
    {
        List<ComponentController> HeroList = UnitManager.instance.heroUnitList;

        for(int idx = 0; idx < HeroList.Count; ++idx) {
            if(HeroList[idx].get_UnitData().unitTableID == _tableID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Set by the first call to Check_TutoStart(int), so later calls only start queued level-up
    /// tutorials.
    /// </summary>
    public bool LodingChkFlag = false;
}
