/*
 * One row of a VIP shop list: set_Data copies a VIPShopData entry into fields, lays out its reward
 * icons and sets the buy button from BuyFlg. A press on the button counts as a tap only if the
 * pointer stays within 20 units horizontally until release. A tap runs pop_BuyItem, which checks
 * the buy flag, VIP level and currency before asking for confirmation and sending the purchase.
 * BuyItemReceive then marks the row bought, writes the server's new totals into UserMain, shows a
 * gained-items popup and chains one unit popup per queued entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPShopListItem : MonoBehaviour
{
    /// <summary>
    /// Icons are 76 apart, three per row.
    /// </summary>
    const float TERM = 76f;
    const int MAX_WIDTH = 3;

    public TextMesh m_OriPriceText;
    public Transform m_ItemIconTr;
    public TextLabel m_NeedVIPLv;
    public GameObject m_Price;
    public tk2dSprite m_PriceIcon;
    public TextMesh m_PriceText;
    public tk2dUIItem m_BuyBtn;
    public tk2dSlicedSprite m_BtnSp;
    public TextMesh m_BtnText;
    public GameObject m_CheckImg;
    public TextMesh m_oriPriceText;
    public GameObject m_arrowObj;

    VIPShopData m_VIPShopData;
    ShopType m_ShopType;

    /// <summary>
    /// ShopIdx serves three roles: the VIP level shown as required, the level compared in
    /// pop_BuyItem, and the index sent with the purchase request.
    /// </summary>
    int m_nListItemIDX;
    MoneyType m_NeedGoodsType;
    int m_nNeedGoodsNum;
    int m_nBuyFlag;  // 1 : 구매가능 / 0 : 이미 구매함
    /// <summary>
    /// Set on press and cleared once the pointer drifts too far, so a scroll drag over the button
    /// does not buy.
    /// </summary>
    bool bTouch;
    Vector3 touchStartPos;

    Object ItemIconObj;
    List<Item_IconObj> m_ItemList = new List<Item_IconObj>();

    /// <summary>
    /// Queue of unit popup entries shown one at a time; entries are appended on each purchase and
    /// the index only moves forward.
    /// </summary>
    int GetUnitListIDX = 0;
    List<List<object>> GetUnitList = new List<List<object>>();

    public int idx
    {
        get { return m_nListItemIDX; }
    }

    void Start()
    {
        m_BuyBtn.OnDown += Touch_Down;
        m_BuyBtn.OnRelease += Touch_Release;
    }

    /// <summary>
    /// Touch_Move is hooked to input updates only for the duration of a press.
    /// </summary>
    void Touch_Down()
    {
        bTouch = true;
        touchStartPos = Input.mousePosition;
        tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
    }

    void Touch_Move()
    {
        if (bTouch)
        {
            float movePos = Mathf.Abs(touchStartPos.x - Input.mousePosition.x);
            // E.g. a press at x = 100 dragged to x = 125 moves 25 and cancels the tap.
            if (movePos >= 20)
                bTouch = false;
        }
    }

    void Touch_Release()
    {
        // The handler is removed before the tap check, so a cancelled press also stops tracking
        // moves.
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
        if (bTouch)
        {
            pop_BuyItem();
        }
    }

    /// <summary>
    /// Must run before any tap, since pop_BuyItem and BuyItem read the fields filled here.
    /// </summary>
    public void set_Data(VIPShopData _data)
    {
        m_BtnText.text = TextData.ShopUIText[19];
        m_OriPriceText.text = TextData.ShopUIText[18];

        m_VIPShopData = _data;

        m_ShopType = m_VIPShopData.ShopType;
        m_nListItemIDX = m_VIPShopData.ShopIdx;
        m_NeedGoodsType = (MoneyType)m_VIPShopData.ItTp;
        m_nNeedGoodsNum = m_VIPShopData.ItNum;
        m_nBuyFlag = m_VIPShopData.BuyFlg;
        //원가 추가
        m_oriPriceText.text = m_VIPShopData.VwCh.ToString();

        for (int ii = 0; ii < m_VIPShopData.GetItemList.Count; ++ii)
        {
            make_ItemIcon(m_VIPShopData.GetItemList[ii], ii, m_VIPShopData.GetItemList.Count);
        }

        m_NeedVIPLv.text = string.Format( TextData.GlovalText[31], m_nListItemIDX);

        set_BuyBtn();
    }

    /// <summary>
    /// Flag 1 shows the price with a currency sprite indexed by the MoneyType value; otherwise the
    /// disabled sprite, label and check mark appear and the price and arrow are hidden.
    /// </summary>
    void set_BuyBtn()
    {
        if (m_nBuyFlag == 1)
        {
			m_BtnSp.SetSprite(TextData.CommonButton_02_off);
            m_BtnText.gameObject.SetActive(false);
            m_PriceIcon.SetSprite(TextData.UserPointSpriteName[(int)m_NeedGoodsType]);
            m_PriceText.text = m_nNeedGoodsNum.ToString();
        }
        else
        {
			m_BtnSp.SetSprite(TextData.CommonButton_Disable);
            m_BtnText.gameObject.SetActive(true);
        }

        //원가픽스
        m_Price.gameObject.SetActive(m_nBuyFlag == 1);
        m_CheckImg.gameObject.SetActive(!(m_nBuyFlag == 1));
        m_arrowObj.SetActive(m_nBuyFlag == 1);
    }

    void make_ItemIcon(GetItemData _data, int _idx, int _maxCount)
    {
        Item_IconObj newObj = UIManager.instance.MakeItemIconObj(m_ItemIconTr, get_Position(_idx, _maxCount));
        newObj.transform.localScale = DefineClass.g0_75Vector;
        newObj.set_IconData(_data.itemIconType, _data.itemID);
        newObj.set_HaveNum((int)_data.itemCount);
        m_ItemList.Add(newObj);
    }

    /// <summary>
    /// Two rows appear only when there are more than three icons. With five icons, indexes 0 to 2
    /// sit at y = 38 with x = -76, 0, 76, and indexes 3 and 4 move half a step right to x = -38, 38
    /// at y = -38.
    /// </summary>
    Vector3 get_Position(int _idx, int _maxCount)
    {
        int xIdx = _idx % MAX_WIDTH;
        int yIdx = _idx / MAX_WIDTH;

        float xpos = -TERM;
        float ypos = 0f;

        if (_maxCount > 3)
            ypos = 38;

        if (_idx >= 3)
            xpos += 38;

        return new Vector3(xpos + (xIdx * TERM), ypos + (yIdx * -TERM), 0f);
    }

    /// <summary>
    /// Already bought and a too-low VIP level each open a timed dialog; if checkPlayerPoint returns
    /// false, no dialog is opened here.
    /// </summary>
    void pop_BuyItem()
    {
        if (m_nBuyFlag == 0)
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[30], true);
        else if (UserMain.instance.VIPLv < m_nListItemIDX)
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[29], true);
        else if (UserMain.instance.checkPlayerPoint(m_NeedGoodsType, m_nNeedGoodsNum))
        {
            PopupData popData = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.PopUpText[28], m_nNeedGoodsNum), BuyItem);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popData);
        }
    }

    /// <summary>
    /// Only a Yes answer sends the purchase; the reply arrives in BuyItemReceive.
    /// </summary>
    void BuyItem(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            NetManager.instance.SendBuyVIPItem(m_ShopType, m_nListItemIDX, BuyItemReceive);
        }
    }

    /// <summary>
    /// The row is marked bought locally first, and VIPSpecialShop purchases are also reported to
    /// EventManager before the paid currency is updated from ItTp and ItNum.
    /// </summary>
    void BuyItemReceive(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Star_result);
        set_BuyFlg(true);

        if (m_ShopType == ShopType.VIPSpecialShop)
        { 
            EventManager.instance.set_BuyVIPSpShop(m_nListItemIDX);
        }
        
        UserMain.instance.updateSeverPoint((MoneyType)JsonDecode.toInt(JsonKey.ItTp, data), JsonDecode.toLong(JsonKey.ItNum, data));
		

		List<GetItemData> getItemdataList = new List<GetItemData>();

		//코스트 증가..
		if(data.ContainsKey(JsonKey.SoStn))
		{
			//sc.foremanStone [[2,282,280]]
			List<object> list = JsonDecode.toList(JsonKey.SoStn, data);
			// Each entry holds an id and the new total; the gain shown is that total minus the
			// count held before the update, so 280 held and 282 received shows 2.
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				int equipID 	= System.Convert.ToInt32(cList[0]);
				int getItemCnt  = System.Convert.ToInt32(cList[1]);

				long diffValue = getItemCnt - UserMain.instance.get_ItemCount(MoneyType.SoStn, equipID);
				UserMain.instance.updateSeverPoint(MoneyType.SoStn, equipID, getItemCnt);
				GetItemData equip_GetItemdata = new GetItemData(MoneyType.SoStn, equipID, diffValue);
				getItemdataList.Add(equip_GetItemdata);
			}
		}
		// Same total-to-gain pattern, applied to promotion materials.
		if(data.ContainsKey(JsonKey.PmtMtrLst))
		{
			//sc.promotionMaterials [[3,322,986],[1,323,931],[4,324,560]]
			List<object> list = JsonDecode.toList(JsonKey.PmtMtrLst, data);
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				int equipID 	= System.Convert.ToInt32(cList[0]);
				int getItemCnt 	= System.Convert.ToInt32(cList[1]);

				long diffValue = getItemCnt - UserMain.instance.get_ItemCount(MoneyType.PmtMtr, equipID);
				UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, equipID, getItemCnt);
				GetItemData equip_GetItemdata = new GetItemData(MoneyType.PmtMtr, equipID, diffValue);
				getItemdataList.Add(equip_GetItemdata);
			}
		}
		// Same pattern, applied to upgrade materials.
		if(data.ContainsKey(JsonKey.UpMtrLst))
		{
			//sc.upgradeMaterials : [[4,2168,999],[2,2169,552],[2,2170,575],[6,2171,21]]
			List<object> list = JsonDecode.toList(JsonKey.UpMtrLst, data);
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				int equipID 	= System.Convert.ToInt32(cList[0]);
				int getItemCnt  = System.Convert.ToInt32(cList[1]);

				long diffValue = getItemCnt - UserMain.instance.get_ItemCount(MoneyType.UpMtr, equipID);
				UserMain.instance.updateSeverPoint(MoneyType.UpMtr, equipID, getItemCnt);
				GetItemData equip_GetItemdata = new GetItemData(MoneyType.UpMtr, equipID, diffValue);
				getItemdataList.Add(equip_GetItemdata);
			}
		}
		// Same pattern, applied to other items.
		if(data.ContainsKey(JsonKey.EtcItLst))
		{
			//sc.item [[1,535,2644],[2,536,2850],[3,537,990],[4,545,5788],[5,548,623]]
			List<object> list = JsonDecode.toList(JsonKey.EtcItLst, data);
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				int equipID 	= System.Convert.ToInt32(cList[0]);
				int getItemCnt  = System.Convert.ToInt32(cList[1]);

				long diffValue = getItemCnt - UserMain.instance.get_ItemCount(MoneyType.EtcIt, equipID);
				UserMain.instance.updateSeverPoint(MoneyType.EtcIt, equipID, getItemCnt);
				GetItemData equip_GetItemdata = new GetItemData(MoneyType.EtcIt, equipID, diffValue);
				getItemdataList.Add(equip_GetItemdata);
			}
		}
		// Entries are a currency type and a new total, recorded with item id 0.
		if(data.ContainsKey(JsonKey.Goods))
		{
			//sc.goods : [[1,93600],[2,4600],[4,300],[9,30]]
			List<object> list = JsonDecode.toList(JsonKey.Goods, data);
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				MoneyType equipType = (MoneyType)System.Convert.ToInt32(cList[0]);
				long getItemCnt  = System.Convert.ToInt64(cList[1]);

				long diffValue = getItemCnt - UserMain.instance.get_ItemCount(equipType, 0);
				UserMain.instance.updateSeverPoint(equipType, getItemCnt);
				GetItemData equip_GetItemdata = new GetItemData(equipType, 0, diffValue);
				getItemdataList.Add(equip_GetItemdata);
			}
		}
		// Units are added through set_NewUnit and listed with a count of 0; each entry needs at
		// least three elements, because the third is set to 0 before it is queued for the unit
		// popup.
		if(data.ContainsKey(JsonKey.MonLst))
		{
			List<object> list = JsonDecode.toList(JsonKey.MonLst, data);
			for (int ii = 0;ii < list.Count;++ii)
			{
				List<object> cList = (List<object>)list[ii];
				int equipID 	= System.Convert.ToInt32(cList[0]);				
				int getItemCnt  = System.Convert.ToInt32(cList[1]);
				
				UserMain.instance.set_NewUnit(equipID, getItemCnt);

				GetItemData equip_GetItemdata = new GetItemData(MoneyType.Mon, equipID,0);
				getItemdataList.Add(equip_GetItemdata);
				
				cList[2] = 0;
				GetUnitList.Add(cList);
 			}
		}
		// These entries are queued for unit popups without any change.
		if(data.ContainsKey(JsonKey.SoStnLog))
		{
            List<object> list = JsonDecode.toList(JsonKey.SoStnLog, data);
			
			for (int ii = 0;ii < list.Count;++ii)
			{
				GetUnitList.Add((List<object>)list[ii]);
			}
		}

        {
            // The gained-items popup is requested first, then the first queued unit popup.
            UIManager.instance.make_GetItemPopup(getItemdataList);
            GetUnitPopup();
        }
    }

	/// <summary>
	/// Shows the next queued entry and advances the index; GetUnitPopEndDel calls back here when
	/// that popup closes, so entries appear one after another until the queue is used up.
	/// </summary>
	void GetUnitPopup()
	{		
		if (GetUnitListIDX < GetUnitList.Count)
		{			
			List<object> cList = GetUnitList[GetUnitListIDX];
			
			PopupData eventData = new PopupData(string.Empty, GetUnitPopEndDel);
			eventData.set_Object(cList);
			PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, eventData);
			
			GetUnitListIDX++;
		}
	}
	
	void GetUnitPopEndDel(PopResult _result, object _param)
	{
		GetUnitPopup();
	}

    /// <summary>
    /// Releases each icon but leaves it in m_ItemList.
    /// </summary>
    public void Release()
    {
        for (int ii = 0; ii < m_ItemList.Count; ++ii)
        {
            m_ItemList[ii].Release();       // Item_IconObj Delete
        }
    }

    /// <summary>
    /// true stores 0 (bought) and false stores 1, the reverse of the boolean.
    /// </summary>
    public void set_BuyFlg(bool _buyFlg)
    {
        m_nBuyFlag = _buyFlg ? 0 : 1;
        set_BuyBtn();
    }
}
