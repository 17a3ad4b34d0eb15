/*
 * Shows one pending guild join request and lets the viewer accept or reject it. set_ListItem reads
 * the request from a positional list of values, fills the level, name, team power, VIP level and
 * user icon, and stores the removal callback. Either button sends the matching request to the
 * server with the user ID. When the reply arrives, the icon assets are released and the callback
 * receives the user ID to remove.
 */
using UnityEngine;

public class RecruitListItem : MonoBehaviour 
{
	#region Vars

	private System.DateTime		m_RequestTime;
	private long				m_UserID;
	private DeleteDel			m_Del		= null;

	private User_IconObj		m_UserIcon	= null;
	public Transform			m_UserIconTr;
	public TextMesh				m_UserLv;
	public TextReSize			m_UserName;
	public TextReSize			m_TeamPower;
	public TextReSize			m_VIPLv;

	public tk2dUIItem			m_AcceptBtn;
	public tk2dUIItem			m_RejectBtn;
	#endregion

	#region Properties
	public long userID
	{ get { return m_UserID; } }
	#endregion

	private void Start()
	{
		m_AcceptBtn.OnClick += AcceptBtn;
		m_RejectBtn.OnClick += RejectBtn;
	}

	public void set_ListItem( System.Collections.Generic.List<object> data, DeleteDel _del )
	{
		// The list is read in a fixed order. Slot 0 is skipped; slots 1 to 7 hold user ID, average
		// power, level, VIP level, icon set, icon asset ID and nickname. The list therefore needs
		// at least 8 entries.
		int index			= 0;
		index++;	// (+0)index == UserIndex는 필요없음
		m_UserID			= System.Convert.ToInt64(data[index++]);
		int			avg_power		= System.Convert.ToInt32(data[index++]);
		int			m_UserLevel		= System.Convert.ToInt32(data[index++]);
		int			vipLv			= System.Convert.ToInt32(data[index++]);
		int			iconSet			= System.Convert.ToInt32(data[index++]);
		int			iconAssetID		= System.Convert.ToInt32(data[index++]);
		string		NickName		= System.Convert.ToString(data[index++]);

		//--------------------------------------------

		// 유저레벨
		m_UserLv.text				= m_UserLevel.ToString();

		// 유저네임
		m_UserName.text				= NickName;

		// 팀전력
		m_TeamPower.text			= string.Format( TextData.StatInfoText[0], TextData.RankBattleUIText[7], avg_power );

		// vip레벨
		m_VIPLv.text				= string.Format( TextData.GuildUIText[18], vipLv );

		// UserIcon
		m_UserIcon = UIManager.instance.MakeUserIconObj( m_UserIconTr, Vector3.zero );
		// The scale is reset so the icon shows at its own size under m_UserIconTr.
		m_UserIcon.transform.localScale = Vector3.one;
		m_UserIcon.set_UserIcon( iconAssetID, iconSet );

		//--------------------------------------------

		m_Del = _del;
	}


	private void AcceptBtn()
	{
		NetManager.instance.SendGuildJoinAccept( m_UserID, ListItemDeleteDel );
	}
	private void RejectBtn()
	{
		NetManager.instance.SendGuildJoinReject( m_UserID, ListItemDeleteDel );
	}
	/// <summary>
	/// The reply's contents are not read. Any reply releases the icon and asks the owner to remove
	/// this item, so m_Del must have been set by set_ListItem.
	/// </summary>
	private void ListItemDeleteDel( System.Collections.Generic.Dictionary< string, object > data )
	{
		Release_Asset();
		m_Del( m_UserID );
	}
	public void Release_Asset()
	{
		m_UserIcon.Release_Asset();
	}
}
