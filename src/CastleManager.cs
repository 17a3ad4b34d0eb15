/*
 * Owns the loaded map as a singleton created on first access. LoadMap releases the previous map
 * and asks AssetManager for a new one, and the loading scene later passes the result to
 * LoadCompleteMap. That method stores the MapInfo and position data and moves Main to the state
 * matching the loading state. Afterwards the class plays the map's camera clips per round, cycles
 * the saved camera anchor, and computes hero and monster spawn points from MapPosData. Most
 * members read m_pMapInfo directly, so they expect LoadCompleteMap to have run since the last
 * releaseMap.
 */
using UnityEngine;
using System;

public class CastleManager
{
	/// <summary>
	/// The values index m_aCameraAniName, so enum order and the name array must stay in step; for
	/// example Battle2 (3) plays Stage2.
	/// </summary>
	public enum CameraAni
	{ 
		Start = 0,
		Battle1 = 1,
		MoveBattle2 = 2,
		Battle2 = 3,
		MoveBattle3 = 4,
		Battle3 = 5,
	}

	private static CastleManager m_pCastle = null;
	public static CastleManager instance
	{
		get
		{
			if(m_pCastle == null)
			{				
				m_pCastle = new CastleManager();

				// The saved camera anchor index is restored once, when the singleton is first
				// created.
				if(PlayerPrefs.HasKey("MapCameraTransNo"))
				{
					GameData.MapCameraTransNo = PlayerPrefs.GetInt("MapCameraTransNo");
				}
			}
			
			return m_pCastle;
		}
	}

	private MapInfo m_pMapInfo;
	private MapPosData m_pPosData;
	
	/// <summary>
	/// -1 means no map is loaded.
	/// </summary>
	private int m_nMapID = -1;
	
	private string[] m_aCameraAniName = new string[]{"Move1", "Stage1", "Move2", "Stage2", "Move3", "Stage3"};

	public string[] cameraAniNameArr { get { return m_aCameraAniName; } }


	private Vector3 pivot = Vector3.zero;
	private Quaternion Rot = Quaternion.identity;

	
	#region ======== MAP ==================================================
	
	public bool isMapInfo()
	{
		if( m_pMapInfo != null )
		{
			return true;
		}
		return false;
	}
	
	public int nowMapID { get { return m_nMapID; } }
	
	public Transform MapCameraTrans(int _nIndex)
	{
		if(m_pMapInfo.m_CameraTr == null || m_pMapInfo.m_CameraTr.Length == 0)
		{
			return null;
		}
		// Out-of-range indexes are clamped: with three anchors, 5 gives the last one and -1 the
		// first.
		return m_pMapInfo.m_CameraTr[Mathf.Clamp(_nIndex,0,m_pMapInfo.m_CameraTr.Length-1)];
	}
	
	// LoadSceneManager 로딩씬에서 호출
	public void LoadCompleteMap(MapInfo info)
	{
		m_pMapInfo = info;
		
		if(m_pMapInfo.m_MapCameraAnimation != null)
		{
			// The map's camera animation is stopped on load, so clips play only when
			// playGameCameraAni starts them.
			m_pMapInfo.m_MapCameraAnimation.Stop();
		}

		blockObjOn(false);						// 기본적으로 blockObj는 숨기기

		m_pPosData = m_pMapInfo.m_posData;
		
		// state stays None for FreeCompany and Menu, so Main changes state only in the other
		// cases; FreeCompany instead moves its own manager to LoadUnit.
		MainState state = MainState.None;
		switch(Main.instance.mainState)
		{	 
		case MainState.LoadGame:				state = MainState.Game;			break;
		case MainState.LoadUserBattle:			state = MainState.UserBattle;	break;
		case MainState.LoadEvdafenBattle:			state = MainState.EvdafenBattle;	break;
		case MainState.LoadGuildBattle:			state = MainState.GuildBattle;	break;
		case MainState.FreeCompany:					FreeCompanyManager_2.instance.set_FreeCompanyState(FreeCompanyState.LoadUnit);	break;
		case MainState.LoadRaidBattle:			state = MainState.GuildRaid;	break;
		case MainState.LoadRealRaid:			state = MainState.RealRaid;		break;
		case MainState.LoadThreeUserBattle:		state = MainState.ThreeUserBattle;
			setPvpAwayCamera(ThreeBattleManager.instance.isHome);								break;
		// 전투(던전 입구)에서 메뉴씬으로 넘어가기 때문에 메뉴로드 화면 초기 카메라 트랜스폼 설정
		case MainState.Menu:
			// The menu camera snaps to the first anchor only when the loaded map object is named
			// after the requested ID.
			if(m_pMapInfo.gameObject.name == "Map_" + m_nMapID)
			{
				CameraManager.instance.setMainCameraTrans( m_pMapInfo.m_CameraTr[0] );
			}
			break;
		}
		
		if(state != MainState.None)
		{
			Main.instance.set_State(state);
		}
	}

