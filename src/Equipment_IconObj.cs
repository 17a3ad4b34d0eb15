/*
 * Fills one equipment icon from a player equipment entry, an equipment table entry or a material
 * table entry, and routes its collider touches to the callback that the chosen set_EquipData
 * overload supplies. Each overload stores its data and list index, sets the border and back
 * sprites from the grade, scales m_Tr_Equip and calls set_LoadImg. set_LoadImg asks AssetManager
 * for a sprite collection, and equipTextureCompDel applies the icon once that collection is ready.
 * check_Mat picks which collection is used, and Release frees the last asset name that set_LoadImg
 * received.
 */
using UnityEngine;

public class Equipment_IconObj : MonoBehaviour {

	public tk2dUIItem m_Collider;
	public tk2dSprite m_Sp_Icon;
	public tk2dSlicedSprite m_Sp_Border;
	public tk2dSlicedSprite m_Sp_Back;

	public GameObject m_PieceIcon;

	public Transform m_Tr_Equip;

	public GameObject m_ReinforceObj;
	public tk2dTextMesh m_ReinforceCountText;

	/// <summary>
	/// Position of this icon in its owner's list; touch_DeleteDel passes it back so the owner can
	/// find the entry.
	/// </summary>
	public int m_nListIdx;
	EquipmentData m_EquipData;
	EquipmentTableData m_EquipTableData;
	EquipmentMatTableData m_EquipMatData;

	NextEquip_OptionDel m_OptionDel;
	EquipIcon_ClickDel m_ClickDel;
	EquipIcon_DeleteDel m_deleteDel;

	////// 리소스용 변수들 ////////
	string m_sIconAssetName;
	/// <summary>
	/// Sprite to pick inside the loaded collection, stored before the load request so
	/// equipTextureCompDel can read it when the collection is ready.
	/// </summary>
	string m_spriteName;

	public EquipmentTableData EquipTableData {
		get { return m_EquipTableData; }
	}

	public EquipmentMatTableData EquipMatData {
		get { return m_EquipMatData; }
	}

	public EquipmentData EquipmentData {
		get { return m_EquipData; }
	}

	public bool IsMat {
		get { return check_Mat(); }
	}

	/// <summary>
	/// Does nothing until set_LoadImg has stored an asset name.
	/// </summary>
	public void Release() {
		if(m_sIconAssetName != null)
		{
			AssetManager.instance.ReleaseAsset(m_sIconAssetName);
		}
	}

	#region EquipmentData
	/// <summary>
	/// Keeps the full EquipmentData, which set_ReinforceIcon and refresh_EquipData read, then
	/// delegates to the table overload with its table entry.
	/// </summary>
	public void set_EquipData(EquipmentData _data, int _listIdx, float _size, NextEquip_OptionDel _del, bool _addDel, bool _reinforce)
	{
		m_EquipData = _data;
		set_EquipData(_data.table, _listIdx, _size, _del, _addDel, _reinforce);
	}

	/// <summary>
	/// With _addDel true, a press calls the option callback with true and a release calls it with
	/// false.
	/// </summary>
	public void set_EquipData(EquipmentTableData _data, int _listIdx, float _size, NextEquip_OptionDel _del, bool _addDel, bool _reinforce) {
		m_EquipTableData = _data;
		m_nListIdx = _listIdx;

		// Handlers are removed before being added, so filling the same icon again binds them once.
		if(_addDel) {
			m_OptionDel = _del;

			m_Collider.OnDown -= this.touch_DownOptionDel;
			m_Collider.OnRelease -= this.touch_ReleaseOptionDel;
			m_Collider.OnDown += this.touch_DownOptionDel;
			m_Collider.OnRelease += this.touch_ReleaseOptionDel;
		}

		m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)m_EquipTableData.grade));
		m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)m_EquipTableData.grade));
		m_Tr_Equip.localScale = new Vector3(_size, _size, 1f);

		m_PieceIcon.SetActive(false);
		set_LoadImg(m_EquipTableData.tableID);
		set_ReinforceIcon(_reinforce);
	}

	public void set_EquipData(EquipmentTableData _data, int _listIdx, float _size, EquipIcon_DeleteDel _del) {
		m_EquipTableData = _data;
		m_nListIdx = _listIdx;

		m_deleteDel = _del;
		// Only this handler is taken off first, so OnClick handlers bound by other overloads stay
		// attached.
		m_Collider.OnClick -= this.touch_DeleteDel;
		m_Collider.OnClick += this.touch_DeleteDel;
		
		m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)m_EquipTableData.grade));
		m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)m_EquipTableData.grade));
		m_Tr_Equip.localScale = new Vector3(_size, _size, 1f);

		m_PieceIcon.SetActive(false);
		set_LoadImg(m_EquipTableData.tableID);
	}

	public void refresh_EquipData(EquipmentData _pData) {

		// Does nothing unless the table ID or the upgrade number differs; for example, the same ID
		// with upgrade 3 becoming 4 only swaps the stored data and leaves the sprites as they are.
		if(m_EquipTableData.tableID != _pData.tableID || m_EquipData.equipUpgradeNum != _pData.equipUpgradeNum)
		{
			bool bIDChange = !(m_EquipTableData.tableID == _pData.tableID);

			m_EquipData = _pData;
			m_EquipTableData = _pData.table;
			
			// Border, back and icon are reloaded only for a new table ID, since the grade and
			// image are read from the table entry.
			if(bIDChange) {
				
				m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)m_EquipTableData.grade));
				m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)m_EquipTableData.grade));
				set_LoadImg(m_EquipTableData.tableID);
			}
		}
	}

