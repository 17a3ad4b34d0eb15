/*
 * Lets the player pick three units for a three-unit battle from a scrollable, job-filtered grid of
 * icons, and previews the chosen party as 3D models with party power and combination icons.
 * Clicking an icon toggles it in partyUnitTableList, which drives LoadUnit and set_PartyData.
 * Starting saves the party, hands it to GameData.battlePartyList and joins matchmaking through
 * NetSockets. In a friendly match the start and invite buttons are hidden, and Update watches an
 * invite timer instead. At timeout it leaves the room if the party is incomplete, or otherwise
 * sends the units and moves to ThreeBattle_GameEnter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//원정대 유저 스테이지 파티 설정

public class ThreeBattle_SetParty : UIBase
{
	private UserMain	m_pUser;

	public Transform[]	unitPos = new Transform[3];
	GameObject[] unitObjList = new GameObject[3];
	string[] unitAssetName = new string[3];
	/// <summary>
	/// Asset id currently loaded in each preview slot, with 0 for an empty slot; LoadUnit compares
	/// against it so unchanged slots are not reloaded.
	/// </summary>
	int[] unitIdList = new int[3];

	public Transform		m_UserIconTrans;
	User_IconObj			m_pUserIcon;

	public TextReSize		m_UserName;
	public TextMesh			m_UserRankTitle;
	public tk2dSprite[]		m_aUserCombieIcon;

	public tk2dUIItem[]		m_aTypeBtn;
	public tk2dSlicedSprite[]	m_aSp_TypeBtn;
	public tk2dSprite[]			m_aSp_TypeText;

	public List<Unit_IconObj>	m_aUnitList;
	public Transform		m_List;
	public tk2dUIScrollableArea m_Scroll;

	JobType m_CurrentType;

	public tk2dTextMesh	m_PartyPower;

	public List<int>	partyUnitTableList;

	public tk2dUIItem	m_Btn_Start;
	public tk2dUIItem	m_Bnt_Invite;
	public TextMesh 	m_Wtbell;
	public GameObject 	m_wtbellObj;

	/// <summary>
	/// Grid layout: the first icon sits at (-230, 170), and each column or row is 115 units apart.
	/// </summary>
	float START_X = -230;
	float START_Y = 170;
	float TERM = 115;
	Vector3 paritUnitListPos;
	Vector3 m_typeBtnPos;

	public GameObject[]	m_Effect;
	int m_nFreeCount;

	public tk2dUIItem RuleBtn;

	public GameObject FriendMatchObj;
	public TextMesh ChoiceText;
	public TextMesh TimerText;

	bool FriendlyMatch = false;
	/// <summary>
	/// Set once the invited opponent shows up with a nonzero UserID; from then on Update polls the
	/// manager for that opponent leaving.
	/// </summary>
	bool FriendMatchOutCheck = false;

	public override void BringIn()
	{
		bool FbFriend= true;

		base.BringIn();

		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn( true );

		m_pUser = UserMain.instance;

		// Handlers and the unit grid are built only on the first BringIn, so returning to this
		// screen keeps the current selection and adds no duplicate click handlers.
		if( m_bInit == false )
		{
			for(int i=0;i<m_aTypeBtn.Length;i++)
			{
				m_aTypeBtn[i].OnClickUIItem +=click_TypeBtn;
			}

			m_UserRankTitle.text = TextData.RankBattleUIText[7];

			m_Btn_Start.OnClick +=BattleStartUI;
			m_Bnt_Invite.OnClick +=TouchInvite;
			RuleBtn.OnClick += TouchRuleUI;

			if(!ThreeBattleManager.instance.FriendlyMatch && TutoManager.instance.Get_TutoFlagCheck( TutoBitFlag.TUTO_FIRST_PVP_ENTER ))
			{
				NetManager.instance.Send_SetTabUI(8388608, ReceiveFirstUIEnter);
			}
			m_CurrentType = JobType.Max;

			set_UserInfo();
			set_UnitList();
			set_TypeBtn();

			// Must follow set_UnitList, since it marks the party's units on the icons that list
			// creates.
			load_PartyData();

			set_PartyData();
			reset_EnterPrice();

			// Clears any battle left on the manager before a new match is set up.
			ThreeBattleManager.instance.endBattle();

			SetFriendlyMatch(ThreeBattleManager.instance.FriendlyMatch == FbFriend);
			m_bInit = true;
		}
	}

	private void Update()
	{
		if(!FriendlyMatch)
			return;

		SetFriendlyMatchTimerText();

		// Before the opponent arrives there is nothing to watch; after that the check runs every
		// frame.
		if(!FriendMatchOutCheck)
		{
			if(ThreeBattleManager.instance.battleEnemyUser != null
			   && ThreeBattleManager.instance.battleEnemyUser.UserID != 0)
			{
				FriendMatchOutCheck = true;
			}
		}
		else
		{
			ThreeBattleManager.instance.UpdateFriendMatchOutCheck();
		}
	}

	private void SetFriendlyMatch(bool _FriendlyMatch)
	{
		FriendlyMatch = _FriendlyMatch;
		FriendMatchObj.SetActive(_FriendlyMatch);
		m_Btn_Start.gameObject.SetActive(!_FriendlyMatch);	// FriendlyMatch용 화면은 매칭시작 버튼을 숨김.
		m_Bnt_Invite.gameObject.SetActive(!_FriendlyMatch);	// FriendlyMatch용 화면은 친구초대 버튼을 숨김.
		if(_FriendlyMatch)
		{
			ChoiceText.text = TextData.RaidText[19];	// 파티원 선택 및 친구 매칭 대기중...
			SetFriendlyMatchTimerText();
		}
	}

	private void SetFriendlyMatchTimerText()
	{
		// Whole seconds left until the invite deadline; the value becomes negative once the
		// deadline has passed.
		int Timer = (int)(NetSockets.instance.InvteTimer - System.DateTime.Now).TotalSeconds;
		if(Timer <= 0)
		{
			// 시간초과
			if(partyUnitTableList.Count < 3)
			{
				// 3명 못만들었으면 방 나감.
				NetSockets.instance.PvpRoomOut();
				UIManager.instance.release_UI();
				UIManager.instance.addUIMenu(UI_InfoType.Lobby_Menu);
				PopUpManager.instance.addAlertPopDialog(TextData.RaidText[24]);	// 지정전 파티원 모집에 실패하였습니다.
				// Clearing the flag stops Update from reaching this timeout branch again.
				FriendlyMatch = false;
			}
			else
			{
				// A full party at timeout is saved and sent as this side's units, after which the
				// entry screen takes over.
				BattleStart();
				NetSockets.instance.SendFriendPvpMatchUnitData();	// 유닛 정보 서버에 전송
				UIManager.instance.release_UI();
				UIManager.instance.addUIMenu( UI_InfoType.ThreeBattle_GameEnter );
				Timer = 0;
				FriendlyMatch = false;	// 지정전 끝
			}
		}
		TimerText.text = string.Format(TextData.RaidText[20], Timer);
	}

	void ReceiveFirstUIEnter( Dictionary< string, object > _data )
	{
		JsonDecode.CheckDecode( ref UserMain.instance.m_TtlFlg, JsonKey.TtlFlg, _data );
		TutoManager.instance.TutoStoryStartCheck( "FIRST_PVP_ENTER" );
	}

	public override void backPopUp()
	{
		Release();
		base.backPopUp();
	}

	void set_UserInfo()
	{
		m_UserName.text = m_pUser.playerNickName;

		if( m_pUserIcon == null )
		{
			m_pUserIcon = UIManager.instance.MakeUserIconObj( m_UserIconTrans,Vector3.zero );
		}else
		{
			m_pUserIcon.Release_Asset();
		}

		m_pUserIcon.set_UserIcon( m_pUser.RepMonIdx, m_pUser.FrmIdx ); 
	}

	void Release()
	{
		for(int i=m_aUnitList.Count-1;i>=0;i--)
		{
			m_aUnitList[i].Release();
		}

		for(int i=0;i<unitAssetName.Length;i++)
		{
			ReleaseUnit(i);
		}
		if(m_pUserIcon != null)
		{
			m_pUserIcon.Release_Asset();
		}
		m_pUserIcon = null;

	}

	void reset_EnterPrice()
	{
		m_nFreeCount = UserMain.instance.get_RealPVPFreeCnt();
		m_wtbellObj.SetActive( false );

		m_Wtbell.text = TextData.FormatText( TextData.RaidText[5], m_nFreeCount );
	}

	void set_UnitList()
	{
		// Only units whose upgradeNum is nonzero get an icon.
		foreach( KeyValuePair< int, UnitData >entry in UserMain.instance.get_UnitDataDic )
		{
			if( entry.Value != null )
			{
				if( entry.Value.upgradeNum != 0 )	//LV,RP 0이 아니라면
				{
					make_UnitIcon( entry.Value ); 
				}
			}
		}

		sort_UnitList();
	}

	public void make_UnitIcon( UnitData _data )
	{
		Unit_IconObj pObj = UIManager.instance.MakeUnitIconObj( m_List, Vector3.zero );
		// The icon reports clicks back to set_InOutPartyUnit.
		pObj.set_UnitData( _data , set_InOutPartyUnit );

		m_aUnitList.Add( pObj );
	}

	void set_TypeBtn()
	{
		bool SP;
		for(int i=0;i<m_aTypeBtn.Length;i++)
		{
			// The selected filter button is drawn with the on sprite and raised to y 5, while the
			// rest sit at y 3.
			SP = (i == (int)m_CurrentType );
			m_aSp_TypeBtn[i].SetSprite( SP?TextData.CommonButton_nOn:TextData.CommonButton_nOff );
			m_aSp_TypeText[i].SetSprite( TextData.getSpriteName(  TextData.ButtonText_JobTypeOn,i ) );
			m_typeBtnPos = m_aSp_TypeBtn[i].transform.localPosition;
			m_typeBtnPos.y = SP?5f:3f;
			m_aSp_TypeBtn[i].transform.localPosition = m_typeBtnPos;
		}

		sort_UnitList();
	}

	void sort_UnitList()
	{
		// Every icon is first hidden and parked off to the side, so icons that fail the filter
		// stay out of view.
		for(int i=m_aUnitList.Count-1;i>=0;i--)
		{
			m_aUnitList[i].transform.localPosition = new Vector3(-500,0,0);
			m_aUnitList[i].gameObject.SetActive( false );
		}

		m_aUnitList.Sort( new UnitIconCompare( SortType.Power ) );

		int _wid = 0;
		int _line = 0;

		// Visible icons fill rows of five in the order set by UnitIconCompare by power;
		// JobType.Max shows every job. For example, the seventh visible icon lands at column 1,
		// row 1, giving x = -230 + 115 = -115 and y = 170 - 115 = 55.
		for( int i=0;i<m_aUnitList.Count;i++)
		{
			if(m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
			{
				if( _wid >= 5 )
				{
					_wid = 0;
					_line ++;
				}

				m_aUnitList[i].transform.localPosition = get_Position( _wid++ ,_line );
				m_aUnitList[i].gameObject.SetActive( true );
			}
		}

		// Seven visible icons use two rows, so the scroll length is 2 * 115 + 20 = 250.
		m_Scroll.ContentLength = (_line+1)*TERM + 20;
	}

	Vector3 get_Position( int _wid, int _line )
	{
		paritUnitListPos.x = START_X + _wid*TERM;
		paritUnitListPos.y = START_Y - _line*TERM;
		return paritUnitListPos;
	}

	void load_PartyData()
	{
		// The saved party for this mode is the starting selection.
		partyUnitTableList = UserMain.instance.get_PartyInfo(DungeonType.Three,0);
		for(int i=0;i<m_aUnitList.Count;i++)
		{
			if( partyUnitTableList.Contains( m_aUnitList[i].tableID) )
			{
				m_aUnitList[i].set_CheckSelect( true );
			}
		}

		LoadUnit( partyUnitTableList );
	}

	void set_PartyData()
	{
		//원정대 조합 갯수 설정
		UserMain.instance.setPartyCombieData( partyUnitTableList );

		bool bNew = false;
		for(int i=0;i<m_aUserCombieIcon.Length;i++)
		{
			// An icon counts as new when its slot is needed and was hidden before, and only then
			// gets a punch animation.
			bNew = ( i < UserMain.instance.partyCombieList.Count && m_aUserCombieIcon[i].gameObject.activeSelf == false );
			m_aUserCombieIcon[i].gameObject.SetActive( i < UserMain.instance.partyCombieList.Count );
			if( i < UserMain.instance.partyCombieList.Count )
			{
				m_aUserCombieIcon[i].SetSprite( TextData.getSpriteName( TextData.CombieIcon,(int)TableDataManager.instance.get_PartyCombieData( UserMain.instance.partyCombieList[i] ).statType ) );

				if( bNew )
				{
					PunchScale.Do( m_aUserCombieIcon[i].gameObject , DefineClass.gJJumOVector , 0.5f );
				}
			}
		}

		int ty=0;
		// Each unit adds its own power plus its combination battle points.
		for(int i=0;i<partyUnitTableList.Count;i++)
		{
			ty += UserMain.instance.get_UnitData( partyUnitTableList[i] ).power + UserMain.instance.get_UnitData( partyUnitTableList[i] ).get_UnitCombieBattlePoint();
		}

		m_PartyPower.text = ty.ToString();
	}



	void set_InOutPartyUnit( Unit_IconObj _obj )
	{
		// Selected icons are removed. Unselected ones join only while the party has fewer than
		// three members; otherwise a popup is shown.
		if( _obj.m_bIsSelect )
		{
			set_OutPartyUnit();
		}else
		{
			if( partyUnitTableList.Count < 3 )
			{
				_obj.set_CheckSelect( !_obj.m_bIsSelect );
				// The id added comes from GameData.SelectedUnit, not from _obj, so that value has
				// to describe the clicked unit.
				partyUnitTableList.Add( GameData.SelectedUnit.unitTableID );

				LoadUnit( partyUnitTableList );
			}else
			{
				PopUpManager.instance.addTimePopDialog( TextData.StageUIText[4] );
			}
		}

		set_PartyData();
	}
	void set_OutPartyUnit()
	{
		for(int i=0;i<partyUnitTableList.Count;i++)
		{
			if( partyUnitTableList[i] == GameData.SelectedUnit.unitTableID )
			{
				for(int j=0;j<m_aUnitList.Count;j++)
				{
					if( partyUnitTableList[i] == m_aUnitList[j].m_Data.unitTableID )
					{
						m_aUnitList[j].set_CheckSelect( false );
					}
				}

				// Remove shifts later members down, and LoadUnit then reloads the slots whose
				// asset changed. For example, removing A from A, B, C shows B and C in slots 0 and
				// 1 and empties slot 2.
				partyUnitTableList.Remove( GameData.SelectedUnit.unitTableID );
				LoadUnit( partyUnitTableList );
				break;
			}
		}

		set_PartyData();
	}

	void LoadUnit(List<int> partyList)
	{
		int _unitTableId;
		for(int i=0;i<unitAssetName.Length;i++)
		{
			// Slots past the end of the list get id 0, which releases them and turns their effect
			// off.
			_unitTableId = (i<partyList.Count)?UserMain.instance.get_UnitData( partyList[i] ).assetID:0;

			if( unitIdList.Length <= i || partyList.Count <= i || unitIdList[i] != _unitTableId )
			{
				ReleaseUnit(i);

				if(i < partyList.Count)
				{
					unitAssetName[i] = _unitTableId.ToString();
					AssetManager.instance.LoadUnit(unitAssetName[i] , unitLoadComDel );
					unitIdList[i] = _unitTableId;

					m_Effect[i].SetActive(true);
				}
			}

			if( _unitTableId == 0 )
			{
				m_Effect[i].SetActive(false);
			}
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
		unitIdList[i] = 0;
	}

	/// <summary>
	/// Matches the first slot that has this name but no model yet; returns 0 when none does.
	/// </summary>
	int getUnitAssetIdx( string _name )
	{
		for(int i=0;i<unitAssetName.Length;i++)
		{
			if( unitAssetName[i] == _name && unitObjList[i] == null )
			{
				return i;
			}
		}
		return 0;
	}

	void unitLoadComDel(string _name)
	{
		int idx = getUnitAssetIdx( _name );

		GameObject pObj = UnitManager.instance.make_GUIUnit( _name ,Vector3.zero, Vector3.zero, unitPos[idx], TextData.GUILayer, false );
		if(pObj != null)
		{
			Animation pAni = pObj.GetComponentInChildren<Animation>();
			if(pAni != null)
			{
				pAni.CrossFadeQueued( TextData.Unit_AniName[1] );
			}
			unitObjList[idx] = pObj;
		}
	}

	void click_TypeBtn( tk2dUIItem _typeBtn )
	{
		JobType type = JobType.Max;

		if( m_aTypeBtn[0] == _typeBtn )
		{
			type = JobType.Tanker;
		}
		else if( m_aTypeBtn[1] == _typeBtn )
		{
			type = JobType.Dealer;
		}
		else if( m_aTypeBtn[2] == _typeBtn )
		{
			type = JobType.Supporter;
		}
		else if( m_aTypeBtn[3] == _typeBtn )
		{
			type = JobType.Max;
		}

		if( type == m_CurrentType )
		{
			return;
		}

		m_CurrentType = type;

		set_TypeBtn();
	}

	// 출전 체크 및 원정 유저에게 원정대 통보
	void BattleStartUI()
	{
		// Three members are required, and after that a start also needs a free entry left.
		if(partyUnitTableList.Count < 3)
		{
			PopUpManager.instance.addTimePopDialog( TextData.StageUIText[8] );
			return;
		}
		if(!TutoManager.instance.IsPlay && partyUnitTableList.Count < 3)
		{
			PopupData _pData = new PopupData( PopupType.Choise, string.Empty,  TextData.StageUIText[44], receiveStartResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _pData);
		}else if( m_nFreeCount > 0)
		{
			BattleStart();
		}else
		{
			PopUpManager.instance.addAlertPopDialog( TextData.StageUIText[26] );
		}
	}

	void receiveStartResult(PopResult Pres, object _param)
	{
		if(Pres == PopResult.Yes)
		{
			BattleStart();
		}
	}

	// 원정대 만들어서 보내기
	void BattleStart()
	{
		UserMain.instance.set_PartyInfo(DungeonType.Three,0,partyUnitTableList);
		UserBattleStart();
	}

	void UserBattleStart()
	{
		// Assigns the same list object, so later edits to partyUnitTableList also change
		// GameData.battlePartyList.
		GameData.battlePartyList = partyUnitTableList;

		// If the raid connection check fails, nothing is sent and JoinPvp stays unchanged.
		if(!NetSockets.instance.Check_RaidConnect())
		{
			return;
		}

		// A friendly match does not join public matchmaking; its units are sent when the invite
		// timer runs out.
		if(!FriendlyMatch)
			NetSockets.instance.SendPvpMatchJoin();

		ThreeBattleManager.instance.JoinPvp = true;
	}

	//친구 초대
	void TouchInvite()
	{
		PopupData _pData = new PopupData(PopupType.None, "ButtonText_210", TextData.RaidText[21] );
		_pData.TextCheckDel = FriendIdCheck;
		PopUpManager.instance.addPopDialog( PopUpUI.RealRaidInvitePopUp, _pData );
	}

	//친구 ID체크
	void FriendIdCheck(string _text, PopupTextCheckReturn _del)
	{
		// An empty id returns without calling _del, so the popup gets no answer.
		if(string.IsNullOrEmpty(_text))
		{
			return;
		}

		// The party is saved and published the same way as in BattleStart before the invite is
		// sent.
		UserMain.instance.set_PartyInfo(DungeonType.Three,0,partyUnitTableList);
		GameData.battlePartyList = partyUnitTableList;

		if(!NetSockets.instance.Check_RaidConnect())
		{
			return;
		}

		NetSockets.instance.SendPvpFriendInvite(_text);

		ThreeBattleManager.instance.JoinPvp = true;

		if(_del != null)
			_del( true );
	}

	//룰 버튼
	private void TouchRuleUI()
	{
		UIManager.instance.addUIMenu( UI_InfoType.PvpRuleUI );
	}
}
