/*
 * Shows a guide panel listing up to four recommended actions and sends the player to the matching
 * screen when one is picked. On the first BringIn it wires the buttons, builds one
 * ResultNavigationObj per true flag in the user's check list and stacks them vertically; later
 * BringIn calls bring back the previous UI instead. Each item, and the recommended button acting
 * for the first item, calls NavigationLink, which closes this panel before opening the target
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGuideUI : UIBase {
    public Transform m_NaviListTr;
    public tk2dUIItem m_RecommendedLinkBtn;
    public tk2dUIItem m_CloseBtn;
    public tk2dUIItem m_Mask;

    private Object NaviListItemRes;

    private List<ResultNavigationObj> m_NaviList = new List<ResultNavigationObj>();
    /// <summary>
    /// Items are stacked downward from START_Y in TERM steps: indices 0 to 3 land at y 134, 49, -36
    /// and -121.
    /// </summary>
    private float START_Y = 134;
    private float TERM = 85;

    public override void BringIn()
    {
        base.BringIn();
        if(!m_bInit)
        {
            m_bInit = true;

            m_RecommendedLinkBtn.OnClick += recommendedLinkBtn;
            m_CloseBtn.OnClick += OutBtn;

            List<bool> checkList = UserMain.instance.getGuideNavigationCheckList(DungeonType.Normal, 0);
            for (int i = 0; i < checkList.Count; i++)
            {
                // The check list index is cast straight to NavitaionGuideType, so the list order
                // must follow the enum order.
                if (checkList[i]) make_NavigationListItem((NavitaionGuideType)i);

                // Checked after adding, so at most four items are built even if more flags are
                // true.
                if (m_NaviList.Count >= 4) break;
            }

            for (int i = 0; i < m_NaviList.Count; i++)
            {
                m_NaviList[i].transform.localPosition = new Vector3(0, START_Y - (TERM * i), 0);
            }
        }
        else
        {
            UIManager.instance.BringIn_PreUI();
        }
    }

    private void make_NavigationListItem(NavitaionGuideType _type)
    {
        // The prefab is loaded on first use and cached for the later items.
        if (NaviListItemRes == null) NaviListItemRes = Resources.Load("UI_RH/ResultUI/ResultNavigationObj");
        GameObject GO = Instantiate(NaviListItemRes) as GameObject;
        ResultNavigationObj obj = GO.GetComponent<ResultNavigationObj>();
        obj.transform.parent = m_NaviListTr;
        obj.set_Data(_type, NavigationLink);
        m_NaviList.Add(obj);
    }


    // NavitaionGuideType을 받아 각 창으로 안내.
    private void NavigationLink(NavitaionGuideType _type)
    {
        //가능여부 체크
        switch( _type )
        {
            case NavitaionGuideType.UnitEvolution:
            case NavitaionGuideType.UnitUpgrade:
            case NavitaionGuideType.EquipUpgrade:
            case NavitaionGuideType.UnitSkillLvUp:
                // If the unit screen cannot be opened yet, return before OutBtn so the guide stays
                // open and nothing else changes.
                if( !UserMain.instance.check_UnitUIOpen() ) return;
                break;
        }

        OutBtn();
        UIManager.instance.Dismiss_UI();

        switch (_type)
        {
            case NavitaionGuideType.UnitEvolution:
            case NavitaionGuideType.UnitUpgrade:
            case NavitaionGuideType.EquipUpgrade:
            case NavitaionGuideType.UnitSkillLvUp:
                UIManager.instance.addBotUIMenu(UI_InfoType.UnitUI);
                break;


            case NavitaionGuideType.UnitLvUp:
                UIManager.instance.addBotUIMenu(UI_InfoType.Inventory_Main);
                break;
            case NavitaionGuideType.GetMissionReward:
                UIManager.instance.addBotUIMenu(UI_InfoType.MissionList_Mission);
                break;
            case NavitaionGuideType.HaveTapSkPoint:
                UIManager.instance.addUIMenu(UI_InfoType.TapMainUI);
                break;
        }
    }

    private void recommendedLinkBtn()
    {
        // Does nothing when no item was built.
        if (m_NaviList.Count > 0) NavigationLink(m_NaviList[0].type);
    }

    private void OutBtn()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
