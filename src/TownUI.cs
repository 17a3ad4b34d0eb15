/*
 * Runs the town screen: it shows the player's remaining PdCnt points, hooks up its buttons on the
 * first BringIn, and fills the room objects from TownManager's town list. Later BringIn calls
 * reload each room's lobby unit and re-apply its town data instead of rebuilding. Update checks
 * the point balance about once per second and redraws the label only when the balance changes. The
 * attack button requests the plunder list only when the player has a point and at least one built
 * real town, and each server reply goes to TownManager before the matching popup opens.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TownUI : UIBase {
    /// <summary>
    /// Indexed by each TownData's townIndex in make_Town, so each slot is one town position; null
    /// slots are skipped in every loop.
    /// </summary>
    public TownRoomObj[]        m_TownRoomObjArr;

    public tk2dUIItem           m_InfoBtn;
    public tk2dUIItem           m_DefenceInfoBtn;

    public tk2dUIItem           m_AttackBtn;
    public TextMesh             m_LeftAttackText;

    public GameObject           m_BlockUI;
    public GameObject           m_BlockCamera;


    private TownRoomObj         m_SelectTownRoom;

    /// <summary>
    /// Interval in seconds between point checks in Update.
    /// </summary>
    private float               m_fUpdateCnt = 1f;

    /// <summary>
    /// Last point value written to the label; Update compares the live balance against it so the
    /// text is rewritten only on change.
    /// </summary>
    private int                 m_nUserPoint;
    private string              str;
    private float               m_fCheckTime;


    #region property
    private TownRoomObj[] townRoomObjArr {
        get { return m_TownRoomObjArr; }
    }
    #endregion

    private void set_LeftCountText() {
        // Cached so that Update can tell when the balance has changed.
        m_nUserPoint = (int)UserMain.instance.playerPoint(MoneyType.PdCnt);
        m_LeftAttackText.text = TextData.FormatText(TextData.StageUIText[60], m_nUserPoint);
    }

    #region UIBase override
    public override void BringIn() {
        base.BringIn();
        UIManager.instance.set_AllUI(TopUIType.GoBell_Gold_PdCnt);
        UIManager.instance.hide_BotBtn(true);

        set_LeftCountText();

        // The first entry subscribes the click handlers and builds the rooms. Doing that again
        // would add duplicate handlers, so later entries only reload units and refresh.
        if(m_bInit == false) {
            m_bInit = true;

            m_InfoBtn.OnClick           += InfoBtnUI;
            m_DefenceInfoBtn.OnClick    += DefenceInfoBtnUI;

            m_AttackBtn.OnClick         += AttackBtnUI;

            make_Town( );
        } else {
            for(int i = 0; i < m_TownRoomObjArr.Length; i++) {
                if(m_TownRoomObjArr[i] != null) {
                    m_TownRoomObjArr[i].m_TownUnitCon.Load_LobbyUnit( );
                    m_TownRoomObjArr[i].m_TownUnitCon.reset_Ani( );
                }
            }
            refreshValue( );
        }//end if(m_bInit == false)
    }

    public override void refreshValue()
    {
        base.refreshValue();
        for (int i = 0; i < m_TownRoomObjArr.Length; i++)
        {
            if (m_TownRoomObjArr[i] != null)
            {
                // Each room is re-applied with the data it already holds, so this redraws from
                // room state rather than rereading TownManager's list.
                m_TownRoomObjArr[i].reset_TownData(m_TownRoomObjArr[i].townData);
            }
        }//end for
    }
    #endregion

    private void make_Town() {
        List<TownData> liTown = TownManager.instance.townDataList;

        for(int i = 0; i < liTown.Count; i++) {
            // townIndex must be a valid index into the array; an entry whose slot is null is left
            // unbuilt.
            if(townRoomObjArr[liTown[i].townIndex] != null) {
                townRoomObjArr[liTown[i].townIndex].set_TownRoom(liTown[i], TownMakeBtnClickDel);
            }
        }//end for
    }

    public override void backPopUp() {
        base.backPopUp();
        // After the base back handling, every room is released.
        Release();
    }

    private void Update() {
        m_fCheckTime += Time.deltaTime;
        // With m_fUpdateCnt at 1 and frames of 0.3 s, the timer reaches 1.2 on the fourth frame,
        // resets to zero and runs the check; the 0.2 overshoot is dropped, not carried over.
        if(m_fCheckTime > m_fUpdateCnt) {
            m_fCheckTime = 0f;

            if(UserMain.instance.playerPoint(MoneyType.PdCnt) != m_nUserPoint) {
                set_LeftCountText( );
            }
        }
    }

    private void Release() {
        if(townRoomObjArr == null) { return; }
        for(int i = 0; i < townRoomObjArr.Length; i++) {
            if(townRoomObjArr[i] != null) {
                townRoomObjArr[i].Release( );
            }//end if(
        }//end for
    }



    /// <summary>
    /// Passed to every room as its build callback. It stores the room's data as the selected town
    /// with the chosen build hours, then opens the build screen, which reads that selection.
    /// </summary>
    public void TownMakeBtnClickDel(TownRoomObj _obj, int _makeHour) {
        TownManager.instance.selectTownData = _obj.townData;
        // Sets the time on the same TownData object the room holds, because selectTownData was
        // just assigned that reference.
        TownManager.instance.selectTownData.set_MakeTime(_makeHour);

        UIManager.instance.addUIMenu(UI_InfoType.TownMakeUI);
    }






    #region ButtonClick
    /// <summary>
    /// 정보버튼
    /// </summary>
    private void InfoBtnUI() {
        UIManager.instance.addUIMenu(UI_InfoType.TownRuleUI);
    }

    /// <summary>
    /// 방어로그 버튼
    /// </summary>
    private void DefenceInfoBtnUI() {
        NetManager.instance.Send_PlunderLog(Receive_PlunderLog);
    }

    /// <summary>
    /// 공격하기 버튼
    /// </summary>
    private void AttackBtnUI() {
        // Without at least one PdCnt point nothing happens and no message is shown.
        if(UserMain.instance.checkPlayerPoint(MoneyType.PdCnt, 1) == true) {
            bool bCheckTown = false;
            for(int i = 0; i < m_TownRoomObjArr.Length; i++) {
                if(m_TownRoomObjArr[i] != null) {
                    // An attack is allowed only if at least one of the user's own rooms holds a
                    // real town (neither Empty nor Mercenary) that has been built.
                    if((m_TownRoomObjArr[i].townData.townType != TownType.Empty && m_TownRoomObjArr[i].townData.townType != TownType.Mercenary)
                        && m_TownRoomObjArr[i].bMake == true) {

                        bCheckTown = true;
                        break;
                    }
                }
            }

            if(bCheckTown == true) {
                NetManager.instance.Send_PlunderLst(Receive_PlunderLst);
            } else {
                // Shown when no room holds a built real town.
                PopUpManager.instance.addTimePopDialog(TextData.TownText[2]);
            }
        }//end if
    }
    #endregion




    #region NetCallback
    private void Receive_PlunderLog(Dictionary<string, System.Object> _data) {
        // TownManager stores the log first, so the popup opened next has data to show.
        TownManager.instance.Receive_PlunderLog(_data);

        PopUpManager.instance.addPopDialog(PopUpUI.TownLopListPopup);
    }
    
    private void Receive_PlunderLst(Dictionary<string, System.Object> _data) {
        TownManager.instance.Receive_PlunderLst(_data);

        PopUpManager.instance.addPopDialog(PopUpUI.TownAtkLstPopup);
    }
    #endregion
}
