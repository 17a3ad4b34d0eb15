/*
 * Fills one battle row from a SweepData. It sets the title, exp and gold texts and a centred strip
 * of item icons. When random-choice data exists, it also adds a line of colour cards, an arrow and
 * the final chosen item. The icons and cards go into lists that Result_Sweep reveals one at a
 * time. listItemHei ends as 520 with random-choice data or 300 without.
 */
using UnityEngine;
using System.Collections.Generic;

public class SweepListItem : MonoBehaviour
{
    public TextMesh m_TitleText;
    public TextMesh m_RandomChoiceText;

    public TextMesh m_AddExpText;
    public TextMesh m_AddGoldText;
    public TextMesh m_NoItemText;

    public GameObject m_GetItemObj;
    public tk2dUIScrollableArea m_GetItemScrollableArea;
    public Transform m_GetItemScrollContent;

    public GameObject m_RandomChoiceObj;
    public Transform m_RandomChoiceTr;
    public tk2dSprite m_RandomArrowImg;

    private List<Item_IconObj> m_GetItemIconObjList = new List<Item_IconObj>();
    public List<Item_IconObj> getItemIconObjList { get { return m_GetItemIconObjList; } }

    private List<RandomChoiceListItem> m_RandomChoiceItemList = new List<RandomChoiceListItem>();
    public List<RandomChoiceListItem> randomChoiceItemList { get { return m_RandomChoiceItemList; } }

    private float m_fListItemHei = 0;

    private SweepData m_SweepData = null;

    /// <summary>
    /// Fixed row heights: 300 for items only, 520 when the random-choice section is shown.
    /// </summary>
    public float onlyItemHei { get { return 300; } }
    public float randomHei { get { return 520; } }

    public float listItemHei { get { return m_fListItemHei; } set { m_fListItemHei = value; } }
    public SweepData sweepData { get { return m_SweepData; } }

