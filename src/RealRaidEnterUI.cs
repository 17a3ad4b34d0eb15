/*
 * Runs the raid room lobby. On the first BringIn it hooks the buttons and registers DataSetting as
 * the socket callback for the user-set and room-out packets, and KickOutEvent for forced removal.
 * Each DataSetting call rebuilds the per-slot list items from RaidManager.RoomUser, works out
 * whether the local player is room master, and toggles the start, ready and out buttons. When the
 * room reaches LOAD_WAIT, the start request is sent once, and Update loads the raid only after
 * both the start delay and the start response. backPopUp passes null to the same registration
 * helpers and releases the list items.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealRaidEnterUI : UIBase
{
    public RealRaidChatting_Window m_ChattingWindow;    // Remote ChattingWIndow

    public tk2dUIItem m_OutBtn;                             // 나가기
    public tk2dUIItem m_RoomChangeBtn;                      // 일반방으로 전환

    public Transform m_RightBtnTr;
    public Transform m_LeftBtnTr;

    public tk2dUIItem m_InviteBtn;                          // 초대하기

    public tk2dUIItem m_StartBtn;                           // 시작
    public tk2dUIItem m_ReadyBtn;                           // 준비
    public tk2dUIItem m_ReadyCancelBtn;                     // 준비 취소
    public tk2dSlicedSprite m_StartBtnBack;
    public tk2dSprite m_StartBtnText;
    public tk2dSlicedSprite m_ReadyBtnBack;
    public tk2dSprite m_ReadyBtnText;

    public Transform m_UnitObjTr;           // UserUnitInfo 오브젝트 부모

    public GameObject m_LockObj;            // Room Lock Obj
    public TextLabel m_WarningText;         // 파티원 대기 시간 - 카운트 텍스트
    /// <summary>
    /// Set to true in DataSetting when the local unit index equals RaidManager.RoomMasterIdx; it
    /// drives the kick buttons, the start button and the timeout exit.
    /// </summary>
    private bool m_bRoomMaster = false;     // 방장인지 체크
    private int m_nStageIndex;              // stage create index

    /// <summary>
    /// Mirrors the local slot's ReadyFlg for non-masters and selects the ready or cancel button.
    /// </summary>
    private bool m_bReady = false;          // ready check

    // battle
    private bool m_bSendStart = false;      // server send
    /// <summary>
    /// Set by receive_CbrStart; Update holds the scene switch until this is true, even after the
    /// delay expires.
    /// </summary>
    private bool m_bReceiveStart = false;   // server receive
    /// <summary>
    /// Seconds left in the countdown that starts when four or more users are ready; zero means no
    /// countdown is running.
    /// </summary>
    private float m_fTimeOutCount = 0.0f;   // time out counting
    /// <summary>
    /// Seconds until Update may load the raid; while positive, Update returns early and the timeout
    /// countdown is frozen.
    /// </summary>
    private float m_fStartDelayTime = 0.0f;

    /// <summary>
    /// Slot picked in KickoutDel and read again when the confirm popup answers in KickOutPopResult.
    /// </summary>
    private int m_nKickUserIndex = -1;

    /// <summary>
    /// One list item per room slot, using the same slot index as RaidManager.RoomUser; a null entry
    /// means no item is built for that slot.
    /// </summary>
    private RealRaidEnterListItem[] m_RaidUserListItem = new RealRaidEnterListItem[5];

    /// <summary>
    /// Slot x position is START_X + index * GAP_X, so slot 3 sits at -400 + 3 * 200 = 200.
    /// </summary>
    private float START_X = -400.0f;
    private float GAP_X = 200.0f;

    private float START_DELAYTIME = 1.0f;

    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.hide_TopUI(true);

        // Handlers and socket callbacks are attached only on the first BringIn, so later BringIn
        // calls do not subscribe the same handlers again.
        if (!m_bInit)
        {
            m_bInit = true;

            m_bSendStart = false;

            m_ReadyBtn.OnClick += ReadyBtnUI;
            m_ReadyCancelBtn.OnClick += ReadyCancelUI;

            m_OutBtn.OnClick += OutBtnUI;
            m_StartBtn.OnClick += StartBtnUI;

            m_RoomChangeBtn.OnClick += ChangeNormalRoomBtnUI;
            m_InviteBtn.OnClick += InviteBtnUI;

            init_Room();
        }
    }

    void Update()
    {
        // After the start request is sent, this branch replaces the normal per-frame countdown
        // until the raid loads.
        if (m_fStartDelayTime > 0.0f)
        {
            m_fStartDelayTime -= Time.deltaTime;
            if (m_fStartDelayTime <= 0.0f)
            {
                // The delay alone is not enough: if the start response has not arrived, the check
                // repeats every 0.1 seconds until it does.
                if (m_bReceiveStart)
                {
                    m_fStartDelayTime = 0.0f;

                    // The room users are handed to BattleManager before the UI is saved and
                    // released and the main state switches to loading the raid.
                    BattleManager.instance.set_RealRaidUnit(RaidManager.instance.RoomUser);
                    UIManager.instance.save_UI();
                    UIManager.instance.showLoading(true);
                    UIManager.instance.release_AllUI();
                    Main.instance.set_State(MainState.LoadRealRaid);
                }
                else
                {
                    // wait next
                    m_fStartDelayTime = 0.1f;
                }
            }
            return;
        }

        // counting - pending time
        if (m_fTimeOutCount > 0.0f)
        {
            m_fTimeOutCount -= Time.deltaTime;
            // Truncated to whole seconds for display, so 9.7 seconds left shows as 9.
            int _TextCount = (int)m_fTimeOutCount;
            m_WarningText.text = TextData.FormatText(TextData.RaidText[22], _TextCount);

            if (m_fTimeOutCount <= 0.0f)
            {
                m_fTimeOutCount = 0.0f;

                m_WarningText.gameObject.SetActive(false);
                // Only the room master leaves when the countdown ends; the others only lose the
                // warning text.
                if (m_bRoomMaster)
                {
                    OutBtnUI();
                    PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(TextData.RaidText[8]));
                }
            }
        }
    }

    /// <summary>
    /// Registers the handler for the forced-removal packet; init_Room passes KickOutEvent and
    /// backPopUp passes null.
    /// </summary>
    private void KickOutDel(DelNetReceiveCall _del)
    {
        NetSockets.instance.AddEventCall(NETKIND.RAID_ROOM_FORCE_OUT, _del);
    }

    /// <summary>
    /// One callback serves both the user-set and the room-out packets, so DataSetting reruns
    /// whenever the room membership or its flags change.
    /// </summary>
    private void SetSocketDel(DelNetReceiveCall _del)
    {
        NetSockets.instance.AddEventCall(NETKIND.MATCH_SET_USER, _del);
        NetSockets.instance.AddEventCall(NETKIND.ROOM_OUT, _del);
    }

    /// <summary>
    /// Shows the removal message, resets the raid socket state and then leaves through OutBtnUI,
    /// which does nothing during LOAD_WAIT.
    /// </summary>
    void KickOutEvent()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(TextData.RaidText[8]));
        NetSockets.instance.RaidInit();
        OutBtnUI();
    }

    /// <summary>
    /// Rebuilds the whole room view from RaidManager state on each registered packet, so every
    /// visible flag here is recomputed rather than patched.
    /// </summary>
    void DataSetting()
    {
        // With no connected users the screen closes instead of drawing an empty room.
        if (RaidManager.instance.ConnectCount == 0)
        {
            OutBtnUI();
            return;
        }

        // 방장 체크
        if (RaidManager.instance.MyUnitIndex == RaidManager.instance.RoomMasterIdx)
        {
            m_bRoomMaster = true;
        }

        // 방장이고 비밀방일 때 Enable On
        m_LockObj.SetActive(m_bRoomMaster && RaidManager.instance.roomState == RoomState.SECRET_ROOM);

        // The invite button is shown only to the master of a secret room; otherwise the two button
        // groups are pushed 90 units apart to fill the gap.
        if(m_bRoomMaster && RaidManager.instance.roomState == RoomState.SECRET_ROOM)
        {
            m_InviteBtn.gameObject.SetActive(true);

            m_RightBtnTr.localPosition = Vector3.zero;
            m_LeftBtnTr.localPosition = Vector3.zero;
        }
        else
        {
            m_InviteBtn.gameObject.SetActive(false);

            m_RightBtnTr.localPosition = new Vector3(-90.0f, 0, 0);
            m_LeftBtnTr.localPosition = new Vector3(90.0f, 0, 0);
        }

        // 로드는 한 번만
        GameObject _go;
        // The prefab is instantiated only for occupied slots that have no item yet; existing items
        // are refreshed in place.
        Object _raidUserListItemLoad = Resources.Load("UI_RH/ListItem/RealRaidEnterListItem");

        // 유저 셋팅
        RealRaidEnterListItem _item;
        int _readyCount = 0;

        // 방 체크
        for (int idx = 0; idx < RaidManager.instance.RoomUser.Length; idx++)
        {
            RaidUserData _user = RaidManager.instance.RoomUser[idx];
            // An emptied slot has its item released and destroyed, and the array entry cleared so
            // the slot can be rebuilt later.
            if (_user == null)
            {
                if (m_RaidUserListItem[idx] != null)
                {
                    m_RaidUserListItem[idx].Release();
                    Destroy(m_RaidUserListItem[idx].gameObject);
                    m_RaidUserListItem[idx] = null;
                }
            }
            else
            {
                bool _bActiveKickoutBtn = false;
                bool _bMyUnit = (idx == RaidManager.instance.MyUnitIndex) ? true : false;

                if (m_bRoomMaster)
                {
                    // Only the room master gets kick buttons, and never on their own slot.
                    _bActiveKickoutBtn = !_bMyUnit; // 내가 속해 있지 않으면 Active On
                }
                
                if (m_RaidUserListItem[idx] == null)
                {
                    _go = Instantiate(_raidUserListItemLoad) as GameObject;
                    _item = _go.GetComponent<RealRaidEnterListItem>();

                    _go.transform.parent = m_UnitObjTr;
                    _go.transform.localPosition = get_IconPos(idx);
                    _item.set_ListItem(_user, idx, UnitChangeDel, KickoutDel);

                    m_RaidUserListItem[idx] = _item;
                }
                else
                {
                    m_RaidUserListItem[idx].set_ListItem(_user, idx, UnitChangeDel, KickoutDel);
                }

                m_RaidUserListItem[idx].set_ActiveKickoutBtn(_bActiveKickoutBtn);
                // The count includes every occupied slot whose ReadyFlg is set, the local player's
                // own slot among them.
                if (_user.ReadyFlg)
                    _readyCount++;
            }
        }

        // change ui start btn, ready btn
        if (m_bRoomMaster)
        {
            Debug.Log("RaidManager.instance.RoomUser : " + (RaidManager.instance.RoomUser == null));
            Debug.Log("RaidManager.instance.RoomUser Length : " + RaidManager.instance.RoomUser.Length);
            Debug.Log("RaidManager.instance.MyUnitIndex : " + RaidManager.instance.MyUnitIndex);

            // The master can start only after choosing a unit, and only when the ready count
            // reaches ConnectCount - 1; with four connected users, three ready is enough.
            if (RaidManager.instance.RoomUser[RaidManager.instance.MyUnitIndex].unit != null)
            {
                set_ActiveStartBtn(_readyCount >= RaidManager.instance.ConnectCount - 1);
            }
            else
            {
                set_ActiveStartBtn(false);
            }

            m_ReadyBtn.gameObject.SetActive(false);
            m_ReadyCancelBtn.gameObject.SetActive(false);
            m_OutBtn.gameObject.SetActive(true);
            
        }
        else
        {
            set_ActiveStartBtn(false);

            // Relies on MyUnitIndex pointing at an occupied slot, since the slot's ReadyFlg and
            // unit are read directly.
            m_bReady = RaidManager.instance.RoomUser[RaidManager.instance.MyUnitIndex].ReadyFlg;
            if (m_bReady)
            {
                // 내가 준비 상태
                m_ReadyBtn.gameObject.SetActive(false);
                m_ReadyCancelBtn.gameObject.SetActive(true);
                // A ready player cannot leave; they must cancel ready first.
                m_OutBtn.gameObject.SetActive(false);
            }
            else
            {
                // 내가 준비가 안된 상태

                m_OutBtn.gameObject.SetActive(true);
                m_ReadyCancelBtn.gameObject.SetActive(false);
                m_ReadyBtn.gameObject.SetActive(true);

                // Ready stays disabled and grayed until a unit is chosen for the local slot.
                bool _isTrueReady = (RaidManager.instance.RoomUser[RaidManager.instance.MyUnitIndex].unit == null) ? false : true;

                m_ReadyBtn.enabled = _isTrueReady;
                // text, sprite color change   ready / not ready
                if (_isTrueReady)
                {
                    m_ReadyBtnBack.color = Color.white;
                    m_ReadyBtnText.color = Color.white;
                }
                else
                {
                    m_ReadyBtnBack.color = Color.gray;
                    m_ReadyBtnText.color = Color.gray;
                }
            }
        }

        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT)
        {
            // m_bSendStart keeps later packets during LOAD_WAIT from sending the start request
            // again; it is reset only in the first BringIn.
            if (!m_bSendStart)
            {
                m_bSendStart = true;
                m_fStartDelayTime = START_DELAYTIME;

                RealRaidTableData _data = TableDataManager.instance.get_RealRaidTableData(m_nStageIndex);
                // A success sets m_bReceiveStart through receive_CbrStart; the error callback
                // leaves the room instead.
                NetManager.instance.Send_CbrStart(_data.enterUserLevel, _data.worldNum, receive_CbrStart, receive_ResultCode);
                m_WarningText.gameObject.SetActive(false);
                m_fTimeOutCount = 0.0f;

                set_ActiveStartBtn(false);
            }
        }
        else
        {
            // Four or more ready users start a 10 second countdown once; further updates while it
            // runs do not restart it, and dropping below four cancels it.
            if (_readyCount >= 4)
            {
                if (m_fTimeOutCount <= 0.0f)
                {
                    m_fTimeOutCount = 10.0f;
                    m_WarningText.gameObject.SetActive(true);
                }
            }
            else
            {
                m_fTimeOutCount = 0.0f;
                m_WarningText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Marks the start as received for Update and stores the free entry count from the response in
    /// UserMain.
    /// </summary>
    void receive_CbrStart(Dictionary<string, object> _pData)
    {
        // start packet response
        m_bReceiveStart = true;

        int _nfreecnt = JsonDecode.toInt(JsonKey.CbrFreCnt, _pData);
        UserMain.instance.set_RealraidFreeCnt(_nfreecnt);
    }

    /// <summary>
    /// On an error result the room is left and the previous UI is brought back.
    /// </summary>
    void receive_ResultCode(Dictionary<string, object> _pData)
    {
        NetSockets.instance.SendRoomOut();
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    // start btn - click active
    void set_ActiveStartBtn(bool _bActive)
    {
        m_StartBtn.gameObject.SetActive(_bActive);
    }

    /// <summary>
    /// Only a tap on the local player's own slot opens the unit change screen.
    /// </summary>
    void UnitChangeDel(int _index)
    {
        if(_index == RaidManager.instance.MyUnitIndex)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RealRaidHeroChangeUI);
        }
    }

    void KickoutDel(int _index)
    {
        m_nKickUserIndex = _index;
        // The slot may already be empty when the tap arrives, so no popup is shown then.
        if(RaidManager.instance.RoomUser[m_nKickUserIndex] != null)
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.FormatText(TextData.RaidText[7], RaidManager.instance.RoomUser[_index].NickName), KickOutPopResult));
    }

    void KickOutPopResult(PopResult res, object o)
    {
        // The slot is checked again because the user may have left while the popup was open.
        if (RaidManager.instance.RoomUser[m_nKickUserIndex] != null && res == PopResult.Yes)
        {
            NetSockets.instance.SendRaidRoomForceOut(RaidManager.instance.RoomUser[m_nKickUserIndex].UserID);
        }
    }

    private Vector3 get_IconPos(int _index)
    {
        Vector3 _returnPos = new Vector3(START_X, 0, 0);
        _returnPos.x += _index * GAP_X;
        return _returnPos;
    }

    // 초기 데이터 셋팅
    void init_Room()
    {
        m_nStageIndex = RaidManager.instance.RaidStageIndex;

        SetSocketDel(DataSetting);
        KickOutDel(KickOutEvent);
    }

    public override void backPopUp()
    {
        base.backPopUp();

        // No room-out is sent once loading has begun.
        if (RaidManager.instance.roomState != RoomState.LOAD_WAIT)
        {
            NetSockets.instance.SendRoomOut();
        }

        m_ChattingWindow.Release();

        SetSocketDel(null);
        KickOutDel(null);
        Release();
    }

    /// <summary>
    /// Only calls Release on each item; the item objects themselves stay in place.
    /// </summary>
    private void Release()
    {
        for (int idx = 0; idx < m_RaidUserListItem.Length; idx++)
        {
            if (m_RaidUserListItem[idx] != null)
            {
                m_RaidUserListItem[idx].Release();
            }
        }
    }

    private void OutBtnUI()
    {
        // Leaving is blocked during LOAD_WAIT, which also blocks the timeout and kick exits that
        // route through here.
        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT) return;

        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    /// <summary>
    /// No button changes here; the buttons switch only when DataSetting next runs.
    /// </summary>
    private void ReadyBtnUI()
    {
        NetSockets.instance.SendReadyFlag(true);
    }

    private void ReadyCancelUI()
    {
        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT) return;

        NetSockets.instance.SendReadyFlag(false);
    }

    /// <summary>
    /// For the master, pressing start sends a ready flag of true and hides the button so it cannot
    /// be pressed twice.
    /// </summary>
    private void StartBtnUI()
    {
        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT) return;

        // check people count
        if(RaidManager.instance.ConnectCount < 1)
        {
            PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.RaidText[6], 1));
            return;
        }

        NetSockets.instance.SendReadyFlag(true);
        set_ActiveStartBtn(false); // 버튼 누르고 블럭 시킴
    }

    private void ChangeNormalRoomBtnUI()
    {
        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT) return;
        if (RaidManager.instance.roomState != RoomState.SECRET_ROOM) return;

        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, TextData.RaidText[10], PopupResultChangeNormalRoom));
    }

    void PopupResultChangeNormalRoom(PopResult res, object o)
    {
        if (res != PopResult.Yes) return;
        // The room state is checked again because it may have changed while the popup was open.
        if (RaidManager.instance.roomState != RoomState.SECRET_ROOM) return;

        NetSockets.instance.ReceiveRaidRoomRecruit();
    }

    private void InviteBtnUI()
    {
        if (RaidManager.instance.roomState == RoomState.LOAD_WAIT) return;

        PopupData _pop = new PopupData(PopupType.None, "ImageText_297", TextData.RaidText[2]);
        _pop.TextCheckDel = FriendIdCheck;
        PopUpManager.instance.addPopDialog(PopUpUI.RealRaidInvitePopUp, _pop);
    }

    private void FriendIdCheck(string _text, PopupTextCheckReturn _del)
    {
        // Empty input is ignored and _del is not called, so the popup gets no confirmation.
        if (string.IsNullOrEmpty(_text)) return;

        NetSockets.instance.SendFriendInvite(_text);

        if (_del != null)
            _del(true);
    }
}
