using UnityEngine;
using System;
#if UNITY_IPHONE && !UNITY_EDITOR
using UnityEngine.iOS;
#endif
using MiniJSON;

public class ShopEventListItem : EventListItem {
    public ShopEventData m_ShopEventData;

    public override void set_MissionData(GSEventData _data, voidDel _del){
        base.set_MissionData(_data, _del);
        
        m_ShopEventData = (ShopEventData)_data;

        m_EventText.text = TextData.UI_Orange(string.Format(TextData.EventUIText[3], m_ShopEventData.remainCnt));

        // 주사위 & 세조 상점이 오픈 하지 않았다면 버튼 잠근다.
        ShopType type = m_ShopEventData.nShopType;
        ShopTableData data = TableDataManager.instance.get_ShopTableData(type);
        bool isOpen = data.check_ShopOpen();

        m_CmdBtn.enabled = isOpen;
        m_GetRewardBtnSprite.SetSprite(isOpen ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);

        if(0 == m_ItemList.Count) {
            EventRewardData rewardData = new EventRewardData(m_ShopEventData.ItTp, 
                                                             m_ShopEventData.ItIdx,
                                                             m_ShopEventData.ItNum);
            make_ItemIconObj(rewardData, 0);
            m_ItemList[0].hide_HaveNum(true);
        }
    }

    public override void TouchCmdBtn() {
        GameData.SelectedShopType = m_ShopEventData.nShopType;

        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.LobbyShopUI);
    }

    public override void Refresh() {
        set_MissionData(EventManager.instance.get_ShopEventData(m_ShopEventData.nIDX), null);
    }

    public override void Release() {
        for(int i=0; i<m_ItemList.Count; ++i) {
            m_ItemList[i].Release();
        }
    }
}
