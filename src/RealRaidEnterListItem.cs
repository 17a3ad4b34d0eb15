/*
 * Shows one slot of a raid room: the player's level and nickname, room-master and ready marks,
 * and, when the slot holds a unit, that unit's level, attack-type icon and a loaded model. The
 * owner calls set_ListItem with the slot data, the slot index and two callbacks. The index is
 * compared with RaidManager's room-master and own-unit indexes to pick the name color and which
 * buttons show. The change and kickout buttons, wired in Start, pass that index back through the
 * stored callbacks. The unit model loads asynchronously and is kept until Release runs or a
 * different asset ID replaces it.
 */
using UnityEngine;

public class RealRaidEnterListItem : MonoBehaviour 
{
	public GameObject		m_UnitInfoObj;
	public tk2dTextMesh		m_UnitLevelText;
	public tk2dSprite		m_JobTypeSp;
	public Transform		m_UnitObjTr;
	public GameObject		m_Effect;

	public TextMesh			m_UserLevelText;
	public TextReSize		m_UserNickName;
	public EasyFontTextMesh m_UserStateText;
	public GameObject		m_UserStateObj;

	public GameObject		m_RoomMasterMark;
	public GameObject		m_ReadyMark;

	public tk2dUIItem		m_KickoutBtn;
	public tk2dUIItem		m_UnitChangeBtn;


	private RaidUserData		m_RaidUserData = null;
	private int					m_nRaidIndex;
	private bool				m_bRoomMaster = false;
	private bool				m_bMy = false;
	private bool				m_bReady = false;

	private int					m_nUnitAssetID = 0;
	private string				m_UnitAssetName = null;
	private GameObject			m_UnitObj = null;

	/// <summary>
	/// Set by set_ListItem. Each one receives this slot's raid index when its button is clicked.
	/// </summary>
	private Delegate_Int		m_UnitChangeDel	= null;
	private Delegate_Int		m_KickoutDel	= null;

	private RaidUserData raidUserData
	{
		get {	return m_RaidUserData;	}
	}
	private int raidIndex
	{
		get {	return m_nRaidIndex;	}
	}
	private bool bRoomMaster
	{
		get {	return m_bRoomMaster;	}
	}
	private bool bMy
	{
		get {	return m_bMy;	}
	}

	public void Start()
	{
		// Handlers are attached once here, while set_ListItem may run many times. They read the
		// callbacks at click time, so later set_ListItem calls take effect without re-subscribing.
		m_UnitChangeBtn.OnClick += UnitChangeBtnUI;
		m_KickoutBtn.OnClick	+= KickoutBtnUI;
	}
	public void set_ListItem( RaidUserData _data, int _index, Delegate_Int _unitChangeDel, Delegate_Int _kickoutDel )
	{
		m_UnitChangeDel		= _unitChangeDel;
		m_KickoutDel		= _kickoutDel;

		m_RaidUserData		= _data;
		m_nRaidIndex		= _index;


		// The slot index is matched against the room's indexes. For example, if RoomMasterIdx is
		// 2, only the item set with _index 2 shows the master mark.
		m_bRoomMaster = RaidManager.instance.RoomMasterIdx == raidIndex;
		m_RoomMasterMark.SetActive( bRoomMaster );

		m_bMy				= RaidManager.instance.MyUnitIndex == raidIndex;

		m_UserNickName.color = (m_bMy)? Color.yellow : Color.white;

		m_UserLevelText.text = raidUserData.UserLevel.ToString();
		m_UserNickName.text = raidUserData.NickName;

		// A missing unit or a unit table ID of 0 counts as an empty slot. Any loaded model is
		// released, and a status text shows in place of the unit info.
		if ( raidUserData.unit == null || raidUserData.unit.unitTableID == 0 )
		{
			Release();
			m_UnitInfoObj.SetActive( false );

			m_UserStateText.gameObject.SetActive(true);
			m_UserStateText.Text = TextData.RaidText[0];

			m_Effect.SetActive( false );
		}
		else
		{
			m_UserStateText.gameObject.SetActive(false);

			m_UnitInfoObj.SetActive( true );
			m_UnitLevelText.text = TextData.FormatText( TextData.StatInfoText[16], raidUserData.unit.level );
			m_JobTypeSp.SetSprite( TextData.FormatText( TextData.JobTypeIcon, (int)raidUserData.unit.unitTableData.attackType ) );

			m_Effect.SetActive( true );

			// Reloads only when the asset ID differs from the one held, so refreshing with the
			// same unit keeps its model.
			load_UnitObj();
		}

		// 레디
		m_bReady			= _data.ReadyFlg;
		// This check only logs; the ready mark still follows the flag.
		if( m_bReady == true && raidUserData.unit == null )
			Debug.LogError( "Ready Error : m_bReady == true && raidUserData.unit == null" );

		m_ReadyMark.SetActive( m_bReady );

		// Only the player's own slot can show the change button, and only while not ready. Every
		// other slot hides it.
		if( m_nRaidIndex != RaidManager.instance.MyUnitIndex )
		{
			m_UnitChangeBtn.gameObject.SetActive(false);
		}
		else
		{
			m_UnitChangeBtn.gameObject.SetActive(!m_bReady);
		}
	}

