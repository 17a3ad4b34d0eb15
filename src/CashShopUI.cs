/*
 * Runs a four-tab shop screen: a diamond cash shop, two VIP shops and a soul-stone shop. A tab
 * click is mapped to a CashShopType, and set_CashShopType switches the tab visuals by matching the
 * enum value to array indexes. It then calls set_StationList, which hides every list and either
 * builds or re-shows the chosen tab's rows. The soul-stone rows come from the server through
 * ItemListReceiveDel, which rebuilds the grid and sets the reset deadline that Update counts down
 * to. Cash purchases go from listItemClickDel through the platform payment to SendBuyCash, and
 * buyCashResult then updates the VIP display and the bought row.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class CashShopUI : UIBase
{
	/// <summary>
	/// The integer values double as indexes into m_ShopInfoObjArr, m_CashShopTypeObjArr and
	/// m_CashShopBtnBack, so this order must match those arrays.
	/// </summary>
	enum CashShopType{ DiaShop=0, VIPDailyShop=1, VIPLimitShop=2, SoStnShop=3 }
	/// <summary>
	/// Pixel width of the VIP point bar at 100 percent progress; updateVipInfo scales it by the
	/// point ratio.
	/// </summary>
	const float BarWidth = 304f;

	/// <summary>
	/// X of the first card in the horizontal lists; each later card moves TERM to the right, so
	/// index 2 sits at -360 + 520 = 160.
	/// </summary>
	const	float START_X = -360f;
	/// <summary>
	/// Card spacing, also used as the scroll length per card.
	/// </summary>
	const	float TERM = 260f;
	
	public	GameObject			m_VipTitleBack;
	/// <summary>
	/// Next moment the soul-stone list resets; it is moved forward in steps of resetTerm hours.
	/// </summary>
	private DateTime			m_RefreshCheckTime;	
	/// <summary>
	/// Stays false until load_ItemList has computed m_RefreshCheckTime, so Update cannot start a
	/// reload from an unset deadline.
	/// </summary>
	private bool				m_bUpdateFlag = false;
	/// <summary>
	/// Seconds gathered since the last countdown redraw; Update redraws and clears it once it
	/// reaches one second.
	/// </summary>
	private float				fRunTime = 0;
	/// <summary>
	/// Refresh count from the server, used as the key for the current refresh price.
	/// </summary>
	private int					m_nRefreshCount = 0;
	private ShopType			m_ShopType;
	private ShopTableData		m_ShopData;
	public TextMesh				m_RefreshTimeText;
	public	tk2dUIItem			m_RefreshBtn;
	public	tk2dSprite			m_RefreshPriceIcon;
	public	TextMesh			m_RefreshPrice;
	private	CashShopType		m_CashShopType = CashShopType.DiaShop;
	public	tk2dUIItem[]		m_CashShopBtnArr;
	public	GameObject[]		m_ShopInfoObjArr;
	public	GameObject[]		m_CashShopTypeObjArr;
	public	tk2dSprite[]		m_CashShopBtnBack;

	public	TextLabel			m_VipDailyInfoText1;
	public	TextReSize			m_VipDailyInfoText2;
	public	TextLabel			m_VipLimitInfoText;

	public TextMesh				m_MyGradeInfoText;
	public tk2dTextMesh			m_VIPLv;
	public EasyFontTextMesh		m_VIPPoint;
	public tk2dSlicedSprite		m_VIPPointBar;
	public TextLabel			m_NextVIPLv;
	public tk2dUIItem			m_VIPBenefit;
	public GameObject mGuideObject;

	public Transform			m_ListTr;
	public	tk2dUIScrollableArea m_Scroll;


	/// <summary>
	/// Per-tab row caches that live across tab switches; only m_SoulShopList is destroyed and
	/// rebuilt when the server answers.
	/// </summary>
	private	List<CashShopListItem> m_DiaShopList = new List<CashShopListItem>();
	private	List<VIPShopListItem> m_VIPDailyShopList = new List<VIPShopListItem>();
	private	List<VIPShopListItem> m_VIPLimitShopList = new List<VIPShopListItem>();
	private	List<ShopListItem> m_SoulShopList = new List<ShopListItem>();

	const		string		TitleTag_on = "Shop_Titletag_01_on";
	const		string		TitleTag_off = "Shop_Titletag_01_off";


	private CashStoreData m_pCashStoreData = null;

	/// <summary>
	/// The m_bInit guard subscribes the click handlers only once, so a repeated BringIn does not
	/// add them twice; every call still resets the top bar for the current tab and closes open
	/// popups.
	/// </summary>
	public override void BringIn ()
	{
		base.BringIn ();
		UIManager.instance.hide_BotBtn(true);

		if(!m_bInit)
		{
			m_bInit = true;
			set_TextInfo();

			m_VIPBenefit.OnClick += pop_VIPGuide;
			m_RefreshBtn.OnClick += refresh_ItemList;

			for(int i = 0; i < m_CashShopBtnArr.Length; i++ )
			{
				m_CashShopBtnArr[i].OnClickUIItem += cashShopBtnUI;

			}

			updateVipInfo();
			// Builds the current tab (DiaShop on first open) so the screen has content at once.
			set_CashShopType(m_CashShopType);

			EventManager.instance.set_VIPShopData();
		}

		set_TopUI();
		PopUpManager.instance.releaseAllPopUp();
	}

	/// <summary>
	/// Does nothing when already on the diamond tab, so the list is not rebuilt without need.
	/// </summary>
	public void goToGoBellShop()
	{
		if(m_CashShopType == CashShopType.DiaShop)
			return;

		m_CashShopType = CashShopType.DiaShop;
		set_CashShopType(m_CashShopType);
	}

	
	/// <summary>
	/// Only the soul-stone tab shows a different currency set in the top bar; every other tab
	/// shares one.
	/// </summary>
	private void set_TopUI()
	{
		switch(m_CashShopType)
		{
		case CashShopType.SoStnShop:
			UIManager.instance.SetTopUserKind( TopUIType.GoBell_Gold_SvBell );
			break;
		default:
			UIManager.instance.SetTopUserKind( TopUIType.GoBell_Gold_WtBell );
			break;
		}
	}


	/// <summary>
	/// The early return means the countdown and the automatic reload run only while the soul-stone
	/// tab is open.
	/// </summary>
	void Update () {
		if( m_CashShopType != CashShopType.SoStnShop )
			return;

		fRunTime += Time.deltaTime;
		// load_ItemList sets fRunTime to 1, so the first redraw after a load happens on the next
		// frame.
		if(fRunTime >= 1.0F)
		{
			fRunTime = 0;
			TimeSpan timeSpan = m_RefreshCheckTime - TimeManager.instance.Now;
			// Shows days and hours for a day or more, otherwise hours, minutes and seconds.
			if(timeSpan.Days >= 1)
			{
				m_RefreshTimeText.text = string.Format(TextData.StatInfoText[7], string.Format(TextData.TimeText[1], timeSpan.Days, timeSpan.Hours), TextData.TimeText[4]);
			}
			else
			{
				m_RefreshTimeText.text = string.Format(TextData.StatInfoText[19], timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			}

			// The deadline is moved forward before the reload request, so the check does not fire
			// again every second while the server reply is pending.
			if(m_bUpdateFlag && TimeManager.instance.Now >= m_RefreshCheckTime)
			{
				m_RefreshCheckTime = m_RefreshCheckTime.AddHours(m_ShopData.resetTerm);
				backPopUp();
				NetManager.instance.SendLoadItemList (m_ShopType, ItemListReceiveDel);
				PopUpManager.instance.addTimePopDialog(TextData.ShopUIText[1]);
			}
		}
	}

	private void set_TextInfo()
	{
		m_MyGradeInfoText.text = TextData.ShopUIText[14];
		m_VipLimitInfoText.text = TextData.ShopUIText[17];
		m_VipDailyInfoText1.text = TextData.ShopUIText[15];
		m_VipDailyInfoText2.text = TextData.ShopUIText[16];
	}
	/// <summary>
	/// nextLevel is clamped to MaxVIPLv, so at the top level currentLevel equals nextLevel and the
	/// bar stays full with the MAX text.
	/// </summary>
	private	void	updateVipInfo()
	{
		int currentLevel = UserMain.instance.VIPLv;
		int nextLevel = Mathf.Clamp(UserMain.instance.VIPLv+1, 0, TableDataManager.instance.MaxVIPLv);
		int currentPoint = UserMain.instance.VIPPoint;
		int needPoint = TableDataManager.instance.get_VIPTableData(nextLevel).needPoint;
		
		m_VIPLv.text = currentLevel.ToString();
		mGuideObject.SetActive(currentLevel<nextLevel);
		float fVipBarRate = 1;
		float fRealRate = BarWidth * fVipBarRate;
		if(currentLevel >= nextLevel)
		{
			m_VIPPoint.Text = TextData.MAXStr;
		}
		else
		{
			
			m_VIPPoint.Text = string.Format(TextData.StatInfoText[9], currentPoint, needPoint);
			// needPoint must be non-zero here; for example 150 of 600 points gives a rate of 0.25
			// and a bar 76 pixels wide.
			fVipBarRate = ((float)currentPoint / (float)needPoint);
			fRealRate = BarWidth * fVipBarRate;
			
			m_NextVIPLv.text = string.Format(TextData.StatInfoText[0], TextData.FormatText(TextData.ShopUIText[4], needPoint - currentPoint), currentLevel + 1);
		}
		// A bar under 30 pixels is hidden; for example 50 of 600 points gives 25.3 pixels, so no
		// bar is drawn.
		if(fRealRate < 30)
		{
			m_VIPPointBar.gameObject.SetActive(false);
		}
		else
		{
			m_VIPPointBar.gameObject.SetActive(true);
			m_VIPPointBar.dimensions = new Vector2(fRealRate, 34);
		}
	}

	/// <summary>
	/// The button is found by reference against m_CashShopBtnArr; an item that matches none falls
	/// back to DiaShop. Clicking the active tab does nothing.
	/// </summary>
	private	void	cashShopBtnUI(tk2dUIItem _btnType)
	{
		CashShopType curType = CashShopType.DiaShop;

		if(_btnType == m_CashShopBtnArr[0])		curType = CashShopType.DiaShop;
		else if(_btnType == m_CashShopBtnArr[1])	curType = CashShopType.VIPDailyShop;
		else if(_btnType == m_CashShopBtnArr[2])	curType = CashShopType.VIPLimitShop;
		else if(_btnType == m_CashShopBtnArr[3])		curType = CashShopType.SoStnShop;


		if(curType == m_CashShopType )
			return;
		
		m_CashShopType = curType;
		set_CashShopType(m_CashShopType);
	}


	/// <summary>
	/// For each index i in m_CashShopTypeObjArr, the panel, scale and tag sprite at i are switched
	/// on only when i equals the enum value, so the other two arrays must be at least as long.
	/// </summary>
	private	void	set_CashShopType(CashShopType _type)
	{
		m_VipTitleBack.SetActive(_type != CashShopType.SoStnShop);

		for(int i = 0; i < m_CashShopTypeObjArr.Length; i++ )
		{
			bool	bOn = (int)_type == i ? true : false;
			m_ShopInfoObjArr[i].SetActive(bOn);
			m_CashShopTypeObjArr[i].transform.localScale = bOn ? Vector3.one : DefineClass.g0_9Vectro;
			m_CashShopBtnBack[i].SetSprite(bOn ? TitleTag_on : TitleTag_off);
		}



		// The info texts are laid out again each time their tab becomes visible.
		switch(_type)
		{
		case CashShopType.VIPDailyShop:
			m_VipDailyInfoText1.ProcessText();
			m_VipDailyInfoText2.ProcessText();
			break;
		case CashShopType.VIPLimitShop:
			m_VipLimitInfoText.ProcessText();
			break;
		default:
			break;
		}

		set_TopUI();
		set_StationList(_type);
	}


	/// <summary>
	/// Passes buyVIPSpShopDel to the guide popup, so a purchase made there marks the matching
	/// limit-shop row as bought.
	/// </summary>
	private	void	pop_VIPGuide()
	{
		PopupData _popData = new PopupData(string.Empty);
		_popData.set_IntDel(buyVIPSpShopDel);
		PopUpManager.instance.addPopDialog(PopUpUI.VIPBenefitGuide2, _popData);
	}
	/// <summary>
	/// Only the first row whose idx matches is marked; an unknown index changes nothing.
	/// </summary>
	private	void	buyVIPSpShopDel(int _index)
	{
		for(int i = 0; i < m_VIPLimitShopList.Count; i++)
		{
			if(m_VIPLimitShopList[i].idx == _index)
			{
				m_VIPLimitShopList[i].set_BuyFlg(true);
				break;
			}
		}
	}

	#region	ListItemMake

	private void set_StationList(CashShopType _type)
	{
		hide_AllTapList();

		// Resetting to zero first means a tab whose rows are still waiting on the server has
		// nothing to scroll.
		m_Scroll.ContentLength = 0.0f;

		if(_type == CashShopType.DiaShop)
		{
			set_DiaShop();
		}
		else if(_type == CashShopType.VIPDailyShop)
		{
			set_VipDailyShop();
		}
		else if(_type == CashShopType.VIPLimitShop)
		{
			set_VipLimitShop();
		}
		else if(_type == CashShopType.SoStnShop)
		{
			set_SoulShopList();
		}
	}

	private	void	hide_AllTapList()
	{
		for(int i = 0; i < m_DiaShopList.Count; i++ )
			m_DiaShopList[i].gameObject.SetActive(false);
		for(int i = 0; i < m_VIPDailyShopList.Count; i++ )
			m_VIPDailyShopList[i].gameObject.SetActive(false);
		for(int i = 0; i < m_VIPLimitShopList.Count; i++ )
			m_VIPLimitShopList[i].gameObject.SetActive(false);
		for(int i = 0; i < m_SoulShopList.Count; i++ )
			m_SoulShopList[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// Rows are created from VIPSpecialShopList on the first visit only; later visits re-show the
	/// existing rows without reading that list again.
	/// </summary>
	private	void set_VipLimitShop()
	{
		List<VIPShopData> pList = EventManager.instance.VIPSpecialShopList;
		
		if(m_VIPLimitShopList.Count > 0)
		{
			for(int i = 0; i < m_VIPLimitShopList.Count; i++)
			{
				m_VIPLimitShopList[i].gameObject.SetActive(true);
			}
		}
		else
		{
			for(int i = 0; i < pList.Count; i++)
			{
				make_VIPShopListItem(CashShopType.VIPLimitShop, pList[i]);
			}
		}
		
		int nCount = m_VIPLimitShopList.Count;
		for(int i = 0; i < nCount; i++)
		{
			m_VIPLimitShopList[i].transform.localPosition = get_Position(i);
		}
		
		// Cards form one row, so five cards give a length of 5 × 260 = 1300.
		m_Scroll.ContentLength = TERM * nCount;
	}

	private	void set_VipDailyShop()
	{
		List<VIPShopData> pList = EventManager.instance.VIPShopList;
		
		if(m_VIPDailyShopList.Count > 0)
		{
			for(int i = 0; i < m_VIPDailyShopList.Count; i++)
			{
				m_VIPDailyShopList[i].gameObject.SetActive(true);
			}
		}
		else
		{
			for(int i = 0; i < pList.Count; i++)
			{
				make_VIPShopListItem(CashShopType.VIPDailyShop, pList[i]);
			}
		}
		
		int nCount = m_VIPDailyShopList.Count;
		for(int i = 0; i < nCount; i++)
		{
			m_VIPDailyShopList[i].transform.localPosition = get_Position(i);
		}

		m_Scroll.ContentLength = TERM * nCount;
	}

	/// <summary>
	/// The shop type and table row are set on every visit, because Update and the refresh button
	/// read them; the server is asked only when no rows exist yet.
	/// </summary>
	private void set_SoulShopList()
	{
		m_ShopType = ShopType.SoStnShop;
		m_ShopData = TableDataManager.instance.get_ShopTableData(m_ShopType);

		if(m_SoulShopList.Count <= 0)
		{
			NetManager.instance.SendLoadItemList (m_ShopType, ItemListReceiveDel);
		}
		else
		{
			for(int i = 0; i < m_SoulShopList.Count; i++)
			{
				m_SoulShopList[i].gameObject.SetActive(true);
			}

			// Each column holds MAX_HEI rows, so (count + 1) / 2 with integer division counts the
			// columns; five items give 3 columns and 768.
			int nMaxHei = (m_SoulShopList.Count + 1) / MAX_HEI;
			m_Scroll.ContentLength = nMaxHei * WID_TERM;
		}
	}

	/// <summary>
	/// Set only by refresh_ItemList, so the sound plays for a paid refresh and not for a plain
	/// load; every response clears it.
	/// </summary>
	bool		bRefreshSound = false;
	/// <summary>
	/// Handles both load and refresh responses: it applies the currency balance the server reports,
	/// releases and destroys every old row, rebuilds from the data, then calls load_ItemList.
	/// </summary>
	private void ItemListReceiveDel(Dictionary<string, object> data)
	{
		if(bRefreshSound)
		{
			SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
		}
		bRefreshSound = false;
		
		if(data.ContainsKey(JsonKey.ItTp))
		{
			UserMain.instance.updateSeverPoint((MoneyType)JsonDecode.toInt(JsonKey.ItTp, data), JsonDecode.toLong(JsonKey.ItNum, data));
		}
		
		for(int i = 0; i < m_SoulShopList.Count; i++)
		{
			m_SoulShopList[i].Release();
			Destroy (m_SoulShopList[i].gameObject);
		}
		m_SoulShopList.Clear();
		make_ShopList(data);
		load_ItemList();
	}
	
	private void load_ItemList()
	{
		// An empty response sends another load request with this same handler.
		if(m_SoulShopList.Count <= 0)
		{
			NetManager.instance.SendLoadItemList (m_ShopType, ItemListReceiveDel);
		}
		else
		{
			for(int i = 0; i < m_SoulShopList.Count; i++)
			{
				m_SoulShopList[i].gameObject.SetActive(true);
			}

			int nMaxHei = (m_SoulShopList.Count + 1) / MAX_HEI;
			m_Scroll.ContentLength = nMaxHei * WID_TERM;
		}

		int year = TimeManager.instance.Now.Year;
		int month = TimeManager.instance.Now.Month;
		int day = TimeManager.instance.Now.Day;
		// Starts at today's baseTime hour and steps forward by resetTerm hours until the time is
		// at or after now; with baseTime 4, resetTerm 6 and now 13:30 it goes 4:00, 10:00, 16:00.
		m_RefreshCheckTime = new DateTime(year, month, day, m_ShopData.baseTime, 0, 0);
		DateTime now = TimeManager.instance.Now;
		
		while (now > m_RefreshCheckTime)
		{
			m_RefreshCheckTime = m_RefreshCheckTime.AddHours(m_ShopData.resetTerm);
		}

		m_bUpdateFlag = true;
		fRunTime = 1;

		m_RefreshPriceIcon.SetSprite(TextData.UserPointSpriteName[(int)m_ShopData.resetType]);
		// The refresh price depends on how many refreshes have already been made.
		m_RefreshPrice.text = m_ShopData.get_ResetNum(m_nRefreshCount).ToString();
	}

	/// <summary>
	/// Expects RsCnt plus an ItemLst dictionary whose Data entry is a list of rows;
	/// ShopListItem.set_Data parses each row by position.
	/// </summary>
	private void make_ShopList(Dictionary<string, object> data)
	{
		m_nRefreshCount = JsonDecode.toInt(JsonKey.RsCnt, data);
		Dictionary<string, object> dic = JsonDecode.toDic(JsonKey.ItemLst, data);
		List<object> listdata = JsonDecode.toList(JsonKey.Data, dic);
		
		for(int i = 0; i < listdata.Count; i++)
		{
			make_ShopListItem((List<object>)listdata[i]);
		}
		set_ShopList();
	}

	private void set_ShopList()
	{
		// After sorting with ShopListItemCompare, rows fill columns first, two per column: index 3
		// goes to column 1 and row 1, at x -366 + 256 = -110 and y 97 - 194 = -97.
		m_SoulShopList.Sort(new ShopListItemCompare());
		Vector3 pos = Vector3.zero;
		for(int i = 0; i < m_SoulShopList.Count; i++)
		{
			int nHei = i % MAX_HEI;
			int nWid = i / MAX_HEI;
			pos = START_POS;
			pos.x += nWid * WID_TERM;
			pos.y += nHei * (-HEI_TERM);
			
			m_SoulShopList[i].transform.localPosition = pos;
		}

		int nMaxHei = (m_SoulShopList.Count + 1) / MAX_HEI;
		m_Scroll.ContentLength = nMaxHei * WID_TERM;
	}

	private void make_ShopListItem(List<object> _pData)
	{
		GameObject ItemListPrefab = Instantiate(Resources.Load("UI_RH/ShopUI/ShopListItem")) as GameObject;
		ShopListItem ListItem = ItemListPrefab.GetComponent<ShopListItem>();
		ListItem.transform.parent = m_ListTr;
		ListItem.set_Data(m_ShopType, _pData, delete_EventItemList);
		m_SoulShopList.Add (ListItem);
	}

	/// <summary>
	/// Called by a row whose event item the server reports as gone; it removes the first row with
	/// the same shopIDX and lays out the grid again.
	/// </summary>
	private void delete_EventItemList (ShopListItem _item)
	{
		for(int i = 0; i < m_SoulShopList.Count; i++)
		{
			if(m_SoulShopList[i].shopIDX == _item.shopIDX)
			{
				m_SoulShopList[i].Release();
				Destroy(m_SoulShopList[i].gameObject);
				m_SoulShopList.Remove(m_SoulShopList[i]);
				break;
			}
		}
		
		set_ShopList();
	}

	
	
	private const float WID_TERM = 256.0f;
	private const float HEI_TERM = 194.0f;
	private const int	MAX_HEI = 2;

	/// <summary>
	/// Top-left slot of the soul-stone grid, from which set_ShopList offsets every row.
	/// </summary>
	private Vector3	START_POS = new Vector3(-366,97,0);
	
	private void make_VIPShopListItem(CashShopType _type, VIPShopData _data)
	{
		GameObject ItemListPrefab = Instantiate(Resources.Load("UI_RH/ShopUI/VIPShopListItem")) as GameObject;
		VIPShopListItem ListItem = ItemListPrefab.GetComponent<VIPShopListItem>();
		ListItem.transform.parent = m_ListTr;
		ListItem.set_Data(_data);

		// The daily type goes to the daily list; any other type goes to the limit list.
		if(_type == CashShopType.VIPDailyShop)
			m_VIPDailyShopList.Add(ListItem);
		else
			m_VIPLimitShopList.Add(ListItem);
	}

	
	/// <summary>
	/// The first visit builds rows in two passes so that MonthPay items come first; the second pass
	/// adds everything except MonthPay, GrowPay, PackageCash and LevelPackage, in the dictionary's
	/// enumeration order.
	/// </summary>
	private	void	set_DiaShop()
	{
		if(m_DiaShopList.Count > 0)
		{
			for(int i = 0; i < m_DiaShopList.Count; i++ )
			{
				m_DiaShopList[i].gameObject.SetActive(true);
			}
		}
		else
		{
			foreach(KeyValuePair<int, CashStoreData> _table in TableDataManager.instance.Dic_CashStoreTable)
			{
				if(_table.Value.itemType == MoneyType.MonthPay)
					make_ListItem(_table.Value);
			}
			foreach(KeyValuePair<int, CashStoreData> _table in TableDataManager.instance.Dic_CashStoreTable)
			{
				if(_table.Value.itemType == MoneyType.MonthPay)	continue;
				if(_table.Value.itemType == MoneyType.GrowPay)	continue;
				if(_table.Value.itemType == MoneyType.PackageCash)	continue;
				if(_table.Value.itemType == MoneyType.LevelPackage)	continue;
				make_ListItem(_table.Value);
			}
			
			updateListItemPos();
		}
		
		m_Scroll.ContentLength = TERM * m_DiaShopList.Count;
	}

	private	void	make_ListItem(CashStoreData _pData)
	{
		GameObject ItemListPrefab = Instantiate(Resources.Load("UI_RH/ShopUI/CashShopListItem")) as GameObject;
		CashShopListItem ListItem = ItemListPrefab.GetComponent<CashShopListItem>();
		ListItem.transform.parent = m_ListTr;
		ListItem.set_Data(_pData, listItemClickDel);
		m_DiaShopList.Add(ListItem);
	}

	private	void updateListItemPos()
	{
		for(int i = 0; i < m_DiaShopList.Count; i++)
		{
			m_DiaShopList[i].transform.localPosition = get_Position(i);
		}
	}

	#endregion

	/// <summary>
	/// A MonthPay item asks for confirmation only when the current subscription has ended, and does
	/// nothing while one is active; other items go straight to payment.
	/// </summary>
	private void listItemClickDel( CashStoreData _pData )
	{
		m_pCashStoreData = _pData;

		if(m_pCashStoreData.itemType == MoneyType.MonthPay)
		{
			if(TimeManager.instance.ParseExact(UserMain.instance.monthPayEndTime) < TimeManager.instance.Now)
			{
				PopupData _popData = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.StatInfoText[21], string.Format(TextData.PopUpText[51], m_pCashStoreData.itemName), string.Format(TextData.PopUpText[52], m_pCashStoreData.itemCount, GameData.MonthPayRewardNum, 30)), paymentPopUpResultDel);
				PopUpManager.instance.addPopDialog (PopUpUI.NormalPop, _popData);
			}
		}
		else
		{
			paymentPopUpResultDel(PopResult.Yes, null);
		}
	}
	
	/// <summary>
	/// Skipped while a platform payment is pending; input stays off and the connecting indicator
	/// stays on until paymentResultDel runs.
	/// </summary>
	void paymentPopUpResultDel(PopResult _result,object _param)
	{
		if(_result != PopResult.Yes)	return;


		if(!PlatformManager.instance.isPaymentWait && m_pCashStoreData != null)
		{
			SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
			UIManager.instance.showNetConnecting(true);
			tk2dUIManager.Instance.inputEnabled = false;

			PlatformManager.instance.payment(m_pCashStoreData.productID,UserMain.instance.make_Payload(0, (int)m_pCashStoreData.itemType, m_pCashStoreData.itemID),paymentResultDel);
		}
	}
	
	/// <summary>
	/// Turns input back on whatever the outcome; on success param is a JSON array whose first two
	/// elements are sent to the server.
	/// </summary>
	private void paymentResultDel(bool sucess, string param)
	{
		UIManager.instance.showNetConnecting(false);
		tk2dUIManager.Instance.inputEnabled = true;

		if(sucess)
		{
			List<object> buyList = (List<object>)Json.Deserialize (param);
			NetManager.instance.SendBuyCash(0, buyList[0].ToString(), buyList[1].ToString(),  buyCashResult);
		}
	}
	void buyCashResult(Dictionary<string, object> _data)
	{

		// Consumes the store product so it can be bought again.
		GoogleIAB.consumeProduct(m_pCashStoreData.productID);
		
		int currentLevel = UserMain.instance.VIPLv;

		UserMain.instance.set_UserData(_data, true);
		updateVipInfo();
		
		int nextLevel = UserMain.instance.VIPLv;
		// One level-up popup is queued for each level gained, highest first; going from 2 to 4
		// queues level 4 and then level 3.
		if(nextLevel > currentLevel)
		{
			for(int i = nextLevel; i > currentLevel; i--)
			{
				PopupData data = new PopupData(string.Empty);
				data.set_Object(i);
				PopUpManager.instance.addPopDialog (PopUpUI.VipLevelUpPopup, data);
			}
		}

		if(m_pCashStoreData.itemType != MoneyType.MonthPay)
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[63], true);
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[64], true);
		}
		EventManager.instance.update_BuyCashEventBuyFlag(m_pCashStoreData.itemType, m_pCashStoreData.itemID, 1);
		refresh_ListItem();
		UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

		ThirdPartyManager.instance.payment(m_pCashStoreData.productID);
	}

	/// <summary>
	/// Rows are matched to the purchase by reference to the same CashStoreData.
	/// </summary>
	private void refresh_ListItem()
	{
		for(int i = 0; i < m_DiaShopList.Count; i++)
		{
			if(m_DiaShopList[i].cashData == m_pCashStoreData)
			{
				m_DiaShopList[i].refreshData();
			}
		}
		
		updateListItemPos();
	}

	private	Vector3	get_Position(int _idx)
	{
		return new Vector3(START_X + (TERM * _idx), 0.0f, 0.0f);
	}

	private void hide_StationList()
	{
		for(int i = 0; i < m_DiaShopList.Count; i++ )
		{
			m_DiaShopList[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Refreshes only when the player holds enough of resetType for the current price; the flag
	/// makes the response play a sound.
	/// </summary>
	private	void	refresh_ItemList()
	{
		if(UserMain.instance.checkPlayerPoint(m_ShopData.resetType, m_ShopData.get_ResetNum(m_nRefreshCount)))
		{
			bRefreshSound = true;
			NetManager.instance.SendRefreshItemList(m_ShopType, ItemListReceiveDel);
		}
	}
}
