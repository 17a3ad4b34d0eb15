/*
 * Facade between game code and one InGameUI instance. Most methods forward to m_InGameUI; some act
 * only while its uiInfoType is InGameUI, and a few skip when it is null. set_InGameUI must be
 * called first: it records the UI's transform and starting local position for hide_InGameUI and
 * creates the monster-selection icon. The class also keeps named container objects under
 * m_InGameObj, and it tracks the shown monster by table ID so the icon is refilled only when a
 * different unit is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIControl : MonoBehaviour {
	
	public Transform m_InGameObj;


	private InGameUI m_InGameUI;
	
	private Transform m_inGameUITrans;
	
	private Vector3 m_baseUIPos;
		
	public InGameUI inGameUI
	{
		get{ return m_InGameUI;}
	}
	
	public void set_DamageRank( int _raidIndex, int _rank, int _damgePer )
	{
		m_InGameUI.set_DamageRank( _raidIndex, _rank, _damgePer );
	}
	
	public void set_InGameUI(InGameUI _inGameUI)
	{
		m_InGameUI = _inGameUI;
		// Methods without a null check, such as set_DamageRank, rely on this having run.
		m_inGameUITrans = m_InGameUI.gameObject.transform;
		m_baseUIPos = m_inGameUITrans.localPosition;
		
		makeUnitIcon();
	}
	
	
	/// <summary>
	/// Keyed by name: asking again for the same name returns the first object created, so callers
	/// share a container by name.
	/// </summary>
	private Dictionary<string, GameObject> m_inGameObjList = new Dictionary<string, GameObject>();
	public GameObject addInGameObj( string _sObjName )
	{
		GameObject obj = null;
		if( m_inGameObjList.ContainsKey(_sObjName) == false )
		{
			obj = new GameObject(_sObjName);
					
			obj.transform.parent = m_InGameObj;
			m_inGameObjList.Add( _sObjName, obj );
		}
		
		return m_inGameObjList[_sObjName];
	}
	
	public void set_GuildBattleUnitDie( ComponentController _dieUnit, ComponentController _changeUnit, bool _bHero )
	{
		m_InGameUI.set_GuildBattleUnitDie( _dieUnit, _changeUnit, _bHero );
	}
	
	public void set_GuildBattleKillInfo( ComponentController _dieUnit, ComponentController _attackUnit )
	{
		m_InGameUI.set_GuildBattleKillInfo( _dieUnit, _attackUnit );
	}

	public void hide_InGameUI(bool bHide)
	{
		if( bHide == true )
		{
			// Hiding jumps the UI 1.5 screen widths left of its base position with no animation;
			// at 1920 pixels wide it moves by -2880.
			m_inGameUITrans.localPosition = m_baseUIPos + new Vector3( -(Screen.width*1.5f), 0, 0);
		}
		else
		{
			// Showing springs over 1 second from the current position to Vector3.zero.
			AnimatePosition.Do( m_inGameUITrans.gameObject, EZAnimation.ANIM_MODE.FromTo, m_inGameUITrans.localPosition, Vector3.zero, EZAnimation.spring, 1f );
		}
	}
	
	public void init_InGameUI()
	{
		m_InGameUI.init_InGameUI();
		
		set_selectMonster( false, null );
	}
	
	public void add_InGameUI( int _index, ComponentController _pCon  )
	{
		m_InGameUI.addIngameUnit( _index, _pCon );
	}
	
	public void set_RoundStart()
	{
		m_InGameUI.set_RoundStart();
		
		// The effect counter is reset at the start of every round.
		EffectManager.instance.EffectShowCount = 0;
		
		set_selectMonster( false, null );
	}
	
	public void set_WavePerText( int per )
	{
		m_InGameUI.set_WavePerText( per );
	}
	
	public void remove_RoundMon( BattleRound _round )
	{
		// Round monsters are removed only in the in-game layout, but the selection icon is hidden
		// in every case.
		if( m_InGameUI.uiInfoType == UI_InfoType.InGameUI )
			m_InGameUI.remove_RoundMon( _round );
			
		set_selectMonster( false, null );
	}
	
	public void update_Hp(float _hp, ComponentController _con )
	{
		if( m_InGameUI != null )
		{
			m_InGameUI.update_Hp( _hp, _con );		
		}
	}
	
	public Vector3 get_UnitIconPos( ComponentController _pCon )
	{
		return m_InGameUI.get_UnitIconPos( _pCon );
	}
	
	public void skillCoolTimeEvent(ComponentController _pCon)
	{
		m_InGameUI.skillCoolTimeEvent( _pCon );
	}
	
	public void getItemEffect(MoneyType type)
	{
		if( m_InGameUI.uiInfoType == UI_InfoType.InGameUI )
			m_InGameUI.set_IconAni( type );
	}
	
	public Vector3 get_ItemIconPos( MoneyType moneyType )
	{
		return m_InGameUI.get_ItemIconPos(moneyType);
	}
	
	public void set_ItemText( MoneyType moneyType, int nTxt )
	{
		if( m_InGameUI.uiInfoType == UI_InfoType.InGameUI )
			m_InGameUI.set_ItemText(moneyType, nTxt);
	}
	
	public void set_ActiveNextBtn( bool bActive )
	{
		m_InGameUI.set_ActiveNextBtn( bActive );
	}
	
	public void set_SkillCondiFailActive( bool _bActive, ComponentController _con )
	{
		// Units not on the hero team return before the UI is touched.
		if( _con.get_TeamType() != TeamType.Hero )
			return;
			
		if( m_InGameUI != null )
		{
			m_InGameUI.set_SkillCondiFailActive( _bActive, _con );		
		}
	}

	public void set_selectHero( bool bHero, ComponentController _con )
	{
		m_InGameUI.set_selectHero( bHero, _con );
	}
	
	public void set_TimeTowerDebuff()
	{
		if( m_InGameUI != null )
		{
			m_InGameUI.set_TimeTowerDebuff();		
		}
	}
	
	public Transform m_pUnitIconTrans;
	Unit_IconObj m_monSelect;
	public int m_nSelMonID = 0;
	
	void makeUnitIcon()
	{
		if( m_monSelect == null )
		{
			// Created once; later calls keep the existing icon.
			m_monSelect = UIManager.instance.MakeUnitIconObj( m_pUnitIconTrans, Vector3.zero );
			m_monSelect.transform.localScale = DefineClass.g0_75Vector;
		}
	}
	
	public void removeUnitIcon()
	{
		if (m_monSelect != null)
		{
			if (m_monSelect.gameObject.gameObject != null)
			{
				Destroy(m_monSelect.gameObject.gameObject);
				// Clearing the field lets makeUnitIcon create a new icon later.
				m_monSelect = null;
			}
		}
	}
	
	public void set_selectMonster(bool bSelect, ComponentController _con)
	{
		if (m_monSelect != null)
		{
			if (bSelect && _con != null)
			{
				m_monSelect.gameObject.SetActive(bSelect);
				// Selecting a unit with the same table ID as before keeps the icon's current data
				// and level.
				if (m_nSelMonID != _con.get_UnitTable().tableID)
				{
					m_monSelect.set_UnitData(_con.get_UnitData());
					m_monSelect.set_Level(_con.get_UnitData().level);
				}
				m_nSelMonID = _con.get_UnitTable().tableID;
			}
			else
			{
				// A false bSelect or a null unit hides the icon without changing m_nSelMonID.
				m_monSelect.gameObject.SetActive(false);
			}
		}
	}
}
