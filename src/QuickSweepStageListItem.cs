/*
 * Shows one elite stage row in the quick sweep list. set_ListItem stores the stage, attaches the
 * button handler, builds the reward icon and calls refresh_Count. refresh_Count sorts the row into
 * one of three button states from the stage's stars and remaining entries. SweepBtnUI acts on the
 * state from the last refresh: nothing for an uncleared stage, a paid entry reset when no entries
 * remain, and the sweep screen otherwise. A successful reset reply calls refresh_Count again so
 * the row shows the new count.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickSweepStageListItem : MonoBehaviour 
{
    public Transform m_ItemTr;

    public tk2dUIItem m_SweepBtn;
    public tk2dSprite m_SweepTextSp;
    public tk2dSlicedSprite m_BtnSliceSp;
    public TextLabel m_SweepText;

    public FontShadow m_FontShadow;

    private Item_IconObj m_ItemIcon;
    private StageTableData m_StageTableData;
    private StageData m_StageData;

    private StageTableData stageTable { get { return m_StageTableData; } }

    /// <summary>
    /// Holds the entries still left, and is set only when the stage has three stars; Call_SweepUI
    /// receives it as the ticket number.
    /// </summary>
    private int m_nEnterCount;

    /// <summary>
    /// Defaults to NotClear, the first enum value, so a row that never reaches refresh_Count
    /// ignores clicks.
    /// </summary>
    private BtnState m_BtnState;
    string[] resizeText;

    public void set_ListItem(StageTableData _tableData)
    {
        m_StageTableData = _tableData;
        m_StageData = new StageData(_tableData.stageIndex);
        m_SweepBtn.OnClick += SweepBtnUI;

        // Without a piece list, the method stops before building the icon or refreshing, which
        // leaves the row in NotClear state.
        if (stageTable.aUnitPiece == null)
        {
            Debug.LogError("Not Found Unit Piece:" + stageTable.stageIndex);
            return;
        }

        int equipIdx = 0;

        // The icon shows the first non-zero piece index; if every entry is 0, index 0 is used.
        for (int i = 0; i < stageTable.aUnitPiece.Length; ++i)
        {
            if (stageTable.aUnitPiece[i] != 0)
            {
                equipIdx = stageTable.aUnitPiece[i];
                break;           
            }
        }
        m_ItemIcon = UIManager.instance.MakeItemIconObj(m_ItemTr, Vector3.zero);
        m_ItemIcon.transform.localScale = Vector3.one;
        m_ItemIcon.set_IconData(MoneyType.SoStn, equipIdx);
        m_ItemIcon.hide_HaveNum(true);

        refresh_Count();
    }

    public void refresh_Count()
    {
        // Sweeping needs all three stars, so 0 to 2 stars gives NotClear.
        if (UserMain.instance.get_StageStarNum(stageTable.stageIndex) < 3)
        {
            m_BtnState = BtnState.NotClear;
        }
        else
        {
            // Remaining entries are the elite cap minus entries already used. For example, a cap
            // of 3 with 1 used leaves 2 and gives Sweep, while 3 used leaves 0 and gives NoCount.
            int maxCount = DefineClass.MAX_ELITENUM - UserMain.instance.get_EliteStageEnterCount(stageTable.stageIndex);
            m_BtnState = maxCount <= 0 ? BtnState.NoCount : BtnState.Sweep;
            m_nEnterCount = maxCount;
        }

        switch (m_BtnState)
        {
            case BtnState.NotClear:
                {
                    m_SweepTextSp.gameObject.SetActive(true);
                    m_SweepText.gameObject.SetActive(false);

                    m_SweepTextSp.SetSprite(TextData.FormatText(TextData.ButtonText, 25));
                    m_BtnSliceSp.SetSprite(TextData.CommonButton_Disable);
                    m_BtnSliceSp.color = Color.white;
                }
                break;
            case BtnState.NoCount:
                {
                    m_SweepTextSp.gameObject.SetActive(true);
                    m_SweepText.gameObject.SetActive(false);

                    // NoCount keeps the enabled button sprite but tints it gray; a click in this
                    // state still leads to reset_Count.
                    m_SweepTextSp.SetSprite(TextData.FormatText(TextData.ButtonText, 27));
                    m_BtnSliceSp.SetSprite(TextData.CommonButton_eOn);
                    m_BtnSliceSp.color = Color.gray;
                }
                break;
            case BtnState.Sweep:
                {
                    m_SweepTextSp.gameObject.SetActive(false);
                    m_SweepText.gameObject.SetActive(true);

                    m_SweepText.text = TextData.FormatText(TextData.StageUIText[11], m_nEnterCount);
                    // If the formatted text splits into more than two lines on newlines, the font
                    // drops to 15 and the same text is assigned again. The shadow then copies the
                    // final text.
                    resizeText = m_SweepText.text.Split(TextSize.charNewLine);
                    if (resizeText.Length > 2)
                    {
                        m_SweepText.textMesh.fontSize = 15;
                        m_SweepText.text = TextData.FormatText(TextData.StageUIText[11], m_nEnterCount);
                    }
                    m_FontShadow.text = m_SweepText.text;
                    m_BtnSliceSp.SetSprite(TextData.CommonButton_eOn);
                    m_BtnSliceSp.color = Color.white;
                }
                break;
        }
    }

    private enum BtnState
    {
        NotClear,
        NoCount,
        Sweep
    }

    private void SweepBtnUI()
    {
        switch (m_BtnState)
        {
            case BtnState.NotClear:
                break;
            case BtnState.NoCount:
                reset_Count();
                break;
            case BtnState.Sweep:
                OpenSweepUI();
                break;
        }
    }

    public void Release()
    {
        if (m_ItemIcon != null)
        {
            m_ItemIcon.Release();
        }
    }

    #region Reset_Count
    private void reset_Count()
    {
        ShopTableData tableData = TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt);
        int nowVip = UserMain.instance.VIPLv;

        // A player below the shop's VIP level only sees a guide popup naming the required level.
        if (nowVip < tableData.openVIPLv)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], tableData.openVIPLv)));
            return;
        }

        // Resets left equal the VIP level's resetElite minus the resets already used on this
        // stage. At 0 or below, a player at the top VIP level gets a plain alert, and anyone else
        // gets a guide popup quoting their current allowance.
        if (TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite - UserMain.instance.EliteStgResetCnt(stageTable.stageIndex) <= 0)
        {
            if (UserMain.instance.VIPLv >= TableDataManager.instance.MaxVIPLv)
            {
                PopUpManager.instance.addAlertPopDialog(TextData.StageUIText[26]);
                return;
            }
            PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[8], string.Format(TextData.StatInfoText[0], TextData.GlovalText[23], TextData.GlovalText[24]),
                                                                        TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite)));
            return;
        }

        // The confirm text shows the GoBell cost of the next reset and the number of resets still
        // left.
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop,

                                            new PopupData(PopupType.Choise, null, string.Format(TextData.PopUpText[90], TextData.GlovalText[23],
                                            get_EliteResetGobell(stageTable.stageIndex), (TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).resetElite - UserMain.instance.EliteStgResetCnt(stageTable.stageIndex))),
                                            resetPopResult));
    }

    private int get_EliteResetGobell(int _nStgIDX)
    {
        ShopTableData tableData = TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt);
        // The cost is looked up by the count of resets already used on this stage.
        return tableData.get_ResetNum(UserMain.instance.EliteStgResetCnt(_nStgIDX));
    }

    private void resetPopResult(PopResult _res, object _param)
    {
        // Only Yes proceeds, and the request is sent only if the player holds enough GoBell for
        // the same cost shown in the popup.
        if (_res == PopResult.Yes)
        {
            if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, get_EliteResetGobell(stageTable.stageIndex)))
                {
                NetManager.instance.SendEliteEnterReset(stageTable.stageIndex, receiveCntResetDel);
            }
        }
    }

    private void receiveCntResetDel(Dictionary<string, object> _pData)
    {
        // The server reply updates the stored entry count before refresh_Count recomputes the
        // state and label.
        UserMain.instance.reset_ElitStageEnterCount(stageTable.stageIndex, _pData);
        refresh_Count();
    }
    #endregion
    #region Open_Sweep
    private void OpenSweepUI()
    {
        // The checks run in order and stop at the first failure: world 1 cleared, VIP level
        // allowing the 10-sweep, then enough clear tickets and WtBell.
        if (!UserMain.instance.check_1WorldClear())
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[50]);
            return;
        }

        if (!TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv).open10Sweep)
        {
            PopUpManager.instance.addPopDialog(PopUpUI.VIPGuidePop, new PopupData(TextData.PopUpText[61]));
            return;
        }

        // The WtBell needed is the stage's needPoint times the entries left; for example,
        // needPoint 6 and 3 entries need 18.
        if (check_ClearTkCount(m_nEnterCount) && UserMain.instance.checkPlayerPoint(MoneyType.WtBell,
                                        TableDataManager.instance.get_StageTableData(stageTable.stageIndex).needPoint * m_nEnterCount))
        {
            Call_SweepUI(m_nEnterCount);
        }
    }

    private bool check_ClearTkCount(int _useCount)
    {
        // A count of 0 is checked as 10 tickets. From OpenSweepUI the count is at least 1, because
        // the Sweep state needs a positive remaining count.
        if (_useCount == 0) _useCount = 10;
        return UserMain.instance.checkPlayerPoint(MoneyType.ClrTk, _useCount);
    }

    private void Call_SweepUI(int _ticketNum)
    {
        // GameData carries the ticket count and the stage to the ResultSweep menu, so both are set
        // before the menu is added.
        GameData.UseTicketNum = _ticketNum;
        GameData.SelectStage = m_StageData;
        UIManager.instance.addUIMenu(UI_InfoType.ResultSweep);

        // The entries left are lowered by the tickets used, right after the sweep menu is
        // added.
        UserMain.instance.set_DungeonEnterCount(m_StageData.worldIndex, m_nEnterCount - GameData.UseTicketNum);
    }
    #endregion
}