	public void set_ActiveKickoutBtn( bool _bActive )
	{
		m_KickoutBtn.gameObject.SetActive( _bActive );
	}

	public void set_ActiveHeroChangeBtn( bool _bActive )	// ready자신의 cell이 아닐경우 꺼버려
	{
		m_UnitChangeBtn.gameObject.SetActive(_bActive);
	}

	private void unitLoadComDel( string _name )
	{
		// AssetManager calls this once the asset has loaded. It builds the model under
		// m_UnitObjTr, turned 180 degrees on Y, and queues the win animation.
		m_UnitObj = UnitManager.instance.make_GUIUnit( _name, Vector3.zero, new Vector3( 0f, 180f, 0f ), m_UnitObjTr, TextData.GUILayer );
		if( m_UnitObj != null )
		{
			Animation ani = m_UnitObj.GetComponentInChildren<Animation>();
			if( ani != null )
			{
				ani.CrossFadeQueued( TextData.Unit_AniName[(int)AnimationIndex.WIN] );
			}
		}
	}

	private void load_UnitObj()
	{
		// m_nUnitAssetID is 0 after Release, so any nonzero asset ID loads again after the slot
		// was emptied.
		if ( m_nUnitAssetID != raidUserData.unit.assetID )
		{
			SoundManager.instance.playFxSound(SoundIndex.equip);

			// The previous model and asset are released before the new load starts, so each item
			// holds at most one asset name.
			Release();

			m_nUnitAssetID		= raidUserData.unit.assetID;
			m_UnitAssetName		= raidUserData.unit.assetID.ToString();
			AssetManager.instance.LoadUnit( m_UnitAssetName, unitLoadComDel );
		}
	}

	public void Release()
	{
		if( m_UnitObj != null )
		{
			GameObject.Destroy(m_UnitObj);
		}

		// The name is set only when a load has started, and it is cleared here, so each load's
		// asset is released once.
		if( string.IsNullOrEmpty(m_UnitAssetName) == false )
		{
			AssetManager.instance.ReleaseAsset( m_UnitAssetName );
			m_UnitAssetName = null;
		}

		// Resetting the ID makes the next load_UnitObj call load again, even for the same unit.
		m_nUnitAssetID = 0;
	}

	//--------------------------------------------------------------------------

	private void UnitChangeBtnUI()
	{
		if( m_UnitChangeDel != null )
		{		
			m_UnitChangeDel( raidIndex );
		}
	}

	private void KickoutBtnUI()
	{
		if( m_KickoutDel != null )
		{
			m_KickoutDel( raidIndex );
		}
	}
	//--------------------------------------------------------------------------
}
