/*
 * Popup that shows one stage's extra reward and claims it from the server. initPopUp takes the
 * stage index boxed in the popup data, loads that stage's reward row, spawns a list item under the
 * centre transform and gives it BtnEventDel as its button callback. The claim goes through
 * NetManager; its reply shows a got-item popup, marks the reward claimed on the user, applies each
 * returned item list to the user's holdings and refreshes the item's button. Release asks the
 * current UI screen, if there is one, to refresh its values.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageExtraRewardPopControl : PopupControl
{
    public TextReSize m_TitleText;
    public Transform m_CenterTr;
    public tk2dUIItem m_BackBtn;

    private int m_nStageIndex;
    private StageExtraRewardTable m_ExtraRewardTable;
    private StageExtraRewardListItem m_ExtraRewardListItem;

    //----------------------------------------------------------------------------------------
    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);
        
        m_BackBtn.OnClick += TouchOkButton;

        m_TitleText.text = TextData.StageUIText[22];

        // 데이터
        m_nStageIndex = (int)_popupData.popupObj;

        m_ExtraRewardTable = TableDataManager.instance.get_StageExtraReward(m_nStageIndex);

        // The list item prefab is instantiated fresh for every popup, and Release calls the item's
        // Release.
        GameObject _obj = Instantiate(Resources.Load("UI_RH/ListItem/StageExtraListItem")) as GameObject;
        m_ExtraRewardListItem = _obj.GetComponent<StageExtraRewardListItem>();

        // Scale and position are set after reparenting so the item sits at the centre anchor at
        // unit scale, whatever transform the prefab was saved with.
        m_ExtraRewardListItem.transform.parent = m_CenterTr;
        m_ExtraRewardListItem.transform.localScale = Vector3.one;
        m_ExtraRewardListItem.transform.localPosition = Vector3.zero;

        m_ExtraRewardListItem.set_ExtraRewardListItem(m_ExtraRewardTable, BtnEventDel);

        BringIn();
    }

    public override void Release()
    {
        base.Release();

        if (UIManager.instance.NowUiBase() != null)
        {
            UIManager.instance.NowUiBase().refreshValue();
        }

        m_ExtraRewardListItem.Release();
    }
    
    private void BtnEventDel()
    {
        // With no reward row for this stage, the button does nothing and no request is sent.
        if (m_ExtraRewardTable == null)
            return;

        NetManager.instance.Send_GetStgBns(m_ExtraRewardTable.stageIndex, Receive_GetStgBns);
    }

    private void Receive_GetStgBns(Dictionary<string, object> data)
    {
        UIManager.instance.make_GetItemPopup(new GetItemData(m_ExtraRewardTable.moneyType, m_ExtraRewardTable.itemIndex, m_ExtraRewardTable.itemCount));
        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

        // Marks the stage claimed locally, so later get_StageExtraReward checks such as the one in
        // StageExtraRewardObj.refresh_State hide the marker.
        UserMain.instance.set_StageExtraReward(m_ExtraRewardTable.stageIndex);

        // 장비 처리
        if (data.ContainsKey(JsonKey.SoStn))
        {
            // Each entry is a two-element list of id and amount, both converted to int; the next
            // three blocks read the same shape under a different MoneyType.
            List<object> _list = JsonDecode.toList(JsonKey.SoStn, data);
            for (int i = 0; i < _list.Count; i++)
            {
                List<object> _item = _list[i] as List<object>;
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, System.Convert.ToInt32(_item[0]), System.Convert.ToInt32(_item[1]));
            }
        }

        // 승급재료 처리
        if (data.ContainsKey(JsonKey.PmtMtrLst))
        {
            List<object> _list = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int i = 0; i < _list.Count; i++)
            {
                List<object> _item = _list[i] as List<object>;
                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, System.Convert.ToInt32(_item[0]), System.Convert.ToInt32(_item[1]));
            }
        }

        // 강화재료 처리
        if (data.ContainsKey(JsonKey.UpMtrLst))
        {
            List<object> _list = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int i = 0; i < _list.Count; i++)
            {
                List<object> _item = _list[i] as List<object>;
                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, System.Convert.ToInt32(_item[0]), System.Convert.ToInt32(_item[1]));
            }
        }

        // 기타재료 처리
        if (data.ContainsKey(JsonKey.EtcItLst))
        {
            List<object> _list = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int i = 0; i < _list.Count; i++)
            {
                List<object> _item = _list[i] as List<object>;
                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, System.Convert.ToInt32(_item[0]), System.Convert.ToInt32(_item[1]));
            }
        }

        // 재화 처리
        if (data.ContainsKey(JsonKey.Goods))
        {
            List<object> _list = JsonDecode.toList(JsonKey.Goods, data);
            for (int i = 0; i < _list.Count; i++)
            {
                List<object> _item = _list[i] as List<object>;
                // Goods entries differ: the first element is cast to the MoneyType itself, and the
                // amount is read as a 64-bit value.
                UserMain.instance.updateSeverPoint((MoneyType)System.Convert.ToInt32(_item[0]), System.Convert.ToInt64(_item[1]));
            }
        }

        // Runs last, so the button reflects the claim after all holdings have been updated.
        m_ExtraRewardListItem.RefreshBtn();
    }
}
