/*
 * Panel showing the enemy guild from GuildManager: its info block, the defender count and up to
 * five member icons, with a start button shown only when the data's bEnemy is set. Every BringIn
 * destroys the previous icons and rebuilds them from current data. Close releases this UI through
 * UIManager and brings the next one in. Start proceeds only when check_GuildBattle passes, and
 * then opens the battle-entry menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleEnemyInfo : UIBase {
	public GuildInfo m_GuildInfo;
	public TextMesh m_DefenseMemberCountText;
	
	public TextMesh m_FirstTeamTitleText;
	public Transform m_FirstTeamTr;
	
	public tk2dUIItem m_StartBattleBtn;
	public tk2dUIItem m_CloseBtn;
	
	GuildData m_GuildData;
	
	List<GuildUnitIconObj> m_GuildUnitIconList = new List<GuildUnitIconObj>();

	public GuildData guildData
	{
		get{ return m_GuildData; }
	}
	
	public override void BringIn ()
	{
		base.BringIn ();
		
		// Handlers are set up on the first BringIn only; the icons are rebuilt on every BringIn.
		if (m_bInit == false)
		{
			m_bInit = true;
			
			m_CloseBtn.OnClick += CloseBtnUI;
			m_StartBattleBtn.OnClick += StartBattleUI;
		}
		Release();
		set_EnemyGuildData( GuildManager.instance.enemyGuildData );
	}
	
	void set_EnemyGuildData( GuildData _guildData )
	{
		m_FirstTeamTitleText.text = TextData.GuildUIText[82];
		
		m_GuildData = _guildData;
		
		m_DefenseMemberCountText.text = string.Format( TextData.GuildUIText[55], _guildData.battleMemberCount );
		
		m_GuildInfo.set_Data( _guildData );

		int count = guildData.guildUserList.Count;;
		
		// Only the first five members get icons.
		if( count > 5 )
			count = 5;
			
		float width = 115f;

		// Icons are centred on m_FirstTeamTr and placed right to left; with 5 icons the start is
		// (5-1)*115/2 = 230, giving 230, 115, 0, -115, -230.
		float centerStartWidthPos = (count-1) * width / 2;
		
		for( int i = 0 ; i < count; ++i )
		{
			GameObject o = (GameObject)Instantiate( Resources.Load( "UI_RH/ListItem/GuildUnitIconObj") );
			GuildUnitIconObj icon = o.GetComponent<GuildUnitIconObj>();
			icon.transform.parent = m_FirstTeamTr;
			icon.transform.localPosition = new Vector3( centerStartWidthPos + (i * -width), 0, -10 );
			icon.set_EnemyUnitData( guildData.guildUserList[i] );
			m_GuildUnitIconList.Add( icon );
		}
		
		m_StartBattleBtn.gameObject.SetActive( _guildData.bEnemy );
	}
	
	void Release()
	{
		for( int i = 0; i < m_GuildUnitIconList.Count; ++i )
		{
			m_GuildUnitIconList[i].Release();
			// Each icon's own Release runs before its object is destroyed.
			Destroy( m_GuildUnitIconList[i].gameObject );
		}
		m_GuildUnitIconList.Clear();
	}
	
	void CloseBtnUI()
	{
		Release();
		
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
	
	void StartBattleUI()
	{
		if( GuildManager.instance.check_GuildBattle() )
		{
			UIManager.instance.Dismiss_UI();
			
			UIManager.instance.addUIMenu( UI_InfoType.GuildBattleEnter );
		}
	}
}
