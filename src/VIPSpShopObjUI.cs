/*
 * One VIP shop entry. It shows its reward icons centered in a row and a buy button whose look
 * follows the buy flag. It runs a purchase from click, through checks and a confirm popup, to a
 * server request. The reply writes the server's totals into the player's stored amounts and shows
 * a popup of what was gained. It then chains unit popups one after another. An owner can register
 * an int callback that receives the shop index after a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPSpShopObjUI : MonoBehaviour
{
	private VIPShopData m_VIPShopData;
    private const float TERM = 100.0f;
	public Transform m_ItemIconTr;
    private List<Item_IconObj> m_ItemList = new List<Item_IconObj>();
    private int m_nListItemIDX;
    private MoneyType m_NeedGoodsType;
    private int m_nNeedGoodsNum;

    public TextMesh m_BtnText;
    public tk2dUIItem m_BuyBtn;
    public tk2dSlicedSprite m_BtnSp;
    /// <summary>
    /// 1 means the entry can be bought, and any other value shows the check mark; set_BuyFlg stores
    /// its bool inverted into this.
    /// </summary>
    private int m_nBuyFlag;
    public GameObject m_CheckImg;
    public GameObject m_Price;
    public TextMesh m_PriceText;
    public tk2dSprite m_PriceIcon;
    ShopType m_ShopType;
	/// <summary>
	/// This queue of unit entries for popups is consumed through GetUnitListIDX. Neither is reset,
	/// so entries from several purchases on the same object accumulate and each is shown once.
	/// </summary>
	private List<List<object>> GetUnitList = new List<List<object>>();
	private int GetUnitListIDX = 0;
    private Delegate_Int m_Del = null;



	void Start ()
	{
        m_BuyBtn.OnClick += pop_BuyItem;
	}


    public void set_Del(Delegate_Int _del)
    {
        m_Del = _del;
    }
	public void set_Data(VIPShopData _data)
	{
		// Old icons are released first, so set_Data can be called again to rebind the entry.
		Release();
		m_BtnText.text = TextData.ShopUIText[ 19 ];
        m_VIPShopData = _data;
        m_ShopType = m_VIPShopData.ShopType;
        m_nListItemIDX = m_VIPShopData.ShopIdx;
        m_NeedGoodsType = (MoneyType)m_VIPShopData.ItTp;
        m_nNeedGoodsNum = m_VIPShopData.ItNum;
        m_nBuyFlag = m_VIPShopData.BuyFlg;

        for( int i=0; i<m_VIPShopData.GetItemList.Count; ++i )
        {
            make_ItemIcon( m_VIPShopData.GetItemList[i], i, m_VIPShopData.GetItemList.Count );
        }

        set_BuyBtn();
	}

    void set_BuyBtn()
    {
        // A buyable entry gets the active button sprite, the price icon and the amount. Otherwise
        // the disabled sprite and the button text are shown.
        if( m_nBuyFlag == 1 )
        {
            m_BtnSp.SetSprite( TextData.CommonButton_02_off );
            m_BtnText.gameObject.SetActive( false );
            m_PriceIcon.SetSprite( TextData.UserPointSpriteName[(int)m_NeedGoodsType] );
            m_PriceText.text = m_nNeedGoodsNum.ToString();
        }
        else
        {
            m_BtnSp.SetSprite( TextData.CommonButton_Disable );
            m_BtnText.gameObject.SetActive( true );
        }

        m_Price.SetActive( m_nBuyFlag == 1 );
        m_CheckImg.SetActive( m_nBuyFlag != 1 );
    }
    void make_ItemIcon(GetItemData _data, int _idx, int _maxCount)
    {
        Item_IconObj iconObj = UIManager.instance.MakeItemIconObj( m_ItemIconTr, get_Position(_idx, _maxCount) );
		iconObj.transform.localScale = Vector3.one;
		iconObj.set_IconData( _data.itemIconType, _data.itemID );
        iconObj.set_HaveNum( (int)_data.itemCount );
        m_ItemList.Add( iconObj );
    }

    Vector3 get_Position( int _idx, int _maxCount )
    {
        // Icons are centered around x 0 with TERM spacing; 3 icons give -100, 0 and 100.
        float posX = TERM * -(_maxCount - 1) / 2.0f;
        return new Vector3( posX + _idx * TERM, 0, 0 );
    }
    void pop_BuyItem()
    {
		// The checks run in order: already bought, then VIP level, then enough of the needed
		// currency. Only after all three does the confirm popup appear.
		if( m_nBuyFlag == 0 )
		{
			PopUpManager.instance.addTimePopDialog( TextData.PopUpText[ 30 ], true );
			return;
		}

		// The shop index is compared with the VIP level, so an entry needs a VIP level at least
		// equal to its index.
		if( UserMain.instance.VIPLv < m_nListItemIDX )
		{
			PopUpManager.instance.addTimePopDialog( TextData.PopUpText[ 29 ], true );
			return;
		}

		// checkPlayerPoint decides the currency check; on false this method just stops.
		if( !UserMain.instance.checkPlayerPoint( m_NeedGoodsType, m_nNeedGoodsNum ) ) return;
        
        PopupData popup = new PopupData( PopupType.Choise, string.Empty
                                           , string.Format( TextData.PopUpText[28], m_nNeedGoodsNum )
                                           , BuyItem );
        
        PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, popup );
    }

    private void BuyItem( PopResult _result, object _param )
    {
        // Only Yes sends the request, and BuyItemReceive handles the reply.
        if( _result != PopResult.Yes ) return;
        NetManager.instance.SendBuyVIPItem( m_ShopType, m_nListItemIDX, BuyItemReceive );
    }

    private void BuyItemReceive( Dictionary<string, object> data )
    {
        SoundManager.instance.playFxSound( SoundIndex.Star_result );
        // The entry is marked bought and the callback gets ShopIdx before any rewards are applied.
        set_BuyFlg( true );
        EventManager.instance.set_BuyVIPSpShop( m_nListItemIDX );
        if( m_Del != null )
        {
            m_Del( m_VIPShopData.ShopIdx );
        }
		
		// The spent currency is set to the server's new total.
		UserMain.instance.updateSeverPoint( (MoneyType)JsonDecode.toInt( JsonKey.ItTp, data ), JsonDecode.toLong( JsonKey.ItNum, data ) );
		
		List<GetItemData> getItemDataList = new List<GetItemData>();
		
        if( data.ContainsKey( JsonKey.SoStn ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.SoStn, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> stoneInfo = (List<object>)setList[i];
                int typeNum = System.Convert.ToInt32(stoneInfo[0]);
                int count = System.Convert.ToInt32(stoneInfo[1]);

                // The server sends new totals, so the gain is the new count minus the stored count
                // read before updating; 15 stored and 20 sent gives 5. The read must come before
                // updateSeverPoint, or the difference would be 0.
                long addCount = count - UserMain.instance.get_ItemCount( MoneyType.SoStn, typeNum );
                UserMain.instance.updateSeverPoint( MoneyType.SoStn, typeNum, count );
                getItemDataList.Add( new GetItemData( MoneyType.SoStn, typeNum, addCount ) );
            }
        }

        if( data.ContainsKey( JsonKey.PmtMtrLst ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.PmtMtrLst, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> matInfo = (List<object>)setList[i];
                int matType = System.Convert.ToInt32(matInfo[0]);
                int count = System.Convert.ToInt32(matInfo[1]);

                long addCount = count - UserMain.instance.get_ItemCount( MoneyType.PmtMtr, matType );
                UserMain.instance.updateSeverPoint( MoneyType.PmtMtr, matType, count );
                getItemDataList.Add( new GetItemData( MoneyType.PmtMtr, matType, addCount ) );
            }
        }

        if( data.ContainsKey( JsonKey.UpMtrLst ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.UpMtrLst, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> matInfo = (List<object>)setList[i];
                int matType = System.Convert.ToInt32(matInfo[0]);
                int count = System.Convert.ToInt32(matInfo[1]);

                long addCount = count - UserMain.instance.get_ItemCount( MoneyType.UpMtr, matType );
                UserMain.instance.updateSeverPoint( MoneyType.UpMtr, matType, count );
                getItemDataList.Add( new GetItemData( MoneyType.UpMtr, matType, addCount ) );
            }
        }

        if( data.ContainsKey( JsonKey.EtcItLst ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.EtcItLst, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> matInfo = (List<object>)setList[i];
                int etcType = System.Convert.ToInt32(matInfo[0]);
                int count = System.Convert.ToInt32(matInfo[1]);

                long addCount = count - UserMain.instance.get_ItemCount( MoneyType.EtcIt, etcType );
                UserMain.instance.updateSeverPoint( MoneyType.EtcIt, etcType, count );
                getItemDataList.Add( new GetItemData( MoneyType.EtcIt, etcType, addCount ) );
            }
        }

        if( data.ContainsKey( JsonKey.Goods ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.Goods, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> goodsInfo = (List<object>)setList[i];
                MoneyType addType = (MoneyType)System.Convert.ToInt32(goodsInfo[0]);
                long addPoint = System.Convert.ToInt64( goodsInfo[1] );

                // Currency totals are looked up with id 0.
                long addCount = addPoint - UserMain.instance.get_ItemCount( addType, 0 );
                UserMain.instance.updateSeverPoint( addType, addPoint );
                getItemDataList.Add( new GetItemData( addType, 0, addCount ) );
            }
        }

        if( data.ContainsKey( JsonKey.MonLst ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.MonLst, data );
            for( int i=0; i<setList.Count; ++i )
            {
                List<object> unitInfo = (List<object>)setList[i];
                int matType = System.Convert.ToInt32(unitInfo[0]);
                int unitLv = System.Convert.ToInt32( unitInfo[1] );

                // New units are added at the given level and listed with count 0. Their third
                // element is set to 0 before they are queued for unit popups, so each entry needs
                // at least three elements.
                UserMain.instance.set_NewUnit( matType, unitLv );
                getItemDataList.Add( new GetItemData( MoneyType.Mon, matType, 0 ) );

                unitInfo[2] = 0;
                GetUnitList.Add( unitInfo );
            }
        }

		if( data.ContainsKey( JsonKey.SoStnLog ) )
        {
            List<object> setList = JsonDecode.toList( JsonKey.SoStnLog, data );
            for( int i=0; i<setList.Count; ++i )
            {
                // SoStnLog entries are queued unchanged after any new units.
                GetUnitList.Add( (List<object>)setList[i] );
            }
        }

        // The item popup is made first, then the first unit popup. Each unit popup's close
        // callback opens the next, until the index reaches the end of the queue.
        UIManager.instance.make_GetItemPopup( getItemDataList );
		GetUnitPopup();
    }

    public void set_BuyFlg( bool _buyFlg )
    {
        // true stores 0 (bought) and false stores 1 (buyable), and the button is redrawn.
        m_nBuyFlag = _buyFlg == true ? 0 : 1;
        set_BuyBtn();
    }

	private void GetUnitPopup()
	{
		if( GetUnitListIDX < GetUnitList.Count )
        {
            List<object> unitData = GetUnitList[GetUnitListIDX];

            PopupData popData = new PopupData( string.Empty, GetUnitPopEndDel );
            popData.set_Object( unitData );
            PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, popData );
            ++GetUnitListIDX;
        }
	}
    
    void GetUnitPopEndDel( PopResult _result, object _param )
    {
        GetUnitPopup();
    }

	public void Release()
	{
        // Each icon is released and its object destroyed, so the list can then be cleared.
        for( int i=m_ItemList.Count-1; i>=0; --i )
        {
            m_ItemList[i].Release();
            Destroy( m_ItemList[i].gameObject );
        }

        m_ItemList.Clear();
	}
}
