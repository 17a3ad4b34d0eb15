/*
 * Shows one entry in a random-choice list. set_IconData stores the money type and table ID, picks
 * border and background sprites from the type and grade, and sets the result image and count text.
 * It then calls set_LoadImg, which requests the icon sprite collection; textureCompDel applies the
 * sprite once the collection is loaded. Pressing the button shows item info, and moving the
 * pointer 20 pixels vertically cancels the press. Releasing a press that was not cancelled calls
 * the stored click delegate with the type and table ID, and Release frees the loaded icon
 * collection.
 */
using UnityEngine;

public class RandomChoiceListItem : MonoBehaviour {

	public delegate void ListItemClickDel(MoneyType _type, int _tableID);

	private MoneyType m_IconType;
	private int m_nTableID;
	private int m_nGrade;
	private int m_nHave;
	public tk2dSprite m_Icon;
	public tk2dSprite m_MoneyIcon;
	public tk2dSlicedSprite m_Border;
	public tk2dSlicedSprite m_BorderBack;
	public GameObject m_UnitPieceIcon;
	public GameObject m_EquipPieceIcon;
	public tk2dTextMesh m_MultipleNumText;
	public tk2dTextMesh m_ItemCountText;
	public tk2dSprite m_ResultImg;
	public tk2dUIItem m_ListItemBtn;
	public GameObject m_StopHideObj;
	
	/// <summary>
	/// Set by set_IconData and called only when a press ends without being cancelled by a drag.
	/// </summary>
	private ListItemClickDel m_Del;

	public MoneyType type { get{ return m_IconType; } }
	public int tableID { get {return m_nTableID;} }
	public int grade { get{ return m_nGrade; } }
	public int have {get{ return m_nHave;} }

	/// <summary>
	/// Holds the name returned by LoadSpriteCollection, or null when nothing was requested, so
	/// Release skips the asset manager.
	/// </summary>
	private string m_sIconAssetName;

	/// <summary>
	/// True while a press is active and not cancelled; the bTouch property shows or hides item info
	/// whenever this changes.
	/// </summary>
	private bool m_bTouch;
	private Vector3 touchStartPos;

	// Use this for initialization
	void Start () {
		// The handlers are attached here; without a button the item cannot be touched.
		if( m_ListItemBtn != null ) {
			m_ListItemBtn.OnDown += Touch_Down;
			m_ListItemBtn.OnRelease += Touch_Release;
		}
	}

	/// <summary>
	/// Frees the icon collection loaded by set_LoadImg; call it before discarding the item.
	/// </summary>
	public void Release() {
		if (m_sIconAssetName != null) {
			AssetManager.instance.ReleaseAsset (m_sIconAssetName);
		}
	}
	
