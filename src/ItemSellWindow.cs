/*
 * Runs a popup for selling a chosen quantity of one owned item. set_Data must be called after
 * creation to load the item icon, owned count and unit price for its MoneyType. SoStn pieces are
 * priced in SvBell and go through their own request, while the other handled types sell for Gold.
 * The plus, minus and max buttons change m_nCurrentCount, and set_CurrentCount redraws the count
 * and total. Sell sends the request, and the reply handler updates the user's currency, reports
 * the new owned count through the delegate, and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemSellWindow : MonoBehaviour
{
    private int m_TableID;
    private MoneyType m_ItemType;
    private int m_HaveCount;
    private int m_Price;

    /// <summary>
    /// This flag selects the SvBell sprites and total label, the sale request, and the reply
    /// handler used for soul stone pieces.
    /// </summary>
    private bool m_bIsSoStnChange;

    //보여줄것들
    private Item_IconObj m_ItemIcon;
    public Transform m_ItemIconTr;
    public TextLabel m_ItemName;

    public TextMesh m_SellPrice;
    public TextLabel m_SellPriceText;
    public tk2dSprite m_SellPriceMoneyType;
    public TextMesh m_GetGold;
    public TextLabel m_GetGoldText;
    public tk2dSprite m_GetGoldMoneyType;

    private int m_nCurrentCount;
    public TextMesh m_SellCountNum;
    public TextLabel m_SellCountNumText;
    public tk2dUIItem m_PlusBtn;
    public tk2dUIItem m_MinusBtn;
    public tk2dUIItem m_MaxBtn;

    public tk2dUIItem m_Btn_Sell;
    public tk2dUIItem m_Btn_Out;

    private ItemSellRecieveDel m_ItemSellRecieveDel;

    #region APP_FUNCTION
    void Start()
    {
        // All three count buttons share one handler, which tells them apart by the tk2dUIItem it
        // receives.
        m_PlusBtn.OnClickUIItem += set_CountNum;
        m_MinusBtn.OnClickUIItem += set_CountNum;
        m_MaxBtn.OnClickUIItem += set_CountNum;
        m_Btn_Sell.OnClick += Sell;
        m_Btn_Out.OnClick += OutEvent;
    }
    #endregion

    public void set_Data(int _idx, MoneyType _type, ItemSellRecieveDel _del)
    {
        m_TableID = _idx;
        m_ItemType = _type;
        m_ItemSellRecieveDel = _del;

        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, new Vector3(0.0f, 0.0f, -2.0f));
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(_type, m_TableID);
        m_ItemIcon.m_Have.gameObject.SetActive(false);

        m_bIsSoStnChange = false;
        // Both price sprites default to Gold here, and only the SoStn case switches them to
        // SvBell.
        m_SellPriceMoneyType.SetSprite(TextData.UserPointSpriteName[(int)MoneyType.Gold]);
        m_GetGoldMoneyType.SetSprite(TextData.UserPointSpriteName[(int)MoneyType.Gold]);
        // A type missing from this switch leaves m_HaveCount and m_Price at their earlier values,
        // which are 0 on a fresh component.
        switch (_type)
        {
            case MoneyType.PmtMtr:
                UpgradeUnitMatTableData _matData = TableDataManager.instance.get_UpgradeUnitMatTableData(m_TableID);
                m_HaveCount = UserMain.instance.get_UpgradeUnitMatCount(m_TableID);
                m_Price = _matData.get_SellPrice();
                m_ItemName.text = _matData.name + string.Format(" ({0} {1})", TextData.UnitUIText[(int)UnitUITextType.TEXT_POSSESSOR], m_HaveCount);

                break;
            case MoneyType.UpMtr:
                EquipmentMatTableData _equMatData = TableDataManager.instance.get_EquipmentMatTableData(m_TableID);
                m_HaveCount = UserMain.instance.get_EquipmentMatCount(m_TableID);
                m_Price = _equMatData.get_SellPrice();
                m_ItemName.text = _equMatData.name + string.Format(" ({0} {1})", TextData.UnitUIText[(int)UnitUITextType.TEXT_POSSESSOR], m_HaveCount);
                break;
            case MoneyType.SoStn:
                UnitData _unitData = UserMain.instance.get_UnitData(m_TableID);
                m_HaveCount = _unitData.piece;
                m_bIsSoStnChange = true;
                m_SellPriceMoneyType.SetSprite(TextData.UserPointSpriteName[(int)MoneyType.SvBell]);
                m_GetGoldMoneyType.SetSprite(TextData.UserPointSpriteName[(int)MoneyType.SvBell]);
                // The price for soul stone pieces is a fixed DefineClass constant rather than a
                // table value.
                m_Price = DefineClass.UNIT_PIECE_SELL_PRICE_SVBELL;
                m_ItemName.text = _unitData.unitTableData.name + string.Format(" ({0} {1})", TextData.UnitUIText[(int)UnitUITextType.TEXT_POSSESSOR], m_HaveCount);
                break;

            case MoneyType.EtcIt:
                EtcItemTableData _etcItemData = TableDataManager.instance.get_EtcItemTableData(m_TableID);

                m_HaveCount = UserMain.instance.get_EtcItemCount(m_TableID);
                m_Price = _etcItemData.sellPrice;
                m_ItemName.text = _etcItemData.name + string.Format(" ({0} {1})", TextData.UnitUIText[(int)UnitUITextType.TEXT_POSSESSOR], m_HaveCount);
                break;
        }

        m_SellPriceText.text = string.Format(TextData.StatInfoText[(int)StatInfoTextType.STAT_NUM_UNIT], TextData.InventoryText[(int)InventoryTextType.TEXT_INVEN_ONE_PRICE], string.Empty);
        m_SellPrice.text = m_Price.ToString();

        // The count starts at 1 regardless of how many are owned. Minus never goes below 1.
        m_nCurrentCount = 1;
        m_SellCountNumText.text = TextData.InventoryText[(int)InventoryTextType.TEXT_INVEN_COUNT];
        m_GetGoldText.text = string.Format(TextData.StatInfoText[(int)StatInfoTextType.STAT_NUM_UNIT],
            !m_bIsSoStnChange ? TextData.InventoryText[(int)InventoryTextType.TEXT_TOTAL_GOLD] : TextData.InventoryText[(int)InventoryTextType.TEXT_TOTAL_SUBBELL], string.Empty);
        set_CurrentCount();
    }

    private void set_CountNum(tk2dUIItem _Btn)
    {
        // Plus stops at m_HaveCount, minus stops at 1, and Max jumps to m_HaveCount. The 9999 cap
        // below is applied after any button, so owning 12000 and pressing Max gives 9999.
        if (_Btn == m_PlusBtn && m_nCurrentCount < m_HaveCount)
        {
            m_nCurrentCount++;
        }
        else if (_Btn == m_MinusBtn && m_nCurrentCount > 1)
        {
            m_nCurrentCount--;
        }
        else if (_Btn == m_MaxBtn)
        {
            m_nCurrentCount = m_HaveCount;
        }

        if (m_nCurrentCount > 9999)
        {
            m_nCurrentCount = 9999;
        }
        set_CurrentCount();
    }

    private void set_CurrentCount()
    {
        m_SellCountNum.text = string.Format(TextData.StatInfoText[(int)StatInfoTextType.STAT_ITEM_SELL], m_nCurrentCount, m_HaveCount);
        // The total is computed as an int from price times count. For example, 150 * 20 = 3000.
        m_GetGold.text = (m_Price * m_nCurrentCount).ToString();
    }

    //팔기 누르면 서버에 저장.
    private void Sell()
    {
        // The request is chosen by m_bIsSoStnChange, and the popup stays open until the matching
        // callback runs.
        if (!m_bIsSoStnChange)
            NetManager.instance.Send_ItemSale((int)m_ItemType, m_TableID, m_nCurrentCount, receive_ItemSellResult);
        else
            NetManager.instance.Send_SoStnSale(m_TableID, m_nCurrentCount, receive_SoStnSellResult);
    }

    private void receive_ItemSellResult(Dictionary<string, object> _pData)
    {
        // Gold is read as a long and set as the user's balance. The returned ItNum replaces
        // m_HaveCount and is passed to the delegate before closing, so the caller can refresh its
        // own display.
        UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _pData));
        m_HaveCount = JsonDecode.toInt(JsonKey.ItNum, _pData);
        m_ItemSellRecieveDel(m_TableID, m_ItemType, m_HaveCount);
        
        OutEvent();
        
        SoundManager.instance.playFxSound(SoundIndex.Menu_sell);//효과음
    }
    private void receive_SoStnSellResult(Dictionary<string, object> _pData)
    {
        // SvBell is read as an int and widened to long. Unlike the item path, this path plays no
        // sell sound.
        UserMain.instance.updateSeverPoint(MoneyType.SvBell, (long)JsonDecode.toInt(JsonKey.SvBell, _pData));
        m_HaveCount = JsonDecode.toInt(JsonKey.SoStn, _pData);
        m_ItemSellRecieveDel(m_TableID, m_ItemType, m_HaveCount);
        OutEvent();
    }

    private void Release_Asset()
    {
        m_ItemIcon.Release();
    }

    private void OutEvent()
    {
        // The header icon is released before the popup's GameObject is destroyed along with its
        // button handlers.
        Release_Asset();
        Destroy(gameObject);
    }
}
