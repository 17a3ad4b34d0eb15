/*
 * Counts taps on a scene object while its matching screen is open, and at set tap counts shows a
 * speech bubble. Update filters each mouse press by the current screen and by raycast, then calls
 * ClickObj. ClickObj advances the per-type count in GameData.UIClickCountDic and picks a bubble
 * line, and make_TalkBox creates one UIClickTalkBox and feeds it that line. m_bReward is read from
 * UserMain in Start and chooses between two modes: the first run through the milestones, which
 * asks the server for a reward at tap 100, and the repeating mode that follows.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIClickObj : MonoBehaviour
{
    public Transform m_TalkBoxTr;

    public ClickUIType m_ClickUIType;

    private Camera m_Camera;

    private bool m_bGUI;

    private bool m_bReward;

    private UIClickTalkBox m_TalkBoxObj;

    //로비 터치
    //1 10 30 50 70 100   보상( 젬 ꞏ 호응도 10 ) 초기화 110
    //스토리 터치
    //1 10 30 50 70 100   보상( 젬 ꞏ 호응도 10 ) 초기화 110
    //던전 터치
    //1 10 30 50 70 100   보상( 젬 ꞏ 호응도 10 ) 3개 초기화 110
    //가챠 터치
    //1 10 30 50 70 100   보상( 젬 ꞏ 호응도 100 ) 초기화 110

    private int[] m_TalkCountIndex = { 1, 10, 30, 50, 70, 100, 110 };

    void Start()
    {
        // Gacha and Story objects are hit-tested through the GUI camera and skip the checkUIEvent
        // guard in Update. Other types use the main camera.
        m_bGUI = (m_ClickUIType == ClickUIType.Gacha || m_ClickUIType == ClickUIType.Story);

        m_Camera = m_bGUI ? CameraManager.instance.GUICamera : CameraManager.instance.mainCamera;

        // Once this is true, ClickObj only shows the first line, once per 100-tap cycle.
        m_bReward = UserMain.instance.get_UIClickReward(m_ClickUIType);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!m_bGUI && CameraManager.instance.checkUIEvent(Input.mousePosition))
            {
                return;
            }

            //각 화면에서만 클릭 조건
            switch (m_ClickUIType)
            {
                case ClickUIType.Lobby:
                    if (UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.Lobby_Menu)
                        return;
                    break;

                case ClickUIType.Story:
                    if (UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.NormalWorld
                            && UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.EliteWorld)
                        return;
                    break;

                case ClickUIType.Dungeon:
                    if (UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.DungeonMainUI)
                        return;
                    break;

                case ClickUIType.Gacha:
                    if (UIManager.instance.NowUiBase().uiInfoType != UI_InfoType.GachaUI)
                        return;
                    break;
            }

            
            Ray ray;
            if (m_ClickUIType == ClickUIType.Gacha || m_ClickUIType == ClickUIType.Story)
            {
                ray = m_Camera.ScreenPointToRay(Input.mousePosition);
            }
            else
            {
                ray = m_Camera.ScreenPointToRay(Input.mousePosition);
            }
            RaycastHit hit;
            // Physics.Raycast reports the nearest collider, so any collider in front of this
            // object takes the tap instead.
            if (Physics.Raycast(ray, out hit ))
            {
                if(hit.transform.gameObject == gameObject)
                {

                    //이벤트
                    ClickObj();
                }
            }
        }
    }


    /// <summary>
    /// Holds the last count read in ClickObj. The count itself lives in GameData.UIClickCountDic
    /// keyed by (int)m_ClickUIType, so every UIClickObj of the same type shares it.
    /// </summary>
    private int clickCount;

    void ClickObj()
    {
        int _nIndex = (int)m_ClickUIType;
        if(!GameData.UIClickCountDic.ContainsKey(_nIndex))
        {
            GameData.UIClickCountDic.Add(_nIndex, 0);
        }
        
        GameData.UIClickCountDic[_nIndex]++;
        clickCount = GameData.UIClickCountDic[_nIndex];

        // After the reward, bubble 0 shows at count 1 and the count wraps to 0 at 100, so the tap
        // after that is count 1 again.
        if(m_bReward)
        {
            if (clickCount == 1)
            {
                make_TalkBox(0);
            }

            if(clickCount >= 100)
            {
                GameData.UIClickCountDic[_nIndex] = 0;
            }            
        }
        else

        {
            for (int i = 0; i < m_TalkCountIndex.Length; i++)
            {
                if (m_TalkCountIndex[i] == clickCount)
                {                    
                    make_TalkBox(i);

                    //진짜 클릭시만 서버에 보냄 ㅋㅋ
                    if (clickCount == 100)
                    {
                        NetManager.instance.Send_GetUIRwd(_nIndex, receive_UIClickReward);

                    }
                    // At the last milestone (110), the reward flag is saved and the count is set
                    // to 1, so the repeating mode continues from there.
                    if (m_TalkCountIndex.Length == (i + 1))
                    {
                        UserMain.instance.set_UIClickReward(m_ClickUIType, true);
                        
                        GameData.UIClickCountDic[_nIndex] = 1;
                        m_bReward = true;
                    }
                }
            }
        }
    }

    void receive_UIClickReward(Dictionary<string, object> _data)
    {
        long _nVal = JsonDecode.toInt(JsonKey.GoBell, _data);
        // The gain is computed before updateSeverPoint replaces the local value. For example, 500
        // held and 600 returned gives 100.
        int _getGem = (int)(_nVal - UserMain.instance.playerPoint(MoneyType.GoBell));

        //젬 증가
        UserMain.instance.updateSeverPoint(MoneyType.GoBell, _nVal);
        PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.ShopUIText[20], TextData.UserPointText[2], _getGem));
    }

    void make_TalkBox(int _talkIndex)
    {
        // The bubble is built once from Resources under m_TalkBoxTr and moved onto that
        // transform's layer, then reused for later lines.
        if (m_TalkBoxObj == null)
        {
            GameObject _obj = Instantiate(Resources.Load("UI_RH/UIClick/UIClickTalkBox")) as GameObject;
            _obj.transform.parent = m_TalkBoxTr;
            _obj.transform.localPosition = Vector3.zero;
            _obj.transform.localScale = Vector3.one;
            UtilMain.ChangeLayersRecursively(_obj.transform, m_TalkBoxTr.gameObject.layer); ;
            m_TalkBoxObj = _obj.GetComponent<UIClickTalkBox>();
        }
        bool _bChange = false;

        string _text = null;
        switch (m_ClickUIType)
        {
            case ClickUIType.Lobby:
                _text = TextData.ClickLobbyText[_talkIndex]; 
                break;
            case ClickUIType.Story:
                _text = TextData.ClickStoryText[_talkIndex];
                break;
            case ClickUIType.Dungeon:
                _text = TextData.ClickDungeonText[_talkIndex];
                // Only Dungeon bubbles track their parent through the camera projection in
                // UIClickTalkBox.
                _bChange = true;
                break;
            case ClickUIType.Gacha:
                _text = TextData.ClickGachaText[_talkIndex];
                break;
        }

        m_TalkBoxObj.set_Text(_text, _bChange);
    }
}
