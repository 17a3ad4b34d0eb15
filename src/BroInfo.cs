using UnityEngine;

/// <summary>
/// The friend card shared by the friend list rows and the invite window: representative unit
/// icon with its border, name, level, VIP level and guild name.
/// </summary>
public class BroInfo : MonoBehaviour
{
	public Transform m_UserIconTr;
	public TextMesh m_UserName;
	public TextMesh m_UserLv;
	public TextMesh m_VIPLv;
	public TextMesh m_GuildName;

	private User_IconObj m_UserIcon = null;
	private BroData m_BroData = null;

	public BroData broData
	{
		get { return m_BroData; }
	}

	public void set_Data(BroData _data)
	{
		m_BroData = _data;

		if (m_UserIconTr != null)
		{
			if (m_UserIcon == null)
				m_UserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTr, Vector3.zero);
			else
				m_UserIcon.Release_Asset();

			m_UserIcon.set_UserIcon(m_BroData.RepMonIdx, m_BroData.BorderIdx);
		}

		if (m_UserName != null) m_UserName.text = m_BroData.UserName;
		if (m_UserLv != null) m_UserLv.text = TextData.FormatText(TextData.StatInfoText[16], m_BroData.UserLv);
		if (m_VIPLv != null) m_VIPLv.text = string.Format("VIP {0}", m_BroData.UserVIPLv);
		if (m_GuildName != null)
		{
			m_GuildName.gameObject.SetActive(!string.IsNullOrEmpty(m_BroData.GuildNm));
			m_GuildName.text = m_BroData.GuildNm;
		}
	}

	/// <summary>
	/// Frees the icon's asset; call before the card is destroyed.
	/// </summary>
	public void Release()
	{
		if (m_UserIcon != null)
			m_UserIcon.Release_Asset();
	}
}