	// 던전 입구 추가
	public void blockObjOn(bool isOn)
	{
		isOn = false;
		if( m_pMapInfo != null && m_pMapInfo.m_BlockObj != null)
		{
			m_pMapInfo.m_BlockObj.SetActive(isOn);
		}
	}
	
	public void LoadMap(int _nMapID)	
	{
		// Shadows are cleared and the old map is released, which also resets the camera, before
		// the new ID is stored and loading is requested.
		LostPolygon.SwiftShadows.ShadowManager.Instance.Clear();
		
		releaseMap();		
		
		m_nMapID = _nMapID;
		
		AssetManager.instance.LoadMap(_nMapID);
	}
	
	// 이전 맵정보를 숨길때 쓰이는 함수(중복되는맵,연속적인맵)
	public void hideMap(bool _bHide)
	{
		if(m_pMapInfo != null)
		{
			m_pMapInfo.gameObject.SetActive(!_bHide);
		}
	}
	
	public void releaseMap()
	{
		m_nMapID = -1;
		
		CameraManager.instance.endBattle();
		
		if(m_pMapInfo != null)
		{
			UnityEngine.Object.Destroy(m_pMapInfo.gameObject);
		}
		
		AssetManager.instance.ReleaseMap();		
		
		// Lightmaps are dropped too, and m_pMapInfo is nulled last, so isMapInfo reports false
		// afterwards.
		LightmapSettings.lightmaps = null;
		
		m_pMapInfo = null;
	}
	#endregion
	
	
	
	#region ======== CameraAni ============================
	
	public void CameraAniChange()
	{
		// Cycles the anchor, for example 0→1→2→0 with three; with a single anchor the index stays
		// 0 and nothing is saved or moved.
		int _nTransNo = GameData.MapCameraTransNo + 1;
		if(_nTransNo >= m_pMapInfo.m_CameraTr.Length) _nTransNo = 0;

		if(_nTransNo != GameData.MapCameraTransNo)
		{
			GameData.MapCameraTransNo = _nTransNo;
			
			CameraManager.instance.initBattle(instance.MapCameraTrans(GameData.MapCameraTransNo));
			
			PlayerPrefs.SetInt("MapCameraTransNo",GameData.MapCameraTransNo);
		}		
	}	

	public bool isPlayAni
	{
		get
		{
			if(m_pMapInfo.m_MapCameraAnimation == null)
			{
				return false;
			}
			
			return m_pMapInfo.m_MapCameraAnimation.isPlaying;
		}
	}

