/*
 * One row of the level event's reward list: it shows a mission's reward and decides from the
 * shared level event data whether that reward is locked, claimable or already taken. set_State
 * derives the state, and the button tap acts on it. A successful claim records the mission as the
 * last one rewarded, updates player items and calls the update callback so every row reruns
 * set_State.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEventListItem : MonoBehaviour {

    /// <summary>
    /// Clear means claimable, Get means already claimed, NotComplete means locked.
    /// </summary>
    enum LevelEventState { Clear, Get, NotComplete }

    // 갱신 델리게이트
    private EventListUpdateDel m_UpdateDel;

    // 변수
    private MissionTableData m_MissionData;
    private LevelEventState m_CurrentState;
    private int RwdMsnIdx;
    private int UserGwFlg;
    private Item_IconObj m_Icon;

    // Resource
    public Transform m_IconTr;
    public TextMesh m_MainText;
    public TextMesh m_SubText;
    public tk2dUIItem m_BtnCmd;
    public tk2dSlicedSprite m_BtnImg;
    public tk2dSprite m_BtnText;
    public GameObject m_CheckImg;
    public GameObject m_LineEffect;

    void Start() {
        m_BtnCmd.OnClick += GetLevelEventReward;
    }

    public void set_Data(MissionTableData _data, EventListUpdateDel _del) {
        m_MissionData = _data;
        m_UpdateDel = _del;
        m_MainText.text = string.Format(TextData.StatInfoText[0], TextData.UserPointText[(int)m_MissionData.moneyType], m_MissionData.rewardNum);
        m_SubText.text = m_MissionData.missionText;
        make_ItemIcon(m_MissionData.moneyType, m_MissionData.rewardNum);
        set_State();
    }
    void make_ItemIcon(MoneyType _type, int _num) {
        m_Icon = UIManager.instance.MakeItemIconObj(m_IconTr, Vector3.zero);
        m_Icon.set_IconData(_type, m_MissionData.rewardIdx);
        m_Icon.set_HaveNum(_num);
    }
    void set_State() {
        LevelEventData data = EventManager.instance.levelEventData;
        // RwdMsnIdx is the subCategory of the last rewarded mission, or 0 when none is found, so
        // with nothing claimed only subCategory 1 can be claimed.
        RwdMsnIdx = TableDataManager.instance.get_MissionTableData(data.RwdIDX) != null ? TableDataManager.instance.get_MissionTableData(data.RwdIDX).subCategory : 0;
        UserGwFlg = data.GwFlg;

        // Example with RwdMsnIdx 3, GwFlg 1 and the level met: subCategory 4 is Clear and
        // claimable, 5 is Clear but refused on tap, and 2 is Get.
        if (UserGwFlg == 0 || UserMain.instance.playerLv < m_MissionData.GlCount) {
            m_BtnImg.SetSprite(TextData.CommonButton_Disable);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 125));
            m_BtnText.transform.localPosition = new Vector3(.0f, .0f, -1);
            m_CheckImg.SetActive(false);
            m_CurrentState = LevelEventState.NotComplete;
        }
        else if (m_MissionData.subCategory > RwdMsnIdx) {
            m_BtnImg.SetSprite(TextData.CommonButton_02_off);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 124));
            m_BtnText.transform.localPosition = new Vector3(.0f, .0f, -1);
            m_CheckImg.SetActive(false);
            m_CurrentState = LevelEventState.Clear;
        }
        else {
            m_BtnImg.SetSprite(TextData.CommonButton_Disable);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 123));
            m_BtnText.transform.localPosition = new Vector3(.0f, -20f, -1);
            m_CheckImg.SetActive(true);
            m_CurrentState = LevelEventState.Get;
        }

        // Only the next row in sequence gets the line effect; it is created once and destroyed
        // when the row no longer qualifies.
        if (UserGwFlg == 1 && m_MissionData.subCategory == RwdMsnIdx + 1 && UserMain.instance.playerLv >= m_MissionData.GlCount) {
            if (m_LineEffect == null) {
                m_LineEffect = EffectManager.instance.addUIOneShotEffect("UI_Line_1", m_BtnCmd.transform, new Vector3(.0f, .0f, -5));
            }
        }
        else {
            Destroy(m_LineEffect);
        }
    }

    void GetLevelEventReward() {
        if (m_CurrentState == LevelEventState.NotComplete) {
            // Both checks run, so a locked row can show two popups.
            if (UserGwFlg == 0)
                PopUpManager.instance.addTimePopDialog(TextData.PopUpText[34]);

            if (UserMain.instance.playerLv < m_MissionData.GlCount)
                PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[19]);
        }
        else if (m_CurrentState == LevelEventState.Get)
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[35]);
        else {
            // A Clear row further ahead than the next in sequence is refused instead of sent to
            // the server.
            if (m_MissionData.subCategory != RwdMsnIdx + 1)
                PopUpManager.instance.addTimePopDialog(TextData.PopUpText[36]);
            else
                NetManager.instance.GetMissionReward(m_MissionData.idx, MissionRewardReceive, null);
        }
    }
    void MissionRewardReceive(Dictionary<string, object> data) {
        // Recording this mission's idx makes the next set_State compute RwdMsnIdx from it.
        EventManager.instance.levelEventData.RwdIDX = m_MissionData.idx;

        MoneyType type = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, data);
        int itemIdx = JsonDecode.toInt(JsonKey.ItIdx, data);
        int itemNum = JsonDecode.toInt(JsonKey.ItNum, data);
        // The gain is the server's count minus the local count before the update: with 10 held and
        // 15 returned, the popup shows 5.
        int plusNum = itemNum - (int)UserMain.instance.get_ItemCount(type, itemIdx);
        bool actionUp = UserMain.instance.updateSeverPoint(type, itemIdx, (long)itemNum);

        UIManager.instance.make_GetItemPopup(new GetItemData(type, itemIdx, plusNum));

        int lastTeamBell = JsonDecode.toInt(JsonKey.WtBell, data);
        // The team bell value from before the update is stored in GameData, then the server value
        // is applied.
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, lastTeamBell);
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        // A true result from updateSeverPoint triggers a recheck of unit actions.
        if (actionUp)
            UserMain.instance.check_ActiveActionAllUnit();

        // Refreshes all rows, since claiming one moves the next into the claimable state.
        m_UpdateDel();
    }

    public void Refresh() { 
        // 갱신
        set_State();
    }
    public void Release() {
        m_Icon.Release();
    }
}
