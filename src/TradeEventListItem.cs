using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_IPHONE && !UNITY_EDITOR
using UnityEngine.iOS;
#endif
using MiniJSON;

public class TradeEventListItem : EventListItem {
    public TradeEventData m_TradeEventData;
    private Vector3 tradeItemPos;

    private int[] m_needXPos = new int[]{ 102, 27, -48};
    private int[] m_rewardXPos = new int[]{ 232, 307, 382};

    public override void set_MissionData(GSEventData _data, voidDel _del){
        base.set_MissionData(_data, _del);

        m_TradeEventData = (TradeEventData)_data;

        if( 0 == m_ItemList.Count) {
            for(int i=0; i<m_TradeEventData.needItemList.Count; ++i) {
                make_ItemIconObj(m_TradeEventData.needItemList[i], i);
            }

            for(int i=0; i<m_TradeEventData.rewardItemList.Count; ++i) {
                make_ItemIconObj(m_TradeEventData.rewardItemList[i], i);
            }

            for(int i=0; i<m_TradeEventData.needItemList.Count; ++i) {
                m_ItemList[i].transform.localPosition = get_TradeEventPosition(i, true);
                m_ItemList[i].hide_HaveNum(true);
                m_ItemList[i].m_GachaName.gameObject.SetActive(true);
                m_ItemList[i].m_GachaName.textMesh.fontSize = 20;

                EventRewardData data = m_TradeEventData.needItemList[i];
                MoneyType type = (MoneyType)data.ItTp;
                int itIdx = data.ItIdx;

                long count = 0;
                switch(type) {
                case MoneyType.PmtMtr:
                    count = UserMain.instance.get_UpgradeUnitMatCount(itIdx);
                    break;
                case MoneyType.UpMtr:
                    count = UserMain.instance.get_EquipmentMatCount(itIdx);
                    break;
                case MoneyType.SoStn:
                    count = UserMain.instance.get_UnitPiece(itIdx);
                    break;
                case MoneyType.EtcIt:
                    count = UserMain.instance.get_EtcItemCount(itIdx);
                    break;
                default:
                    count = UserMain.instance.playerPoint(type);
                    break;
                }

		        m_ItemList[i].m_GachaName.text = string.Format(TextData.StatInfoText[9], count, data.ItNum);
            }

            for(int i= m_TradeEventData.needItemList.Count; i<m_ItemList.Count; ++i) {
                m_ItemList[i].transform.localPosition = get_TradeEventPosition(i - m_TradeEventData.needItemList.Count, false);
            }
        }

        m_ComSta = m_TradeEventData.getEventState();
        set_GetRewardBtn();
    }

    Vector3 get_TradeEventPosition(int _index, bool bNeedItem) {
        tradeItemPos.x = (bNeedItem) ? m_needXPos[_index] : m_rewardXPos[_index]
            ;
        return tradeItemPos;
    }
    
    public override void TouchCmdBtn(){
        if( KEventComSta.Complete == m_ComSta) {
            NetManager.instance.SendBuyTradeEventItem(m_TradeEventData.nIDX, RewardReceive);
        }
    }

    public override void RewardReceive(Dictionary<string, object> data) {
        base.RewardReceive(data); 
        set_GetRewardBtn();
        m_EventBtnAlarmDel();
    }

    public override void Refresh() {
        set_MissionData(EventManager.instance.get_TradeEventData(m_TradeEventData.nIDX), m_EventBtnAlarmDel);
    }

    public override void Release() {
        for(int i=0; i<m_ItemList.Count; ++i) {
            m_ItemList[i].Release();
        }
    }
}
