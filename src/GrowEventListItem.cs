/*
 * A row in the level-growth event showing the required player level and reward, with a claim
 * button whose state comes from EventManager.levelEventData. set_State classifies the row as
 * NotComplete, Clear or Get by comparing its day with the last rewarded one. The click handler
 * shows a message, or sends the reward request if this row is next in order. The reply handler
 * updates the rewarded index and holdings, then calls the owner's callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowEventListItem : MonoBehaviour
{
    public tk2dUIItem m_CmdBtn;
    public TextLabel m_CondiText;
    public TextMesh m_GetDiaNum;
    public tk2dSprite m_MoneyTypeSp;
    public tk2dSlicedSprite m_BtnImg;
    public tk2dSprite m_BtnText;

    public GameObject m_CheckImg;
    enum LevelEventState
    {
        Clear,
        Get,
        NotComplete,
    }

    Delegate_Void m_Del;

    MissionTableData m_MissionData;
    LevelEventState m_CurrentState;

    /// <summary>
    /// The last rewarded mission's subcategory (0 if none) and the event flag, refreshed by
    /// set_State and read by the click handler.
    /// </summary>
    int RwdMsnIdx;
    int UserGwFlg;

    void Start()
    {
        m_CmdBtn.OnClick += GetGrowEventReward;
    }

    public void set_Data(MissionTableData _data, Delegate_Void _del)
    {
        m_MissionData = _data;
        m_Del = _del;

        m_CondiText.text = TextData.FormatText(TextData.EventUIText[14], m_MissionData.GlCount);
        m_MoneyTypeSp.SetSprite(TextData.UserPointSpriteName[(int)m_MissionData.moneyType]);
        m_GetDiaNum.text = m_MissionData.rewardNum.ToString();

        set_State();
    }

    void set_State()
    {
        LevelEventData LevelEventData = EventManager.instance.levelEventData;

        // A rewarded index with no table entry counts as 0, meaning nothing claimed yet.
        RwdMsnIdx = TableDataManager.instance.get_MissionTableData(LevelEventData.RwdIDX) != null ? TableDataManager.instance.get_MissionTableData(LevelEventData.RwdIDX).subCategory : 0;
        UserGwFlg = LevelEventData.GwFlg;


        // A zero flag or a player level below GlCount makes the row NotComplete, whatever has been
        // rewarded.
        if (UserGwFlg == 0 || UserMain.instance.playerLv < m_MissionData.GlCount)
        {
            m_BtnImg.SetSprite(TextData.CommonButton_Disable);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 25));
            m_CheckImg.SetActive(false);
            m_CurrentState = LevelEventState.NotComplete;
            return;
        }

        // With RwdMsnIdx 3, rows 4 and up become Clear and rows 1–3 become Get with the check
        // image shown.
        if (m_MissionData.subCategory > RwdMsnIdx)
        {
            m_BtnImg.SetSprite(TextData.CommonButton_02_off);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 108));
            m_CheckImg.SetActive(false);
            m_CurrentState = LevelEventState.Clear;
            return;
        }else
        {
            m_BtnImg.SetSprite(TextData.CommonButton_Disable);
            m_BtnText.SetSprite(TextData.getSpriteName(TextData.ButtonText, 125));
            m_CheckImg.SetActive(true);
            m_CurrentState = LevelEventState.Get;
        }
    }

    void GetGrowEventReward()
    {
        if (m_CurrentState == LevelEventState.NotComplete)
        {
            // With a zero flag, a NotComplete row ignores the click.
            if (UserGwFlg != 0 && UserMain.instance.playerLv < m_MissionData.GlCount)
            {
                PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[19]);
            }
        }else if (m_CurrentState == LevelEventState.Get)
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[35]);
        }
        else
        {
            // Only the row right after the last rewarded one may claim. With RwdMsnIdx 3, row 4
            // sends the request and row 5 shows text 36.
            if (m_MissionData.subCategory != RwdMsnIdx + 1)
            {
                PopUpManager.instance.addTimePopDialog(TextData.PopUpText[36]);
            }
            else
            {
                NetManager.instance.GetMissionReward(m_MissionData.idx, MissionRewardReceive);
            }
        }
    }
    

    void MissionRewardReceive(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Skill_levup);

        // Stores the mission index; set_State maps it back to a subcategory on the next refresh.
        EventManager.instance.levelEventData.RwdIDX = m_MissionData.idx;

        MoneyType _rwdMoneyType = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, data);
        int _rwdMoenyKeyIdx = JsonDecode.toInt(JsonKey.ItIdx, data);
        long nGetNum = JsonDecode.toLong(JsonKey.ItNum, data);
        // Computed before updateSeverPoint replaces the held count, so the popup shows the amount
        // gained.
        long nRwdItemNum = nGetNum - UserMain.instance.get_ItemCount(_rwdMoneyType, _rwdMoenyKeyIdx);

        bool isActAction = UserMain.instance.updateSeverPoint(_rwdMoneyType, _rwdMoenyKeyIdx, nGetNum);

        UIManager.instance.make_GetItemPopup(new GetItemData(_rwdMoneyType, _rwdMoenyKeyIdx, nRwdItemNum));

        int nBell = (int)JsonDecode.toInt(JsonKey.WtBell, data);
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, nBell);

        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        if(isActAction)
        {
            UserMain.instance.check_ActiveActionAllUnit();
        }

        // The owner is notified last, after holdings and the top UI are updated.
        m_Del();
    }

    public void Release()
    {

    }

    public void Refresh()
    {
        set_State();
    }

}
