/*
 * Shows the enemy chosen in EvdafenManager before a fight: its floor, level with nickname, battle
 * point, and one icon per enemy monster placed in fixed party slots. Setup runs on the first
 * BringIn, which attaches the button handlers and builds the icons. backPopUp releases those
 * icons. The start button opens the party setup screen, and the exit button releases this UI and
 * brings the previous one back.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_EvdafenEnterInfo : UIBase
{
    public TextMesh m_FloorText;
    public TextMesh m_NickNameText;
    public TextMesh m_BattlePointText;

    public Transform[] m_aMonPartyTr;
    List<EvdafenUnitIconObj> m_aEnemyList = new List<EvdafenUnitIconObj>();

    public tk2dUIItem m_StartBtn;
    public tk2dUIItem m_OutBtn;

    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.hide_BotBtn(true);
        // m_bInit keeps handlers from being added twice and icons from being rebuilt when the
        // screen is shown again. The bottom buttons are hidden on every show.
        if(!m_bInit)
        {
            m_bInit = true;
            m_StartBtn.OnClick += StartBtnUI;
            m_OutBtn.OnClick   += OutBtnUI;

            set_EnemyList();
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();
        Release();
    }

    void Release()
    {
        for(int i = 0; i < m_aEnemyList.Count; ++i)
        {
            m_aEnemyList[i].Release();
        }
    }

    void set_EnemyList()
    {
        // The cast yields null if the selected entry is not an EvdafenMonsterData, and the next line
        // would then throw.
        EvdafenMonsterData data = EvdafenManager.instance.selectEvdafenData as EvdafenMonsterData;
        m_FloorText.text = string.Format(TextData.EvdafenText[0], data.floorNum);
        m_NickNameText.text = string.Format(TextData.StatInfoText[0], string.Format(TextData.StatInfoText[16],data.userLevel), data.userNick);
        m_BattlePointText.text = string.Format(TextData.StatInfoText[0],TextData.RankBattleUIText[7], data.battlePoint);

        // The prefab is loaded once and shared by every icon. Monster i goes under
        // m_aMonPartyTr[i], so that array needs at least as many entries as monsterDataList.
        Object obj1 = Resources.Load("UI_RH/ListItem/EvdafenUnitIconObj");
        {
            int i = 0;
            for (int limit = data.monsterDataList.Count; i < limit; i++)
            {
                this.make_MonIcon(data.monsterDataList[i], i, obj1);
            }

        }
    }

    void make_MonIcon(UnitData _data , int _index,Object _tempObj)
    {
        GameObject go = Object.Instantiate(_tempObj) as GameObject;
        Transform tr = go.transform;
        tr.parent = this.m_aMonPartyTr[_index];
        tr.localScale = Vector3.one;
        tr.localPosition = DefineClass.gUIZFrontPos;
        EvdafenUnitIconObj eObj = go.GetComponent<EvdafenUnitIconObj>();
        // Evdafen state is looked up by slot index, not by unit, so slot order must match the enemy's
        // monster order.
        eObj.set_EvdafenClickUnitIcon(_data, EvdafenManager.instance.get_MonEvdafenUnitData(_index), null);
        m_aEnemyList.Add(eObj);
    }

    void StartBtnUI()
    {
        UIManager.instance.addUIMenu(UI_InfoType.EvdafenEnterSetPartyUI);
    }

    void OutBtnUI()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }
}
