/*
 * Popup that spends one exp item on the player's units. set_Data shows the item and its owned
 * count and builds a card for each unit with a nonzero upgrade number. It also hooks the job type
 * and sort buttons, whose state is kept in GameData. Cards report each use through
 * HaveCountUpdateDel and freeze or unfreeze one another through the window. Every layout places
 * cards in two columns. OutEvent notifies the caller, frees assets and destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UseExpItem_Window : MonoBehaviour
{
    /// <summary>
    /// Grid layout: two columns at x -150 and 150, rows 175 apart starting at y 95.
    /// </summary>
    const float START_X = -150F;
    const float START_Y = 95F;
    const float TERM_X = 300F;
    const float TERM_Y = 175F;

    EtcItemTableData m_Data;
    int m_TableID;
    Item_IconObj m_ItemIcon;
	public Transform m_ItemIconTr;
	public TextMesh m_ItemName;
    int m_nHaveCount = 0;

    public Transform m_UnitListTr;
    public tk2dUIScrollableArea m_Scroll;
    List<UseExpItemUnit_CardObj> m_UnitList = new List<UseExpItemUnit_CardObj>();
    Vector3 listPos = new Vector3(0, 0, -1);
    public TextLabel m_GuideText;
	public tk2dUIItem m_Btn_Out;

    ExpItemRefreshDel m_Eting_Additem_PopupRefreshDel;

    public tk2dUIItem[] m_aBtn_Type;
    public tk2dSlicedSprite[] m_aSp_Type;
    public tk2dSprite[] m_aSp_TypeText;
    public tk2dUIItem[] m_aBtn_Sort;
    public tk2dSprite[] m_aSp_Sort;
    public tk2dSprite[] m_aSp_SortText;
    public tk2dSprite[] m_aSp_SortArrow;

    void Start()
    {
        m_Btn_Out.OnClick += OutEvent;
    }

    UnityEngine.Object ItemIconObj;
    /// <summary>
    /// The list must exist before set_UnitTypeBtn and set_UnitGradeBtn, because both end in
    /// sort_UnitType, which lays out m_UnitList.
    /// </summary>
    public void set_Data(MoneyType _type, int _tableID, ExpItemRefreshDel _del)
    {
        m_TableID = _tableID;
        m_Eting_Additem_PopupRefreshDel = _del;

        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemIconTr, new Vector3(0, 0, -0.1F));
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(_type, m_TableID);
        m_ItemIcon.m_Have.gameObject.SetActive(false);

        m_Data = TableDataManager.instance.get_EtcItemTableData(m_TableID);
        m_nHaveCount = UserMain.instance.get_EtcItemCount(m_TableID);
        m_ItemName.text = m_Data.name + string.Format(" ({0} {1})", TextData.UnitUIText[13], m_nHaveCount);
        m_GuideText.text = TextData.InventoryText[4];

        set_UnitList();

        for (int i = 0; i < m_aBtn_Type.Length; i++)
            m_aBtn_Type[i].OnClickUIItem += set_UnitType;

        for (int i = 0; i < m_aBtn_Sort.Length; i++)
            m_aBtn_Sort[i].OnClickUIItem += set_UnitGrade;

        set_UnitTypeBtn();
        set_UnitGradeBtn();
    }

    void set_UnitGrade(tk2dUIItem _gradeBtn)
    {
        SortType type = SortType.Lv;

        if (_gradeBtn == m_aBtn_Sort[1])
            type = SortType.Upgrade;
        else if (_gradeBtn == m_aBtn_Sort[2])
            type = SortType.Evolution;

        // Pressing the active sort button flips that sort's direction. Choosing another sort keeps
        // the direction it had stored.
        if (type == GameData.UnitListSortType)
        {
            GameData.UnitListSortFlag[(int)GameData.UnitListSortType] = !GameData.UnitListSortFlag[(int)GameData.UnitListSortType];
        }
        GameData.UnitListSortType = type;

        set_UnitGradeBtn();
    }

    void set_UnitGradeBtn()
    {
        bool isOn = false;
        for (int i = 0; i < m_aSp_Sort.Length; i++)
        {
            isOn = (i == (int)GameData.UnitListSortType);

            m_aSp_Sort[i].SetSprite(isOn ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
            m_aSp_SortText[i].color = isOn ? Color.white : Color.gray;
            m_aSp_SortArrow[i].color = isOn ? Color.white : Color.gray;
        }

        for (int i = 0; i < m_aSp_SortArrow.Length; i++)
        {
            // Each arrow shows its own stored direction, including for sorts that are not active.
            m_aSp_SortArrow[i].transform.localRotation = GameData.UnitListSortFlag[i] ? new Quaternion(0, 0, 0, 0) : new Quaternion(0, 0, 180, 0);
        }

        sort_UnitType();
    }

    void set_UnitList()
    {
        Dictionary<int, UnitData>.Enumerator user_unitLISt = UserMain.instance.get_UnitDataDic.GetEnumerator();
        while (user_unitLISt.MoveNext())
        {
            if (user_unitLISt.Current.Value.upgradeNum != 0)
                make_UnitCard(user_unitLISt.Current.Value);
        }

        m_UnitList.Sort(new UseEtcIt_UnitListCompare((SortType)GameData.UnitListSortType, GameData.UnitListSortFlag[(int)GameData.UnitListSortType]));

        int wid = 0;
        int line = 0;
        for (int i = 0; i < m_UnitList.Count; i++)
        {
            if (wid >= 2)
            {
                wid = 0;
                line++;
            }

            m_UnitList[i].transform.parent = m_UnitListTr;
            m_UnitList[i].transform.localPosition = get_Position(wid++, line);
        }
        // Content length covers every row, e.g. five cards fill rows 0 to 2, giving 525.
        m_Scroll.ContentLength = TERM_Y * (line + 1);

        if (TutoManager.instance.IsPlay)
        {
            UseExpItemUnit_CardObj card = null;
            for (int i = 0; i < m_UnitList.Count; i++)
            {
                card = m_UnitList[i];

                // In the tutorial, the list scrolls to the row of the first card below the player
                // level. With 7 cards and i = 4, that is row 2 of 3, giving a value of about 0.67.
                if (m_UnitList[i].m_Data.level < UserMain.instance.playerLv)
                {
                    m_Scroll.Value = (m_UnitList.Count / 2 > 0) ? (float)(i / 2) / (float)(m_UnitList.Count / 2) : 0F;
                    break;
                }
            }

            // When no card is below the player level, the loop leaves the last card as the
            // tutorial target.
            if (card != null)
                TutoManager.instance.BtnAdd(63, card.m_UnitCardObj.gameObject);
        }
    }

    void make_UnitCard(UnitData _data)
    {
        GameObject obj = Instantiate(Resources.Load("UI_RH/InventoryUI/UseExpItemUnit_CardObj")) as GameObject;
        UseExpItemUnit_CardObj card = obj.GetComponent<UseExpItemUnit_CardObj>();
        card.set_UnitData(_data, HaveCountUpdateDel, FreezingDel, UnFreezingDel);
        m_UnitList.Add(card);
    }

    Vector3 get_Position(int _wid, int _line)
    {
        listPos.x = START_X + _wid * TERM_X;
        listPos.y = START_Y - _line * TERM_Y;
        return listPos;
    }

    /// <summary>
    /// Lowers the local count once per use. At zero, every card is switched to the out-of-items
    /// state, which also stops a running hold or max-up loop.
    /// </summary>
    void HaveCountUpdateDel()
    {
        m_nHaveCount--;
        m_ItemName.text = m_Data.name + string.Format(" ({0} {1})", TextData.UnitUIText[13], m_nHaveCount);
        if (m_nHaveCount == 0)
        {
            for (int i = 0; i < m_UnitList.Count; i++)
                m_UnitList[i].set_Event(false, true);
        }
    }

    void FreezingDel()
    {
        for (int i = 0; i < m_UnitList.Count; i++)
            m_UnitList[i].Freeze();
    }

    void UnFreezingDel()
    {
        for (int i = 0; i < m_UnitList.Count; i++)
            m_UnitList[i].UnFreeze();
    }

    public void Release_Asset()
    {
		m_ItemIcon.Release();
        
        for (int i = 0; i < m_UnitList.Count; i++)
            m_UnitList[i].Release();
    }

    /// <summary>
    /// The refresh delegate gets the table ID before the window frees its assets and destroys
    /// itself.
    /// </summary>
    public void OutEvent()
    {
        m_Eting_Additem_PopupRefreshDel(m_TableID);
        Release_Asset();
        Destroy(gameObject);
        UIManager.instance.BringIn_UI();
    }

    void set_UnitType(tk2dUIItem _typeBtn)
    {
        // A button not in the first three leaves Max, which sort_UnitType treats as showing all
        // job types.
        JobType jobtype = JobType.Max;

        if (_typeBtn == m_aBtn_Type[0])
            jobtype = JobType.Tanker;
        else if (_typeBtn == m_aBtn_Type[1])
            jobtype = JobType.Dealer;
        else if (_typeBtn == m_aBtn_Type[2])
            jobtype = JobType.Supporter;

        if (jobtype == GameData.UnitListJobType)
            return;
        else
            GameData.UnitListJobType = jobtype;

        set_UnitTypeBtn();
    }

    void set_UnitTypeBtn()
    {
        bool isOn = false;
        for (int i = 0; i < m_aBtn_Type.Length; i++)
        {
            // A button is highlighted when its index equals the stored job type's integer value.
            isOn = (i == (int)GameData.UnitListJobType);

            m_aSp_Type[i].SetSprite(isOn ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
            m_aSp_TypeText[i].color = isOn ? Color.white : Color.gray;
        }

        sort_UnitType();
    }

    void sort_UnitType()
    {
        for (int i = 0; i < m_UnitList.Count; i++)
        {
            // Every card is hidden and moved aside first, so only the cards that match the job
            // filter come back.
            m_UnitList[i].transform.localPosition = new Vector3(-500, 0, 0);
            m_UnitList[i].gameObject.SetActive(false);
        }

        m_UnitList.Sort(new UseEtcIt_UnitListCompare((SortType)GameData.UnitListSortType, GameData.UnitListSortFlag[(int)GameData.UnitListSortType]));

        int wid = 0;
        int line = 0;
        for (int i = 0; i < m_UnitList.Count; i++)
        {
            // Cards that don't match the filter don't advance the grid, so the visible cards pack
            // together without gaps.
            if (m_UnitList[i].m_TableData.jobType == GameData.UnitListJobType || GameData.UnitListJobType == JobType.Max)
            {
                if (wid >= 2)
                {
                    wid = 0;
                    line++;
                }

                if (m_UnitList[i].m_Data.upgradeNum != 0)
                {
                    m_UnitList[i].transform.localPosition = get_Position(wid++, line);
                    m_UnitList[i].gameObject.SetActive(true);
                }
            }
        }

        m_Scroll.ContentLength = TERM_Y * (line + 1);
        // Outside the tutorial, each resort or filter change scrolls back to the top. In the
        // tutorial, the position set by set_UnitList is kept.
        if (TutoManager.instance.IsPlay == false)
            m_Scroll.Value = 0;
    }
}
