/*
 * Shows the pre-battle screen for a three-unit match, with the player's party from
 * GameData.battlePartyList on one side and the opponent's party on the other. Each unit model is
 * loaded asynchronously through AssetManager, and a load callback places it into a matching slot.
 * Update polls ThreeBattleManager until an opponent with units appears, then runs a five-second
 * countdown that ends in startBattle. If the opponent disappears, the rival side is cleared and
 * the countdown stops. Model objects and asset names are kept in parallel three-slot arrays, so
 * each slot can be destroyed and its asset released on exit.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThreeBattle_GameEnter : UIBase {

	/// <summary>
	/// Slot i of each object array pairs with slot i of the name array; a filled name with a null
	/// object marks a load that has not completed yet.
	/// </summary>
	GameObject[] unitObjList = new GameObject[3];
	string[] unitAssetName = new string[3];

	GameObject[] enemyUnitObjList = new GameObject[3];
	string[] enemyUnitAssetName = new string[3];

	public TextMesh		m_UserName;
	public TextMesh		m_RivalName;
	public tk2dTextMesh	m_PartyPower;

	public Transform[]	m_aPartyTr;
	public GameObject[]	m_aPartyEffect;

	public tk2dTextMesh	m_RivalPartyPower;
	public Transform[]	m_aRivalPartyTr;
	public GameObject[]	m_aRivalPartyEffect;

	public tk2dTextMesh	m_countText;

	RankUserData		m_pEnemyData;
	float				m_nCount;
	float FriendOutCheckTimer = 0;
	string cntStr;

	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.hide_TopUI( true );
		UIManager.instance.hide_BotBtn( true );

		m_UserName.text = UserMain.instance.playerNickName;

		// Party power is the plain sum of unit power, e.g. units of 1200, 900 and 1500 show 3600.
		int totalPower = 0;
		for(int i=0;i<GameData.battlePartyList.Count;i++)
		{
			totalPower += UserMain.instance.get_UnitData( GameData.battlePartyList[i] ).power;
		}
		m_PartyPower.text = totalPower.ToString();

		load_PartyData();
		// Starts in the waiting state; Update fills the rival side once the manager reports an
		// opponent.
		setEnemyData( null );

		if ( m_bInit == false )
		{
			m_bInit = true;
		}
	}

	public override void backPopUp()
	{
		Release();
		base.backPopUp();
	}

	void Release()
	{
		for(int i=0;i<3;i++)
		{
			ReleaseUnit(i);
			ReleaseEnemyUnit(i);
		}
	}

	void pvpBattleStart()
	{
		ThreeBattleManager.instance.startBattle();
	}

	void load_PartyData()
	{
		LoadUnit( GameData.battlePartyList , myUnitLoadComDel );
	}

	public void setEnemyData( RankUserData _pData )
	{
		m_pEnemyData = _pData;

		m_RivalName.text = ( m_pEnemyData == null )?"Waiting..":m_pEnemyData.NkNm;

		int totalPower = 0;

		// All three rival slots are released first, so calling this again with new data or with
		// null leaves no old models behind; only the first three entries of unitList are shown.
		for(int i=0;i<3;i++)
		{
			ReleaseEnemyUnit(i);

			if(m_pEnemyData != null )
			{
				if(i < m_pEnemyData.unitList.Count )
				{
					m_pEnemyData.unitList[i].reset_UnitData( true,false,false,TribeType.None);
					totalPower += m_pEnemyData.unitList[i].power;

					enemyUnitAssetName[i] = m_pEnemyData.unitList[i].assetID.ToString();
					AssetManager.instance.LoadUnit(enemyUnitAssetName[i] , enemyUnitLoadComDel );
				}
			}
		}

		m_RivalPartyPower.text = totalPower.ToString();

		// The countdown text is visible only while an opponent is set, and every call restarts the
		// count at five seconds.
		m_countText.gameObject.SetActive( m_pEnemyData!=null );

		m_nCount = 5;

		if( m_pEnemyData != null )
		{
			SoundManager.instance.playFxSound( SoundIndex.Stage_G_Start );
		}
	}



	/// <summary>
	/// Assumes partyList has at most three entries, since unitAssetName has three slots.
	/// </summary>
	void LoadUnit(List<int> partyList,assetLoadCompleteDel _del)
	{
		int _unitTableId = 0;
		for(int i=0;i<partyList.Count;i++)
		{
			_unitTableId = UserMain.instance.get_UnitData( partyList[i] ).assetID;
			unitAssetName[i] = _unitTableId.ToString();

			AssetManager.instance.LoadUnit(unitAssetName[i] , _del );
		}
	}

	void ReleaseUnit(int i)
	{
		if(unitObjList[i] != null)
		{
			Destroy(unitObjList[i]);
			unitObjList[i] = null;
		}
		if(!string.IsNullOrEmpty(unitAssetName[i]))
		{
			AssetManager.instance.ReleaseAsset(unitAssetName[i]);
			unitAssetName[i] = null;
		}
	}

	void ReleaseEnemyUnit(int i)
	{
		if(enemyUnitObjList[i] != null)
		{
			Destroy(enemyUnitObjList[i]);
			enemyUnitObjList[i] = null;
		}
		if(!string.IsNullOrEmpty(enemyUnitAssetName[i]))
		{
			AssetManager.instance.ReleaseAsset(enemyUnitAssetName[i]);
			enemyUnitAssetName[i] = null;
		}
	}

	GameObject makeUnit(string _name,Transform _trans)
	{
		GameObject pObj = UnitManager.instance.make_GUIUnit( _name ,Vector3.zero, Vector3.zero, _trans , TextData.GUILayer);
		if(pObj != null)
		{
			Animation pAni = pObj.GetComponentInChildren<Animation>();
			if(pAni != null)
			{
				pAni.CrossFadeQueued( TextData.Unit_AniName[1] );
			}
		}
		return pObj; 
	}

	void myUnitLoadComDel(string _name)
	{
		int idx = 0;
		for(int i=0;i<unitAssetName.Length;i++)
		{
			// Taking the first slot with this name and no object yet lets two units with the same
			// asset fill successive slots; if nothing matches, slot 0 is used.
			if( unitAssetName[i] == _name && unitObjList[i] == null )
			{
				idx = i;
				break;
			}
		}

		GameObject pObj = makeUnit( _name, m_aPartyTr[idx] );
		if( pObj != null )
		{
			unitObjList[idx] = pObj;

			m_aPartyEffect[idx].SetActive(true);
		}
	}

	void enemyUnitLoadComDel(string _name)
	{
		int idx = 0;
		for(int i=0;i<enemyUnitAssetName.Length;i++)
		{
			if( enemyUnitAssetName[i] == _name && enemyUnitObjList[i] == null )
			{
				idx = i;
				break;
			}
		}
		
		GameObject pObj = makeUnit( _name, m_aRivalPartyTr[idx] );
		if( pObj != null )
		{
			enemyUnitObjList[idx] = pObj;
			
			m_aRivalPartyEffect[idx].SetActive(true);
		}
	}

	void Update()
	{
		// The timer is never reset, so once two seconds have passed the out-check runs on every
		// frame.
		FriendOutCheckTimer += Time.deltaTime;
		if(FriendOutCheckTimer >= 2)
		{
			ThreeBattleManager.instance.UpdateFriendMatchOutCheck();
		}

		if( m_pEnemyData == null )
		{
			if(ThreeBattleManager.instance.battleEnemyUser != null && ThreeBattleManager.instance.battleEnemyUser.unitList.Count > 0)
			{
				setEnemyData( ThreeBattleManager.instance.battleEnemyUser );
			}
		}

		if( m_pEnemyData != null )
		{
			if(ThreeBattleManager.instance.battleEnemyUser == null)
			{
				// 상대가 나가면 null이 되므로 카운트다운을 취소함.
				setEnemyData(null);
				return;
			}
			m_nCount -= Time.deltaTime;

			// Shows the remaining whole seconds rounded up: 4.7 shows 5 and 0.3 shows 1, so the
			// text changes once per second, each time with a punch and a sound.
			cntStr = ( (int)m_nCount + 1 ).ToString();
			if( cntStr != m_countText.text )
			{
				m_countText.text = cntStr;

				PunchScale.Do( m_countText.gameObject , DefineClass.gJJumOVector , 0.5f );

				SoundManager.instance.playFxSound( SoundIndex.Stage_G_Start );
			}

			if( m_nCount <= 0 )
			{
				SoundManager.instance.playFxSound( SoundIndex.Start_Logo );
				pvpBattleStart();
			}
		}

	}
}
