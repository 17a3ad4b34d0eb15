/*
 * Main tap-skill screen. On first BringIn it fills the static texts, creates the tap skill and
 * special skill rows from prefabs, and registers tutorial targets. Every BringIn ends with
 * refreshValue, which updates the point display and every row. The reset button opens a
 * confirmation dialog; a Yes answer sends a reset request, and the reply clears tap data and
 * refreshes the screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_TapMain : UIBase 
{
	public TextReSize	m_haveTapPointTitle;
	public TextMesh		m_haveSkPoint;
	public TextLabel	m_tapPointInfoText;
	public TextLabel	m_spSkTitleText;
	public TextLabel	m_spSkInfoText;

	Object						m_pListObj;
	List<TapSkillListItem>		m_TapTypeItemList = new List<TapSkillListItem>();
	List<TapSpSkillListItem>	m_SpSkillItemList = new List<TapSpSkillListItem>();
	
	Vector3						m_mylistPos;

	public Transform			m_AtkSkillListTrans;
	public tk2dUIScrollableArea m_tapSpSkillScrollList;
	public Transform			m_spSkillListTrans;
	public tk2dUIItem			m_resetBtn;

	
	public override void BringIn()
	{
		base.BringIn();

		UIManager.instance.SetTopUserKind( TopUIType.GoBell_Gold_WtBell );
		UIManager.instance.hide_BotBtn( true );

		// m_bInit makes the one-time setup (texts, handlers, row creation) run only once, even
		// though BringIn is called each time the screen opens.
		if( !m_bInit )
		{
			m_haveTapPointTitle.text	= TextData.GlovalText[53];
			m_tapPointInfoText.text	= TextData.GlovalText[50];

			m_spSkTitleText.text	= TextData.GlovalText[45];
			m_spSkInfoText.text		= TextData.GlovalText[51];

			// The label stores the wrapped text, so splitting on newlines counts the rendered
			// lines; more than three use font size 17.
			string[] _txtSplit = m_spSkInfoText.text.Split( TextSize.charNewLine );
			if( _txtSplit.Length > 3 )
			{
				m_spSkInfoText.textMesh.fontSize = 17;
			}

			m_resetBtn.OnClick += TouchResetBtn;
			
			
			makeList();

			m_bInit = true;

			if( TutoManager.instance.Get_TutoFlagCheck( TutoBitFlag.TUTO_FIRST_TAB_UI ) )
			{
				// Sent only when the tutorial flag check passes; the reply updates the user's
				// flags and may start the tutorial story.
				NetManager.instance.Send_SetTabUI( 524288 , ReceiveFirstTapUI );
			}

			// Tutorial step ids 40 and 42 point at the point display and the special skill title.
			TutoManager.instance.BtnAdd( 40 , m_haveSkPoint.gameObject );
			TutoManager.instance.BtnAdd( 42 , m_spSkTitleText.gameObject );
		}

		refreshValue();
	}


	void ReceiveFirstTapUI( Dictionary<string, object> _data )
	{
		JsonDecode.CheckDecode( ref UserMain.instance.m_TtlFlg , JsonKey.TtlFlg , _data );

		TutoManager.instance.TutoStoryStartCheck( "tap_ui_first_join" );
	}

	public override void refreshValue()
	{
		base.refreshValue();

		// The point display is formatted with StatInfoText[11] from the current tap points and the
		// player level.
		m_haveSkPoint.text = TextData.FormatText( TextData.StatInfoText[11] , TapManager.instance.haveTapPoint , UserMain.instance.playerLv );

		int _i=0;
		for( _i= 0 ; _i < m_TapTypeItemList.Count ; ++_i )
		{
			m_TapTypeItemList[_i].updateData();
		}

		for( _i= 0 ; _i < m_SpSkillItemList.Count ; ++_i )
		{
			m_SpSkillItemList[_i].updateData();
		}
	}


	public override void backPopUp()
	{
		base.backPopUp();
	}


	void makeList()
	{
		m_mylistPos = new Vector3( 0.0f, 0.0f+ 132, 0.0f);

		m_pListObj = Resources.Load("UI_RH/TapUI/TapSkillListItem");

		// One row is created for each TapType from TapDmg while its numeric value is below 4,
		// spaced 132 units down from y 132.
		for( TapType _type = TapType.TapDmg ; (int)_type < 4 ; ++_type )
		{
			GameObject obj = Object.Instantiate(m_pListObj) as GameObject;
			obj.transform.parent = m_AtkSkillListTrans;
			obj.transform.localPosition = m_mylistPos;
			TapSkillListItem _item = obj.GetComponent<TapSkillListItem>();
			_item.setTapData( TableDataManager.instance.get_TapSkillTableData((int)_type ) );
			m_TapTypeItemList.Add( _item );

			m_mylistPos.y -= 132;
		}

		// Assumes at least three tap rows exist; the third row's level-up button is tutorial
		// target 41.
		TutoManager.instance.BtnAdd( 41 , m_TapTypeItemList[ 2 ].m_tapLvUpBtn.gameObject );

		m_mylistPos = new Vector3( 0.0f, 0.0f+ 100, 0.0f);

		m_pListObj = Resources.Load("UI_RH/TapUI/TapSpSkillListItem");

		// Special skill rows follow the dictionary's enumeration order, spaced 125 units down from
		// y 100.
		foreach( KeyValuePair<int ,TapSpSkillTableData> _data in TableDataManager.instance.Dic_TapLimitSkTableData )
		{
			GameObject obj = Object.Instantiate(m_pListObj) as GameObject;
			obj.transform.parent = m_spSkillListTrans;
			obj.transform.localPosition = m_mylistPos;
			TapSpSkillListItem _item = obj.GetComponent<TapSpSkillListItem>();
			_item.setTapData( _data.Value );
			m_SpSkillItemList.Add( _item );
			
			m_mylistPos.y -= 125;
		}

		// Scroll length matches the 125-unit row spacing plus 30 units of padding.
		m_tapSpSkillScrollList.ContentLength = 125 * TableDataManager.instance.Dic_TapLimitSkTableData.Count + 30;;

	}

	void TouchResetBtn()
	{
		// Reset is offered only when current tap points are below the player level; with level 20
		// and 20 points, nothing happens.
		if( TapManager.instance.haveTapPoint < UserMain.instance.playerLv )
		{
			PopUpManager.instance.addPopDialog( PopUpUI.NormalPop , new PopupData(  PopupType.Choise, null , TextData.PopUpText[10] ,resetPopResult ) );
		}
	}


	void resetPopResult( PopResult res , object o )
	{
		if( res == PopResult.Yes )
		{
			NetManager.instance.Send_LearnTapSkill( TapManager.instance.getResetTapInfo() , reciveResetTapSkill );
		}
	}


	void reciveResetTapSkill( Dictionary<string, object> _pData )
	{
		// Local tap data is cleared with null before the screen redraws from TapManager.
		TapManager.instance.set_TapData( null );
		refreshValue();
	}

}
