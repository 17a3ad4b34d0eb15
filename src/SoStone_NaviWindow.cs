/*
 * Shows one unit's stone counts, its 3D model, its skills and a scrolling list of places to get
 * its stones. The unit comes from GameData.SelectedUnit when it is owned, or otherwise from
 * GameData.SelectedUnsummonedUnit. BringIn hooks the touch handlers on first open and then builds
 * everything through set_UnitInfo. Later opens only refresh the stone count and name. Save_UI and
 * Load_UI keep the table ID and scroll position in GameData.UISaveQueue. The model and skill
 * textures load asynchronously through AssetManager callbacks and are released in backPopUp. For
 * unsummoned units, arrow buttons step through skins, redraw the page dots and reload the model.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoStone_NaviWindow : UIBase
{
	private UnitTableData			m_UnitTableData;
	private int						m_nUnitPieceNum;
	/// <summary>
	/// Stones needed for the next evolution step, or 0 once evolution is at its maximum.
	/// </summary>
	private int						m_nNeedPieceNum;
	
	public tk2dUIItem				m_TouchBoard;
		
	public TextLabel				m_UnitName;
	public tk2dSprite				m_UnitPlusNum;
	public tk2dSprite				m_UnitNameBack;
	public tk2dSprite				m_UnitType;
	public TextLabel				haveSoStoneText;
	public TextLabel				nextSoStoneText;
	public TextMesh					haveSoStoneCnt;
	public TextMesh					nextSoStoneCnt;
	
	private GameObject				m_UnitObj;
	private string					m_UnitAssetName;
	public Transform				m_UnitModelTr;
	public tk2dUIItem				m_TouchArea;
	
	/// <summary>
	/// Touch position from the previous drag step, so each update rotates by the movement since
	/// then.
	/// </summary>
	private Vector2					touchMovePos;
	private float					rotateSpeed = 30f;
	
	/// <summary>
	/// Star count passed to m_InfoUIStarObj; evolution 0 is shown as 3.
	/// </summary>
	private int						m_nEvolNum;
	public InfoUIStarObj			m_InfoUIStarObj;

	private StageData[]				m_DropStage;
	
	public GameObject				m_Navigation_Prefab;
	public List<Navigation_Obj>		m_aList;
	public tk2dUIScrollableArea		m_Scroll;
	private const float				START_Y	= 0f;
	/// <summary>
	/// Navigation rows go downward 60 units per index from START_Y.
	/// </summary>
	private const float				TERM_Y	= -60f;
	public Transform				m_NaviTr;

	//특성
	public tk2dUIItem[]				m_aSkillIcon;
	public tk2dUIItem[]				m_aSkillInfoIcon;
	public tk2dSpriteFromTexture[]	m_aSkillTexture;
	public tk2dSlicedSprite			m_SkillTitle;
	public GameObject				m_SkillTitleArrow;
	public TextMesh					m_SkillTitleName;
	public TextLabel				m_SkillTitleSub;
	private List<string>			m_SkillAssetName = new List<string>();
	
	// out
	public tk2dUIItem				m_Btn_Out;
	
	// skin
	public GameObject				m_skinBtnObjs;
	public tk2dUIItem				m_Btn_Left;
	public tk2dUIItem				m_Btn_Right;
	private List<UnitSkinTableData>	m_skinList;
	
	public Transform				m_PageTrans;
	public GameObject				m_pPageObj;
	private int						m_nStartSkinNum;
	private List<tk2dSprite>		m_pageSpriteList = new List<tk2dSprite>();
	private int						m_nSelectSkinNum;
	private Vector3					pagePos;

	private int						m_nNormalFontSize	= 25;
	private int						m_nSmallFontSize	= 20;

	/// <summary>
	/// Sprite names for the selected page dot and the other page dots.
	/// </summary>
	private string					skinOn	= "skin_3";
	private string					skinOff	= "skin_4";

	/// <summary>
	/// Set once the popup is dismissed, so skill texture callbacks that arrive afterward are
	/// ignored.
	/// </summary>
	private bool					m_bRelease;
	
	public override void BringIn()
	{
		base.BringIn();
		UIManager.instance.BringIn_PreUI();
		
		// Handlers are attached only on the first open, so reopening does not add duplicate
		// subscriptions.
		if( !m_bInit )
		{
			m_TouchArea.OnDown		+= touch_UnitDown;
			m_TouchArea.OnRelease	+= touch_UnitRelease;
			m_TouchBoard.OnClick	+= Touch_UnitBoard;
			
			// Skin btn
			m_Btn_Left.OnClickUIItem	+= TouchArrow;
			m_Btn_Right.OnClickUIItem	+= TouchArrow;
			
			//특성
			for( int n=0; n<m_aSkillIcon.Length; ++n )
			{
				m_aSkillIcon[n].OnDownUIItem	+= touch_SkillDown;
				m_aSkillIcon[n].OnRelease		+= touch_SkillRelease;
				m_aSkillInfoIcon[n].OnClickUIItem	+= Touch_SkillInfo;
			}
			
			m_Btn_Out.OnClick		+= OutEvent;
			
			haveSoStoneText.text	= TextData.UnitUIText[40];
			// Picks label 42 when no owned unit is selected and label 41 otherwise.
			nextSoStoneText.text	= TextData.UnitUIText[ (GameData.SelectedUnit == null) ? 42 : 41 ];
			
			m_bInit = true;
			set_UnitInfo();
		}
		else
		{
			// On a reopen only the stone count and the name are rebuilt; everything else stays as
			// set_UnitInfo left it.
			m_nUnitPieceNum	= UserMain.instance.get_UnitPiece( m_UnitTableData.tableID );
			
			haveSoStoneCnt.text	= TextData.FormatText( TextData.UnitUIText[1], m_nUnitPieceNum );

			TextData.commonStringBuilder.Length	= 0;
			// The name is the level text followed by the unit name, with level 0 for an unsummoned
			// unit.
			TextData.commonStringBuilder.AppendFormat( TextData.StatInfoText[0], string.Format( TextData.StatInfoText[16], ( GameData.SelectedUnit != null ) ? GameData.SelectedUnit.level : 0 ), m_UnitTableData.name );
			m_UnitName.textMesh.fontSize	= m_nNormalFontSize;
			m_UnitName.text	= TextData.commonStringBuilder.ToString();

			// If the name wraps onto two lines it is shown at the smaller font, and the text is
			// assigned again so the label lays out at that size.
			string[]	aLabel	= m_UnitName.text.Split( TextSize.charNewLine );
			if( aLabel.Length > 1 )		// 두줄
			{
				m_UnitName.textMesh.fontSize	= m_nSmallFontSize;
				m_UnitName.text	= TextData.commonStringBuilder.ToString();
			}
		}
	}
	
	/// <summary>
	/// Frees the model, the loaded skill textures and the star object when the popup is backed out.
	/// </summary>
	public override void backPopUp()
	{
		base.backPopUp();
		// 유닛
		release_UnitAsset();
		// skill
		release_SkillAsset();
		m_InfoUIStarObj.Release();
		m_bRelease = true;
	}
	
	/// <summary>
	/// Saves only the unit table ID and the scroll position; the rest is rebuilt from tables on
	/// load.
	/// </summary>
	public override void Save_UI()
	{
		List<int>	tempIdx	= new List<int>();
		tempIdx.Add( m_UnitTableData.tableID );
		m_SaveFormData	= new UISaveForm( m_uiInfoType, -1, SortType.Max, null, tempIdx, m_NaviTr.localPosition, null );
		GameData.UISaveQueue.Add( m_uiInfoType, m_SaveFormData );
	}
	
	public override void Load_UI()
	{
		// If the user owns a unit with the saved ID it becomes the selection; otherwise the ID is
		// treated as an unsummoned unit.
		if( UserMain.instance.get_UnitData( m_SaveFormData.IndexList[0] ) != null )
		{
			GameData.SelectedUnit = UserMain.instance.get_UnitData( m_SaveFormData.IndexList[0] );
		}
		else
		{
			GameData.SelectedUnit = null;
			GameData.SelectedUnsummonedUnit = m_SaveFormData.IndexList[0];
		}
		
		// The scroll position is restored before set_UnitInfo rebuilds the rows.
		m_NaviTr.localPosition = m_SaveFormData.ScrollPos;
		set_UnitInfo();
	}

	private void set_UnitInfo()
	{
		// Rows from a previous build are destroyed so rebuilding does not stack duplicates.
		if( m_aList.Count > 0 )
		{
			for( int i=0; i<m_aList.Count; ++i )
				Destroy( m_aList[i].gameObject );
			m_aList.Clear();
		}
		
		int		plusNum	= 0;
		int		UnitPlus	= 0;
		int		UnitUpgrade	= 0;
		
		// With nothing selected it returns after clearing the rows and leaves the other widgets as
		// they were.
		if( GameData.SelectedUnit == null && GameData.SelectedUnsummonedUnit == 0 )
		{
			return ;
		}

		if( GameData.SelectedUnit != null )
		{
			m_UnitTableData		= GameData.SelectedUnit.unitTableData;
			m_nUnitPieceNum		= GameData.SelectedUnit.piece;
			// Needs the entry for the next evolution, so a unit at evolution 2 reads table entry
			// 3.
			m_nNeedPieceNum		= ( GameData.SelectedUnit.evolutionNum < DefineClass.MAX_UNIT_EVOLUTION_NUM ) ? TableDataManager.instance.get_UnitEvolutionTableData( GameData.SelectedUnit.evolutionNum + 1 ).needPieceNum : 0;
			m_nEvolNum			= ( GameData.SelectedUnit.evolutionNum == 0 ) ? 3 : GameData.SelectedUnit.evolutionNum;
			UnitPlus			= GameData.SelectedUnit.level;
			UnitUpgrade			= GameData.SelectedUnit.upgradeNum;
			m_nSelectSkinNum	= GameData.SelectedUnit.useSkinNo;
		}
		else if( GameData.SelectedUnsummonedUnit != 0 )
		{
			m_UnitTableData		= TableDataManager.instance.get_UnitTable( GameData.SelectedUnsummonedUnit );
			m_nUnitPieceNum		= UserMain.instance.get_UnitPiece( GameData.SelectedUnsummonedUnit );
			m_nNeedPieceNum		= TableDataManager.instance.get_UnitEvolutionTableData(1).needPieceNum;
			m_nEvolNum			= 1;
			m_nSelectSkinNum	= 0;

			// Skin pages exist only for unsummoned units. The first dot is m_pPageObj itself and
			// the rest are clones spaced 24 apart, centred, so three skins sit at x = -24, 0 and
			// 24.
			m_skinList			= m_UnitTableData.getSkinList();
			m_pPageObj.SetActive( m_skinList.Count > 1 );
			if( m_skinList.Count > 1 )
			{
				pagePos.x	= (m_skinList.Count-1) * -12f;
				m_pPageObj.transform.localPosition	= pagePos;
				m_pageSpriteList.Add( m_pPageObj.GetComponent<tk2dSprite>() );

				for( int i=1; i<m_skinList.Count; ++i )
				{
					pagePos.x	+= 24f;
					GameObject	obj	= (GameObject)Instantiate( m_pPageObj );
					obj.transform.parent			= m_PageTrans;
					obj.transform.localPosition		= pagePos;
					m_pageSpriteList.Add( obj.GetComponent<tk2dSprite>() );
				}
			}
			updatePageSprite();
		}
		
		m_InfoUIStarObj.gameObject.SetActive( GameData.SelectedUnit != null );
		if( GameData.SelectedUnit != null )
			m_InfoUIStarObj.set_Start( m_nEvolNum );

		// Skin arrows appear only for an unsummoned unit that has skins.
		m_skinBtnObjs.SetActive( GameData.SelectedUnit == null && m_skinList != null && m_skinList.Count > 0  );
		
		load_UnitAsset( m_nSelectSkinNum );
		load_SkillAsset();
		
		haveSoStoneCnt.text	= TextData.FormatText( TextData.UnitUIText[1], m_nUnitPieceNum );
		nextSoStoneCnt.text	= TextData.FormatText( TextData.UnitUIText[1], m_nNeedPieceNum );
		
		m_UnitName.textMesh.fontSize	= m_nNormalFontSize;
		m_UnitName.text	= string.Format( TextData.StatInfoText[0], string.Format(TextData.StatInfoText[16], UnitPlus), m_UnitTableData.name );
		string[]	LabelStr = m_UnitName.text.Split( TextSize.charNewLine );
		if( LabelStr.Length > 1 )		// 두줄
		{
			m_UnitName.textMesh.fontSize	= m_nSmallFontSize;
			m_UnitName.text	= string.Format( TextData.StatInfoText[0], string.Format(TextData.StatInfoText[16], UnitPlus), m_UnitTableData.name );
		}
		
		// The plus badge shows 1 for upgrades 3, 5, 7 and 10, shows 2 for 8 and 11, and is hidden
		// for any other value.
		switch( UnitUpgrade )
		{
		case 3:
		case 5:
        case 7:
		case 10:
			plusNum = 1;
			break;
		case 8:
		case 11:
			plusNum = 2;
			break;
		}

		
		m_UnitPlusNum.gameObject.SetActive( plusNum > 0 );
		if( plusNum > 0 )
		{
			m_UnitPlusNum.SetSprite( TextData.getSpriteName( TextData.PlusNum, plusNum ) );
			m_UnitName.transform.localPosition		= new Vector3( 5f, 1f, -2f );
			// The badge sits just right of the name, at half the name's width plus 17.
			m_UnitPlusNum.transform.localPosition	= new Vector3( (m_UnitName.GetWidthSize() / 2f ) + 17f, -3f, 1f );
		}

		TextData.commonStringBuilder.Length	= 0;
		TextData.commonStringBuilder.AppendFormat( TextData.JobTypeIcon, (int)m_UnitTableData.attackType );
		m_UnitType.SetSprite( TextData.commonStringBuilder.ToString() );
		
		// Tints the name background by upgrade tier; 12 and values outside 1 to 11 leave the
		// colour unchanged.
		switch( UnitUpgrade )
		{
		case 1:
			m_UnitNameBack.color = new Color( (float)190/(float)255, (float)202/(float)255, (float)255/(float)255 );
			break;
		case 2:
		case 3:
			m_UnitNameBack.color = new Color( (float)34/(float)255, (float)161/(float)255, (float)0/(float)255 );
			break;
		case 4:
		case 5:
			m_UnitNameBack.color = new Color( (float)17/(float)255, (float)196/(float)255, (float)255/(float)255 );
			break;
		case 6:
		case 7:
		case 8:
			m_UnitNameBack.color = new Color( (float)166/(float)255, (float)71/(float)255, (float)255/(float)255 );
			break;
		case 9:
		case 10:
		case 11:
			m_UnitNameBack.color = new Color( (float)255/(float)255, (float)222/(float)255, (float)0/(float)255 );
			break;
		case 12:
			break;
		}
		
		// Shop rows come first and drop-stage rows follow, with one running index so row i sits at
		// y = -60*i.
		int	index	= 0;
		for( int i=0; i<m_UnitTableData.sellShopList.Count; ++i )
		{
			make_Navigation( m_UnitTableData.sellShopList[i], index++ );
		}
		for( int i=0; i<m_UnitTableData.dropStageList.Count; ++i )
		{
			make_Navigation( m_UnitTableData.dropStageList[i], index++ );
		}

		// With no shop or stage sources, a single row is built through the int overload with value
		// 0.
		if( index == 0 )
			make_Navigation( 0, index++ );

		// Content length is 80 per row plus 10, so three rows give 250.
		m_Scroll.ContentLength = (80 * m_aList.Count ) + 10;
		
		// Each skill slot's info button shows only when its skill table entry has isSkillView set;
		// aSkill needs at least as many entries as there are buttons.
		for( int i=0; i<m_aSkillInfoIcon.Length; ++i )
		{
			m_aSkillInfoIcon[i].gameObject.SetActive( TableDataManager.instance.get_SkillTableData( m_UnitTableData.aSkill[i] ).isSkillView );
		}
	}
	
	/// <summary>
	/// The three overloads build the same row and differ only in which setter fills it.
	/// </summary>
	private void make_Navigation( ShopType _data, int _idx )
	{
		GameObject	obj	= (GameObject)Instantiate( m_Navigation_Prefab );
		obj.transform.parent		= m_NaviTr;
		Transform objTransform = obj.transform;	objTransform.localScale = Vector3.one;
		objTransform.localPosition	= get_NaviPos( _idx );
		Navigation_Obj	data	= obj.GetComponent<Navigation_Obj>();
		data.set_ShopData( _data );
		data.set_Back( _idx );
		m_aList.Add( data );
	}
	private void make_Navigation( StageData _data, int _idx )
	{
		GameObject	obj	= (GameObject)Instantiate( m_Navigation_Prefab );
		obj.transform.parent		= m_NaviTr;
		Transform objTransform = obj.transform;	objTransform.localScale = Vector3.one;
		objTransform.localPosition	= get_NaviPos( _idx );
		Navigation_Obj	data	= obj.GetComponent<Navigation_Obj>();
		data.set_StageData( _data );
		data.set_Back( _idx );
		m_aList.Add( data );
	}
	private void make_Navigation( int _data, int _idx )
	{
		GameObject	obj	= (GameObject)Instantiate( m_Navigation_Prefab );
		obj.transform.parent		= m_NaviTr;
		Transform objTransform = obj.transform;	objTransform.localScale = Vector3.one;
		objTransform.localPosition	= get_NaviPos( _idx );
		Navigation_Obj	data	= obj.GetComponent<Navigation_Obj>();
		data.set_CustomizeData( MoneyType.SoStn, _data );
		data.set_Back( _idx );
		m_aList.Add( data );
	}
	
	/// <summary>
	/// Row 0 is at y=0 and row 2 at y=-120, all at z=-10.
	/// </summary>
	private Vector3 get_NaviPos( int _idx )
	{
		float posY	= START_Y + ( TERM_Y * _idx );
		return new Vector3( 0, posY, -10 );
	}
	
	private void OutEvent()
	{
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
	
	#region Unit Asset/model
	/// <summary>
	/// Drops the current model first. The asset name is assetID plus the skin index, added as
	/// numbers, so assetID 1000 with skin 2 loads "1002".
	/// </summary>
	private void load_UnitAsset( int nSkinIndex )
	{
		release_UnitAsset();
		
		m_UnitAssetName = ( m_UnitTableData.assetID + nSkinIndex ).ToString();
		AssetManager.instance.LoadUnit( m_UnitAssetName, unitLoadComDel );
	}
	
	private void release_UnitAsset()
	{
		// Skips release only until a model name has been set the first time.
		if( m_UnitAssetName != null )
		{
			Destroy( m_UnitObj );
			AssetManager.instance.ReleaseAsset( m_UnitAssetName );
		}
	}
	
	private void unitLoadComDel( string _name )
	{
		// Builds the GUI model under m_UnitModelTr, turned 180 degrees, once the asset has loaded.
		m_UnitObj	= UnitManager.instance.make_GUIUnit( _name, Vector3.zero, DefineClass.Rotate180.eulerAngles, m_UnitModelTr, TextData.GUILayer, false );
	}
	
	private void touch_UnitDown()
	{
		touchMovePos = m_TouchArea.Touch.position;
		// Per-frame rotation runs only while the touch is held; touch_UnitRelease unsubscribes it.
		tk2dUIManager.Instance.OnInputUpdate += touch_UnitUpdate;
	}
	
	private void touch_UnitRelease()
	{
		tk2dUIManager.Instance.OnInputUpdate -= touch_UnitUpdate;
	}
	
	private void touch_UnitUpdate()
	{
		if( m_UnitModelTr != null )
		{
			// The horizontal drag becomes a yaw step of previous minus current x, times deltaTime
			// and rotateSpeed: a 10-pixel drag at deltaTime 0.02 turns the model 6 degrees.
			touchMovePos	= touchMovePos - m_TouchArea.Touch.position;
			touchMovePos.y	= touchMovePos.x * Time.deltaTime * rotateSpeed;
			touchMovePos.x	= 0;
			
			m_UnitModelTr.Rotate( touchMovePos );
			
			touchMovePos	= m_TouchArea.Touch.position;
		}
	}
	#endregion
	
	private void load_SkillAsset()
	{
		for( int i=0; i<m_UnitTableData.maxSkillNum; ++i )
		{
			// Slots with skill ID 0 are empty and skipped; each texture arrives later through
			// skillLoadComDel.
			if( m_UnitTableData.aSkill[i] == 0 )
				continue;
			
			AssetManager.instance.LoadSkillTex( m_UnitTableData.aSkill[i], skillLoadComDel );
		}
	}
	
	private void release_SkillAsset()
	{
		for( int i=0; i<m_SkillAssetName.Count; ++i )
		{
			AssetManager.instance.ReleaseAsset( m_SkillAssetName[i] );
		}
	}
	
	private void skillLoadComDel( string _name )
	{
		if( m_bRelease || m_UnitTableData == null	)
			return;
		
		// Finds the slot whose texture path matches the loaded name, builds that slot's sprite and
		// records the name so release_SkillAsset can free it.
		for( int i=0; i<m_UnitTableData.maxSkillNum; ++i )
		{
			string	strName	= TextData.TextureAssetPath( MoneyType.SkTex, m_UnitTableData.aSkill[i] );
			if( strName.Equals( _name ) )
			{
				m_aSkillTexture[i].Create( tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_name), tk2dBaseSprite.Anchor.MiddleCenter, this.transform );
				m_SkillAssetName.Add(_name);
				break;
			}
		}
	}
	
	private void Touch_SkillInfo( tk2dUIItem _itemObj )
	{
		for( int i=0; i<m_aSkillInfoIcon.Length; ++i )
		{
			if( _itemObj == m_aSkillInfoIcon[i] )
			{
				GameData.SelectedSkillIDX	= m_UnitTableData.aSkill[i];
				// Closes every open UI before opening the skill info window for the chosen slot.
				UIManager.instance.Dismiss_AllUI();
				UIManager.instance.addUIMenu( UI_InfoType.Skill_InfoWindow );
				break;
			}
		}
	}
	
	private void touch_SkillDown( tk2dUIItem _skill )
	{
		// Falls back to slot 0 if the touched item matches no icon.
		int		idx	= 0;	
		for( int i=0; i<m_aSkillIcon.Length; ++i )
		{
			if( _skill == m_aSkillIcon[i] )
			{
				idx	= i;
			}
		}
		
		SkillTableData	sTD	= TableDataManager.instance.get_SkillTableData( m_UnitTableData.aSkill[idx] );
		m_SkillTitle.gameObject.SetActive( true );
		m_SkillTitleName.text	= sTD.skillName;
		m_SkillTitleSub.text	= sTD.get_InfoText( 1, idx );
		
		// The tooltip grows with its sub text, and the arrow moves 100 per slot, so slot 2 puts it
		// at x=-20.
		m_SkillTitle.dimensions					= new Vector2( 560f, m_SkillTitleSub.GetHeightSize() + 80f );
		m_SkillTitleArrow.transform.localPosition	= new Vector3( -220f + (100*idx), -9f, 0f );
		m_SkillTitleName.transform.localPosition	= new Vector3( -255f, m_SkillTitleSub.GetHeightSize() + 45f, -1f) ;
		m_SkillTitleSub.transform.localPosition		= new Vector3( -255f, m_SkillTitleSub.GetHeightSize() + 15f, -1f );
	}
	
	private void touch_SkillRelease()
	{
		m_SkillTitle.gameObject.SetActive( false );
	}
	
	private void Touch_UnitBoard()
	{
		// The board request uses the unsummoned ID unless an owned unit is selected.
		UnitBoardMain.instance.nTableID	= GameData.SelectedUnsummonedUnit;
		if( GameData.SelectedUnit != null )
		{
			UnitBoardMain.instance.nTableID	= GameData.SelectedUnit.unitTableID;
		}
		NetManager.instance.Send_UnitBoardList( UnitBoardMain.instance.nTableID, UnitBoardMain.instance.reciveBoardData );
	}
	
	private void updatePageSprite()
	{
		// The left arrow hides on the first skin and the right arrow on the last; dot sprites
		// change only when there is more than one page.
		m_Btn_Left.gameObject.SetActive( m_nSelectSkinNum > 0  );
		m_Btn_Right.gameObject.SetActive( m_pageSpriteList.Count > 1 && m_nSelectSkinNum < (m_pageSpriteList.Count-1)  );
		
		if( m_pageSpriteList.Count > 1 )
		{
			for( int i=0; i<m_pageSpriteList.Count; ++i )
			{
				m_pageSpriteList[i].SetSprite( (i == m_nSelectSkinNum) ? skinOn : skinOff );
			}
		}
	}

	private void TouchArrow( tk2dUIItem _item )
	{
		// Steps the skin index and wraps around: stepping past the last skin returns to 0, and
		// stepping below 0 goes to the last.
		m_nSelectSkinNum	+= ( m_Btn_Right == _item ) ? 1 : -1;
		
		if( m_nSelectSkinNum >= m_skinList.Count )
		{
			m_nSelectSkinNum	= 0;
		}
		else if( m_nSelectSkinNum < 0 )
		{
			m_nSelectSkinNum	= m_skinList.Count - 1;
		}
		
		updatePageSprite();
		load_UnitAsset( m_nSelectSkinNum );
	}
}
