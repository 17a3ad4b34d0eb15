/*
 * Builds the guild join request list from a server reply and keeps it laid out as rows go away.
 * Initialize sends the request with ReceiveRecruitList as the reply callback, which rebuilds every
 * row from the reply's GudAppUserLst array. Each row gets DeleteListItem so it can remove itself
 * by user ID. After each change set_ListPos restacks the rows and resizes the scroll area.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Window listing the players asking to join the guild, one RecruitListItem each. Accepting or
/// rejecting removes the row; the list is asked from the server when the window opens.
/// </summary>
public class RecruitWindow : MonoBehaviour
{
	/// <summary>
	/// Row i sits at y = START_Y - TERM * i, so the third row (i = 2) is at -200, and the scroll
	/// length is TERM times the row count.
	/// </summary>
	const float TERM = 100f;
	const float START_Y = 0f;

	public GameObject m_ListItemPrefab;
	public Transform m_ListTr;
	public tk2dUIScrollableArea m_Scroll;
	public tk2dUIItem m_CloseBtn;
	public TextMesh m_NullText;

	private List<RecruitListItem> m_ListItem = new List<RecruitListItem>();

	void Start()
	{
		m_CloseBtn.OnClick += Close;
	}

	public void Initialize()
	{
		NetManager.instance.SendGuildRecruitList(UserMain.instance.GuildIdx, ReceiveRecruitList);
	}

	void ReceiveRecruitList(Dictionary<string, object> _data)
	{
		// The old rows are cleared first, so a repeated Initialize doesn't stack a second copy of
		// the list.
		Release_List();

		List<object> list = new List<object>();
		JsonDecode.CheckDecode(ref list, JsonKey.GudAppUserLst, _data);
		for (int i = 0; i < list.Count; i++)
		{
			GameObject obj = Instantiate(m_ListItemPrefab) as GameObject;
			RecruitListItem item = obj.GetComponent<RecruitListItem>();
			item.transform.parent = m_ListTr;
			item.transform.localScale = Vector3.one;
			// Each reply entry is cast to List<object>; an entry of any other type throws
			// InvalidCastException here.
			item.set_ListItem((List<object>)list[i], DeleteListItem);
			m_ListItem.Add(item);
		}

		set_ListPos();
	}

	void DeleteListItem(long _userID)
	{
		// Only the first row with a matching userID is removed; an unknown ID removes nothing but
		// still relays out the list.
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			if (m_ListItem[i].userID == _userID)
			{
				Destroy(m_ListItem[i].gameObject);
				m_ListItem.RemoveAt(i);
				break;
			}
		}
		set_ListPos();
	}

	void set_ListPos()
	{
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			m_ListItem[i].transform.localPosition = new Vector3(0f, START_Y - TERM * i, 0f);
		}
		m_Scroll.ContentLength = TERM * m_ListItem.Count;
		if (m_NullText != null)
			m_NullText.gameObject.SetActive(m_ListItem.Count == 0);
	}

	void Release_List()
	{
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			m_ListItem[i].Release_Asset();
			Destroy(m_ListItem[i].gameObject);
		}
		m_ListItem.Clear();
	}

	void Close()
	{
		Release_List();
		Destroy(gameObject);
	}
}
