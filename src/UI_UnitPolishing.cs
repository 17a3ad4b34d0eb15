/*
 * Shows the selected unit's polishing stone count and a scrollable list of polishing items, one
 * for each evolution number. Initialize caches the selected unit, fills the count, and builds the
 * list once. Every item calls Refresh back through its delegate, so the count and all items are
 * redrawn together against the unit selected at that time.
 */
using System.Collections.Generic;
using UnityEngine;


public class UI_UnitPolishing : UI_UnitMainBase
{
	UnitData m_UnitData;
	public TextMesh m_PlsStnText;
	public TextMesh m_PlsStnCnt;
	public GameObject m_PlsStnIcon;
	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ListTr;
	List<UnitPolishingListItem> m_PolishingList = new List<UnitPolishingListItem>();
	Object ResourceObj = null;


	/// <summary>
	/// The first item sits at y 218 and each later one 190 lower: 218, 28, -162 and so on.
	/// </summary>
	private float START_Y = 218.0f;
	private float TERM =  190.0f;
	//--------------------------------------------------------------------------------
	// 초기화..
	//--------------------------------------------------------------------------------
	public override void Initialize()
	{
		m_UnitData = GameData.SelectedUnit;
		// m_UnitData is set just before Refresh, so Refresh sees no change of unit here and keeps
		// the list's scroll position.
		m_PlsStnText.text = TextData.PolishingUIText[0];
		Refresh();
		set_PolishingListItem();
	}
	
	//--------------------------------------------------------------------------------
	// 갱신..
	//--------------------------------------------------------------------------------
	public override void Refresh()
	{
		// The icon follows the digit count, at 26 plus 14 per character; a count of "120" puts it
		// at x 68.
		m_PlsStnCnt.text = (UserMain.instance.get_PolishingTk(1)).ToString();
		m_PlsStnIcon.transform.localPosition = new Vector3(26.0f + (m_PlsStnCnt.text.Length * 14.0f), -16, 0);
		// Scrolling returns to the top only when the selected unit differs from the one shown
		// last.
		if( m_UnitData != GameData.SelectedUnit )
		{
			m_ListTr.transform.localPosition = Vector3.zero;		
		}

		m_UnitData = GameData.SelectedUnit;
		for( int i=0; i<m_PolishingList.Count; ++i )
		{
			m_PolishingList[i].refreshData( m_UnitData );
		}
	}
	
	
	
	private void set_PolishingListItem()
	{
		// The items are built only on the first call; later calls just re-parent and re-place the
		// existing ones.
		if( m_PolishingList.Count == 0 )
		{
			for( int i=DefineClass.SUnitPolishingStar; i<= DefineClass.MAX_UNIT_EVOLUTION_NUM; ++i )
				make_PolishingListItem(i);
		}

		// Indexing item 0 needs the evolution range to produce at least one item.
		TutoManager.instance.BtnAdd( 43, m_PolishingList[0].m_polishingBtn.gameObject);

		for( int i=0; i<m_PolishingList.Count; ++i )
		{
			m_PolishingList[i].transform.parent = m_ListTr;
			m_PolishingList[i].transform.localPosition = new Vector3( 0, START_Y - (i * TERM), -15);
		}
		// Content length is the item count times 190, plus 5; four items give 765.
		m_Scroll.ContentLength = (m_PolishingList.Count * TERM) + 5;
	}
	
	//--------------------------------------------------------------------------------
	// Item 생성..
	//--------------------------------------------------------------------------------
	private void make_PolishingListItem( int _evolNum )
	{
		// The prefab is loaded on first use and cached for every later item.
		if( ResourceObj == null )          
		{
			ResourceObj  = Resources.Load("UI_RH/ListItem/UnitPolishingListItem" );
		}

		GameObject itemObj = Instantiate(ResourceObj) as GameObject;
		UnitPolishingListItem refItem = itemObj.GetComponent<UnitPolishingListItem>();
		refItem.initData( m_UnitData, _evolNum );
		refItem.add_RefreshDel( new voidDel( Refresh));
		m_PolishingList.Add(refItem);
	}
}
