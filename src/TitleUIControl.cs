using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Title screen UI: mirrors TitleManager's state each frame, drives the platform login view, and
/// hands off to the chosen server on game start.
/// </summary>
public class TitleUIControl : UIBase
{
    public TextMesh statusText;

    public tk2dUIItem m_platformViewBtn;        //플랫폼 오픈 버튼
    public tk2dUIItem m_platformViewCloseBtn;   //플랫폼 닫기 버튼
    public GameObject m_pLoginView;             //플랫폼 로그인 서포트 뷰
    public tk2dUIItem platformLoginButton;      //플랫폼 로그인 버튼
    public tk2dUIItem m_GuestLogin;             //게스트 로그인

    private TITLESTATE m_uiTitleState = TITLESTATE.None;
    private TitleManager titleMain;

    public GameObject m_gameLoginObj;           //게임 로그인 UI
    public TextReSize m_serverNameText;         //연결 서버 네임
    public TextLabel m_serverStatusText;        //연결 서버 상태번호
    public tk2dUIItem m_ServerButton;           //서버 연결 선택 버튼
    public tk2dUIItem m_GameStartButton;        //게임 시작 버튼
    public tk2dSpriteFromTexture m_back1;

    public TextMesh m_gameVersion;              //게임 버젼
    public GameObject m_titleAniObj;            //타이틀 애니

    void Start()
    {
        titleMain = TitleManager.instance;

        ///타이틀UI이벤트
        m_ServerButton.OnClick += TouchServerSelect;                    //서버 선택 버튼 이벤트
        m_GameStartButton.OnClick += TouchGameStart;                    //게임 시작 버튼 이벤트
        m_platformViewBtn.OnClickUIItem += TouchPlatformOpenBtn;        //플랫폼 LogIn View On
        m_platformViewCloseBtn.OnClickUIItem += TouchPlatformOpenBtn;   //플랫폼 LogIn View Off
        platformLoginButton.OnClick += TouchPlatformLogin;              //플랫폼 LogIn Touch Event
        m_GuestLogin.OnClick += TouchGuestLogin;                        //게스트 로그인
        ///

        //초기 버전 정보 체크
        //버전 텍스트.
        int mainVersion = 0;        //메인 버젼
        int subVersion = 5;         //서브 버젼
        int patchVersion = 1;       //패치 버젼       
        // The builder is shared through TextData, so it is cleared before use; leftover text from
        // another caller would otherwise be prepended.
        TextData.commonStringBuilder.Remove(0, TextData.commonStringBuilder.Length);
        TextData.commonStringBuilder.Append("Ver 1.");
        TextData.commonStringBuilder.Append(mainVersion);
        TextData.commonStringBuilder.Append(".");
        TextData.commonStringBuilder.Append(subVersion);
        TextData.commonStringBuilder.Append(".");
        TextData.commonStringBuilder.Append(patchVersion);
        TextData.commonStringBuilder.Append("a");
        m_gameVersion.text = TextData.commonStringBuilder.ToString();

        // Index 15 is the same base used by UpdateTitleState, so this is the text for the GameLoginWait
        // state offset.
        statusText.text = TextData.TitleText[15];
    }

    void OnDestroy()
    {
        m_back1.Clear();
        m_back1 = null;
        m_gameLoginObj = null;
    }

    void Update()
    {
        UpdateTitleState();         //타이틀 상태 업데이트

        // The server-info panel opens once, when login waits and server data exists; the
        // activeSelf check stops refreshValue from running every frame.
        if (titleMain.state == TITLESTATE.PlatformLogin)
            updatePlatFormAction();
        else if (titleMain.state == TITLESTATE.GameLoginWait &&
            URLData.ServerData != null && !m_gameLoginObj.activeSelf)            
        {
            ///게임 로그인 조건 체크 및 서버 정보 업데이트.
            m_gameLoginObj.SetActive(true);
            refreshValue();
        }

        //타이틀 프리팹 오브젝트 타일 이후 부터 설정.
        if ((int)titleMain.state > (int)TITLESTATE.PlatformLogin && m_titleAniObj.activeSelf == false)
        {
            // The title animation only starts after platform selection, and once on it is never
            // turned off here.
            m_titleAniObj.SetActive(true);
        }
    }

    public override void refreshValue()
    {
        base.refreshValue();
        // Only reads URLData.ServerData in GameLoginWait, where Update has already checked it is
        // not null.
        if (titleMain.state == TITLESTATE.GameLoginWait)
        {
            //게임 로그인 상태정보
            m_serverNameText.text = URLData.ServerData.serverText;
            m_serverStatusText.text = URLData.ServerData.statusText;
        }
    }

    /// <summary>
    /// Copies the status text only when TitleManager's state changes, so the text lookup is not
    /// repeated each frame.
    /// </summary>
    private void UpdateTitleState()
    {
        //타이틀 State 변경 체크.
        if (m_uiTitleState != titleMain.state)
        {
            // States outside None..Invalid would index past the TitleText range, so they are
            // skipped without recording the state; they are checked again next frame.
            if (titleMain.state <= TITLESTATE.None || titleMain.state >= TITLESTATE.Invalid)
                return;

            // Maps state to text as 15 + (state - GameLoginWait); GameLoginWait gives TitleText[15], the state after
            // GameLoginWait gives [16], and so on.
            statusText.text = TextData.TitleText[15 - (int)TITLESTATE.GameLoginWait + (int)titleMain.state];
            m_uiTitleState = titleMain.state;
        }
    }

