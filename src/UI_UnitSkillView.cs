/*
 * Plays a short demo of one skill: it loads a map and units, then lets the player replay that
 * skill in a small UI battle. Update runs a state machine. LoadRes waits for the map and unit
 * assets; Init builds the hero, an optional second hero and the monsters; and the play button
 * starts Play. When the hero leaves the SKILL state, the view goes to Play2 if the view data asks
 * for a follow-up attack, and otherwise to EndWait. EndWait shows the play button again after two
 * seconds, and a replay resets every unit first. The back button sets Release, and backPopUp tears
 * the whole scene down.
 */
using UnityEngine;


public class UI_UnitSkillView : UIBase
{
	private enum SkillViewSta
	{
		LoadRes,
		Init,
		Play,
		Play2,
		EndWait,
		Release
	}

	private SkillViewSta m_sta;
	private int m_nSkillID;
	private int m_nUnitTableID;
	private int m_nUnitAssetID;
	private SkillTableData m_pSkillTable;

	public tk2dSpriteFromTexture m_SkillIcon;
	public TextMesh m_skName;
	public TextLabel m_skInfo;
	public tk2dSlicedSprite m_skInfoBack;

	public tk2dUIItem m_btnPlay;
	public tk2dUIItem m_btnBack;
	public tk2dUIScrollableArea m_ScrollArea;

	/// <summary>
	/// Fixed stage spots: the main hero, the second hero, and up to three monsters. Because
	/// enemyPos has three entries, at most three monsters can be placed.
	/// </summary>
	Vector3 heroPos  = new Vector3 (  0, 0, -25);
	Vector3 heroSubPos  = new Vector3 (  15, 0, -30);
	Vector3[] enemyPos = { new Vector3(  0, 0,  10),
		new Vector3( 10, 0,  15),
		new Vector3(-10, 0,  15)
	};

	string m_sIconAssetName;
	SkillViewData m_pSkillViewData;

	/// <summary>
	/// The unit table ID and asset ID used for the second hero and every monster.
	/// </summary>
	int m_nOtherUnitID = 129;
	int monAssetID = 1290;
	
	/// <summary>
	/// The skill actually triggered, which can differ from the displayed skill; see
	/// initUnitSkillView.
	/// </summary>
	int m_nRunSkillID;
	ComponentController m_pUnitCon;
	/// <summary>
	/// The controller whose return to IDLE ends Play2.
	/// </summary>
	ComponentController m_pPlay2CheckCon;	// Play2 상태 체크용 컨트롤러

	float m_nEndWaitTime = 0;
	
	
	void OnDestroy()
	{
		if( m_SkillIcon != null )
		{
			m_SkillIcon.Clear();
			m_SkillIcon = null;
		}
	}
	
	public override void BringIn()
	{
		base.BringIn();
		// Button handlers are added only once, on the first BringIn.
		if( !m_bInit )
		{
			m_btnPlay.OnClick += TouchPlayBtn;
			m_btnBack.OnClick += TouchBackBtn;
			m_bInit = true;
		}

		UIManager.instance.hide_TopUI ( true );
		UIManager.instance.hide_BotBtn ( true );
		UIManager.instance.showLoading ( true );
		
		// The demo always runs at skill level 1.
		initUnitSkillView ( GameData.SelectedSkillIDX, 1 );
	}

	public override void backPopUp ()
	{
		base.backPopUp ();
		releaseView ();
	}
	
	//--------------------------------------------------------------------------------
	// View 해제
	//--------------------------------------------------------------------------------
	void releaseView()
	{
		// Tears down everything initUnitSkillView and UnitMake set up, then destroys this view and
		// brings the normal UI back.
		CameraManager.instance.LookAtFinish();
		CameraManager.instance.cancleFocusing();
		CameraManager.instance.endBattle();
		
		UnitManager.instance.release_Unit();
		CastleManager.instance.releaseMap ();
		UnitPoolManager.instance.releasePool ();
		AssetManager.instance.releaseAllFxSound();
		EffectManager.instance.release_InGameEffect ();
		SkillManager.instance.remove_SkillList();
		AssetManager.instance.ReleaseAsset ( m_sIconAssetName );	// 아이콘 릴리즈.
		
		Destroy ( gameObject );
		UIManager.instance.BringIn_UI ( );
	}
	
