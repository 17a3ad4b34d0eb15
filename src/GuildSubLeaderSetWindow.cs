/*
 * Lets the guild leader choose up to MAX_SUBLEADER sub leaders from the members other than the
 * leader. Each member gets a list item spaced TERM apart, checked if they are already in
 * subLeaderUserID. Initialize must be called to build the list. OK sends the checked ids, and the
 * local guild data is rewritten and the window closed only when the server replies.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Window where the guild leader picks up to two sub leaders from the members. The current sub
/// leaders start checked; OK sends the picked ids and updates the guild data.
/// </summary>
public class GuildSubLeaderSetWindow : MonoBehaviour
{
	const int MAX_SUBLEADER = 2;
	const float TERM = 100f;
	const float START_Y = 0f;

	public GameObject m_ListItemPrefab;
	public Transform m_ListTr;
	public tk2dUIScrollableArea m_Scroll;
	public tk2dUIItem m_OkBtn;
	public tk2dUIItem m_CloseBtn;

	private voidDel m_CloseDel = null;
	private List<GuildSubLeaderSetListItem> m_ListItem = new List<GuildSubLeaderSetListItem>();

	void Start()
	{
		m_OkBtn.OnClick += TouchOk;
		m_CloseBtn.OnClick += Close;
	}

	public void Initialize(voidDel _closeDel)
	{
		m_CloseDel = _closeDel;

		GuildData guildData = GuildManager.instance.myGuildData;
		List<GuildUserData> userList = guildData.guildUserList;
		for (int i = 0; i < userList.Count; i++)
		{
			// The leader cannot be a sub leader.
			if (userList[i].bLeader) continue;

			GameObject obj = Instantiate(m_ListItemPrefab) as GameObject;
			GuildSubLeaderSetListItem item = obj.GetComponent<GuildSubLeaderSetListItem>();
			item.transform.parent = m_ListTr;
			item.transform.localScale = Vector3.one;
			// Example: the third item sits at y = -200.
			item.transform.localPosition = new Vector3(0f, START_Y - TERM * m_ListItem.Count, 0f);
			item.set_Data(userList[i], SelectItem);
			item.check_Active(guildData.subLeaderUserID.Contains(userList[i].userID));
			m_ListItem.Add(item);
		}

		m_Scroll.ContentLength = TERM * m_ListItem.Count;
	}

	/// <summary>
	/// Toggles a member; a third pick is ignored.
	/// </summary>
	void SelectItem(GuildSubLeaderSetListItem _item)
	{
		if (_item.bCheck)
		{
			_item.check_Active(false);
			return;
		}

		// Counted before this item is checked, so with two already checked a third pick does
		// nothing.
		if (get_CheckList().Count >= MAX_SUBLEADER)
			return;
		_item.check_Active(true);
	}

	List<long> get_CheckList()
	{
		List<long> list = new List<long>();
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			if (m_ListItem[i].bCheck)
				list.Add(m_ListItem[i].guildUserData.userID);
		}
		return list;
	}

	void TouchOk()
	{
		NetManager.instance.SendChgSubHeadUser(get_CheckList(), ReceiveSubLeaderSet);
	}

	void ReceiveSubLeaderSet(Dictionary<string, object> _data)
	{
		// Rereads the checks when the reply arrives rather than keeping the list that was sent.
		List<long> checkList = get_CheckList();
		List<long> subLeaderList = new List<long>();
		for (int i = 0; i < MAX_SUBLEADER; i++)
		{
			// Padded with 0 to two slots; a single pick gives [id, 0], and no pick gives [0, 0].
			subLeaderList.Add(i < checkList.Count ? checkList[i] : 0);
		}

		GuildData guildData = GuildManager.instance.myGuildData;
		guildData.subLeaderUserID = subLeaderList;
		for (int i = 0; i < guildData.guildUserList.Count; i++)
		{
			// Every member's flag is recomputed, so members who were unchecked lose it.
			guildData.guildUserList[i].bSubLeader = subLeaderList.Contains(guildData.guildUserList[i].userID);
		}

		Close();
	}

	void Close()
	{
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			m_ListItem[i].Release();
		}
		m_ListItem.Clear();

		// The owner's callback runs after the window is destroyed.
		Destroy(gameObject);
		if (m_CloseDel != null)
			m_CloseDel();
	}
}
