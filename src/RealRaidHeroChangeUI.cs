/*
 * Lets the player choose one unit for the raid. The first BringIn builds an icon for each owned
 * unit whose upgradeNum is not zero, then type buttons filter the grid, which is laid out in rows
 * of five after sorting by power. The choice is held in m_nSelectUnitTableID, seeded from
 * RaidManager.RaidUnitTableID, and set_SelectRealRaidUnitIcon keeps the separate highlight icon
 * and the list check marks in step with it. The change button writes the choice to RaidManager and
 * PlayerPrefs, notifies the socket, then goes back.
 */
using UnityEngine;
using System.Collections.Generic;

public class RealRaidHeroChangeUI : UIBase
{
    public Transform m_SelectUnitIconTr; //  selected unit icon
    public tk2dUIItem m_OutBtn;                                 // exit
    public tk2dUIItem m_ChangeBtn;                              // 변경하기

    public tk2dUIItem[] m_aTypeBtn;
    public tk2dSlicedSprite[] m_aSp_TypeBtn;
    public tk2dSprite[] m_aSP_TypeText;

    public tk2dUIScrollableArea m_Scroll;                       // scrollbar
    public Transform m_List;
    public GameObject m_UnitIconPrefab;                         // list item

    private Unit_IconObj m_SelectUnitIcon;
    private List<Unit_IconObj> m_aUnitList = new List<Unit_IconObj>();
    /// <summary>
    /// JobType.Max means no filter, so every unit is shown; set_TypeBtn also compares this value
    /// with each button's array index to highlight one.
    /// </summary>
    private JobType m_CurrentType;                              // type btn flag
    /// <summary>
    /// Zero means no unit is selected.
    /// </summary>
    private int m_nSelectUnitTableID;                           // select unit tableid

    /// <summary>
    /// Grid origin and spacing; TERM is both the column and the row step.
    /// </summary>
    private float START_X = -240.0f;
    private float START_Y = 165.0f;
    private float TERM = 119.0f;

