/*
 * Builds a tooltip for one item: icon, name, level limit, owned count, sell price and a block of
 * info lines. It then resizes its background and places itself near a given transform within fixed
 * x, y and z bounds. set_InfoObj runs the setters in order. set_Option ends with set_BackImgSize,
 * and the resulting background size is read into wid and hei only afterward for positioning. The
 * info lines are a single description text, or one line per equipment stat option or per material
 * class value, depending on the item's MoneyType.
 */
using UnityEngine;

public class InfoObj : MonoBehaviour
{
    private MoneyType m_MoneyType;
    private GetItemData m_GetItemData;
    private GetItemData getItemData
    {
        get { return m_GetItemData; }
        set { m_GetItemData = value; }
    }
    public Transform m_ItemIconTr;
    public tk2dSlicedSprite m_BackImgSlice;
    public tk2dSlicedSprite m_OptionBackSlice;
    public tk2dSprite m_GoldIconSp;
    public TextReSize m_ItemNameText;
    public TextMesh m_ItemHaveNumText;
    public TextMesh m_LimitLevel;
    public TextMesh m_SellPriceText;
    /// <summary>
    /// This is a pool of info line labels. The Equip and PmtMtr cases write one label per
    /// qualifying entry, so the array must have at least that many labels.
    /// </summary>
    public TextLabel[] m_ItemInfoText;
    private Item_IconObj m_ItemIconObj;
    /// <summary>
    /// This counts the info lines in use; set_Option resets and fills it, and set_BackImgSize reads
    /// it.
    /// </summary>
    private int m_nOptionNum;

    /// <summary>
    /// This is the background height used with no option lines; each option line adds m_fOptionHei.
    /// </summary>
    private float m_fBackMinHei = 80f;
    private float m_fOptionBackMinHei = 38f;
    private float m_fOptionHei = 25f;
    private float m_fTotalWid;
    private float m_fTotalHei;
    /// <summary>
    /// These hold the background size from the last set_InfoObj and are used for positioning; both
    /// are 0 before the first call.
    /// </summary>
    public float wid
    {
        get { return m_fTotalWid; }
    }
    public float hei
    {
        get { return m_fTotalHei; }
    }

    private Vector3 m_vHaveNumTextPos;

    public Transform m_Trans;


    public void Release()
    {
        if( m_ItemIconObj != null)
        {
            m_ItemIconObj.Release();
        }
    }

    public void set_InfoObj( GetItemData _getItemData)
    {
        // This overload positions the tooltip relative to the icon holder itself.
        set_InfoObj( _getItemData, m_ItemIconTr );
    }

    public void set_InfoObj( GetItemData _getItemData, Transform _tr)
    {
        getItemData = _getItemData;
        m_MoneyType = getItemData.itemIconType;

		// An existing icon is released and then reused with the new data, and the first call
		// creates it. The icon is always parented under m_ItemIconTr; _tr is used only for
		// placement.
		if( m_ItemIconObj != null )
        {
            m_ItemIconObj.Release();
        }
        else
        {
            m_ItemIconObj = UIManager.instance.MakeItemIconObj(m_ItemIconTr, Vector3.zero);
            m_ItemIconObj.transform.localScale = Vector3.one;
        }
        int tempID = getItemData.itemID;
        m_ItemIconObj.set_IconData(getItemData.itemIconType, tempID);
        // The count on the icon is hidden, and set_HaveNum shows the owned count as text instead.
        m_ItemIconObj.hide_HaveNum(true);

        set_ItemName();
        set_LimitLevel();
        // Units (Mon) and equipment show no owned-count text.
        set_HaveNum( getItemData.itemIconType != MoneyType.Mon && getItemData.itemIconType != MoneyType.Equip );
        set_GoldNum();
        set_Option();

        // These are read after set_Option so that wid and hei include the resized background.
        m_fTotalWid = m_BackImgSlice.dimensions.x;
        m_fTotalHei = m_BackImgSlice.dimensions.y;

        Vector3 itemPos = _tr.position;
        // The tooltip starts centered horizontally on the target, 45 plus its own height above it,
        // and 150 lower in z.
        float pos_x = itemPos.x - wid / 2f;
        float pos_z = itemPos.z - 150f;
        float pos_y = itemPos.y + 45f + hei;
        // x is kept within a band of ±492 around -2000. A 300-wide tooltip over an item at x -1400
        // starts at -1550; -1550 + 300 passes -1508, so pos_x is pulled back to -1808.
        float max_x = 492;
        float min_x = -2000-max_x;
        float axisMax_x = -2000+max_x;

        float axisMax_y = 300;
        if( pos_x < min_x )
        {
            pos_x = min_x;
        }
        else if( pos_x + wid > axisMax_x )
        {
            pos_x = axisMax_x - wid;
        }

        // If the tooltip would rise above y 300, it is placed 45 below the item's y instead.
        if( pos_y > axisMax_y )
        {
            pos_y = itemPos.y - 45;
        }

        // This caps z at -1100: any larger value becomes exactly -1100, because adding (-1100 -
        // pos_z) cancels pos_z.
        if( pos_z > -1100 )
        {
            pos_z += -1100 - pos_z;
        }

        m_Trans.position = new Vector3( pos_x, pos_y, pos_z );
    }

