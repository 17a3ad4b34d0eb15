/*
 * Screen where a guild leader or sub-leader picks up to five members whose units form the first
 * team. On the first BringIn it builds one icon per guild member in a grid five wide and marks
 * members whose saved bFirst flag is set. The selection is tracked as a count together with a list
 * of guildListIndex values. Icon clicks toggle members in and out, the auto button rebuilds the
 * list from unit power, and the set button sends the list to the server. Only the server reply
 * copies the choice back into each member's bFirst flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GuildBattleFirstTeamSetUI : UIBase {
	
	bool m_bLeader;
	public Transform m_GuildUnitIconStartTr;
	
	public tk2dUIItem m_OutBtn;
	public tk2dUIItem m_SetBtn;
	public tk2dUIItem m_AutoSetBtn;
	
	float m_fIconWidGap = 145;
	float m_fIconHeiGap = 200;
	
	List<GuildUnitIconObj> m_GuildUnitIconList = new List<GuildUnitIconObj>();
	
	List<int> m_FirstTeamGuildUserIndexList = new List<int>(); 
	
	
	int m_nFirstTeamCount;
	bool bLeader { get{ return m_bLeader; } }
	int firstTeamCount
	{
		get{return m_nFirstTeamCount;}
		set{m_nFirstTeamCount = value;}
	}
	
	void Start () {
		m_AutoSetBtn.OnClick += AutoSetBtnUI;
		m_SetBtn.OnClick += SetBtnUI;
		m_OutBtn.OnClick += OutBtnUI;
	}
	
	public override void BringIn ()
	{
		base.BringIn ();
		
		if (m_bInit == false)
		{
			m_bInit = true;
			
			// The role is worked out only on the first BringIn.
			m_bLeader = GuildManager.instance.myGuildData.isLeader
						|| GuildManager.instance.myGuildData.isSubLeader;
			
			m_SetBtn.gameObject.SetActive(bLeader);
			m_AutoSetBtn.gameObject.SetActive(bLeader);
			
			make_GuildUnitIconList();
		}
	}
	
	
	
	void GuildUnitIconClickDel( GuildUnitIconObj _obj )
	{
		if( bLeader == false ) return;
		
		// Members with no unit (null or table ID 0) can't be toggled.
		if( _obj.userData.guildUnitData.unitData == null || _obj.userData.guildUnitData.unitData.unitTableID == 0 )
			return;
		
		if( _obj.bFirstTeam )
		{
			// The first argument is true because only members that have a unit reach this point.
			_obj.set_FirstTeam( true, false );
			
			set_FistParty(false, _obj.userData.guildListIndex );
		}
		else
		{
			// The five-member cap is checked only when adding.
			if( firstTeamCount >= 5 )
			{
				PopUpManager.instance.addAlertPopDialog( TextData.GuildUIText[63] );
				return;
			}
				
			
			_obj.set_FirstTeam( true, true );
			
			set_FistParty( true, _obj.userData.guildListIndex );
		}
	}
	
	void make_GuildUnitIconList()
	{
		m_nFirstTeamCount = 0;

		for( int i = 0; i < GuildManager.instance.myGuildData.guildUserList.Count; ++i )
		{
			GameObject o = (GameObject)Instantiate( Resources.Load( "UI_RH/ListItem/GuildUnitIconObj") );
			GuildUnitIconObj icon = o.GetComponent<GuildUnitIconObj>();
			icon.transform.parent = m_GuildUnitIconStartTr;
			icon.transform.localScale = Vector3.one;
			icon.transform.localPosition = get_IconPos( i );
			icon.set_UnitData( GuildManager.instance.myGuildData.guildUserList[i], i );
			m_GuildUnitIconList.Add( icon );
			
			bool bFirst = false;
			bool bGet = false;
			// A member whose unit table ID is 0 is shown unselected even if its bFirst flag is
			// set.
			if( GuildManager.instance.myGuildData.guildUserList[i].guildUnitData.unitData.unitTableID != 0 )
			{
				bFirst = GuildManager.instance.myGuildData.guildUserList[i].guildUnitData.bFirst;
				bGet = true;
			}
			
			if( bFirst )
			{
				firstTeamCount++;
				m_FirstTeamGuildUserIndexList.Add( GuildManager.instance.myGuildData.guildUserList[i].guildListIndex );
			}
				
			icon.set_FirstTeam( bGet, bFirst );
			icon.set_SmallNick();
			icon.set_BtnDel( GuildUnitIconClickDel );
		}
	}
	
	void set_FistParty( bool _bFirst, int _guildListIndex )
	{
		if( _bFirst )
		{
			// The count and the list are changed together so they stay in step.
			firstTeamCount++;
			
			m_FirstTeamGuildUserIndexList.Add( _guildListIndex );
		}
		else
		{
			firstTeamCount--;
			m_FirstTeamGuildUserIndexList.Remove( _guildListIndex );
		}
	}
	
	void Release()
	{
		for( int i = 0; i < m_GuildUnitIconList.Count; ++i )
			m_GuildUnitIconList[i].Release();
		
		m_GuildUnitIconList.Clear();
	}
	
	Vector3 get_IconPos( int _index )
	{
		// Five icons per row: index 7 gives column 2 and row 1, so the position is (290, -200, 0).
		return new Vector3( (_index % 5) * m_fIconWidGap, (_index / 5) * -m_fIconHeiGap, 0 );
	}
	
	
	void AutoSetBtnUI()
	{
		firstTeamCount = 0;
		
		m_FirstTeamGuildUserIndexList.Clear();
		
		// Both arrays have 7 slots and are indexed by the attack type's int value.
		int[] attackTypePower = new int[7];
		int[] firstIndex = new int[7];
		
		Dictionary<int,int> powerTypeDic = new Dictionary<int, int>();
		
		List<GuildUserData> guildUserList = GuildManager.instance.myGuildData.guildUserList;
		UnitData ud;
		for( int i = 0 ; i < guildUserList.Count; ++i )
		{
			ud = guildUserList[i].guildUnitData.unitData;
			
			if( ud == null ) continue;
			if ( ud.unitTableID == 0 ) continue;
			int attackType = (int)ud.unitTableData.attackType;
			int power = ud.power;
			
			// Dictionary.Add throws if two members share a guildListIndex.
			powerTypeDic.Add( guildUserList[i].guildListIndex, power );
			
			// Only strictly greater power replaces the current best, so on a tie the member listed
			// first keeps the slot; types with no unit stay at power 0 and index 0.
			if( attackTypePower[attackType] < power )
			{
				attackTypePower[attackType] = power;
				firstIndex[attackType] = guildUserList[i].guildListIndex;
			}
		}
		
		for( int i = 0; i < firstIndex.Length; ++i )
		{
			// The Supporter type gets no guaranteed slot, so its members compete only on power in
			// the fill below.
			if( i == (int)AttackType.Supporter ) continue;
			
			if( m_FirstTeamGuildUserIndexList.Count >= 5 )
				break;
			
			// An index of 0 is treated as empty, so a best member whose guildListIndex is 0 isn't
			// picked here but stays in powerTypeDic for the power fill.
			if( firstIndex[i] > 0 )
			{
				m_FirstTeamGuildUserIndexList.Add( firstIndex[i] );
				
				powerTypeDic.Remove( firstIndex[i] );
			}
		}	

		// Members not yet picked are ordered strongest first for the fill below.
		powerTypeDic = powerTypeDic.OrderByDescending( node => node.Value ).ToDictionary( pair => pair.Key, pair => pair.Value );

		
		List<int> mylistIntKeys = new List<int>();
		mylistIntKeys = powerTypeDic.Keys.ToList();

		if( m_FirstTeamGuildUserIndexList.Count < 5 && powerTypeDic.Count > 0 )
		{
			// If three attack types were filled, the two free slots go to the two strongest
			// remaining members.
			for( int i = m_FirstTeamGuildUserIndexList.Count; i < 5; ++i )
			{
				if( mylistIntKeys.Count <= 0 ) break;
				
				m_FirstTeamGuildUserIndexList.Add( mylistIntKeys[0] );
				mylistIntKeys.RemoveAt( 0 );
			}
		}

		// firstTeamCount was reset to 0 above and is rebuilt here by counting the selected icons.
		reset_CheckGuildUnitIcon();
	}
	
	void reset_CheckGuildUnitIcon()
	{
		for( int i = 0; i < m_GuildUnitIconList.Count; ++i )
		{
			bool bGet = false;
			bool bFirst = false;
			if( m_GuildUnitIconList[i].userData.guildUnitData.unitData.unitTableID != 0 )
			{
				bGet = true;
				bFirst = m_FirstTeamGuildUserIndexList.Contains( m_GuildUnitIconList[i].userData.guildListIndex );
			}
			
			if( bFirst )
				firstTeamCount++;
				
			m_GuildUnitIconList[i].set_FirstTeam( bGet, bFirst );
		}
	}
	
	void SetBtnUI()
	{
		// A team of fewer than five is refused only when the guild has at least five members, so a
		// smaller guild can send a shorter list.
		if( firstTeamCount < 5 && GuildManager.instance.myGuildData.guildUserList.Count >= 5 )
		{
			PopUpManager.instance.addAlertPopDialog( TextData.GuildUIText[62] );
			return;
		}
		
		NetManager.instance.Send_BldAlcVanguard( m_FirstTeamGuildUserIndexList, receive_FirstTeam );
	}
	
	void receive_FirstTeam( Dictionary<string, object> _data )
	{
		for( int i = 0; i < GuildManager.instance.myGuildData.guildUserList.Count; ++i )
		{
			// Each member's flag is set from list membership, so members taken out of the team are
			// cleared as well.
			GuildManager.instance.myGuildData.guildUserList[i].guildUnitData.bFirst = m_FirstTeamGuildUserIndexList.Contains( GuildManager.instance.myGuildData.guildUserList[i].guildListIndex );
		}
		
		PopUpManager.instance.addAlertPopDialog( TextData.GuildUIText[64] );
	}
	
	void OutBtnUI()
	{
		UIManager.instance.release_UI();
	}
}
