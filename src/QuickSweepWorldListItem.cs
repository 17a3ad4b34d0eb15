/*
 * Builds one world's block in the quick sweep list. It sets the world name and creates one stage
 * row for each stage in that world, stacking the rows downward under m_StartTr. Release and
 * Refresh pass through to every row it created.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickSweepWorldListItem : MonoBehaviour 
{
    public TextReSize m_WorldText;
    public Transform m_StartTr;

    private List<QuickSweepStageListItem> m_SweepStageList = new List<QuickSweepStageListItem>();
    private WorldTableData m_WorldTable;
    private float GAP_Y = 72;
    private Object m_ListObj;

    private WorldTableData worldTable { get { return m_WorldTable; } }

    public void set_ListItem(WorldTableData _worldTable)
    {
        m_WorldTable = _worldTable;
        m_WorldText.text = worldTable.worldName;

        // The row prefab is loaded once and reused for all rows this item makes.
        if (m_ListObj == null)
        {
            m_ListObj = Resources.Load("UI_RH/ListItem/QuickSweepStageListItem");
        }

        List<int> stageList = TableDataManager.instance.get_WorldStageList(worldTable.dungeonType, worldTable.worldNum);

        for (int i = 0; i < stageList.Count; i++)
        {
            StageTableData stageTable = TableDataManager.instance.get_StageTableData(stageList[i]);
            make_StageListItem(stageTable, i);
        }
    }

    public void Release()
    {
        for (int i = 0; i < m_SweepStageList.Count; i++)
        {
            m_SweepStageList[i].Release();
        }
    }

    public void Refresh()
    {
        for (int i = 0; i < m_SweepStageList.Count; i++)
        {
            m_SweepStageList[i].refresh_Count();
        }
    }

    private void make_StageListItem(StageTableData _stageTable, int _index)
    {
        GameObject listObj = Instantiate(m_ListObj) as GameObject;
        listObj.transform.parent = m_StartTr;
        listObj.transform.localScale = Vector3.one;
        // Rows step down by GAP_Y from the start point; for example, index 0 sits at y 0 and index
        // 2 at y -144.
        listObj.transform.localPosition = new Vector3(0, -GAP_Y * _index, 0);


        QuickSweepStageListItem script = listObj.GetComponent<QuickSweepStageListItem>();
        script.set_ListItem(_stageTable);

        m_SweepStageList.Add(script);
    }
}
