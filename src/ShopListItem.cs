/*
 * Shows one row of the soul-stone shop grid. set_Data reads a positional server row, and
 * set_ListItem looks up the name and base price from the table for the item type, then applies the
 * multiplier, the sale and the quantity. Buying sends a request; a success response marks the row
 * sold out with an animation, and the EVENT_ITEM_IS_DEAD result code asks the owner through
 * m_EventItemDeleteDel to delete the row. Release frees the icon before the owner destroys the
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopListItem : MonoBehaviour {
	
	int		m_nShopIdx;
	public int shopIDX {		get { return m_nShopIdx; }	}

	private ShopType 	m_ShopType;
	private	MoneyType	m_ItTp;
	private int	m_nItIdx;
	private int m_nItNum = 0;

	private MoneyType	m_BuyItTp;
	private int m_nPrice;

	private	int		m_nItKind;
	/// <summary>
	/// Returns the raw kind value; set_ListItem shows the event marker only when it is 1.
	/// </summary>
	public 	int		isEventItem {	get { return m_nItKind; }	}
	float	m_fSaleRate = 0;
	/// <summary>
	/// Returns 1 when any sale rate is set, otherwise 0.
	/// </summary>
	public 	int		isSale {	get { return m_fSaleRate > 0 ? 1 : 0; }	}
	float	m_fMultipleNum;
	/// <summary>
	/// True means sold out, and BuyItem then refuses to buy.
	/// </summary>
	bool	m_bBuyFlg;

	public	MoneyType itemType {	get { return m_ItTp; }	}


	private Item_IconObj m_ItemIcon;

	public Transform	m_ItemIconTr;
	public	GameObject	m_SoldOutIcon;
	public	GameObject	m_EventItemIcon;
	public TextLabel	m_ItemName;
	public	tk2dSprite	m_GoodsIcon;
	public TextMesh		m_NeedGoods;
	public	tk2dUIItem	m_BuyBtn;

	public	GameObject	m_Frame;
	public	tk2dSlicedSprite	m_BackImg;
	public	tk2dUIItem			m_DetailBtn;
	public	GameObject	m_TitleBack;


	private EventItemDeleteDel m_EventItemDeleteDel = null;

	// Use this for initialization
	void Start () {
		m_BuyBtn.OnClick += BuyItem;
		m_DetailBtn.OnClick += pop_UnitDetailInfo;
	}

	/// <summary>
	/// Row fields come in a fixed order: shop index, item type, item index, count, paying currency,
	/// kind, sale rate in ten-thousandths, and multiplier; a rate of 2500 means 25 percent off.
	/// </summary>
	public void set_Data(ShopType _type, List<object> _pData, EventItemDeleteDel _deleteDel)
	{
		int index = 0;

		m_ShopType = _type;
		m_nShopIdx = Convert.ToInt32(_pData[index++]);
		m_ItTp = (MoneyType)Convert.ToInt32(_pData[index++]);
		m_nItIdx = Convert.ToInt32(_pData[index++]);
		m_nItNum = Convert.ToInt32(_pData[index++]);
		m_BuyItTp = (MoneyType)Convert.ToInt32(_pData[index++]);
		m_nItKind = Convert.ToInt32(_pData[index++]);
		m_fSaleRate = Convert.ToInt32(_pData[index++]) / 10000.0f;
		m_fMultipleNum = Convert.ToInt32(_pData[index++]);

		m_EventItemDeleteDel = _deleteDel;

		set_ListItem();
	}

	void set_ListItem()
	{
		make_ItemIcon();


		// Item types outside these four cases keep m_nPrice from before, which is 0 on a new row.
		switch(m_ItTp)
		{
		case MoneyType.PmtMtr:
			UpgradeUnitMatTableData _unitTable = TableDataManager.instance.get_UpgradeUnitMatTableData(m_nItIdx);
			m_ItemName.text = _unitTable.name;
			m_nPrice = m_BuyItTp == MoneyType.Gold ? _unitTable.storeGold : _unitTable.storeGoBell;
			break;
		case MoneyType.UpMtr:
			EquipmentMatTableData _equipTable = TableDataManager.instance.get_EquipmentMatTableData(m_nItIdx);
			m_ItemName.text = _equipTable.name;

			EquipmentEvolutionTableData _eeTable = TableDataManager.instance.get_EquipmentEvolutionTableData(_equipTable.gradeNum);


			m_nPrice = m_BuyItTp == MoneyType.Gold ? _eeTable.gold : _eeTable.goBell;
			break;
		case MoneyType.SoStn:
			// 유닛타입..
			UnitTableData _sTable = TableDataManager.instance.get_UnitTable(m_nItIdx);
			m_ItemName.text = _sTable.name;

			switch(m_BuyItTp)
			{
			case MoneyType.GoBell:
				m_nPrice = DefineClass.UNIT_PIECE_BUY_DIA_PRICE;
				break;
			case MoneyType.Gold:
				m_nPrice = DefineClass.UNIT_PRICE_BUY_GOLD_PRICE ;
				break;
			default:
				m_nPrice = DefineClass.UNIT_PIECE_BUY_OTHER_PRICE;
				break;
			}
			break;
		case MoneyType.EtcIt:
			EtcItemTableData _etcTable = TableDataManager.instance.get_EtcItemTableData(m_nItIdx);
			m_ItemName.text = _etcTable.name;
			m_nPrice = m_BuyItTp == MoneyType.Gold ? _etcTable.storeGold : _etcTable.storeGoBell;
			break;
		}
		m_nPrice = (int)(m_fMultipleNum * m_nPrice);

		bool bUnitFrame = (m_ItTp == MoneyType.SoStn);
		m_Frame.SetActive(bUnitFrame);
		m_TitleBack.SetActive(!bUnitFrame);
		m_EventItemIcon.SetActive(m_nItKind == 1);
		m_GoodsIcon.SetSprite(TextData.UserPointSpriteName[(int)m_BuyItTp]);
		// Price is the multiplier times the base, minus the sale, times the count; base 100,
		// multiplier 2, sale 0.25 and count 3 give 200, then 150, then 450.
		m_nPrice = (m_nPrice - (int)(m_nPrice * m_fSaleRate)) * m_nItNum;
		m_NeedGoods.text = m_nPrice.ToString();





		// A count of zero means the row is already sold out.
		m_bBuyFlg = m_nItNum == 0;
		m_SoldOutIcon.SetActive(m_bBuyFlg);
	}

	private	void	make_ItemIcon()
	{
		m_ItemIcon = UIManager.instance.MakeItemIconObj( m_ItemIconTr, Vector3.zero );
		m_ItemIcon.transform.localScale = Vector3.one;
		m_ItemIcon.set_IconData(m_ItTp, m_nItIdx);
		m_ItemIcon.set_HaveNum(m_nItNum);
	}

	void BuyItem()
	{
		if(m_bBuyFlg)
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[30]);
			return;
		}

		// The request is sent only when the player can afford the price in the paying currency.
		if(UserMain.instance.checkPlayerPoint(m_BuyItTp, m_nPrice))
		{
			NetManager.instance.SendBuyItem (m_ShopType, m_nShopIdx, BuyItemReceiveDel, EventItemDeleteReceiveDel);
		}
	}

	void BuyItemReceiveDel(Dictionary<string, object> data)
	{
		// The owned count is updated only when the response names this row's item; the paying
		// currency's new balance is applied after that.
		if(m_nItIdx == JsonDecode.toInt(JsonKey.ItIdx, data))
		{
			UserMain.instance.updateSeverPoint(m_ItTp, m_nItIdx, JsonDecode.toInt(JsonKey.BuyItCnt, data));
		}
		UserMain.instance.updateSeverPoint((MoneyType)JsonDecode.toInt(JsonKey.ItTp, data), JsonDecode.toLong(JsonKey.ItNum, data));

		m_NeedGoods.text = "0";
		m_bBuyFlg = true;
		m_SoldOutIcon.SetActive(m_bBuyFlg);

		PunchRotation.Do(m_SoldOutIcon, new Vector3(0,0,360), 0.5f, 0.0f, null, null);
		EZAnimation.ANIM_MODE ani = EZAnimation.ANIM_MODE.FromTo;
		AnimateScale.Do(m_SoldOutIcon, ani, Vector3.zero, Vector3.one, EZAnimation.spring, 0.5f, 0.0f, null, null);

		SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
		SoundManager.instance.playFxSound(SoundIndex.SoldOut);
	}

	/// <summary>
	/// Only the EVENT_ITEM_IS_DEAD code asks the owner to delete this row.
	/// </summary>
	void EventItemDeleteReceiveDel(Dictionary<string, object> _data)
	{
		int RCode = JsonDecode.toInt(JsonKey.ResultCode , _data);
		if(RCode == (int)ResultCode.EVENT_ITEM_IS_DEAD)
		{
			m_EventItemDeleteDel(this);
		}
	}

	private	void	pop_UnitDetailInfo()
	{
		if(m_ItTp == MoneyType.SoStn )
		{
			// If the player owns no such unit, or owns it with evolutionNum 0, the window gets the
			// unsummoned unit id instead of unit data.
			GameData.SelectedUnsummonedUnit = 0;
			GameData.SelectedUnit = UserMain.instance.get_UnitData(m_nItIdx);
			if(GameData.SelectedUnit == null || GameData.SelectedUnit.evolutionNum == 0)
			{
				GameData.SelectedUnit = null;
				GameData.SelectedUnsummonedUnit = m_nItIdx;
			}

			UIManager.instance.addUIMenu(UI_InfoType.SoStone_NaviWindow);
		}
	}

	public	void	Release()
	{
		m_ItemIcon.Release ();
	}
}