	//------------------------------------------------------------------------
	// 스킬 UI 셋팅
	//------------------------------------------------------------------------
	void initUnitSkillView( int nSkillID, int nSkillLv )
	{
		m_nSkillID = nSkillID;
		// The unit table ID is the skill ID shifted right by four bits; skill ID 1000 gives 62.
		m_nUnitTableID = m_nSkillID >> 4;
		m_pSkillTable = TableDataManager.instance.get_SkillTableData ( nSkillID );	// IDX로 스킬구하기.

		if ( m_pSkillTable != null ) 
		{
			m_pSkillViewData = m_pSkillTable.getSkillViewData ();
		}

		// Without view data, the view restores the top UI, the bottom buttons and the loading
		// state, and destroys itself without loading anything.
		if ( m_pSkillViewData != null )
		{
			m_sta = SkillViewSta.LoadRes;
			
			// UI.
			set_UI ( nSkillLv );
			
			// 맵 생성.
			CastleManager.instance.LoadMap ( 501 );
			
			// 유닛.
			UnitPoolManager.instance.init_UnitAsset ();

			// The selected unit's asset is used when it is the skill's own unit; otherwise the
			// asset ID is the table ID times ten, so 62 gives 620.
			if( GameData.SelectedUnit != null && GameData.SelectedUnit.unitTableID == m_nUnitTableID)
			{
				m_nUnitAssetID = GameData.SelectedUnit.assetID;
			}
			else
			{
				m_nUnitAssetID = m_nUnitTableID * 10;
			}

			UnitPoolManager.instance.makePool ( m_nUnitAssetID );
			UnitPoolManager.instance.makePool ( monAssetID );
			UnitPoolManager.instance.loadUnitAsset ();
			
			
			// ingame Effect.
			EffectManager.instance.load_InGameEffect ();
			
			
			m_nRunSkillID = m_nSkillID;
			// For these main types, the unit's first-slot skill, (table ID << 4) + 1, is triggered
			// instead: 62 gives 993.
			if( m_pSkillTable.mainType == SkillMainType.AddType  ||
				m_pSkillTable.mainType == SkillMainType.Main_Together ||
				m_pSkillTable.mainType == SkillMainType.Main_SkillUp )
			{
				m_nRunSkillID = (m_nUnitTableID << 4) + 1;
			}
		}
		else
		{
			UIManager.instance.showLoading ( false );
			UIManager.instance.hide_TopUI ( false );
			UIManager.instance.hide_BotBtn ( false );
			Destroy ( gameObject );
		}
	}
	
	//------------------------------------------------------------------------
	// UI셋팅..
	//------------------------------------------------------------------------
	void set_UI( int nSkillLv )
	{
		// The icon loads asynchronously, and skillTextureCompDel builds the sprite once it
		// arrives.
		m_sIconAssetName = AssetManager.instance.LoadSkillTex ( m_pSkillTable.idx, skillTextureCompDel );

		// 스킬 정보 표시.(이름)
		m_skName.text = string.Format( TextData.StatInfoText[2], m_pSkillTable.skillName, nSkillLv);

		// 스킬 설명.(텍스트 수정)
		if ( GameData.SelectedUnit == null )
		{
			UnitTableData skUnit = TableDataManager.instance.get_UnitTable( m_nUnitTableID );
			m_skInfo.text = m_pSkillTable.get_InfoText ( nSkillLv, skUnit.getSkSlotIdx( m_nSkillID ) );
		}
		else
		{
			m_skInfo.text = m_pSkillTable.get_InfoText ( nSkillLv, GameData.SelectedUnit.unitTableData.getSkSlotIdx( m_nSkillID ) );
		}
		
		// The scroll length is the info text's rendered height plus 60.
		m_ScrollArea.ContentLength = 55 + m_skInfo.renderer.bounds.size.y + 5;
	}
	
	
	//------------------------------------------------------------------------
	// 스킬 아이콘 로딩 완료 델리게이트
	//------------------------------------------------------------------------
	void skillTextureCompDel( string _name )
	{
		if ( m_SkillIcon != null )
		{
			m_SkillIcon.Clear();
			m_SkillIcon.Create ( tk2dSpriteCollectionSize.ForTk2dCamera (), AssetManager.instance.getAssetTexture ( _name ), tk2dBaseSprite.Anchor.MiddleCenter, transform );
			m_SkillIcon.transform.localScale = new Vector3 ( 1.35f, 1.35f, 0 );
		}
	}

