using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Yesterday's guild raid ranking, opened from the guild raid screen: each member's rank, damage and
/// the reward of that rank (BldAlcRaidRwdRk), with the attendance bonus of yesterday's attendees.
/// </summary>
public class UI_GuildBossRaidYesterday : UIBase
{
	public tk2dUIItem m_OutBtn;
	public tk2dUIScrollableArea m_ScrollArea;
	public Transform m_ListTr;

	private Object m_pListObj = null;
	private List<BossRaidYesterdayRankListItem> m_RankList = new List<BossRaidYesterdayRankListItem>();

	const float START_Y = 163f;
	const float GAP_Y = 119f;

	public override void BringIn()
	{
		base.BringIn();

		if(!m_bInit)
		{
			m_bInit = true;

			m_OutBtn.OnClick += OutBtnUI;

			NetManager.instance.Send_BldAlcRaidRwdRk(Receive_BldAlcRaidRwdRk, null);
		}
	}

	public override void backPopUp()
	{
		base.backPopUp();
		Release();
	}

	/// <summary>
	/// RaidRkLst rows are read by BossRaidYesterdayRankListItem; StgIdx is the boss fought yesterday.
	/// </summary>
	void Receive_BldAlcRaidRwdRk(Dictionary<string, object> _data)
	{
		List<object> t_RankList = JsonDecode.toList(JsonKey.RaidRkLst, _data);
		int t_nStgIdx = JsonDecode.toInt(JsonKey.StgIdx, _data);

		// 참여 인원 : 데미지를 넣은 길드원 수 (10명, 15명 보너스)
		int t_nEnterCount = 0;
		for(int i = 0; i < t_RankList.Count; ++i)
		{
			if(System.Convert.ToInt64(((List<object>)t_RankList[i])[1]) > 0)
				t_nEnterCount++;
		}

		if(m_pListObj == null)
			m_pListObj = Resources.Load("UI_RH/ListItem/BossRaidYesterdayRankListItem");

		for(int i = 0; i < t_RankList.Count; ++i)
		{
			GameObject pObj = Instantiate(m_pListObj) as GameObject;
			pObj.transform.parent = m_ListTr;
			pObj.transform.localScale = Vector3.one;
			pObj.transform.localPosition = new Vector3(0f, START_Y - GAP_Y * i, 0f);

			BossRaidYesterdayRankListItem item = pObj.GetComponent<BossRaidYesterdayRankListItem>();
			item.set_ListItem((List<object>)t_RankList[i], t_nEnterCount, t_nStgIdx);
			m_RankList.Add(item);
		}

		m_ScrollArea.ContentLength = GAP_Y * m_RankList.Count;
	}

	void OutBtnUI()
	{
		UIManager.instance.TouchBackUIBtn();
	}

	void Release()
	{
		for(int i = 0; i < m_RankList.Count; ++i)
		{
			m_RankList[i].Release();
		}
		m_RankList.Clear();
	}
}
