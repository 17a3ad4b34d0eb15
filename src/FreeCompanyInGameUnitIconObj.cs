/*
 * Drives one unit slot button. From a unit and a slot index it shows the unit icon with its STR
 * value, an empty add slot when the unit is null, or a lock with the required level. The unlock
 * level comes from the mercenary limit table, and a click passes this object to the delegate given
 * with the data.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeCompanyInGameUnitIconObj : MonoBehaviour {
	public tk2dUIItem m_Btn;
	public InGameUnitIcon m_UnitIcon;
	public tk2dSprite m_AddImg;								// Add Img
	public tk2dSprite m_StrImg;
	public TextLabel m_InfoText;
	public tk2dSprite m_LockImg;

	private UnitData m_UnitData;
	
	private FreeCompanyInGameUnitIconDel m_Del;
	
	void Start () {
		m_Btn.OnClick += BtnUI;
	}
	
	void BtnUI () {
		if(m_Del != null) {
			m_Del(this);
		}
	}
	
	public UnitData unitData {
		get {
			return m_UnitData;
		}
	}
	
	public void set_FreeCompanyInGameUnitIcon(UnitData _data, int _index, FreeCompanyInGameUnitIconDel _del) {
		// Passing the same non-null unit again returns early, leaving both the display and the
		// delegate unchanged.
		if(m_UnitData != null && _data == m_UnitData) {
			return;
		}

		m_UnitIcon.Release();
		
		m_UnitData = _data;
		
		int nOpenLev = get_LimitLevel(_index);
		
		if(nOpenLev <= UserMain.instance.playerLv ) {
			set_Icon();
		} else {
			set_Lock(nOpenLev);
		}
		
		m_Del = _del;
	}
	
	public void set_FreeCompanyInGameUnitIcon(UnitData _data, int _index) {
		set_FreeCompanyInGameUnitIcon(_data, _index, null);
	}
	
	int get_LimitLevel (int _index) {
		List<TownLimitTableData> linkedListLimitTableData = TableDataManager.instance.get_LimitTableList(TownType.Mercenary);
		
		// Slot indices are zero-based, while openSlotNum is compared one-based. Index 2 checks 3,
		// and the first entry in list order with openSlotNum 3 or more gives the level. No match
		// returns 0, which unlocks the slot for any player level of 0 or more.
		int nCheckIdx = _index + 1;
		for(int i = 0; i < linkedListLimitTableData.Count; i++) {
			if(linkedListLimitTableData[i].openSlotNum >= nCheckIdx) {
				return linkedListLimitTableData[i].userLevel;
			}
		}
		
		return 0;
	}
	
	public void Release () {
		m_UnitIcon.Release();
	}
	
	void set_Icon () {
		m_Btn.collider.enabled = true;
		
		m_LockImg.gameObject.SetActive(false);
		
		if(unitData != null) {
			m_UnitIcon.gameObject.SetActive(true);
			
			m_UnitIcon.set_UnitIcon(unitData.unitTableID, unitData.upgradeNum);
			
			m_AddImg.gameObject.SetActive(false);
			m_StrImg.gameObject.SetActive(true);
			m_InfoText.gameObject.SetActive(true);
			m_InfoText.text = unitData.STR.ToString();
		} else {
			m_UnitIcon.Release();
			m_UnitIcon.gameObject.SetActive(false);
			m_AddImg.gameObject.SetActive(true);
			m_StrImg.gameObject.SetActive(false);
			m_InfoText.gameObject.SetActive(false);
		}
	}
	
	void set_Lock (int _openLevel) {
		// The collider is switched off so a locked slot cannot be clicked.
		m_Btn.collider.enabled = false;
		
		m_UnitIcon.gameObject.SetActive(false);
		m_StrImg.gameObject.SetActive(false);
		m_AddImg.gameObject.SetActive(false);
		
		m_LockImg.gameObject.SetActive(true);
		m_InfoText.gameObject.SetActive(true);
		
		m_InfoText.text = string.Format(TextData.TownText[14], _openLevel);
	}
}
