/*
 * Party selection screen for a free company battle. It lists the player's units whose upgradeNum
 * is not zero in a five-column scrolling grid, and one slot icon per m_SelectHeroTrArr transform.
 * FreeCompanyManager_2.freeCompanyUnitList holds the chosen unit table IDs: load_PartyData fills
 * slots from it and marks matching grid icons, while every add or remove rebuilds the list from
 * the slots and redraws the slots packed from the front. Adding is capped by the open slot count
 * from the town limit table for the player's level, and removal is blocked during a tutorial.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_FreeCompanySelectHero : UIBase 
{
	#region ingame
	private Object					m_FreeCompanyUnitIconObj;
	private Object					m_FreeCompanySelectUnitIconObj;
	private List<FreeCompanyInGameUnitIconObj>	m_SelectUnitIconList = new List<FreeCompanyInGameUnitIconObj>();
	private List<FreeCompanyUnit_IconObj>	m_UnitIconList = new List<FreeCompanyUnit_IconObj>();
	
	/// <summary>
	/// Grid layout for get_Position: columns are 115 apart starting at x -230, and rows are 150
	/// apart going down from y 140.
	/// </summary>
	private const float StartX = -230f;
	private const float StartY = 140f;
	private const float HeiGap = 150f;
	private const float WidGap = 115f;
	
	private List<FreeCompanyUnit_IconObj> unitIconList { get { return m_UnitIconList; } }
	private List<FreeCompanyInGameUnitIconObj> selectUnitIconList { get { return m_SelectUnitIconList; } }
	
	public tk2dUIScrollableArea m_UnitListScrollArea;
	public Transform	m_ContainTr;
	public tk2dUIItem	m_BackBtn;
	public Transform[]	m_SelectHeroTrArr;
	#endregion
	
	#region init
	void Start()
	{
		m_BackBtn.OnClick += BackBtnUI;
	}
	public override void BringIn () 
	{
		base.BringIn ();
		
		if(m_bInit == false)
		{
			m_bInit = true;
			// Built only once per instance. The grid must exist before load_PartyData marks chosen
			// units, and set_PartyData then rewrites the manager list from the slots.
			set_UnitList();
			load_PartyData();
			set_PartyData();
		}
	}
	#endregion
	
	#region party
	private void load_PartyData()
	{	
		for(int ii=0; ii<m_SelectHeroTrArr.Length; ++ii)
		{
			if(m_FreeCompanySelectUnitIconObj == null)
			{
				m_FreeCompanySelectUnitIconObj = Resources.Load("UI_RH/InGameUI/FreeCompanyInGameUnitIconObj");
			}
			
			GameObject t_newIconObj = Instantiate(m_FreeCompanySelectUnitIconObj) as GameObject;
			t_newIconObj.transform.parent = m_SelectHeroTrArr[ii];
			t_newIconObj.transform.localScale = Vector3.one;
			t_newIconObj.transform.localPosition = Vector3.zero;
			
			FreeCompanyInGameUnitIconObj t_selectScript = t_newIconObj.GetComponent<FreeCompanyInGameUnitIconObj>();
			selectUnitIconList.Add(t_selectScript);
			
			UnitData t_unitData = null;
			// Slots beyond the length of the saved list get null data and are shown empty.
			if(FreeCompanyManager_2.instance.freeCompanyUnitList.Count > ii)
			{
				t_unitData = UserMain.instance.get_UnitData(FreeCompanyManager_2.instance.freeCompanyUnitList[ii]);
			}
			t_selectScript.set_FreeCompanyInGameUnitIcon(t_unitData, ii, PartyBtnDel);	
		}
		
		for(int jj=0; jj<m_UnitIconList.Count; ++jj)
		{
			if(FreeCompanyManager_2.instance.freeCompanyUnitList.Contains(m_UnitIconList[jj].unitData.unitTableID))
			{
				m_UnitIconList[jj].set_CheckSelect(true);	
			}
		}
	}
	
	private void PartyBtnDel(FreeCompanyInGameUnitIconObj _obj)
	{
		// Tapping a filled slot makes its unit GameData.SelectedUnit and removes it; an empty slot
		// does nothing.
		if(_obj.unitData != null)
		{
			GameData.SelectedUnit = _obj.unitData;	
			set_OutPartyUnit();
		}
	}
	#endregion
	
	#region unitlist
	private void set_UnitList()
	{
		Dictionary<int, UnitData>.Enumerator t_DicEnum = UserMain.instance.get_UnitDataDic.GetEnumerator();
		while(t_DicEnum.MoveNext ())
		{
			if(t_DicEnum.Current.Value != null)
			{
				if(t_DicEnum.Current.Value.upgradeNum != 0)	// 등급이 0 이상일때만 보여준다.
				{
					make_UnitIcon(t_DicEnum.Current.Value);
				}
			}
		}
		sort_UnitList();		
	}
	
	private void sort_UnitList()
	{
		// Every icon is hidden and parked at x -500 before sorting, then shown again in sorted
		// order.
		for(int ii=m_UnitIconList.Count-1; ii>=0; --ii)
		{
			m_UnitIconList[ii].transform.localPosition = new Vector3(-500f, 0f, 0f);
			m_UnitIconList[ii].gameObject.SetActive(false);
		}
		
		m_UnitIconList.Sort(new FreeCompanyIconCompare());
		
		int t_wid = 0;
		int t_line = 0;
		for(int ii=0; ii<m_UnitIconList.Count; ++ii)
		{
			// Five icons per row, so index 7 lands at column 2, row 1: x = -230 + 2 × 115 = 0 and
			// y = 140 - 150 = -10.
			if(t_wid >= 5)
			{
				t_wid = 0;
				++t_line;
			}
			m_UnitIconList[ii].transform.localPosition = get_Position(t_wid++, t_line);
			m_UnitIconList[ii].gameObject.SetActive(true);
		}
		
		// Content length is 135 per row plus 10, so 7 icons (2 rows) give 280; an empty list still
		// counts as one row.
		m_UnitListScrollArea.ContentLength = ((t_line + 1) * 135f) + 10f;
		
		//	tuto
		if(TutoManager.instance.IsPlay)
		{
			// The first two sorted icons are registered as tutorial targets only when at least two
			// exist.
			if(m_UnitIconList.Count >= 2)
			{
				// [불릿&아브리] 튜토리얼에 사용되는 캐릭터 리스트
				TutoManager.instance.BtnAdd(TUTO_BTN.FCSelHero_Unit1, m_UnitIconList[0].GetUnitIconTouchObj());
				TutoManager.instance.BtnAdd(TUTO_BTN.FCSelHero_Unit2, m_UnitIconList[1].GetUnitIconTouchObj());
			}
			TutoManager.instance.BtnAdd(TUTO_BTN.FCSelHero_BackBtn, m_BackBtn.gameObject);
		}
	}
	
	private Vector3 get_Position(int _wid, int _line)
	{
		float t_xPos = StartX + _wid * WidGap;
		float t_yPos = StartY - _line * HeiGap;
		
		return new Vector3(t_xPos, t_yPos, -10f);
	}
	
	private void make_UnitIcon(UnitData _data)
	{
		if(m_FreeCompanyUnitIconObj == null)
		{
			m_FreeCompanyUnitIconObj = Resources.Load("UI_RH/ListItem/FreeCompanyUnit_IconObj");	
		}
		
		GameObject itemObj = Instantiate(m_FreeCompanyUnitIconObj) as GameObject;
		itemObj.transform.parent = m_ContainTr;
		itemObj.transform.localScale = Vector3.one;
		itemObj.transform.localPosition = Vector3.zero;
		
		FreeCompanyUnit_IconObj t_script = itemObj.GetComponent<FreeCompanyUnit_IconObj>();
		t_script.set_UnitData(_data, set_InOutPartyUnit);
		m_UnitIconList.Add(t_script);
	}
	#endregion
	
	#region party
	public void set_InOutPartyUnit(Unit_IconObj _obj)
	{
		// The unit to add or remove is read from GameData.SelectedUnit, not from _obj. A selected
		// icon removes that unit; otherwise the unit goes into the first empty slot if the party
		// is below the open slot count, or a notice is shown.
		if(_obj.m_bIsSelect)
		{
			set_OutPartyUnit();
		}
		else if(get_PartyUnitCount() < get_MapPartyCount())
		{
			_obj.set_CheckSelect(!_obj.m_bIsSelect);
			make_PartyIcon(GameData.SelectedUnit);
		}
		else
		{
			// "설정한 파티 캐릭터 수는 [FF4040][%d][-]입니다."
	        PopUpManager.instance.addTimePopDialog(TextData.StageUIText[4]);
		}
		set_PartyData();
	}
	
	private int get_MapPartyCount()
	{
		TownLimitTableData t_tableData = TableDataManager.instance.get_TownLimitTableData(TownType.Mercenary, UserMain.instance.playerLv);
		return t_tableData.openSlotNum;
	}
	
	private int get_PartyUnitCount()
	{
		// Counts slots whose unit has a table ID above 0; null icons and null data are skipped.
		int t_num = 0;
		for(int ii=0; ii<m_SelectUnitIconList.Count; ++ii)
		{
			if(m_SelectUnitIconList[ii] == null)
			{
				continue;
			}
			if(m_SelectUnitIconList[ii].unitData == null)
			{
				continue;
			}
			if(m_SelectUnitIconList[ii].unitData.unitTableID <= 0)
			{
				continue;
			}
			++t_num;
		}
		return t_num;
	}
	
	private void make_PartyIcon(UnitData _data)
	{
		for(int ii=0; ii<m_SelectUnitIconList.Count; ++ii)
		{
			// Fills only the first slot with null data; if no slot is empty, nothing changes.
			if(m_SelectUnitIconList[ii].unitData == null)
			{
				m_SelectUnitIconList[ii].set_FreeCompanyInGameUnitIcon(_data, ii, PartyBtnDel);	
				break;
			}
		}
	}
	
	private void set_OutPartyUnit()
	{
		// 튜토리얼 진행중에는 제외 
		if (TutoManager.instance.IsPlay)
			return;
		
		// Only the first slot whose table ID matches GameData.SelectedUnit is cleared, and every
		// grid icon with that ID is unchecked.
		for(int ii=0; ii<m_SelectUnitIconList.Count; ++ii)
		{
			if(m_SelectUnitIconList[ii] == null)
			{
				continue;
			}
			if(m_SelectUnitIconList[ii].unitData == null)
			{
				continue;
			}
			if(m_SelectUnitIconList[ii].unitData.unitTableID <= 0)
			{
				continue;
			}
			if(m_SelectUnitIconList[ii].unitData.unitTableID == GameData.SelectedUnit.unitTableID)
			{
				for(int jj=0; jj<m_UnitIconList.Count; ++jj)
				{
					if(m_SelectUnitIconList[ii].unitData.unitTableID == m_UnitIconList[jj].unitData.unitTableID)
					{
						m_UnitIconList[jj].set_CheckSelect(false);	
					}
				}
				m_SelectUnitIconList[ii].set_FreeCompanyInGameUnitIcon(null, ii);	
				break;
			}
		}
		
		set_PartyData();
	}
	
	private void set_PartyData()
	{
		// The manager list is rebuilt from the filled slots in slot order, then the slots are
		// redrawn from it, so gaps close. For example, emptying slot 1 of 3 moves slot 2's unit
		// into slot 1.
		FreeCompanyManager_2.instance.freeCompanyUnitList.Clear();
        for(int ii=0; ii<m_SelectUnitIconList.Count; ++ii)
        {
            //파티원들의 데이터를 추가하는데 UnitData 가 null일 경우에는 추가하지 않도록 수정
            if( m_SelectUnitIconList[ii].unitData != null )
            {
                FreeCompanyManager_2.instance.freeCompanyUnitList.Add( m_SelectUnitIconList[ii].unitData.unitTableID );
            }
        }
		
		for(int ii=0; ii<m_SelectUnitIconList.Count; ++ii)
		{
			if(ii < FreeCompanyManager_2.instance.freeCompanyUnitList.Count)
			{
				m_SelectUnitIconList[ii].set_FreeCompanyInGameUnitIcon(UserMain.instance.get_UnitData(FreeCompanyManager_2.instance.freeCompanyUnitList[ii]), ii, PartyBtnDel);
			}
			else
			{
				m_SelectUnitIconList[ii].set_FreeCompanyInGameUnitIcon(null, ii);
			}
		}
	}
	#endregion
	
	#region back Btn
	private void BackBtnUI()
	{
		// Closing only releases this UI and refreshes the menu; the chosen party is already stored
		// in freeCompanyUnitList.
		UIManager.instance.release_UI();
		UIManager.instance.refreshMenuControl();
	}
	#endregion
}
