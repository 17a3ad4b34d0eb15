/*
 * Screen listing each Elite world as a horizontal scrollable row of list items, together with the
 * player's ClrTk count. The first BringIn loads the prefab, builds the list and sets the scroll
 * length. Later BringIn calls only refresh the existing items and the count. backPopUp releases
 * the items but leaves them in m_SweepWorldList, so a later BringIn refreshes those same objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickSweepUI : UIBase
{
    public tk2dUIItem m_BackBtn;
    public tk2dUIScrollableArea m_ScrollArea;
    public Transform m_ListTr;
    public TextMesh m_TitleText;
    public TextMesh m_SweepTicketNumText;

    /// <summary>
    /// This is the x of the first item's center; it is computed on first BringIn from the visible
    /// scroll length.
    /// </summary>
    private float START_X;
    private float GAP_X = 290f;
    private Object m_ListObj;
    private float SE_GAP = 5.0f;

    private List<QuickSweepWorldListItem> m_SweepWorldList = new List<QuickSweepWorldListItem>();

    
    public override void BringIn()
    {
        base.BringIn();
        UIManager.instance.hide_TopUI(true);
        UIManager.instance.hide_BotBtn( true );
        // m_bInit guards the one-time setup, so the click handler is attached only once and the
        // list is never rebuilt.
        if( !m_bInit )
        {
            m_bInit = true;
            // This is the left edge of the visible area plus the edge gap plus half a slot; a
            // visible length of 1000 gives -500 + 5 + 145 = -350.
            START_X = -m_ScrollArea.VisibleAreaLength /2f + SE_GAP + GAP_X/2f;
            m_TitleText.text = TextData.StageUIText[10];
            m_BackBtn.OnClick += backBtnUI;
            init_List();
        }
        else
        {
            refreshValue();
        }
    }

    public override void backPopUp()
    {
        base.backPopUp();
        Release();
    }

    void Release()
    {
        for (int i = 0; i < m_SweepWorldList.Count; i++)
        {
            m_SweepWorldList[i].Release();
        }
    }

    public override void refreshValue()
    {
        base.refreshValue();
        for( int i=0; i<m_SweepWorldList.Count; ++i )
        {
            m_SweepWorldList[i].Refresh();
        }
        m_SweepTicketNumText.text = TextData.FormatText( TextData.X_Num, UserMain.instance.playerPoint( MoneyType.ClrTk ) );
    }

    void backBtnUI()
    {
        UIManager.instance.release_UI();
        UIManager.instance.BringIn_UI();
    }

    private void init_List()
    {
        if( m_ListObj == null )
        {
            // The prefab is loaded once and kept in m_ListObj.
            m_ListObj = Resources.Load( "UI_RH/ListItem/QuickSweepWorldListItem" );
        }

        Dictionary<int, WorldTableData>.Enumerator dignityEnum = TableDataManager.instance.get_WorldTableDic().GetEnumerator();
        WorldTableData data = null;
        int count = 0;
        while( dignityEnum.MoveNext() )
        {
            data = dignityEnum.Current.Value;
            // count advances only for Elite worlds, so they are packed without gaps in dictionary
            // enumeration order.
            if( data.dungeonType != DungeonType.Elite )
                continue;

            GameObject obj = (GameObject)Instantiate( m_ListObj );
            obj.transform.parent = m_ListTr;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3( START_X + count * GAP_X, 0 , 0);
 
            QuickSweepWorldListItem listItem = obj.GetComponent<QuickSweepWorldListItem>();
            listItem.set_ListItem( data );
            m_SweepWorldList.Add( listItem );
            ++count;
        }

        // The content length is one GAP_X per item plus SE_GAP at both ends; 4 worlds give 1160 +
        // 10 = 1170.
        m_ScrollArea.ContentLength = ( m_SweepWorldList.Count * GAP_X )  + SE_GAP*2f;
        m_SweepTicketNumText.text = TextData.FormatText( TextData.X_Num, UserMain.instance.playerPoint( MoneyType.ClrTk ) );
    }
}
