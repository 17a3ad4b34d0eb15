/*
 * Builds the rank reward list on each BringIn. It adds up to five rows for ranks from 1 upward
 * from the user battle table, then a row with rank 0 and no data, then a row for the player's own
 * rank. Rows stack 76 units apart from y 208, and the scroll length covers all of them.
 */
using UnityEngine;
using System;

public class RankBattle_RankReward : UIBase
{
    public tk2dUIItem m_closeBtn;
    public Transform m_RankRewardTr;
    public tk2dUIScrollableArea m_RankRewardScroll;
    int m_nIndex;
    public TextMesh[] m_titleText;
    Vector3 listPos;

    public override void BringIn()
    {
        base.BringIn();

        m_closeBtn.OnClick += TouchCloseBtn;
        m_titleText[0].text = TextData.RankBattleUIText[3];
        m_titleText[1].text = TextData.UserPointText[2];
        m_titleText[2].text = TextData.UserPointText[3];
        m_titleText[3].text = TextData.UserPointText[4];
        m_nIndex = 0;
        int cnt = 1;

        // cnt advances only when a table is found. The loop runs at most once per entry in
        // Lst_UserBattleRankerTable and stops after five rows.
        for (int i = 0; i < TableDataManager.instance.Lst_UserBattleRankerTable.Count; i++)
        {
            Debug.LogWarning(TableDataManager.instance.Lst_UserBattleRankerTable.Count);

            UserBattleTableData table = TableDataManager.instance.getUserBattleTable(cnt);

            if (table != null)
            {
                make_RankRewardObj(cnt, table, m_nIndex);

                m_nIndex++;
                cnt++;
                if (m_nIndex >= 5)
                    break;
            }
        }
        make_RankRewardObj(0, null, m_nIndex++);
        make_RankRewardObj(RankBattleManager.instance.myRankData.RkNum, TableDataManager.instance.getUserBattleTable(RankBattleManager.instance.myRankData.RkNum), m_nIndex++);
        
        m_RankRewardScroll.ContentLength = m_nIndex * 76;
    }

    void TouchCloseBtn()
    {
        UIManager.instance.release_UI();
    }

    void make_RankRewardObj(int ranking, UserBattleTableData _data, int _index)
    {
        GameObject obj = Instantiate(Resources.Load("UI_RH/ListItem/RankBattleRankReward_Obj")) as GameObject;
        RankBattleRankReward_Obj script = obj.GetComponent<RankBattleRankReward_Obj>();
        script.transform.parent = m_RankRewardTr;
        script.transform.localPosition = get_Position(_index);
        
        // The style argument alternates 0 and 1 by index parity up to index 5, and later rows get
        // 2. With five ranks filling indexes 0 to 4, the rank-0 row gets 1 and the player's row
        // (index 6) gets 2.
        script.set_Data(ranking, _data, _index > 5 ? 2 : _index % 2);
    }

    Vector3 get_Position(int _index)
    {
        // For example, index 6 gives 208 - 6*76 = -248.
        listPos.y = 208 - (_index * 76);
        return listPos;
    }
}
