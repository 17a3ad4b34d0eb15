using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Window where the guild leader picks the member who takes over before leaving: one
/// GuildLeaderLeaveListItem per other member. After a hand-over, or on close, the window goes away
/// and the owner's callback runs.
/// </summary>
public class GuildLeaderLeaveWindow : MonoBehaviour
{
	const float TERM = 100f;
	const float START_Y = 0f;

	public GameObject m_ListItemPrefab;
	public Transform m_ListTr;
	public tk2dUIScrollableArea m_Scroll;
	public tk2dUIItem m_CloseBtn;

	private voidDel m_CloseDel = null;
	private List<GuildLeaderLeaveListItem> m_ListItem = new List<GuildLeaderLeaveListItem>();

	void Start()
	{
		m_CloseBtn.OnClick += Close;
	}

	public void Initialize(voidDel _closeDel)
	{
		m_CloseDel = _closeDel;

		List<GuildUserData> userList = GuildManager.instance.myGuildData.guildUserList;
		for (int i = 0; i < userList.Count; i++)
		{
			if (userList[i].userID == UserMain.instance.UserID) continue;

			GameObject obj = Instantiate(m_ListItemPrefab) as GameObject;
			GuildLeaderLeaveListItem item = obj.GetComponent<GuildLeaderLeaveListItem>();
			item.transform.parent = m_ListTr;
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = new Vector3(0f, START_Y - TERM * m_ListItem.Count, 0f);
			item.set_Data(userList[i], LeaveComplete);
			m_ListItem.Add(item);
		}

		m_Scroll.ContentLength = TERM * m_ListItem.Count;
	}

	/// <summary>
	/// The leadership was handed over, so the player is no longer the leader of this guild.
	/// </summary>
	void LeaveComplete()
	{
		Close();
	}

	void Close()
	{
		for (int i = 0; i < m_ListItem.Count; i++)
		{
			m_ListItem[i].Release();
		}
		m_ListItem.Clear();

		Destroy(gameObject);
		if (m_CloseDel != null)
			m_CloseDel();
	}
}
