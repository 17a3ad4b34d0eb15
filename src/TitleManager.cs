/*
 * Drives the game's title-screen startup as a chain of states, where each step calls setState to
 * hand off to the next, either directly or from a network or manager callback. One path checks the
 * server version, loads resources and all data tables, then local sound tables, and gets the
 * server time. It then logs in and fetches the user's items, units, progress, achievements,
 * missions, events, mail, chat blocks and notices, and finally connects the chat socket and closes
 * the title UI. A separate path runs platform init, the terms-agreement check and platform login.
 * Errors in most receive handlers show a popup whose answer quits the application.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleManager
{
    //총 로딩 레퍼런스 체크 개수 => 2015-01-09 추가 39 스테이지 테이블
    private const int ReferenceStartCount = 1;
    /// <summary>
    /// Highest table index requested; loadTableData asks for every index from ReferenceStartCount
    /// up to this one, and the arrival of this table id is what moves loading on.
    /// </summary>
    private const int GetReferenceCount = 45;
    /// <summary>
    /// Number of table indices packed into one multi-table request.
    /// </summary>
    private const int OnceGetCount = 5;

    private TITLESTATE m_titleState;
    private NetManager m_pNetMain;
    /// <summary>
    /// Holds the join popup's callback from the moment a register request is sent until its
    /// response arrives, so ResultregisterReq can answer the popup.
    /// </summary>
    PopupTextCheckReturn NickNameCheckResult;
    /// <summary>
    /// Set when any table response throws; once true, later table responses are ignored and the
    /// chain does not advance to GetServerTime.
    /// </summary>
    bool LoadDataTableErr;
    /// <summary>
    /// PlayerPrefs key that stores 1 once the terms-agreement popup has been answered.
    /// </summary>
    string GameAgreeKey = "GA";
    /// <summary>
    /// The constructor is private and only runs from the instance getter; it registers itself as
    /// titleMain and captures NetManager.instance once, for later use by m_pNetMain.
    /// </summary>
    private TitleManager()
    {
        titleMain = this;
        m_pNetMain = NetManager.instance;
    }


    private static TitleManager titleMain = null;
    public static TitleManager instance
    {
        get
        {
            // The assignment happens inside the constructor, so the new object is not assigned
            // here.
            if (titleMain == null)
                new TitleManager();
            return titleMain;
        }
    }
    public void OnApplicationQuit()
    {
        // Clearing the static means the next access to instance builds a fresh manager with its
        // state reset to the default.
        titleMain = null;
    }

    public TITLESTATE state { get { return m_titleState; } }

    public void setState(TITLESTATE _sta)
    {
        if (TextData.debug)
            Debug.Log(_sta);

        // The state is stored before dispatch so that ErrorPopup, which prints m_titleState,
        // reports the step that failed.
        m_titleState = _sta;

        // Handlers that finish synchronously call setState again from inside this switch; for
        // example GetGuildData, GetBroData and GetNotice nest three calls deep before the notice
        // request returns.
        switch (m_titleState)
        {
            case TITLESTATE.Init:
                InitPlatform();
                break;

            case TITLESTATE.VersionCheck:
                getVersionCheck();
                break;

            case TITLESTATE.GameAgree:
                checkGameAgree();
                break;

            case TITLESTATE.PlatformLogin:
                platformLogin();
                break;

            case TITLESTATE.InitNet:
                InitNet();
                break;

            case TITLESTATE.GameLoginWait://보이는 UI때문에 잠시 값 변경만 한다

                break;

            case TITLESTATE.ResourceDown:
                ResourceDownload();
                break;

            case TITLESTATE.ResourceLoad:
                resourceLoad();
                break;

            case TITLESTATE.LoadTableData:
                loadTableData();
                break;

            case TITLESTATE.GetServerTime:
                SendGetServerTime();
                break;

            case TITLESTATE.MemberLogin:
                gameLogin();
                break;

            case TITLESTATE.UserInfo_PmtMtrList:
                UIManager.instance.showLoading(true);
                GetUserInfoPmtMtrList();
                break;

            case TITLESTATE.UserInfo_UpMtrList:
                GetUserInfoUpMtrList();
                break;

            case TITLESTATE.UserInfo_EtcItLst:
                GetUserInfoEtcList();
                break;

            case TITLESTATE.UserInfo_MonList:
                GetUserInfoMonList();
                break;

            case TITLESTATE.UserInfoResult:
                userInfoRequest();
                break;

            case TITLESTATE.GetMissionData:
                GetMissionData();
                break;

            case TITLESTATE.GetEventData:
                GetEventData();
                break;

            case TITLESTATE.DeteConCheck:

                break;

            case TITLESTATE.GetPostData:
                GetPostDataList();
                break;

            case TITLESTATE.GetChatBlc:
                GetBlockUserList();
                break;

            case TITLESTATE.GetGuildData:
                GetGuildData();
                break;

            case TITLESTATE.GetBroData:
                GetBroData();
                break;

            case TITLESTATE.GetNotice:
                GetNotice();
                break;


            case TITLESTATE.End:
                LoadingEnd();
                break;
        }
    }
    void SendGetServerTime()
    {
        TimeManager.instance.GetServerTime();
        // The server time request is only started here; the state moves to MemberLogin at once,
        // without waiting for its answer.
        setState(TITLESTATE.MemberLogin);
    }

    void ErrorPopup(string _Msg)
    {
        // Example: a failure while in LoadTableData with message "X" gives "(LoadTableData :X)".
        string msg = string.Format("({0} :{1})", m_titleState, _Msg);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, "ERROR", msg, ErrorPopupResut));
        Debug.Log(msg);
    }
    void ErrorPopupResut(PopResult res, object data)
    {
        // Every answer to the error popup ends the application, so each error routed through
        // ErrorPopup is fatal.
        Main.instance.ApplicationQuit();
    }



    void getVersionCheck()
    {
        m_pNetMain.getServerVersion(new netReceiveDataDel(getVersionRecive));
    }

    void getVersionRecive(Dictionary<string, object> data)
    {
        try
        {
            // A missing Version or MktUrl key throws here and is turned into the fatal error popup
            // by the catch below.
            int tVersion = System.Convert.ToInt32(data[NetJsonKey.Version.ToString()]);

            URLData.MarketURL = data[NetJsonKey.MktUrl.ToString()].ToString();
            // Cleared first, so an older terms URL does not survive when the response has no
            // usable value.
            URLData.TermsUrl = null;

            //2015-01-09 익스트림 테스트ITg는 이용약관 url이 없을수도 있다
            if (data.ContainsKey(JsonKey.TermsUrl) && (data[NetJsonKey.TermsUrl.ToString()] != null))
                URLData.TermsUrl = data[NetJsonKey.TermsUrl.ToString()].ToString();

            // Example: a Version of 6 with the debug override off shows the update popup and stops
            // the chain, while 5 or less continues to ResourceDown.
            if (tVersion > 5 && !GameData.Debug_VersionIn)
            {
                URLData.MarketURL = data[NetJsonKey.MktUrl.ToString()].ToString();
                PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.PopUpText[0], noticeUpdatePopResult));
                return;
            }
            setState(TITLESTATE.ResourceDown);

        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }

    void noticeGameQuitPopResult(PopResult res, object o)
    {
        Main.instance.ApplicationQuit();
    }

    void noticeUpdatePopResult(PopResult res, object o)
    {
        // Only Yes opens the store page; the application quits after either answer.
        if (res == PopResult.Yes)
        {
            Application.OpenURL(URLData.MarketURL);
        }
        Main.instance.ApplicationQuit();
    }

    void checkGameAgree()
    {
        // Only Korean-language players who have not stored 1 under GameAgreeKey see the popup;
        // PlayerPrefs.GetInt gives 0 for an unset key, so a first run always counts as not agreed.
        if (Main.instance.language == (int)SupportLanguage.ko && PlayerPrefs.GetInt(GameAgreeKey) != 1)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.AgreePop, new PopupData(string.Empty, GameAgreePopResult));
            return;
        }
        
        setState(TITLESTATE.PlatformLogin);
    }

    void GameAgreePopResult( PopResult res, System.Object _obj )
    {
        // The popup result is not inspected, so any answer records agreement and moves on.
        PlayerPrefs.SetInt(GameAgreeKey, 1);
        setState(TITLESTATE.PlatformLogin);
    }


    void gameLogin()
    {
        // Reset before the login request so tutorial code can tell that loading is still in
        // progress.
        TutoManager.instance.LodingChkFlag = false;
        NetManager.instance.login(PlatformManager.instance.userID, new netReceiveDataDel(ResultgameLogin));
    }

    void ResultgameLogin(Dictionary<string, object> data)
    {
        int resultCode = 0;

        JsonDecode.Decode(ref resultCode, JsonKey.ResultCode, data);

        // Result code 0 continues the chain, 105 opens the member-join popup, and any other code
        // is logged while the state stays at MemberLogin.
        switch (resultCode)
        {
            case 0:
                {                    
                    UserMain.instance.UserID = JsonDecode.toLong(JsonKey.UserID, data);
                    if (TextData.debug)
                    {
                        Debug.Log(TextData.Red(UserMain.instance.UserID.ToString()));
                    }

                    // The session id is written straight into URLData.SessionID, where later
                    // requests can read it.
                    JsonDecode.Decode(ref URLData.SessionID, JsonKey.SessionID, data);

                    PlatformManager.instance.CheckConsumPayment();
                    ThirdPartyManager.instance.login(UserMain.instance.UserID);
                    
                    // The user info fetches run in the order PmtMtr, EtcIt, UpMtr, Mon and then
                    // UserInfoResult, each started by the previous one's receive handler.
                    setState(TITLESTATE.UserInfo_PmtMtrList);
                }
                break;
            case 105:
                PopupData tPopData = new PopupData(PopupType.Notice, TextData.TitleText[3], TextData.TitleText[4], TextData.TitleText[5], null);
                // The popup calls NickNameCheck with the typed text and a callback that reports
                // whether the name was accepted.
                tPopData.TextCheckDel = NickNameCheck;
                PopUpManager.instance.addPopDialog(PopUpUI.MemberJoinPop, tPopData);
                break;
            default:
                Debug.LogError("ResultgameLogin " + resultCode + " Code Not Define!!");
                break;
        }
    }

    void NickNameCheck(string _text, PopupTextCheckReturn _del)
    {
        // A name that fails the local check is rejected at once with no network request; a valid
        // one is held until the server answers.
        if( TextData.checkUserNickStr(_text))
        {
            NickNameCheckResult = _del;
            NetManager.instance.registerReq(_text, new netReceiveDataDel(ResultregisterReq));
        }
        else
        {
            _del(false);
        }
    }

    void ResultregisterReq(Dictionary<string, object> data)
    {
        int resultCode = 0;

        JsonDecode.Decode(ref resultCode, JsonKey.ResultCode, data);

        switch (resultCode)
        {
            // Codes 0 and 104 both count as a successful registration.
            case 0:
            case 104:
                {
                    if (NickNameCheckResult != null)
                        NickNameCheckResult(true);
                    NickNameCheckResult = null;
                    // After registering, the main state goes back to Intro instead of continuing
                    // this title chain from the login step.
                    Main.instance.set_State(MainState.Intro);
                }
                break;
            default:
                // On other codes the stored callback is neither invoked nor cleared, and only the
                // server message popup appears.
                PopUpManager.instance.addNetResultCodePopUp(NetManager.instance.ErrText.getResultCodeMsg(resultCode));
                break;
        }
    }

    void GetNotice()
    {
        NetManager.instance.getNotice(Main.instance.language, new netReceiveDataDel(ReceiveNoticeData));
    }
    void ReceiveNoticeData(Dictionary<string, object> _data)
    {
        
        // With a count of 0 the notice data is left untouched; the chain reaches End either way.
        if (JsonDecode.toInt("NoticeCnt", _data) > 0)
        {
            UserMain.instance.noticeData.setData(JsonDecode.toList("NoticeLst", _data));
        }
        
        setState(TITLESTATE.End);
    }
 


    void LoadingEnd()
    {
        NetSockets.instance.Init();
        // The chat server is given the user id cast to int along with the player's nickname.
        NetSockets.instance.ConnectServer((int)UserMain.instance.UserID, UserMain.instance.playerNickName);

        // The socket connect sits outside the try, so only the asset init and UI close are routed
        // to the error popup.
        try
        {
            AssetManager.instance.initAlwaysLoadAsset();
            Main.instance.endTitleUI();
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }




    void InitPlatform()
    {
        PlatformManager.instance.init(new PlatformResultDel(initPlatformResultDel));
    }

    void initPlatformResultDel(bool bSucess, string param)
    {
        // On failure platform init is retried immediately, with no delay or attempt limit, until
        // it succeeds.
        if (bSucess)
            setState(TITLESTATE.GameAgree);
        else
            PlatformManager.instance.init(new PlatformResultDel(initPlatformResultDel));
    }




    void platformLogin()
    {
        // When the platform session is already valid nothing is requested here.
        if (!PlatformManager.instance.IsPlatformValid())
            PlatformManager.instance.checkLastLogin(new PlatformResultDel(checkPlatformLoginResultDel));
    }

    void checkPlatformLoginResultDel(bool _result, string _msg)
    {
        if (!_result)
        {
        }
    }

    public void TouchGuestLoginButton()
    {
        // Public entry for the guest login button; as with platformLogin, it does nothing when a
        // platform session is already valid.
        if (!PlatformManager.instance.IsPlatformValid())
            PlatformManager.instance.GuestLogin(new PlatformResultDel(platformLoginResultDel));
    }

    public void platformLoginResultDel(bool _result, string _msg)
    {
        // Only failures with a non-empty message show a popup; a silent failure or a success
        // changes nothing here.
        if (!_result&&!string.IsNullOrEmpty(_msg))
        {
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData( PopupType.Notice, string.Empty, _msg ));
        }
    }

    void InitNet()
    {
        // The review build flag overrides the platform's market id with the fixed GoogleReview
        // store value.
        if (GameData.isGoogleReveiw)
        {
            NetManager.instance.InitNet((int)AndoridStore.GoogleReview, new netReceiveDataDel(netInitComDel));
            return;
        }
        NetManager.instance.InitNet(PlatformManager.instance.MarketID, new netReceiveDataDel(netInitComDel));
    }

    void netInitComDel(Dictionary<string, object> _pData)
    {
        // The response data is not read; init completing is enough to switch to the waiting state.
        setState(TITLESTATE.GameLoginWait);
    }


    //계정 기본 보유 장비 리스트
    void GetUserInfoEtcList()
    {
        NetManager.instance.GetUserInfoEtcItemList(new netReceiveDataDel(ReceiveEtcList));
    }

    void ReceiveEtcList(Dictionary<string, object> _data)
    {
        try
        {
            UserMain.instance.set_EtcItemData(_data);
            setState(TITLESTATE.UserInfo_UpMtrList);
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }


    //강화재료 리스트
    void GetUserInfoPmtMtrList()
    {
        NetManager.instance.GetUserInfoPmtMtrList(new netReceiveDataDel(ReceivePmtMtrList));
    }

    void ReceivePmtMtrList(Dictionary<string, object> _data)
    {
        try
        {           
            UserMain.instance.set_UpgradeUnitMatData(_data);
            setState(TITLESTATE.UserInfo_EtcItLst);
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }


    //장비 재료 리스트
    void GetUserInfoUpMtrList()
    {
        NetManager.instance.GetUserInfoUpMtrList(new netReceiveDataDel(ReceiveUpMtrList));
    }

    void ReceiveUpMtrList(Dictionary<string, object> _data)
    {
        try
        {           
            UserMain.instance.set_EquipmentMatData(_data);
            setState(TITLESTATE.UserInfo_MonList);
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }



    //몬스터 리스트
    void GetUserInfoMonList()
    {
        NetManager.instance.GetUserInfoMonList(new netReceiveDataDel(ReceiveMonsterList));
    }

    void ReceiveMonsterList(Dictionary<string, object> _data)
    {
        try
        {
            UserMain.instance.set_UnitData(_data);
            setState(TITLESTATE.UserInfoResult);
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }

    void userInfoRequest()
    {
        NetManager.instance.GetUserInfo(new netReceiveDataDel(ReceiveUserinfoData));
    }

    void ReceiveUserinfoData(Dictionary<string, object> _data)
    {
        try
        {
            UserMain.instance.set_UserData(_data);


            // A missing normal-dungeon party is requested only for players above level 3; this
            // request runs alongside the Adv request below and is not awaited by the chain.
            if (UserMain.instance.get_PartyInfo(DungeonType.Normal).Count == 0 && UserMain.instance.playerLv > 3)
            {
                NetManager.instance.GetPartyInfo(UserMain.instance.UserID, (int)DungeonType.Normal, receive_UserNormalParty);
            }

            // The chain continues through Receive_AdvData, then Receive_GetAchiLst, then
            // GetMissionData.
            NetManager.instance.Send_Adv(Receive_AdvData);
            //user info가 마지막에 호출되어 여기서 부른다
        }
        catch (System.Exception e)
        {
            ErrorPopup(e.ToString());
        }
    }

    void receive_UserNormalParty(Dictionary<string, object> _data)
    {
        // If MonPartLst is absent, nothing is stored and the party stays empty.
        List<int> ptList = new List<int>();
        if (_data.ContainsKey(JsonKey.MonPartLst))
        {
            Dictionary<string, object> list = JsonDecode.toDic(JsonKey.MonPartLst, _data);
            string key = null;
            // Slots are keyed "1" to "5"; missing slots and units the player does not own are
            // skipped, and slot order is kept. Example: slots 1 and 3 with owned units and slot 2
            // with an unowned unit give a list of two ids.
            for (int i = 0; i < 5; i++)
            {
                key = (i + 1).ToString();
                if (list.ContainsKey(key))
                {
                    int uid = (new UnitData((Dictionary<string, object>)list[key])).unitTableID;
                    if (UserMain.instance.haveUnit(uid))
                    {
                        ptList.Add(uid);
                    }
                }
            }
            // The value 65 is passed through as given.
            UserMain.instance.set_PartyInfo(DungeonType.Normal, 65, ptList);
        }
    }

    void Receive_AdvData(Dictionary<string, object> _data)
    {
        // There is no try here, so a missing key or a wrong type throws out of the callback
        // without reaching ErrorPopup.
        UserMain.instance.set_StageStarData((List<object>)_data[JsonKey.ComStgLst]);
        UserMain.instance.set_ClearCount((List<object>)_data[JsonKey.EnterStgLst]);
        UserMain.instance.set_StageResetCount((List<object>)_data[JsonKey.RstStgLst]);
        UserMain.instance.set_StageBonusRewardData((List<object>)_data[JsonKey.GetBnsLst]);

        NetManager.instance.Send_GetAchiLst(Receive_GetAchiLst);
    }
    void Receive_GetAchiLst(Dictionary<string, object> _data)
    {
        UserMain.instance.set_AchiList(_data);
        
        setState(TITLESTATE.GetMissionData);
    }

    void GetPostDataList()
    {
        NetManager.instance.GetPostData(new netReceiveDataDel(ReceivePostDataDel));
    }

    void ReceivePostDataDel(Dictionary<string, object> _data)
    {
        UserMain.instance.set_PostData(_data);
        setState(TITLESTATE.GetChatBlc);
    }


    void GetBlockUserList()
    {
        NetManager.instance.SendGetChatBlock(new netReceiveDataDel(BlockUserListReceive));
    }

    void BlockUserListReceive(Dictionary<string, object> data)
    {
        Dictionary<string, object> pData = JsonDecode.toDic(JsonKey.ChatBlcLst, data);
        // Each entry is itself a list whose positions are given by BlockkeyTable.
        List<object> BtList = (List<object>)pData[JsonKey.Data];
        // The list is rebuilt from scratch, so entries from an earlier load do not survive.
        NetSockets.instance.BlockList.Clear();
        for (int i = 0; i < BtList.Count; i++)
        {
            List<object> u_data = (List<object>)BtList[i];
            int nUserID = System.Convert.ToInt32(u_data[(int)BlockkeyTable.UserId]);
            string sNickName = System.Convert.ToString(u_data[(int)BlockkeyTable.NickName]);
            // Id 0 is skipped; for a repeated id, the last nickname wins.
            if (nUserID != 0)
                NetSockets.instance.BlockList[nUserID] = sNickName;
        }
        setState(TITLESTATE.GetGuildData);
    }

    void GetGuildData()
    {
        // A guild index of 0 skips the guild load; in both cases the chain moves on without
        // waiting for the load to finish.
        if (UserMain.instance.GuildIdx != 0)
            GuildManager.instance.load_MyGuildData();

        setState(TITLESTATE.GetBroData);
    }

    void GetBroData()
    {
        // The load is started without a callback, so GetNotice follows immediately.
        BroManager.instance.load_BroDataList();
        
        setState(TITLESTATE.GetNotice);
    }


    void GetMissionData()
    {
        // Unlike the guild and bro steps, this one waits for the completion callback before
        // advancing.
        MissionManager.instance.get_AllEventData(getMissionLoadComDel);        
    }

    void getMissionLoadComDel()
    {
        setState(TITLESTATE.GetEventData);
    }

    void GetEventData()
    {
        // Event state is reset before the event data is requested, and the chain resumes in
        // EventLoadEndDel.
        EventManager.instance.initEvent();     
        EventManager.instance.set_EventData(EventLoadEndDel);
    }

    void EventLoadEndDel()
    {
        setState(TITLESTATE.GetPostData);
    }

    void ResourceDownload()
    {
        // No download takes place in this step; it passes straight to ResourceLoad.
        setState(TITLESTATE.ResourceLoad);
    }

    void resourceLoad()
    {
        ResourceManager.instance.loadFileResource(resourceLoadCom);
    }

    void resourceLoadCom(string name)
    {
        // The loaded name is ignored; any completion moves on to table loading.
        setState(TITLESTATE.LoadTableData);
    }

    void loadTableData()
    {
        // The flag is reset here, so a fresh load attempt starts without an earlier error.
        LoadDataTableErr = false;
        // ItemEnchent is requested on its own first and is left out of the batches below.
        m_pNetMain.getTableData(Main.instance.language, PlatformManager.instance.MarketID, (int)TableIndex.ItemEnchent, new netReceiveDataDel(loadTableRecive));
        int index = ReferenceStartCount;
        List<int> pList = new List<int>();
        //0부터면 1 + (0 * 4),1,2,3+(4),4,5,6
        for (int i = 0; i < 10; i++)
        {
            // With start 1, limit 45 and batch size 5, the batches are 1-5, 6-10 and so on up to
            // 41-45, which is nine requests; the tenth outer pass finds index at 46, adds nothing
            // and sends nothing.
            for (int j = 0; j < OnceGetCount && index <= GetReferenceCount; j++, index++)
            {
                if (index != (int)TableIndex.ItemEnchent)
                    pList.Add(index);
            }
            if (pList.Count > 0)
            {
                m_pNetMain.getTableData(Main.instance.language, PlatformManager.instance.MarketID, pList, new netReceiveDataDel(loadMultiTableRecive));
                pList.Clear();
            }
        }
    }

    void loadTableRecive(Dictionary<string, object> data)
    {
        try
        {
            if (LoadDataTableErr)
                return;
            int tableID = System.Convert.ToInt32(data[NetJsonKey.TableId.ToString()]);
            TableDataManager.instance.loadData(tableID, data);

            // Completion is detected by the arrival of table 45, not by counting responses, so the
            // sound load and the next state follow that table.
            if (tableID == GetReferenceCount)
            {
                TableDataManager.instance.updateTableData();
                // Called inside this try, so an exception while loading sound tables also sets the
                // error flag and shows the popup.
                loadUnitSoundData();
            }
        }
        catch (System.Exception e)
        {
            LoadDataTableErr = true;
            ErrorPopup(e.ToString());
        }
    }
    void loadMultiTableRecive(Dictionary<string, object> data)
    {
        try
        {
            if (LoadDataTableErr)
                return;
            var iter = data.GetEnumerator();
            while (iter.MoveNext())
            {
                // Each value in a multi-table response is one table's data and goes through the
                // single-table handler; an exception inside it is caught there and does not reach
                // this catch.
                loadTableRecive((Dictionary<string, object>)iter.Current.Value);
            }
        }
        catch (System.Exception e)
        {
            LoadDataTableErr = true;
            ErrorPopup(e.ToString());
        }
    }

    void loadUnitSoundData()
    {
        if (LoadDataTableErr)
            return;

        List<object> jsonList = (List<object>)MiniJSON.Json.Deserialize(ResourceManager.instance.LoadLocalSoundText(Main.instance.supportLanguage, "UnitSound"));
        // A null result, such as text that does not parse, is skipped and that sound table stays
        // empty without an error.
        if (jsonList != null)
            for (int i = 0; i < jsonList.Count; i++)
                TableDataManager.instance.loadUnitSound((Dictionary<string, object>)jsonList[i]);

        if (jsonList != null)
            jsonList.Clear();
        jsonList = null;

        // Boss sounds go into the same loadUnitSound table as unit sounds.
        jsonList = (List<object>)MiniJSON.Json.Deserialize(ResourceManager.instance.LoadLocalSoundText(Main.instance.supportLanguage, "BossSound"));
        if (jsonList != null)
            for (int i = 0; i < jsonList.Count; i++)
                TableDataManager.instance.loadUnitSound((Dictionary<string, object>)jsonList[i]);

        if (jsonList != null)
            jsonList.Clear();
        jsonList = null;

        jsonList = (List<object>)MiniJSON.Json.Deserialize(ResourceManager.instance.LoadLocalSoundText(Main.instance.supportLanguage, "UnitVoice"));
        if (jsonList != null)
            for (int i = 0; i < jsonList.Count; i++)
                TableDataManager.instance.loadUnitVoice((Dictionary<string, object>)jsonList[i]);

        if (jsonList != null)
            jsonList.Clear();
        jsonList = null;

        // This check is repeated before advancing so that no state change happens after an error.
        if (LoadDataTableErr)
            return;

        setState(TITLESTATE.GetServerTime);
    }

}
