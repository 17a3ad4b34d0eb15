/*
 * Shows the guild battle rank reward table as a scrolling list with one item per reward entry,
 * built on the first BringIn; the out button goes back through UIManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GuildBattleRankReward : UIBase
{
    public Transform m_Tr;
    public tk2dUIScrollableArea m_ScrollArea;
    public tk2dUIItem m_OutBtn;

    Object m_ListObj = null;

    int START_Y = 148;
    int GAP_Y = 108;

    // Use this for initialization
    void Start ()
    {
        m_OutBtn.OnClick += UIManager.instance.TouchBackUIBtn;
    }
	
    public override void BringIn()
    {
        base.BringIn();

        if ( false == m_bInit )
        {
            m_bInit = true;

            // The prefab load and list build happen only on the first BringIn.
            m_ListObj = Resources.Load( "UI_RH/ListItem/GuildBattleRewardListItem" );

            set_List();
        }
    }

    void set_List()
    {
        List<GuildBattleRewardData> GuildBattleRankRewardList = TableDataManager.instance.get_GuildBattleRewardList();

        GuildBattleRewardListItem item;

        Vector3 pPos = Vector3.zero;

        for ( int i = 0; i < GuildBattleRankRewardList.Count; ++i )
        {
            item = ( Instantiate( m_ListObj ) as GameObject ).GetComponent<GuildBattleRewardListItem>();
            item.transform.parent = m_Tr;
            item.transform.localScale = Vector3.one;

            // Rows step down by GAP_Y from START_Y, so three rewards sit at y 148, 40 and -68.
            // Even rows get the back decoration, and the content length is 40 + 3 * 108 + 10 =
            // 374.
            pPos.y = START_Y + ( i * -( GAP_Y ) );

            item.transform.localPosition = pPos;
            item.set_ListItem( GuildBattleRankRewardList[i] );
            item.set_BackDeco( ( i % 2 == 0 ? true : false ) );
        }

        m_ScrollArea.ContentLength = 40 + ( GAP_Y * GuildBattleRankRewardList.Count ) + 10;
    }
}
