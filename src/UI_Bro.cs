/*
 * Builds the friend screen's main list one tab at a time, below a shared set of tab buttons. Every
 * tab change or reopening goes through set_Tab, which destroys the old rows through clear_Rows and
 * then fills the list again. The my-friends and reward tabs build rows from BroManager's friend
 * list at once. The invite and history tabs send a request and build rows in the reply callback,
 * which checks m_CurrentTab so that a late reply does not fill another tab. The reward tab also
 * keeps a second, right-hand list of level rewards for the selected friend in m_RewardRows.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend (Bro) screen with four tabs: my friends, invite (recommended players and nickname
/// search), friend level rewards, and history. Rows are laid out downward from y 120, 140 apart.
/// </summary>
public class UI_Bro : UIBase
{
	enum BroTab
	{
		MyBro = 0,
		Invite,
		Reward,
		History,
	}

	const float START_Y = 120;
	const float TERM = 140;

	public tk2dUIItem m_MyBroTabBtn;
	public tk2dUIItem m_InviteTabBtn;
	public tk2dUIItem m_RewardTabBtn;
	public tk2dUIItem m_HistoryTabBtn;

	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ListTr;
	public TextMesh m_NullText;
	public TextMesh m_BroCountText;

	public GameObject m_InviteObj;
	public tk2dUITextInput m_SearchInput;
	public tk2dUIItem m_SearchBtn;
	public tk2dUIItem m_RecommendBtn;

	public GameObject m_RewardObj;
	public Transform m_RewardListTr;

	/// <summary>
	/// Kept across closing and reopening, so BringIn reopens the tab that was last shown.
	/// </summary>
	BroTab m_CurrentTab = BroTab.MyBro;
	/// <summary>
	/// Every row of the main list for the current tab; set_ListLength sizes the scroll area from
	/// its count.
	/// </summary>
	List<GameObject> m_Rows = new List<GameObject>();
	/// <summary>
	/// Only the reward tab's friend rows. clear_Rows empties it, so refreshValue and
	/// SelectRewardBro never reach destroyed rows.
	/// </summary>
	List<BroRewardListItem> m_RewardBroList = new List<BroRewardListItem>();
	/// <summary>
	/// Reward rows of the selected friend, under m_RewardListTr; they are not counted in the main
	/// scroll length.
	/// </summary>
	List<GameObject> m_RewardRows = new List<GameObject>();

	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn(true);

		// Handlers are attached only on the first opening, so later openings do not attach them
		// again and a touch fires once.
		if (!m_bInit)
		{
			m_bInit = true;
			m_MyBroTabBtn.OnClickUIItem += TouchTab;
			m_InviteTabBtn.OnClickUIItem += TouchTab;
			m_RewardTabBtn.OnClickUIItem += TouchTab;
			m_HistoryTabBtn.OnClickUIItem += TouchTab;
			m_SearchBtn.OnClick += TouchSearch;
			m_RecommendBtn.OnClick += load_Recommend;
		}

		// Rebuilds the current tab on every opening, because backPopUp destroyed its rows.
		set_Tab(m_CurrentTab);
	}

	public override void backPopUp()
	{
		base.backPopUp();
		clear_Rows();
	}

	/// <summary>
	/// Called after a reward is claimed: the reward alarms of the friend rows follow the new
	/// claimed level.
	/// </summary>
	public override void refreshValue()
	{
		base.refreshValue();
		// Outside the reward tab the list is empty, so this loop does nothing there.
		for (int i = 0; i < m_RewardBroList.Count; i++)
		{
			m_RewardBroList[i].check_RewardAlarm();
		}
	}

	void TouchTab(tk2dUIItem _btn)
	{
		// A button that is not one of the four tabs is ignored.
		if (_btn == m_MyBroTabBtn) set_Tab(BroTab.MyBro);
		else if (_btn == m_InviteTabBtn) set_Tab(BroTab.Invite);
		else if (_btn == m_RewardTabBtn) set_Tab(BroTab.Reward);
		else if (_btn == m_HistoryTabBtn) set_Tab(BroTab.History);
	}

	void set_Tab(BroTab _tab)
	{
		m_CurrentTab = _tab;
		// Clears the previous tab's rows before any new rows are built, so rows from two tabs
		// never mix.
		clear_Rows();

		m_InviteObj.SetActive(_tab == BroTab.Invite);
		m_RewardObj.SetActive(_tab == BroTab.Reward);

		switch (_tab)
		{
		case BroTab.MyBro:
			make_MyBroList();
			break;
		case BroTab.Invite:
			// The search box is emptied on entering the invite tab, and the recommended list is
			// requested again.
			m_SearchInput.InputTextReset();
			load_Recommend();
			break;
		case BroTab.Reward:
			make_RewardBroList();
			break;
		case BroTab.History:
			// The history list stays empty until the reply reaches ReceiveHistory.
			NetManager.instance.Send_BroHis(ReceiveHistory);
			break;
		}
	}

	void clear_Rows()
	{
		for (int i = 0; i < m_Rows.Count; i++)
		{
			// A row carries at most one of these item components. Each component found is released
			// before its GameObject is destroyed.
			MyBroListItem myBro = m_Rows[i].GetComponent<MyBroListItem>();
			if (myBro != null) myBro.Release();
			BroInviteListItem invite = m_Rows[i].GetComponent<BroInviteListItem>();
			if (invite != null) invite.Release();
			BroRewardListItem reward = m_Rows[i].GetComponent<BroRewardListItem>();
			if (reward != null) reward.Release();
			Destroy(m_Rows[i]);
		}
		m_Rows.Clear();
		// The reward friend items were destroyed with m_Rows, so their references are dropped here
		// as well.
		m_RewardBroList.Clear();
		clear_RewardRows();
	}

	void clear_RewardRows()
	{
		for (int i = 0; i < m_RewardRows.Count; i++)
		{
			Destroy(m_RewardRows[i]);
		}
		m_RewardRows.Clear();
	}

	GameObject make_Row(string _prefab, Transform _parent, int _line)
	{
		GameObject obj = Instantiate(Resources.Load("UI_RH/BroUI/" + _prefab)) as GameObject;
		obj.transform.parent = _parent;
		// Row n sits at y = 120 - 140 * n: row 0 at 120, row 3 at -300, with z fixed at -10.
		obj.transform.localPosition = new Vector3(0, START_Y - (TERM * _line), -10);
		return obj;
	}

	void set_ListLength()
	{
		// The empty-list text shows only when the current tab has no rows.
		m_NullText.gameObject.SetActive(m_Rows.Count == 0);
		// Scrolls back to the top whenever the list is rebuilt or shortened.
		m_Scroll.Value = 0;
		// Content length is 140 per row, so 5 rows give 700.
		m_Scroll.ContentLength = TERM * m_Rows.Count;
	}

	#region My friends
	void make_MyBroList()
	{
		// The rows read BroManager's list directly; the friend count shown is this list's length.
		List<BroData> list = BroManager.instance.myBroDataList;
		for (int i = 0; i < list.Count; i++)
		{
			GameObject obj = make_Row("MyBroListItem", m_ListTr, i);
			obj.GetComponent<MyBroListItem>().Initialize(list[i], DeleteMyBroListItem);
			m_Rows.Add(obj);
		}
		m_BroCountText.text = list.Count.ToString();
		set_ListLength();
	}

	/// <summary>
	/// A friend was cut: the row destroys itself, the friend leaves the list and the rows close up.
	/// </summary>
	void DeleteMyBroListItem(MyBroListItem _item)
	{
		// The friend is removed from the shared list, so the reward tab also loses them when it is
		// next built.
		BroManager.instance.myBroDataList.Remove(_item.broData);
		m_Rows.Remove(_item.gameObject);
		// The remaining rows move up so that there is no gap: with rows 0 to 4 and row 2 deleted,
		// the old rows 3 and 4 go to y -160 and -300.
		for (int i = 0; i < m_Rows.Count; i++)
		{
			m_Rows[i].transform.localPosition = new Vector3(0, START_Y - (TERM * i), -10);
		}
		m_BroCountText.text = BroManager.instance.myBroDataList.Count.ToString();
		set_ListLength();
	}
	#endregion

	#region Invite
	void load_Recommend()
	{
		// The recommend button also calls this, so touching it requests a new list of recommended
		// players.
		NetManager.instance.SendBroListRecommend(ReceiveRecommend);
	}

	void ReceiveRecommend(Dictionary<string, object> _data)
	{
		List<BroData> list = read_BroList(JsonDecode.toDic(JsonKey.ApprntLst, _data));
		// The list is stored in BroManager even if the reply arrives after the invite tab was
		// left; only the row building is skipped.
		BroManager.instance.set_RecommendBroList(list);
		make_InviteList(list);
	}

	void TouchSearch()
	{
		// An empty search box sends no request.
		if (string.IsNullOrEmpty(m_SearchInput.Text)) return;

		NetManager.instance.SendBroSearch(m_SearchInput.Text, ReceiveSearch);
	}

	void ReceiveSearch(Dictionary<string, object> _data)
	{
		make_InviteList(read_BroList(JsonDecode.toDic(JsonKey.UserInfo, _data)));
	}

	List<BroData> read_BroList(Dictionary<string, object> _dic)
	{
		// Expects a list under the Data key. If the key is missing the indexer throws, and if the
		// value is not a list the cast throws.
		List<object> rows = (List<object>)_dic[JsonKey.Data];
		List<BroData> list = new List<BroData>();
		for (int i = 0; i < rows.Count; i++)
		{
			list.Add(new BroData((List<object>)rows[i], BroDataType.RecommendBro));
		}
		return list;
	}

	void make_InviteList(List<BroData> _list)
	{
		// Replies that arrive after leaving the invite tab are dropped.
		if (m_CurrentTab != BroTab.Invite) return;

		// A search result replaces the recommended rows instead of adding to them.
		clear_Rows();
		for (int i = 0; i < _list.Count; i++)
		{
			GameObject obj = make_Row("BroInviteListItem", m_ListTr, i);
			obj.GetComponent<BroInviteListItem>().Initialize(_list[i]);
			m_Rows.Add(obj);
		}
		set_ListLength();
	}
	#endregion

	#region Reward
	void make_RewardBroList()
	{
		List<BroData> list = BroManager.instance.myBroDataList;
		for (int i = 0; i < list.Count; i++)
		{
			BroData data = list[i];
			GameObject obj = make_Row("BroRewardListItem", m_ListTr, i);
			BroRewardListItem item = obj.GetComponent<BroRewardListItem>();
			// The row index and a select callback go with each row, so a touch on the row calls
			// SelectRewardBro.
			item.Initialize(ref data, i, SelectRewardBro);
			m_RewardBroList.Add(item);
			m_Rows.Add(obj);
		}
		set_ListLength();

		// The first friend is selected at once, so the reward list is filled on entry. With no
		// friends it stays empty.
		if (m_RewardBroList.Count > 0)
			SelectRewardBro(m_RewardBroList[0]);
	}

	/// <summary>
	/// Shows the level rewards of the touched friend, lowest level first.
	/// </summary>
	void SelectRewardBro(Object _obj)
	{
		// The cast throws if the callback passes any object other than a BroRewardListItem.
		BroRewardListItem selected = (BroRewardListItem)_obj;
		for (int i = 0; i < m_RewardBroList.Count; i++)
		{
			m_RewardBroList[i].set_Select(m_RewardBroList[i] == selected);
		}

		clear_RewardRows();
		// The reward table is copied and sorted on every selection; the table dictionary itself is
		// not reordered.
		List<BroRewardTableData> rewards = new List<BroRewardTableData>(TableDataManager.instance.Dic_BroRewardTableData.Values);
		rewards.Sort((a, b) => a.level.CompareTo(b.level));

		BroData data = selected.m_BroData;
		for (int i = 0; i < rewards.Count; i++)
		{
			GameObject obj = make_Row("BroGetRewardListItem", m_RewardListTr, i);
			BroGetRewardListItem item = obj.GetComponent<BroGetRewardListItem>();
			item.set_TableData(rewards[i]);
			// Each reward row gets the selected friend's data, so the row can tell that friend's
			// state for its level.
			item.set_BroData(ref data);
			m_RewardRows.Add(obj);
		}
	}
	#endregion

	#region History
	void ReceiveHistory(Dictionary<string, object> _data)
	{
		// A reply that arrives after another tab was chosen is dropped; set_Tab already cleared
		// the rows when the history tab was entered.
		if (m_CurrentTab != BroTab.History) return;

		List<object> rows = (List<object>)JsonDecode.toDic(JsonKey.ApprntHis, _data)[JsonKey.Data];
		for (int i = 0; i < rows.Count; i++)
		{
			GameObject obj = make_Row("BroHistoryListItem", m_ListTr, i);
			obj.GetComponent<BroHistoryListItem>().set_HisListItem((List<object>)rows[i]);
			m_Rows.Add(obj);
		}
		set_ListLength();
	}
	#endregion
}
