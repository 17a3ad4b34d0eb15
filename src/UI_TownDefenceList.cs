/*
 * A popup that lists attack and defence log entries from TownManager, filtered by three tab
 * buttons: Total, Atk and Def. Items are pooled: make_List reuses existing items by position,
 * creates new ones only past the end of the pool, and hides leftovers, so switching tabs never
 * destroys objects. The button sprites mark which tab is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_TownDefenceList : PopupControl {
    public tk2dUIScrollableArea m_DefenceListScrollArea;
    public Transform            m_ContainTr;

    public tk2dUIItem           m_BackBtn;

    private Object              m_pListObj;

    private List<TownDefenceListItem>
                                LogObjList          = new List<TownDefenceListItem>();
    

    private float               m_fItemHei          = 120f;
    private float               m_fHeiGap           = 10f;

    /// <summary>
    /// BtnLst entries 0, 1 and 2 map to Total, Atk and Def, and BtnImgLst uses the same order; both
    /// arrays need at least three entries.
    /// </summary>
    public tk2dUIItem[] BtnLst;
    public tk2dSlicedSprite[] BtnImgLst;

    #region property
    private float itemHei {
        get { return m_fItemHei; }
    }

    private float heiGap {
        get { return m_fHeiGap; }
    }
    #endregion

    #region PopupControl override
    public override void initPopUp(PopupData _popupData) {
        base.initPopUp(_popupData);

        if(m_bInit == false) {
            m_BackBtn.OnClick += BackBtnUI;

            for (int i = 0; i < BtnLst.Length; i++)
            {
                BtnLst[i].OnClickUIItem += Touch_TotalAtkDefBtn;
            }
            // Built only on the first open; later opens show the list as it was last left.
            make_List(KindAtkDef.Total);

            m_bInit = true;
        }//end if
    }
    #endregion

    
    /// <summary>
    /// 공격낸 정보를 표시한다.
    /// </summary>
    private void make_List(KindAtkDef _kind) {
        // index counts only matching entries, so it is both the slot position and the final count
        // of visible items.
        int index = 0;

        for(int i = 0; i < TownManager.instance.townDefenceDataList.Count; i++) {
            if(_kind == KindAtkDef.Total || _kind == TownManager.instance.townDefenceDataList[i].AtkFlag)
                make_ListItem(index++, TownManager.instance.townDefenceDataList[i]);
        }//end for
        
        // For example, with 10 pooled items and 4 matches, items 4 to 9 are hidden.
        if(index < LogObjList.Count) {
            for(int j = index; j < LogObjList.Count; j++) {
                LogObjList[j].gameObject.SetActive(false);
            }//end for
        }//end if

        // For example, 4 visible items give 4 × 130 + 10 = 530; the scroll position is then reset
        // to the top.
        m_DefenceListScrollArea.ContentLength = index * (itemHei + heiGap) + heiGap;
        m_DefenceListScrollArea.Value = 0;


        BtnImgLst[0].SetSprite(_kind == KindAtkDef.Total ? "CommonButton_nOn" : "CommonButton_nOff");
        BtnImgLst[1].SetSprite(_kind == KindAtkDef.Atk ? "CommonButton_nOn" : "CommonButton_nOff");
        BtnImgLst[2].SetSprite(_kind == KindAtkDef.Def ? "CommonButton_nOn" : "CommonButton_nOff");
    }

    private void make_ListItem(int _index, TownDefenceData _data) {
        if(m_pListObj == null) {
            m_pListObj = Resources.Load("UI_RH/ListItem/TownDefenceListItem");
        }

        TownDefenceListItem _scr = null;
        // A new object is created only when the pool has no item at this position.
        if (_index >= LogObjList.Count)
        {// 새로 만들어준다
            GameObject obj = Instantiate(m_pListObj) as GameObject;
            obj.transform.parent = m_ContainTr;
            obj.transform.localPosition = get_ListPos(_index);

            _scr = obj.GetComponent<TownDefenceListItem>();
            LogObjList.Add(_scr);
        }
        else
        {// 기존과 포지션이 같으니 만들지 않아도 됨. 
            _scr = LogObjList[_index];
            _scr.gameObject.SetActive(true);
        }
        _scr.set_TownDefenceItem(_data);
    }

    private Vector3 get_ListPos(int _index) {
        // Same 130-unit slot centering as the attack list, shifted down by 70: index 0 sits at y
        // −135.
        return new Vector3(0f, -(_index * (itemHei + heiGap) + (itemHei + heiGap) / 2f) - 70f, 0f);
    }

    public override void Release() {
        base.Release();

        for(int i = 0; i < LogObjList.Count; i++) {
            LogObjList[i].Release( );
        }//end for
    }






    #region ButtonClick
    private void BackBtnUI() {
        // Back only releases the items.
        Release( );
    }

    private void Touch_TotalAtkDefBtn(tk2dUIItem _item) {
        if (_item == BtnLst[0])
            make_List(KindAtkDef.Total);
        else if (_item == BtnLst[1])
            make_List(KindAtkDef.Atk);
        else if (_item == BtnLst[2])
            make_List(KindAtkDef.Def);
    }
    #endregion
}
