/*
 * Shows the equipment dungeon list. The first BringIn requests the equipment dungeon list and
 * stores the reply in UserMain. set_Data then fills one list item per world that the world table
 * knows and hides the rest, and the lobby enter count and menu are refreshed. Update ticks every
 * item about once a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon_Equipment : UIBase
{
    
    public DungeonListItem[] m_DungeonList;
    
    private float m_nRefreshTime;

    public override void Save_UI()
    {
        List<int> pList = new List<int>();
        // Load_UI reads these back by position, with the type at index 0 and the detail type at
        // index 1.
        pList.Add((int)GameData.SelectedDungeonType);
        pList.Add(GameData.SelectedDungeonDetailType);

        m_SaveFormData = new UISaveForm(m_uiInfoType, 0, SortType.Max, null, pList, Vector3.zero, null);
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
    }

    public override void Load_UI()
    {
        GameData.SelectedDungeonType = (DungeonType)m_SaveFormData.IndexList[0];
        GameData.SelectedDungeonDetailType = m_SaveFormData.IndexList[1];
    }

    public override void BringIn()
    {
        base.BringIn();

        UIManager.instance.SetTopUserKind(TopUIType.GoBell_Gold_WtBell);
        UIManager.instance.hide_BotBtn(true);

        if(false==m_bInit)
        {
            m_bInit = true;
            NetManager.instance.Send_GetDgnLst(DungeonType.Equip, recive_GetDgnLst);
        }
    }

    void recive_GetDgnLst(Dictionary<string, object> _pData)
    {
        UserMain.instance.set_DungeonData(_pData);
        set_Data();
        UserMain.instance.reset_LobbyDungeonEnterCount(DungeonType.Equip);
        UIManager.instance.refreshMenuControl();
    }
    
    public override void backPopUp ()
    {
        base.backPopUp ();
    }
    
    void set_Data()
    {
        DungeonType _type = DungeonType.Equip;
        
        for(int i=0; i<m_DungeonList.Length; ++i)
        {
            StageData stageData = new StageData(_type, i*8+1, 0);
            int index = stageData.worldIndex;
            
            WorldTableData wtData = TableDataManager.instance.get_WorldTableData(index);
            
            // An item whose world has no table entry is hidden and left unfilled, so m_DungeonList
            // may hold more slots than there are worlds.
            m_DungeonList[i].gameObject.SetActive(null != wtData);
            if(null != wtData)
            {
                m_DungeonList[i].set_DungeonData(wtData, DungeonType.Equip, i);
            }
        }
    }
    
    void Update ()
    {
        // The timer starts at 0, so the first frame already ticks the items; after that it resets
        // to 1 second.
        m_nRefreshTime -= Time.deltaTime;
        if(m_nRefreshTime < 0)
        {
            for(int i=0; i<m_DungeonList.Length; ++i)
            {
                m_DungeonList[i].OnUpdate();
            }
            
            m_nRefreshTime = 1;
        }
    }
}
