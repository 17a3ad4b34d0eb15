/*
 * Tutorial screen where the player picks one unit in each of three steps and then sends the three
 * picks to the server. StepIdx runs from 0 to 3. In steps 0 to 2 the screen shows the two
 * candidates from UnitSelectLst; Touch_Select moves the chosen icon into SelectLst and advances,
 * and Touch_Back undoes the last pick. At StepIdx 3 the start button sends the table IDs. SetUnit
 * drives the detail panel, loading the 3D model asynchronously and filling four skill icons, while
 * Update lets the player drag to rotate the model or tap it to play a random animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SetMemberMonUI : UIBase 
{
	public TextMesh			TitleStepText;
	public TextMesh			NameText;
	public TextLabel		UnitInfoText;
	public GameObject[]		JobCheckImgLst;
	public Transform		BtnParent;
	public tk2dUIItem		SelectBackBtn;			// 선택 취소.
	public tk2dUIItem		SelectOkBtn;			// 선택 완료.
	public tk2dUIItem		StartBtn;				// 선택 완료.
	public Transform		UnitModelParent;
	public TextMesh[]		ListUnitName;
	public Transform[]		ListUnitIcon;
	public Transform		SelectIcon;
	public Transform		SkillIconParent;

	public tk2dSprite		m_UnitType;

	public tk2dUIScrollableArea	m_ScrollArea;

	/// <summary>
	/// Created once in BringIn, four in a row 120 units apart; every loop over this array assumes
	/// exactly four entries.
	/// </summary>
	Unit_SkillIconObj[]		SkillObjLst = new Unit_SkillIconObj[4];

	List<Unit_IconObj>		UnitIconLst = new List<Unit_IconObj>();
	/// <summary>
	/// Chosen icon for each step, indexed by StepIdx at the time of choosing; Touch_Back destroys
	/// the entry of the step it returns to.
	/// </summary>
	Unit_IconObj[]			SelectLst = new Unit_IconObj[3];
	int						StepIdx;
	UnitTableData			SelectUnit;
	string					m_UnitAssetName;
	GameObject 				m_UnitObj;

	public tk2dSlicedSprite		m_SkillTitleBack;
	public TextMesh				m_SkillTitleName;
	public TextLabel			m_SkillTitleSub;

	/// <summary>
	/// STEP_1 = 전사 힐러, STEP_2 = 궁 마 닌자, STEP_3 = 힐러 출전
	/// </summary>
	static int [,] UnitSelectLst = new int[,] 
	{ 
		{1,29},	//Step1	전사  힐러
		{26,30},//Step2	궁마  닌자
		{37,39}	//Step3 힐러 출전
	};

	/// <summary>
	/// One more than the highest step whose tutorial has been triggered, so SetStepUI starts each
	/// step's tutorial only the first time that step is reached.
	/// </summary>
	public int				TutoStep;

	float					m_TitleHei = 45f;
	Vector3					m_TextPos = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		SelectBackBtn.OnClick += Touch_Back;
		SelectOkBtn.OnClick += Touch_Select;
		StartBtn.OnClick += Touch_Select;
	}

	public override void BringIn()
	{
		base.BringIn();
		
		UIManager.instance.hide_BotBtn(true);
		UIManager.instance.hide_TopUI(true);
		
		if( m_bInit == false )
		{
			m_bInit = true;

			GameObject resObj1 = Resources.Load("UI_RH/ListItem/Unit_SkillIconObj" ) as GameObject;
			for( int i = 0 ; i < 4 ; ++i )
			{
				GameObject _obj = Instantiate( resObj1 ) as GameObject;
				Transform _transform = _obj.transform;
				_transform.parent = SkillIconParent;
				_transform.localScale = Vector3.one;
				_transform.localPosition = new Vector3( 120f * i, 0f, -1f );
				SkillObjLst[i] = _obj.GetComponent<Unit_SkillIconObj>();
			}
			
			SetUnit(null);
			SetStepUI();
			Set_BtnActive();

			Chatting_LobbyText.instance.EnableRopRightChat( false );
		}
	}

	void AllRelease()
	{
		UnitIconRelese();
		Delete_Unit3dModel();
		Delete_SkillAsset();

		for( int i = 0 ; i < SelectLst.Length ; ++i )
		{
			if( SelectLst[i] != null )
			{
				SelectLst[i].Release();
				SelectLst[i] = null;
			}
		}		
	}

	void set_SkillTitle( bool _on, Unit_SkillIconObj _obj )
	{
		m_SkillTitleBack.gameObject.SetActive( _on );
		if( _on )
		{
			// Position of the hovered icon in SkillObjLst, passed to get_InfoText as the skill
			// slot.
			int TableIdx = 0;
			for( int i = 0 ; i < 4 ; ++i )
			{
				if( SkillObjLst[i] == _obj )
				{
					TableIdx = i;
					break;
				}
			}

			m_SkillTitleName.text = string.Format( TextData.StatInfoText[2], _obj.SkillData.skillName, 1 );

			string infostr = _obj.SkillData.get_InfoText( 1, TableIdx );
			m_SkillTitleSub.text = infostr;
			float height = m_SkillTitleSub.GetHeightSize();

			// The name sits 20 units above the measured info text and the background is 80 units
			// taller than the text, so the tooltip grows with the description.
			m_SkillTitleName.transform.localPosition = m_SkillTitleSub.transform.localPosition + new Vector3( 0f, height + 20f, 0f );

			//배경 크기 조정.
			m_SkillTitleBack.dimensions = new Vector2( 400f, height + 80f );

			// 위치 조정
			m_SkillTitleBack.transform.localPosition = new Vector3( _obj.transform.localPosition.x - 325f, _obj.transform.localPosition.y - 205f, -1100f );
		}
	}

	void SetStepUI()
	{
		// StepIdx 3 is clamped to 2, so after the last pick the title still reads step 3 while the
		// check images show all finished steps.
		int step = StepIdx;
		if( step >= 3 )
			step = 2;

		for( int i = 0 ; i < JobCheckImgLst.Length ; ++i )
		{
			JobCheckImgLst[i].SetActive( i < StepIdx );
		}

		TitleStepText.text = string.Format(TextData.UserInfoText[13], step+1);
		// Candidate icons are rebuilt only during steps 0 to 2; after the last pick the previous
		// candidates stay on screen.
		if( (int)StepIdx <= 2 )
		{
			UnitIconRelese();

			for( int i = 0 ; i<2 ; ++i )
			{
				int index = UnitSelectLst[(int)StepIdx, i];
				ListUnitName[i].text = TableDataManager.instance.Dic_UnitTable[index].name;
				Unit_IconObj _obj = make_SelectedUnitIcon( new UnitData( index, 0 ), ListUnitIcon[i], Touch_UnitIcon );
				UnitIconLst.Add( _obj );
			}
			
			if( StepIdx >= TutoStep )
			{
				TutoStep = StepIdx + 1;
				string tutoName = "select_unit_"+TutoStep;

				if( TutoManager.instance.IsPlay == true )
				{
					TutoManager.instance.TutoLvUpCheck( tutoName );
				}
				else
				{
					TutoManager.instance.TutoStoryStartCheck( tutoName );
				}
			}
		}
	}
	
	void UnitIconRelese()
	{
		foreach( Unit_IconObj _obj in UnitIconLst )
		{
			_obj.Release();
			Destroy( _obj.gameObject );
		}

		UnitIconLst.Clear();
	}
	
	Unit_IconObj make_SelectedUnitIcon( UnitData _data, Transform _UnitIconTr, UnitIcon_ClickDel _del )
	{
		Unit_IconObj _UnitObj = UIManager.instance.MakeUnitIconObj( _UnitIconTr, DefineClass.gUIZFrontPos );
		_UnitObj.set_UnitData( _data, _del );
		_UnitObj.m_Mask2.SetActive(false);
		return _UnitObj;
	}

	void SetUnit( UnitTableData _unit )
	{

		// Clamped as in SetStepUI, so a null argument at StepIdx 3 still resolves to a unit from
		// the last row.
		int step = StepIdx;
		if( step >= 3 )
			step = 2;

		if( _unit == null )
			_unit = TableDataManager.instance.get_UnitTable( UnitSelectLst[step,0] );

		if( SelectUnit != _unit )
		{
			SelectUnit = _unit;
			
			if( (int)StepIdx < 3 )
			{
				Delete_Unit3dModel();
				Delete_SkillAsset();

				if( _unit == null )
				{
					NameText.text = string.Empty;
					UnitInfoText.text = string.Empty;
					
					SelectIcon.gameObject.SetActive( false );
					
					for( int i = 0 ; i < 4 ; ++i )
					{
						SkillObjLst[i].gameObject.SetActive( false );
					}
				}
				else
				{
					NameText.text = _unit.name;
					UnitInfoText.text = TextData.UnitIInfoText[_unit.tableID];

					m_UnitAssetName = SelectUnit.assetID.ToString();
					// The model arrives later through unitLoadComDel, which drops any result whose
					// name no longer matches m_UnitAssetName.
					AssetManager.instance.LoadUnit( m_UnitAssetName, new assetLoadCompleteDel( unitLoadComDel ) );
					
					float height = UnitInfoText.renderer.bounds.size.y;
					
					// If the text and title fit, the text goes just below center; otherwise it is
					// aligned to the top of the visible area. With a visible length of 300, a text
					// height of 400 gives y = 150 - 45 - 200 = -95, and a height of 100 gives
					// -22.5.
					if( m_ScrollArea.VisibleAreaLength > (height + m_TitleHei) )
					{
						m_TextPos.y = -m_TitleHei / 2f;
					}
					else
					{
						m_TextPos.y = (m_ScrollArea.VisibleAreaLength / 2f) - m_TitleHei - (height / 2f);
					}
					
					UnitInfoText.transform.localPosition = m_TextPos;
					
					m_ScrollArea.ContentLength = height + m_TitleHei + 5f;
					m_ScrollArea.Value = 0f;
					
					for( int i = 0 ; i < 2 ; ++i )
					{
						if( UnitSelectLst[step,i] == _unit.tableID )
						{
							SelectIcon.gameObject.SetActive( true );
							SelectIcon.position = ListUnitIcon[i].transform.position + new Vector3( 0f, 0f, -3f );
						}
					}
					
					for( int i = 0 ; i < 4 ; ++i )
					{
						SkillObjLst[i].gameObject.SetActive( true );
						SkillObjLst[i].SetSkill( _unit, i, set_SkillTitle );
					}

					m_UnitType.SetSprite( "Hero_JobType_" + ((int)_unit.attackType) );
				}
			}
		}
		
		StartBtn.gameObject.SetActive( StepIdx >= 3 );
	}
	
	void Set_BtnActive()
	{
		// Back appears from the second step on, and OK only while a unit is chosen and picks
		// remain. The button row is shifted to 226, 389 or 310 depending on which buttons are
		// shown.
		bool _backBtn = StepIdx > 0;
		SelectBackBtn.transform.parent.gameObject.SetActive( _backBtn );
		
		bool _okBtn = SelectUnit != null && (int)StepIdx < 3;
		SelectOkBtn.transform.parent.gameObject.SetActive( _okBtn );
		
		float xPos = 0;
		if( !_backBtn && _okBtn )
		{
			xPos = 226f;
		}
		else if( _backBtn && !_okBtn )
		{
			xPos = 389f;
		}
		else
		{
			xPos = 310f;
		}
		
		BtnParent.localPosition = new Vector3( xPos, BtnParent.localPosition.y, BtnParent.localPosition.z );
	}

	void unitLoadComDel( string _name )
	{
		// Ignores a load that finished after the user had already moved to another unit.
		if( _name != m_UnitAssetName )
			return;

		if( m_UnitObj != null )
			Destroy( m_UnitObj );

		m_UnitObj = UnitManager.instance.make_GUIUnit( _name, Vector3.zero, new Vector3( 0f, 180f, 0f ), UnitModelParent, TextData.GUILayer, false );
		if( Main.instance.isLowModeOption == false && m_UnitObj != null )
		{
			SkinnedMeshRenderer skin = m_UnitObj.GetComponentInChildren<SkinnedMeshRenderer>();
			if( skin != null )
				skin.quality = SkinQuality.Bone4;
		}
		
		if( m_UnitObj != null )
		{
			Animation ani = m_UnitObj.GetComponentInChildren<Animation>();
			if( ani != null )
			{
				ani.CrossFadeQueued( TextData.Unit_AniName[1] );
			}
			
			m_UnitObj.GetComponent<CharacterController>().enabled = true;
			m_UnitObj.tag = TextData.HERO;
		}
	}

	void Delete_Unit3dModel()
	{
		// Releases the loaded asset as well as the instance, and clears the name so that a late
		// load callback for it is ignored.
		if( string.IsNullOrEmpty( m_UnitAssetName ) == false )
		{
			AssetManager.instance.ReleaseAsset( m_UnitAssetName );
			m_UnitAssetName = string.Empty;
		}

		if( m_UnitObj != null )
		{
			Destroy(m_UnitObj);
			m_UnitObj = null;
		}
	}

	void Delete_SkillAsset()
	{
		for( int i = 0; i < 4 ; ++i )
		{
			if( SkillObjLst[i] != null )
			{	
				SkillObjLst[i].Release();
			}
		}
	}
	
	void Touch_Select()
	{
		if( SelectUnit == null )
			return;
		
		if( (int)StepIdx < 3 )
		{
			// Copies the chosen candidate icon into the current step's job check slot, then
			// animates it over 0.5 seconds to 0.7 scale and to position (0, 0, -5).
			for( int i = 0 ; i < UnitIconLst.Count ; ++i )
			{
				if( UnitIconLst[i].tableID == SelectUnit.tableID )
				{
					Unit_IconObj _obj = make_SelectedUnitIcon( new UnitData( SelectUnit.tableID, 0 ), JobCheckImgLst[StepIdx].transform.parent, null );
					GameObject obj = _obj.gameObject;
					float time = 0.5f;
					obj.transform.position = UnitIconLst[i].transform.position + new Vector3( 0f, 0f, -5f  );
					TransManager.instance.Get( obj, true ).Scale.set( Vector3.one * 0.7f, time );
					TransManager.instance.Get( obj, true ).position.set( new Vector3( 0f, 0f, -5f ), time );

					SelectLst[StepIdx] = _obj;
					break;
				}
			}
			
			// After advancing, SetUnit(null) shows the first candidate of the new step, clamped to
			// the last row once all three picks are made.
			StepIdx++;
			SetUnit( null );
			SetStepUI();
		}
		else
		{
			string str = string.Empty;
			// Joins the three table IDs with commas, so IDs 1, 26 and 37 give "1,26,37".
			for( int i = 0 ; i < SelectLst.Length ; ++i )
			{
				if( str != string.Empty )
					str += ",";

				str += SelectLst[i].tableID.ToString();
			}
			
			NetManager.instance.Send_SetMemberMon( str, Recive_SetMemberMon );
		}
		
		Set_BtnActive();
	}
	
	void Touch_Back()
	{
		if( (int)StepIdx <= 0 )
			return;
		
		StepIdx--;
		// Because StepIdx is decremented first, the pick destroyed is the one made in the step
		// being returned to.
		if( SelectLst[StepIdx] != null )
		{
			SelectLst[StepIdx].Release();
			Destroy( SelectLst[StepIdx].gameObject );
			SelectLst[StepIdx] = null;
		}
		
		SelectUnit = null;
		
		SetUnit( null );
		SetStepUI();
		Set_BtnActive();
	}
	
	/// <summary>
	/// Server reply: stores the units, marks the tutorial choice as done, saves the three picks as
	/// a party, rebuilds the UI and re-enables the lobby chat that BringIn turned off.
	/// </summary>
	void Recive_SetMemberMon( Dictionary<string, object> _data )
	{
		UserMain.instance.set_UnitData( _data );

		TutoManager.instance.Set_TutoFlag( TutoBitFlag.TUTO_CHOICE_MONLST );

		List<int> monLst = new List<int>();
		for( int i = 0 ; i < SelectLst.Length ; ++i )
		{
			monLst.Add( SelectLst[i].tableID );
		}
		UserMain.instance.set_PartyInfo( DungeonType.Normal, 65, monLst);

		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
		UIManager.instance.refreshMenuControl();
		
		TutoManager.instance.TutoStoryStartCheck( "select_unit_end" );

		Chatting_LobbyText.instance.EnableRopRightChat( true );
	}

	void Touch_UnitIcon( Unit_IconObj _obj )
	{
		SetUnit( _obj.m_Data.unitTableData );
	}

	GameObject m_selectUnitObj;
	Transform m_selectUnitTrans;
	bool	touchMoveOn = false;
	void Update()
	{
		// Touch input is ignored only when this is not the current UI and a popup is open.
		if( UIManager.instance.NowUiBase() != this && PopUpManager.instance.get_PopNum() > 0 )
		{
			m_selectUnitObj = null;
			return;
		}
		
		if( Input.GetMouseButtonDown( 0 ) )
		{
			// A press selects a unit under the GUI camera only when checkUIEvent allows it, and
			// then starts forwarding input to TouchMoveUpdate.
			if( CameraManager.instance.checkUIEvent( Input.mousePosition ) == true )
				m_selectUnitObj = CameraManager.instance.check_TouchUnit( CameraManager.instance.GUICamera, 5000f, TeamType.Max );
			else
				m_selectUnitObj = null;
			
			if( m_selectUnitObj != null )
			{
				m_selectUnitTrans = m_selectUnitObj.transform;
				
				touchMoveOn = true;
				tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
			}
		}
		else if( Input.GetMouseButtonUp(0) )
		{
			if( m_selectUnitObj != null )
			{
				Animation ani = m_selectUnitObj.GetComponentInChildren<Animation>();
				
				if( ani != null )
				{
					// Random.Range with integers excludes the upper bound, so one of animations 12
					// to 14 plays, followed by the clip at index 1.
					int ranIdx = UnityEngine.Random.Range( 12, 15 );
					
					string strName = TextData.Unit_AniName[ranIdx];
					if( ani.GetClip( strName ) != null )
					{
						ani.Play( strName );
						
						ani.PlayQueued( TextData.Unit_AniName[1] );
					}
				}
			}

			if( touchMoveOn == true )
			{
				tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
			}
		}
	}
       
	void TouchMoveUpdate()
	{
		float rotAxis = 0f;
		
		// The first touch's horizontal movement, or the mouse X axis when there are no touches, is
		// negated and multiplied by 10 to give degrees around the vertical axis.
		if (Input.touchCount > 0) 
		{
			rotAxis = -Input.touches[0].deltaPosition.x;
		} 
		else 
		{
			rotAxis = -Input.GetAxis( TextData.MouseX );
		}
		
		if ( rotAxis != 0f ) 
		{
			m_selectUnitTrans.rotation *= Quaternion.AngleAxis (rotAxis * 10f, Vector3.up);
			
			// Any rotation clears the selected object, so releasing after a drag plays no tap
			// animation.
			m_selectUnitObj = null;
		}
	}
}
