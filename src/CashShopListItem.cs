/*
 * Shows one cash-shop entry and turns a tap on it into a purchase callback. set_Data stores the
 * row and delegate, fills icon, name and VIP text, then calls refreshData, which sets the price or
 * remaining monthly-pass time, the touch lock and the promo sub-text through set_FirstBuyItem and
 * reset_TextSize. A press counts as a click only if it drifts under 20 pixels sideways and the
 * item is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class CashShopListItem : MonoBehaviour 
{
	public tk2dSprite 		m_ItemIcon;
	public tk2dSprite 		m_BackImg;
	public TextReSize 		m_ItemName;
	public TextReSize		m_VipPointNumText;
	public TextMesh 		m_ItemPrice;
	public GameObject		m_RecommendIcon;
	public TextReSize		m_SubText;
	public TextReSize		m_SubTextGoBell;
	public GameObject		m_LimitedIcon;
	
	public tk2dUIItem		m_Collider;
	public tk2dSlicedSprite	m_BtnSprite;

	private CashStoreData	m_pCashData;
	private PaymentClickDel m_clickDel;
	/// <summary>
	/// Set while a monthly pass is still running; releases are then ignored.
	/// </summary>
	private bool			m_bTouchLock		= false;
	
	private bool			bTouch				= false;
	private Vector3			touchStartPos		= Vector3.zero;

	
	public CashStoreData table 		{ get { return m_pCashData; } }
	
	void Start()
	{
		m_Collider.OnDown		+= Touch_Down;
		m_Collider.OnRelease	+= Touch_Release;
	}
	
	public CashStoreData cashData 		{ get { return m_pCashData; } }
	
	public void set_Data( CashStoreData _pCashData, PaymentClickDel _Del )
	{
		m_pCashData = _pCashData;
		m_clickDel = _Del;
		
		// Cash items use frame 17 plus their itemID, so itemID 3 gives frame 20; monthly passes
		// use 40; any other type keeps 17.
		int iconFrame = 17;
		if( _pCashData.itemType == MoneyType.Cash )
			iconFrame += _pCashData.itemID;
		else if( _pCashData.itemType == MoneyType.MonthPay )
			iconFrame += 23;
		
		m_ItemIcon.SetSprite( TextData.getSpriteName(TextData.LobbyShop, iconFrame) );
		m_ItemName.text 		= _pCashData.itemName;
		m_VipPointNumText.text = TextData.FormatText( TextData.PopUpText[75],  _pCashData.vipPoint);
		
		refreshData();
	}
	
	public void refreshData()
	{
		m_bTouchLock = false;
		// An unexpired monthly pass shows the time left instead of a price and locks the button.
		if( m_pCashData.itemType == MoneyType.MonthPay && TimeManager.instance.ParseExact(UserMain.instance.monthPayEndTime) > TimeManager.instance.Now  )
		{
			m_ItemPrice.text = string.Format(TextData.StatInfoText[0], TimeManager.instance.TimeLeftString(TimeManager.instance.ParseExact(UserMain.instance.monthPayEndTime)), TextData.TimeText[4]);
			m_bTouchLock = true;
			
			m_BtnSprite.SetSprite(TextData.CommonIcon_cursor01);
		}
		else
		{
			m_BtnSprite.SetSprite(TextData.FormatText(TextData.CommonButton,18));
			if( PlatformManager.instance.MarketID == (int)PlatformType.Android_GoogleMarket || 
			    PlatformManager.instance.MarketID == (int)PlatformType.Android_NaverMarket )
			{
				// On the two Android markets the store price comes from the list's first element;
				// a null list leaves the old price text.
				List<object> itemList = PlatformManager.instance.getCashPrice(m_pCashData.productID);
				
				if( itemList != null ) m_ItemPrice.text = itemList[0].ToString();
			}
			else
			{
				m_ItemPrice.text = string.Format(TextData.ShopUIText[7], UtilMain.NumAddComma(m_pCashData.cashNum));
			}
		}
		
		BuyCashEventData cashEvData  = EventManager.instance.get_BuyCashEventData(m_pCashData.itemType, m_pCashData.itemID);
		// The first-buy event layout applies only when event data exists, buyFlag is 0 and EvTp is
		// 1.
		set_FirstBuyItem( cashEvData != null ? cashEvData.buyFlag == 0 && cashEvData.EvTp == 1 : false );
	}
	
	private void set_FirstBuyItem( bool _isEvent )
	{
		// Event mode hides the second text and centres the first within width 225; otherwise
		// reset_TextSize places both side by side.
		m_SubTextGoBell.gameObject.SetActive( !_isEvent );
		m_SubText.m_TextMesh.anchor = _isEvent ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft;
		m_SubText.m_nMaxWidth		= _isEvent ? 225 : 0;
		
		if( _isEvent ) {
			m_SubText.text = TextData.UI_Yellow(TextData.ShopUIText[5]);
			m_SubText.transform.localPosition = Vector3.zero;
			m_LimitedIcon.SetActive(true);
			m_RecommendIcon.SetActive(true);
		}
		else {
			// 한정아이템이거나 캐쉬보너스
			if( m_pCashData.itemType == MoneyType.Cash )
			{
				if( m_pCashData.eventBonus > 0 ) {
					reset_TextSize( 
					               TextData.UI_Yellow(TextData.ShopUIText[6]), 
					               TextData.FormatText(TextData.ShopUIText[2], UtilMain.NumAddComma(m_pCashData.eventBonus))
					               );
					m_RecommendIcon.SetActive(true);
				}
				else {
					m_SubText.gameObject.SetActive(false);
					m_SubTextGoBell.gameObject.SetActive(false);
					m_RecommendIcon.SetActive(false);
				}
			}
			else if( m_pCashData.itemType == MoneyType.MonthPay ) {
				reset_TextSize(
				               TextData.UI_Yellow(TextData.ShopUIText[9]),
				               TextData.FormatText(TextData.ShopUIText[2], GameData.MonthPayRewardNum)
				               );
				m_RecommendIcon.SetActive(true);
			}
			m_LimitedIcon.SetActive(false);
		}
	}
	
	private void reset_TextSize( string _text1, string _text2 )
	{
		float maxWidthSize	= 225;
		float spaceSize		= 27;	// gem 아이콘 간격 포함
		
		m_SubText.text 			= _text1;
		m_SubTextGoBell.text 	= _text2;
		
		float text1Width = m_SubText.renderer.bounds.size.x;
		float text2Width = m_SubTextGoBell.renderer.bounds.size.x;
		float totWidthSize = text1Width + text2Width + spaceSize;
		Vector3 localPos = Vector3.zero;
		if( totWidthSize > maxWidthSize )
		{
			// 기본 가로 사이즈보다 글자의 크기가 클때에 글자 폰트 크기를 줄인다.
			float hScale = (maxWidthSize - spaceSize) / (totWidthSize - spaceSize);
			// Both fonts shrink by the ratio of available to needed text width: widths 120 and 130
			// give a total of 277 and a scale of 198/250 = 0.792, so font size 30 becomes 23.
			int iFontSize = (int)( m_SubText.m_nFontSize * hScale);
			
			m_SubText.m_TextMesh.fontSize 		= iFontSize;
			m_SubTextGoBell.m_TextMesh.fontSize = iFontSize;

			// Reassigning the texts rebuilds them at the new size; the line then starts at the
			// area's left edge, and the second text follows the re-measured first width plus the
			// gap.
			m_SubText.text 						= _text1;
			m_SubTextGoBell.text 				= _text2;	
			
			localPos.x = -maxWidthSize/2;
			m_SubText.transform.localPosition = localPos;
			
			localPos.x += m_SubText.renderer.bounds.size.x + spaceSize;
			m_SubTextGoBell.transform.localPosition = localPos;
		}
		else
		{
			// Text that fits is centred: with a total of 200 the first text starts at -100.
			localPos.x = -totWidthSize/2;
			m_SubText.transform.localPosition = localPos;
				
			localPos.x += text1Width + spaceSize;
			m_SubTextGoBell.transform.localPosition = localPos;
		}
	}
	
	private void Touch_Down()
	{
		bTouch = true;
		touchStartPos = Input.mousePosition;
		// Touch_Move is subscribed only between press and release, to watch drag distance on each
		// input update.
		tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
	}
	
	
	private void Touch_Move()
	{
		if( bTouch == true )
		{
			float fDelta_X = Mathf.Abs(touchStartPos.x - Input.mousePosition.x);
			if(fDelta_X >= 20) bTouch = false;
		}
	}
	
	private void Touch_Release()
	{
		tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
		
		if( bTouch && !m_bTouchLock ) click_Event();
	}
	
	private void click_Event()
	{
		// With in-app purchasing switched off, a timed popup is shown and the delegate is not
		// called.
		if( GameData.InAppOn == false ) {
			PopUpManager.instance.addTimePopDialog( TextData.PopUpText[39] );
			return;
		}
		
		if( m_clickDel != null ) m_clickDel(m_pCashData);
	}
}