    //플랫폼 로그인 UI 업데이트!
    private void updatePlatFormAction()
    {
        // Runs every frame in PlatformLogin; the LogIn case moves the title to InitNet, so it acts
        // once per successful login.
        switch (PlatformManager.instance.logInState)
        {
            case LogInState.ProgressLogIn:
                if (m_pLoginView.activeSelf == true)
                {
                    //로그인 중일때는 로그인 서포트뷰를 굳이 표시 하지 않음.
                    m_platformViewBtn.gameObject.SetActive(false);
                    m_pLoginView.SetActive(false);
                }
                break;
            case LogInState.LogIn:
                //로그인 성공.
                m_pLoginView.SetActive(false);              //서포트 뷰 Off
                m_platformViewBtn.gameObject.SetActive(false);
                titleMain.setState(TITLESTATE.InitNet);     //네트웍 초기화 시작
                break;
            default:
                if (m_platformViewBtn.gameObject.activeSelf == false)
                {
                    m_platformViewBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    #region [Button Click]
    /// <summary>
    /// Shared by the open and close buttons; the item that was pressed decides whether the support
    /// view is shown or hidden.
    /// </summary>
    private void TouchPlatformOpenBtn(tk2dUIItem _item)
    {
        if (_item == m_platformViewBtn)
        {
            m_pLoginView.SetActive(true);
            m_platformViewBtn.gameObject.SetActive(false);
        }
        else
        {
            m_pLoginView.SetActive(false);
            m_platformViewBtn.gameObject.SetActive(true);
        }
    }

    private void TouchPlatformLogin()
    {
        Debug.Log("TouchPlatformLogin");
        // A login is only requested when the platform session is not already valid, so repeated
        // taps do not start a second login.
        if (PlatformManager.instance.IsPlatformValid() == false)
        {
            PlatformManager.instance.Login(titleMain.platformLoginResultDel);
        }
    }

    private void TouchGuestLogin()
    {
        Debug.Log("TouchGuestLogin");
        // Guest login goes through a yes/no popup; guestPopResult only proceeds on Yes.
        PopupData t_data = new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[65], guestPopResult);
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, t_data);
    }

    private void guestPopResult(PopResult _res, object param)
    {
        if (_res == PopResult.Yes)
        {
            titleMain.TouchGuestLoginButton();
        }
    }

    private void TouchGameStart()
    {
        // Status 2 blocks entry unless the debug channel flag is set; blocked servers show a
        // message instead.
        if (URLData.ServerData.Status != 2 || GameData.Debug_ChannelIn)
        {
            //2서버 이상 사용할때 사용
            if (URLData.LastPlayServer > 0 && URLData.LastPlayServer != URLData.ServerData.Index)
            {
                //DB조회시 샾등 1부터 정보를 받아옴.
                Main.instance.set_ChannelChange();
            }

            // Set after the channel-change check, which compares against the previous value.
            URLData.LastPlayServer = URLData.ServerData.Index;

            //연결된 서버의 URL 갱신.
            URLData.WebServerURL = URLData.ServerData.WebUrl;
            SocketData.ServerIp = URLData.ServerData.SocketIP;
            SocketData.ServerPort = URLData.ServerData.SocketPort;

            m_gameLoginObj.SetActive(false);
            // JoinOnOff 0 means a join check through NetManager.login first; any other value goes
            // straight to version check.
            if (URLData.ServerData.JoinOnOff == 0)
            {
                NetManager.instance.login(PlatformManager.instance.userID, ResultJoinChkLogin);
            }
            else
            {
                titleMain.setState(TITLESTATE.VersionCheck);
            }
        }
        else
        {
            int msgLen = 0;
            if(!string.IsNullOrEmpty(URLData.ServerData.Msg))
            {
                msgLen = URLData.ServerData.Msg.Length;
            }
            
            // A server message shorter than 3 characters, or none, is replaced by the open-time
            // countdown text.
            PopUpManager.instance.addAlertPopDialog(msgLen < 3 ? get_ServerOpenStr() : URLData.ServerData.Msg);
        }
    }

    string get_ServerOpenStr()
    {
        return string.Format(TextData.PopUpText[(int)PopUpID.ServerOpenTime], TimeManager.instance.getCountDownText(URLData.ServerData.EndTime));
    }
    #endregion

    #region [[Packet]]
    private void ResultJoinChkLogin(Dictionary<string, object> data)
    {
        int nResultCode = JsonDecode.toInt(JsonKey.ResultCode, data);
        switch (nResultCode)
        {
            case 0: //성공
                titleMain.setState(TITLESTATE.VersionCheck);
                m_gameLoginObj.SetActive(false);
                break;
            // Code 105 shows a notice; closing it reopens the login panel so the player can pick
            // another server.
            case 105:
                PopupData popData = new PopupData(PopupType.Notice, string.Empty, TextData.PopUpText[70], serverJoinPopResult);                
                PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popData);
                break;
            default:
                // Other codes only log, leaving the login panel hidden by TouchGameStart.
                Debug.LogError("ResultJoinChkLogin " + nResultCode + " Code Not Define!!");
                break;
        }
    }

    private void serverJoinPopResult(PopResult _res, object o)
    {
        m_gameLoginObj.SetActive(true);
    }
    #endregion

    void TouchServerSelect()
    {
        UIManager.instance.addUIMenu(UI_InfoType.ServerSelect);
    }
}
