/*
 * Boots the game, routes input every frame and drives a top-level state machine that the other
 * managers react to. Awake loads the saved or system-derived language, text tables, font and text
 * sprites; the sprite-load callback enters Init, which opens the title, and Update then moves on
 * to Title. Update handles the device back key through a fixed order of checks, then runs
 * per-state input such as battle touches. set_State is the single entry for state changes and
 * starts each state's map, battle or UI work. restartGame and OnApplicationPause tear the managers
 * down and re-enter Init or reload the language.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
    /// <summary>
    /// Object passed to DontDestroyOnLoad in Awake so it survives scene loads.
    /// </summary>
    public UnityEngine.Object m_pDontDestroy;

    private bool m_bInit;
    /// <summary>
    /// Starts as Init but Awake replaces it with CheckLang, so Update does not advance until the
    /// asset callback sets Init again.
    /// </summary>
    private MainState m_state = MainState.Init;

    /// <summary>
    /// Cached singleton; ApplicationQuit clears it so a later access searches the scene again.
    /// </summary>
    private static Main pMain = null;
    public static Main instance
    {
        get
        {
            if (pMain == null)
            {
                // Calls Awake by hand so a Main reached before Unity has run its Awake still has
                // its language and text data loaded; m_bInit stops a second run.
                Main main = FindObjectOfType(typeof(Main)) as Main;
                if (main != null)
                    main.Awake();

                pMain = main;
            }

            return pMain;
        }
    }

    /// <summary>
    /// Set when the app is paused and compared on resume to detect a long absence.
    /// </summary>
    private DateTime m_pauseTime;

	public int m_nTestMapID;

    /// <summary>
    /// PlayerPrefs key holding 1 or 0 for low mode; written only by setLowModeOption.
    /// </summary>
    string LowModeKey = "LowMode";
    bool m_bLowMode = false;

    bool m_bQuitPop = false;
    SupportLanguage m_language = SupportLanguage.ko;

    static PopupResultDelegate s_quitPopupResult;

    public void ApplicationQuit()
    {
        // Cleared before quitting so the getter cannot hand out this instance afterwards.
        pMain = null;
        Application.Quit();
    }

    void Awake()
    {
        if (!this.m_bInit)
        {
            Application.targetFrameRate = 30;
            UnityEngine.Object.DontDestroyOnLoad(m_pDontDestroy);
            // Set before initLanguageData because that method reads Main.instance, and if the
            // cache is still empty the getter calls Awake again; with the flag already true that
            // nested call returns at once.
            this.m_bInit = true;

            initLanguageData();
        }
    }

    /// <summary>
    /// Picks the language, loads both text tables for it, then loads the font and text sprites;
    /// only the sprite load passes a callback, and that callback is what moves the game into Init.
    /// </summary>
    private void initLanguageData()
    {
        m_state = MainState.CheckLang;
        // A saved language code always wins, so a choice made through setLanguage survives
        // restarts and system language changes.
        if (PlayerPrefs.HasKey(JsonKey.LggCd))
        {
            m_language = (SupportLanguage)PlayerPrefs.GetInt(JsonKey.LggCd);
        }
        else // 최초 시작시 지원 언어 설정.
        {
            // Any system language not listed below stays English.
            m_language = SupportLanguage.en; // default language
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                    // Chinese is split by country: a lowercase country string containing "tw"
                    // picks Traditional, anything else Simplified.
                    string country = NativeBinding.getCountry().ToLower();
                    if (country.Contains("tw")) // -- taiwan
                    {
                        m_language = SupportLanguage.zh_tw;
                    }
                    else // -- china or other
                    {
                        m_language = SupportLanguage.zh_cn;
                    }
                    break;
                case SystemLanguage.Korean:		// 한국
                    m_language = SupportLanguage.ko;
                    break;
                case SystemLanguage.Japanese:	// 일본
                    m_language = SupportLanguage.ja;
                    break;
                case SystemLanguage.Spanish:    // 스페인
                    m_language = SupportLanguage.es;
                    break;
                case SystemLanguage.Portuguese: // 포르투갈
                    m_language = SupportLanguage.pt;
                    break;
                case SystemLanguage.Indonesian: // 인도네시아
                    m_language = SupportLanguage.id;
                    break;
                case SystemLanguage.French:     // 프랑스
                    m_language = SupportLanguage.fr;
                    break;
                case SystemLanguage.German:     // 독일
                    m_language = SupportLanguage.de;
                    break;
                default:
                    break;
            }
            // Saved straight away, so the system language is only consulted on the first launch.
            PlayerPrefs.SetInt(JsonKey.LggCd, (int)m_language); // Player Pref Language Code.
        }
        // Resets the text store before loading, so a language reload does not mix old and new
        // strings.
        TextData.InitTextData();

        TextData.LoadTextData(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "TextData"));
        TextData.LoadTextData(ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "TextData2"));

        AssetManager.instance.LoadFont(m_language, null);
        AssetManager.instance.LoadTextSpriteCollection(m_language, assetLoadComDel);
    }

    void Start()
    {
        // 시스템 메모리가 1024M 이하인 경우에는 저사양 모드로 시작
        if (PlayerPrefs.HasKey(LowModeKey)) m_bLowMode = ((PlayerPrefs.GetInt(LowModeKey) == 1) ? true : false);
        else if (SystemInfo.systemMemorySize <= 1024) setLowModeOption(true);

        memoryGC();

		TestData testData;
    }

    void Update()
    {
        //Back Key event
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While a tutorial plays or a network call is pending, the back key can only open the
            // quit dialog, and only before the lobby or on the lobby menu.
            if (TutoManager.instance.IsPlay || NetManager.instance.bConnecting)
            {
                // Compares by the enum's declared order, so every state declared before Menu
                // counts as pre-lobby.
                if (mainState < MainState.Menu ||
                    (UIManager.instance.NowUiBase() != null && UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.Lobby_Menu))
                {
                    NativeBinding.onAppQuitDialog(TextData.PopUpText[5]);
                }
            }
            //-- 팝업이 있을 경우, 팝업으로 이동하고, 없을경우, 앱 종료
            else if (PopUpManager.instance.get_PopNum() > 0 && PopUpManager.instance.getLastPopUp().popupID != PopUpUI.AgreePop)
            {
                // The newest popup takes the back key unless it is the agreement popup, which then
                // falls through to the screen logic below.
                PopUpManager.instance.getLastPopUp().TouchBackButton();
            }
            else
            {
                // While loading is locked the back key is ignored.
                if (UIManager.instance.loadingLock)
                {
                }
                else if (mainState == MainState.Game && UserMain.instance.check_MinimumTutoStageClear())
                {
                    // pop up
                    BattleManager.instance.pauseGamePop();
                }
                else if (mainState == MainState.EvdafenBattle)
                {
                    // pop up
                    BattleManager.instance.pauseGamePop();
                }
                else if (mainState == MainState.FreeCompany)
                {
                    // back
                    FreeCompanyManager_2.instance.back_FreeCompany();
                }
                else if (mainState != MainState.UserBattle && UIManager.instance.GetBaseLitCount() > 1)
                {
                    // Only reached when more than one UI base is stacked, the state is not
                    // UserBattle, and the current screen allows a back event.
                    if (UIManager.instance.NowUiBase().Check_BackKeyEvent())
                    {
                        //back
                        switch (UIManager.instance.NowUiBase().uiInfoType)
                        {
                            case UI_InfoType.GachaUI:
                                // Gacha and dungeon screens ignore back while their animation
                                // runs; the sweep result below only accepts it once its animation
                                // has ended.
                                if (UIManager.instance.NowUiBase().uiAniState != UIBase.UIAniState.Run)
                                    UIManager.instance.TouchDeviceBackBtn();
                                break;
                            case UI_InfoType.Inventory_Main:
                                UIManager.instance.NowUiBase().DeviceBackBtn();
                                break;
                            case UI_InfoType.DungeonMainUI:
                                if (UIManager.instance.NowUiBase().uiAniState != UIBase.UIAniState.Run)
                                    UIManager.instance.TouchDeviceBackBtn();
                                break;
                            // Result and battle-entry screens and the lobby ignore the back key in
                            // this branch.
                            case UI_InfoType.ThreeBattle_GameEnter:
                            case UI_InfoType.RealRaidWinUI:
                            case UI_InfoType.RealRaidLoseUI:
                            case UI_InfoType.RealPvPResult:
                            case UI_InfoType.TownBattleUI:
                            case UI_InfoType.BattleWin:
                            case UI_InfoType.BattleLose:
                            case UI_InfoType.Lobby_Menu:
                                break;
                            case UI_InfoType.ResultSweep:
                                if (UIManager.instance.NowUiBase().uiAniState == UIBase.UIAniState.End)
                                    UIManager.instance.TouchDeviceBackBtn();
                                break;
                            case UI_InfoType.SetMemberMonUI:
                                NativeBinding.onAppQuitDialog(TextData.PopUpText[5]);
                                break;
                            case UI_InfoType.RealRaidEnterUI:
                                // The raid entry screen cannot be left while the room is waiting
                                // to load.
                                if (RaidManager.instance.roomState != RoomState.LOAD_WAIT)
                                    UIManager.instance.TouchDeviceBackBtn();
                                break;
                            default:
                                // Other screens go back only while tk2d UI input is enabled.
                                if (tk2dUIManager.Instance.InputEnabled)
                                    UIManager.instance.TouchDeviceBackBtn();
                                break;
                        }
                        
                    }
                }
                else if (mainState < MainState.Menu ||
                    (UIManager.instance.NowUiBase() != null && UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.Lobby_Menu))
                {
                    NativeBinding.onAppQuitDialog(TextData.PopUpText[5]);
                }
            }
        }


        // Runs after the back-key handling each frame; Init is passed through in one frame by
        // switching to Title.
        switch (m_state)
        {
            case MainState.Init:
                set_State(MainState.Title);
                break;
            case MainState.Title:
                break;
            case MainState.Menu:
                // In the lobby every click plays the button sound and, outside low mode, shows a
                // touch effect at the GUI-camera world point.
                if (Input.GetMouseButtonDown(0))
                {
                    // toche Effect
                    if (!instance.isLowModeOption)
                        EffectManager.instance.showTocuchEffect(CameraManager.instance.GUICamera.ScreenToWorldPoint(Input.mousePosition));
                    SoundManager.instance.playFxSound(SoundIndex.Menu_button);
                }
                break;
            case MainState.Game:
            case MainState.UserBattle:
            case MainState.EvdafenBattle:
            case MainState.GuildBattle:
            case MainState.GuildRaid:
            case MainState.RealRaid:
            case MainState.ThreeUserBattle:
                // Touch handling runs before the battle update, so a touch this frame is seen by
                // the same frame's battle step.
                checkBattleTouchTarget();
                BattleManager.instance.Update_BattleManager();
                break;
            case MainState.FreeCompany:
                checkFreeCompnayBattle();
                break;
        }
    }

    /// <summary>
    /// Called when the text sprite collection has loaded; entering Init here is what lets startup
    /// and a language reload reach the title screen.
    /// </summary>
    void assetLoadComDel(string _name)
    {
        set_State(MainState.Init);
    }

    void checkFreeCompnayBattle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            CameraManager.instance.updateFreeCompanyCamera();
        }
    }

    /// <summary>
    /// RealRaid uses its own tap handling; for the other states Update sends here the state test
    /// always passes, so the flag follows BattleManager.isBattleState.
    /// </summary>
    public void checkBattleTouchTarget()
    {
        if (m_state == MainState.RealRaid)
            RealRaidTouchEvent();
        else
            checkBattleTouchTarget(BattleManager.instance.isBattleState() && (m_state == MainState.Game || m_state == MainState.EvdafenBattle || m_state == MainState.GuildBattle || m_state == MainState.UserBattle || m_state == MainState.GuildRaid || m_state == MainState.ThreeUserBattle));
    }   


    public void RealRaidTouchEvent()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Taps that land on UI are left to the UI and not passed to the raid.
            if (!CameraManager.instance.checkUIEvent(Input.mousePosition))
                BattleManager.instance.RealRaidTouchUpEvent();
        }
    }

    /// <summary>
    /// With the flag set, touches and mouse drive unit selection; without it, a click only rotates
    /// the camera.
    /// </summary>
    public void checkBattleTouchTarget(bool _isCheck)
    {
        if (_isCheck)
        {
            // Touches are checked first; the mouse branches run only when no finger is down.
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // The UI hit test reads Input.mousePosition here as well as in the mouse
                    // branch.
                    if (!CameraManager.instance.checkUIEvent(Input.mousePosition))
                        BattleManager.instance.TouchDownSelectUnit();
                }
                else if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    BattleManager.instance.TouchUp();
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                if (!CameraManager.instance.checkUIEvent(Input.mousePosition))
                    BattleManager.instance.TouchDownSelectUnit();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                BattleManager.instance.TouchUp();
            }
        }
        else if (Input.GetMouseButtonDown(0))
        { // 카메라 조절
            CameraManager.instance.updateRotateCamera();
        }
    }

    public MainState mainState
    {
        get { return m_state; }
    }

    /// <summary>
    /// Stores the state first, then shows the notice UI only for Menu and EndGame and starts that
    /// state's work; Load states load a map and the matching battle states start unit loading in
    /// BattleManager.
    /// </summary>
    public void set_State(MainState _state)
    {
        m_state = _state;
        UIManager.instance.hide_NoticeUI(!(_state == MainState.Menu || _state == MainState.EndGame));

        switch (_state)
        {
            case MainState.Init:
                SoundManager.instance.PlayBgm(SoundIndex.BGM_Title);
                NativeListener.instance.init();
                UIManager.instance.newUIMenu(UI_Type.TitleUI, UI_InfoType.TitleUI);
                break;
            case MainState.Title:
                TitleManager.instance.setState(TITLESTATE.Init);
                break;
            case MainState.Intro:
                PlayVideo();
                break;
            case MainState.Menu:
                UIManager.instance.newUIMenu(UI_Type.MenuUI, UI_InfoType.Lobby_Menu);
                UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
                break;
            case MainState.EndGame:
                UIManager.instance.release_UI();
                UIManager.instance.load_UI();
                UIManager.instance.BringIn_UI();
                UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
                // Written straight to the field after rebuilding the UI, so the Menu branch's
                // lobby creation is not repeated.
                m_state = MainState.Menu;
                break;
            case MainState.LoadGame:
            case MainState.LoadRaidBattle:
                // Both cases load the map of the selected stage's table entry.
                CastleManager.instance.LoadMap(TableDataManager.instance.get_StageTableData(GameData.SelectStage.stageIndex).mapID);
                break;
            case MainState.Game:
                BattleManager.instance.set_BattleState(BattleState.LoadUnit);
                // Unused assets are unloaded after unit loading starts for most battle types;
                // GuildRaid and RealRaid skip this.
                memoryGC();
                break;
            case MainState.LoadUserBattle:
                CastleManager.instance.LoadMap(504);
                break;
            case MainState.LoadEvdafenBattle:
                CastleManager.instance.LoadMap(503);
                break;
            case MainState.UserBattle:
                BattleManager.instance.set_BattleState(BattleState.LoadUserBattleUnit);
                memoryGC();
                break;
            case MainState.EvdafenBattle:
                BattleManager.instance.set_BattleState(BattleState.LoadEvdafenBattleUnit);
                memoryGC();
                break;
            case MainState.LoadGuildBattle:
                CastleManager.instance.LoadMap(505);
                break;
            case MainState.GuildBattle:
                BattleManager.instance.set_BattleState(BattleState.LoadGuildBattleUnit);
                memoryGC();
                break;
            case MainState.GuildRaid:
                BattleManager.instance.set_BattleState(BattleState.LoadGuildRaidUnit);
                break;
            case MainState.LoadThreeUserBattle:
                CastleManager.instance.LoadMap(509);
                break;
            case MainState.ThreeUserBattle:
                BattleManager.instance.set_BattleState(BattleState.LoadThreeBattleUnit);
                memoryGC();
                break;
            case MainState.LoadRealRaid:
                // The raid map comes from RaidManager rather than a fixed id.
                CastleManager.instance.LoadMap(RaidManager.instance.MapTableID);
                break;
            case MainState.RealRaid:
                BattleManager.instance.set_BattleState(BattleState.LoadRealRaidUnit);
                break;
        }
    }

    private void PlayVideo()
    {
        EasyMovieTexture();
    }
    private IEnumerator PlayVideoCoroutine(string videoPath)
    {
        Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        yield return new WaitForEndOfFrame();

        Debug.Log("Video playback completed.");

        UIManager.instance.showLoading(true);
        TitleManager.instance.setState(TITLESTATE.MemberLogin);
    }

    /// <summary>
    /// Any result from the movie popup shows loading and sends the title to member login.
    /// </summary>
    void EasyMovieTexture()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.MoviePlayerPop, new PopupData(string.Empty, delegate(PopResult _result, object _param)
        {
            UIManager.instance.showLoading(true);
            TitleManager.instance.setState(TITLESTATE.MemberLogin);
        }));
    }


    public void memoryGC()
    {
        // Only unloads unused assets; the call returns without waiting for the unload to finish.
        Resources.UnloadUnusedAssets();
    }

    private void PopupResultGameQuit(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            ApplicationQuit();
        }
    }

#region 게임 초기화
    /// <summary>
    /// Closes the socket, stops this component's coroutines, clears UI and popups, and resets every
    /// manager before re-entering startup. With bLanguageChange the language data is reloaded and
    /// Init is reached through the asset callback; otherwise Init is set directly.
    /// </summary>
    public void restartGame(bool bLanguageChange = false)
    {
        NetSockets.instance.NetClose();
        NetSockets.instance.SetState(NETSTATE.NONE);

        StopAllCoroutines();
 		
        UIManager.instance.restartGame();

        PopUpManager.instance.releaseAllPopUp();
        
        // A battle is released only for states between Menu and Rank_TopTen and while
        // BattleManager is in a state declared before LoadMap.
        if (mainState > MainState.Menu && mainState < MainState.Rank_TopTen
            && BattleManager.instance.battleState < BattleState.LoadMap)
        {
            BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        }

        TableDataManager.instance.releaseTableData();
        TapManager.instance.releaseTapManager();
        UserMain.instance.releasePlayerData();
        TutoManager.instance.TutoEnd();
        GameData.reset_GameData();
        EvdafenManager.instance.init_Evdafen();
        TownManager.instance.init_Town();
        FreeCompanyManager_2.instance.set_CompanyRelease();
        AccountManager.instance.OnApplicationQuit();
        LevelPackageManager.instance.init();
        AssetManager.instance.OnApplicationQuit();
        if (bLanguageChange)
        {
            NetManager.instance.releaseNetErrText();
            TutoManager.instance.TutoDataList.Clear();
            UIManager.instance.OnApplicationQuit();
            // initLanguageData reads the saved code, so setLanguage must already have stored the
            // new language for it to take effect.
            initLanguageData();
        }
        else
        {
            set_State(MainState.Init);
        }
    }
    /// <summary>
    /// Clears the notice keys, then the keys shared with a channel change.
    /// </summary>
    private void removeLocalSaveData()
    {
        PlayerPrefs.DeleteKey("NoticeDay");
        PlayerPrefs.DeleteKey("Notice"); // 디바이스에 저장되는 Notice Key
        set_ChannelChange();
    }

    /// <summary>
    /// Drops per-channel saved data: rank battle time key, nickname time, ALCTime and the post list
    /// key.
    /// </summary>
    public void set_ChannelChange() // -- 채널 변경에서도 rank battle timekey는 다르므로 지워준다.
    {
        RankBattleManager.instance.removeBattleTimeKey();
        TimeManager.instance.removeNickTime();
        PlayerPrefs.DeleteKey("ALCTime");
        PlayerPrefs.DeleteKey(JsonKey.PostLst);
    }

    /// <summary>
    /// Local keys are removed before the restart so the fresh session does not reuse them.
    /// </summary>
    public void set_LogOut()
    {
        removeLocalSaveData();
        restartGame();
    }
    public void NetErrorReLogin(PopResult _result, object o)
    {
        // Yes and OK both restart, so this works for both confirm and notice popups.
        if (_result == PopResult.Yes || _result == PopResult.OK) restartGame();
    }

    public void NetErrorServerDie(PopResult _result, object o)
    {
        if (_result == PopResult.Yes || _result == PopResult.OK) ApplicationQuit();
    }
    #endregion

    /// <summary>
    /// On pause, records the time and opens the pause popup in the same cases as the back key,
    /// except that no tutorial may be playing. On resume, nothing happens while a payment is
    /// pending or before the lobby.
    /// </summary>
    private void OnApplicationPause(bool bPause)
    {
        // pause check
        if (bPause)
        {
            m_pauseTime = TimeManager.instance.Now;
            if (!TutoManager.instance.IsPlay)
            {
                if (mainState == MainState.Game && UserMain.instance.check_MinimumTutoStageClear())
                {
                    // pop up
                    BattleManager.instance.pauseGamePop();
                }
                else if (mainState == MainState.EvdafenBattle)
                {
                    // pop up
                    BattleManager.instance.pauseGamePop();
                }
            }
        }
        else
        {
            // 게임 결제 중 쉬는 상태에 대한 처리이다.
            if (!PlatformManager.instance.isPaymentWait)
            {
                if (mainState >= MainState.Menu)
                {
                    // More than 50 minutes away ends the session: a 51-minute pause clears the
                    // session id and shows a notice whose result restarts the game, while a
                    // 30-minute pause only refreshes server time.
                    if ((TimeManager.instance.Now - m_pauseTime).TotalMinutes > 50)
                    {
                        // session out
                        URLData.SessionID = null;

                        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, null, TextData.PopUpText[60], new PopupResultDelegate(restartPopResult)));
                    }
                    else if (!String.IsNullOrEmpty(URLData.SessionID)) TimeManager.instance.GetServerTime();
                }
            }
        }
    }

    private void restartPopResult(PopResult res, object o) { restartGame(); }

    public void endTitleUI()
    {
        // Schedules local notifications from the device clock before entering the lobby.
        UserMain.instance.addLocalTimeNoti(System.DateTime.Now);
        set_State(MainState.Menu);
        memoryGC();
    }

    // 저사양 버튼 클릭시 초기 세팅
    public bool isLowModeOption
    {
        get { return m_bLowMode; }
    }

    public void setLowModeOption(bool _bLowMode)
    {
        // Writes the pref only on a change, so calling it with the current value leaves
        // PlayerPrefs untouched.
        if (m_bLowMode != _bLowMode)
        {
            m_bLowMode = _bLowMode;
            PlayerPrefs.SetInt(LowModeKey, (m_bLowMode) ? 1 : 0);
        }
    }

    public int language
    {
        // The language as its enum number, the same value stored under JsonKey.LggCd.
        get { return (int)m_language;}
    }

    public SupportLanguage supportLanguage
    {
        get { return m_language; }
    }

    public void setLanguage(SupportLanguage _lang)
    {
        // Only stores the choice; text and fonts change when restartGame(true) reloads them.
        if (m_language != _lang)
        {
            m_language = _lang;
            PlayerPrefs.SetInt(JsonKey.LggCd, (int)_lang);
        }
    }
}