    public void set_SweepData(SweepData _data, ItemIcon_ClickDel _TouchDownDel, ItemIcon_ClickDel _TouchReleaseDel)
    {
        float titleHei = 110;
        float itemScrollHei = 147;
        float empty = 17;

        m_SweepData = _data;

        // battleNum is zero-based, so the first battle shows as 1.
        m_TitleText.text = string.Format ( TextData.StageUIText[9], (sweepData.battleNum+1) );
        m_RandomChoiceText.text = TextData.StageUIText[21];

        listItemHei += titleHei;

        float iconWidth = 90;
        float iconWidth_n = 5;

        // The default start packs icons from the left edge of the visible strip, 5 units in; a
        // centred start replaces it when there are five icons or fewer.
        float startPos = -m_GetItemScrollableArea.VisibleAreaLength / 2 + iconWidth_n + iconWidth / 2;

        int iconSize = sweepData.getItemDataList.Count;

        // 렌덤티켓이 필터링 되었다면..
        if( sweepData.randomChoiceData.Count > 0 )
        {
            // An item that matches the first random-choice entry and has a count of 1 or less is
            // counted out of iconSize, so centring uses one icon fewer.
            for( int i = 0; i < sweepData.getItemDataList.Count; ++i )
            {
                if( sweepData.randomChoiceData[0].itemData.itemIconType == sweepData.getItemDataList[i].itemIconType
                   && sweepData.randomChoiceData[0].itemData.itemID == sweepData.getItemDataList[i].itemID 
                   && sweepData.getItemDataList[i].itemCount <= 1 )
                {
                    iconSize --;
                    break;
                }
            }
        }

        if( iconSize <= 5 )
        {
            // Centres the icons at 95-unit spacing: 3 icons give startPos -97.5, placing them at
            // -97.5, -2.5 and 92.5.
            startPos = iconSize * (iconWidth + iconWidth_n) / -2 + iconWidth / 2;
        }

        int nowItemIndex = 0;

        bool isAdditionItemGold = false;

        if( sweepData.randomChoiceData.Count > 0 )
        {
            // A gold random-choice reward is taken out of addGold and sets isAdditionItemGold, so
            // no listed item has it subtracted below.
            if( sweepData.randomChoiceData[0].itemData.itemIconType == MoneyType.Gold )
            {
                sweepData.addGold -= (int)sweepData.randomChoiceData[0].itemData.itemCount;
                isAdditionItemGold = true;
            }
        }

        m_AddExpText.text = string.Format( TextData.StatInfoText[4], sweepData.addExp);
        m_AddGoldText.text = string.Format( TextData.StatInfoText[4], sweepData.addGold );

        for( int i = 0; i < sweepData.getItemDataList.Count; ++i )
        {
            GetItemData itemData = sweepData.getItemDataList[i];

            long itemSize =  itemData.itemCount;

            // Otherwise, the first listed item that matches the random-choice reward loses that
            // amount. If nothing is left, as with 2 minus 2, no icon is made for it.
            if( isAdditionItemGold == false && sweepData.randomChoiceData.Count > 0 )
            {
                if( sweepData.randomChoiceData[0].itemData.itemIconType == itemData.itemIconType
                   && sweepData.randomChoiceData[0].itemData.itemID == itemData.itemID )
                {
                    isAdditionItemGold = true;

                    if( itemSize - sweepData.randomChoiceData[0].itemData.itemCount > 0 )
                    {
                        itemSize -= sweepData.randomChoiceData[0].itemData.itemCount;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            // nowItemIndex advances only for icons actually made, so skipped items leave no gap.
            Item_IconObj itemIconObj = UIManager.instance.MakeItemIconObj( m_GetItemScrollContent, new Vector3( startPos + nowItemIndex * (iconWidth + iconWidth_n), 0, 0) );
            nowItemIndex++;

            itemIconObj.set_IconData(itemData.itemIconType, itemData.itemID);
            itemIconObj.set_HaveNum((int)itemSize);
            itemIconObj.set_TouchDel( _TouchDownDel, _TouchReleaseDel );
            m_GetItemIconObjList.Add(itemIconObj);
        }

		if( sweepData.getItemDataList.Count <= 0 )
		{
			m_NoItemText.gameObject.SetActive( true );
			m_NoItemText.text = TextData.StageUIText[ 45 ];
		}
		else
		{
			m_NoItemText.gameObject.SetActive( false );
		}

        // Strip length uses the full list count: 3 items give 3 × 95 + 5 = 290.
        m_GetItemScrollableArea.ContentLength = sweepData.getItemDataList.Count * ( iconWidth + iconWidth_n ) + iconWidth_n;
        listItemHei += itemScrollHei;

        if( sweepData.randomChoiceData.Count > 0 )
        {
            float colorCardWidth = 65;

            float empty1 = 5;
            float arrowImgWidth = 150;
            // Centres N cards plus the final item, 70 apart, with a 150-wide arrow. With 2 cards,
            // randomStartPos is -147.5, so the cards sit at -147.5 and -77.5, the arrow at 30 and
            // the chosen item at 137.5.
            float randomStartPos = ( ((sweepData.randomChoiceData.Count+1) * (colorCardWidth + empty1)) + arrowImgWidth ) / -2 + colorCardWidth/2;

            Object colorCardPrefab = Resources.Load("UI_RH/ResultUI/SweepRandomColorListItem");

            for( int i = 0; i < sweepData.randomChoiceData.Count; ++i )
            {
                RandomChoiceData data = sweepData.randomChoiceData[i];
                GameObject listItem = GameObject.Instantiate(colorCardPrefab) as GameObject;
                listItem.transform.parent = m_RandomChoiceTr;
                listItem.transform.localPosition = new Vector3( randomStartPos + i * (colorCardWidth + empty1), 0, 0 );             

                SweepRandomColorListItem script = listItem.GetComponent<SweepRandomColorListItem>();
                script.set_ColorCardState(data.state);

                m_RandomChoiceItemList.Add(script);
            }

            float arrowImgPos = randomStartPos + (sweepData.randomChoiceData.Count-1) * (colorCardWidth + empty1) + arrowImgWidth/2 + colorCardWidth/2;

            m_RandomArrowImg.transform.localPosition = new Vector3( arrowImgPos, 0, -2 );

            Object choiceItemPrefab = Resources.Load("UI_RH/ResultUI/RandomChoiceListItem");
            GameObject choiceItem = GameObject.Instantiate(choiceItemPrefab) as GameObject;
            RandomChoiceListItem choiceItemScript = choiceItem.GetComponent<RandomChoiceListItem>();
            // The chosen item shown comes from the last random-choice entry.
            RandomChoiceData data1 = sweepData.randomChoiceData[sweepData.randomChoiceData.Count-1];

            choiceItemScript.set_IconData( RandomChoiceState.None, data1.itemData.itemIconType, data1.itemData.itemID, (int)data1.itemData.itemCount, null);
            int nMultiple = 1;
            // Multiplier shown: the full multipleNum on Success, half of it on Stop (integer
            // division, so 4 gives 2), and 1 for any other state.
            if(data1.state == RandomChoiceState.Success)
            {
                nMultiple = data1.multipleNum;
            }
            else if(data1.state == RandomChoiceState.Stop)
            {
                nMultiple = (int)data1.multipleNum / 2;
            }
            choiceItemScript.set_MultipleNum(nMultiple);

            choiceItem.transform.parent = m_RandomChoiceTr;

            choiceItem.transform.localPosition = new Vector3 (arrowImgPos + arrowImgWidth/2 + colorCardWidth/2, 0, 0);

            // Added after the cards, so RandomAni reveals it last.
            m_RandomChoiceItemList.Add(choiceItemScript);

            listItemHei += randomHei;
        }
        else
        {
            m_RandomChoiceObj.gameObject.SetActive(false);
        }

        listItemHei += empty;

        // These assignments replace the height summed above, so the row height is always one of
        // the two fixed values.
        if( sweepData.randomChoiceData.Count > 0 )
        {
            listItemHei = randomHei;
        }
        else
        {
            listItemHei = onlyItemHei;
        }
    }

    /// <summary>
    /// Frees each item icon and each random-choice entry, including the final chosen item.
    /// </summary>
    public void Release()
    {
        for( int i = 0; i < m_GetItemIconObjList.Count; ++i )
        {
            m_GetItemIconObjList[i].Release();
        }

        for(int i = 0; i < m_RandomChoiceItemList.Count; ++i )
        {
            m_RandomChoiceItemList[i].Release();
        }
    }
}