	public void playGameCameraAni(BattleRound _round)
	{
		if(m_pMapInfo.m_MapCameraAnimation == null)
		{
			return;
		}
		
		// Round1 plays Move1 then queues Stage1, Round2 plays Move2 then Stage2, and Round3 plays
		// Move3 then Stage3. Finish plays Stage3 and queues it again, and any other round plays
		// Start twice.
		CastleManager.CameraAni _nPastAni = CastleManager.CameraAni.Start;
		CastleManager.CameraAni _nNextAni = CastleManager.CameraAni.Start;
		
		switch(_round)
		{
		case BattleRound.Round1:
			_nNextAni = CastleManager.CameraAni.Battle1;
			break;			
		case BattleRound.Round2:
			_nPastAni = CastleManager.CameraAni.MoveBattle2;
			_nNextAni = CastleManager.CameraAni.Battle2;
			break;			
		case BattleRound.Round3:
			_nPastAni = CastleManager.CameraAni.MoveBattle3;
			_nNextAni = CastleManager.CameraAni.Battle3;
			break;
		case BattleRound.Finish:
			_nNextAni = _nPastAni = CastleManager.CameraAni.Battle3;
			break;
		}
		
		m_pMapInfo.m_MapCameraAnimation.Play(m_aCameraAniName[(int)_nPastAni]);
		m_pMapInfo.m_MapCameraAnimation.PlayQueued(m_aCameraAniName[(int)_nNextAni]);
	}
	
	public void playGameCameraAni(CastleManager.CameraAni _ani)
	{
		m_pMapInfo.m_MapCameraAnimation.Play(m_aCameraAniName[(int)_ani]);
	}

	public void setPvpAwayCamera(bool isHome)
	{
		// The away side turns the animation root by Rotate180, and the home side keeps identity.
		m_pMapInfo.m_MapCameraAnimation.transform.localRotation = isHome ? Quaternion.identity : DefineClass.Rotate180;
	}
	#endregion
		
	public Vector3 getHeroStartPos(BattleRound _round, int nIndex)
	{
		// Rounds other than Start through Round3 keep StartPos, and nIndex must lie within the
		// chosen array.
		Vector3[] arr = m_pPosData.StartPos;
		switch(_round)
		{
		case BattleRound.Start:
			arr = m_pPosData.StartPos;
			break;
		case BattleRound.Round1:
			arr = m_pPosData.Battle1Pos;
			break;
		case BattleRound.Round2:
			arr = m_pPosData.Battle2Pos;
			break;
		case BattleRound.Round3:
			arr = m_pPosData.Battle3Pos;
			break;
		}

		return arr[nIndex];
	}

	public Vector3 getMonsterStartPos(BattleRound _round, int _nIndex)
	{
		// Callers pass 1-based indexes; after the decrement, 100 and above go to timed spawn
		// points with 100 removed, so 101 becomes timed index 0.
		_nIndex--;
		
		if( m_pMapInfo == null )
		{
			return Vector3.zero;
		}

		if( _nIndex >= 100 )
		{
			return getMonsterTimePos(_round, _nIndex - 100);
		}
		
		Vector3[] arr = null;

		// Finish reuses the Start/Round1 layout.
		if(_round == BattleRound.Finish)
		{
			_round = BattleRound.Start;
		}

		switch(_round)
		{
		case BattleRound.Start:
		case BattleRound.Round1:
			arr = m_pPosData.EnemyBattle1Pos;
			
			pivot = m_pPosData.EnemyBattlePivot[0];
			Rot = m_pPosData.EnemyBattleRot[0];
			break;
			
		case BattleRound.Round2:
			arr = m_pPosData.EnemyBattle2Pos;
			
			pivot = m_pPosData.EnemyBattlePivot[1];
			Rot = m_pPosData.EnemyBattleRot[1];
			break;
			
		case BattleRound.Round3:
			arr = m_pPosData.EnemyBattle3Pos;
			
			pivot = m_pPosData.EnemyBattlePivot[2];
			Rot = m_pPosData.EnemyBattleRot[2];
			break;
		}
		
		#region ==== calc_Pos ==========================
		
		// The two corner points are rotated by the negated Euler angles of the round into an
		// unrotated frame, a grid is laid out there, and the result is rotated back by Rot.
		Vector3 leftDownPos = RotatePointAroundPivot(arr[0], pivot, Quaternion.Euler(Vector3.zero - Rot.eulerAngles));
		Vector3 rightTopPos = RotatePointAroundPivot(arr[1], pivot, Quaternion.Euler(Vector3.zero - Rot.eulerAngles));
		Vector3 size = rightTopPos - leftDownPos;

		//=== get Position ===
		Vector3 retPos = new Vector3(0, leftDownPos.y, 0);
		// Five columns at quarter steps span the full width, and rows step by 0.33 of the depth;
		// index 7 gives column 2 (x at half width) and row 1 (z at 0.33 depth). Height stays at
		// the first corner's y.
		retPos.x = leftDownPos.x + size.x * 0.25f * (_nIndex % 5);
		retPos.z = leftDownPos.z + size.z * 0.33f * (_nIndex / 5);

		return RotatePointAroundPivot(retPos, pivot, Rot);
		#endregion
	}
	
