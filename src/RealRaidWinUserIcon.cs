/*
 * Shows one player in the raid result list: nickname, total damage, a rank sprite, a unit icon and
 * a room-master icon, with the player's own name in yellow. set_ListItem fills everything.
 * set_Rank later changes only the rank and its sprite. Release frees the unit icon.
 */
using UnityEngine;

public class RealRaidWinUserIcon : MonoBehaviour 
{
	public Transform			m_UnitIconTr;
	public tk2dSprite			m_RankSp;
	public TextMesh				m_NickNameText;
	public TextMesh				m_TotalDmgText;
	public GameObject			m_RoomMasterIcon;


	private RaidUserData		m_RaidUserData		= null;
	private Unit_IconObj		m_UnitIconObj		= null;
	private int					m_nRankNum			= 0;	// 0Base


	//--------------------------------------------------------------------------
	public int rankNum
	{
		get {	return m_nRankNum;	}
	}
	public RaidUserData raidUserData
	{
		get {	return m_RaidUserData;	}
	}
	//--------------------------------------------------------------------------

	public void set_ListItem( RaidUserData _raidUserData, int _rankNum, bool _bRoomMaser, bool _bMe )
	{
		m_RaidUserData		= _raidUserData;
		m_nRankNum			= _rankNum;

		// 닉네임
		m_NickNameText.text	= raidUserData.NickName;

		// 랭크
		int index = 15 + rankNum;
		m_RankSp.SetSprite( TextData.FormatText( TextData.NetDungeon, index ) );

		// 총 데미지
		m_TotalDmgText.text	= raidUserData.ResultDmg.ToString();


		// unit icon
		m_UnitIconObj = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
		m_UnitIconObj.set_UnitData(raidUserData.unit);

		//--------------------------

		if( _bMe == true )
		{
			m_NickNameText.color = Color.yellow;
		}

		m_RoomMasterIcon.SetActive(_bRoomMaser);
	}

	public void set_Rank( int _rnk )
	{
		m_nRankNum			= _rnk;
		// Uses the same offset as set_ListItem, so a re-ranked row shows the sprite for its new
		// rank.
		int index = 15 + rankNum;
		m_RankSp.SetSprite( TextData.FormatText( TextData.NetDungeon, index ) );
	}

	public void Release()
	{
		if (m_UnitIconObj != null)
		{
			m_UnitIconObj.Release();
		}
	}
}
