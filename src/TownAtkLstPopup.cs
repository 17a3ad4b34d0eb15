/*
 * Shows the list of towns the player can attack and starts an attack on the one picked. make_List
 * rebuilds one row per entry in TownManager.instance.townAttackDataList and passes
 * TownAttackListDel to each row as its attack callback. A refresh request, when answered, reloads
 * the list. An attack request, once started, locks further attacks, releases the popup and
 * switches to the town battle UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TownAtkLstPopup : PopupControl {
    public TextMesh m_MyTeamAverageNumText;
    public tk2dUIScrollableArea m_AttackListScrollArea;
    public Transform m_ContainTr;
    public tk2dUIItem m_RefreshBtn;
    public tk2dUIItem m_OutBtn;

    /// <summary>
    /// Row prefab, loaded once by the first make_ListItem call and then reused for every later row.
    /// </summary>
    Object m_pListObj;
    List<TownAttackListItem> m_TownAttackItemList = new List<TownAttackListItem>();
    float m_fItemHei = 121f;
    float m_fHeiGap = 10f;
    /// <summary>
    /// Set by Receive_PlunderStart and cleared on each initPopUp, so presses made while the popup
    /// is closing are ignored.
    /// </summary>
    bool m_bBtnLock;

    List<TownAttackListItem> townAttackItemList { get { return m_TownAttackItemList; } }
    float itemHei { get { return m_fItemHei; } }
    float heiGap { get { return m_fHeiGap; } }

    public override void initPopUp(PopupData _popupData)
    {
        // The lock and the refresh button are reset on every open, but the list, the handlers and
        // the average text are set only on the first open, so the handlers are never subscribed
        // twice.
        base.initPopUp(_popupData);
        m_bBtnLock = false;
        m_RefreshBtn.gameObject.SetActive(true);
        if(!m_bInit)
        {
            make_List();
            m_bInit = true;
            m_RefreshBtn.OnClick += RefreshBtnUI;
            m_OutBtn.OnClick += TouchOutBtn;
            m_MyTeamAverageNumText.text = TownManager.instance.get_TownAverageBattlePoint().ToString();

        }
    }

    void remove_List()
    {
        if(townAttackItemList.Count <= 0)
        {
            return;
        }

        // Each row releases its icon before its object is destroyed.
        for(int i = townAttackItemList.Count -1; i >=0; --i)
        {
            townAttackItemList[i].Release();
            Destroy(townAttackItemList[i].gameObject);
        }

        townAttackItemList.Clear();
    }

    void make_List()
    {
        remove_List();
        for (int i = 0; i < TownManager.instance.townAttackDataList.Count; ++i)
        {
            make_ListItem(i, TownManager.instance.townAttackDataList[i]);
        }

        // Adds one gap below the last row; with 3 entries that is 3 * (121 + 10) + 10 = 403.
        m_AttackListScrollArea.ContentLength = TownManager.instance.townAttackDataList.Count * (itemHei+heiGap) + heiGap;
    }

    void make_ListItem(int _index, TownAttackData _data)
    {
        if (m_pListObj == null)
        {
            m_pListObj = Resources.Load("UI_RH/ListItem/TownAttackListItem");
        }

        GameObject pObj = Instantiate(m_pListObj) as GameObject;
        pObj.transform.parent = m_ContainTr;
        pObj.transform.localPosition = get_ListPos(_index);

        TownAttackListItem titemData = pObj.GetComponent<TownAttackListItem>();
        titemData.set_TownAttackItem(_data, TownAttackListDel);
        townAttackItemList.Add(titemData);
    }

    Vector3 get_ListPos(int _index)
    {
        // Centres each row in its slot: index 0 sits at y = -65.5, and index 2 at -(2 * 131 +
        // 65.5) = -327.5.
        return new Vector3(0, -(_index * (itemHei + heiGap) + (itemHei + heiGap) / 2f), 0);
    }

    public override void Release()
    {
        base.Release();
        // Releases each row's icon only; the row objects stay in the list until the next
        // make_List.
        for (int i = 0; i < townAttackItemList.Count; ++i )
        {
            townAttackItemList[i].Release();
        }
    }

    void TownAttackListDel(TownAttackData _data)
    {
        if(m_bBtnLock)
        {
            return;
        }

        bool bMake = false;
        // An attack is allowed if some slot in the target's list holds a real town type and the
        // player's own town at the same index has bMake set.
        for(int i = 0; i < _data.townTypeArr.Length; ++i)
        {
            if(_data.townTypeArr[i] != TownType.Empty && (int)_data.townTypeArr[i] != 0 && TownManager.instance.townDataList[i].bMake
                )
            {
                bMake = true;
                break;
            }
        }

        if(bMake)
        {
            // Sends the attack only if checkPlayerPoint passes for one PdCnt; the defender's
            // profile is stored first for the battle screen.
            if (UserMain.instance.checkPlayerPoint(MoneyType.PdCnt, 1))
            {
                TownManager.instance.townBattleUserData.init();
                TownManager.instance.townBattleUserData.set_TownBattleUser(_data.userLevel, _data.userNickName, _data.userOutLineNum, _data.userRepMonIndex);
                NetManager.instance.Send_PlunderStart(_data.userID, Receive_PlunderStart);
            }
        }
        else
        {
            PopUpManager.instance.addAlertPopDialog(TextData.TownText[3]);
        }
    }

    void RefreshBtnUI()
    {
        // Sends the list request and hides the refresh button for 3 seconds, so repeated taps
        // can't flood requests.
        NetManager.instance.Send_PlunderLst(Receive_PlunderLst);
        StartCoroutine(waitForRefresh());
    }

    void TouchOutBtn()
    {
        Release();
    }

    IEnumerator waitForRefresh()
    {
        m_RefreshBtn.gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        m_RefreshBtn.gameObject.SetActive(true);
    }
    void Receive_PlunderStart(Dictionary<string, object> _data)
    {
        // The lock is set before the popup is released and the UI is swapped.
        m_bBtnLock = true;
        TownManager.instance.Receive_PlunderStart(_data);
        Release();
        UIManager.instance.Dismiss_UI();
        UIManager.instance.addUIMenu(UI_InfoType.TownBattleUI);
    }
    void Receive_PlunderLst(Dictionary<string, object> _data)
    {
        SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
        TownManager.instance.Receive_PlunderLst(_data);
        // Rebuilds every row from the list that has just been updated.
        make_List();
    }
}
