/*
 * Fills the summary row with the total exp, the total gold and one icon per gained item, using the
 * same strip layout as a battle row. Its height is fixed at 300, and Release frees the icons it
 * created.
 */
using UnityEngine;
using System.Collections.Generic;

public class SweepTotalListItem : MonoBehaviour
{
    public TextMesh m_TitleText;

    public TextMesh m_AddExpText;
    public TextMesh m_AddGoldText;
    public TextMesh m_NoItemText;

    public GameObject m_GetItemObj;
    public tk2dUIScrollableArea m_GetItemScrollableArea;
    public Transform m_GetItemScrollContent;

    private List<Item_IconObj> m_GetItemIconObjList = new List<Item_IconObj>();
    public List<Item_IconObj> getItemIconObjList { get { return m_GetItemIconObjList; } }

    private float m_fListItemHei = 0;
    
    private SweepData m_SweepData = null;
    
    public float onlyItemHei { get { return 300; } }
    
    public float listItemHei { get { return m_fListItemHei; } set { m_fListItemHei = value; } }
    public SweepData sweepData { get { return m_SweepData; } }
    
    public void set_TotalData( int _totalExp, long _totalGold, List<GetItemData> _totalItem )
    {
		m_TitleText.text = TextData.InventoryText[7];

        // Fixed height that Result_Sweep uses when stacking this row below the clear row.
        listItemHei = onlyItemHei;

        m_AddExpText.text = string.Format( TextData.StatInfoText[4], _totalExp);
        m_AddGoldText.text = string.Format( TextData.StatInfoText[4], _totalGold);
        
        
        float iconWidth = 90;
        float iconWidth_n = 5;
        
        float startPos = -m_GetItemScrollableArea.VisibleAreaLength / 2 + iconWidth_n + iconWidth / 2;
        
        // Up to five icons are centred in the strip; with more, they start at the left edge, and
        // ContentLength sizes the strip so scrolling can reach them all.
        if( _totalItem.Count <= 5 )
        {
            startPos = _totalItem.Count * (iconWidth + iconWidth_n) / -2 + iconWidth / 2;
        }
        
        int nowItemIndex = 0;
        
		
        for( int i = 0; i < _totalItem.Count; ++i )
        {
            GetItemData itemData = _totalItem[i];
            
            Item_IconObj itemIconObj = UIManager.instance.MakeItemIconObj( m_GetItemScrollContent, new Vector3( startPos + nowItemIndex * (iconWidth + iconWidth_n), 0, 0) );
            nowItemIndex++;
            
            itemIconObj.set_IconData(itemData.itemIconType, itemData.itemID);
            // Counts are the before-and-after deltas from recive_UseTicket, shown as given.
            itemIconObj.set_HaveNum(itemData.itemCount);
            m_GetItemIconObjList.Add(itemIconObj);
        }


		// The no-item text is shown only when the list is empty.
		m_NoItemText.gameObject.SetActive( _totalItem.Count <= 0 );
		m_NoItemText.text = TextData.StageUIText[ 45 ];
		
        m_GetItemScrollableArea.ContentLength = _totalItem.Count * ( iconWidth + iconWidth_n ) + iconWidth_n;
    }
    
    public void Release()
    {
        for( int i = 0; i < m_GetItemIconObjList.Count; ++i )
        {
            m_GetItemIconObjList[i].Release();
        }
    }
}