	/// <summary>
	/// Grade is read from a table only for PmtMtr, UpMtr and Equip, and only when the row exists;
	/// otherwise m_nGrade keeps its earlier value.
	/// </summary>
	public void set_IconData(RandomChoiceState _state, MoneyType _type, int _idx, int _itemCount,ListItemClickDel _del) {
		
		m_IconType = _type;
		if( m_IconType == MoneyType.Mon ) {
			// Monster indexes carry one extra last digit, and dividing by 10 drops it: an index of
			// 1234 gives table ID 123.
			m_nTableID = _idx / 10;
		}
		else
			m_nTableID = _idx;
		
		m_Del = _del;
		
		UpgradeUnitMatTableData _upgradeUnitMatTableData = null;
		EquipmentMatTableData _equipTableData = null;
		EquipmentTableData _upgradeEquipTableData = null;

		if( m_IconType == MoneyType.PmtMtr )
		{
			_upgradeUnitMatTableData = TableDataManager.instance.get_UpgradeUnitMatTableData(m_nTableID);
			if( _upgradeUnitMatTableData != null ) m_nGrade = _upgradeUnitMatTableData.matGrade;
		}
		else if( m_IconType == MoneyType.UpMtr )
		{
			_equipTableData = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
			if( _equipTableData != null ) m_nGrade = _equipTableData.gradeNum;
		}
		else if( m_IconType == MoneyType.Equip )
		{
			_upgradeEquipTableData = TableDataManager.instance.get_EquipmentTableData(m_nTableID);
			if( _upgradeEquipTableData != null ) m_nGrade = (int)_upgradeEquipTableData.grade;
		}

		switch( m_IconType ) {
		case MoneyType.Mon:
			// 몬스터 초상화 
			m_Border.SetSprite(TextData.Hero_thumbnail_Enemy);
			m_BorderBack.SetSprite(TextData.Hero_thumbnail_EnemyBack);
			break;
		case MoneyType.SoStn:
			// 조각
			m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece,1));
			m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack,1));
			m_UnitPieceIcon.SetActive(true);
			break;
		case MoneyType.PmtMtr:
		case MoneyType.Equip:
			// 승급 재료
			if( _upgradeUnitMatTableData != null && _upgradeUnitMatTableData.eventID == 1 && !_upgradeUnitMatTableData.bMake ) {
				// 이벤트 조각 - 별도의 조각 아이콘 표시.
				m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, m_nGrade));
				m_EquipPieceIcon.SetActive(true);
			}
			else {
				// 이벤트 아이템 아님 - 일반.
				m_Border.SetSprite(TextData.getSpriteName(TextData.Item, m_nGrade));
			}
			m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack,m_nGrade));
			break;
		case MoneyType.UpMtr:
			// 진화 조각
			if (_equipTableData != null && _equipTableData.isPiece) {
				m_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, m_nGrade));
				m_EquipPieceIcon.SetActive(true);
			}
			else {
				// 진화 아이템. 일반.
				m_Border.SetSprite(TextData.getSpriteName(TextData.Item, m_nGrade));
			}
			m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack,m_nGrade));
			break;
		case MoneyType.EtcIt:
			// 스킬북
			m_Border.SetSprite(TextData.getSpriteName(TextData.Item,5));
			m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack,5));
			break;
		default:
			m_MoneyIcon.gameObject.SetActive(true);
			// Other money types that have a point sprite index the point sprite array by their enum value.
			if( (int)m_IconType < TextData.UserPointSpriteName.Length )
				m_MoneyIcon.SetSprite( TextData.UserPointSpriteName[(int)m_IconType] );
			m_BorderBack.SetSprite(TextData.getSpriteName(TextData.ItemBack,5));//MoneyType.BlkCo 백그라운드.
			break;
		}
		
		// The multiplier text starts hidden; only set_MultipleNum shows it.
		m_MultipleNumText.text = m_nHave.ToString();
		m_MultipleNumText.gameObject.SetActive(false);

		if( _state == RandomChoiceState.WaitStart )
		{
			m_ResultImg.gameObject.SetActive(false);
		} 
		else
		{
			// Each state after WaitStart gets its own result image by shifting the sprite index
			// with the state's enum value.
			m_ResultImg.SetSprite( TextData.getSpriteName(TextData.ImageText, 39 + (int)_state));
			if( _state == RandomChoiceState.Stop )
			{
				m_ResultImg.transform.localPosition = Vector3.zero;
				m_StopHideObj.SetActive(false);
			}
		}
		
		// A count of 0 or 1 hides the count text, while 2 or more shows it, so 3 shows "3".
		if( _itemCount <= 1 ) {
			m_ItemCountText.text = _itemCount.ToString();
			m_ItemCountText.gameObject.SetActive(false);
		} else {
			m_ItemCountText.gameObject.SetActive(true);
			m_ItemCountText.text = _itemCount.ToString();
		}
		
		set_LoadImg();
	}

	public void set_MultipleNum(int _multipleNum)
	{
		m_MultipleNumText.gameObject.SetActive(true);
		m_MultipleNumText.text = string.Format( TextData.StatInfoText[6], _multipleNum);
	}
	
	/// <summary>
	/// Picks the collection to load and the icon scale: 0.7 for Mon and SoStn, 1.2 for PmtMtr,
	/// EtcIt, Equip and UpMtr, and 1.25 for the rest. Types in the default case load nothing.
	/// </summary>
	void set_LoadImg(){
		// Cleared first so that, when nothing new is loaded, Release does not free a name left by
		// an earlier call.
		m_sIconAssetName = null;
		float _iconScale = 1.25f;
		MoneyType _iconType = MoneyType.None;
		
		switch (m_IconType) {
		case MoneyType.Mon: 
		case MoneyType.SoStn:
			// 조각
			_iconScale = 0.7f;
			_iconType = m_IconType;
			break;
		case MoneyType.PmtMtr:
		case MoneyType.EtcIt:
		case MoneyType.Equip:
			// 승급 재료. 이벤트가 별로의 이미지에서 가져옴.
			_iconScale = 1.2f;
			_iconType = m_IconType;
			break;
		case MoneyType.UpMtr:
			// 진화 조각
			_iconScale = 1.2f;
			_iconType = m_IconType;
			// An UpMtr piece takes its image from the Equip collection instead of the UpMtr one.
			EquipmentMatTableData _eqTableData = TableDataManager.instance.get_EquipmentMatTableData(m_nTableID);
			if (_eqTableData != null && _eqTableData.isPiece) {
				// 진화 조각
				_iconType = MoneyType.Equip;
			}
			break;
		default:
			// Only enum values below the point sprite count have a point sprite. Higher values show no icon.
			if( (int)m_IconType < TextData.UserPointSpriteName.Length) 
			{
				m_MoneyIcon.gameObject.SetActive(true);
				m_Icon.gameObject.SetActive(false);
				m_MoneyIcon.SetSprite( TextData.UserPointSpriteName[(int)m_IconType] );
			}
			break;
		}

		if (_iconType != MoneyType.None) {
			m_sIconAssetName = AssetManager.instance.LoadSpriteCollection (_iconType, textureCompDel);
		}	
		// The scale is applied even when no collection is loaded.
		m_Icon.transform.localScale = Vector3.one * _iconScale;
	}

	/// <summary>
	/// Chooses the sprite whose name is the table ID, so table ID 123 picks sprite "123" in the
	/// loaded collection.
	/// </summary>
	void textureCompDel(string _name) {
		AssetManager.instance.setAssetSprite (_name, m_Icon, m_nTableID.ToString());
	}

	/// <summary>
	/// The setter does more than store the flag: true opens the item info popup for this item, and
	/// false releases it.
	/// </summary>
	private bool bTouch {
		get {
			return m_bTouch;
		}
		set {
			m_bTouch = value;
			if( m_bTouch ) {
				// 터치.
				UIManager.instance.make_ItemInfo(new GetItemData(m_IconType,m_nTableID,1), transform );
			}
			else {
				// 해제.
				UIManager.instance.release_ItemInfo();
			}
		}
	}
	
	/// <summary>
	/// Stores the start position and adds Touch_Move to the per-frame input updates until
	/// Touch_Release removes it.
	/// </summary>
	void Touch_Down() {
		bTouch = true;
		touchStartPos = Input.mousePosition;
		tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
		UIManager.instance.make_ItemInfo(new GetItemData(m_IconType,m_nTableID,1), transform );
	}
	
	void Touch_Move() {
		if( bTouch ) {
			// Only the vertical screen distance counts: a start y of 300 and a current y of 276
			// give 24, which cancels the press and hides item info.
			float _currY = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);
			
			if( _currY >= 20f ) { //임치 파워 방식. (절대 좌표 비율. 20 픽셀 이상.)
				bTouch = false;
			}
		}
	}
	
	void Touch_Release() {
		// Unsubscribes first so that Touch_Move stops even when the press was already cancelled.
		tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;
		if (bTouch) {
			if( m_Del != null)
				m_Del(m_IconType,m_nTableID);
		}
		// Resetting the flag hides the item info after every release.
		bTouch = false;
	}
}
