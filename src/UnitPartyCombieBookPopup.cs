/*
 * Lists the combinations related to the current UI party in three passes. First come the ids in
 * the user's party combination list, shown as active. Then come combinations referenced by party
 * units whose units are all owned, then the remaining referenced ones. Each created row records
 * its id in m_combieIDList so the later passes skip duplicates, and the rows are reused on later
 * openings until Release.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitPartyCombieBookPopup : PopupControl
{
    public tk2dUIScrollableArea m_scrollList;
    public Transform m_listTr;    
    public tk2dUIItem m_OutBtn;
    public GameObject m_listObj;

    bool m_b3PartyMode;

    List<UnitCombieListItem> m_PartyList = new List<UnitCombieListItem>();
   
    readonly float START_Y = 185;
    readonly float START_X = 65;
    readonly int ListHei = 130;
    
    Vector3 listPos;

    List<int> m_combieIDList = new List<int>();
    
    public override void initPopUp(PopupData _popupData)
    {
        // 팝업 콜백 등록
        m_OutBtn.OnClick += TouchOkButton;        

        if (m_PartyList.Count == 0)
        {
            makePartyList();
        }

        // Five extra units pad the end: 4 rows give 525.
        m_scrollList.ContentLength = ListHei * m_PartyList.Count + 5;
    }

    public override void Release()
    {
        base.Release();

        for (int i = 0; i < m_PartyList.Count; i++)
        {
            m_PartyList[i].Release();
        }

        m_PartyList.Clear();
    }    

    void makePartyList()
    {
        int num = 0;
        int i = 0;
        listPos = Vector3.zero;

        PartyCombieTableData data = null;
        // Every id in the user's combination list that resolves to table data gets an active row.
        for (; i < UserMain.instance.partyCombieList.Count; i++)
        {
            data = TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]);

            if (data != null)
            {                
                makeListItem(num++, true, data);
            }
        }

        int temp = 0;
        i = 0;
        for (; i < UserMain.instance.UINowPartyUnitList.Count; i++)
        {
            // Each unit's table is read for exactly three combination ids; 0 or less means an
            // empty slot.
            for (int j = 0; j < 3; j++)
            {
                temp = UserMain.instance.get_UnitData(UserMain.instance.UINowPartyUnitList[i]).unitTableData.aPartyCombie[j];
                
                if (temp > 0 && !m_combieIDList.Contains(temp))
                {
                    data = TableDataManager.instance.get_PartyCombieData(temp);
                    // This pass takes only combinations the user can complete, so they are listed
                    // before incomplete ones.
                    if (data != null && isEnableCombie(data))
                    {
                        makeListItem(num++, false, data);
                    }
                }
            }
        }

        i = 0;
        for (; i < UserMain.instance.UINowPartyUnitList.Count; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                temp = UserMain.instance.get_UnitData(UserMain.instance.UINowPartyUnitList[i]).unitTableData.aPartyCombie[j];

                if (temp > 0 && !m_combieIDList.Contains(temp))
                {
                    data = TableDataManager.instance.get_PartyCombieData(temp);
                    // Without the ownership check, this pass adds, after the second pass, whatever
                    // that pass left out.
                    if (data != null)
                    {
                        makeListItem(num++, false, data);
                    }
                }
            }
        }
    }

    bool isEnableCombie(PartyCombieTableData _pData)
    {
        // Zero entries are empty slots and are ignored; a combination with no units counts as
        // enabled.
        for (int i = 0; i < _pData.aCombieUnit.Length; i++)
        {
            if (_pData.aCombieUnit[i] > 0 && !UserMain.instance.haveUnit(_pData.aCombieUnit[i]))
            {
                return false;
            }
        }

        return true;
    }

    void makeListItem(int _nNum, bool isOn, PartyCombieTableData _pData)
    {
        // Rows step down by 130 from 185 at a fixed x of 65, so row 2 is at (65, -75).
        listPos.y = START_Y - (ListHei * _nNum);
        listPos.x = START_X;

        GameObject ObjItem = Instantiate(m_listObj) as GameObject;
        ObjItem.transform.parent = m_listTr;
        ObjItem.transform.localPosition = listPos;

        UnitCombieListItem temp = ObjItem.GetComponent<UnitCombieListItem>();

        temp.setParyInfoData(_pData, isOn, UserMain.instance.UINowPartyUnitList);

        m_PartyList.Add(temp);
        // Recording the id here is what lets the later passes skip combinations already shown.
        m_combieIDList.Add(_pData.idx);
    }
}
