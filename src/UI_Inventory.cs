/*
 * Builds an inventory screen that makes one icon for each owned item of four kinds, lays the icons
 * out in a five-column grid filtered by the chosen tab, and shows the selected item's details and
 * sell price. BringIn wires the button handlers and builds the icon list once, guarded by m_bInit;
 * later calls only refresh the selected item's count. Selection flows through
 * set_ItemInfo(MoneyType, int), which records m_nCurrentItemIndex and m_CurrentItemType; the sell
 * and detail buttons read those two fields. Sell and item-use callbacks push new counts to
 * UserMain, then either remove the icon and re-sort or update its count and redraw the details.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Inventory : UIBase
{
    /// <summary>
    /// Values double as indices into m_aBtn_Type, m_aSp_Type and m_aSp_TypeText, because
    /// set_InvenType casts a button's array index to this enum, so the button order must match the
    /// enum order.
    /// </summary>
    private enum TapType
    {
        All = 0,
        EtcIt = 1,
        PmtMtr = 2,
        UpMtr = 3,
        SoStn = 4
    }

    /// <summary>
    /// StartX and StartY place the top-left cell and Term is the spacing on both axes; column 2,
    /// row 1 gives (-210 + 200, 185 - 100) = (-10, 85).
    /// </summary>
    private const int StartX = -210;
    private const int StartY = 185;
    private const int Term = 100;

    /// <summary>
    /// All shows every icon; the other tabs show only icons whose MoneyType equals getMoneyType().
    /// </summary>
    private TapType m_CurrentTapType = TapType.All;
    /// <summary>
    /// Holds the selected item's table ID, not its list position; Save_UI stores it and the sell
    /// and detail handlers send it on.
    /// </summary>
    private int m_nCurrentItemIndex;
    private MoneyType m_CurrentItemType;

    /// <summary>
    /// Passed to InvenListCompare on every sort and never changed in this class.
    /// </summary>
    private bool[] m_aSortFlag = new bool[2] { true, true };

    // title
    public tk2dUIItem[] m_aBtn_Type;
    public tk2dSlicedSprite[] m_aSp_Type;
    public tk2dSprite[] m_aSp_TypeText;

    // inven
    public List<Item_IconObj> m_ItemList;
    public Transform m_InvenTr;
    public tk2dUIScrollableArea m_Scroll;
    public GameObject m_Cursor;
    
    // select item
    private Item_IconObj m_ItemIcon; 
    public Transform m_ItemIconTr;
    public TextLabel m_ItemName;
    public TextLabel m_ItemIntro;
    // option
    public GameObject m_Option;
    /// <summary>
    /// Needs at least four labels, since set_ItemInfo addresses them by stat position 0 to 3.
    /// </summary>
    public TextMesh[] m_OptionName;

    private ItemSellWindow m_ItemSellWindow;
    public TextMesh m_ItemSellPrice;
    public tk2dUIItem m_Btn_Sell;
    public tk2dSprite m_Sp_MoneyType;


    // Detail Btn
    public tk2dUIItem m_Btn_Detail;
    public tk2dSprite m_Sp_Detail;

    //exp item
    private UseExpItem_Window m_UseExpItem_Window;

    public GameObject m_ItemInfo;
    public TextMesh m_NoItemText;

    /// <summary>
    /// Reused for every grid position to avoid allocating; its z of -10 is kept for each icon.
    /// Vector3 is a struct, so callers get a copy.
    /// </summary>
    private Vector3 m_tmpListPos = new Vector3(0f, 0f, -10f);

    /// <summary>
    /// The first call subscribes the handlers once and builds the icons; later calls only run
    /// refreshValue, which updates the selected icon and creates no new ones.
    /// </summary>
    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.set_AllUI();
        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        UIManager.instance.hide_BotBtn(true);
        transform.localPosition = new Vector3(0f, 0f, -500f);
        if (m_bInit == false)
        {
            m_bInit = true;
            for (int i = 0; i < m_aBtn_Type.Length; i++)
            {
                m_aBtn_Type[i].OnClickUIItem += set_InvenType;
            }
            // Index 1 of the tab buttons is the EtcIt tab by enum order.
            TutoManager.instance.BtnAdd(45, m_aBtn_Type[1].gameObject);
            TutoManager.instance.BtnAdd(61, m_Btn_Detail.gameObject);
            m_Btn_Sell.OnClick += pop_SellItem;
            m_Btn_Detail.OnClick += pop_InfoWindow;
            m_NoItemText.text = TextData.InventoryText[12];
            m_CurrentTapType = TapType.All;
            m_Cursor.gameObject.AddComponent<MoveScale>().set_Scale(1, 1.1f, 0.5f);
            // The list must be filled before set_InvenTypeBtn, because that call sorts and selects
            // the first visible icon.
            set_InvenItem();
            set_InvenTypeBtn(m_CurrentTapType);
            sort_Inven(true);
        }
        else
        {
            refreshValue();
        }
    }

    /// <summary>
    /// Re-reads the owned count of the selected item from UserMain by kind, rewrites the name, then
    /// updates the matching list icon and redraws the details. Returns early when nothing is
    /// selected. A count of zero leaves the icon in place showing zero.
    /// </summary>
    public override void refreshValue()
    {
        if (m_ItemIcon == null)
            return;

        int haveCount = 0;
        switch (m_ItemIcon.type)
        {
            case MoneyType.PmtMtr:
                UpgradeUnitMatTableData tableData;
                tableData = TableDataManager.instance.get_UpgradeUnitMatTableData(m_ItemIcon.tableID);
                haveCount = UserMain.instance.get_UpgradeUnitMatCount(m_ItemIcon.tableID);
                m_ItemName.text = set_NameText(tableData.name, haveCount);
                break;
            case MoneyType.UpMtr:
                EquipmentMatTableData equipData;
                equipData = TableDataManager.instance.get_EquipmentMatTableData(m_ItemIcon.tableID);
                haveCount = UserMain.instance.get_EquipmentMatCount(m_ItemIcon.tableID);
                m_ItemName.text = set_NameText(equipData.name, haveCount);
                break;
            case MoneyType.SoStn:
                UnitData unitData;
                unitData = UserMain.instance.get_UnitData(m_ItemIcon.tableID);
                // Soul stones are counted by UnitData.piece keyed by unit table ID, unlike the
                // count getters used for the other kinds.
                haveCount = unitData.piece;
                m_ItemName.text = set_NameText(unitData.unitTableData.name, haveCount);
                break;
            case MoneyType.EtcIt:
                EtcItemTableData etcitemData;
                etcitemData = TableDataManager.instance.get_EtcItemTableData(m_ItemIcon.tableID);
                haveCount = UserMain.instance.get_EtcItemCount(m_ItemIcon.tableID);
                m_ItemName.text = set_NameText(etcitemData.name, haveCount);
                break;

        }

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].type == m_ItemIcon.type
                && m_ItemList[i].tableID == m_ItemIcon.tableID)
            {
                m_ItemList[i].set_HaveNum(haveCount);
                set_ItemInfo(m_ItemIcon.type, m_ItemIcon.tableID);
            }
        }
    }


    /// <summary>
    /// Releases every list icon and the selected icon, and destroys the exp item window if one is
    /// open.
    /// </summary>
    public override void backPopUp()
    {
        base.backPopUp();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].Release();
        }
        

        if (m_ItemIcon != null)
        {
            m_ItemIcon.Release();
        }

        if (m_UseExpItem_Window != null)
        {
            m_UseExpItem_Window.Release_Asset();
            Destroy(m_UseExpItem_Window.gameObject);
            m_UseExpItem_Window = null;
        }
    }

    /// <summary>
    /// While the exp item window is open, the device back button goes to that window's OutEvent and
    /// stops there.
    /// </summary>
    public override void DeviceBackBtn()
    {
        if (m_UseExpItem_Window != null)
        {
            m_UseExpItem_Window.OutEvent();
            return;
        }

        UIManager.instance.TouchDeviceBackBtn();
    }

    /// <summary>
    /// Packs the tab index, the selected table ID as the only IndexList entry, and the grid's local
    /// position; SortType.Lv is passed as a fixed value. Load_UI reads them back in the same order.
    /// </summary>
    public override void Save_UI()
    {
        List<int> array = new List<int>();
        array.Add(m_nCurrentItemIndex);
        Vector3 spos = m_InvenTr.transform.localPosition;
        m_SaveFormData = new UISaveForm(m_uiInfoType, (int)m_CurrentTapType,
            SortType.Lv, null, array, spos, null);
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);

    }

    /// <summary>
    /// Restores the saved tab, selected ID and scroll position; IndexList must hold at least one
    /// entry. Selecting the tab re-sorts the list and selects the first visible icon.
    /// </summary>
    public override void Load_UI()
    {
        m_CurrentTapType = (TapType)m_SaveFormData.TabIndex;
        m_nCurrentItemIndex = m_SaveFormData.IndexList[0];
        m_InvenTr.transform.localPosition = m_SaveFormData.ScrollPos;
        set_InvenTypeBtn(m_CurrentTapType);
        sort_Inven(true);        
        set_ItemInfo(m_CurrentTapType, m_nCurrentItemIndex);
    }


    /// <summary>
    /// Runs after a sort, so it picks the first icon in sorted order that passes the tab filter.
    /// When none pass, it hides the cursor and details and shows the no-item text.
    /// </summary>
    private void select_FirstItem()
    {
        MoneyType type = getMoneyType();
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_CurrentTapType == TapType.All || m_ItemList[i].type == type)
            {
                set_ItemInfo(m_ItemList[i].type, m_ItemList[i].tableID);
                m_nCurrentItemIndex = m_ItemList[i].tableID;
                return;
            }
        }
        m_Cursor.SetActive(false);
        m_ItemInfo.SetActive(false);
        m_NoItemText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Maps the tab to an item kind. All falls to the default EtcIt, but every caller checks for
    /// All first, so that value never filters anything.
    /// </summary>
    private MoneyType getMoneyType()
    {
        switch (m_CurrentTapType)
        {
            case TapType.PmtMtr: return MoneyType.PmtMtr;
            case TapType.SoStn: return MoneyType.SoStn;
            case TapType.UpMtr: return MoneyType.UpMtr;
            default: return MoneyType.EtcIt;
        }
    }

    /// <summary>
    /// Finds the clicked button's index; a button not in the array leaves All. Clicking the current
    /// tab returns early, so there is no re-sort and the selection is kept.
    /// </summary>
    private void set_InvenType(tk2dUIItem _typeBtn)
    {
        TapType num = TapType.All;
        for (int i = 0; i < m_aBtn_Type.Length; i++)
        {
            if (_typeBtn == m_aBtn_Type[i])
            {
                num = (TapType)i;
                break;
            }
        }
        if (num == m_CurrentTapType)
            return;
        m_CurrentTapType = num;
        set_InvenTypeBtn(m_CurrentTapType);
    }

    /// <summary>
    /// Lights the button whose index equals the tab and grays the rest, then re-sorts and selects
    /// the first visible icon. m_aSp_Type and m_aSp_TypeText must be at least as long as
    /// m_aBtn_Type.
    /// </summary>
    private void set_InvenTypeBtn(TapType _type)
    {
        bool on = false;
        for (int i = 0; i < m_aBtn_Type.Length; i++)
        {
            on = (i == (int)_type);
            m_aSp_Type[i].SetSprite(on ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
            m_aSp_TypeText[i].color = on ? Color.white : Color.gray;
        }
        sort_Inven(true);
    }

    /// <summary>
    /// Sorts the whole list, then walks it, hiding filtered-out icons and placing visible ones five
    /// per row. w counts columns in the current row and h counts rows. The wrap check also runs for
    /// hidden icons, but w only advances on visible ones, so hidden icons leave no gaps.
    /// </summary>
    private void sort_Inven(bool _selectFirstItem)
    {
        m_ItemList.Sort(new InvenListCompare(SortType.Evolution, m_aSortFlag));

        int w = 0, h = 0;
        MoneyType type = getMoneyType();
        bool isActive = false;

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (5 <= w)
            {
                w = 0;
                h++;
            }
            isActive = (m_CurrentTapType == TapType.All || m_ItemList[i].type == type);
            m_ItemList[i].gameObject.SetActive(isActive);
            if (isActive)
            {
                m_ItemList[i].transform.localPosition = get_Position(w++, h);
            }
        }
        // After the loop w is zero only when a wrap happened on an icon that was then hidden, or
        // when nothing is visible. Five visible icons followed by a hidden one wrap to h = 1, and
        // this drops h back to 0. With no visible icons h ends at -1.
        if (w == 0)
            h--;

        if (_selectFirstItem)
        {
            select_FirstItem();
        }
        // Seven visible icons give h = 1 and a length of 185 + 100 - 30 = 255; five give h = 0 and
        // 155.
        m_Scroll.ContentLength = StartY + (h * Term) - 30;
        m_Scroll.Value = 0;
    }

    private Vector3 get_Position(int _wid, int _line)
    {
        m_tmpListPos.x = StartX + (Term * _wid);
        m_tmpListPos.y = StartY - (Term * _line);
        return m_tmpListPos;
    }


    /// <summary>
    /// Appends icons for nonzero counts of upgrade materials, equipment materials, unit pieces and
    /// etc items, in that order; sort_Inven later replaces the order. Etc items use the dictionary
    /// key as ID, units use unitTableID, and the others use the value's tableID.
    /// </summary>
    private void set_InvenItem()
    {

        var enumerator = UserMain.instance.get_UpgradeUnitMatDataDic().GetEnumerator();
        while (enumerator.MoveNext())
        {
            if (UserMain.instance.get_UpgradeUnitMatCount(enumerator.Current.Value.tableID) == 0)
                continue;
            make_ItemIcon(enumerator.Current.Value.tableID, MoneyType.PmtMtr); 
        }

        var equipEnumerator = UserMain.instance.get_EquipmentMatDataDic().GetEnumerator();
        while (equipEnumerator.MoveNext())
        {
            if (UserMain.instance.get_EquipmentMatCount(equipEnumerator.Current.Value.tableID) == 0)
                continue;
            make_ItemIcon(equipEnumerator.Current.Value.tableID, MoneyType.UpMtr);
        }

        var unitEnumerator = UserMain.instance.get_UnitDataDic.GetEnumerator();
        while (unitEnumerator.MoveNext())
        {
            if (unitEnumerator.Current.Value.piece == 0)
                continue;
            make_ItemIcon(unitEnumerator.Current.Value.unitTableID, MoneyType.SoStn);
        }


        var etcItemEnumerator = UserMain.instance.get_EtcItemDataDic().GetEnumerator();
        while (etcItemEnumerator.MoveNext())
        {
            if (UserMain.instance.get_EtcItemCount(etcItemEnumerator.Current.Key) == 0)
                continue;
            make_ItemIcon(etcItemEnumerator.Current.Key, MoneyType.EtcIt);
        }
    }

    /// <summary>
    /// Creates the icon at the origin under the grid; sort_Inven assigns its place later. The click
    /// callback is set_ItemInfo(Item_IconObj), so tapping an icon selects it.
    /// </summary>
    private void make_ItemIcon(int _tableID, MoneyType _type)
    {
        Item_IconObj itemObj = UIManager.instance.MakeItemIconObj(m_InvenTr, Vector3.zero);
        itemObj.transform.localScale = Vector3.one;
        itemObj.set_IconData(_type, _tableID, set_ItemInfo);
        itemObj.GlowEffectOn(false);
        m_ItemList.Add(itemObj);
    }

    /// <summary>
    /// Click callback adapter that forwards the icon's kind and ID to the main selection routine.
    /// </summary>
    private void set_ItemInfo(Item_IconObj _obj)
    {
        set_ItemInfo(_obj.type, _obj.tableID);
    }

    private void set_ItemInfo(TapType _type, int _tableID)
    {
        
    }

    /// <summary>
    /// Main selection routine. Records the selection, moves the cursor 10 units in front of the
    /// matching icon, and rebuilds the large icon. It then resets the shared widgets to defaults
    /// (currency sprite index 3, intro shown, options hidden, detail button shown) before filling
    /// name, intro and price by kind. With no matching icon the cursor keeps its previous state.
    /// </summary>
    private void set_ItemInfo(MoneyType _type, int _tableID)
    {
        m_ItemInfo.SetActive(true);
        m_NoItemText.gameObject.SetActive(false);
        m_nCurrentItemIndex = _tableID;
        m_CurrentItemType = _type;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].tableID == _tableID && m_ItemList[i].type == _type)
            {
                m_Cursor.SetActive(true);
                m_Cursor.transform.localPosition = new Vector3(
                    m_ItemList[i].transform.localPosition.x,
                    m_ItemList[i].transform.localPosition.y,
                    m_ItemList[i].transform.localPosition.z - 10);
            }
        }

        // The old large icon is destroyed first so only one exists under m_ItemIconTr.
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Release();
            Destroy(m_ItemIcon.gameObject);
        }
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, Vector3.zero);
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(_type, _tableID);
        m_ItemIcon.m_Have.gameObject.SetActive(false);
        // Default currency sprite; only the soul stone branch overrides it.
        m_Sp_MoneyType.SetSprite(TextData.UserPointSpriteName[3]);
        m_ItemIntro.gameObject.SetActive(true);
        m_Option.gameObject.SetActive(false);

        // Detail Btn
        m_Btn_Detail.gameObject.SetActive(true);
        m_Sp_Detail.SetSprite(TextData.getSpriteName(TextData.ButtonText, 18));

        switch (_type)
        {
            case MoneyType.PmtMtr:
                UpgradeUnitMatTableData tableData;
                tableData = TableDataManager.instance.get_UpgradeUnitMatTableData(_tableID);
                if (tableData != null)
                {
                    m_ItemName.text = set_NameText(tableData.name, UserMain.instance.get_UpgradeUnitMatCount(_tableID));

                    int[] aStats = new int[4];
                    aStats[0] = tableData.STR;
                    aStats[1] = tableData.CON;
                    aStats[2] = tableData.INT;
                    aStats[3] = tableData.DEX;
                    // With all four stats at zero the intro shows the item name instead of the
                    // option list.
                    if (aStats[0] + aStats[1] + aStats[2] + aStats[3] == 0)
                    {
                        m_ItemIntro.text = tableData.name;
                    }
                    else
                    {
                        m_ItemIntro.gameObject.SetActive(false);
                        m_Option.SetActive(true);

                        // optionCnt packs positive stats into consecutive labels: STR 0, CON 5,
                        // INT 0, DEX 2 puts CON on label 0 and DEX on label 1. Since optionCnt
                        // never exceeds i, a label is hidden no later than it is filled.
                        int optionCnt = 0;
                        for (int i = 0; i < aStats.Length; i++)
                        {
                            m_OptionName[i].gameObject.SetActive(false);
                            if (aStats[i] > 0)
                            {
                                m_OptionName[optionCnt].gameObject.SetActive(true);
                                // The stat type text is chosen by 17 plus the stat position.
                                m_OptionName[optionCnt].text = string.Format(TextData.StatInfoText[8], TextData.StatTypeText[17 + i], string.Format(TextData.StatInfoText[4], aStats[i]));
                                optionCnt++;
                                
                            }
                        }
                    }
                    
                    m_ItemSellPrice.text = tableData.get_SellPrice().ToString();
                }
                break;
            case MoneyType.UpMtr:
                EquipmentMatTableData equipData;
                equipData = TableDataManager.instance.get_EquipmentMatTableData(_tableID);
                if (equipData != null)
                {
                    m_ItemName.text = set_NameText(equipData.name, UserMain.instance.get_EquipmentMatCount(_tableID));
                    // isPiece picks between an intro formatted with the item name and a fixed
                    // text.
                    if (equipData.isPiece)
                    {
                        m_ItemIntro.text = string.Format(TextData.InventoryText[9], equipData.name);
                    }
                    else
                    {
                        m_ItemIntro.text = TextData.InventoryText[8];
                    }
                    m_ItemSellPrice.text = equipData.get_SellPrice().ToString();
                }
                break;
            case MoneyType.SoStn:
                UnitData unitData;
                unitData = UserMain.instance.get_UnitData(_tableID);
                if (unitData != null)
                {
                    m_ItemName.text = set_NameText(unitData.unitTableData.name, unitData.piece);
                    m_ItemIntro.text = string.Format(TextData.InventoryText[10], unitData.unitTableData.name);
                    m_Sp_MoneyType.SetSprite(TextData.UserPointSpriteName[5]);
                    // The soul stone price is a single constant, not a per-item value.
                    m_ItemSellPrice.text = DefineClass.UNIT_PIECE_SELL_PRICE_SVBELL.ToString();
                }
                break;
            case MoneyType.EtcIt:
                EtcItemTableData etcitemData;
                etcitemData = TableDataManager.instance.get_EtcItemTableData(_tableID);
                if (etcitemData != null)
                {
                        m_ItemName.text = set_NameText(etcitemData.name, UserMain.instance.get_EtcItemCount(_tableID));
                    m_ItemIntro.text = etcitemData.info;
                    m_ItemSellPrice.text = etcitemData.sellPrice.ToString();
                    // For etc items the detail button shows only when the ID shifted right by four
                    // is 0 or 3 (49 >> 4 = 3 shows it, 20 >> 4 = 1 hides it), matching the
                    // branches in pop_InfoWindow.
                    bool visi = (m_nCurrentItemIndex >> 4) == 0
                        || (m_nCurrentItemIndex >> 4) == 3;
                    m_Btn_Detail.gameObject.SetActive(visi);
                    if (visi)
                    {
                        m_Sp_Detail.SetSprite(TextData.getSpriteName(TextData.ButtonText, 39));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Builds the count text, then wraps the name with it. Both steps reuse one shared
    /// StringBuilder, so the first result is copied out with ToString before the builder is reset.
    /// </summary>
    private string set_NameText(string _name, int _cnt)
    {
        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[36], TextData.UnitUIText[13], _cnt);
        string hasAmount = TextData.commonStringBuilder.ToString();

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[20], _name, hasAmount);
        return TextData.commonStringBuilder.ToString();
    }

    // 아이템 판매
    private void pop_SellItem()
    {
        GameObject popUpobj = (GameObject)Instantiate(Resources.Load("UI_RH/InventoryUI/ItemSellWindow"));
        popUpobj.transform.parent = transform;
        popUpobj.transform.localPosition = new Vector3(0f, 0f, -1000f);
        m_ItemSellWindow = popUpobj.GetComponent<ItemSellWindow>();
        m_ItemSellWindow.set_Data(m_nCurrentItemIndex, m_CurrentItemType, ItemSellRecieveDel);
    }

    /// <summary>
    /// Pushes the new count to UserMain. At zero it destroys the icon and re-sorts, which selects
    /// the first visible icon; otherwise it updates the icon's count and redraws the details.
    /// </summary>
    private void ItemSellRecieveDel(int _tableID, MoneyType _type, int _haveCount)
    {
        UserMain.instance.updateSeverPoint(_type, _tableID, _haveCount);
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].tableID == _tableID && m_ItemList[i].type == _type)
            {
                if (_haveCount == 0)
                {
                    m_ItemList[i].Release();
                    Destroy(m_ItemList[i].gameObject);
                    m_ItemList.Remove(m_ItemList[i]);
                    sort_Inven(true);
                }
                else
                {
                    m_ItemList[i].set_HaveNum(_haveCount);
                    set_ItemInfo(_type, _tableID);
                }
            }
        }
        
    }

    /// <summary>
    /// Does nothing when the ID is 0 or the type is None. Stores the selection in GameData for the
    /// opened windows to read, then branches on the etc item ID shifted right by four: 0 opens the
    /// exp item window, 3 asks for confirmation, anything else opens the detail window.
    /// </summary>
    private void pop_InfoWindow()
    {
        if (m_nCurrentItemIndex == 0 || m_CurrentItemType == MoneyType.None)
        {
            return;
        }
        GameData.SelectedItemIDX = m_nCurrentItemIndex;
        GameData.SelectedItemType = m_CurrentItemType;
        //경험치
        if ((m_CurrentItemType == MoneyType.EtcIt) && (m_nCurrentItemIndex >> 4) == 0)
        {
            GameObject popUpobj = (GameObject)Instantiate(Resources.Load("UI_RH/InventoryUI/UseExpItem_Window"));
            m_UseExpItem_Window = popUpobj.GetComponent<UseExpItem_Window>();
            m_UseExpItem_Window.transform.localPosition = new Vector3(-2000f, 0f, -1100f);
            popUpobj.transform.parent = transform;
            m_UseExpItem_Window.set_Data(MoneyType.EtcIt, m_nCurrentItemIndex, EtcItemRefreshDel);
        }
        //WtBell
        else if ((m_CurrentItemType == MoneyType.EtcIt)
            && (m_nCurrentItemIndex >> 4) == 3)
        {
            string strMsg = string.Format(TextData.ChargeUIText[11], TableDataManager.instance.get_EtcItemTableData(m_nCurrentItemIndex).name);
            PopupData Temp = new PopupData(PopupType.Choise, string.Empty, strMsg, UseWtBellItemPopResult);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, Temp);
        }
        //일반
        else
        {
            UIManager.instance.addUIMenu(UI_InfoType.Detail_InfoWindow);
        }
    }

    /// <summary>
    /// Acts only on Yes. The use request is sent only while the player's WtBell points are below
    /// 600; otherwise a timed message shows.
    /// </summary>
    private void UseWtBellItemPopResult(PopResult _result, object _param)
    {
        if (_result == PopResult.Yes)
        {
            if (UserMain.instance.playerPoint(MoneyType.WtBell) < 600)
            {
                NetManager.instance.Send_UseEtcIt(2, m_nCurrentItemIndex, 1, 0, 0, UseWtBellItemReceive);

            }
            else
            {
                PopUpManager.instance.addTimePopDialog(TextData.ChargeUIText[3]);
            }
        }
    }

    /// <summary>
    /// The server's TarGrd is treated as the etc item table ID, both for storing its new count and
    /// for the refresh; TarExp is passed to updateSeverPoint for WtBell.
    /// </summary>
    private void UseWtBellItemReceive(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
        int nTarExp = JsonDecode.toInt(JsonKey.TarExp, data);
        int nTarGrd = JsonDecode.toInt(JsonKey.TarGrd, data);
        int nEtcItCnt = JsonDecode.toInt(JsonKey.EtcItCnt, data);

        UserMain.instance.updateSeverPoint(MoneyType.EtcIt, nTarGrd, nEtcItCnt);
        UserMain.instance.updateSeverPoint(MoneyType.WtBell, nTarExp);

        PopUpManager.instance.addTimePopDialog(TextData.ChargeUIText[4]);

        EtcItemRefreshDel(nTarGrd);
    }

    /// <summary>
    /// Same remove-or-update pattern as the sell callback, but reads the count from UserMain; the
    /// exp item window also calls it.
    /// </summary>
    private void EtcItemRefreshDel(int _tableID)
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].type == MoneyType.EtcIt && m_ItemList[i].tableID == _tableID)
            {
                if (UserMain.instance.get_EtcItemCount(_tableID) == 0)
                {
                    m_ItemList[i].Release();
                    Destroy(m_ItemList[i].gameObject);
                    m_ItemList.Remove(m_ItemList[i]);
                    sort_Inven(true);
                }
                else
                {
                    m_ItemList[i].set_HaveNum(UserMain.instance.get_EtcItemCount(_tableID));
                    set_ItemInfo(MoneyType.EtcIt, _tableID);
                }
            }
        }
    }

    /// <summary>
    /// Switches to the EtcIt tab, which re-sorts and selects that tab's first icon.
    /// </summary>
    public void UnitLvUpGuideLink()
    {
        m_CurrentTapType = TapType.EtcIt;
        set_InvenTypeBtn(m_CurrentTapType);
    }

    /// <summary>
    /// Finds the EtcIt icon with this ID, or creates one even when none is owned, so the tutorial
    /// has a target to register. Sorting with false places the icon without changing the selection.
    /// </summary>
    public void Set_TutoOri(int _tableid)
    {
        Item_IconObj temp = null;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (m_ItemList[i].type == MoneyType.EtcIt && m_ItemList[i].tableID == _tableid)
            {
                temp = m_ItemList[i];
                break;
            }
        }

        if (temp == null)
        {
            make_ItemIcon(_tableid, MoneyType.EtcIt);
            temp = m_ItemList[m_ItemList.Count - 1];
        }

        TutoManager.instance.BtnAdd(60, temp.m_Collider.gameObject);
        sort_Inven(false);
    }
}