    public override void BringIn()
    {
        base.BringIn();

        if (!m_bInit)
        {
            m_bInit = true;
            m_OutBtn.OnClick += UIManager.instance.TouchBackUIBtn;
            m_ChangeBtn.OnClick += click_ChangeBtn;

            for (int idx = 0; idx < m_aTypeBtn.Length; idx++)
            {
                m_aTypeBtn[idx].OnClickUIItem += click_TypeBtn;
            }

            // set party unit
            m_CurrentType = JobType.Max;
            set_UnitList();

            set_TypeBtn();
            // Runs after the list is built, so the following call can check the stored unit in the
            // list.
            load_RealRaidUnitData();
            set_SelectRealRaidUnitIcon();
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();

        Release();
    }

    private void Save_RealRaidUnit()
    {
        RaidManager.instance.RaidUnitTableID = m_nSelectUnitTableID;
        // Stored under the same PlayerPrefs key that RealRaidMainUI reads back into RaidManager.
        PlayerPrefs.SetInt(UserMain.instance.SaveRealRaidName, m_nSelectUnitTableID);

        NetSockets.instance.SendHeroChange();
    }

    private void Release()
    {
        if (m_SelectUnitIcon != null)
        {
            m_SelectUnitIcon.Release();
        }

        for (int idx = 0; idx < m_aUnitList.Count; idx++)
        {
            m_aUnitList[idx].Release();
        }
    }

    private void set_UnitList()
    {
        Dictionary<int, UnitData>.Enumerator tables = UserMain.instance.get_UnitDataDic.GetEnumerator();

        while (tables.MoveNext())
        {
            if (tables.Current.Value == null) continue;
            // Units with upgrade number 0 are not shown.
            if (tables.Current.Value.upgradeNum == 0) continue; // 원정대 등급 0 은 표시 안함.

            make_UnitIcon(tables.Current.Value);
        }

        sort_UnitList();
    }

    private void make_UnitIcon(UnitData _data)
    {
        GameObject _go = Instantiate(m_UnitIconPrefab) as GameObject;

        Transform _tr = _go.transform;
        _tr.parent = m_List;
        _tr.localScale = Vector3.one;
        Unit_IconObj _obj = _go.GetComponent<Unit_IconObj>();
        _obj.set_UnitData(_data, Select_UnitDel);
        m_aUnitList.Add(_obj);
    }

    public void Select_UnitDel(Unit_IconObj _obj)
    {
        if (_obj == null) return;

        // Only the clicked icon is checked here; the call below recomputes the checks for the
        // whole list and clears the others.
        _obj.set_CheckSelect(true);

        m_nSelectUnitTableID = _obj.tableID;

        set_SelectRealRaidUnitIcon();
    }

    private void sort_UnitList()
    {
        // Every icon is first hidden and parked off to the left, so icons removed by the filter do
        // not stay visible.
        for (int idx = m_aUnitList.Count - 1; idx >= 0; idx--)
        {
            m_aUnitList[idx].transform.localPosition = new Vector3(-500, 0, 0);
            m_aUnitList[idx].gameObject.SetActive(false);
        }

        // sort
        m_aUnitList.Sort(new UnitIconCompare(SortType.Power));

        int line = 0;
        int frame = 0;

        // set unit list, line frame
        for (int idx = 0; idx < m_aUnitList.Count; idx++)
        {
            if ((m_aUnitList[idx].m_Data.unitTableData.jobType == m_CurrentType) || (m_CurrentType == JobType.Max))
            {
                // line is the column and frame is the row, so the seventh visible icon lands in
                // column 1 of row 1.
                if (line >= 5)
                {
                    line = 0;
                    frame++;
                }

                m_aUnitList[idx].transform.localPosition = get_Position(line++, frame);
                m_aUnitList[idx].gameObject.SetActive(true);
            }
        }

        // Height is rows * TERM * 0.8 + 15; with three rows (frame 2) that gives 3 * 95.2 + 15 =
        // 300.6.
        m_Scroll.ContentLength = (frame + 1) * (TERM * 0.8f) + 15;          //<-- scroll setting, term * 0.8 = icon height , + frame size
    }

    /// <summary>
    /// _wid is the column and _line the row; column 2, row 1 gives x = -240 + 238 = -2 and y = 165
    /// - 119 = 46.
    /// </summary>
    private Vector3 get_Position(int _wid, int _line)
    {
        float _x = START_X + _wid * TERM;
        float _y = START_Y - _line * TERM;
        return new Vector3(_x, _y, -10.0f);
    }

    private void set_TypeBtn()
    {
        bool _bCheckSelect = false;
        string _sSpName = null;
        string _btnSpName = null;
        for (int idx = 0; idx < m_aTypeBtn.Length; idx++)
        {
            _bCheckSelect = (idx == (int)m_CurrentType);
            _btnSpName = _bCheckSelect ? TextData.CommonButton_nOn : TextData.CommonButton_nOff;

            // Every button shows the text sprite from the "On" set; only the background sprite
            // marks the selected one.
            _sSpName = TextData.getSpriteName(TextData.ButtonText_JobTypeOn, idx);

            m_aSp_TypeBtn[idx].SetSprite(_btnSpName);
            m_aSP_TypeText[idx].SetSprite(_sSpName);    // btn Text
        }
        // Lays out the grid again for the new filter.
        sort_UnitList();
    }

    private void click_TypeBtn(tk2dUIItem _typeBtn)
    {
        JobType _selectType = JobType.Max;

        // Buttons 0 to 3 map to Tanker, Dealer, Supporter and all; any other item leaves Max.
        if (_typeBtn == m_aTypeBtn[0])
        {
            _selectType = JobType.Tanker;
        }
        else if (_typeBtn == m_aTypeBtn[1])
        {
            _selectType = JobType.Dealer;
        }
        else if (_typeBtn == m_aTypeBtn[2])
        {
            _selectType = JobType.Supporter;
        }
        else if (_typeBtn == m_aTypeBtn[3])
        {
            _selectType = JobType.Max;
        }

        // Tapping the button that is already active does nothing.
        if (_selectType == m_CurrentType) return;

        m_CurrentType = _selectType;
        set_TypeBtn();
    }

    private void click_ChangeBtn()
    {
        // save party unit data
        Save_RealRaidUnit();
        UIManager.instance.TouchBackUIBtn();
    }

    // unit party icon iamge(highlight) set
    private void make_SelectUnitIcon(UnitData _data, Transform _tr)
    {
        // create icom
        GameObject _icon = Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        Unit_IconObj _unitIcon = _icon.GetComponent<Unit_IconObj>();
        _unitIcon.transform.parent = _tr;
        _unitIcon.transform.localScale = Vector3.one;
        _unitIcon.set_UnitData(_data, set_OutPartyUnit);
    }

    private void set_OutPartyUnit()
    {
        // Setting zero makes set_SelectRealRaidUnitIcon remove the highlight icon and uncheck
        // every list icon.
        m_nSelectUnitTableID = 0;

        set_SelectRealRaidUnitIcon();
    }

    private void load_RealRaidUnitData()
    {
        m_nSelectUnitTableID = RaidManager.instance.RaidUnitTableID;
    }

    private void set_SelectRealRaidUnitIcon()
    {
        // Zero removes the highlight icon; any other ID shows that unit, reusing the existing icon
        // if there is one.
        if(m_nSelectUnitTableID == 0)
        {
            if(m_SelectUnitIcon != null)
            {
                m_SelectUnitIcon.Release();
                Destroy(m_SelectUnitIcon);
                m_SelectUnitIcon = null;
            }
        }
        else
        {
            if(m_SelectUnitIcon != null)
            {
                m_SelectUnitIcon.Release();
                m_SelectUnitIcon.set_UnitData(UserMain.instance.get_UnitData(m_nSelectUnitTableID));
            }
            else
            {
                GameObject _unitIcon = Instantiate(m_UnitIconPrefab) as GameObject;
                _unitIcon.transform.parent = m_SelectUnitIconTr;
                _unitIcon.transform.localPosition = Vector3.zero;
                _unitIcon.transform.localScale = Vector3.one;

                m_SelectUnitIcon = _unitIcon.GetComponent<Unit_IconObj>();
                m_SelectUnitIcon.set_UnitData(UserMain.instance.get_UnitData(m_nSelectUnitTableID));
            }
        }

        // type check
        for(int idx = 0; idx < m_aUnitList.Count; idx++)
        {
            if (m_aUnitList[idx] == null) continue;

            // Exactly the icons whose tableID matches the selection are checked, so a zero ID
            // unchecks them all.
            m_aUnitList[idx].set_CheckSelect(m_aUnitList[idx].tableID == m_nSelectUnitTableID);
        }
    }
}
