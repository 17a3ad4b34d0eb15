/*
 * Shows the defeat screen for stage, Evdafen and PvP losses. BringIn wires the exit buttons and,
 * when guides are pending for the dungeon type, builds a vertical list of guide links. For stage
 * losses it also reports the stage end, and that reply can raise a popup that opens the gacha
 * menu. Every exit goes through OkBtnUI, which releases the battle and ends the game state before
 * any other menu is opened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Result_Fail : UIBase
{
    public tk2dUIScrollableArea m_ScrollArea;
    public Transform m_ListTr;
    public tk2dUIItem m_RecommendedLinkBtn;
    public tk2dUIItem m_CloseBtn;
    public tk2dUIItem m_OutBtn;
    
    private List<ResultNavigationObj> m_NaviList = new List<ResultNavigationObj>();
    
    private DateTime m_PreMonEv4Time;

    /// <summary>
    /// START_Y and TERM lay the list out top-down: item i sits at y = 105 - 70*i, so three items
    /// land at 105, 35 and -35.
    /// </summary>
    private float START_Y = 105;
    private float TERM = 70;

    private UnityEngine.Object NaviListItemRes;

    public override void BringIn()
    {
        base.BringIn();
        
        SoundManager.instance.playFxSound(SoundIndex.in_fail);
        
        // Stays Normal for any other uiInfoType, so an unexpected info type is treated like a
        // normal stage.
        DungeonType dungeonType = DungeonType.Normal;

        if (uiInfoType == UI_InfoType.BattleLose) {
            dungeonType = GameData.SelectStage.dungeonType; 
        } else if(uiInfoType == UI_InfoType.EvdafenLose) {
            dungeonType = DungeonType.Evdafen; 
        } else if(uiInfoType == UI_InfoType.PvPLose) {
            dungeonType = DungeonType.Rank; 
        }
        
        m_CloseBtn.OnClick += OkBtnUI;
        m_OutBtn.OnClick += OkBtnUI;
        
        // The guide list is built only when checkGuideNavigationList reports guides for this
        // dungeon type; otherwise the recommend button is hidden.
        if (UserMain.instance.checkGuideNavigationList(dungeonType)) {
            
            m_RecommendedLinkBtn.OnClick += recommendedLinkBtn;

            List<bool> checkList = UserMain.instance.getGuideNavigationCheckList(DungeonType.Normal, 0);
            
            for (int i = 0; i < checkList.Count; i++) {
                if (checkList[i]) {
                    // The check list is indexed by guide type, so a true at index i adds a link
                    // for the NavitaionGuideType whose value is i, in ascending order.
                    make_NavigationListItem((NavitaionGuideType)i);
                }
            }

            for (int i = 0; i < m_NaviList.Count; i++) {
                m_NaviList[i].transform.localPosition =new Vector3(0, START_Y - (TERM * i), 0);
            }
        } else {
            m_RecommendedLinkBtn.gameObject.SetActive(false);
            // With the recommend button hidden, the close button moves to x = 0 and keeps its y
            // and z.
            m_CloseBtn.transform.localPosition
                = new Vector3(0, m_CloseBtn.transform.localPosition.y, m_CloseBtn.transform.localPosition.z);
        }

        // Sized from the item count plus a 5 unit margin, e.g. 3 items give 3*70+5 = 215; with no
        // items it is 5.
        m_ScrollArea.ContentLength = m_NaviList.Count * TERM + 5;
        
        if (uiInfoType == UI_InfoType.BattleLose) {
            // Only normal stage defeats report the stage end to the server; Evdafen and PvP defeats
            // send nothing here.
            NetManager.instance.Send_StageEnd(GameData.SelectStage.stageIndex, GameData.StageStarNum, receive_StageEnd);
        }

        if (GameData.bAutoRetry && GameData.bAutoRetry) {
            UIManager.instance.set_AutoRetry(false);
        }
    }

    private void receive_StageEnd(Dictionary<string, object> _pData)
    {

        if (_pData.ContainsKey(JsonKey.MonEv4GageTm))
        {
            // The previous gauge time is kept so the check below can tell whether the server moved
            // it from the past into the future.
            m_PreMonEv4Time = UserMain.instance.MonEv4GageTm;

            UserMain.instance.MonEv4GageTm = TimeManager.instance.ParseExact(JsonDecode.toString(JsonKey.MonEv4GageTm, _pData));

            // The popup fires only when the old gauge time had already passed and the new one is
            // still ahead, i.e. the gauge has just restarted with this stage end.
            if (m_PreMonEv4Time < TimeManager.instance.Now && TimeManager.instance.Now < UserMain.instance.MonEv4GageTm)
            {
                PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, TextData.PopUpText[53], (PopupResultDelegate)this.MonEv4GageTmPopResult));
            }
        }
    }

    private void MonEv4GageTmPopResult(PopResult _res, object o)
    {
        // Only Yes acts; No leaves the defeat screen open.
        if (_res == PopResult.Yes)
        {
            OkBtnUI();
            UIManager.instance.Dismiss_UI();
            UIManager.instance.addUIMenu(UI_InfoType.GachaUI);
        }
    }

    private void make_NavigationListItem(NavitaionGuideType _type)
    {
        // The prefab is loaded on first use and cached for later items.
        if (NaviListItemRes == null) NaviListItemRes = Resources.Load("UI_RH/ResultUI/ResultNavigationObj");

        GameObject itemObj = (GameObject)Instantiate(NaviListItemRes);
        ResultNavigationObj obj = itemObj.GetComponent<ResultNavigationObj>();

        obj.transform.parent = m_ListTr;
        // The item gets NavigationLink as its click callback, so tapping it runs the same path as
        // the recommend button.
        obj.set_Data(_type, NavigationLink);

        m_NaviList.Add(obj);
    }

    private void NavigationLink(NavitaionGuideType _type)
    {
        // The battle is released and the current UI dismissed before the target menu opens. Guide
        // types without a case below only close the screen.
        OkBtnUI();
        UIManager.instance.Dismiss_UI();
        
        switch (_type) {
            case NavitaionGuideType.UnitEvolution:
            case NavitaionGuideType.UnitUpgrade:
            case NavitaionGuideType.EquipUpgrade:
            case NavitaionGuideType.UnitSkillLvUp:
            {
                UIManager.instance.addUIMenu(UI_InfoType.UnitUI);
                break;
            }
            case NavitaionGuideType.UnitLvUp:
            {
                UIManager.instance.addUIMenu(UI_InfoType.Inventory_Main);
                break;
            }
            case NavitaionGuideType.GetMissionReward:
            {
                UIManager.instance.addUIMenu(UI_InfoType.MissionList_Mission);
                break;
            }
            case NavitaionGuideType.HaveTapSkPoint:
            {
                UIManager.instance.addUIMenu(UI_InfoType.TapMainUI);
                break;
            }
        }
    }

    private void recommendedLinkBtn()
    {
        // Follows the first list entry, which is the lowest-indexed checked guide type; with no
        // entries the tap does nothing.
        if (m_NaviList.Count > 0) {
            NavigationLink(m_NaviList[0].type);
        }
    }

    // UI 이벤트
    private void OkBtnUI() 
    {
        BattleManager.instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State( MainState.EndGame );
    }

    /// <summary>
    /// Maps guide object types onto the two link methods below; any other type is ignored.
    /// </summary>
    private void GameGuideLinkDel(GuideObjType _type)
    {
        switch (_type) {
            case GuideObjType.UnitUpgrade:
            case GuideObjType.SkillLvUp: {
                UnitMainLink();
            }
                break;
            case GuideObjType.UnitLvUp: {
                InventoryLink();
            }
                break;
        }
    }

    // UI 링크 이벤트 
    private void UnitMainLink()
    {
        OkBtnUI();
        // Unlike NavigationLink, this dismisses every open UI and hides the top UI before opening
        // the unit menu.
        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.hide_TopUI(true);
        UIManager.instance.addUIMenu(UI_InfoType.UnitUI);
    }

    private void InventoryLink()
    {
        OkBtnUI();
        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.hide_TopUI(true);
        UIManager.instance.addUIMenu(UI_InfoType.Inventory_Main);
        
        // Assumes the inventory menu just added is the UI that NowUiBase returns, so it can be
        // asked to start its level-up guide.
        UI_Inventory ui = UIManager.instance.NowUiBase().GetComponent<UI_Inventory>();
        ui.UnitLvUpGuideLink();
    }
}