#endregion


#region EquipmentMatData

	public void set_EquipData(EquipmentMatTableData _data, int _listIdx, float _size, EquipIcon_DeleteDel _del) {
		m_EquipMatData = _data;
		m_nListIdx = _listIdx;

		m_deleteDel = _del;
		m_Collider.OnClick -= this.touch_DeleteDel;
		m_Collider.OnClick += this.touch_DeleteDel;

		// Pieces get the piece border and show the piece marker; other materials use the normal
		// item border and hide the marker.
		if(m_EquipMatData.isPiece) {
			m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, (int)m_EquipMatData.gradeNum));
			m_PieceIcon.SetActive(true);
		}
		else {
			m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)m_EquipMatData.gradeNum));
			m_PieceIcon.SetActive(false);
		}

		m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)m_EquipMatData.gradeNum));
		m_Tr_Equip.localScale = new Vector3(_size, _size, 1f);

		set_LoadImg(m_EquipMatData.tableID);
	}

	public void set_EquipData(EquipmentMatTableData _data, int _listIdx, float _size, EquipIcon_ClickDel _del) {
		m_EquipMatData = _data;
		m_nListIdx = _listIdx;
		
		m_ClickDel = _del;
		m_Collider.OnClick -= this.touch_ClickDel;
		m_Collider.OnClick += this.touch_ClickDel;
		
		if(m_EquipMatData.isPiece) {
			m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item_Piece, (int)m_EquipMatData.gradeNum));
			m_PieceIcon.SetActive(true);
		}
		else {
			m_Sp_Border.SetSprite(TextData.getSpriteName(TextData.Item, (int)m_EquipMatData.gradeNum));
			m_PieceIcon.SetActive(false);
		}
		
		m_Sp_Back.SetSprite(TextData.getSpriteName(TextData.ItemBack, (int)m_EquipMatData.gradeNum));
		m_Tr_Equip.localScale = new Vector3(_size, _size, 1f);

		set_LoadImg(m_EquipMatData.tableID);
	}
#endregion

	// 에셋 번들에서 이미지를 로딩한다.
	public void set_LoadImg(int _tableID) {

		m_spriteName = _tableID.ToString();
		// Only whole materials load the UpMtr collection; material pieces and all equipment use
		// the Equip collection.
		if(check_Mat() && !m_EquipMatData.isPiece)
		{
			m_sIconAssetName = AssetManager.instance.LoadSpriteCollection(MoneyType.UpMtr, equipTextureCompDel);
		}
		else
		{
			m_sIconAssetName = AssetManager.instance.LoadSpriteCollection(MoneyType.Equip, equipTextureCompDel);
		}
	}

	/// <summary>
	/// Completion callback for LoadSpriteCollection; applies m_spriteName from the collection named
	/// _name to the icon sprite.
	/// </summary>
	private void equipTextureCompDel(string _name)
	{
		AssetManager.instance.setAssetSprite(_name, m_Sp_Icon, m_spriteName);
	}
	
	public void set_ReinforceIcon(bool _reinforce) {

		// The badge shows only when reinforcement is requested and the item has a non-zero upgrade
		// cap, but the count text is written whenever _reinforce is true; with false, the
		// short-circuit keeps m_EquipData from being read.
		m_ReinforceObj.SetActive(_reinforce && m_EquipData.get_MaxUpgradeNum() != 0);

		if(_reinforce) {
			m_ReinforceCountText.text = TextData.FormatText(TextData.StatInfoText[11], m_EquipData.equipUpgradeNum, m_EquipData.get_MaxUpgradeNum());
		}
	}



	bool check_Mat() {
		// Counts as material only when no equipment table data is held and material data is.
		if(m_EquipTableData == null && m_EquipMatData != null) {
			return true;
		}
		
		return false;
	}
	
	//// UI Interface ////
	void touch_DownOptionDel() {
		// The null checks let an icon filled without a callback ignore touches.
		if(m_OptionDel != null) {
			m_OptionDel(true);
		}
	}
	
	void touch_ReleaseOptionDel() {
		if(m_OptionDel != null) {
			m_OptionDel(false);
		}
	}
	
	void touch_ClickDel() {
		if(m_ClickDel != null) {
			m_ClickDel(EquipMatData);
		}
	}

	void touch_DeleteDel() {
		if(m_deleteDel != null) {
			m_deleteDel(this, m_nListIdx);
		}
	}

}
