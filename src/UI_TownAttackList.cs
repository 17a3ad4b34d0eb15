/*
 * Shows the list of plunder targets held by TownManager, with one TownAttackListItem per entry,
 * rebuilt each time new data arrives. On the first BringIn it builds the list, hooks up the
 * refresh button and shows the team's average battle point. Refresh sends a new list request and
 * hides the button for three seconds; the reply replaces the data and rebuilds the list. Choosing
 * a target checks the player's towns and points, fills in the battle opponent's data and starts a
 * plunder, and that reply blocks further choices and replaces this screen with the battle UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_TownAttackList : UIBase {
    public TextMesh             m_MyTeamAverageTitleText;
    public TextMesh             m_MyTeamAverageNumText;
    
    public tk2dUIScrollableArea m_AttackListScrollArea;
    public Transform            m_ContainTr;

    public tk2dUIItem           m_RefreshBtn;

    /// <summary>
    /// Prefab loaded when the first item is made, then reused for every later item.
    /// </summary>
    private Object              m_pListObj;
    private List<TownAttackListItem>
                                m_TownAttackItemList        = new List<TownAttackListItem>();

    /// <summary>
    /// Item height and gap set both the item spacing and the scroll content length.
    /// </summary>
    private float               m_fItemHei                  = 140f;
    private float               m_fHeiGap                   = 10f;

    /// <summary>
    /// Set when the plunder start reply arrives, so further taps do nothing; cleared on each
    /// BringIn.
    /// </summary>
    private bool                m_bBtnLock                  = false;

    #region property
    private List<TownAttackListItem> townAttackItemList {
        get { return m_TownAttackItemList; }
    }

    private float itemHei {
        get { return m_fItemHei; }
    }

    private float heiGap {
        get { return m_fHeiGap; }
    }
    #endregion

    #region UIBase override
    public override void refreshValue( ) {
        base.refreshValue( );

        // refreshValue asks the server for a fresh list rather than redrawing the local data.
        RefreshBtnUI( );
    }

    public override void BringIn() {
        base.BringIn();
        m_bBtnLock = false;

        UIManager.instance.hide_BotBtn(false);
        UIManager.instance.hide_TopUI(false);

        m_RefreshBtn.gameObject.SetActive(true);

        if(m_bInit == false) {
            make_List( );

            m_bInit = true;

            m_RefreshBtn.OnClick += RefreshBtnUI;

            m_MyTeamAverageTitleText.text = TextData.TownText[16];
            m_MyTeamAverageNumText.text = TownManager.instance.get_TownAverageBattlePoint( ).ToString( );
        }
    }
    #endregion

    private void remove_List() {
        if(townAttackItemList.Count <= 0) { return; }

        // Each item is released and destroyed, from the back, and then the list is cleared, so
        // make_List always builds from scratch.
        for(int i = townAttackItemList.Count - 1; i >= 0; i--) {
            townAttackItemList[i].Release( );

            Destroy(townAttackItemList[i].gameObject);
        }//end for
        townAttackItemList.Clear( );
    }

    private void make_List() {
        remove_List( );

        for(int i = 0; i < TownManager.instance.townAttackDataList.Count; i++) {
            make_ListItem(i, TownManager.instance.townAttackDataList[i]);
        }//end for

        // For example, 3 entries give 3 × (140 + 10) + 10 = 460.
        m_AttackListScrollArea.ContentLength = TownManager.instance.townAttackDataList.Count * (itemHei + heiGap) + heiGap;
    }

    private void make_ListItem(int _index, TownAttackData _data) {
        if(m_pListObj == null) {
            m_pListObj = Resources.Load("UI/ListItem/TownAttackListItem");
        }

        GameObject obj = Instantiate(m_pListObj) as GameObject;
        obj.transform.parent = m_ContainTr;
        obj.transform.localPosition = get_ListPos(_index);

        TownAttackListItem scr = obj.GetComponent<TownAttackListItem>();
        scr.set_TownAttackItem(_data, TownAttackListDel);

        townAttackItemList.Add(scr);
    }

    private Vector3 get_ListPos(int _index) {
        // Centers each item in its 150-unit slot: index 0 sits at y −75 and index 1 at −225.
        return new Vector3(0f, -(_index * (itemHei + heiGap) + (itemHei + heiGap) / 2f), 0f);
    }

    public override void backPopUp() {
        // Items are released before the base back handling runs.
        Release( );
        base.backPopUp();
    }

    private void Release() {
        for(int i = 0; i < townAttackItemList.Count; i++) {
            townAttackItemList[i].Release( );
        }//end for
    }

    private void TownAttackListDel(TownAttackData _data) {
        if(m_bBtnLock == true) { return; }

        bool bCheckTown = false;
        // A slot qualifies when the target's town type at that index is neither Empty nor
        // Mercenary and the player's own town at the same index is built. One qualifying slot is
        // enough.
        for(int i = 0; i < _data.townTypeArr.Length; i++) {
            if(_data.townTypeArr[i] != TownType.Empty && _data.townTypeArr[i] != TownType.Mercenary
                && TownManager.instance.townDataList[i].bMake == true) {

                bCheckTown = true;
                break;
            }
        }

        if(bCheckTown == true) {
            // Without a PdCnt point nothing happens and no message is shown.
            if(UserMain.instance.checkPlayerPoint(MoneyType.PdCnt, 1) == true) {
                // The battle user data is cleared and then filled with the target's profile for
                // the battle screen.
                TownManager.instance.townBattleUserData.init( );
                TownManager.instance.townBattleUserData.set_TownBattleUser(_data.userLevel, _data.userNickName, _data.userOutLineNum, _data.userRepMonIndex);

                NetManager.instance.Send_PlunderStart(_data.userID, Receive_PlunderStart);
            }//end if
        } else {
            PopUpManager.instance.addAlertPopDialog(TextData.TownText[3]);
        }
    }













    #region Button
    private void RefreshBtnUI() {
        NetManager.instance.Send_PlunderLst(Receive_PlunderLst);

        // The coroutine hides the button for 3 seconds whether or not the reply has arrived.
        StartCoroutine(waitForRefresh());
    }

    private IEnumerator waitForRefresh() {
        m_RefreshBtn.gameObject.SetActive(false);

        yield return new WaitForSeconds(3f);

        m_RefreshBtn.gameObject.SetActive(true);
    }
    #endregion




    #region Receive
    private void Receive_PlunderStart(Dictionary<string, System.Object> _data) {
        m_bBtnLock = true;
        TownManager.instance.Receive_PlunderStart(_data);

        // The current UI is dismissed before the battle UI is added.
        UIManager.instance.Dismiss_UI( );
        UIManager.instance.addUIMenu(UI_InfoType.TownBattleUI);
    }
    
    private void Receive_PlunderLst(Dictionary<string, System.Object> _data) {
        TownManager.instance.Receive_PlunderLst(_data);

        make_List( );
    }
    #endregion
}
