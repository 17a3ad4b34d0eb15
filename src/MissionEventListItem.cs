using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_IPHONE && !UNITY_EDITOR
using UnityEngine.iOS;
#endif
using MiniJSON;

public class MissionEventListItem : EventListItem {
    public MissionEventData m_MissionEventData;

    public override void set_MissionData(GSEventData _data, voidDel _del){
        base.set_MissionData(_data, _del);

        m_MissionEventData = (MissionEventData)_data;
        m_ComSta = _data.getEventState();
        int replaceIDX = string.IsNullOrEmpty(m_MissionEventData.Text) ? -1: TextData.getMissionReplaceIDX(m_MissionEventData.Text);
        m_EventText.text = string.Format(TextData.StatInfoText[0], TextData.getMissionText(m_MissionEventData.Text, replaceIDX, m_MissionEventData.nGlCount), 
                                              TextData.Green(string.Format(TextData.StatInfoText[35], (m_MissionEventData.nCount < m_MissionEventData.nGlCount) ? m_MissionEventData.nCount : m_MissionEventData.nGlCount, m_MissionEventData.nGlCount)));
        m_ItemIconTr.localPosition = new Vector3((m_MissionEventData.rewardItemList.Count - 1) * -37.5f, -15, 0);
        if( 0 == m_ItemList.Count) {
            for(int i=0; i<m_MissionEventData.rewardItemList.Count; ++i) {
                make_ItemIconObj(m_MissionEventData.rewardItemList[i], i);
            }
        }
        set_GetRewardBtn();
    }

    public override void TouchCmdBtn(){
        if( KEventComSta.Complete == m_ComSta) {
            NetManager.instance.SendGetEventMissionReward(m_MissionEventData.nIDX, RewardReceive);
        }
    }

    public override void RewardReceive(Dictionary<string, object> data) {
        base.RewardReceive(data); 
        set_GetRewardBtn();
        m_EventBtnAlarmDel();
    }

    public override void Refresh() {
        set_MissionData(EventManager.instance.get_MissionEventData(m_MissionEventData.nIDX), m_EventBtnAlarmDel);
    }

    public override void Release() {
        for(int i=0; i<m_ItemList.Count; ++i) {
            m_ItemList[i].Release();
        }
    }
}
