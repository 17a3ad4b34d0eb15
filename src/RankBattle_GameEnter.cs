/*
 * Rank battle entry screen that shows both players' info, the player's unit grid, the player's
 * party and the rival's party. The first BringIn fills everything once. Tapping a grid icon goes
 * to set_InOutPartyUnit, and tapping a party icon goes to set_OutPartyUnit. Both paths end in
 * set_PartyData, which reslots the party, refreshes the combination icons and the total power, and
 * rebuilds partyUnitTableList. Start checks the party size, sends the party to the server only
 * when it differs from the saved Rank party, and then begins the battle through RankBattleManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankBattle_GameEnter : UIBase
{//-230	115
	/// <summary>
	/// Grid layout: column x = START_X + col*TERM and row y = START_Y - row*TERM, so column 2 on
	/// row 1 gives (0, 55).
	/// </summary>
	private float START_X	= -230;
	private float START_Y	= 170;
	private float TERM		= 115;
	//유저
	private UserMain m_pUser;
	public Transform m_UserIconTrans;
	private User_IconObj m_pUserIcon;
	public TextReSize m_UserName;
	public TextMesh m_UserRanking;
	public TextMesh m_UserRankTitle;
	public tk2dSprite[] m_aUserCombieIcon;

	//라이벌
	public Transform m_RivalIconTrans;
	private User_IconObj m_pRivalUserIcon;
	public TextReSize m_RivalName;
	public TextMesh m_RivalRanking;
	public TextMesh m_RivalRankTitle;
	public tk2dSprite[] m_aRivalCombieIcon;

	//타입
	public tk2dUIItem[] m_aTypeBtn;
	public tk2dSlicedSprite[] m_aSp_TypeBtn;
	public tk2dSprite[] m_aSp_TypeText;
	//리스트
	public List<Unit_IconObj>	m_aUnitList;
	public Transform m_List;
	public tk2dUIScrollableArea m_Scroll;

	private JobType m_CurrentType = JobType.Max;//타입
	//편성
	public List<Unit_IconObj>	m_aPartyList;
	public tk2dTextMesh m_PartyPower;
	public Transform[] m_aPartyTr;
	public List<int> partyUnitTableList
	{
		get{return m_PartyUnitTableList;}
		set{m_PartyUnitTableList = value;}
	}
	public List<int> m_PartyUnitTableList;
	/// <summary>
	/// Row n-1 gives the slot index in m_aPartyTr for each sorted member of an n-unit party. With 3
	/// members, the sorted members go to slots 1, 0 and 2.
	/// </summary>
	private int[,] UnitPartyPositionIndex = new int[,]
	{ 
		{0,0,0,0,0}, {1,0,0,0,0}, {1,0,2,0,0}, {2,1,3,0,0}, {2,1,3,0,4}
	};

	//라이벌 파티
	public List<Unit_IconObj>	m_aRivalPartyList;
	public tk2dTextMesh m_RivalPartyPower;
	public Transform[] m_aRivalPartyTr;

	//시작버튼
	public tk2dUIItem m_Btn_Start;
	private Vector3 paritUnitListPos;
	private Vector3 m_typeBtnPos;


	private RankUserData m_pMyData;
	private RankUserData m_pEnemyData;

	#region UIBase
	public override void BringIn()
	{
		base.BringIn ();
		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_ActPw );
		UIManager.instance.hide_BotBtn(true);
		
		m_pUser = UserMain.instance;
		
		// Setup runs only once; later BringIn calls refresh only the top bar and the bottom
		// buttons. set_UnitList must run before load_PartyData, because load_PartyData checks grid
		// icons whose table ID is in the saved party.
		if(!m_bInit)
		{
			m_CurrentType = JobType.Max;
			m_pMyData		= RankBattleManager.instance.myRankData;
			m_pEnemyData	= RankBattleManager.instance.battleEnemyUser;
			set_UserInfo();
			set_UnitList();
			set_TypeBtn();
			load_PartyData();
			set_PartyData();
			
			for(int i=0;  i<m_aTypeBtn.Length;  ++i)
				m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;
			
			m_UserRankTitle.text = TextData.RankBattleUIText[7];
			m_RivalRankTitle.text = TextData.RankBattleUIText[7];
			
			m_Btn_Start.OnClick					 += BattleStartUI;
			m_bInit = true;
		}
	}
	public override void backPopUp ()
	{
		Release();
		base.backPopUp ();
	}
	#endregion
	private void set_UserInfo()//캐릭터 정보
	{
		m_UserName.text		= m_pUser.playerNickName;
		m_UserRanking.text	= string.Format(TextData.GlovalText[20], m_pMyData.RkNum);
		// The icon is created once; after that its asset is released and the same object is
		// refilled.
		if(m_pUserIcon == null)
			m_pUserIcon = UIManager.instance.MakeUserIconObj(m_UserIconTrans, Vector3.zero);
		else
			m_pUserIcon.Release_Asset();
		m_pUserIcon.set_UserIcon( m_pUser.RepMonIdx, m_pUser.FrmIdx );
		
		//적 캐릭터 정보
		m_RivalName.text			= m_pEnemyData.NkNm;
		m_RivalRanking.text			= string.Format(TextData.GlovalText[20], m_pEnemyData.RkNum);
		m_RivalPartyPower.text		= m_pEnemyData.MonFP.ToString();
		if(m_pRivalUserIcon== null)
			m_pRivalUserIcon = UIManager.instance.MakeUserIconObj(m_RivalIconTrans, Vector3.zero);
		else
			m_pRivalUserIcon.Release_Asset();
		m_pRivalUserIcon.set_UserIcon( m_pEnemyData.RepMonIdx, m_pEnemyData.FrmIdx );
	}

	private void Release()
	{
		// Icons are released in place: they stay in their lists, and their GameObjects are not
		// destroyed here.
		for(int i=m_aUnitList.Count-1; i>=0; --i)
		{
			m_aUnitList[i].Release();
		}
		for(int i=m_aPartyList.Count-1; i>=0; --i)
		{
			m_aPartyList[i].Release();
		}
		for(int i=m_aRivalPartyList.Count-1; i>=0; --i)
		{
			m_aRivalPartyList[i].Release();
		}

		if(m_pUserIcon != null)
			m_pUserIcon.Release_Asset();
		m_pUserIcon = null;

		if(m_pRivalUserIcon != null)
			m_pRivalUserIcon.Release_Asset();
		m_pRivalUserIcon = null;

	}
	#region 정보출력
	private void set_UnitList()//캐릭터 정보
	{
		Dictionary<int, UnitData> dic = UserMain.instance.get_UnitDataDic;
		Dictionary<int, UnitData>.Enumerator pEnum = dic.GetEnumerator();
		
		while(pEnum.MoveNext())
		{
			if(pEnum.Current.Value != null)
			{
				// Units whose upgradeNum is 0 get no grid icon.
				if(pEnum.Current.Value.upgradeNum!=0)
				{
					make_UnitIcon(pEnum.Current.Value);
				}
			}
		}
		
		sort_UnitList();
	}
	#region 캐릭터 생성

	private void make_UnitIcon(UnitData _data)
	{
		Unit_IconObj pUnit_iconObj = UIManager.instance.MakeUnitIconObj( m_List, Vector3.zero );
		pUnit_iconObj.set_UnitData( _data, set_InOutPartyUnit );
		m_aUnitList.Add(pUnit_iconObj);
	}
	#endregion
	#endregion
	//타입 
	private void set_TypeBtn()
	{
		bool bIsOn = false;
		for(int i=0; i<m_aTypeBtn.Length; ++i)
		{
			// A button counts as on when its index equals the integer value of m_CurrentType. The
			// on state picks the on sprite and raises the button to y=5 instead of 3.
			bIsOn = (i == (int)m_CurrentType);
			m_aSp_TypeBtn[i].SetSprite( bIsOn? TextData.CommonButton_nOn: TextData.CommonButton_nOff);
			m_aSp_TypeText[i].SetSprite(TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i));
			
			m_typeBtnPos			= m_aSp_TypeBtn[i].transform.localPosition;
			m_typeBtnPos.y 			= bIsOn ? 5.0f:3.0f;
			m_aSp_TypeBtn[i].transform.localPosition	= m_typeBtnPos;
		}
		sort_UnitList();
	}
	private void sort_UnitList()//리스트 정렬
	{
		// Every icon is first hidden and parked at x=-500, so icons filtered out by job type
		// disappear. Then the list is sorted by power, and only the matching icons are placed
		// again.
		for(int i=m_aUnitList.Count-1; i>=0; --i)
		{
			m_aUnitList[i].transform.localPosition = new Vector3(-500.0f, 0.0f,0.0f);
			m_aUnitList[i].gameObject.SetActive(false);
		}
		m_aUnitList.Sort(new UnitIconCompare(SortType.Power) );
		int wid	 = 0;
		int line = 0;
		for(int i=0; i<m_aUnitList.Count; ++i)
		{
			if(m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
			{
				if(wid>=5)
				{
					wid = 0;
					line++;
				}
				m_aUnitList[i].transform.localPosition = get_Position(wid++, line);
				m_aUnitList[i].gameObject.SetActive(true);
			}
		}
		// With 7 matches line ends at 1, so the length is 2*115+20 = 250. With no matches line
		// stays 0, giving 135.
		m_Scroll.ContentLength = (line+1) *TERM+20;
	}
	private Vector3 get_Position(int _wid, int _line)
	{
		paritUnitListPos.x = START_X + (_wid * TERM);
		paritUnitListPos.y = START_Y - (_line * TERM);
		return paritUnitListPos;
	}
	//편성
	#region 파티구성
	#region 파티 로딩
	private void load_PartyData()
	{
		//라벌 캐릭터 생성
		for(int i=0; i<m_pEnemyData.unitList.Count; ++i)
			make_enemyPartyIcon(i, m_pEnemyData.unitList[i]);

		// This fills the shared UserMain.partyCombieList from the rival's units, and the loop
		// below reads it. set_PartyData later overwrites it with the player's party.
		UserMain.instance.setPartyCombieData( m_pEnemyData.unitList );

		bool bEffectOn = false;
		for(int i=0; i<m_aRivalCombieIcon.Length;++i )
		{
			// The punch effect plays only for an icon that was hidden and now becomes visible.
			bEffectOn = ((i<UserMain.instance.partyCombieList.Count) && !m_aRivalCombieIcon[i].gameObject.activeSelf );
			m_aRivalCombieIcon[i].gameObject.SetActive( i<UserMain.instance.partyCombieList.Count );
			if(i<UserMain.instance.partyCombieList.Count)
			{
				m_aRivalCombieIcon[i].SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int)TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType));
				if(bEffectOn)
				{
					PunchScale.Do( m_aRivalCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f );
				}
			}
		}

		//유저
		partyUnitTableList = UserMain.instance.get_PartyInfo(DungeonType.Rank,0);
		
		// The loop walks backward so that RemoveAt does not skip the entry after a removed one.
		for(int i=partyUnitTableList.Count-1; i>=0; --i)
		{
			//유닛이 없는 경우 해당 인덱스 파티테이블에서 제외
			if(UserMain.instance.get_UnitData( partyUnitTableList[i]) == null)
			{
				partyUnitTableList.RemoveAt(i);
			}
		}

		// The i-th remaining unit is placed under m_aPartyTr[i] for now; set_PartyData re-parents
		// it to its real slot.
		for(int i=0; i< partyUnitTableList.Count; ++i )
		{
			make_PartyIcon(UserMain.instance.get_UnitData(partyUnitTableList[i]), m_aPartyTr[i]);
		}
		for(int i=0; i<m_aUnitList.Count; ++i)
		{
			if(partyUnitTableList.Contains(m_aUnitList[i].tableID))
			{
				m_aUnitList[i].set_CheckSelect(true);
			}
		}
	}
	#endregion
	//파티 정보 셋팅
	private void set_PartyData()
	{
		// Members are sorted by index and then mapped through UnitPartyPositionIndex. aParty is
		// indexed by slot, so partyUnitTableList ends up in slot order, while pList keeps sort
		// order for the combination lookup.
		m_aPartyList.Sort(new UnitIconCompare(SortType.Index) );
		partyUnitTableList.Clear();
		int[] aParty = new int[m_aPartyList.Count];
		int wid = 0;

		List<int> pList = new List<int>();
		for(int i=0; i<m_aPartyList.Count; ++i)
		{
			// The row is chosen by party size, which must be 1 to 5. With an empty party the loop
			// does not run.
			wid = UnitPartyPositionIndex[m_aPartyList.Count-1, i];
			Transform pTr = m_aPartyList[i].transform;
			pTr.parent = m_aPartyTr[wid];
			pTr.localPosition = DefineClass.gUIZFrontPos;
			aParty[wid] = m_aPartyList[i].m_Data.unitTableID;
			pList.Add(m_aPartyList[i].m_Data.unitTableID);
		}

		UserMain.instance.setPartyCombieData( pList );

		bool bEffectOn = false;
		for(int i=0; i<m_aUserCombieIcon.Length;++i )
		{
			bEffectOn = ((i<UserMain.instance.partyCombieList.Count) && !m_aUserCombieIcon[i].gameObject.activeSelf );
			m_aUserCombieIcon[i].gameObject.SetActive( i<UserMain.instance.partyCombieList.Count );
			if(i<UserMain.instance.partyCombieList.Count)
			{
				m_aUserCombieIcon[i].SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int)TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType));
				if(bEffectOn)
				{
					PunchScale.Do( m_aUserCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f );
				}
			}
		}
		int nPower = 0;
		//전투태 태이블에 저장
		for(int i=0; i < aParty.Length; ++i)
		{
			partyUnitTableList.Add(aParty[i]);
			// Party power is the sum, over members, of each unit's power plus its combination
			// battle point.
			nPower += UserMain.instance.get_UnitData(aParty[i]).power + UserMain.instance.get_UnitData(aParty[i]).get_UnitCombieBattlePoint();
		}

		m_PartyPower.text = nPower.ToString();
	}
	#region 제거/추가
	private void set_InOutPartyUnit(Unit_IconObj _obj)
	{
		//추가했던 캐릭이면 제거
		if(_obj.m_bIsSelect)
		{
			set_OutPartyUnit();
		}
		else
		{
			// The party is capped at five members. The new icon is built from
			// GameData.SelectedUnit and parented to slot 0 until set_PartyData moves it.
			if(m_aPartyList.Count<5)
			{
				_obj.set_CheckSelect(!_obj.m_bIsSelect);
				make_PartyIcon(GameData.SelectedUnit, m_aPartyTr[0]);
			}
			else
			{
				PopUpManager.instance.addTimePopDialog(TextData.StageUIText[4]);
			}
		}
		set_PartyData();
	}
	private void set_OutPartyUnit()
	{
		for(int i=0; i<m_aPartyList.Count; ++i)
		{
			// The unit is matched by table ID. The loop breaks right after removal because
			// m_aPartyList has just changed.
			if(m_aPartyList[i].m_Data.unitTableID == GameData.SelectedUnit.unitTableID)
			{
				//파티 리스트에서 체크 풀기
				for(int j=0; j<m_aUnitList.Count; ++j)
				{
					if(m_aPartyList[i].m_Data.unitTableID == m_aUnitList[j].m_Data.unitTableID)
					{
						m_aUnitList[j].set_CheckSelect(false);
					}
				}
				//파티에서 제외
				m_aPartyList[i].Release();
				Destroy(m_aPartyList[i].gameObject);
				m_aPartyList.Remove(m_aPartyList[i]);
				break;
			}
		}
		set_PartyData();
	}
	#endregion
	#endregion
	#region 캐릭터 생성
	private Unit_IconObj make_PartyIconObj(Transform _parent)
	{
		return UIManager.instance.MakeUnitIconObj( _parent, DefineClass.gUIZFrontPos );
	}
	
	private void make_PartyIcon(UnitData _data, Transform _parent)
	{
		Unit_IconObj pUnit_iconObj = make_PartyIconObj(_parent);
		pUnit_iconObj.set_UnitData( _data, set_OutPartyUnit );
		m_aPartyList.Add(pUnit_iconObj);
	}

	#endregion

	private void make_enemyPartyIcon(int nIndex, UnitData _data)
	{
		Unit_IconObj pUnit_iconObj = make_PartyIconObj(m_aRivalPartyTr[nIndex].transform);
		pUnit_iconObj.set_UnitData( _data );
		m_aRivalPartyList.Add(pUnit_iconObj);
	}
	//유닛타입 선택
	private void click_TypeBtn(tk2dUIItem _typeBtn)
	{
		JobType job = JobType.Max;
		// A button that matches none of these leaves the type at Max, which set_TypeBtn treats as
		// showing every unit.
		if(_typeBtn == m_aTypeBtn[0])			job = JobType.Tanker;
		else if(_typeBtn == m_aTypeBtn[1])		job = JobType.Dealer;
		else if(_typeBtn == m_aTypeBtn[2])		job = JobType.Supporter;
		else if(_typeBtn == m_aTypeBtn[3])		job = JobType.Max;
		
		// Tapping the current type again does nothing, which avoids a re-sort.
		if(job == m_CurrentType)
			return;
		
		m_CurrentType = job;
		set_TypeBtn();
	}
	#region 전투시작버튼
	private void BattleStartUI()
	{
		// An empty party is rejected. If the player owns five or more units and the tutorial is
		// not running, a party smaller than five asks for confirmation, and only Yes proceeds.
		if( partyUnitTableList.Count <= 0 )
		{
			PopUpManager.instance.addTimePopDialog(TextData.StageUIText[8]);
			return;
		}
		if(UserMain.instance.get_UnitCount() >=5 && !TutoManager.instance.IsPlay)
		{
			if(partyUnitTableList.Count < 5)
			{
				PopupData popData=new PopupData(PopupType.Choise, string.Empty, TextData.StageUIText[44], receiveStartResult);
				PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popData);
			}
			else
			{
				BattleStart();
			}
		}
		else
		{
			BattleStart();
		}
		
	}
	private void receiveStartResult(PopResult _res, object _param)
	{
		if(_res==PopResult.Yes)
		{
			BattleStart();
		}
	}
	private void BattleStart()
	{
		int[] nTable = new int[partyUnitTableList.Count];
		
		List<int> pUnitList = UserMain.instance.get_PartyInfo(DungeonType.Rank, 0);

		// The party is sent when the counts differ or any ID is missing from the saved list. The
		// same IDs in a different order count as unchanged and are not sent.
		bool bSendData = !(pUnitList.Count == partyUnitTableList.Count);

		if(!bSendData)
		{
			for(int i=0; i<partyUnitTableList.Count; ++i)
			{
				nTable[i] = partyUnitTableList[i];
				
				if(!pUnitList.Contains(partyUnitTableList[i]))
				{
					bSendData = true;
				}
			}
		}

		if(bSendData)
		{
			NetManager.instance.send_SetParties(0, partyUnitTableList, resultPartySend);
		}
		else
		{
			UserBattleStart();
		}
	}

	/// <summary>
	/// After the server replies, the battle starts and the local saved Rank party is updated to the
	/// sent list.
	/// </summary>
	private void resultPartySend( Dictionary<string, object> _data )
	{
		UserBattleStart();
		UserMain.instance.set_PartyInfo(DungeonType.Rank, 0, partyUnitTableList);
	}

	private void UserBattleStart()
	{
		// The list reference is shared with GameData.battlePartyList, not copied.
		GameData.battlePartyList = partyUnitTableList;

		RankBattleManager.instance.startRankBattle();
	}
	#endregion
}
