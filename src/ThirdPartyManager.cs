using UnityEngine;
using System;
using System.Collections.Generic;
using IgaworksUnityAOS;
using MiniJSON;

public class ThirdPartyManager : MonoBehaviour
{
    private static ThirdPartyManager _instance;

    public static ThirdPartyManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ThirdPartyManager) FindObjectOfType(typeof(ThirdPartyManager));
                if (_instance == null)
                {
                    GameObject obj = new GameObject ();
                    obj.name = "ThirdPartyManager";
                    _instance = (ThirdPartyManager)obj.AddComponent(typeof(ThirdPartyManager));
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        IgaworksUnityPluginAOS.InitPlugin();
        IgaworksUnityPluginAOS.Common.startApplication();
    }

    void Start()
    {
        m_pGA.StartSession();
        IgaworksUnityPluginAOS.Common.startSession();
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {

            // App enters background (home button)
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            // App returns to foreground
            IgaworksUnityPluginAOS.Common.startSession();
            IgaworksUnityPluginAOS.LiveOps.resume();
        }
    }

    void OnApplicationQuit()
    {
        m_pGA.StopSession();
    }

    private string levelUp = "Level Up";
    private string StageStart = "StageStart";
    private string StageCom = "StageComplete";
    private string StageFail = "StageFail";
    private string tutoCom = "TutoEnd";
    private string GSCoinGet = "GSCoinGet";
    private string GSCoinUse = "GSCoinUse";
    //==========================================================================
    public GoogleAnalyticsV3 m_pGA;
    private string sendUserID;
    private StageTableData m_pStageTableData = null;
    private string m_sendViewText = null;
    //--------------------------------------------------------
    public void login(long _userID)
    {
        if(PlayerPrefs.HasKey("LiveOpID")){
            sendUserID = PlayerPrefs.GetString("LiveOpID");
        }else{
            sendUserID = string.Format(TextData.StatInfoText[7], URLData.ServerData.Index, _userID);
            PlayerPrefs.SetString("LiveOpID", sendUserID);
        }

        m_pGA.LogEvent(JsonKey.UserID, JsonKey.Log, string.Empty, _userID);
        IgaworksUnityPluginAOS.Common.setUserId(sendUserID);
#if !UNITY_IOS
        IgaworksUnityPluginAOS.LiveOps.initialize();
        IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("noti_icon", "app_icon", "ff9d261c");
        IgaworksUnityPluginAOS.LiveOps.setNotificationOption (IgaworksUnityPluginAOS.AndroidNotificationPriority.PRIORITY_HIGH,
                                                              IgaworksUnityPluginAOS.AndroidNotificationVisibility.VISIBILITY_PRIVATE);
        IgaworksUnityPluginAOS.LiveOps.setTargetingData(JsonKey.LggCd, Main.instance.language);
        IgaworksUnityPluginAOS.LiveOps.setTargetingData(JsonKey.ServerID, URLData.ServerData.Index);
#endif
        //여기서 도전과제ID 번호
        loadSendArchiveData();
        loadLocalArchiveData();
    }
    //--------------
    public void payment(string transID ) //transID == Sku
    {
        IgaworksUnityPluginAOS.Adbrix.buy(transID);
        m_pGA.LogTransaction( transID, string.Empty, 0, 0, 0);
    }

    public void setUserLevel( int nLv )
    {
        // 브릭스에서 리텐션으로 처리됨.
        IgaworksUnityPluginAOS.Adbrix.retention(JsonKey.UserLv, nLv.ToString());
        // 타게팅 퍼블리싱 해당 유저 레벨 설정
        IgaworksUnityPluginAOS.LiveOps.setTargetingData(JsonKey.UserLv, nLv);
        //--------------------
        m_pGA.LogEvent(JsonKey.UserLv, levelUp, nLv.ToString(), nLv);
    }

    public void setPushEnable( bool bPushOn )
    {
        IgaworksUnityPluginAOS.LiveOps.enableService(bPushOn);
    }
    
    public void setDungeonBattlestart(StageTableData _pData)
    {
        m_pStageTableData = _pData;
        if(m_pStageTableData != null)
        {
            m_pGA.LogEvent(StageStart, _pData.stageName, _pData.dungeonType.ToString(), 0);
            IgaworksUnityPluginAOS.Adbrix.retention(StageStart, _pData.stageName);
        }
    }

    public void setDungeonBattleEnd(DungeonResult _result)
    {
        if(m_pStageTableData != null){
            //종료시 정상적으로 끝난것은 DungeonResult.Sucess
            if(_result == DungeonResult.Sucess)
            {
                m_pGA.LogEvent(StageCom, m_pStageTableData.stageName, m_pStageTableData.dungeonType.ToString(), 0);
                IgaworksUnityPluginAOS.Adbrix.retention(StageCom, m_pStageTableData.stageName);
            }else{
                m_pGA.LogEvent(StageFail, m_pStageTableData.stageName+_result.ToString(), m_pStageTableData.dungeonType.ToString(), 0);
                IgaworksUnityPluginAOS.Adbrix.retention(StageFail, string.Format(TextData.StatInfoText[15], m_pStageTableData.stageName, _result));
            }
        }
        m_pStageTableData = null;
    }

    public void sendUnitEvolution(int _unitTableID, int _nRare)
    {
        IgaworksUnityPluginAOS.Adbrix.retention(JsonKey.EvIdx, string.Format(TextData.StatInfoText[15], _unitTableID
        , _nRare));
        m_pGA.LogEvent(JsonKey.EvIdx, _unitTableID.ToString(), _nRare.ToString(), _nRare);
    }

    public void sendTutoCom(string _tutoKey)
    {
        IgaworksUnityPluginAOS.Adbrix.retention(tutoCom, _tutoKey);
        m_pGA.LogEvent(tutoCom, _tutoKey, string.Empty, 0);
    }


    public void setMoneyGain(MoneyType _type, long _nAmount, long _nLeft, NetRequest req)
    {
        if(_type >= MoneyType.SvBell && _type <= MoneyType.RedCo && _nAmount != 0){
            if(_nAmount > 0){
                IgaworksUnityPluginAOS.Adbrix.retention(string.Format(TextData.StatInfoText[44],GSCoinGet, _type, req), _nAmount.ToString());
                m_pGA.LogEvent(GSCoinGet, _type.ToString(), req.ToString(), _nAmount);
            }else if(_nAmount < 0){
                IgaworksUnityPluginAOS.Adbrix.retention(string.Format(TextData.StatInfoText[44],GSCoinUse, _type, req), Mathf.Abs(_nAmount).ToString());
                m_pGA.LogEvent(GSCoinUse, _type.ToString(), req.ToString(), _nAmount * -1);
            }
        }
    }
    public void setUserView(UI_InfoType _type)
    {
        string pSendText = null;
        switch(Main.instance.mainState)
        {
        case MainState.Menu:
        case MainState.Game:
        case MainState.UserBattle:
        case MainState.EvdafenBattle:
        case MainState.GuildBattle:
        case MainState.FreeCompany:
        case MainState.GuildRaid:
        case MainState.RealRaid:
        case MainState.ThreeUserBattle:
            pSendText = Main.instance.mainState.ToString();
            break;
        case MainState.CheckLang:
        case MainState.Init:
        case MainState.Title:
            pSendText = "Title";
            break;
        }
        if(!string.IsNullOrEmpty(pSendText) && m_sendViewText != pSendText){
            m_sendViewText = pSendText;
            if(URLData.ServerData == null){
                m_pGA.LogScreen(m_sendViewText);    
            }else{
                m_pGA.LogScreen(string.Format(TextData.StatInfoText[15], URLData.ServerData.Index, m_sendViewText));
            }
        }
    }
    //-----------------------------------------------------------------
    // 업적달성 시
    //-----------------------------------------------------------------
    public void sendAchievementCom(string _achieveID)
    {
        if(string.IsNullOrEmpty(_achieveID))return;
        if(PlatformNativeExtension.Instance.isAuthorized())
        {
            m_bSendArchive = true;
            Social.ReportProgress(_achieveID, 100.0f, delegate(bool sucess) 
            {                               
                if(false == sucess) {
                    saveLocalArchiveData(_achieveID);
                } else {
                    saveSendArchiveData(_achieveID);
                }
                m_bSendArchive = false;
            });
        }else{
            saveLocalArchiveData(_achieveID);
        }
    }
    private bool  m_bSendArchive = false;
    //-----------------------------------------------------------------
    // 보낼 아카이브ID list
    private List<string>        m_sendArchiveID = new List<string>();
    private string  SndArcID = "SndArcID";
    //-----------------------------------------------------------------
    private List<string>        m_localArchiveID = new List<string>();
    private string  WaitArcID = "WaitArcID";
    private float   m_nSendCheckTime = 0;

    void Update()
    {
        if(m_localArchiveID.Count > 0 && PlatformNativeExtension.Instance.isAuthorized())
        {
            m_nSendCheckTime -= Time.deltaTime;
            if(m_nSendCheckTime < 0 && m_bSendArchive == false)
            {
                m_nSendCheckTime = 2.0f;
                //다시 보낼 수 있으니 하나만 보내자.
                string pSendID = m_localArchiveID[0];
                m_localArchiveID.RemoveAt(0);
                sendAchievementCom(pSendID);
            }
        }
    }

    void saveSendArchiveData(string _achieveID)
    {
        if(false == m_sendArchiveID.Contains(_achieveID))
        {
            m_sendArchiveID.Add(_achieveID);
            PlayerPrefs.SetString(SndArcID+PlatformManager.instance.userID, Json.Serialize(m_sendArchiveID));
        }
    }

    void loadSendArchiveData()
    {
        if(PlayerPrefs.HasKey(SndArcID+PlatformManager.instance.userID))
        {
            m_sendArchiveID.Clear();
            List<object>    tempList = (List<object>)Json.Deserialize(PlayerPrefs.GetString(SndArcID+PlatformManager.instance.userID));
            for(int i = 0; i < tempList.Count; ++i)
            {
                m_sendArchiveID.Add(tempList[i].ToString());
            }
        }
    }

    void saveLocalArchiveData(string _achieveID)
    {
        if(false == m_localArchiveID.Contains(_achieveID))
        {
            m_localArchiveID.Add(_achieveID);
            PlayerPrefs.SetString(WaitArcID+UserMain.instance.UserID, Json.Serialize(m_localArchiveID));
        }
    }

    void loadLocalArchiveData()
    {
        if(PlayerPrefs.HasKey(WaitArcID+UserMain.instance.UserID))
        {
            m_localArchiveID.Clear();
            List<object>    tempList = (List<object>)Json.Deserialize(PlayerPrefs.GetString(WaitArcID+UserMain.instance.UserID));
            for(int i = 0; i < tempList.Count; ++i)
            {
                m_localArchiveID.Add(tempList[i].ToString());
            }
        }
    }
}
