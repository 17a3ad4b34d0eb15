/*
 * Shows one stage's extra reward: an item icon with its count, and a claim button whose look
 * follows the player's progress on that stage. set_ExtraRewardListItem builds the icon from the
 * reward table row and stores the claim callback. RefreshBtn picks one of three button states and
 * can be called again after a claim. The button only forwards clicks to the stored callback.
 */
using UnityEngine;

public class StageExtraRewardListItem : MonoBehaviour 
{
	// 위젯
	public tk2dUIItem				m_GetBtn;			// 획득버튼
	public Transform				m_GetItemTr;		// 보상.
	public GameObject				m_ComImg;			// 이미 획득완료체크
	public tk2dSprite				m_GetBtnTextImg;
	public tk2dSlicedSprite			m_GetBtnImg;

	private Item_IconObj			m_ItemIconObj		= null;
	private StageExtraRewardTable	m_ExtraRewardTable	= null;
	private Delegate_Void			m_Del				= null;
	//--------------------------------------------------------------------------
	private StageExtraRewardTable extraRewardTable
	{
		get {	return m_ExtraRewardTable;	}
	}

	//--------------------------------------------------------------------------

	private void Start()
	{
		m_GetBtn.OnClick	+= GetBtnUI;
	}
	public void Release()
	{
		if ( m_ItemIconObj != null )
		{
			m_ItemIconObj.Release();
		}
	}
	public void set_ExtraRewardListItem( StageExtraRewardTable _extraRewardTable, Delegate_Void _del  )
	{
		m_Del				= _del;
		m_ExtraRewardTable	= _extraRewardTable;

		m_ItemIconObj = UIManager.instance.MakeItemIconObj( m_GetItemTr, Vector3.zero );
		// The scale is reset so the icon shows at its own size under m_GetItemTr.
		m_ItemIconObj.transform.localScale = Vector3.one;

		m_ItemIconObj.set_IconData( m_ExtraRewardTable.moneyType, m_ExtraRewardTable.itemIndex );
		m_ItemIconObj.set_HaveNum(m_ExtraRewardTable.itemCount);

		RefreshBtn();
	}

	public void RefreshBtn()
	{
		// There are three states. With no stars on the stage, the button is disabled. With stars
		// and get_StageExtraReward returning false, the button is enabled. Otherwise the button is
		// disabled and the completed mark shows.
		if ( UserMain.instance.get_StageStarNum( extraRewardTable.stageIndex ) <= 0 )
		{
			set_BtnNotYet();
		}
		else if ( UserMain.instance.get_StageExtraReward( extraRewardTable.stageIndex ) == false )
		{
			set_BtnCom(); 
		}
		else
		{
			set_BtnRwdCom();
		}
	}
	private void set_BtnNotYet()
	{
		// Only set_BtnCom turns the button component on. This state and set_BtnRwdCom both turn it
		// off.
		m_GetBtn.enabled			= false;
		m_GetBtnImg.SetSprite		( TextData.CommonButton_Disable );
		m_GetBtnTextImg.SetSprite	( TextData.getSpriteName( TextData.ButtonText, 25 ) );
		m_ComImg.SetActive			( false );
	}
	private void set_BtnCom()
	{
		m_GetBtn.enabled			= true;
		m_GetBtnImg.SetSprite		( TextData.CommonButton_02_off );
		m_GetBtnTextImg.SetSprite	( TextData.getSpriteName( TextData.ButtonText, 24 ) );
		m_ComImg.SetActive			( false );
	}
	private void set_BtnRwdCom()
	{
		// Uses the same sprites as set_BtnCom; only the disabled component and the completed mark
		// tell the two states apart.
		m_GetBtn.enabled			= false;
		m_GetBtnImg.SetSprite		( TextData.CommonButton_02_off );
		m_GetBtnTextImg.SetSprite	( TextData.getSpriteName( TextData.ButtonText, 24 ) );
		m_ComImg.SetActive			( true );
	}
	private void GetBtnUI()
	{
		if ( m_Del != null )
		{
			m_Del();
		}
	}
}
