/*
 * Ranking screen with main tabs and small tabs. It fetches or reuses rank lists and shows them in
 * a recycled scroll list. Init_InfiniteScroll creates a fixed pool of RankingList_Obj rows once.
 * Choosing a small tab sets its parent tab, then setRanking either reads the cached list or
 * requests it from the server. init_RankList fills the pool from index 0, and UpdateListGraphics
 * moves rows from one end to the other as the view scrolls. m_bUpDateScroll stays false while a
 * list is being rebuilt, so OnScroll does not move rows during that time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Ranking : UIBase
{
	private RankingTabType		m_CurrentTabType;
	
	private RankingSmallTabType		m_CurrentSmallTabType;

	public tk2dSprite[]	m_aTabButtonSp;
	public tk2dSprite[]	m_aTabButtonText;
	
	public tk2dUIItem[]	m_aSubTapBtn;
	public tk2dSprite[]	m_aSubTapSp;
	public tk2dSprite[]	m_aSubTapText;

	public Transform			m_ListTrans;
	public tk2dUIScrollableArea	m_Scroll;
	
	private List<RankingList_Obj>	m_RankingList = new List<RankingList_Obj>();
	
	private int m_nTypeKey;
	public  bool m_bUpDateScroll;
	
    /// <summary>
    /// This array is indexed by the small tab's enum value, so its order must match
    /// RankingSmallTabType.
    /// </summary>
    NetRequest[] RankProtocol = new NetRequest[]{NetRequest.RnRkLiveLst,NetRequest.RnRkLst,NetRequest.MonFPPkLst,NetRequest.PTMonFPPkLst,
	                                             NetRequest.BldAlcFPRk,NetRequest.BldAlcRank};
	
	
	private List<RankingData>	m_allRankingData = new List<RankingData>();
	
	/// <summary>
	/// 140 is the row height, and 190 is the y position of row index 0. Row n sits at 190 - n *
	/// 140.
	/// </summary>
	private float	ListItemHei = 140;
	private int	maxVisibleListItem = 1;
	private float	listStartY = 190;
	
	private int m_nFirstVisibleItemIndex = 0;
	private float m_nScrollOffset = 0;
	private int m_nNowVisibleIndex = 0;
	
	private Vector3 listPos;
	private Vector3 listItemPos;

	public override void BringIn()
	{
		base.BringIn();
		
		UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn(true);
		if( !m_bInit )
		{
			// The requested tab is read once and the link value is then reset to RankBattle, so a
			// later opening does not reuse it.
			m_CurrentTabType = GameData.LinkRankingType;

			GameData.LinkRankingType = RankingTabType.RankBattle;
			
			if(m_CurrentTabType == RankingTabType.Guild)
			{
				m_CurrentSmallTabType = RankingSmallTabType.GuildBattle;
			}
			else
			{
				m_CurrentSmallTabType = RankingSmallTabType.RealTimeRanking;
			}
			
			Init_InfiniteScroll();
			set_TabButton();
			set_SmallTabButton();
			for(int i=0; i<m_aSubTapBtn.Length; i++)
			{
				m_aSubTapBtn[i].OnClickUIItem += set_SmallTab;
			}
		}
		m_bInit = true;
	}
	
	public override void backPopUp()
	{
		base.backPopUp();
		for(int i = 0;i<m_RankingList.Count;i++)
		{
			m_RankingList[i].Release();
		}
	}
	
	private void set_Tab(RankingTabType _type)
	{
		if(_type == m_CurrentTabType) return;
		
		m_CurrentTabType = _type;
		set_TabButton();
	}
	
	private void set_TabButton()
	{
		bool isNowTab = false;
		for (int i = 0; i < m_aTabButtonSp.Length; ++i)
		{
			isNowTab = (i == (int)m_CurrentTabType);
			m_aTabButtonSp[i].SetSprite(TextData.getSpriteName(TextData.CommonButton,(isNowTab)?19:20));
			m_aTabButtonText[i].color = isNowTab?Color.white:Color.gray;
		}
	}
	
	/// <summary>
	/// The clicked button's array index becomes the small tab enum value. A button that matches
	/// none stays RealTimeRanking. The main tab is set before the small-tab check, so the tab
	/// highlight updates even when the small tab is unchanged.
	/// </summary>
	private void set_SmallTab(tk2dUIItem _typeBtn)
	{
		RankingSmallTabType smallTabType = RankingSmallTabType.RealTimeRanking;
		for(int i=0; i<m_aSubTapBtn.Length; i++)
		{
			if(_typeBtn == m_aSubTapBtn[i])
			{
				smallTabType = (RankingSmallTabType)i;
				break;
			}
		}
		
		RankingTabType tabType = RankingTabType.RankBattle;
		
		switch(smallTabType)
		{
			case RankingSmallTabType.AllPower:
			case RankingSmallTabType.PartyPower:
				tabType = RankingTabType.Power;
				break;
			case RankingSmallTabType.GuildPower:
			case RankingSmallTabType.GuildBattle:
				tabType = RankingTabType.Guild;
				break;
		}
		set_Tab(tabType);
		
		if(smallTabType == m_CurrentSmallTabType) return;
		
		m_CurrentSmallTabType = smallTabType;
		set_SmallTabButton();
	}
	
	private void set_SmallTabButton()
	{
		bool isNowTab = false;
		for (int i = 0; i < m_aSubTapBtn.Length; ++i)
		{
			isNowTab = (i == (int)m_CurrentSmallTabType);
			m_aSubTapSp[i].SetSprite(TextData.getSpriteName(TextData.CommonButton,isNowTab?21:22));
			m_aSubTapText[i].color = isNowTab?Color.white:Color.gray;
		}
		setRanking();
	}
	
	private void setRanking()
	{
		m_bUpDateScroll = false;
		
		// For a cached list, the response handler is called with null, which skips the update and
		// only reads the stored list. Otherwise the scroll is hidden until the reply arrives.
		if(RankBattleManager.instance.haveRanking(m_CurrentTabType, m_CurrentSmallTabType))
		{
			reciveRankList(null);
		}
		else
		{
			m_Scroll.gameObject.SetActive(false);
			NetManager.instance.Send_RankList(RankProtocol[(int)m_CurrentSmallTabType],reciveRankList);
		}
	}
	
	private void reciveRankList(Dictionary<string , object> _pData)
	{
		if(_pData != null)
		{
			RankBattleManager.instance.updateRankList(m_CurrentTabType, m_CurrentSmallTabType, _pData);
		}
		m_allRankingData = RankBattleManager.instance.getRankList(m_CurrentTabType, m_CurrentSmallTabType);
		
		init_RankList(m_allRankingData);
		
		m_bUpDateScroll = true;
	}
	
	private void init_RankList(List<RankingData> _pRankList)
	{
		m_Scroll.gameObject.SetActive(true);
		m_Scroll.Value = 0;
		m_nTypeKey = RankBattleManager.instance.getRankKey(m_CurrentTabType, m_CurrentSmallTabType);
		
		float listYNum = 0;
		
		// Every pooled row gets a position, but rows beyond the data count are hidden. For
		// example, 3 entries with 7 rows leaves rows 3 to 6 inactive.
		for(int i=0; i<maxVisibleListItem; i++)
		{
			m_RankingList[i].gameObject.SetActive((i<_pRankList.Count));
			
			listPos.y = listStartY - listYNum;
			m_RankingList[i].transform.localPosition = listPos;
			
			if(i<_pRankList.Count)
			{
				update_RankingListItem(i, i, _pRankList[i]);
			}

			listYNum+=ListItemHei;
		}
		
		m_nFirstVisibleItemIndex = 0;
		m_nScrollOffset = 0;
		// An extra 30 is added past the last row, so 50 entries give a length of 7030.
		m_Scroll.ContentLength = _pRankList.Count * ListItemHei + 30;
	}
	
	
	private void update_RankingListItem(int i,int _nListIndex,RankingData _pData)
	{

		m_RankingList[i].ListIndex = _nListIndex;
		m_RankingList[i].set_Data(_pData, m_nTypeKey);
	}
	
	private void Init_InfiniteScroll()
	{
		// Two more rows than fit in the view. For example, a visible length of 700 gives 5 + 2 = 7
		// rows.
		maxVisibleListItem = Mathf.CeilToInt(m_Scroll.VisibleAreaLength / ListItemHei) + 2;		
		
		GameObject obj = null;
		RankingList_Obj ListObj = null;
		for(int i=0;i<maxVisibleListItem;i++)
		{
			obj =Instantiate(Resources.Load("UI_RH/RankingUI/RankingList_Obj"))as GameObject;
			obj.name = i.ToString();
			ListObj = obj.GetComponent<RankingList_Obj>();
			obj.transform.parent = m_ListTrans;
			m_RankingList.Add(ListObj);
		}
	}
	
	void OnEnable()
	{
		m_Scroll.OnScroll += OnScroll;
	}
	
	void OnDisable()
	{
		m_Scroll.OnScroll -= OnScroll;
	}
	
	void OnScroll(tk2dUIScrollableArea scrollableArea)
	{
		if(m_bUpDateScroll)
			UpdateListGraphics();
	}
	
	private void UpdateListGraphics()
	{
		// The normalized scroll value is converted to a pixel offset. The first visible index is
		// floor(offset / 140), capped so that the last pool row never passes the end of the data.
		// With fewer entries than rows the cap is negative, and nothing moves.
		m_nScrollOffset = m_Scroll.Value * (m_Scroll.ContentLength - m_Scroll.VisibleAreaLength);
		
		m_nNowVisibleIndex = Mathf.Min(Mathf.FloorToInt(m_nScrollOffset / ListItemHei), m_allRankingData.Count-maxVisibleListItem);
		if(m_nNowVisibleIndex >= 0 && m_nNowVisibleIndex <= m_allRankingData.Count-maxVisibleListItem)
		{
			if(m_nFirstVisibleItemIndex != m_nNowVisibleIndex)
			{
				if(m_nFirstVisibleItemIndex < m_nNowVisibleIndex)//올라갈떼
				{
					// Scrolling down moves the row at the top to the bottom. With 7 rows going
					// from index 0 to 2, the row holding 0 moves to 7 and then the row holding 1
					// moves to 8.
					for(int i=m_nFirstVisibleItemIndex+1; i<=m_nNowVisibleIndex; i++)
					{
						listItemMove(m_nFirstVisibleItemIndex,i+maxVisibleListItem-1);
						m_nFirstVisibleItemIndex++;
					}
				}
				else
				{
					// Scrolling up does the reverse. Going from 2 to 0, the row holding 8 moves to
					// 1 and then the row holding 7 moves to 0.
					for(int i=m_nFirstVisibleItemIndex-1; i>=m_nNowVisibleIndex; i--)
					{
						listItemMove(m_nFirstVisibleItemIndex+maxVisibleListItem-1,i);
						m_nFirstVisibleItemIndex--;
					}	
				}
				m_nFirstVisibleItemIndex = m_nNowVisibleIndex;
			}
			
		}
	}
	
	/// <summary>
	/// Finds the pooled row that currently holds nNowIndex, moves it to nNextIndex's y position,
	/// and refills it with that entry's data.
	/// </summary>
	private void listItemMove(int nNowIndex,int nNextIndex)
	{
		for(int i = 0;i<m_RankingList.Count;i++)
		{
			if(m_RankingList[i].ListIndex == nNowIndex)
			{
				listItemPos = m_RankingList[i].transform.localPosition;
				listItemPos.y = 190 - nNextIndex * ListItemHei;
				m_RankingList[i].transform.localPosition = listItemPos;
				update_RankingListItem(i,nNextIndex,m_allRankingData[nNextIndex]);
				break;
			}
		}
	}
	
}
