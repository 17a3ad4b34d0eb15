/*
 * Shows one mission row of a challenge list and lets the player claim its reward. set_ListItem
 * binds a MissionData and fills in the reward icon and labels. update_MissionState then turns the
 * mission's sta into progress text, button sprite, button color, tap collider and a clear effect.
 * A tap asks NetManager for the reward. The reply marks the mission Complete, redraws the row, and
 * applies the returned item, WtBell, level and experience to UserMain before the top UI is
 * redrawn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Challenge7ListItem : MonoBehaviour
{
    public GameObject itemIconObj;
    public Transform ItemIconTrans;
    public TextMesh dayLabel;
    public TextLabel missionLabel;
    public TextMesh missionProcessText;
    public tk2dUIItem btn_command;
    public tk2dSprite btn_sprite;
    public tk2dSlicedSprite btn_backSprite;
    public GameObject completeObj;

    private MissionData m_pData;
    private Item_IconObj m_pRewardItemIcon = null;

    GameObject m_CompleteEffect;

    public void Release()
    {
        if(m_pRewardItemIcon != null)
        {
            m_pRewardItemIcon.Release();
        }
    }

    public void set_ListItem(MissionData _pData)
    {
        m_pData = _pData;
        // The icon is created only on the first bind, so the OnDown handler is also subscribed
        // only once. Later binds reuse the icon and release its previous data before new data is
        // set.
        if (m_pRewardItemIcon == null)
        {
            btn_command.OnDown += TouchCmdBtn;
            GameObject go = Instantiate(itemIconObj) as GameObject;
            go.transform.parent = ItemIconTrans;
            go.transform.localPosition = Vector3.zero;
            m_pRewardItemIcon = go.GetComponent<Item_IconObj>();
        }
        else
        {
            m_pRewardItemIcon.Release();
        }
        m_pRewardItemIcon.set_IconData(m_pData.table.moneyType, m_pData.table.rewardIdx);
        int count = m_pData.table.rewardNum;
        m_pRewardItemIcon.set_HaveNum(count);

        dayLabel.text = string.Format(TextData.EventUIText[4], m_pData.table.mainCategory);
        missionLabel.text = _pData.table.missionText;
        update_MissionState();
    }

    void update_MissionState()
    {
        missionProcessText.gameObject.SetActive(m_pData.table.uiShow);
        if(m_pData.table.uiShow)
        {
            // Count is clamped to GlCount for display: with Count 7 and GlCount 5, the text gets 5
            // and 5.
            missionProcessText.text = string.Format(TextData.StatInfoText[11],m_pData.Count > m_pData.table.GlCount ? m_pData.table.GlCount : m_pData.Count, m_pData.table.GlCount);
        }
        completeObj.SetActive(m_pData.sta == MissionSta.Complete);

        string temp = null;
        // Complete has no case, so temp stays null and the button sprite is hidden for finished
        // missions.
        switch (m_pData.sta)
        {
            case MissionSta.Open:
                temp = TextData.getSpriteName(TextData.ButtonText, 135);
                break;
            case MissionSta.Clear:
                temp = TextData.getSpriteName(TextData.ButtonText, 124);
                break;
            case MissionSta.Close:
                temp = TextData.getSpriteName(TextData.ButtonText, "Lock");
                break;
        }

        // 여기는 버튼 바뀌는 부분
        btn_sprite.gameObject.SetActive(temp != null);
        if (temp != null)
        {
            btn_sprite.SetSprite(temp);
        }

        // 여기는 비활성화 된 버튼
        btn_backSprite.color = m_pData.sta == MissionSta.Clear || m_pData.sta == MissionSta.Open ? Color.white : Color.gray;
        // Only a Clear mission can be tapped; an Open mission keeps the white back sprite but has
        // no collider.
        btn_command.collider.enabled = m_pData.sta == MissionSta.Clear;

        // The old effect is destroyed on every refresh so repeated calls never stack effects; a
        // new one is added only while the mission is Clear.
        if (m_CompleteEffect != null)
            Destroy(m_CompleteEffect);
        if (m_pData.sta == MissionSta.Clear)
        {
            m_CompleteEffect = EffectManager.instance.addUIOneShotEffect("UI_Line_1", transform, new Vector3(242f, 0f, -10f));
        }
    }

    void TouchCmdBtn()
    {
        NetManager.instance.GetMissionReward(m_pData.idx, reciveMissionReward, null);
    }

    private void reciveMissionReward(Dictionary<string, object> _pData)
    {
        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
        // The row is marked Complete and redrawn before the payload is read, which hides the
        // button sprite and disables its collider.
        m_pData.sta = MissionSta.Complete;
        MissionManager.instance.updateChallengeDay();
        this.update_MissionState();
        MoneyType itemType = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, _pData);
        int itemIndex = JsonDecode.toInt(JsonKey.ItIdx, _pData);
        long itemCount = JsonDecode.toInt(JsonKey.ItNum, _pData);
        // The gain is worked out before updateSeverPoint replaces the local count. A server total
        // of 15 against a local count of 10 shows 5 in the popup.
        long _getItemCount = (itemCount - UserMain.instance.get_ItemCount(itemType, itemIndex));

        bool bShowActieAction = UserMain.instance.updateSeverPoint(itemType, itemIndex, itemCount);

        GetItemData pData = new GetItemData(itemType, itemIndex, _getItemCount);
        UIManager.instance.make_GetItemPopup(pData);

        int exp = JsonDecode.toInt(JsonKey.UserExp, _pData);
        int lv = JsonDecode.toInt(JsonKey.UserLv, _pData);
        int bell = JsonDecode.toInt(JsonKey.WtBell, _pData);

        // The WtBell total is recorded in GameData.PreTeamWtBell before the server value
        // overwrites it.
        GameData.PreTeamWtBell = (int)UserMain.instance.playerPoint(MoneyType.WtBell);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, bell);
        UserMain.instance.updatePlayerLvExp(lv, exp);

        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        if (bShowActieAction)
        {
            UserMain.instance.check_ActiveActionAllUnit();
        }
    }

}