	//------------------------------------------------------------------------
	// 상태 셋팅..
	//------------------------------------------------------------------------
	void setViewState( SkillViewSta _nextSta )
	{
		switch( _nextSta )
		{
			case SkillViewSta.Init:
				CameraManager.instance.initBattle ( CastleManager.instance.MapCameraTrans (GameData.MapCameraTransNo) );
				UnitMake();
				UIManager.instance.loadingCancle ( );
				UIManager.instance.showLoading ( false );
				break;
			case SkillViewSta.Play:
				initUnitPos();
				break;
			case SkillViewSta.Play2:
				// View type 1 has the hero follow up with a normal attack and watches the hero.
				// Type 2 has every monster attack and watches the last monster.
				if( m_pSkillViewData.type == 1 )
				{
					m_pUnitCon.set_NormalAttack ();
					m_pPlay2CheckCon = m_pUnitCon;
				}
				else if( m_pSkillViewData.type == 2 )
				{
					for( int i=0; i<UnitManager.instance.monUnitList.Count; ++i )
					{
						// For the Traite command, monster 0 targets monster 1, so this case needs
						// at least two monsters.
						if( m_pSkillTable.cmdType == SkillCommandType.Traite && 
						    i == 0)
						{
							UnitManager.instance.monUnitList[i].set_Target( UnitManager.instance.monUnitList[1] );
						}
						else
						{
							UnitManager.instance.monUnitList[i].set_Target ( m_pUnitCon );
						}
						UnitManager.instance.monUnitList[i].set_NormalAttack ();
						m_pPlay2CheckCon = UnitManager.instance.monUnitList[i];
					}
				}
				break;
			case SkillViewSta.EndWait:
				m_nEndWaitTime = 2f;	// 최대 기다리는 시간 2초
				break;
		}
		
		m_sta = _nextSta;
	}
	
	//------------------------------------------------------------------------
	// Update
	//------------------------------------------------------------------------
	void Update()
	{
		switch( m_sta )
		{
			case SkillViewSta.LoadRes:
				// Init is entered only after the map info exists and the unit pool has finished
				// loading.
				if ( CastleManager.instance.isMapInfo() && 
				     UnitPoolManager.instance.loadComplete )
				{
					setViewState( SkillViewSta.Init );
				}
				break;
			case SkillViewSta.Play:
				UpdateBattle ();
				// The skill phase ends as soon as the hero's AI leaves SKILL.
				if ( m_pUnitCon.get_AIState() != AIState.SKILL ) 
				{
					setViewState ( m_pSkillViewData.type != 0 ? SkillViewSta.Play2 : SkillViewSta.EndWait );
				}
				break;
			case SkillViewSta.Play2:
				UpdateBattle ();
				if( m_pPlay2CheckCon.get_AIState() == AIState.IDLE )
				{
					 setViewState ( SkillViewSta.EndWait );
				}
				break;
			case SkillViewSta.EndWait:
				UpdateBattle ();
				m_nEndWaitTime -= Time.deltaTime;
				// After the two-second wait the play button reappears, while the battle keeps
				// updating.
				if ( m_nEndWaitTime <= 0f )
				{
					m_btnPlay.gameObject.SetActive( true );
				}
				break;
			case SkillViewSta.Release:
				// This branch runs on every frame while the view stays in Release.
				UIManager.instance.release_UI ();
				if( TutoManager.instance.IsPlay )
				{
					TutoManager.instance.TutoEnd();
					if( !string.IsNullOrEmpty(TutoManager.instance.TutoKey) )
					{
						TutoManager.instance.TutoStoryStartCheck( TutoManager.instance.TutoKey );
					}
				}
				break;
		}
	}
	
