/*
 * Lays out unit cards in a scrollable two-column grid: units the player owns, then units from the
 * table the player does not have. The first BringIn builds the cards and runs sort_UnitType. The
 * job tabs and sort buttons write filter and sort state into GameData, and each change re-runs the
 * layout. The layout places newly drawn gacha units first, then units ready to summon, then
 * upgraded units, then, below a border line, units still short of pieces and unowned units.
 * Save_UI and Load_UI keep the filter, sort, selection and scroll position through
 * GameData.UISaveQueue.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_UnitList : UIBase
{
    public tk2dUIItem[]     m_aBtn_Type;
	public tk2dSlicedSprite[] m_aSp_Type;
	public tk2dSprite[]     m_aSp_TypeText;
    public tk2dUIItem       m_unitCombieBtn;    
    public tk2dUIItem[]     m_aBtn_Sort;
	public tk2dSprite[]     m_aSp_Sort;
	public tk2dSprite[]     m_aSp_SortText;
	public tk2dSprite[]     m_aSp_SortArrow;
    
	public tk2dUIScrollableArea m_ScrollList;
	public tk2dUIItem		m_ScrollTouchArea;
	public Transform		m_List;

	public GameObject		m_UnitPrefab;					 
	public GameObject       m_Border;

	/// <summary>
	/// Grid geometry: column 0 is at x -157 and column 1 at x 157, rows are 180 apart starting at y
	/// 150, and rows below the border move down another 60.
	/// </summary>
	const	float		START_X		= -157.0f;
	const	float		START_Y		= 150.0f;
	const	float		TERM_X		= 314.0f;
	const	float		TERM_Y		= 180.0f;
	const	float		BORDER_SIZE	= 60.0f;

	List<Unit_CardObj>	m_aUnitList;
	/// <summary>
	/// Cards built from table entries that have no matching unit in the user's data.
	/// </summary>
	public List<Unit_CardObj> m_aUnsummonedList		= new List<Unit_CardObj>();
    
	public	List<Unit_CardObj>	Get_UnitList { get { return m_aUnitList; } }

	public override void BringIn()
    {
		base.BringIn();

		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn(true);

		if (!m_bInit)
        {            
            m_unitCombieBtn.OnClick += TouchUnitCombieBtn;
            for (int i = 0; i < m_aBtn_Type.Length; i++) m_aBtn_Type[i].OnClickUIItem += set_UnitType;
			for (int i = 0; i < m_aBtn_Sort.Length; i++) m_aBtn_Sort[i].OnClickUIItem += set_UnitGrade;
            
            m_bInit = true;

            // The shared GameData list is cleared and aliased, so cards added by make_Unit are
            // also visible through GameData.m_aUnitList.
            GameData.m_aUnitList.Clear();
			m_aUnitList = GameData.m_aUnitList;

			// During the tutorial the job filter is forced to Max, which shows every job type.
			if (TutoManager.instance.IsPlay) GameData.UnitListJobType = JobType.Max;
			
			set_UnitList();
            set_UnitTypeBtn();
            set_UnitGradeBtn();

			if(TutoManager.instance.IsPlay) TutoManager.instance.BtnAdd (57, m_unitCombieBtn.gameObject);
        }
        else
        {
			// On later BringIns the existing cards are refreshed rather than rebuilt. They are
			// laid out again only when GameData.EnterWorldMap is set, and the flag is cleared
			// afterward.
			for( int i = 0; i < m_aUnitList.Count; i++ ) m_aUnitList[i].Refresh();
            
			if( GameData.EnterWorldMap )
			{
				sort_UnitType();
				GameData.EnterWorldMap = false;
			}
		}
    }

	public override void backPopUp()
	{
		base.backPopUp();

		for( int i = 0; i < m_aUnitList.Count; i ++ ) m_aUnitList[i].Release();
		for( int i = 0; i < m_aUnsummonedList.Count; i ++ ) m_aUnsummonedList[i].Release();
		m_aUnitList.Clear();
		m_aUnsummonedList.Clear();
		// The list of new gacha units is cleared here, so later layouts no longer place those
		// units first.
		GameData.GetGatchaNewUnit.Clear();
	}

	public override void Save_UI()
	{
		List<int> _aIndex = new List<int>();
		// Saves the selected owned unit's table ID; if no owned unit is selected, saves the
		// selected unsummoned value instead.
		if( GameData.SelectedUnit != null ) _aIndex.Add( GameData.SelectedUnit.unitTableID );
		else _aIndex.Add( GameData.SelectedUnsummonedUnit );

		// The job type is stored as its integer value in the tab slot, and Load_UI casts it back.
		m_SaveFormData = new UISaveForm( m_uiInfoType, ( int ) GameData.UnitListJobType, GameData.UnitListSortType, GameData.UnitListSortFlag, _aIndex, m_List.localPosition, null );
		GameData.UISaveQueue.Add( m_uiInfoType, m_SaveFormData );
	}

	public override void Load_UI()
	{
		GameData.UnitListJobType	= ( JobType ) m_SaveFormData.TabIndex;
		GameData.UnitListSortType	= m_SaveFormData.SortType;
		GameData.UnitListSortFlag	= m_SaveFormData.SortFlag;
		GameData.SelectedUnit		= UserMain.instance.get_UnitData( m_SaveFormData.IndexList[0] );

		m_List.localPosition = m_SaveFormData.ScrollPos;

		set_UnitTypeBtn();
		set_UnitGradeBtn();
	}

    void set_UnitType(tk2dUIItem _typeBtn)
    {
		// A button other than the first three leaves the filter at Max. Pressing the active tab
		// returns early without a relayout.
		JobType type = JobType.Max;
        if (_typeBtn == m_aBtn_Type[0]) type = JobType.Tanker;
		else if (_typeBtn == m_aBtn_Type[1]) type = JobType.Dealer;
		else if (_typeBtn == m_aBtn_Type[2]) type = JobType.Supporter;

		if (type == GameData.UnitListJobType) return;

		GameData.UnitListJobType = type;
        set_UnitTypeBtn();
    }

    void set_UnitTypeBtn()
    {
		bool isOn = false;

		for (int i = 0; i < m_aBtn_Type.Length; i++)
        {
			// Button i is highlighted when i equals the integer value of UnitListJobType. The
			// method ends with sort_UnitType, so each tab change lays out the grid again.
			isOn = i == (int)GameData.UnitListJobType;
			m_aSp_Type[i].SetSprite(isOn?TextData.CommonButton_nOn:TextData.CommonButton_nOff);
			m_aSp_TypeText[i].color = isOn?Color.white:Color.gray;
        }

		sort_UnitType();
    }

	void set_UnitGrade(tk2dUIItem _gradeBtn)
	{
		// Pressing the active sort button flips that sort's direction flag. Pressing another
		// button switches the sort type and keeps that type's stored flag.
		SortType gradeType = SortType.Lv;
		if (_gradeBtn == m_aBtn_Sort[1]) gradeType = SortType.Upgrade;
		else if (_gradeBtn == m_aBtn_Sort[2]) gradeType = SortType.Evolution;
		
		if (gradeType == GameData.UnitListSortType) GameData.UnitListSortFlag[(int)GameData.UnitListSortType] = !GameData.UnitListSortFlag[(int)GameData.UnitListSortType];
		
		GameData.UnitListSortType = gradeType;
		set_UnitGradeBtn();
	}

	void set_UnitGradeBtn()
	{
		bool isOn = false;

		for (int i = 0; i < m_aSp_Sort.Length; i++)
		{
			isOn = i == (int)GameData.UnitListSortType;
			m_aSp_Sort[i].SetSprite(isOn?TextData.CommonButton_nOn:TextData.CommonButton_nOff);
			m_aSp_SortText[i].color = isOn?Color.white:Color.gray;
			m_aSp_SortArrow[i].color = isOn?Color.white : Color.gray;
		}

		for (int i = 0; i < m_aSp_SortArrow.Length; i++)
		{
			// Each sort type's arrow is turned according to its own direction flag, whether or not
			// that type is active.
			m_aSp_SortArrow[i].transform.localRotation = GameData.UnitListSortFlag[i] ? new Quaternion(0, 0, 0, 0) : new Quaternion(0, 0, 180, 0);
		}

		sort_UnitType();
	}

	void sort_UnitType()
	{
		// All cards are first deactivated and moved to x -500. The passes below reposition only
		// the cards they select.
		for( int i = 0; i < m_aUnitList.Count; i++ )
		{
			m_aUnitList[i].transform.localPosition	= new Vector3( -500, 0, 0 );			
			m_aUnitList[i].gameObject.SetActive( false );
		}
		for( int i = 0; i < m_aUnsummonedList.Count; i++ )
		{
			m_aUnsummonedList[i].transform.localPosition	= new Vector3( -500, 0, 0 );			
			m_aUnsummonedList[i].gameObject.SetActive( false );
		}
		
		// Owned cards use the chosen sort type and direction; unsummoned cards are always sorted
		// by index with the flag set to true.
		m_aUnitList.Sort( new UnitListCompare( GameData.UnitListSortType, GameData.UnitListSortFlag[( int ) GameData.UnitListSortType] ) );
		m_aUnsummonedList.Sort( new UnitListCompare( SortType.Index, true ) );
		
		// width is the column (0 or 1), height is the row, and border becomes 1 for rows below the
		// border line.
		int width		= 0;
		int height		= 0;
		int border		= 0;

		List<int> alreadyAdd = new List<int>();

		// First pass: units from the latest gacha draw, in draw order, that pass the job filter.
		// They are recorded in alreadyAdd so the upgraded pass skips them.
		for( int j = 0; j < GameData.GetGatchaNewUnit.Count; j++ )
		{
			for( int i = 0; i < m_aUnitList.Count; i++ )
			{
				if( m_aUnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
				{
					if( m_aUnitList[i].m_TableData.tableID == GameData.GetGatchaNewUnit[j] )
					{
						// After two cards the row wraps: three cards land at (0,0), (1,0) and
						// (0,1). width only grows when a card is placed.
						if( width >= 2 )
						{
							width = 0;
							height++;
						}
						m_aUnitList[i].setUnitCardPosLine( get_Position( width++, height, border), height );
						alreadyAdd.Add(GameData.GetGatchaNewUnit[j]);
					}
				}
			}        		
		}

		// Second pass: unsummoned units whose pieces meet the level-1 evolution requirement.
		for( int i = 0; i < m_aUnitList.Count; i++ )
		{
			if( m_aUnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
			{				
				if( width >= 2 )
				{				
					width = 0;
					height++;
				}
				if( m_aUnitList[i].m_Data.upgradeNum == 0 && m_aUnitList[i].m_Data.piece >= TableDataManager.instance.get_UnitEvolutionTableData( m_aUnitList[i].m_Data.upgradeNum + 1 ).needPieceNum )
				{
					m_aUnitList[i].setUnitCardPosLine( get_Position( width++, height, border), height );
				}
			}
		}

		for( int i = 0; i < m_aUnitList.Count; i++ )
		{
			if( m_aUnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
			{				
				if( width >= 2 )
				{				
					width = 0;
					height++;
				}
				// Third pass: upgraded units, except those already placed by the gacha pass.
				if( m_aUnitList[i].m_Data.upgradeNum != 0 )
				{
					if (alreadyAdd.Contains(m_aUnitList[i].m_TableData.tableID)) continue;
					m_aUnitList[i].setUnitCardPosLine( get_Position( width++, height, border), height );
				}
			}
		}

		bool isBorder = false;
		// Checks whether any filtered unit is still short of pieces; together with unowned units,
		// this decides whether the border section is drawn.
		for( int i = 0; i < m_aUnitList.Count; i++ )
		{
			if( m_aUnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
			{
				if( m_aUnitList[i].m_Data.upgradeNum == 0 && m_aUnitList[i].m_Data.piece < TableDataManager.instance.get_UnitEvolutionTableData( m_aUnitList[i].m_Data.upgradeNum + 1 ).needPieceNum )
				{
					isBorder = true;
					break;
				}
			}
		}
		
		if( isBorder || m_aUnsummonedList.Count != 0 )
		{			
			// A partly filled row is closed, so the section below the border starts at column 0 of
			// a new row.
			if( width != 0 )
			{
				height++;
				width = 0;
			}
			border = 1;

			m_Border.gameObject.SetActive( true );
			// The border is centred between the sections: the first row's y below the border plus
			// (180 + 60) / 2 = 120. At height 2 that is 150 - 360 - 60 + 120 = -150.
			m_Border.transform.localPosition = new Vector3( 0, get_Position( 0, height, border ).y + ( TERM_Y + border * BORDER_SIZE ) / 2.0f, -1.0f );

			for( int i = 0; i < m_aUnitList.Count; i++ )
			{
				if( m_aUnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
				{
					if( width >= 2 )
					{	
						width = 0;
						height++;
					}
					// Units short of pieces come first below the border, followed by the unowned
					// units.
					if( m_aUnitList[i].m_Data.upgradeNum == 0 && m_aUnitList[i].m_Data.piece < TableDataManager.instance.get_UnitEvolutionTableData( m_aUnitList[i].m_Data.upgradeNum + 1 ).needPieceNum )
					{ 
						m_aUnitList[i].setUnitCardPosLine( get_Position( width++, height, border), height );
					}
				}
			}			
			
			for( int i = 0; i < m_aUnsummonedList.Count; i++ )
			{
				if( m_aUnsummonedList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max )
				{
					if( width >= 2 )
					{				
						width = 0;
						height++;
					}				       
					m_aUnsummonedList[i].setUnitCardPosLine( get_Position( width++, height, border), height );
				}
			}
		}
		else
		{
			m_Border.gameObject.SetActive( false );
		}
		
		// Content length is rows × 180, plus 60 when the border is shown, plus a 40 margin. For
		// example, height 2 with the border gives 3 × 180 + 60 + 40 = 640. The scroll is then
		// reset to its start.
		m_ScrollList.ContentLength = ( height + 1 ) * TERM_Y + border * BORDER_SIZE + 40;
		m_ScrollList.Value = 0.0f;
	}
	
	Vector3 get_Position( int _wid, int _line, int _border )
	{		
		// For example, column 1, row 2 below the border gives x = -157 + 314 = 157 and y = 150 -
		// 360 - 60 = -270.
		float x = START_X + _wid * TERM_X;
		float y = START_Y - ( _line * TERM_Y ) - _border * BORDER_SIZE;		
		
		return new Vector3( x, y, -1 );
	}

	void set_UnitList()
	{
		// Three buckets set the card creation order: ready to summon, upgraded, and all others.
		List<UnitData>[] aUnitList = new List<UnitData>[3];
		for( int i = 0; i < 3; i++ )
		{			
			aUnitList[i] = new List<UnitData>();
		}
		     
		foreach( var UnitDataDic in UserMain.instance.get_UnitDataDic )
		{ 
			if( UnitDataDic.Value != null ) 
			{ 
				if( UnitDataDic.Value.upgradeNum == 0 && UnitDataDic.Value.piece >= TableDataManager.instance.get_UnitEvolutionTableData( UnitDataDic.Value.upgradeNum + 1 ).needPieceNum ) aUnitList[0].Add( UnitDataDic.Value );
				else if( UnitDataDic.Value.upgradeNum != 0 ) aUnitList[1].Add( UnitDataDic.Value );
				else aUnitList[2].Add( UnitDataDic.Value );
			}
		}
		
		for( int i = 0; i < 3; i++ )
		{
			for( int j = 0; j < aUnitList[i].Count; j++ )
			{
				// Cards are marked as owned only when upgradeNum is above 0.
				make_Unit( aUnitList[i][j], aUnitList[i][j].upgradeNum > 0 );
			}
		}
		
		foreach( var UnitTableDic in TableDataManager.instance.Dic_UnitTable )
		{			
			// Table entries with an ID of 128 or more never get an unowned card.
			if( UnitTableDic.Value.tableID >= 128 ) continue;
			bool _isNew = true;
			// Linear scan comparing the table key with each owned card's unit table ID.
			for( int i = 0; i < m_aUnitList.Count; i++ )
			{
				if( UnitTableDic.Key == m_aUnitList[i].m_Data.unitTableID )
				{
					_isNew = false;
					break;
				}
			}
			if( _isNew )
			{
				make_Unit( UnitTableDic.Value );
			}
		}

		sort_UnitType();
	}

	void make_Unit( UnitData _data, bool _isHave )
	{
		GameObject _obj = Instantiate( m_UnitPrefab ) as GameObject;
		Unit_CardObj _card = _obj.GetComponent<Unit_CardObj>();
		
		_card.transform.parent		= m_List;
		_card.transform.localScale	= Vector3.one;
		_card.set_UnitData( _data, _isHave );
		
		// Owned cards go into the shared list. During the tutorial each card is also registered
		// under the key 7000 plus its unit table ID.
		m_aUnitList.Add( _card );

		// 하드코딩...제길
		if( TutoManager.instance.IsPlay ) TutoManager.instance.BtnAdd( 7000 + _data.unitTableID, _card.m_UnitCardObj.gameObject );		
	}
	
	void make_Unit( UnitTableData _data )
	{ 
		GameObject _obj = Instantiate( m_UnitPrefab ) as GameObject;
		Unit_CardObj _card = _obj.GetComponent<Unit_CardObj>();
		
		_card.transform.parent		= m_List;
		_card.transform.localScale	= Vector3.one;
		_card.set_UnitData( _data );
		
		// These cards are kept apart from the owned list, and backPopUp releases them separately.
		m_aUnsummonedList.Add( _card );
	}      
	
	public void SetUnitScroll( int _unitIndex )
	{		
		for( int i = 0; i < m_aUnitList.Count; i++ )
		{
			if( m_aUnitList[i].m_Data.unitTableID == _unitIndex )
			{
				if( m_aUnitList[i].Line >= 2 )
				{
					m_ScrollList.Value = ( ( float ) m_aUnitList[i].Line * 2.0f - 1.0f ) / ( float ) ( m_aUnitList.Count + m_aUnsummonedList.Count );
				}
				else
				{
					m_ScrollList.Value = 0;
				}
				break;
			}
		}
	}

    public void TouchUnitCombieBtn()
    {
        PopUpManager.instance.addPopDialog(PopUpUI.UnitCombieBookPopup, null);
    }
}
