/*
 * Shows a scrollable book of unit combinations split into two tabs: one for combinations with an
 * empty third unit slot and one for the rest. Each tab has its own container, item list and saved
 * scroll position. setToggleList highlights the chosen tab, saves the scroll value of the tab
 * being left, builds the chosen list the first time it is shown, and points the scroll area at it.
 * Release frees every created item in both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitCombieBookPopup : PopupControl
{
    public tk2dUIScrollableArea m_scrollList;
    public Transform m_2PartyTr;
    public Transform m_3PartyTr;
    public tk2dSlicedSprite[] m_PartyBack;
    public tk2dUIItem m_OutBtn;
    public tk2dUIItem m_2PartyBtn;
    public tk2dUIItem m_3PartyBtn;
    public GameObject m_listObj;

    bool m_b3PartyMode;
    List<UnitCombieListItem> m_selectList;
    List<UnitCombieListItem> m_2PartyList = new List<UnitCombieListItem>();
    List<UnitCombieListItem> m_3PartyList = new List<UnitCombieListItem>();

    float m_2PartyListValue;
    float m_3PartyListValue;

    readonly float START_Y = 160;
    readonly int ListHei = 155;
    readonly Vector3 listScale = new Vector3(0.9f, 0.9f, 1f);

    Vector3 listPos;
    
    public override void initPopUp(PopupData _popupData)
    {
        // 팝업 콜백 등록
        m_OutBtn.OnClick += TouchOkButton;
        m_2PartyBtn.OnClickUIItem += TouchPartyBtn;
        m_3PartyBtn.OnClickUIItem += TouchPartyBtn;       

        setToggleList();
    }

    public override void Release()
    {
        base.Release();

        int i = 0;
        for (; i < m_3PartyList.Count; i++)
        {
            m_3PartyList[i].Release();
        }

        for (i = 0; i < m_2PartyList.Count; i++)
        {
            m_2PartyList[i].Release();
        }

        m_3PartyList.Clear();
        m_2PartyList.Clear();
    }
    
    /// <summary>
    /// 2인 전투편성보기 리스트에서의 toggle이 변경되었을때 발생
    /// </summary>
    void TouchPartyBtn(tk2dUIItem _item)
    {
        // Acts only when the touched button differs from the current mode, so pressing the active
        // tab does nothing.
        if (m_b3PartyMode != (_item == m_3PartyBtn))
        {
            m_b3PartyMode = _item == m_3PartyBtn;

            setToggleList();
        }
    }

    void setToggleList()
    {
        m_PartyBack[0].SetSprite(m_b3PartyMode ? TextData.CommonButton_nOff : TextData.CommonButton_nOn);
        m_PartyBack[1].SetSprite(m_b3PartyMode ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);

        // The mode has already changed here, so the value saved belongs to the tab being left; the
        // first call from initPopUp stores it as the 3-party value.
        if (m_b3PartyMode)
        {
            m_2PartyListValue = m_scrollList.Value;
        }
        else
        {
            m_3PartyListValue = m_scrollList.Value;
        }

        m_3PartyTr.gameObject.SetActive(m_b3PartyMode);
        m_2PartyTr.gameObject.SetActive(!m_b3PartyMode);

        m_selectList = m_b3PartyMode ? m_3PartyList : m_2PartyList;

        // Items are built once per tab and kept until Release.
        if (m_selectList.Count == 0)
        {
            makePartyList();
        }

        m_scrollList.contentContainer = m_b3PartyMode ? m_3PartyTr.gameObject : m_2PartyTr.gameObject;
        // Content length must match the item spacing: 10 items give 1550.
        m_scrollList.ContentLength = ListHei * m_selectList.Count;

        m_scrollList.Value = m_b3PartyMode ? m_3PartyListValue : m_2PartyListValue;
    }    

    void makePartyList()
    {
        int num = 0;
        listPos = Vector3.zero;
        
        foreach (PartyCombieTableData data in TableDataManager.instance.Dic_PartyCombieTableData.Values)
        {
            // An empty third slot marks a two-unit combination, listed only in 2-party mode; all
            // others are listed only in 3-party mode.
            if (data.aCombieUnit[2] == 0)
            {
                if (!m_b3PartyMode)
                {
                    makeListItem(num++, data);
                }
            }
            else if (m_b3PartyMode) 
            {
                makeListItem(num++, data);
            }
        }
    }

    void makeListItem(int _nNum, PartyCombieTableData _pData)
    {
        // Rows go downward from 160 in steps of 155, so the third item (num 2) sits at y = -150.
        listPos.y = START_Y - (ListHei * _nNum);

        GameObject ObjItem = Instantiate(m_listObj) as GameObject;
        ObjItem.transform.parent = m_b3PartyMode ? m_3PartyTr : m_2PartyTr;
        ObjItem.transform.localPosition = listPos;
        ObjItem.transform.localScale = listScale;

        UnitCombieListItem temp = ObjItem.GetComponent<UnitCombieListItem>();

        temp.setCombieBookData(_pData);

        // m_selectList must already point at the current mode's list, which setToggleList sets
        // before it calls makePartyList.
        m_selectList.Add(temp);
    }
}
