/*
 * Keeps the game's screen stack and the shared bars, loading cover and network indicator under one
 * object that persists across scenes. The first read of instance creates that object under Main,
 * and init instantiates every bar and overlay prefab. Screens are pushed with addUIMenu or
 * newUIMenu and popped with release_UI; the same UIBase reference can sit in the list more than
 * once. A pop destroys a screen only when no copy of it is left lower down. save_UI and load_UI
 * round-trip the stack through GameData.UISaveQueue. Update ends the short loading lock that
 * showLoading starts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 화면(UIBase) 스택과 상단/하단/공지 바, 로딩과 통신 표시를 관리한다.
/// 화면은 "UI_RH/UI/" + UI_InfoType 이름의 프리팹으로 만들고, 맨 마지막 화면이 지금 화면이다.
/// 이미 스택에 있는 종류를 다시 열면 같은 화면을 한 번 더 쌓는다(Recycle_BringIn / Recycle_Dismiss).
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// UI 의 z 위치. 작을수록 앞.
    /// </summary>
    public enum UI_DEPTH
    {
        /// <summary>
        /// These values are used as local z. More negative is nearer the camera, so NetConnecting
        /// draws over PopUp, then Loading, then DetailInfo. Only Loading and NetConnecting are
        /// placed with these values here.
        /// </summary>
        DetailInfo      = -1000,
        Loading         = -2500,
        PopUp           = -3000,
        NetConnecting   = -4000,
    }

    private static UIManager m_instance = null;
    /// <summary>
    /// The getter creates the manager lazily on first access. Main.instance must already exist,
    /// because the new object is parented to it. init runs before the getter returns, so a caller
    /// never sees the bar fields unset.
    /// </summary>
    public static UIManager instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("UIManager");
                go.transform.parent = Main.instance.transform;
                DontDestroyOnLoad(go);

                // m_instance is assigned before init runs, so code reached from init that reads
                // instance gets this object and does not build a second one.
                m_instance = (UIManager)go.AddComponent(typeof(UIManager));
                m_instance.init();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The Resources folders for stacked screens, permanent bars and list items. Prefab names are
    /// appended to these prefixes.
    /// </summary>
    const string UI_PATH = "UI_RH/UI/";
    const string MAIN_UI_PATH = "UI_RH/MainUI/";
    const string LIST_ITEM_PATH = "UI_RH/ListItem/";

    /// <summary>
    /// 로딩을 켠 뒤 이 시간(초) 동안 loadingLock 이 걸린다.
    /// </summary>
    const float LOADING_LOCK_TIME = 1.0f;

    /// <summary>
    /// These fields are public, but init fills them from prefabs at runtime. Values assigned in the
    /// inspector are replaced.
    /// </summary>
    public GameUIControl        m_pGameUI;
    public TopUIControl         m_TopUICont;
    public LobbyBotUIControl    m_botUICont;
    public NoticeUIControl      m_NoticeUICont;
    public LoadingView          m_LoadingView;
    public GameObject           m_NetConnectingObj;
    public AutoRetryUI          m_AutoRetryUI;
    public InfoObj              m_ItemInfoObj;

    /// <summary>
    /// 리스트를 누른 채 움직인 시간. 리스트 아이템들이 드래그와 클릭을 가를 때 쓴다.
    /// </summary>
    public float touchMoveTime;

    /// <summary>
    /// The screen stack, with the last element as the top. A screen reopened while it is already in
    /// the stack is added again as the same reference, so Count can exceed the number of distinct
    /// screens.
    /// </summary>
    private List<UIBase> m_UIBaseList = new List<UIBase>();
    /// <summary>
    /// The type given to the bottom screen of the stack. newUIMenu sets it, and load_UI restores it
    /// from m_SaveUIType.
    /// </summary>
    private UI_Type m_UIType = UI_Type.TitleUI;
    /// <summary>
    /// Holds m_UIType from save_UI until load_UI puts it back.
    /// </summary>
    private UI_Type m_SaveUIType = UI_Type.MenuUI;

    /// <summary>
    /// Lock is true for LOADING_LOCK_TIME after showLoading(true). Hide marks a close request that
    /// arrived during the lock. StartTime is in unscaled real seconds.
    /// </summary>
    private bool m_bLoadingLock = false;
    private bool m_bLoadingHide = false;
    private float m_fLoadingStartTime;

    /// <summary>
    /// Icon prefabs, each loaded from Resources on first use and reused after that.
    /// </summary>
    private Object m_ItemIconPrefab;
    private Object m_UnitIconPrefab;
    private Object m_UserIconPrefab;

    #region 초기화
    void init()
    {
        // 처음에 꺼둘 것들은 스크립트가 붙기 전에 끈다.
        m_pGameUI = make_MainUIObj(MAIN_UI_PATH + "GameUI", true).GetComponent<GameUIControl>();
        // Each bar is created inactive. SetTopUserKind and set_AllUI turn the top and bottom bars
        // on.
        m_TopUICont = make_MainUIObj(MAIN_UI_PATH + "TopUI", false).GetComponent<TopUIControl>();
        m_botUICont = make_MainUIObj(MAIN_UI_PATH + "LobbyBotUI", false).GetComponent<LobbyBotUIControl>();
        m_NoticeUICont = make_MainUIObj(MAIN_UI_PATH + "NoticeUI", false).GetComponent<NoticeUIControl>();
        m_AutoRetryUI = make_MainUIObj(MAIN_UI_PATH + "AutoRetryUI", false).GetComponent<AutoRetryUI>();

        m_LoadingView = make_MainUIObj(MAIN_UI_PATH + "LoadingUI", false).GetComponent<LoadingView>();
        // The loading view is the only bar moved to its UI_DEPTH z in front of ordinary screens.
        // The other bars stay at the position their prefab gives them.
        m_LoadingView.transform.localPosition = new Vector3(0f, 0f, (int)UI_DEPTH.Loading);

        m_NetConnectingObj = make_MainUIObj(MAIN_UI_PATH + "NetConnecting", false);
        m_NetConnectingObj.transform.localPosition = new Vector3(0f, 0f, (int)UI_DEPTH.NetConnecting);

        m_ItemInfoObj = make_MainUIObj(LIST_ITEM_PATH + "InfoObj", false).GetComponent<InfoObj>();
    }

    /// <summary>
    /// Instantiates a bar prefab, sets its active state, then parents it under the manager. Bars
    /// therefore live and die with the manager object.
    /// </summary>
    GameObject make_MainUIObj(string _path, bool _bActive)
    {
        GameObject obj = Instantiate(Resources.Load(_path)) as GameObject;
        obj.SetActive(_bActive);
        obj.transform.parent = transform;
        return obj;
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so the lock still expires while Time.timeScale is 0. Example:
    /// showLoading at 10.0 s, and the first Update at or after 11.0 s calls loadingCancle.
    /// </summary>
    void Update()
    {
        if (m_bLoadingLock && Time.realtimeSinceStartup - m_fLoadingStartTime >= LOADING_LOCK_TIME)
        {
            loadingCancle();
        }
    }

    /// <summary>
    /// Returns the UI to its boot state. The saved queue is cleared so a later load_UI cannot
    /// rebuild screens from before the restart. loadingCancle runs before showLoading(false) so
    /// that the lock is already off and the loading view is hidden at once instead of being
    /// deferred.
    /// </summary>
    public void restartGame()
    {
        release_ItemInfo();
        release_AllUI();
        GameData.UISaveQueue.Clear();

        set_AutoRetry(false);
        loadingCancle();
        showLoading(false);
        showNetConnecting(false);

        hide_TopUI(true);
        hide_BotBtn(true);
        m_TopUICont.init();
    }

    /// <summary>
    /// 언어 변경으로 다시 시작할 때 바와 화면을 모두 버리고, 다음 호출에서 새로 만든다.
    /// </summary>
    public void OnApplicationQuit()
    {
        // Clearing the static reference makes the next instance read build a new manager and new
        // bars from the prefabs.
        Destroy(gameObject);
        m_instance = null;
    }
    #endregion

    #region 바 (Top/Bot/Notice)
    public TopUIControl TopUiCont
    {
        get { return m_TopUICont; }
    }

    public LobbyBotUIControl BotUiCont
    {
        get { return m_botUICont; }
    }

    public NoticeUIControl NoticeUiCont
    {
        get { return m_NoticeUICont; }
    }

    /// <summary>
    /// The argument means hide, so true deactivates the bar.
    /// </summary>
    public void hide_TopUI(bool _bHide)
    {
        m_TopUICont.gameObject.SetActive(!_bHide);
    }

    public void hide_BotBtn(bool _bHide)
    {
        m_botUICont.gameObject.SetActive(!_bHide);
    }

    public void hide_NoticeUI(bool _bHide)
    {
        m_NoticeUICont.gameObject.SetActive(!_bHide);
    }

    /// <summary>
    /// 상단 바를 보이고 종류(재화 표시)를 바꾼다.
    /// </summary>
    public void SetTopUserKind(TopUIType _kind)
    {
        // Shows the bar before changing its kind.
        hide_TopUI(false);
        m_TopUICont.SetKind(_kind);
    }

    /// <summary>
    /// 상단 바와 하단 버튼을 모두 보인다.
    /// </summary>
    public void set_AllUI(TopUIType _kind = TopUIType.GoBell_Gold_WtBell)
    {
        hide_BotBtn(false);
        SetTopUserKind(_kind);
    }

    /// <summary>
    /// Forwards to the top bar without checking whether it is visible.
    /// </summary>
    public void updatePlayerInfo(TopUIControl.UpdateUserInfo _type)
    {
        m_TopUICont.userInfoUpdate(_type);
    }

    /// <summary>
    /// 지금 화면 값과 보이는 바를 갱신한다.
    /// </summary>
    public void refreshMenuControl()
    {
        // Only the top screen is refreshed. Bars that are inactive are skipped.
        if (NowUiBase() != null)
            NowUiBase().refreshValue();

        if (m_TopUICont.gameObject.activeSelf)
            updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        if (m_botUICont.gameObject.activeSelf)
            m_botUICont.check_UnitAlarm();
    }

    /// <summary>
    /// Classifies width/height against descending thresholds. Examples: 1920x1080 gives 1.78, which
    /// is 16_9. 1280x800 gives 1.6, which is 16_10. 960x640 gives 1.5, which is 3_2. 1024x768 gives
    /// 1.33, which is 4_3. Any ratio below 1.42, portrait included, falls to 4_3.
    /// </summary>
    public ResolutionType resolutionType
    {
        get
        {
            float _ratio = (float)Screen.width / (float)Screen.height;

            if (_ratio >= 1.69f) return ResolutionType.Resolution16_9;
            if (_ratio >= 1.55f) return ResolutionType.Resolution16_10;
            if (_ratio >= 1.42f) return ResolutionType.Resolution3_2;
            return ResolutionType.Resolution4_3;
        }
    }
    #endregion

    #region 화면 스택
    /// <summary>
    /// 모든 화면을 지우고 _uiType 의 첫 화면을 연다.
    /// </summary>
    public void newUIMenu(UI_Type _uiType, UI_InfoType _uiInfoType)
    {
        // Every screen is released before the root type changes. The stack is then empty, so
        // addUIMenu always builds a new screen with m_UIType as its type. For a MenuUI root the
        // bars are left in whatever state they were in.
        release_AllUI();

        m_UIType = _uiType;
        if (m_UIType != UI_Type.MenuUI)
        {
            hide_TopUI(true);
            hide_BotBtn(true);
        }

        addUIMenu(_uiInfoType);
    }

    /// <summary>
    /// FindUIBase returns the highest copy of this type. A reused screen is pushed again and gets
    /// Recycle_BringIn before the common BringIn. A new screen gets the root type only when the
    /// stack is empty, and Sub otherwise.
    /// </summary>
    public void addUIMenu(UI_InfoType _uiInfoType)
    {
        UIBase _ui = FindUIBase(_uiInfoType);
        if (_ui != null)
        {
            m_UIBaseList.Add(_ui);
            _ui.Recycle_BringIn();
        }
        else
        {
            _ui = make_UIBase(_uiInfoType, (m_UIBaseList.Count == 0) ? m_UIType : UI_Type.Sub);
            m_UIBaseList.Add(_ui);
        }

        _ui.BringIn();
    }

    /// <summary>
    /// 하단 메뉴 버튼: 첫 화면(로비) 위의 화면을 모두 닫고 새 화면을 연다.
    /// </summary>
    public void addBotUIMenu(UI_InfoType _uiInfoType)
    {
        // Pops everything above the bottom screen. Dismiss_AllUI then hides that bottom screen
        // before the new one is added. If the new type matches the bottom screen, addUIMenu pushes
        // that same screen again. If the stack was empty, the new screen becomes the root.
        while (m_UIBaseList.Count > 1)
        {
            release_UI();
        }
        Dismiss_AllUI();

        addUIMenu(_uiInfoType);
    }

    /// <summary>
    /// Loads the prefab named exactly after the enum value. Position and scale are reset after
    /// parenting because the transform.parent setter keeps world position and scale. The prefab
    /// must carry a component of the type that get_UIClass returns.
    /// </summary>
    UIBase make_UIBase(UI_InfoType _uiInfoType, UI_Type _uiType)
    {
        GameObject obj = Instantiate(Resources.Load(UI_PATH + _uiInfoType.ToString())) as GameObject;
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        UIBase _ui = obj.GetComponent(get_UIClass(_uiInfoType)) as UIBase;
        _ui.set_BaseData(_uiType, _uiInfoType);
        return _ui;
    }

    /// <summary>
    /// 화면 종류별 스크립트. 스크립트가 없는 화면은 UIBase 로 연다.
    /// </summary>
    System.Type get_UIClass(UI_InfoType _uiInfoType)
    {
        // Several info types share one script class. The default is UIBase, and GetComponent also
        // matches subclasses, so a prefab with any UIBase-derived script is still found.
        switch (_uiInfoType)
        {
            case UI_InfoType.TitleUI:                   return typeof(TitleUIControl);
            case UI_InfoType.ServerSelect:              return typeof(UI_SelectServer);
            case UI_InfoType.SetMemberMonUI:            return typeof(SetMemberMonUI);
            case UI_InfoType.InGameUI:
            case UI_InfoType.InGameBossUI:
            case UI_InfoType.InGamePvpUI:
            case UI_InfoType.InGameEvdafenUI:
            case UI_InfoType.InGameRaidUI:
            case UI_InfoType.InGameThreeBattleUI:       return typeof(InGameUI);
            case UI_InfoType.InGameGuildUI:             return typeof(InGameGuildBattleUI);
            case UI_InfoType.InGameRealRaidUI:          return typeof(InGameRealRaidUI);
            case UI_InfoType.InGameFreeCompanyUI_2:     return typeof(FreeCompanyUI_2);
            case UI_InfoType.EvdafenUI:                 return typeof(EvdafenUI);
            case UI_InfoType.EvdafenEnterInfoUI:        return typeof(UI_EvdafenEnterInfo);
            case UI_InfoType.EvdafenEnterSetPartyUI:    return typeof(UI_EvdafenEnterSetParty2);
            case UI_InfoType.EvdafenRuleUI:
            case UI_InfoType.TownRuleUI:
            case UI_InfoType.GuildBossRaidRule:
            case UI_InfoType.GuildBattleRule:
            case UI_InfoType.GuildBattleRewardRule:
            case UI_InfoType.PvpRuleUI:                 return typeof(RuleUI);
            case UI_InfoType.TownUI:                    return typeof(TownUI);
            case UI_InfoType.TownMakeUI:                return typeof(UI_TownMakeUI);
            case UI_InfoType.TownBattleUI:              return typeof(TownBattleUI);
            case UI_InfoType.NormalWorld:
            case UI_InfoType.EliteWorld:                return typeof(WorldMapUI);
            case UI_InfoType.DungeonMainUI:             return typeof(UI_DungeonMain);
            case UI_InfoType.DailyDungeon:              return typeof(Dungeon_Daily);
            case UI_InfoType.EquipDungeon:              return typeof(Dungeon_Equipment);
            case UI_InfoType.TimeTowerUI:               return typeof(TimeTowerUI);
            case UI_InfoType.Dungeon_SelectLevel:       return typeof(Dungeon_SelectLevel);
            case UI_InfoType.Lobby_Menu:                return typeof(LobbyUI3);
            case UI_InfoType.UnitUI:                    return typeof(UI_UnitList);
            case UI_InfoType.Unit_Main:                 return typeof(UI_UnitMain);
            case UI_InfoType.Material_InfoWindow:       return typeof(Material_InfoWindow);
            case UI_InfoType.Equipment_InfoWindow:      return typeof(Equipment_InfoWindow);
            case UI_InfoType.SoStone_NaviWindow:        return typeof(SoStone_NaviWindow);
            case UI_InfoType.Skill_InfoWindow:          return typeof(UI_UnitSkillView);
            case UI_InfoType.NormalStageInfoEnter:
            case UI_InfoType.EliteStageInfoEnter:       return typeof(UI_NormalStgEnterInfo);
            case UI_InfoType.NormalStageSetPartyEnter:
            case UI_InfoType.EliteStageSetPartyEnter:   return typeof(UI_NormalStgEnterSetParty);
            case UI_InfoType.GuildBattleEnter:          return typeof(UI_GuildBattleEnter);
            case UI_InfoType.GuildBattleEnemyInfo:      return typeof(GuildBattleEnemyInfo);
            case UI_InfoType.UI_BossRaidEnter:          return typeof(UI_BossRaidEnterRH);
            case UI_InfoType.BattleWin:                 return typeof(Result_Clear);
            case UI_InfoType.BattleLose:
            case UI_InfoType.EvdafenLose:               return typeof(Result_Fail);
            case UI_InfoType.ResultSweep:               return typeof(Result_Sweep);
            case UI_InfoType.PvPWin:
            case UI_InfoType.PvPLose:                   return typeof(PvpResult_Clear);
            case UI_InfoType.EvdafenWin:                return typeof(EvdafenResult_Clear);
            case UI_InfoType.Result_BossRaid:           return typeof(Result_BossRaid);
            case UI_InfoType.Result_GuildBattle:        return typeof(Result_GuildBattle);
            case UI_InfoType.Inventory_Main:            return typeof(UI_Inventory);
            case UI_InfoType.Detail_InfoWindow:         return typeof(Detail_InfoWindow);
            case UI_InfoType.RankBattle_Main:           return typeof(RankBattle_Main);
            case UI_InfoType.RankBattle_Rule:           return typeof(RankBattle_Rule);
            case UI_InfoType.RankBattle_RankReward:     return typeof(RankBattle_RankReward);
            case UI_InfoType.RankBattle_BattleHistory:  return typeof(RankBattle_BattleHistory);
            case UI_InfoType.RankBattle_GameEnter:      return typeof(RankBattle_GameEnter);
            case UI_InfoType.RankBattleEnemyInfo:       return typeof(RankBattleEnemyInfo);
            case UI_InfoType.MissionList_Mission:
            case UI_InfoType.MissionList_TotalMission:  return typeof(MissionMainUI);
            case UI_InfoType.Post_Main:                 return typeof(UI_Post);
            case UI_InfoType.Ranking_Main:              return typeof(UI_Ranking);
            case UI_InfoType.User_InfoWindow:           return typeof(User_InfoWindow);
            case UI_InfoType.SelectFreeCompanyHero:     return typeof(UI_FreeCompanySelectHero);
            case UI_InfoType.FreeCompanyResultUI:       return typeof(UI_FreeCompanyResult);
            case UI_InfoType.FreeCompanyBossResetUI:    return typeof(UI_FreeCompanyBossResetInfo);
            case UI_InfoType.FreeCompanyGetItemUI:      return typeof(FreeCompanyGetItemUI);
            case UI_InfoType.CashShopUI:                return typeof(CashShopUI);
            case UI_InfoType.LobbyShopUI:               return typeof(LobbyShopUI);
            case UI_InfoType.GachaUI:                   return typeof(UI_Gacha);
            case UI_InfoType.ChattingUI:                return typeof(Chatting_Window);
            case UI_InfoType.EventUI:                   return typeof(UI_Event);
            case UI_InfoType.Challenge7:                return typeof(UI_Challenge7EventRH);
            case UI_InfoType.PackageUI1:
            case UI_InfoType.PackageUI2:                return typeof(PackageEventUI);
            case UI_InfoType.GuildList:                 return typeof(UI_GuildList);
            case UI_InfoType.GuildMain:                 return typeof(UI_Guild);
            case UI_InfoType.GuildEncourage:            return typeof(UI_GuildEncourage);
            case UI_InfoType.GuildEncourageHis:         return typeof(UI_GuildEncourageHis);
            case UI_InfoType.GuildBossRaid:             return typeof(UI_GuildBossRaidRH);
            case UI_InfoType.GuildBossRaidYesterday:    return typeof(UI_GuildBossRaidYesterday);
            case UI_InfoType.GuildBossRewardInfo:       return typeof(GuildRaid_RankReward);
            case UI_InfoType.GuildBattle:               return typeof(UI_GuildBattle);
            case UI_InfoType.GuildDefenseFirstTeamSet:  return typeof(GuildBattleFirstTeamSetUI);
            case UI_InfoType.GuildBattleRankReward:
            case UI_InfoType.GuildBattleUserReward:     return typeof(UI_GuildBattleRankReward);
            case UI_InfoType.GuildBattleHistory:        return typeof(UI_GuildBattleHistory);
            case UI_InfoType.GuildMyInfoWindow:         return typeof(GuildMyInfoWindow);
            case UI_InfoType.GuildMemberInfoWindow:     return typeof(GuildMemberInfoWindow);
            case UI_InfoType.TapMainUI:                 return typeof(UI_TapMain);
            case UI_InfoType.NetDungeonMainUI:          return typeof(NetworkDungeonMain);
            case UI_InfoType.BroUI:                     return typeof(UI_Bro);
            case UI_InfoType.BroDetailInfo:             return typeof(BroDetailInfo);
            case UI_InfoType.RealRaidMainUI:            return typeof(RealRaidMainUI);
            case UI_InfoType.RealRaidEnterUI:           return typeof(RealRaidEnterUI);
            case UI_InfoType.RealRaidHeroChangeUI:      return typeof(RealRaidHeroChangeUI);
            case UI_InfoType.RealRaidWinUI:             return typeof(Result_RealRaidWin);
            case UI_InfoType.RealRaidLoseUI:            return typeof(Result_RealRaidFail);
            case UI_InfoType.RealPvPResult:             return typeof(Result_RealPvp);
            case UI_InfoType.ThreeBattle_SetParty:      return typeof(ThreeBattle_SetParty);
            case UI_InfoType.ThreeBattle_GameEnter:     return typeof(ThreeBattle_GameEnter);
            case UI_InfoType.GameGuideUI:               return typeof(GameGuideUI);
            case UI_InfoType.OptionSetting_Window:      return typeof(OptionSetting_Window);
            case UI_InfoType.ChangeNickName_Window:     return typeof(ChangeNickName_Window);
            case UI_InfoType.ChangeFrame_Window:        return typeof(ChangeFrame_Window);
            case UI_InfoType.ChangeCharacter_Window:    return typeof(ChangeCharacter_Window);
            case UI_InfoType.GrowEventUI:               return typeof(GrowEventUI);
            case UI_InfoType.UnitBoard:                 return typeof(UI_UnitBoard);
            case UI_InfoType.QuickSweepUI:              return typeof(QuickSweepUI);
            case UI_InfoType.LevelPackageUI1:
            case UI_InfoType.LevelPackageUI2:
            case UI_InfoType.LevelPackageUI3:           return typeof(LevelPackageUI);
            case UI_InfoType.HistoryUI:                 return typeof(HistoryUI);
            default:                                    return typeof(UIBase);
        }
    }

    /// <summary>
    /// Returns the top of the stack, or null when it is empty.
    /// </summary>
    public UIBase NowUiBase()
    {
        if (m_UIBaseList.Count == 0) return null;
        return m_UIBaseList[m_UIBaseList.Count - 1];
    }

    /// <summary>
    /// Searches from the top down, so the highest matching entry is returned. Duplicates are the
    /// same reference anyway.
    /// </summary>
    public UIBase FindUIBase(UI_InfoType _uiInfoType)
    {
        for (int i = m_UIBaseList.Count - 1; i >= 0; i--)
        {
            if (m_UIBaseList[i].uiInfoType == _uiInfoType)
                return m_UIBaseList[i];
        }
        return null;
    }

    /// <summary>
    /// Counts stack entries, so a screen pushed twice is counted twice.
    /// </summary>
    public int GetBaseLitCount()
    {
        return m_UIBaseList.Count;
    }

    public void BringIn_UI()
    {
        if (NowUiBase() != null)
            NowUiBase().BringIn();
    }

    /// <summary>
    /// 지금 화면 바로 아래 화면을 보인다.
    /// </summary>
    public void BringIn_PreUI()
    {
        // Does nothing when the stack has fewer than two entries. The screen below can be the same
        // object as the top.
        if (m_UIBaseList.Count > 1)
            m_UIBaseList[m_UIBaseList.Count - 2].BringIn();
    }

    public void Dismiss_UI()
    {
        if (NowUiBase() != null)
            NowUiBase().Dismiss();
    }

    /// <summary>
    /// IndexOf returns the first position of a reference, so an entry is dismissed only at its
    /// first occurrence. Example: with [A, B, A], the entry at index 2 gives IndexOf 0 and is
    /// skipped, so A is dismissed once.
    /// </summary>
    public void Dismiss_AllUI()
    {
        for (int i = 0; i < m_UIBaseList.Count; i++)
        {
            if (m_UIBaseList.IndexOf(m_UIBaseList[i]) == i)
                m_UIBaseList[i].Dismiss();
        }
    }

    /// <summary>
    /// 지금 화면을 닫는다. 스택 아래에 같은 화면이 남아 있으면 지우지 않고 Recycle_Dismiss 만 한다.
    /// 아래 화면을 보이는 것은 부르는 쪽(BringIn_UI)이 한다.
    /// </summary>
    public void release_UI()
    {
        // The Contains check runs after RemoveAt, so it only sees lower copies. Example: with [A,
        // B, A], the first call only hides A, the next destroys B, and the last destroys A. The
        // same rule keeps a reused screen alive while it is still lower in the stack.
        if (m_UIBaseList.Count == 0) return;

        UIBase _ui = m_UIBaseList[m_UIBaseList.Count - 1];
        m_UIBaseList.RemoveAt(m_UIBaseList.Count - 1);

        if (m_UIBaseList.Contains(_ui))
        {
            _ui.Recycle_Dismiss();
            _ui.Dismiss();
        }
        else
        {
            _ui.backPopUp();
            Destroy(_ui.gameObject);
        }
    }

    /// <summary>
    /// Ends because each release_UI call removes exactly one entry.
    /// </summary>
    public void release_AllUI()
    {
        while (m_UIBaseList.Count > 0)
        {
            release_UI();
        }
    }

    /// <summary>
    /// The bottom screen is never removed by Back. Example: with [Lobby, Inventory], Inventory is
    /// released and then Lobby is brought in.
    /// </summary>
    public void TouchBackUIBtn()
    {
        if (m_UIBaseList.Count <= 1) return;

        release_UI();
        BringIn_UI();
    }

    public void TouchDeviceBackBtn()
    {
        TouchBackUIBtn();
    }

    /// <summary>
    /// 전투 전에 화면 상태를 GameData.UISaveQueue 에 저장한다. (Save_UI 를 가진 화면만 남는다)
    /// </summary>
    public void save_UI()
    {
        // Walks the stack from bottom to top and calls Save_UI once for each distinct screen,
        // using the same first-occurrence test as Dismiss_AllUI.
        m_SaveUIType = m_UIType;
        GameData.UISaveQueue.Clear();

        for (int i = 0; i < m_UIBaseList.Count; i++)
        {
            if (m_UIBaseList.IndexOf(m_UIBaseList[i]) == i)
                m_UIBaseList[i].Save_UI();
        }
    }

    /// <summary>
    /// 저장한 화면들을 순서대로 다시 만든다. 각 화면은 BringIn 으로 만든 뒤 Load_UI 로 상태를 되돌리고,
    /// 맨 위 화면이 아니면 가려둔다.
    /// </summary>
    public void load_UI()
    {
        // Every entry becomes a new screen object, even when two entries name the same type,
        // because FindUIBase is not used. The first one gets the root type only if the stack is
        // empty when this is called.
        m_UIType = m_SaveUIType;

        UIBase _ui = null;
        foreach (UISaveForm _form in GameData.UISaveQueue.Values)
        {
            if (_ui != null)
                _ui.Dismiss();

            _ui = make_UIBase(_form.UIType, (m_UIBaseList.Count == 0) ? m_UIType : UI_Type.Sub);
            m_UIBaseList.Add(_ui);

            // The form is set before BringIn and Load_UI so both can read it.
            _ui.m_SaveFormData = _form;
            _ui.BringIn();
            _ui.Load_UI();
        }
        // Clearing the queue means a second load_UI call builds nothing.
        GameData.UISaveQueue.Clear();
    }
    #endregion

    #region 로딩, 통신
    /// <summary>
    /// 로딩 화면. 켠 뒤 LOADING_LOCK_TIME 동안은 loadingLock 이 걸리고, 그 사이에 끄면 잠금이 풀릴 때 닫힌다.
    /// </summary>
    public void showLoading(bool _bShow = true)
    {
        // Example: show at 5.0 s, then hide at 5.3 s only sets the pending flag, and Update at 6.0
        // s closes the view. A new show during the lock restarts the timer and drops the pending
        // hide.
        if (_bShow)
        {
            m_LoadingView.gameObject.SetActive(true);
            m_bLoadingLock = true;
            m_bLoadingHide = false;
            m_fLoadingStartTime = Time.realtimeSinceStartup;
        }
        else if (m_bLoadingLock)
        {
            m_bLoadingHide = true;
        }
        else
        {
            m_LoadingView.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 로딩 잠금을 바로 푼다. 닫기를 기다리던 로딩은 바로 닫힌다.
    /// </summary>
    public void loadingCancle()
    {
        // Clears the lock right away. If a hide is pending, the view is closed too. Otherwise the
        // view stays as it is.
        m_bLoadingLock = false;

        if (m_bLoadingHide)
        {
            m_bLoadingHide = false;
            m_LoadingView.gameObject.SetActive(false);
        }
    }

    public bool loadingLock
    {
        get { return m_bLoadingLock; }
    }

    /// <summary>
    /// Still true while a hide is pending under the lock.
    /// </summary>
    public bool GetLoadingUIActive()
    {
        return m_LoadingView.gameObject.activeSelf;
    }

    public void showNetConnecting(bool _bShow)
    {
        m_NetConnectingObj.SetActive(_bShow);
    }
    #endregion

    #region 자동 재도전
    /// <summary>
    /// Turning retry off also resets the count to 0. The retry indicator follows the flag.
    /// </summary>
    public void set_AutoRetry(bool _bAutoRetry)
    {
        GameData.bAutoRetry = _bAutoRetry;
        if (!_bAutoRetry)
            GameData.nAutoRetryCount = 0;

        m_AutoRetryUI.gameObject.SetActive(_bAutoRetry);
    }

    /// <summary>
    /// 자동 재도전 중 스테이지를 시작할 때마다 센다.
    /// </summary>
    public void add_AutoRetryCount()
    {
        // Does nothing while auto retry is off. Otherwise the GameData count and the indicator are
        // advanced together.
        if (!GameData.bAutoRetry) return;

        GameData.nAutoRetryCount++;
        m_AutoRetryUI.add_AutoRetryCount();
    }
    #endregion

    #region 아이콘, 보상, 아이템 정보
    public Item_IconObj MakeItemIconObj(Transform _parent, Vector3 _pos)
    {
        // The prefab is loaded on the first call only. Every call still instantiates a new icon.
        if (m_ItemIconPrefab == null)
            m_ItemIconPrefab = Resources.Load(LIST_ITEM_PATH + "Item_IconObj");

        return make_IconObj(m_ItemIconPrefab, _parent, _pos).GetComponent<Item_IconObj>();
    }

    public Unit_IconObj MakeUnitIconObj(Transform _parent, Vector3 _pos)
    {
        if (m_UnitIconPrefab == null)
            m_UnitIconPrefab = Resources.Load(LIST_ITEM_PATH + "Unit_IconObj");

        return make_IconObj(m_UnitIconPrefab, _parent, _pos).GetComponent<Unit_IconObj>();
    }

    public User_IconObj MakeUserIconObj(Transform _parent, Vector3 _pos)
    {
        if (m_UserIconPrefab == null)
            m_UserIconPrefab = Resources.Load(LIST_ITEM_PATH + "User_IconObj");

        return make_IconObj(m_UserIconPrefab, _parent, _pos).GetComponent<User_IconObj>();
    }

    /// <summary>
    /// Local position and scale are set after parenting, so the icon sits at _pos in the parent's
    /// space at its prefab size whatever the parent's scale.
    /// </summary>
    GameObject make_IconObj(Object _prefab, Transform _parent, Vector3 _pos)
    {
        GameObject obj = Instantiate(_prefab) as GameObject;
        obj.transform.parent = _parent;
        obj.transform.localPosition = _pos;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    public void make_GetItemPopup(GetItemData _getItemData)
    {
        // Wraps a single item so both overloads open the same popup.
        List<GetItemData> _list = new List<GetItemData>();
        _list.Add(_getItemData);
        make_GetItemPopup(_list);
    }

    /// <summary>
    /// 획득 아이템 팝업 (PopUpManager.rewardItemList 를 보여준다).
    /// </summary>
    public void make_GetItemPopup(List<GetItemData> _getItemDataList)
    {
        // Clears the shared list first, so the popup shows only this call's items.
        PopUpManager.instance.rewardItemList.Clear();
        PopUpManager.instance.rewardItemList.AddRange(_getItemDataList);

        PopUpManager.instance.addPopDialog(PopUpUI.RewardPopUp, new PopupData(PopupType.Notice, string.Empty, string.Empty));
    }

    /// <summary>
    /// 아이템을 누르고 있는 동안 _tr 옆에 아이템 정보를 보인다.
    /// </summary>
    public void make_ItemInfo(GetItemData _getItemData, Transform _tr)
    {
        // The object is activated before set_InfoObj so that it is active while it is set up.
        m_ItemInfoObj.gameObject.SetActive(true);
        m_ItemInfoObj.set_InfoObj(_getItemData, _tr);
    }

    public void release_ItemInfo()
    {
        // Release runs before deactivation. restartGame also calls this, so the info object does
        // not stay visible across a restart.
        m_ItemInfoObj.Release();
        m_ItemInfoObj.gameObject.SetActive(false);
    }
    #endregion
}
