using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 결과 화면의 공략 안내 팝업. 안내 항목(ResultGuideObj)마다 해당 메뉴로 가는 링크가 있다.
/// 링크를 누르면 Yes 를 보내 부른 쪽이 전투를 끝내고, 안내 메뉴를 연다. 닫기는 No.
/// </summary>
public class GameGuidePopUp : PopupControl
{
    public Transform m_GuideListTr;
    public tk2dUIItem m_CloseBtn;

    private List<ResultGuideObj> m_GuideList = new List<ResultGuideObj>();

    private float START_Y = 150;
    private float TERM = 75;

    public override void initPopUp(PopupData _popupData)
    {
        base.initPopUp(_popupData);

        m_CloseBtn.OnClick += TouchNoButton;

        Object guideRes = Resources.Load("UI_RH/ResultUI/ResultGuideObj");
        foreach (GuideObjType type in System.Enum.GetValues(typeof(GuideObjType)))
        {
            ResultGuideObj obj = (Instantiate(guideRes) as GameObject).GetComponent<ResultGuideObj>();
            obj.transform.parent = m_GuideListTr;
            obj.transform.localPosition = new Vector3(0, START_Y - (TERM * m_GuideList.Count), 0);
            obj.set_Data(type, GuideLink);
            m_GuideList.Add(obj);
        }

        BringIn();
    }

    // 전투를 끝낸 뒤(부른 쪽의 Yes 처리) 안내 메뉴로 이동
    void GuideLink(GuideObjType _type)
    {
        sendPopResult(PopResult.Yes, null);

        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.hide_TopUI(true);
        switch (_type)
        {
            case GuideObjType.UnitUpgrade:
            case GuideObjType.SkillLvUp:
            case GuideObjType.EquipUpgrade:
                UIManager.instance.addUIMenu(UI_InfoType.UnitUI);
                break;
            case GuideObjType.UnitLvUp:
                UIManager.instance.addUIMenu(UI_InfoType.Inventory_Main);
                UIManager.instance.NowUiBase().GetComponent<UI_Inventory>().UnitLvUpGuideLink();
                break;
        }
    }
}
