/*
 * Builds a scrolling detail popup for the item chosen in GameData by stacking up to three panels
 * from the top down: combine recipes, units that can use the material, and ways to obtain it. On
 * the first BringIn, set_InfoData picks which table lists to read based on the item's MoneyType.
 * set_Window then places each non-empty panel at WINDOW_Y and grows it to fit its rows. It also
 * moves WINDOW_Y down and lengthens the scroll content by the same amount. Icons and navigation
 * rows are instantiated from prefabs under each panel's transform, and icons are kept in lists so
 * backPopUp can release them. Save_UI and Load_UI keep the scroll offset across reopenings.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Detail_InfoWindow : UIBase
{
    //공통 사이즈
    const float START_X = -220.0f;
    const float START_Y = 0.0f;
    const float TERM_X = 270.0f;
    const float TERM_Y = 80.0f;

    private Item_IconObj m_ItemIcon;
    public Transform m_ItemIconTr;
    public GameObject m_ItemIcon_Prefab;
    public List<Item_IconObj> m_aItemList;
    public GameObject m_UnitIcon_Prefab;
    public List<Unit_IconObj> m_aUnitList;
    public GameObject m_NaviItem_Prefab;
    public tk2dUIScrollableArea m_Scroll;

    public tk2dSlicedSprite m_CombineWindow;
    public tk2dSlicedSprite m_EquipUnitWindow;
    public tk2dSlicedSprite m_NavigationWindow;
    public Transform m_CombineTr;
    public Transform m_EquipUnitTr;
    public Transform m_NavigationTr;

    /// <summary>
    /// WINDOW_Y is the running top edge for the next panel. It starts at 250 and only ever
    /// decreases as each shown panel uses up its height plus the WINDOW_AddY gap.
    /// </summary>
    private float WINDOW_Y = 250.0f;
    private float WINDOW_AddY = 40.0f;
    /// <summary>
    /// These are reused scratch vectors: only x and y are overwritten and z stays at -1. Because
    /// Vector3 is a struct, callers receive copies.
    /// </summary>
    private Vector3 m_naviPos = new Vector3(0.0f, 0.0f, -1.0f);
    private Vector3 listPos = new Vector3(0.0f, 0.0f, -1.0f);
    public tk2dUIItem m_Btn_Out;

    public TextMesh combineTitle;
    public TextMesh equipUnitTitle;
    public TextMesh navigationTitle;
    #region APP_FUNCTION
    public override void BringIn()
    {

        base.BringIn();
        // The z value comes from the UI_DEPTH enum so the popup sorts against other UI layers by
        // depth.
        transform.localPosition = new Vector3(0, 3.0f, (int)UIManager.UI_DEPTH.DetailInfo);

        // Titles, the out-button handler and all panel content are set up only on the first
        // bring-in. Later bring-ins call refreshValue instead, so the click handler is not added
        // twice and icons are not built again.
        if (!m_bInit)
        {
            combineTitle.text = TextData.GlovalText[(int)GlovalTextString.TEXT_COMBINE_RECIPE];
            equipUnitTitle.text = TextData.GlovalText[(int)GlovalTextString.TEXT_OBTAINABLE_CHARACTOR];
            navigationTitle.text = TextData.GlovalText[(int)GlovalTextString.TEXT_OBTAIN_PATH];
            m_bInit = true;
            m_Btn_Out.OnClick += OutEvent;

            set_InfoData();
        }
        else
            refreshValue();
    }

    public override void backPopUp()
    {
        base.backPopUp();

        // Each generated item and unit icon is released along with the header icon. Navigation
        // rows are not tracked in a list here.
        m_ItemIcon.Release();

        for (int i = 0; i < m_aItemList.Count; i++)
        {
            m_aItemList[i].Release();
        }

        for (int i = 0; i < m_aUnitList.Count; i++)
        {
            m_aUnitList[i].Release();
        }
    }

    public override void Save_UI()
    {
        // The selected item index goes into the index list and the item type into the int slot,
        // together with the current scroll offset, stored in UISaveQueue under m_uiInfoType.
        // Load_UI reads back only the scroll position.
        List<int> _indexs = new List<int>();
        _indexs.Add(GameData.SelectedItemIDX);
        Vector3 pos = m_Scroll.contentContainer.transform.localPosition;
        m_SaveFormData = new UISaveForm(m_uiInfoType, (int)GameData.SelectedItemType, SortType.Max, null, _indexs, pos, null);
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
    }

    public override void Load_UI()
    {
        m_Scroll.contentContainer.transform.localPosition = m_SaveFormData.ScrollPos;
    }
    #endregion

    private void set_InfoData()
    {
        MoneyType _type = GameData.SelectedItemType;
        int _idx = GameData.SelectedItemIDX;
        Debug.Log("set_InfoData:" + _type + ":" + _idx);
        // The header icon sits at z -2 so it draws in front of the panels, and its ownership
        // marker is hidden.
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, new Vector3(0.0f, 0.0f, -2.0f));
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(_type, _idx);
        m_ItemIcon.m_Have.gameObject.SetActive(false);
        // PmtMtr shows higher materials, recipe-based units and drop stages. UpMtr shows higher
        // equipment as Equip icons, with no unit panel. SoStn uses the UnitTableData overload,
        // which fills only the navigation panel. Any other type leaves every panel hidden.
        switch (_type)
        {
            case MoneyType.PmtMtr:
                UpgradeUnitMatTableData _matData = TableDataManager.instance.get_UpgradeUnitMatTableData(_idx);
                set_Window(_type, _matData.highMatList, _matData.recipeList, _matData.dropStageList);
                break;
            case MoneyType.UpMtr:
                EquipmentMatTableData _equMatData = TableDataManager.instance.get_EquipmentMatTableData(_idx);
                set_Window(MoneyType.Equip, _equMatData.highEquipmentList, null, _equMatData.dropStageList);
                break;
            case MoneyType.SoStn:
                UnitData _unitData = UserMain.instance.get_UnitData(_idx);
                set_Window(_unitData.unitTableData);
                break;
        }
    }

    private string set_NameText(string _name, int _cnt)
    {
        // The shared commonStringBuilder is cleared before each use. The first pass formats the
        // possessor label and count, and the second pass inserts the name and that result into the
        // STAT_ITEM_NAME_HAS pattern.
        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[(int)StatInfoTextType.STAT_GETTING], TextData.UnitUIText[(int)UnitUITextType.TEXT_POSSESSOR], _cnt);
        string _has = TextData.commonStringBuilder.ToString();

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[(int)StatInfoTextType.STAT_ITEM_NAME_HAS], _name, _has);
        return TextData.commonStringBuilder.ToString();
    }

    private void set_Window(MoneyType _type, List<int> _combine, List<int> _equipUnit, List<StageData> _navigation)
    {
        if (_combine != null)
        {
            for (int i = 0; i < _combine.Count; i++)
            {
                Debug.Log(i + " _combine = " + _combine[i]);
            }
        }
        //조합식 있을 때
        if (_combine != null && _combine.Count != 0)
        {
            // This panel appears only when the combine list has entries. Each entry becomes a
            // 0.7-scale icon under m_CombineTr.
            m_CombineWindow.gameObject.SetActive(true);
            for (int i = 0; i < _combine.Count; i++)
            {
                make_ItemIcon(_type, _combine[i], m_CombineTr, 0.7f);
            }
            // Icons are sorted by level before layout, so grid order follows SortType.Lv rather
            // than table order.
            m_aItemList.Sort(new ItemIconCompare(SortType.Lv));
            int _wid = 0;
            int _line = 0;
            // Two-column layout: _wid wraps to 0 at 2 and _line advances. For 5 icons the cells
            // are (0,0), (1,0), (0,1), (1,1), (0,2), and _line ends at 2.
            for (int i = 0; i < m_aItemList.Count; i++)
            {
                if (_wid >= 2)
                {
                    _wid = 0;
                    _line++;
                }
                m_aItemList[i].transform.localPosition = get_Position(_wid++, _line);
            }


            m_CombineWindow.transform.localPosition = new Vector3(0.0f, WINDOW_Y, -1.0f);
            // Height is 110 + (_line + 1) * 80, so with _line 2 it is 350. WINDOW_Y then drops by
            // 390 (350 + 40), and ContentLength grows by the same 390.
            m_CombineWindow.dimensions = new Vector2(m_CombineWindow.dimensions.x, (110.0f + ((float)_line + 1.0f) * TERM_Y));
            WINDOW_Y -= (m_CombineWindow.dimensions.y + WINDOW_AddY);
            m_Scroll.ContentLength += (m_CombineWindow.dimensions.y + WINDOW_AddY);
        }

        //파밍 유닛 있을 때
        if (_equipUnit != null)
        {
            for (int i = 0; i < _equipUnit.Count; i++)
            {
                Debug.Log(i + " _equipUnit = " + _equipUnit[i]);
            }
        }
        if (_equipUnit != null && _equipUnit.Count != 0)
        {
            for (int j = 0; j < _equipUnit.Count; j++)
            {
                // Each entry is a recipe ID. Its recipe row gives a growType and an upgradeNum,
                // and the grow table's heroList supplies the candidate units. Only units whose
                // monGroupType is Normal are kept.
                UpgradeUnitMatRecipeTableData _recieTable = TableDataManager.instance.get_UpgradeUnitMatRecipeTableData(_equipUnit[j]);
                GrowTableData _gTable = TableDataManager.instance.get_GrowTableData(_recieTable.growType);
                for (int i = 0; i < _gTable.heroList.Count; i++)
                {
                    if (TableDataManager.instance.get_UnitTable(_gTable.heroList[i]).monGroupType != MonGroupType.Normal)
                        continue;

                    // Duplicates are detected on the pair of unit tableID and upgrade number. The
                    // same hero at a different upgradeNum still gets its own icon.
                    bool _newData = true;
                    for (int h = 0; h < m_aUnitList.Count; h++)
                    {
                        if (_gTable.heroList[i] == m_aUnitList[h].tableID
                            && _recieTable.upgradeNum == m_aUnitList[h].m_GradeCompare)
                        {
                            _newData = false;
                            break;
                        }
                    }
                    if (_newData)
                        make_UnitIcon(_gTable.heroList[i], _recieTable.upgradeNum, m_EquipUnitTr, 0.6f);
                }
            }
            // Sorting and two-column placement work the same way as in the combine panel, with
            // height following the last _line.
            m_aUnitList.Sort(new UnitIconCompare(SortType.Lv));
            int _wid = 0;
            int _line = 0;
            for (int i = 0; i < m_aUnitList.Count; i++)
            {
                if (_wid >= 2)
                {
                    _wid = 0;
                    _line++;
                }
                m_aUnitList[i].transform.localPosition = get_Position(_wid++, _line);
            }

            m_EquipUnitWindow.gameObject.SetActive(true);
            m_EquipUnitWindow.transform.localPosition = new Vector3(0.0f, WINDOW_Y, -1.0f);
            m_EquipUnitWindow.dimensions = new Vector2(m_EquipUnitWindow.dimensions.x, (110.0f + ((float)_line + 1.0f) * TERM_Y));
            WINDOW_Y -= (m_EquipUnitWindow.dimensions.y + WINDOW_AddY);
            m_Scroll.ContentLength += (m_EquipUnitWindow.dimensions.y + WINDOW_AddY);
        }

        //획득 경로 있을 때
        if (_navigation != null)
        {
            for (int i = 0; i < _navigation.Count; i++)
            {
                Debug.Log(i + " _navigation Stg = " + _navigation[i].stageIndex);
            }
        }
        if (_navigation != null && _navigation.Count != 0)
        {
            // _line ends as the last index, so n stages give _line n-1 and a height of 110 + n*80.
            // For example, 3 stages give 350.
            int _line = 0;
            m_NavigationWindow.gameObject.SetActive(true);
            for (int i = 0; i < _navigation.Count; i++)
            {
                make_NaviItem(_navigation[i], i);
                _line = i;
            }
            m_NavigationWindow.transform.localPosition = new Vector3(0.0f, WINDOW_Y, -1.0f);
            m_NavigationWindow.dimensions = new Vector2(m_NavigationWindow.dimensions.x, (110.0f + ((float)_line + 1.0f) * TERM_Y));
            WINDOW_Y -= (m_EquipUnitWindow.dimensions.y + WINDOW_AddY);
            m_Scroll.ContentLength += (m_NavigationWindow.dimensions.y + WINDOW_AddY);
        }
        else if (_type == MoneyType.Equip)
        {
            // When there are no drop stages, equipment materials get a single row pointing to the
            // equipment dungeon. With _line 0 the height is 110 + 80 = 190.
            int _line = 0;
            m_NavigationWindow.gameObject.SetActive(true);

            make_NaviItem(DungeonType.Equip, _line);

            m_NavigationWindow.transform.localPosition = new Vector3(0.0f, WINDOW_Y, -1.0f);
            m_NavigationWindow.dimensions = new Vector2(m_NavigationWindow.dimensions.x, (110.0f + ((float)_line + 1.0f) * TERM_Y));
            WINDOW_Y -= (m_EquipUnitWindow.dimensions.y + WINDOW_AddY);
            m_Scroll.ContentLength += (m_NavigationWindow.dimensions.y + WINDOW_AddY);
        }
    }

    private void set_Window(UnitTableData _data)
    {
        // Shop rows come first, then drop-stage rows. _line is post-incremented, so it ends as the
        // row count. For example, 2 shops and 1 stage give _line 3 and a height of 110 + 4*80 =
        // 430.
        m_NavigationWindow.gameObject.SetActive(true);
        int _line = 0;
        List<ShopType> _shops = _data.sellShopList;
        if (_shops != null && _shops.Count != 0)
        {
            for (int i = 0; i < _shops.Count; i++)
            {
                make_NaviItem(_shops[i], _line++);
            }
        }
        List<StageData> _dungeon = _data.dropStageList;

        if (_dungeon != null && _dungeon.Count != 0)
        {
            for (int i = 0; i < _dungeon.Count; i++)
            {
                make_NaviItem(_dungeon[i], _line++);
            }
        }
        // If neither list added a row, one row is built through the int overload with 0, which
        // calls set_CustomizeData with SoStn. _line becomes 1.
        if (_line == 0)
        {
            make_NaviItem(0, _line++);
        }

        m_NavigationWindow.transform.localPosition = new Vector3(0.0f, WINDOW_Y, -1.0f);
        m_NavigationWindow.dimensions = new Vector2(m_NavigationWindow.dimensions.x, (110.0f + ((float)_line + 1.0f) * TERM_Y));
        WINDOW_Y -= (m_EquipUnitWindow.dimensions.y + 10.0f);
        m_Scroll.ContentLength += (m_NavigationWindow.dimensions.y + 10.0f);
    }

    private void make_ItemIcon(MoneyType _type, int _tableID, Transform _trans, float _size)
    {
        // The icon is scaled by _size on x and y only. Its name is shown, its ownership marker
        // hidden and its glow turned on. It is then added to m_aItemList so it is sorted, placed
        // and later released.
        GameObject _newObj = Instantiate(m_ItemIcon_Prefab) as GameObject;
        Transform _newTr = _newObj.transform;
        _newTr.parent = _trans;
        _newTr.localScale = new Vector3(_size, _size, 1.0f);
        Item_IconObj _newIcon = _newObj.GetComponent<Item_IconObj>();
        _newIcon.m_ItemName.gameObject.SetActive(true);
        _newIcon.set_IconData(_type, _tableID);
        _newIcon.m_Have.gameObject.SetActive(false);
        _newIcon.GlowEffectOn(true);
        m_aItemList.Add(_newIcon);
    }

    /// <summary>
    /// The upgrade number passed here is what the duplicate check later compares through
    /// m_GradeCompare. Adding the icon to m_aUnitList lets it be sorted, placed and released.
    /// </summary>
    private void make_UnitIcon(int _tableID, int _upgradeNum, Transform _trans, float _size)
    {
        GameObject _newObj = Instantiate(m_UnitIcon_Prefab) as GameObject;
        Transform _newTr = _newObj.transform;
        _newTr.parent = _trans;
        _newTr.localScale = new Vector3(_size, _size, 1.0f);
        Unit_IconObj _newIcon = _newObj.GetComponent<Unit_IconObj>();
        _newIcon.set_UnitData(_tableID, _upgradeNum);
        m_aUnitList.Add(_newIcon);
    }

    /// <summary>
    /// Builds a navigation row under m_NavigationTr at y = -_line * 80; row 2, for example, sits at
    /// y -160. The make_NaviItem overloads differ only in which setter fills the row, and each
    /// passes the row index to set_Back.
    /// </summary>
    private Navigation_Obj make_NaviObj(int _line)
    {
        GameObject _newObj = Instantiate(m_NaviItem_Prefab) as GameObject;
        Transform _newTr = _newObj.transform;
        _newTr.parent = m_NavigationTr;
        _newTr.localScale = Vector3.one;
        m_naviPos.y = (0.0f - ((float)(_line) * TERM_Y));
        _newTr.localPosition = m_naviPos;
        return _newObj.GetComponent<Navigation_Obj>();
    }

    private void make_NaviItem(ShopType _data, int _line)
    {
        Navigation_Obj _newObj = make_NaviObj(_line);
        _newObj.set_ShopData(_data);
        _newObj.set_Back(_line);
    }
    private void make_NaviItem(DungeonType _dungeonType, int _line)
    {
        Navigation_Obj _newObj = make_NaviObj(_line);
        _newObj.set_DungeonData(_dungeonType);
        _newObj.set_Back(_line);
    }

    private void make_NaviItem(StageData _data, int _line)
    {
        Navigation_Obj _newObj = make_NaviObj(_line);
        _newObj.set_StageData(_data);
        _newObj.set_Back(_line);
    }
    private void make_NaviItem(int _data, int _line)
    {
        Navigation_Obj _newObj = make_NaviObj(_line);
        _newObj.set_CustomizeData(MoneyType.SoStn, _data);
        _newObj.set_Back(_line);
    }
    private Vector3 get_Position(int _wid, int _line)
    {
        // For example, (1, 2) gives x = -220 + 270 = 50 and y = -160. The caller receives a copy
        // of the shared listPos field.
        listPos.x = START_X + TERM_X * _wid;
        listPos.y = 0.0f - TERM_Y * _line;
        return listPos;
    }

    private void OutEvent()
    {
        // Closing releases this UI through UIManager and then asks it to bring in the next UI.
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
