using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 상점 화면. GameData.SelectedShopType 의 물품을 ShopListItem 으로 보인다. 로비 상점 버튼처럼 상점을
/// 고르지 않고 열면 일반 상점이다. 상점 표에 갱신 주기(resetTerm)가 있으면 그 시각에 목록을 새로 받고,
/// 갱신 버튼은 표의 갱신 재화와 가격으로 목록을 새로 산다.
/// </summary>
public class LobbyShopUI : UIBase
{
	public TextMesh				m_ShopNameText;
	public TextMesh				m_RefreshTimeText;
	public tk2dUIItem			m_RefreshBtn;
	public tk2dSprite			m_RefreshPriceIcon;
	public TextMesh				m_RefreshPrice;
	public Transform			m_ListTr;
	public tk2dUIScrollableArea	m_Scroll;

	private ShopType			m_ShopType;
	private ShopTableData		m_ShopData;
	private List<ShopListItem>	m_ShopList = new List<ShopListItem>();
	private int					m_nRefreshCount = 0;
	private DateTime			m_RefreshCheckTime;
	private bool				m_bUpdateFlag = false;
	private float				fRunTime = 0;
	private bool				bRefreshSound = false;

	// 두 줄씩 열로 놓는다 (CashShopUI 의 정수 상점과 같은 배치)
	private const float WID_TERM = 256.0f;
	private const float HEI_TERM = 194.0f;
	private const int	MAX_HEI = 2;
	private Vector3	START_POS = new Vector3(-366,97,0);

	public override void BringIn()
	{
		base.BringIn();
		UIManager.instance.hide_BotBtn(true);

		if(!m_bInit)
		{
			m_bInit = true;
			m_RefreshBtn.OnClick += refresh_ItemList;
			set_Shop();
		}
		else if(GameData.SelectedShopType != ShopType.None)
		{
			// 열려 있던 상점 화면에 다른 상점을 골라 다시 들어온 경우
			set_Shop();
		}

		set_TopUI();
	}

	/// <summary>
	/// 고른 상점은 한 번만 쓰고 지운다. 다음에 고르지 않고 열면 일반 상점이다.
	/// </summary>
	private void set_Shop()
	{
		m_ShopType = GameData.SelectedShopType == ShopType.None ? ShopType.NormalShop : GameData.SelectedShopType;
		GameData.SelectedShopType = ShopType.None;
		m_ShopData = TableDataManager.instance.get_ShopTableData(m_ShopType);

		m_ShopNameText.text = TextData.ShopTypeText[(int)m_ShopType];

		// 갱신 주기가 없는 상점은 갱신하지 않는다.
		bool bRefresh = m_ShopData.resetTerm > 0;
		m_RefreshBtn.gameObject.SetActive(bRefresh);
		m_RefreshTimeText.gameObject.SetActive(bRefresh);
		m_bUpdateFlag = false;

		release_ShopList();
		NetManager.instance.SendLoadItemList(m_ShopType, ItemListReceiveDel);
	}

