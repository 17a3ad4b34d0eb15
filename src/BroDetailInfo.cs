/*
 * Shows a friend's details. The first BringIn hooks the close button, sets the team title and
 * fills the card plus a centered row of up to five unit icons from BroManager's UI data. Closing
 * releases the card and icons, then calls UIManager's release_UI and BringIn_UI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 형제(친구) 상세 정보: 친구 카드와 파티(최대 5명). BroManager.UIBroData 를 보여 준다.
/// </summary>
public class BroDetailInfo : UIBase
{
    public BroInfo m_BroInfo;

    public TextMesh m_TeamTitleText;
    public Transform m_FirstTeamTr;

    public tk2dUIItem m_CloseBtn;

    BroData m_BroData;
    List<Unit_IconObj> m_UnitIconList = new List<Unit_IconObj>();

    Vector3 listPos = new Vector3(0, 0, -10);

    public override void BringIn()
    {
        base.BringIn();

        if (m_bInit == false)
        {
            m_bInit = true;

            m_CloseBtn.OnClick += CloseBtnUI;

            m_TeamTitleText.text = TextData.TitleText[29];

            set_BroData(BroManager.instance.UIBroData);
        }
    }

    void set_BroData(BroData _data)
    {
        m_BroData = _data;

        m_BroInfo.set_Data(m_BroData);

        int unitCnt = Mathf.Min(m_BroData.unitList.Count, 5);

        float unitGap = 115;
        // Icons are 115 apart, centered on 0 and placed from right to left. Three icons sit at
        // 115, 0 and -115.
        float startPosX = (unitCnt - 1) * unitGap * 0.5f;

        for (int i = 0; i < unitCnt; i++)
        {
            make_UnitIcon(m_BroData.unitList[i], startPosX + (i * -unitGap));
        }
    }

    void make_UnitIcon(UnitData _data, float xPos)
    {
        // listPos is reused, so only x changes per icon while y and z stay 0 and -10.
        listPos.x = xPos;
        Unit_IconObj ic = UIManager.instance.MakeUnitIconObj(m_FirstTeamTr, listPos);

        ic.set_UnitData(_data);
        m_UnitIconList.Add(ic);
    }

    void Release()
    {
        m_BroInfo.Release();

        for (int i = 0; i < m_UnitIconList.Count; i++)
        {
            m_UnitIconList[i].Release();
        }
    }

    void CloseBtnUI()
    {
        Release();
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
