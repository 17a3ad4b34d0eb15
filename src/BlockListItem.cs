using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the chat block list: the blocked player's nickname and a button that lifts the
/// block, then rebuilds the owning list.
/// </summary>
public class BlockListItem : MonoBehaviour
{
	public TextMesh m_NickName;
	public tk2dUIItem m_UnBlockBtn;

	private Chatting_BlockList m_Owner;
	private long m_nUserID;
	private bool m_bInit = false;

	public long userID
	{
		get { return m_nUserID; }
	}

	public void SetUI(Chatting_BlockList _owner, long _userID, string _nickName)
	{
		m_Owner = _owner;
		m_nUserID = _userID;
		m_NickName.text = _nickName;

		if (!m_bInit)
		{
			m_bInit = true;
			m_UnBlockBtn.OnClick += TouchUnBlock;
		}
	}

	void TouchUnBlock()
	{
		NetManager.instance.SendSetChatBlock(false, (int)m_nUserID, ReceiveUnBlock);
	}

	void ReceiveUnBlock(Dictionary<string, object> _data)
	{
		NetSockets.instance.BlockList.Remove(m_nUserID);
		m_Owner.CreateBlockUserList();
	}
}