	public Vector3 getMonsterTimePos(BattleRound _round, int nIndex)
	{
		Vector3[] arr = null;
		switch(_round)
		{
		case BattleRound.Round1:
			arr = m_pPosData.EnemyBattle1TimePos;
			break;
			
		case BattleRound.Round2:
			arr = m_pPosData.EnemyBattle2TimePos;
			break;
			
		case BattleRound.Round3:
			arr = m_pPosData.EnemyBattle3TimePos;
			break;
		}
		
		// An index past the end is replaced by a random valid one and logged as an error.
		if(nIndex >= arr.Length)
		{
			nIndex = UnityEngine.Random.Range(0, arr.Length);
			Debug.LogError( m_pMapInfo.name + " getMonsterTimePos index OutOfBounds index = " + nIndex + " Round = " + _round);
		}
		return arr[nIndex];
	}
	
	public Camera set_GuildBattleCamera()
	{
		GuildBattleMapInfo info = m_pMapInfo.gameObject.GetComponent<GuildBattleMapInfo>();
		Camera cam = info.m_EnemyCameraTr.GetComponentInChildren<Camera>();

		return cam;
	}

	/// <summary>
	/// Rotates point about pivot; for example, 90 degrees about y with the pivot at the origin
	/// turns (1,0,0) into (0,0,-1).
	/// </summary>
	Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Quaternion angles)
	{
		Vector3 dir = point - pivot; // get point direction relative to pivot
		dir = angles * dir; // rotate it
		point = dir + pivot; // calculate rotated point
		return point; // return it
	}



	// 엘바 예언의 힘 카메라가 다음 배틀 카메라가 시작될때의 위치를
	// 선점해야해서 임시적용(CameraAutoMode.onSetBasePos())
	public Vector3 get_nextWorldPos(BattleRound _round)
	{
		// Passes 1-based slot 3, which is grid column 2 of the first row, the middle of the front
		// row.
		return getMonsterStartPos( _round, 3);
	}

	public Animation get_MapAni()
	{
		return m_pMapInfo.m_MapCameraAnimation;
	}

	public GameObject get_mapObj()
	{
		return(m_pMapInfo.gameObject);
	}

	public bool isInRoundCollider(BattleRound _round, Vector3 _pos)
	{
		// Round1 and every round not listed use collider 0.
		int index = 0;
		switch(_round)
		{
		case BattleRound.Round2:	index = 1;		break;
		case BattleRound.Round3:	index = 2;		break;
		}

		// Height is moved to the collider's centre, so only the horizontal position decides
		// containment.
		_pos.y = m_pMapInfo.m_roundCollider[index].bounds.center.y;

		return m_pMapInfo.m_roundCollider[index].bounds.Contains(_pos);
	}

	public Vector3 get_RaidBossSpwanPos
	{
		get
		{
			// Yields Vector3.zero when no map or raid boss anchor is present.
			if(m_pMapInfo == null || m_pMapInfo.m_raidBossTrans == null)
			{
				return Vector3.zero;
			}
			return m_pMapInfo.m_raidBossTrans.position;
		}
	}
	
	public Vector3 getHeroTowerPos(TeamType _team, int _nIndex)
	{
		// The 3v3 anchors are looked up on each call; Hero selects myTeamPos, and every other team
		// selects enemyTeamPos.
		ThreeOnThreePosData pThree = m_pMapInfo.gameObject.GetComponentInChildren<ThreeOnThreePosData>();
		
		if(_team == TeamType.Hero)
		{
			return pThree.myTeamPos[_nIndex].position;
		}
		else
		{
			return pThree.enemyTeamPos[_nIndex].position;
		}	
	}
}
