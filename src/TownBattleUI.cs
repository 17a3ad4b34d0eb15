using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plunder battle screen, opened on the PlunderStart reply: the defender's icon, name and level,
/// one TownBattleRoomObj per town index with both sides' heroes, the rooms' fights one after
/// another once every room has loaded, then the loot popup that leads back to the town.
/// </summary>
public class TownBattleUI : UIBase {
    const float                 ROOM_START_TERM = 1f;      // 방마다 전투 시작 간격

    public TownBattleRoomObj[]  m_TownBattleRoomObjArr;

    public Transform            m_UserIconTr;
    public TextMesh             m_UserNameText;
    public TextMesh             m_UserLevelText;

    private User_IconObj        m_UserIcon;
    private List<TownBattleRoomObj> m_RoomList = new List<TownBattleRoomObj>();
    private bool                m_bBattleStart;
    private bool                m_bResult;

    #region UIBase override
    public override void BringIn() {
        base.BringIn();
        UIManager.instance.hide_BotBtn(true);

        if(m_bInit == false) {
            m_bInit = true;

            set_User( );
            make_Room( );
        }
    }

    public override void backPopUp() {
        base.backPopUp();
        Release();
    }
    #endregion

    private void set_User() {
        TownBattleUserData userData = TownManager.instance.townBattleUserData;

        m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
        m_UserIcon.transform.localScale = Vector3.one;
        m_UserIcon.set_UserIcon(userData.userRepMonIndex, userData.userOutLineNum);
        m_UserNameText.text = userData.userNickName;
        m_UserLevelText.text = userData.userTeamLevel.ToString();
    }

    private void make_Room() {
        List<TownBattleData> liBattle = TownManager.instance.townBattleDataList;

        for(int i = 0; i < liBattle.Count; i++) {
            TownBattleRoomObj room = m_TownBattleRoomObjArr[liBattle[i].townIndex];
            room.set_TownBattleRoom(liBattle[i]);
            m_RoomList.Add(room);
        }
    }

    /// <summary>
    /// A room fights when it is open at the defender's level and holds a working town; locked,
    /// empty and mercenary rooms are done at once.
    /// </summary>
    private bool check_BattleRoom(TownBattleData _data) {
        int userLevel = TownManager.instance.townBattleUserData.userTeamLevel;
        TownLimitTableData limitData = TableDataManager.instance.get_TownLimitTableData((TownType)_data.townIndex, userLevel);
        if(limitData.userLevel > userLevel) {
            return false;
        }

        return _data.townType == TownType.GoldMine || _data.townType == TownType.ExpMine || _data.townType == TownType.EquipEnchantMine;
    }

    private void start_Battle() {
        m_bBattleStart = true;

        float startDelay = 0f;
        for(int i = 0; i < m_RoomList.Count; i++) {
            if(check_BattleRoom(m_RoomList[i].townBattleData)) {
                m_RoomList[i].set_BattleData(startDelay);
                startDelay += ROOM_START_TERM;
            } else {
                m_RoomList[i].set_NoneBattle( );
            }
        }
    }

    private void Update() {
        if(m_bInit == false || m_bResult == true) { return; }

        if(m_bBattleStart == false) {
            for(int i = 0; i < m_RoomList.Count; i++) {
                if(m_RoomList[i].bLoadCom == false) { return; }
            }
            start_Battle( );
            return;
        }

        for(int i = 0; i < m_RoomList.Count; i++) {
            if(m_RoomList[i].get_TownBattleRoomState() != TownBattleRoomState.End) { return; }
        }

        m_bResult = true;
        PopUpManager.instance.addPopDialog(PopUpUI.TownAttackResultPopUp, new PopupData(string.Empty, ResultPopDel));
    }

    private void ResultPopDel(PopResult _result, object _param) {
        UIManager.instance.TouchBackUIBtn( );
    }

    private void Release() {
        if(m_UserIcon != null) {
            m_UserIcon.Release_Asset( );
        }
        for(int i = 0; i < m_RoomList.Count; i++) {
            m_RoomList[i].Release( );
        }
        m_RoomList.Clear();
    }
}