	//------------------------------------------------------------------------
	// 전투 업데이트..
	//------------------------------------------------------------------------
	void UpdateBattle()
	{
		UnitManager.instance.Update_Hero ();
		UnitManager.instance.Update_Monster ();
	}
	
	//------------------------------------------------------------------------
	// 버튼.
	//------------------------------------------------------------------------
	void TouchPlayBtn()
	{
		// Play is accepted only right after Init or after a finished run.
		if ( m_sta == SkillViewSta.Init || m_sta == SkillViewSta.EndWait ) 
		{
			m_btnPlay.gameObject.SetActive(false);

			if ( m_sta == SkillViewSta.EndWait ) 
			{
				// 시뮬레이션.
				initComponent ();
			}
			
			// Entering Play calls initUnitPos, so the positions, HP setup and target are in place
			// before the skill runs.
			setViewState ( SkillViewSta.Play );
			m_pUnitCon.run_UIBattleSkill( m_nRunSkillID );
		}	
	}
	
	//------------------------------------------------------------------------
	// 버튼.
	//------------------------------------------------------------------------
	void TouchBackBtn()
	{
		setViewState( SkillViewSta.Release );
	}
	
	ComponentController makeUnit( int _nAssetID, TeamType _team, UnitData _pUnitData, Vector3 _unitPos, Vector3 _targetPos )
	{
		GameObject unitObj   = UnitPoolManager.instance.getUnit ( _nAssetID );

		// 하이퀄 옵션일때만 Bump
		if ( !Main.instance.isLowModeOption )
		{
			SkinnedMeshRenderer mesh = unitObj.GetComponentInChildren<SkinnedMeshRenderer>();
			if ( mesh != null )
			{
				mesh.quality = UnityEngine.SkinQuality.Bone4;
			}
		}

		
		ComponentController controller = new ComponentController ();
		controller.makeUIUnit ( true, unitObj, _team, _pUnitData, _unitPos, _targetPos);
		// Each unit starts idle; nothing acts until the skill is run.
		controller.set_AIState ( AIState.IDLE );
		return controller;
	}
	
	void UnitMake()
	{
		UnitManager.instance.init_UnitManager ();
		
		//1. 유닛.
		// 스킬 UnitLevel 산출.

		int nUnitLv = 1;
		UnitTableData nSkUnit = TableDataManager.instance.get_UnitTable( m_nUnitTableID );
		// The demo level is the opening level of the slot that holds this skill, plus 1. If the
		// skill is in no slot, the level stays 1.
		for( int i=0; i<nSkUnit.aSkill.Length; ++i )
		{
			if( m_nSkillID == nSkUnit.aSkill[ i ]  )
			{
				nUnitLv = DefineClass.SKILL_OPEN_LV[i] + 1;
				break;
			}
		}

		m_pUnitCon = makeUnit ( m_nUnitAssetID, TeamType.Hero	, new UnitData(m_nUnitTableID	, 5, nUnitLv, 1), heroPos, enemyPos[0] );
		UnitManager.instance.heroUnitList.Add ( m_pUnitCon );

		//2.1명 더있으면
		if( m_pSkillViewData.heroCnt > 1 )
		{
			ComponentController subhero = makeUnit ( monAssetID	, TeamType.Hero	, new UnitData(m_nOtherUnitID	, 1, 1, 1), heroSubPos, enemyPos[0] );
			UnitManager.instance.heroUnitList.Add ( subhero );
		}

		//2. 몬스터
		for( int i=0; i<m_pSkillViewData.enemyCnt; ++i )
		{
			ComponentController monster = makeUnit ( monAssetID	, TeamType.Monster	, new UnitData(m_nOtherUnitID	, 1, 1, 1), enemyPos[i], heroPos );
			UnitManager.instance.monUnitList.Add ( monster );
		}
		
		//3. UI스킬인 경우 처리
		initUnitPos();
	}

	void initComponent()
	{
		for( int i=0; i<UnitManager.instance.heroUnitList.Count; ++i )
		{
			UnitManager.instance.heroUnitList[i].init_UIBattleUnit();
		}
		
		for( int i=0; i<UnitManager.instance.monUnitList.Count; ++i )
		{
			UnitManager.instance.monUnitList[i].init_UIBattleUnit();
		}
	}

