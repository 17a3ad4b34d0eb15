/*
 * Shows the daily dungeon list. On first display it requests the daily dungeon list from the
 * server, and the reply is stored in UserMain before each list item is filled from the world
 * table. After that, Update ticks every item roughly once a second. Save_UI and Load_UI carry the
 * selected dungeon type and detail type through GameData.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon_Daily : UIBase
{
    
    
    public DungeonListItem[] m_DungeonList;
    
    private float m_nRefreshTime;

    public override void Save_UI()
    {
        List<int> pList = new List<int>();
        // Order matters: Load_UI reads index 0 as the dungeon type and index 1 as the detail type.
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

        // Only the first BringIn sends the request, so later visits show the data from the first
        // reply.
        if(false==m_bInit)
        {
            m_bInit = true;
            NetManager.instance.Send_GetDgnLst(DungeonType.Daily, recive_GetDgnLst);
        }
    }

    void recive_GetDgnLst(Dictionary<string, object> _pData)
    {
        UserMain.instance.set_DungeonData(_pData);
        set_Data();
        UserMain.instance.reset_LobbyDungeonEnterCount(DungeonType.Daily);
        UIManager.instance.refreshMenuControl();
    }
    
    public override void backPopUp ()
    {
        base.backPopUp ();
    }

    void set_Data()
    {
        DungeonType _type = DungeonType.Daily;
        
        for(int i=0; i<m_DungeonList.Length; ++i)
        {
            // i*8+1 is the first stage number of world i; for example, item 2 uses 17.
            StageData stageData = new StageData(_type, i*8+1, 0);
            int index = stageData.worldIndex;
            WorldTableData wtData = TableDataManager.instance.get_WorldTableData(index);
            m_DungeonList[i].set_DungeonData(wtData, DungeonType.Daily, i);
        }
    }
    
    void Update ()
    {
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