    private void set_GoldNum()
    {
        int sellPrice = getItemData.get_PriceNum();
        // The icon and price are hidden when the price is 0 or less, but the text is still
        // written.
        m_GoldIconSp.gameObject.SetActive( sellPrice > 0 );
        m_SellPriceText.gameObject.SetActive( sellPrice > 0 );
        if( sellPrice > 0 )
        {
            m_GoldIconSp.SetSprite( (getItemData.itemIconType == MoneyType.SoStn || getItemData.itemIconType == MoneyType.Mon) ?
                                    TextData.UserPointSpriteName[5] : TextData.UserPointSpriteName[3]);
        }
        m_SellPriceText.text = sellPrice.ToString();

        // The coin's local x is minus the price text width minus half the icon width. A 60-wide
        // text and a 30-wide icon give -75.
        float sellTextWid = -m_SellPriceText.renderer.bounds.size.x - ( m_GoldIconSp.renderer.bounds.size.x / 2 );
        m_GoldIconSp.transform.localPosition = new Vector3( sellTextWid, 0, 0 );
    }

    private void set_HaveNum( bool _bActive )
    {
        m_ItemHaveNumText.gameObject.SetActive( _bActive );
        if( !_bActive ) return;

        // The count text starts at the level label's position. It moves right by that label's
        // width plus 10 only when a level limit is shown.
        m_vHaveNumTextPos = m_LimitLevel.transform.localPosition;
		if( getItemData.get_LimitLevel() > 0 )
			m_vHaveNumTextPos.x += m_LimitLevel.renderer.bounds.size.x + 10;

		m_ItemHaveNumText.transform.localPosition = m_vHaveNumTextPos;
		m_ItemHaveNumText.text = string.Format( TextData.StatInfoText[22], string.Format( TextData.StatInfoText[0], TextData.UnitUIText[13], getItemData.get_ItemCount() ) );

	}

    private void set_ItemName()
    {
        m_ItemNameText.text = getItemData.get_ItemName();
    }

    private void set_LimitLevel()
    {
        int level = getItemData.get_LimitLevel();
        // The level label is hidden for a limit of 0 or less.
        m_LimitLevel.gameObject.SetActive( level > 0 );
        if( level <= 0 ) return;

        m_LimitLevel.text = string.Format(TextData.StageUIText[16], level);
    }

    private void set_Option()
    {
        m_nOptionNum = 0;
        // The description cases keep m_nOptionNum at 0 even though they fill label 0, and
        // set_BackImgSize sizes them by that label's text height. MoneyType values not listed here
        // write no text.
        switch (m_MoneyType)
        {
            case MoneyType.DwTk:
            case MoneyType.DiaDwTk:
            case MoneyType.ClrTk:
            case MoneyType.GoBell:
            case MoneyType.Gold:
            case MoneyType.ActPw:
            case MoneyType.SvBell:
            case MoneyType.BlkCo:
            case MoneyType.RedCo:
			case MoneyType.WtBell:
                {
                    m_ItemInfoText[0].gameObject.SetActive(true);
                    m_ItemInfoText[0].text = TextData.UserPointInfoText[(int)m_MoneyType];
                    m_nOptionNum = 0;
                }
                break;
            case MoneyType.Mon:
                {

                    m_ItemInfoText[0].gameObject.SetActive(true);
                    m_ItemInfoText[0].text = TextData.InventoryText[11];
                    m_nOptionNum = 0;
                }
                break;
            case MoneyType.SoStn:
                {
                    m_ItemInfoText[0].gameObject.SetActive(true);
                    m_ItemInfoText[0].text = string.Format(TextData.InventoryText[10], getItemData.get_ItemName());
                    m_nOptionNum = 0;
                }
                break;
            case MoneyType.Equip:
                {
                    m_nOptionNum = 0;
                    EquipmentTableData EquipData = TableDataManager.instance.get_EquipmentTableData( getItemData.itemID );
                    // Options with no stat type or a zero value are skipped, so labels fill from 0
                    // without gaps. Options [A:5, None, B:0, C:3] fill only labels 0 and 1.
                    for( int i=0; i<EquipData.aOption.Length; ++i )
                    {
                        if( EquipData.aOption[i].statType == StatType.None || EquipData.aOption[i].statNum == 0 )
                            continue;
                        
                        m_ItemInfoText[m_nOptionNum].text = string.Format( TextData.StatInfoText[0], TextData.StatTypeText[(int)EquipData.aOption[i].statType], EquipData.aOption[i].statNum );
                        m_nOptionNum++;
                    }
                    
                }
				break;
            case MoneyType.PmtMtr:
                {
                    // The four class values are read in STR, DEX, INT, CON order. Each positive
                    // one uses format StageUIText[17+i], so the format follows the slot and not
                    // the label position.
                    int[] matClass = new int[4];
                    matClass[0] = TableDataManager.instance.get_UpgradeUnitMatTableData( getItemData.itemID ).STR;
                    matClass[1] = TableDataManager.instance.get_UpgradeUnitMatTableData( getItemData.itemID ).DEX;
                    matClass[2] = TableDataManager.instance.get_UpgradeUnitMatTableData( getItemData.itemID ).INT;
                    matClass[3] = TableDataManager.instance.get_UpgradeUnitMatTableData( getItemData.itemID ).CON;

                    for ( int i = 0; i < matClass.Length; i++ )
                    {
                        if (matClass[i] > 0)
                        {
                            m_ItemInfoText[m_nOptionNum].text = string.Format(TextData.StageUIText[17+i], matClass[i]);
                            m_nOptionNum++;
                        }
                    }
                }         
                    
                break;
            case MoneyType.UpMtr:
                m_ItemInfoText[0].gameObject.SetActive(true);
                EquipmentMatTableData MatTableData = TableDataManager.instance.get_EquipmentMatTableData(getItemData.itemID);
                // A piece names the equipment it belongs to; anything else gets a generic text.
                if (MatTableData.isPiece)
                {
                    m_ItemInfoText[0].text = string.Format(TextData.InventoryText[9], get_EquipmentName(MatTableData.groupNum, MatTableData.typeNum, MatTableData.gradeNum));
                    m_nOptionNum = 0;
                }
                else 
                {
                    m_ItemInfoText[0].text = TextData.InventoryText[8];
                    m_nOptionNum = 0;
                }
                break;
            case MoneyType.EtcIt:
                m_ItemInfoText[0].gameObject.SetActive(true);
                m_ItemInfoText[0].text = TableDataManager.instance.get_EtcItemTableData(getItemData.itemID).info;
                m_nOptionNum = 0;
                break;
        }

        set_BackImgSize();
    }

