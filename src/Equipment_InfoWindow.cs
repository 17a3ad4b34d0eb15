/*
 * Shows the equipment in GameData.SelectedEquip, with its options, its next-grade equipment and
 * the materials that next grade needs, and lets the user move it up a grade or reinforce it with
 * an enchant item. BringIn adds the button handlers and calls set_EquipInfo, which rebuilds every
 * icon and text from the selected equipment. Each server reply updates the user's holdings and the
 * unit's equipment, then calls set_EquipInfo again and BringIn_PreUI. Icons made by make_Icon are
 * tracked in m_IconList, and release_Icon destroys them on each rebuild and on backPopUp.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 장비 정보창 : 유닛 화면에서 누른 장비(GameData.SelectedEquip). 옵션, 다음 등급 장비와 그 재료를 보여주고
/// 다음 등급으로 올리거나(승급) 강화 아이템으로 강화한다. 장비 슬롯 번호는 장비 종류와 같다.
/// 다음 장비 아이콘을 누르고 있는 동안 다음 장비의 옵션을 보여주고, 재료 아이콘을 누르면 재료 정보(획득 경로)를 연다.
/// </summary>
public class Equipment_InfoWindow : UIBase
{
	/// <summary>
	/// Horizontal step between material icons, so the material in the third packed slot sits at x =
	/// 220.
	/// </summary>
	const float ICON_TERM_X = 110f;

	public Transform m_EquipTr;
	public TextMesh m_EquipName;
	public TextMesh[] m_aOptionText;

	public Transform m_NextEquipTr;
	public TextMesh m_NextEquipName;
	public TextMesh m_NeedLevel;
	public Transform m_MatTr;
	public TextMesh[] m_aMatCount;

	public tk2dUIItem m_Btn_EquipUpgrade;
	public tk2dUIItem m_Btn_Reinforce;
	public TextMesh m_ReinforceCount;

	public tk2dUIItem m_Btn_Out;

	/// <summary>
	/// The owner of the selected equipment, looked up again from unitTableID on every rebuild.
	/// </summary>
	private UnitData m_UnitData;
	/// <summary>
	/// Index into the unit's equipmentArr, taken from the equipment type.
	/// </summary>
	private int m_nSlotIdx;
	/// <summary>
	/// Null at the top grade, which hides the next-equipment panel and the upgrade button.
	/// </summary>
	private EquipmentTableData m_NextTable;
	private List<Equipment_IconObj> m_IconList = new List<Equipment_IconObj>();

	public override void BringIn()
	{
		base.BringIn();
		UIManager.instance.BringIn_PreUI();

		// Handlers are added only on the first open, so reopening the window does not register
		// them twice.
		if (!m_bInit)
		{
			m_bInit = true;
			m_Btn_EquipUpgrade.OnClick += EquipUpgrade;
			m_Btn_Reinforce.OnClick += Reinforce;
			m_Btn_Out.OnClick += OutEvent;
		}

		set_EquipInfo();
	}

	public override void backPopUp()
	{
		base.backPopUp();
		// The window's icons are destroyed on close so they do not pile up across openings.
		release_Icon();
	}

	private void release_Icon()
	{
		for (int i = 0; i < m_IconList.Count; i++)
		{
			m_IconList[i].Release();
			Destroy(m_IconList[i].gameObject);
		}
		m_IconList.Clear();
	}

	private void set_EquipInfo()
	{
		EquipmentData _equip = GameData.SelectedEquip;
		m_UnitData = UserMain.instance.get_UnitData(_equip.unitTableID);
		m_nSlotIdx = (int)_equip.table.equipmentType;
		// A nextTableID of 0 marks the top grade, so there is no next table.
		m_NextTable = (_equip.table.nextTableID != 0) ? TableDataManager.instance.get_EquipmentTableData(_equip.table.nextTableID) : null;

		// Old icons are cleared first, so a rebuild after a server reply does not stack new icons
		// on the old ones.
		release_Icon();

		make_Icon(m_EquipTr, Vector3.zero).set_EquipData(_equip, 0, 1f, null, false, true);
		m_EquipName.text = _equip.table.name;
		set_OptionText(_equip.table);

		m_NextEquipTr.gameObject.SetActive(m_NextTable != null);
		m_Btn_EquipUpgrade.gameObject.SetActive(m_NextTable != null);
		if (m_NextTable != null)
		{
			// NextOptionDel is handed to the next-equipment icon, so pressing it swaps the option
			// text.
			make_Icon(m_NextEquipTr, Vector3.zero).set_EquipData(m_NextTable, 0, 1f, NextOptionDel, true, false);
			m_NextEquipName.text = m_NextTable.name;
			m_NeedLevel.text = TextData.FormatText(TextData.StatInfoText[16], m_NextTable.needLevel);

			// _num counts only the filled material slots, so icons and counts pack to the left. If
			// only slots 0 and 2 hold materials, their icons go to x 0 and 110, and m_aMatCount[0]
			// and [1] are filled.
			int _num = 0;
			for (int i = 0; i < m_NextTable.aUpgradeMat.Length; i++)
			{
				if (m_NextTable.aUpgradeMat[i] == null)
					continue;
				EquipmentUpgradeMat _mat = m_NextTable.aUpgradeMat[i];
				make_Icon(m_MatTr, new Vector3(ICON_TERM_X * _num, 0f, -1f)).set_EquipData(TableDataManager.instance.get_EquipmentMatTableData(_mat.matID), _num, 0.7f, MatInfoDel);
				// Shows the held count against the needed count for this material.
				m_aMatCount[_num].text = TextData.FormatText(TextData.StatInfoText[9], UserMain.instance.get_EquipmentMatCount(_mat.matID), _mat.matCount);
				_num++;
			}
			// Clears count texts left over from an earlier equipment that had more materials.
			for (int i = _num; i < m_aMatCount.Length; i++)
			{
				m_aMatCount[i].text = string.Empty;
			}
		}

		//장비 등급만큼 강화
		m_Btn_Reinforce.gameObject.SetActive(_equip.equipUpgradeNum < _equip.get_MaxUpgradeNum());
		// The limit is the equipment grade. A grade 3 item at upgrade 3 hides the button, and the
		// text shows the current and maximum counts.
		m_ReinforceCount.text = TextData.FormatText(TextData.StatInfoText[11], _equip.equipUpgradeNum, _equip.get_MaxUpgradeNum());
	}

	private Equipment_IconObj make_Icon(Transform _parent, Vector3 _pos)
	{
		GameObject obj = Instantiate(Resources.Load("UI_RH/ListItem/Equipment_IconObj")) as GameObject;
		Transform _tr = obj.transform;
		_tr.parent = _parent;
		_tr.localScale = Vector3.one;
		_tr.localPosition = _pos;

		Equipment_IconObj _icon = obj.GetComponent<Equipment_IconObj>();
		// Registered here so release_Icon can destroy every icon this window made.
		m_IconList.Add(_icon);
		return _icon;
	}

	private void set_OptionText(EquipmentTableData _table)
	{
		int _num = 0;
		for (int i = 0; i < _table.aOption.Length; i++)
		{
			// Options with StatType.None or a value of 0 or less are skipped, and the rest pack
			// upward, as the materials do.
			if (_table.aOption[i].statType == StatType.None || _table.aOption[i].statNum <= 0)
				continue;
			m_aOptionText[_num].text = TextData.FormatText(TextData.StatInfoText[0], TextData.StatTypeText[(int)_table.aOption[i].statType], TextData.FormatText(TextData.StatInfoText[4], _table.aOption[i].statNum));
			_num++;
		}
		for (int i = _num; i < m_aOptionText.Length; i++)
		{
			m_aOptionText[i].text = string.Empty;
		}
	}

	//다음 장비 아이콘을 누르고 있는 동안 다음 장비 옵션
	private void NextOptionDel(bool _isOn)
	{
		// While the icon is held, the next table's options show; on release, the current
		// equipment's options come back.
		set_OptionText(_isOn ? m_NextTable : GameData.SelectedEquip.table);
	}

	private void MatInfoDel(EquipmentMatTableData _data)
	{
		// These two values tell the detail window which material to show.
		GameData.SelectedItemType = MoneyType.UpMtr;
		GameData.SelectedItemIDX = _data.tableID;
		UIManager.instance.addUIMenu(UI_InfoType.Detail_InfoWindow);
	}

	private void EquipUpgrade()
	{
		// Both checks run on the client before sending. The unit's level must reach needLevel, and
		// every material must already be held, because check_MakeNoCombine counts only held
		// materials.
		if (m_UnitData.level < m_NextTable.needLevel)
		{
			PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[19]);
			return;
		}
		if (!m_NextTable.check_MakeNoCombine())
		{
			PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.UnitUIText[20], m_NextTable.name));
			return;
		}

		// 서버 슬롯 번호는 1부터.
		NetManager.instance.Send_EquipMentUpgrade(m_UnitData.unitTableID, m_nSlotIdx + 1, ReciveEquipUpgrade);
	}

	private void ReciveEquipUpgrade(Dictionary<string, object> _data)
	{
		// Gold is updated only when the reply carries it.
		if (_data.ContainsKey(JsonKey.Gold))
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));
		}
		// Each entry sets the held count of one material by its ID.
		List<object> _updateList = JsonDecode.toList(JsonKey.UpMtrLst, _data);
		for (int i = 0; i < _updateList.Count; i++)
		{
			Dictionary<string, object> _updateData = (Dictionary<string, object>)_updateList[i];
			UserMain.instance.updateSeverPoint(MoneyType.UpMtr, System.Convert.ToInt32(_updateData[JsonKey.UpMtrIdx]), System.Convert.ToInt64(_updateData[JsonKey.UpMtrCnt]));
		}

		//결과 팝업은 바뀌기 전 장비(SelectedEquip)의 다음 장비를 보여준다.
		PopUpManager.instance.addPopDialog(PopUpUI.UpgradeSuccessPop);

		EquipmentData _equip = new EquipmentData(GameData.SelectedEquip.table.nextTableID, GameData.SelectedEquip.equipUpgradeNum, m_UnitData.unitTableID);
		// The slot entry is replaced so the unit itself holds the new grade.
		m_UnitData.equipmentArr[m_nSlotIdx] = _equip;
		GameData.SelectedEquip = _equip;
		SoundManager.instance.playFxSound(SoundIndex.Hero_upgrade);

		set_EquipInfo();
		UIManager.instance.BringIn_PreUI();
	}

	private void Reinforce()
	{
		// Picks the first held etc item with a count above zero whose type is EquipEnchant. When
		// several qualify, the dictionary's enumeration order decides which one.
		int _itemID = 0;
		foreach (KeyValuePair<int, int> _item in UserMain.instance.get_EtcItemDataDic())
		{
			EtcItemTableData _table = TableDataManager.instance.get_EtcItemTableData(_item.Key);
			if (_item.Value > 0 && _table != null && _table.type == EtcItemType.EquipEnchant)
			{
				_itemID = _item.Key;
				break;
			}
		}
		// An _itemID of 0 means no enchant item was found.
		if (_itemID == 0)
		{
			PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.UnitUIText[20], TextData.ForgeUIText[0]));
			return;
		}

		//강화 아이템 하나를 쓴다.
		List<List<int>> _etcitList = new List<List<int>>();
		_etcitList.Add(new List<int> { _itemID, 1 });
		NetManager.instance.SendEquipmentReinforce(m_UnitData.unitTableID, m_nSlotIdx + 1, new List<List<int>>(), new List<List<int>>(), _etcitList, 0, ReciveReinforce);
	}

	private void ReciveReinforce(Dictionary<string, object> _data)
	{
		// EquiRefs holds an upgrade count per slot index. Only indices covered by both the reply
		// and equipmentArr are read, and empty slots are skipped.
		List<object> _refList = JsonDecode.toList(JsonKey.EquiRefs, _data);
		for (int i = 0; i < _refList.Count && i < m_UnitData.equipmentArr.Length; i++)
		{
			if (m_UnitData.equipmentArr[i] != null)
				m_UnitData.equipmentArr[i].equipUpgradeNum = System.Convert.ToInt32(_refList[i]);
		}

		List<object> _updateList = JsonDecode.toList(JsonKey.EtcItLst, _data);
		for (int i = 0; i < _updateList.Count; i++)
		{
			Dictionary<string, object> _updateData = (Dictionary<string, object>)_updateList[i];
			// Updates held etc item counts, including the enchant item just spent.
			UserMain.instance.updateSeverPoint(MoneyType.EtcIt, System.Convert.ToInt32(_updateData[JsonKey.EtcItIdx]), System.Convert.ToInt64(_updateData[JsonKey.EtcItCnt]));
		}
		SoundManager.instance.playFxSound(SoundIndex.equip);

		set_EquipInfo();
		UIManager.instance.BringIn_PreUI();
	}

	private void OutEvent()
	{
		// Leaving releases the current UI and then brings the UI back in.
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
}
