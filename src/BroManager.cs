/*
 * Keeps the player's own brother list and the recommended list in a singleton that is created on
 * first access. load_BroDataList asks NetManager for the list, and BroListReceive rebuilds
 * m_MyBroDataList from the reply and lowers the new-reward flag. check_UpdateBroData can raise
 * that flag again, and check_BroReward reads both the flag and each entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BroManager
{
	private static BroManager m_pMain = null;
	public static BroManager instance
	{
		get
		{
			if(m_pMain == null)
			{				
				m_pMain = new BroManager();
			}
			
			return m_pMain;
		}
	}

	private List<BroData> m_MyBroDataList = new List<BroData>();		//내 형제 Info data
	private List<BroData> m_RecBroDataList = new List<BroData>();	//추천 형제 Result info data
	private bool m_bIsNewReward;	//새로운 보상이 생겼는지 여부
	public BroData UIBroData;		//지금 보여지고 있는 형제 info data
	
	private BroManager(){}
	
	public List<BroData> myBroDataList { get { return m_MyBroDataList; } }

	public List<BroData> recBroDataList {get { return m_RecBroDataList; } }
	
	public void load_BroDataList()
	{
		NetManager.instance.SendMyBroList(BroListReceive);
	}

	private void BroListReceive(Dictionary<string,object> data)
	{
		// The reply is unwrapped under the ApprntInfo key, and its Data entry must be a list of
		// per-entry lists; each one becomes a MyBro BroData.
		Dictionary<string,object> dic = JsonDecode.toDic(JsonKey.ApprntInfo, data);
		List<object> dataList = (List<object>)dic[JsonKey.Data];

		m_MyBroDataList.Clear();
		for(int i=0; i<dataList.Count; i++)
		{
			BroData info = new BroData((List<object>)dataList[i], BroDataType.MyBro);
			m_MyBroDataList.Add(info);
		}
		
		// Rebuilding the list lowers the pending-reward flag, so check_UpdateBroData has to run
		// again afterwards to raise it.
		m_bIsNewReward = false;
	}

	//보상 갱신 여부 확인
	public void check_UpdateBroData(List<object> _timeData)
	{
		// Index 1 holds the time compared against index 2, the user's time; the flag is only
		// raised here and never lowered.
		DateTime comTime = TimeManager.instance.ParseExact(Convert.ToString(_timeData[1]));
		DateTime userTime = TimeManager.instance.ParseExact(Convert.ToString(_timeData[2]));

		if( comTime > userTime)
		{
			m_bIsNewReward = true;
		}
	}

	//형제 보상 여부
	public bool check_BroReward()
	{
		// With an empty list the loop never runs and the result is false, even when m_bIsNewReward
		// is set.
		for(int i=0; i<m_MyBroDataList.Count; i++)
		{
			if(m_MyBroDataList[i].CheckReward || m_bIsNewReward)
			{
				return true;
			}
		}

		return false;
	}

	public void set_RecommendBroList(List<BroData> _data)
	{
		// Keeps the caller's list object itself, so later changes to that list show through
		// recBroDataList.
		m_RecBroDataList = _data;
	}
}