    private string get_EquipmentName(int _groupNum, int _typeNum, int _gradeNum)
    {
        // The equipment ID is grade plus group shifted left 7 plus type shifted left 4. Group 2,
        // type 3, grade 1 gives 1 + 256 + 48 = 305. The method returns null when no table row is
        // found.
        int equipIdx = (_gradeNum) + (_groupNum << 7) + (_typeNum << 4);
        EquipmentTableData equipTableData = TableDataManager.instance.get_EquipmentTableData(equipIdx);
        
        if( equipTableData != null )
        {
            return equipTableData.name;
        }

        return null;

    }

    private void set_BackImgSize()
    {
        // With no option lines, the background is 65 high and the option backing is hidden.
        // Otherwise the background is 80 plus 25 per line, and the backing is 38 plus 25 per line
        // after the first; 3 lines give 155 and 88.
        if (m_nOptionNum <= 0)
        {
            m_BackImgSlice.dimensions = new Vector2(m_BackImgSlice.dimensions.x, m_fBackMinHei - 15);
            m_OptionBackSlice.gameObject.SetActive( false );
        }
        else
        {
            m_OptionBackSlice.gameObject.SetActive( true );
            m_BackImgSlice.dimensions = new Vector2(m_BackImgSlice.dimensions.x, m_fBackMinHei + m_fOptionHei * m_nOptionNum);
            m_OptionBackSlice.dimensions = new Vector2(m_OptionBackSlice.dimensions.x, m_fOptionBackMinHei + m_fOptionHei * (m_nOptionNum-1));
        }

        // Labels at or beyond m_nOptionNum are hidden, and the rest are shown.
        for ( int i = m_ItemInfoText.Length-1; i>=0; --i )
        {
            if (i >= m_nOptionNum)
            {
                m_ItemInfoText[i].gameObject.SetActive(false);
            }
            else
            {
                m_ItemInfoText[i].gameObject.SetActive(true);
            }
        }

        // For every type except PmtMtr and Equip, the sizes above are replaced. Label 0 and the
        // backing are shown, the background becomes 80 plus label 0's measured height, and the
        // backing becomes that height plus 12. This also applies to types that wrote no text.
        if( m_MoneyType != MoneyType.PmtMtr && m_MoneyType != MoneyType.Equip )
        {
            m_ItemInfoText[0].gameObject.SetActive( true );
            m_OptionBackSlice.gameObject.SetActive( true );
            float textheight = m_ItemInfoText[0].GetHeightSize();
            m_BackImgSlice.dimensions = new Vector2(m_BackImgSlice.dimensions.x, m_fBackMinHei + textheight );
            m_OptionBackSlice.dimensions = new Vector2(m_OptionBackSlice.dimensions.x, textheight + 12 );

        }
    }
}
