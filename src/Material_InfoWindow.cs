/*
 * Shows one upgrade material and lets the player equip it into the selected unit's slot or combine
 * it from lower materials. BringIn reads the unit and the slot material from GameData and calls
 * show_Mat. show_Mat destroys the previous icons and navigation rows, then builds the main icon,
 * the recipe icons, the higher-material icons and one drop-stage row per stage. Recipe and higher
 * icons call show_Mat when clicked, so m_ShowMat can move away from the slot material, while Equip
 * always works on GameData.SelectedMat. Both server replies pass through update_MatList to refresh
 * gold and material counts before the view changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 승급 재료 정보창 : 유닛 화면에서 누른 재료 슬롯(GameData.SelectedMat, GameData.SelectedMatSlotIndex).
/// 슬롯 재료를 장착하고, 조합식이 있는 재료는 하위 재료로 조합한다. 조합식과 상위 재료 아이콘을 누르면 그 재료를 보여준다.
/// </summary>
public class Material_InfoWindow : UIBase
{
	/// <summary>
	/// Horizontal gap between the small icons in the recipe row and the higher-material row.
	/// </summary>
	const float ICON_TERM_X = 110f;
	/// <summary>
	/// Vertical step between navigation rows; it is negative, so each row sits below the one before
	/// it.
	/// </summary>
	const float NAVI_TERM_Y = -60f;

	public Transform m_MatTr;
	public TextMesh m_MatName;
	public TextMesh m_HaveCount;
	public TextMesh m_LimitLevel;

	public tk2dUIItem m_Btn_Equip;
	public tk2dUIItem m_Btn_Combine;
	public TextMesh m_CombineGold;

	//조합식 (하위 재료)
	public Transform m_RecipeTr;
	/// <summary>
	/// Filled in order for the non-zero recipe entries only, so it needs at least as many labels as
	/// the widest recipe has.
	/// </summary>
	public TextMesh[] m_aRecipeCount;
	//이 재료로 만드는 상위 재료
	public Transform m_HighMatTr;

	//획득 경로
	public GameObject m_Navigation_Prefab;
	public Transform m_NaviTr;
	public tk2dUIScrollableArea m_Scroll;

	public tk2dUIItem m_Btn_Out;

	private UnitData m_UnitData;
	private UpgradeUnitMatTableData m_ShowMat;
	/// <summary>
	/// Every icon made by make_MatIcon is kept here, so release_List can destroy it.
	/// </summary>
	private List<Material_IconObj> m_IconList = new List<Material_IconObj>();
	private List<Navigation_Obj> m_NaviList = new List<Navigation_Obj>();

	public override void BringIn()
	{
		base.BringIn();
		UIManager.instance.BringIn_PreUI();

		// Handlers are added only on the first BringIn, so reopening the window does not add them
		// twice.
		if (!m_bInit)
		{
			m_bInit = true;
			m_Btn_Equip.OnClick += Equip;
			m_Btn_Combine.OnClick += Combine;
			m_Btn_Out.OnClick += OutEvent;
		}

		m_UnitData = GameData.SelectedUnit;
		show_Mat(GameData.SelectedMat.table);
	}

	public override void backPopUp()
	{
		base.backPopUp();
		release_List();
	}

	private void release_List()
	{
		for (int i = 0; i < m_IconList.Count; i++)
		{
			m_IconList[i].Release();
			Destroy(m_IconList[i].gameObject);
		}
		m_IconList.Clear();

		for (int i = 0; i < m_NaviList.Count; i++)
		{
			Destroy(m_NaviList[i].gameObject);
		}
		m_NaviList.Clear();
	}

	private void show_Mat(UpgradeUnitMatTableData _mat)
	{
		m_ShowMat = _mat;
		// Clears the icons and rows of the previously shown material; without this, each click on
		// a related material would stack new objects on the old ones.
		release_List();

		// The main icon gets no click delegate, so tapping it does not reload the window.
		make_MatIcon(_mat, m_MatTr, Vector3.zero, 1f, null);
		m_MatName.text = _mat.name;
		m_HaveCount.text = TextData.FormatText(TextData.StatInfoText[0], TextData.UnitUIText[13], UserMain.instance.get_UpgradeUnitMatCount(_mat.tableID));
		m_LimitLevel.text = TextData.FormatText(TextData.StatInfoText[16], _mat.limitLevel);

		//장착은 슬롯의 재료일 때만
		m_Btn_Equip.gameObject.SetActive(_mat == GameData.SelectedMat.table && GameData.SelectedMat.state != UpgradeMatState.SET);

		m_Btn_Combine.gameObject.SetActive(_mat.bMake);
		// The cost text is set even when the combine button is hidden.
		m_CombineGold.text = _mat.get_UpgradeCost().ToString();

		int _num = 0;
		// _num counts only non-zero ids, so icons and labels pack without gaps; with aMatID
		// {5,0,7}, icons go to x 0 and 110 and use labels 0 and 1.
		for (int i = 0; i < _mat.aMatID.Length; i++)
		{
			if (_mat.aMatID[i] == 0)
				continue;
			make_MatIcon(TableDataManager.instance.get_UpgradeUnitMatTableData(_mat.aMatID[i]), m_RecipeTr, new Vector3(ICON_TERM_X * _num, 0f, -1f), 0.7f, show_Mat);
			m_aRecipeCount[_num].text = TextData.FormatText(TextData.StatInfoText[9], UserMain.instance.get_UpgradeUnitMatCount(_mat.aMatID[i]), _mat.aMatNum[i]);
			_num++;
		}
		// Empties the labels left over from a material with a longer recipe.
		for (int i = _num; i < m_aRecipeCount.Length; i++)
		{
			m_aRecipeCount[i].text = string.Empty;
		}
		m_RecipeTr.gameObject.SetActive(_num > 0);

		for (int i = 0; i < _mat.highMatList.Count; i++)
		{
			make_MatIcon(TableDataManager.instance.get_UpgradeUnitMatTableData(_mat.highMatList[i]), m_HighMatTr, new Vector3(ICON_TERM_X * i, 0f, -1f), 0.7f, show_Mat);
		}
		m_HighMatTr.gameObject.SetActive(_mat.highMatList.Count > 0);

		for (int i = 0; i < _mat.dropStageList.Count; i++)
		{
			GameObject obj = Instantiate(m_Navigation_Prefab) as GameObject;
			obj.transform.parent = m_NaviTr;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0f, NAVI_TERM_Y * i, -10f);
			Navigation_Obj _navi = obj.GetComponent<Navigation_Obj>();
			_navi.set_StageData(_mat.dropStageList[i]);
			_navi.set_Back(i);
			m_NaviList.Add(_navi);
		}
		// The scroll length allows 80 per navigation row plus 10.
		m_Scroll.ContentLength = (80 * m_NaviList.Count) + 10;
	}

	private void make_MatIcon(UpgradeUnitMatTableData _mat, Transform _parent, Vector3 _pos, float _size, MatIcon_ClickDel _del)
	{
		GameObject obj = Instantiate(Resources.Load("UI_RH/ListItem/Material_IconObj")) as GameObject;
		Transform _tr = obj.transform;
		_tr.parent = _parent;
		_tr.localScale = Vector3.one;
		_tr.localPosition = _pos;

		Material_IconObj _icon = obj.GetComponent<Material_IconObj>();
		if (_del != null)
			_icon.set_MaterialData(_mat, m_IconList.Count, _size, _del);
		else
			_icon.set_MaterialData(_mat, m_IconList.Count, _size);
		m_IconList.Add(_icon);
	}

	private void Equip()
	{
		int _tableID = GameData.SelectedMat.tableID;
		// The level requirement is checked before ownership or the ability to combine.
		if (m_UnitData.level < GameData.SelectedMat.table.limitLevel)
		{
			PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[19]);
			return;
		}
		//없으면 조합해서 장착 (서버가 조합한다)
		if (UserMain.instance.get_UpgradeUnitMatCount(_tableID) <= 0 && !UserMain.instance.check_MakeUpgradeUnitMat(_tableID))
		{
			PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.UnitUIText[20], GameData.SelectedMat.table.name));
			return;
		}

		// 서버 슬롯 번호는 1부터.
		NetManager.instance.Send_EquipMaterial(m_UnitData.unitTableID, GameData.SelectedMatSlotIndex + 1, ReciveEquipMaterial);
	}

	private void ReciveEquipMaterial(Dictionary<string, object> _data)
	{
		// The server's slot number starts at 1, so subtracting 1 turns it back into the index of
		// upgradeUnitMat.
		int _idx = System.Convert.ToInt32(_data[JsonKey.PmtMtrSlotIdx]) - 1;
		update_MatList(_data);

		// The slot is marked SET only after the material counts from the reply have been applied.
		m_UnitData.upgradeUnitMat[_idx].state = UpgradeMatState.SET;
		SoundManager.instance.playFxSound(SoundIndex.equip);

		//유닛 화면으로 돌아가면 재료 아이콘과 능력치가 갱신된다.
		OutEvent();
	}

	private void Combine()
	{
		if (!m_ShowMat.check_MakeNoCombine())
		{
			PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.UnitUIText[20], m_ShowMat.name));
			return;
		}
		// If the gold check fails, this method returns without a popup of its own.
		if (!UserMain.instance.checkPlayerPoint(MoneyType.Gold, m_ShowMat.get_UpgradeCost()))
		{
			return;
		}

		NetManager.instance.Send_combinePmtMtr(m_ShowMat.tableID, ReciveCombine);
	}

	private void ReciveCombine(Dictionary<string, object> _data)
	{
		update_MatList(_data);
		SoundManager.instance.playFxSound(SoundIndex.equip);

		// Redraws the same material so its owned count and recipe counts show the values from the
		// reply.
		show_Mat(m_ShowMat);
		UIManager.instance.BringIn_PreUI();
	}

	private void update_MatList(Dictionary<string, object> _data)
	{
		// Gold is updated only when the reply carries it.
		if (_data.ContainsKey(JsonKey.Gold))
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));
		}

		List<object> _updateList = JsonDecode.toList(JsonKey.PmtMtrLst, _data);
		// Each entry in the list sets one material's owned count from the server value.
		for (int i = 0; i < _updateList.Count; i++)
		{
			Dictionary<string, object> _updateData = (Dictionary<string, object>)_updateList[i];
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, System.Convert.ToInt32(_updateData[JsonKey.PmtMtrIdx]), System.Convert.ToInt64(_updateData[JsonKey.PmtMtrCnt]));
		}
	}

	private void OutEvent()
	{
		// Releases this window and brings the underlying UI back in.
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}
}
