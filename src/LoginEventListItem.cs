/*
 * A login event row that builds its reward icons once, shows the claim state and claims the reward
 * through the server when complete.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginEventListItem : EventListItem {

    public LoginEventData m_LoginEventData;

    public override void set_MissionData(GSEventData _data, voidDel _del) {
        base.set_MissionData(_data, _del);
        m_LoginEventData = (LoginEventData)_data;

		// Refresh calls this method again, so icons are built only while the list is empty; the
		// row shifts left 37.5 per extra reward, so 3 rewards give -75.
		if(m_ItemList.Count == 0)
		{
			m_ItemIconTr.localPosition = new Vector3((float)(((m_LoginEventData.rewardItemList.Count - 1) * -37.5f)), 0, 0);
			for (int i = 0; i < m_LoginEventData.rewardItemList.Count; i++)
			{
				make_ItemIconObj(m_LoginEventData.rewardItemList[i], i);
			}
		}

        m_ComSta = m_LoginEventData.getEventState();
        set_GetRewardBtn();

        m_EventText.gameObject.SetActive(false);
    }

    public override void TouchCmdBtn() {
        // Only a Complete row sends the claim.
        if (m_ComSta == KEventComSta.Complete)
            NetManager.instance.SendGetLoginEventReward(m_LoginEventData.nIDX, RewardReceive);
    }

    public override void RewardReceive(Dictionary<string, object> data) {
        base.RewardReceive(data);

        set_GetRewardBtn();
        m_EventBtnAlarmDel();
    }

    public override void Refresh() {
        // Reloads this event's data by nIDX and reruns set_MissionData with the same callback.
        set_MissionData(EventManager.instance.get_LoginEventData(m_LoginEventData.nIDX), m_EventBtnAlarmDel);
    }
    public override void Release() {
        for (int i = 0; i < m_ItemList.Count; i++) {
            m_ItemList[i].Release();
        }
    }
}
