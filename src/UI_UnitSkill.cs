/*
 * Lists the selected unit's skills as scrollable skill objects and shows a tooltip for whichever
 * one reports itself as on. Initialize builds the objects only while the list is empty, and
 * Release empties it again. Refresh re-binds the list to the currently selected unit and spots an
 * upgrade of the same unit, so that the newly usable skill can be marked. From player level 5,
 * Update keeps the skill point timer text current, recalculates each skill's possible level-ups
 * when skill points or gold change, and shows the buy button only when skill points are zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UI_UnitSkill : UI_UnitMainBase
{

	private const float StartY = 160.0f;
	private const float TermY = 112.0f;
	private UnitData m_UnitData;
	private List<Unit_SkillObj> m_SkillList = new List<Unit_SkillObj>();

	public GameObject m_SkillObj_Prefab;
	public tk2dUIScrollableArea m_Scroll;
	public Transform m_ScrollTr;
	public TextLabel m_SkillText;
	public tk2dUIItem m_SkPoBuyBtn;

	//스킬 info
	public tk2dSlicedSprite m_SkillTitleBack;
	public TextMesh m_SkillTitleName;
	public TextLabel m_SkillTitleSub;
	public GameObject m_SkillUpTextObj;
	public TextMesh m_SkillUpText;
	public Transform m_ArrowTr;


	/// <summary>
	/// The upgrade number seen at the last Refresh, compared against the unit's current value to
	/// detect an upgrade.
	/// </summary>
	int m_CurrentUpgradeNum;
	long m_nSkPo;
	long m_nGold;
	float SkPoUpdateTimer = 0;
	/// <summary>
	/// Set by set_SkPoText; while false, Update does nothing.
	/// </summary>
	bool bUpdateFlag = false;

	/// <summary>
	/// Lowest y the tooltip's bottom edge may reach, used as -300.
	/// </summary>
	float maxY = 300;

	/// <summary>
	/// Shared position buffers; get_Position and set_SkillTitle overwrite one component of a buffer
	/// and then use it.
	/// </summary>
	Vector3 arrowPos = new Vector3( -7,0,0);
	Vector3 listPos = new Vector3(0,0,-15);
	void Start()
	{
		m_SkPoBuyBtn.OnClick += PopUpManager.instance.SkPoBuyBtnEvent;
	}
	
	//--------------------------------------------------------------------------------
	// 초기화..
	//--------------------------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();

		// Skill objects are made only once, while the list is empty; Release clears it so the next
		// Initialize rebuilds them for the selected unit.
		if( m_SkillList.Count == 0 )
		{
			m_UnitData = GameData.SelectedUnit;
			m_CurrentUpgradeNum = m_UnitData.upgradeNum;
			set_SkillObj();
		}
		Refresh();
	}
	
	//--------------------------------------------------------------------------------
	// 해제..
	//--------------------------------------------------------------------------------
	public override void Release()
	{
		base.Release();
		// Each object is released before the list is cleared, going from the last to the first.
		for( int i=m_SkillList.Count-1; 0<=i; --i )
		{
			m_SkillList[i].Release();
		}
		m_SkillList.Clear();
	}
	
	//--------------------------------------------------------------------------------
	// 갱신..
	//--------------------------------------------------------------------------------
	public override void Refresh()
	{
		bool bUnitUpgraded = false;
		if( m_UnitData != null )
		{
			// An upgrade is assumed only when the same unit type is still selected and its upgrade
			// number differs from the stored one; for example, a stored 2 against a current 3.
			bUnitUpgraded = m_UnitData.unitTableID == GameData.SelectedUnit.unitTableID && m_UnitData.upgradeNum != m_CurrentUpgradeNum;
		}

		bool bOpen = false;
		m_UnitData = GameData.SelectedUnit;
		m_CurrentUpgradeNum = m_UnitData.upgradeNum;
		set_SkPoText( );

		for( int i=0; i<m_SkillList.Count; ++i )
		{
			// List entry i counts as open when i is below the unit's owned skill count.
			bOpen = ( i < m_UnitData.haveSkillNum );
			m_SkillList[i].refresh();
			// On an upgrade, only the entry at index get_UseSkillNum() - 1 gets the second flag
			// set.
			m_SkillList[i].check_SkillOpen( bOpen,  ( bUnitUpgraded && (i == (m_UnitData.get_UseSkillNum() - 1 ) ) ) );
		}
	}

	void Update()
	{
		if (bUpdateFlag) {

			SkPoUpdateTimer += Time.deltaTime;
			// The timer text is rewritten every half second, not every frame.
			if (SkPoUpdateTimer >= 0.5f)
			{
				SkPoUpdateTimer = 0;
				m_SkillText.text = UserMain.instance.SkPoTimer();
			}

			// Level-ups are recalculated only when skill points or gold differ from the cached
			// values, and the cache is then updated.
			if (m_nSkPo != UserMain.instance.playerPoint(MoneyType.SkPo) || 
			    m_nGold != UserMain.instance.playerPoint(MoneyType.Gold)) {
				for (int i = 0; i < m_SkillList.Count; ++i) {
					m_SkillList[i].calc_SkillMaxUp ();
				}
				m_nSkPo = UserMain.instance.playerPoint (MoneyType.SkPo);
				m_nGold = UserMain.instance.playerPoint (MoneyType.Gold);
			}

			if (m_nSkPo == 0) {
				m_SkPoBuyBtn.gameObject.SetActive (true);
			} else {
				m_SkPoBuyBtn.gameObject.SetActive (false);
			}
		}
		
	}
	
	
	private void set_SkPoText()
	{
		// Below level 5, the panel shows the lock text, hides the buy button and turns off the
		// Update loop.
		if( UserMain.instance.playerLv < 5 )
		{
			bUpdateFlag = false;
			m_SkillText.text = string.Format( TextData.UnitUIText[35], 5 );
			m_SkPoBuyBtn.gameObject.SetActive(false);
		}
		else
		{
			bUpdateFlag = true;
		}
	}
	
	
	
	//--------------------------------------------------------------------------------
	// 스킬오브젝트 설정..
	//--------------------------------------------------------------------------------
	private void set_SkillObj()
	{
		int nCount = 0;
		// Seven slots are checked, and an object is made only for a slot whose skill table entry
		// exists.
		for( int i=0; i<7; ++i )
		{
			if( TableDataManager.instance.get_SkillTableData( m_UnitData.unitTableData.aSkill[i] ) != null )
			{
				if( i < m_UnitData.haveSkillNum )
				{
					make_SkillObj( i, true);
				}
				else
				{
					make_SkillObj( i, false );
				}
				nCount++;
			}
		}

		// The tutorial hooks the level-up button of the first object, so at least one slot must
		// hold a skill.
		TutoManager.instance.BtnAdd(28, m_SkillList[0].m_Btn_SkillUp.gameObject );
		// The length counts only the objects that were made, at 112 each; five skills give 560.
		m_Scroll.ContentLength = ( TermY * nCount );
	}
	
	
	//--------------------------------------------------------------------------------
	// 스킬 오브젝트 만들기..
	//--------------------------------------------------------------------------------
	private void make_SkillObj( int _idx, bool _open )
	{
		GameObject skillObj = Instantiate(m_SkillObj_Prefab) as GameObject;
		Transform skillTrans = skillObj.transform;
		skillTrans.parent = m_ScrollTr;
		skillTrans.localScale = Vector3.one;
		// Positions use the slot index, so an empty slot leaves a gap in the list.
		skillTrans.localPosition = get_Position( _idx );

		Unit_SkillObj refSkillObj = skillObj.GetComponent<Unit_SkillObj>();
		refSkillObj.set_SkillData( _idx, _open, set_SkillTitle, skill_Up);
		m_SkillList.Add( refSkillObj );
	}
	
	//--------------------------------------------------------------------------------
	// 트랜스폼 구하기.
	//--------------------------------------------------------------------------------
	private Vector3 get_Position( int _idx )
	{
		// y is 160 minus 112 per index: index 0 at 160, index 3 at -176; x stays 0 and z stays
		// -15. Vector3 is a struct, so the caller gets its own copy.
		listPos.y = StartY - ( TermY * _idx );
		return listPos;
	}
	
	//--------------------------------------------------------------------------------
	// 스킬 툴팁 셋팅..
	//--------------------------------------------------------------------------------
	private void set_SkillTitle( bool _on, Unit_SkillObj _obj )
	{
		m_SkillTitleBack.gameObject.SetActive(_on);
		if( _on )
		{
			m_SkillTitleName.text = string.Format( TextData.StatInfoText[2], _obj.m_Data.skillName, _obj.m_nSkillLv);
			string strSub="";
			strSub = _obj.m_Data.get_InfoText( _obj.m_nSkillLv, _obj.m_nSkillSlotIndex) ;
			// The level-up preview line is added only while the skill is below the maximum level
			// for its slot.
			if( _obj.m_nSkillLv < DefineClass.MaxSkillLevel[ _obj.m_nSkillSlotIndex ])
				strSub += TextData.NewLine + TextData.UI_Orange (TextData.FormatText(TextData.UserInfoText[0], _obj.m_Data.get_SkillUpText( 1 )));

			m_SkillTitleSub.text = strSub;

			// The box is 400 wide and 80 taller than the text.
			m_SkillTitleBack.dimensions = new Vector2( 400, m_SkillTitleSub.GetHeightSize() + 80);


			float posY = _obj.transform.localPosition.y + 50;

			arrowPos.y = -50;
			// If the box would drop below -300 it is pushed up, and the arrow is moved down by the
			// same amount so it still points at the item. For example, posY -126 with a box 300
			// tall gives a bottom of -426; posY becomes 0 and the arrow y -176.
			if( (posY - (m_SkillTitleSub.GetHeightSize() + 80)) < -maxY)
			{
				float oldY = posY;
				posY = -maxY + (m_SkillTitleSub.GetHeightSize() + 80);
				arrowPos.y = -50 + oldY - posY;
			}
			m_ArrowTr.localPosition = arrowPos;
			m_SkillTitleBack.transform.localPosition = new Vector3( _obj.transform.localPosition.x - 130, posY,-100);
		}
	}

	void skill_Up( int _idx, string _text )
	{
		// The floating text starts at the clicked row, at 112 per index below the list's scrolled
		// offset.
		EffectManager.instance.AutoScrollText( transform, new Vector3( -200 , -50 + m_ScrollTr.localPosition.y - (_idx * TermY), -100 ), _text, 25, new Color(1, 0.7411765f, 0.003921569f) , new Color(1, 0.7411765f, 0.003921569f), EasyFontTextMesh.TEXT_ANCHOR.MiddleLeft, true);

		// Skill objects are locked only when the level-up text exists and does not equal
		// TextData.ZeroText.
		if( m_SkillUpText == null || m_SkillUpText.text.Equals( TextData.ZeroText ) )return;

		StartCoroutine( move_SkillUpText() );
	}


	/// <summary>
	/// All skill objects stay locked for half a second and then unlock.
	/// </summary>
	private IEnumerator move_SkillUpText()
	{
		for( int i=0; i<m_SkillList.Count; ++i )
		{
			m_SkillList[i].set_SkillLock( true );
		}

		yield return new WaitForSeconds(0.5f);

		for( int i=0; i<m_SkillList.Count; ++i )
		{
			m_SkillList[i].set_SkillLock( false );
		}
	}
}