	/// <summary>
	/// 상단 바에는 그 상점에서 쓰는 코인을 보인다.
	/// </summary>
	private void set_TopUI()
	{
		switch(m_ShopType)
		{
		case ShopType.GuildShop:
			UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_BlkCo);
			break;
		case ShopType.EvdafenShop:
			UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_RedCo);
			break;
		case ShopType.RankShop:
			UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_ActPw);
			break;
		default:
			UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
			break;
		}
	}

	void Update()
	{
		if(!m_bUpdateFlag)
			return;

		fRunTime += Time.deltaTime;
		if(fRunTime >= 1.0F)
		{
			fRunTime = 0;
			TimeSpan timeSpan = m_RefreshCheckTime - TimeManager.instance.Now;
			if(timeSpan.Days >= 1)
			{
				m_RefreshTimeText.text = string.Format(TextData.StatInfoText[7], string.Format(TextData.TimeText[1], timeSpan.Days, timeSpan.Hours), TextData.TimeText[4]);
			}
			else
			{
				m_RefreshTimeText.text = string.Format(TextData.StatInfoText[19], timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			}

			if(TimeManager.instance.Now >= m_RefreshCheckTime)
			{
				// 갱신 시각이 되면 새 목록을 받는다.
				m_bUpdateFlag = false;
				NetManager.instance.SendLoadItemList(m_ShopType, ItemListReceiveDel);
				PopUpManager.instance.addTimePopDialog(TextData.ShopUIText[1]);
			}
		}
	}

	/// <summary>
	/// 목록 요청과 갱신 요청의 답. 있던 물품은 모두 버리고 받은 목록으로 다시 만든다.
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
			// 갱신 값을 치른 재화의 남은 양
			UserMain.instance.updateSeverPoint((MoneyType)JsonDecode.toInt(JsonKey.ItTp, data), JsonDecode.toLong(JsonKey.ItNum, data));
		}

		release_ShopList();

		m_nRefreshCount = JsonDecode.toInt(JsonKey.RsCnt, data);
		Dictionary<string, object> dic = JsonDecode.toDic(JsonKey.ItemLst, data);
		List<object> listdata = JsonDecode.toList(JsonKey.Data, dic);
		for(int i = 0; i < listdata.Count; i++)
		{
			make_ShopListItem((List<object>)listdata[i]);
		}
		set_ShopList();

		if(m_ShopData.resetTerm > 0)
			set_RefreshTime();
	}

	/// <summary>
	/// 다음 갱신 시각: 오늘 baseTime 부터 resetTerm 시간씩 더해 지금을 넘는 첫 시각.
	/// </summary>
	private void set_RefreshTime()
	{
		DateTime now = TimeManager.instance.Now;
		m_RefreshCheckTime = new DateTime(now.Year, now.Month, now.Day, m_ShopData.baseTime, 0, 0);
		while (now >= m_RefreshCheckTime)
		{
			m_RefreshCheckTime = m_RefreshCheckTime.AddHours(m_ShopData.resetTerm);
		}

		m_bUpdateFlag = true;
		fRunTime = 1;

		m_RefreshPriceIcon.SetSprite(TextData.UserPointSpriteName[(int)m_ShopData.resetType]);
		m_RefreshPrice.text = m_ShopData.get_ResetNum(m_nRefreshCount).ToString();
	}

	private void make_ShopListItem(List<object> _pData)
	{
		GameObject ItemListPrefab = Instantiate(Resources.Load("UI_RH/ShopUI/ShopListItem")) as GameObject;
		ShopListItem ListItem = ItemListPrefab.GetComponent<ShopListItem>();
		ListItem.transform.parent = m_ListTr;
		ListItem.transform.localScale = Vector3.one;
		ListItem.set_Data(m_ShopType, _pData, delete_EventItemList);
		m_ShopList.Add(ListItem);
	}

	private void set_ShopList()
	{
		m_ShopList.Sort(new ShopListItemCompare());
		Vector3 pos = Vector3.zero;
		for(int i = 0; i < m_ShopList.Count; i++)
		{
			int nHei = i % MAX_HEI;
			int nWid = i / MAX_HEI;
			pos = START_POS;
			pos.x += nWid * WID_TERM;
			pos.y += nHei * (-HEI_TERM);

			m_ShopList[i].transform.localPosition = pos;
		}

		int nMaxHei = (m_ShopList.Count + 1) / MAX_HEI;
		m_Scroll.ContentLength = nMaxHei * WID_TERM;
	}

	/// <summary>
	/// 기간이 끝난 이벤트 물품을 목록에서 뺀다.
	/// </summary>
	private void delete_EventItemList(ShopListItem _item)
	{
		for(int i = 0; i < m_ShopList.Count; i++)
		{
			if(m_ShopList[i].shopIDX == _item.shopIDX)
			{
				m_ShopList[i].Release();
				Destroy(m_ShopList[i].gameObject);
				m_ShopList.RemoveAt(i);
				break;
			}
		}

		set_ShopList();
	}

	private void release_ShopList()
	{
		for(int i = 0; i < m_ShopList.Count; i++)
		{
			m_ShopList[i].Release();
			Destroy(m_ShopList[i].gameObject);
		}
		m_ShopList.Clear();
	}

	/// <summary>
	/// 지금까지 갱신한 횟수에 따른 가격을 낼 수 있을 때만 갱신한다.
	/// </summary>
	private void refresh_ItemList()
	{
		if(UserMain.instance.checkPlayerPoint(m_ShopData.resetType, m_ShopData.get_ResetNum(m_nRefreshCount)))
		{
			bRefreshSound = true;
			NetManager.instance.SendRefreshItemList(m_ShopType, ItemListReceiveDel);
		}
	}

	public override void backPopUp()
	{
		base.backPopUp();
		release_ShopList();
	}
}