	void initUnitPos()
	{
		BattleManager.instance.set_BattleState ( BattleState.UIBattleInit );

		m_pUnitCon.get_transform.position = heroPos;
			
		// Only the first enemyCnt monsters are placed and aimed at the hero.
		for( int i=0; i<m_pSkillViewData.enemyCnt; ++i )
		{
			UnitManager.instance.monUnitList[i].get_transform.position = enemyPos[i];
			UnitManager.instance.monUnitList[i].set_Target ( m_pUnitCon );
		}

		//Skill이 FirstSkill이 아닐 경우는 강제로 가까운 거리로 붙이기.
		if( m_pSkillTable.mainType != SkillMainType.FirstSkill )
		{
			float fDist = Mathf.Abs( Vector3.Distance ( m_pUnitCon.get_Pos() , UnitManager.instance.monUnitList[0].get_Pos() ) );
			float fRange = m_pUnitCon.get_UnitData( StatType.Range );
			// The hero and the monsters each move half the gap toward each other along z, so they
			// end up at range. For example, a hero at z -25, a monster at z 10 and a range of 5
			// give a gap of 30; the hero moves to -10 and the monster to -5.
			if ( fDist > fRange )
			{
				Vector3 addPosition = new Vector3(0,0,(fDist-fRange) * 0.5f);	
				
				m_pUnitCon.get_transform.position += addPosition;
				for( int i=0; i<m_pSkillViewData.enemyCnt; ++i )
				{
					UnitManager.instance.monUnitList[i].get_transform.position -= addPosition;
				}
			}
		}
		
		// The first monster is the default target; Revival and Summon replace it with the second
		// hero.
		ComponentController target = UnitManager.instance.monUnitList[0];
		
		switch( m_pSkillTable.cmdType )
		{
			// hp 조절이 필요한 경우.
			case SkillCommandType.AntiMagic_Shild:
			case SkillCommandType.Heal:
			case SkillCommandType.Dot_Heal:
			case SkillCommandType.TargetHpPerHeal:
			case SkillCommandType.ChainHeal:
				{
					int nMinus = 0;
					float nHp  = 0;
					for( int i=0; i<UnitManager.instance.heroUnitList.Count; ++i )
					{
						nHp = UnitManager.instance.heroUnitList[i].get_UnitData( StatType.Hp );
						// Each hero's value is its current HP minus 30% of its max HP, passed to
						// set_MinHp; 1000 of 1000 gives 700.
						nMinus = (int)( UnitManager.instance.heroUnitList[i].get_UnitData( StatType.MaxHp ) * 0.3f );
						UnitManager.instance.heroUnitList[i].set_MinHp( (int)( nHp - nMinus ) );
						UnitManager.instance.heroUnitList[i].Update_HpGauge ();
					}
				}
				break;
			case SkillCommandType.Revival:
			case SkillCommandType.Summon:
				// Revival, Summon and Clean change the second hero only if there is one.
				if( UnitManager.instance.heroUnitList.Count > 1 )
				{
					UnitManager.instance.heroUnitList[1].set_MinHp( (int)UnitManager.instance.heroUnitList[1].get_UnitData( StatType.MaxHp ) );
					UnitManager.instance.heroUnitList[1].set_AIState( AIState.TombStone );

					target = UnitManager.instance.heroUnitList[1];
				}
				break;
			case SkillCommandType.Clean:
			case SkillCommandType.Totem_Clean:
				if( UnitManager.instance.heroUnitList.Count > 1 )
				{
					UnitManager.instance.heroUnitList[1].addMez( MezType.Fear, 10, null );
				}
				break;
		}
		
		// Setup runs under UIBattleInit, and the state switches to UIBattle only once units are
		// placed and adjusted.
		BattleManager.instance.set_BattleState ( BattleState.UIBattle );
		
		//Target.
		m_pUnitCon.set_Target( target );
		m_pUnitCon.set_LookAtTarget( target.get_Pos() );
	}
}
