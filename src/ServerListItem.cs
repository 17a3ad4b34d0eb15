/*
 * One row of the server list. setServerData fills the name, status and new icon from a ServerData,
 * and updateList shows the account level when an account exists on that server. A tap reports the
 * server index to the callback, but a Status 2 server shows an alert instead.
 */
using UnityEngine;
using System;

public class ServerListItem : MonoBehaviour {

	ServerData		m_pServerData;
	public tk2dUIItem		m_btn;
	public TextMesh			m_serverNameText;
	public TextReSize		m_serverStatus;
	public GameObject		m_newIcon;
	public TextMesh			m_serverCharLv;	
	
	selectServerListDel				m_del;
	
	AccountData				m_pAccData;

	// Use this for initialization
	void Start () 
	{
		m_btn.OnClick += TouchSelect;
	}
	
	public void setServerData( ServerData pData, selectServerListDel _del )
	{
		m_pServerData = pData;
		m_serverNameText.text = m_pServerData.serverText;
		m_serverStatus.text = m_pServerData.statusText;
		m_del = _del;

		m_newIcon.SetActive( pData.isNewServer );

		m_serverCharLv.gameObject.SetActive( false );
	}
	
	void TouchSelect()
	{
		// Debug_ChannelIn lets a Status 2 server be entered anyway.
		if( m_pServerData.Status == 2 &&
			GameData.Debug_ChannelIn == false )
		{
			int _nLength = 0;
			if( string.IsNullOrEmpty( m_pServerData.Msg) == false )
				_nLength = m_pServerData.Msg.Length;

			// A message shorter than 3 characters, or no message at all, falls back to the
			// countdown text built from EndTime.
			PopUpManager.instance.addAlertPopDialog( _nLength < 3 ? get_ServerOpenStr() : m_pServerData.Msg );
		}
		else
		{
			if( m_del != null )
				m_del( m_pServerData.Index );
		}
	}

	string get_ServerOpenStr()
	{
		return string.Format( TextData.PopUpText[24], TimeManager.instance.getCountDownText( m_pServerData.EndTime ) );
	}
	
	public void updateList()
	{
		m_pAccData = AccountManager.instance.getAccountData( m_pServerData.Index );
		m_serverCharLv.gameObject.SetActive( m_pAccData != null );
		if( m_pAccData != null )	
			m_serverCharLv.text = m_pServerData.statusLvText( m_pAccData.m_nLv );
	}
}
