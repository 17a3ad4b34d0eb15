/*
 * Rules screen with two tabs: a rank floor table and the basic rule text. BringIn wires the close
 * and tab buttons once. On every entry it reloads the localized rule text, rebuilds the floor rows
 * from the "RankBattleRankFloor" JSON text and returns to the floor tab. set_TabButton maps a
 * click to a tab, and set_Tab shows the matching panel and styles the buttons by index.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class RankBattle_Rule : UIBase
{
    /// <summary>
    /// The enum values double as indexes into m_aRuleTab, m_aBtn_RuleTab, m_aSp_RuleTab and
    /// m_aSp_RuleTabText, so their order must match the arrays.
    /// </summary>
    enum RuleTabType {
        RankFloor, 
        BasicRule,
    };

    RuleTabType m_CurrentTab;

    public tk2dUIItem m_closeBtn;

    public TextMesh m_RankTitle;
    public TextMesh m_FloorTitle;
    public TextMesh m_DisTitle;

    public GameObject[] m_aRuleTab;
    public tk2dUIItem[] m_aBtn_RuleTab;
    public tk2dSlicedSprite[] m_aSp_RuleTab;
    public tk2dSprite[] m_aSp_RuleTabText;
    public TextLabel m_BasicRule;

    private List<RankBattleRankFloor_Obj> m_aRankFloorList;
    public GameObject m_RankFloorPrefab;

    public Transform m_RankFloorTr;
    public tk2dUIScrollableArea m_RankFloorScroll;
    Vector3 listPos;


    public override void BringIn()
    {
        base.BringIn();

        if (m_bInit == false)
        {
            m_closeBtn.OnClick += TouchCloseBtn;

            m_RankTitle.text = TextData.RankBattleUIText[6];
            m_FloorTitle.text = TextData.RankBattleUIText[5];
            m_DisTitle.text = TextData.RankBattleUIText[12];

            for (int i = 0 ; i < m_aBtn_RuleTab.Length ; i++) { 
                m_aBtn_RuleTab[i].OnClickUIItem += set_TabButton;
            }

            m_bInit = true;
        }
        
        m_BasicRule.text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, "RankBattleBasicRule");

        // The text is expected to deserialize to a list whose items are JSON objects. Each item is
        // cast to a dictionary below.
        List<object> rankFloorList = (List<object>)Json.Deserialize(ResourceManager.instance.LoadLocalText("RankBattleRankFloor"));
        
        if (m_aRankFloorList == null)
        {
            m_aRankFloorList = new List<RankBattleRankFloor_Obj>();
        }
        // Earlier rows are destroyed and the list cleared, so re-entering doesn't duplicate rows.
        // Null entries are skipped.
        for (int i = 0; i < m_aRankFloorList.Count; i++)
        {
            if (m_aRankFloorList[i] != null)
            {
                Destroy(m_aRankFloorList[i].gameObject);
            }
        }
        m_aRankFloorList.Clear();

        for (int i = 0; i < rankFloorList.Count; i++)
        {
            Dictionary<string, object> floorData = (Dictionary<string, object>)rankFloorList[i];
            
            make_RankFloorObj(floorData, i);
        }
        
        // Each floor row takes 85 units. For example, 6 floors give a content length of 510.
        m_RankFloorScroll.ContentLength = (int)(rankFloorList.Count * 85);

        m_CurrentTab = RuleTabType.RankFloor;
        set_Tab();
    }

    void TouchCloseBtn()
    {
        UIManager.instance.release_UI();
    }

    void make_RankFloorObj(Dictionary<string, object> _data, int _index)
    {
        string[] strList = new string[3];
        strList[0] = JsonDecode.toString(JsonKey.RankName, _data);
        strList[1] = JsonDecode.toString(JsonKey.FloorName, _data);
        strList[2] = JsonDecode.toString(JsonKey.Distribution, _data);
            
        GameObject obj = Instantiate(m_RankFloorPrefab) as GameObject;
        RankBattleRankFloor_Obj script = obj.GetComponent<RankBattleRankFloor_Obj>();
        
        // Odd indexes pass true, alternating the look of neighbouring rows.
        script.set_Data(strList, _index % 2 == 1);
        
        script.transform.parent = m_RankFloorTr;
        script.transform.localPosition = get_Position(_index);
        m_aRankFloorList.Add(script);
    }

    Vector3 get_Position(int _index)
    {
        // For example, index 3 gives 210 - 3*85 = -45.
        listPos.y = 210 - (_index * 85);
        return listPos;
    }

    void set_TabButton(tk2dUIItem _Btn)
    {
        // A button matching neither tab falls back to BasicRule.
        RuleTabType cmdSta = RuleTabType.BasicRule;

        if (_Btn == m_aBtn_RuleTab[0])
        {
            cmdSta = RuleTabType.RankFloor;
        }
        else if (_Btn == m_aBtn_RuleTab[1])
        {
            cmdSta = RuleTabType.BasicRule;
        }

        // Clicking the tab that is already open does nothing.
        if (cmdSta == m_CurrentTab)
        {
            return;
        }
        
        m_CurrentTab = cmdSta;
        set_Tab();
    }

    void set_Tab()
    {
        bool cmd = false;

        for (int i = 0; i < m_aBtn_RuleTab.Length; i++)
        {
            // Loops over the button count, so the panel and sprite arrays must be at least that
            // long. Only the entry at the current tab's index is shown in white with the on
            // sprite.
            cmd = i == (int)m_CurrentTab;
            m_aRuleTab[i].SetActive(cmd);
            m_aSp_RuleTab[i].SetSprite(cmd ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
            m_aSp_RuleTabText[i].color = cmd ? Color.white : Color.gray;
        }
    }
}
