using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guild battle history, opened from the guild battle screen: the player's attacks (AttData) and
/// defences (DefData) of the BldAlcFightHis reply, newest first, all together or one kind at a time
/// by the type tabs.
/// </summary>
public class UI_GuildBattleHistory : UIBase
{
	public tk2dUIItem m_OutBtn;
	public tk2dUIItem[] m_TypeTabBtn;	// GuildBattleHistoryType 순서 : 공격, 방어, 전체
	public tk2dUIScrollableArea m_ScrollArea;
	public Transform m_ListTr;

	private Object m_pListObj = null;
	private List<GuildBattleHistoryListItem> m_HistoryList = new List<GuildBattleHistoryListItem>();
	private GuildBattleHistoryType m_CurrentType = GuildBattleHistoryType.All;

	const float START_Y = 0f;
	const float GAP_Y = 120f;

	public override void BringIn()
	{
		base.BringIn();

		if(!m_bInit)
		{
			m_bInit = true;

			m_OutBtn.OnClick += OutBtnUI;
			for(int i = 0; i < m_TypeTabBtn.Length; ++i)
			{
				m_TypeTabBtn[i].OnClickUIItem += TypeTabBtnUI;
			}

			NetManager.instance.SendGuildBattleHistory(Receive_GuildBattleHistory);
		}
	}

	public override void backPopUp()
	{
		base.backPopUp();
		Release();
	}

	void Receive_GuildBattleHistory(Dictionary<string, object> _data)
	{
		make_ListItem(JsonDecode.toList(JsonKey.AttData, _data), GuildBattleHistoryType.Offence);
		make_ListItem(JsonDecode.toList(JsonKey.DefData, _data), GuildBattleHistoryType.Defence);

		m_HistoryList.Sort(new GuildBattleHistoryCompare());
		set_List();
	}

	void make_ListItem(List<object> _list, GuildBattleHistoryType _type)
	{
		if(m_pListObj == null)
			m_pListObj = Resources.Load("UI_RH/ListItem/GuildBattleHistoryListItem");

		for(int i = 0; i < _list.Count; ++i)
		{
			List<object> row = (List<object>)_list[i];

			GameObject pObj = Instantiate(m_pListObj) as GameObject;
			pObj.transform.parent = m_ListTr;
			pObj.transform.localScale = Vector3.one;

			GuildBattleHistoryListItem item = pObj.GetComponent<GuildBattleHistoryListItem>();
			item.Initialize(row, _type);

			// 빈 기록은 항목이 스스로 지워진다.
			if(row.Count > 0)
				m_HistoryList.Add(item);
		}
	}

	/// <summary>
	/// Shows the items of the chosen type (every item for All) one row apart, in time order.
	/// </summary>
	void set_List()
	{
		int count = 0;
		for(int i = 0; i < m_HistoryList.Count; ++i)
		{
			bool bShow = m_CurrentType == GuildBattleHistoryType.All || m_HistoryList[i].type == m_CurrentType;
			m_HistoryList[i].gameObject.SetActive(bShow);

			if(bShow)
			{
				m_HistoryList[i].transform.localPosition = new Vector3(0f, START_Y - GAP_Y * count, 0f);
				++count;
			}
		}

		m_ScrollArea.ContentLength = GAP_Y * count;
	}

	void TypeTabBtnUI(tk2dUIItem _item)
	{
		for(int i = 0; i < m_TypeTabBtn.Length; ++i)
		{
			// 탭 순서는 GuildBattleHistoryType 순서와 같다.
			if(_item == m_TypeTabBtn[i])
			{
				m_CurrentType = (GuildBattleHistoryType)i;
				set_List();
				break;
			}
		}
	}

	void OutBtnUI()
	{
		UIManager.instance.TouchBackUIBtn();
	}

	void Release()
	{
		for(int i = 0; i < m_HistoryList.Count; ++i)
		{
			m_HistoryList[i].Release();
		}
		m_HistoryList.Clear();
	}
}
