/*
 * Draws one unit card in a list: its icon, name, job type and name-tag colour, plus upgrade
 * material slots for an owned unit or a piece bar toward summoning for an unowned one.
 * set_UnitData stores the data and snapshots its upgrade and evolution counts, and set_UnitCard
 * builds the layout from them. Refresh compares those snapshots and the icon's level against the
 * current data and redraws only what changed. Touch_Down subscribes Touch_Move to per-frame input,
 * where a vertical drag cancels the tap; Touch_Release unsubscribes it and opens the unit screen,
 * a summon prompt or the piece navigation window. A confirmed summon goes through
 * SendEvolutionUnit, and ReceiveUnitSummon marks the card as owned and rebuilds it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Unit_CardObj : MonoBehaviour
{
	public tk2dUIItem m_UnitCardObj;

	private Unit_IconObj m_UnitIcon;

	public Transform m_UnitIconTr;

	private GameObject m_UnitFrameEffect;

	public TextMesh m_UnitName;

	public tk2dSprite m_UnitNameBack;

	public GameObject m_UnitNameBack2;

	public tk2dSprite m_UnitType;

	public tk2dSlicedSprite m_UnitBack;

	public tk2dUIProgressBar m_SoStoneBar;

	public TextMesh m_HaveSoStone;

	public GameObject[] m_aMat;

	public tk2dSprite[] m_aSp_MatPlus;

	/// <summary>
	/// Last drawn state for each of six slots; a slot is redrawn only when its state differs from
	/// this or m_bRefreshFlg is set.
	/// </summary>
	private UpgradeMatState[] m_aMatState = new UpgradeMatState[6];

	public List<Item_IconObj> m_MatList;

	private bool m_bRefreshFlg;

	public GameObject m_Alarm;

	public TextMesh m_SummonText;

	public UnitData m_Data;

	public UnitTableData m_TableData;

	public bool m_bIsHave;

	/// <summary>
	/// Starts at -1 so it differs from any real value until set_UnitData records the snapshot.
	/// </summary>
	private int m_nEvolutionNum = -1;

	private int m_nUpgreadeNum;

	private bool bTouch;

	private Vector3 touchStartPos;

	/// <summary>
	/// Set by the material icon's touch delegate so that the same press does not also count as a
	/// tap on the card.
	/// </summary>
	private bool bItemIconTouch;

	public int Line;

	private void Start()
	{
		this.m_UnitCardObj.OnDown += new Action(this.Touch_Down);
		this.m_UnitCardObj.OnRelease += new Action(this.Touch_Release);
	}

	/// <summary>
	/// Destroys the material icons and nulls their entries, but leaves the list's count unchanged.
	/// </summary>
	public void Release()
	{
		this.m_UnitIcon.Release();
		for (int i = 0; i < this.m_MatList.Count; i++)
		{
			if (this.m_MatList[i] != null)
			{
				this.m_MatList[i].Release();
				UnityEngine.Object.Destroy(this.m_MatList[i].gameObject);
			}
			this.m_MatList[i] = null;
		}
	}

	public void Refresh()
	{
		if (this.m_Data != null)
		{
			this.m_Alarm.SetActive(this.m_Data.check_ActiveAction());
		}
		// Cleared on each call and set again only when material icons were destroyed below, which
		// forces every slot to redraw.
		this.m_bRefreshFlg = false;
		if (this.m_bIsHave)
		{
			// For owned cards nothing below runs while no unit is selected.
			if (GameData.SelectedUnit == null)
			{
				return;
			}
			// Resetting the name to the table name before set_UnitUpgradePlusNum keeps the " +1"/"
			// +2" suffix from piling up.
			if (this.m_nUpgreadeNum != this.m_Data.upgradeNum)
			{
				this.m_nUpgreadeNum = this.m_Data.upgradeNum;
				this.m_UnitIcon.set_UnitData(this.m_Data);
				this.set_UnitTitleColor();
				this.m_UnitName.text = this.m_TableData.name;
				this.set_UnitUpgradePlusNum();
				// Walks backward so Remove does not shift the entries still to be visited.
				for (int i = this.m_MatList.Count - 1; i >= 0; i--)
				{
					this.m_MatList[i].Release();
					UnityEngine.Object.Destroy(this.m_MatList[i].gameObject);
					this.m_MatList.Remove(this.m_MatList[i]);
				}
				this.m_MatList.Clear();
				this.m_bRefreshFlg = true;
			}
			if (this.m_nEvolutionNum != this.m_Data.evolutionNum)
			{
				this.m_nEvolutionNum = this.m_Data.evolutionNum;
				this.m_UnitIcon.Refresh(this.m_Data);
			}
			// The level is compared with what the icon shows; a change destroys the material icons
			// so SET slots rebuild at the new level.
			if (this.m_UnitIcon.levelNum != this.m_Data.level)
			{
				for (int j = this.m_MatList.Count - 1; j >= 0; j--)
				{
					this.m_MatList[j].Release();
					UnityEngine.Object.Destroy(this.m_MatList[j].gameObject);
				}
				this.m_MatList.Clear();
				this.m_bRefreshFlg = true;
			}
			this.m_UnitIcon.set_Level(this.m_Data.level);
			this.set_UpgradeMatState(true);
		}
		else
		{
			int num = 0;
			if (this.m_Data != null)
			{
				num = this.m_Data.piece;
			}
			// Builds "pieces / 10" with the fill at pieces × 0.1; 4 pieces gives "4 / 10" and 0.4.
			// The fill sprite is hidden at zero pieces.
			this.m_HaveSoStone.text = string.Concat(new object[]
			{
				num,
				" / ",
				10f
			});
			this.m_SoStoneBar.Value = (float)num * 0.1f;
			this.m_SoStoneBar.slicedSpriteBar.gameObject.SetActive(num > 0);
		}
	}

	public void set_UnitData(UnitData _data, bool _isHave)
	{
		this.m_Data = _data;
		// These snapshots are what Refresh compares against to detect upgrades and evolutions.
		this.m_nUpgreadeNum = this.m_Data.upgradeNum;
		this.m_nEvolutionNum = this.m_Data.evolutionNum;
		this.m_bIsHave = _isHave;
		this.set_UnitData(this.m_Data.unitTableData);
	}

	public void set_UnitData(UnitTableData _data)
	{
		// Can be called on its own; set_UnitCard then uses whatever m_Data and m_bIsHave were set
		// before.
		this.m_TableData = _data;
		this.set_UnitCard();
	}

	private void set_UnitCard()
	{
		this.make_UnitIcon();
		this.m_UnitName.text = this.m_TableData.name;
		if (this.m_bIsHave)
		{
			TextData.commonStringBuilder.Length = 0;
			// JobTypeIcon is a format string filled with the attack type's number.
			TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)this.m_TableData.attackType);
			this.m_UnitType.SetSprite(TextData.commonStringBuilder.ToString());
			this.m_UnitName.color = Color.white;
			this.m_UnitNameBack.SetSprite(TextData.getSpriteName(TextData.Hero_nametag, 0));
			this.m_UnitNameBack.transform.localPosition = new Vector3(0f, 65f, -2f);
			this.m_UnitNameBack2.SetActive(true);
			// The name was just reset to the table name, so the suffix is appended only once.
			this.set_UnitUpgradePlusNum();
			this.set_UnitTitleColor();
			this.m_UnitBack.SetSprite("Hero_List_1");
			this.m_Data.check_ActiveAction();
			this.set_UpgradeMatState(this.m_bIsHave);
		}
		else
		{
			// For unowned cards every material slot is hidden and the piece count is shown
			// instead.
			this.m_UnitType.SetSprite("Hero_JobType_" + (int)this.m_TableData.attackType);
			this.m_UnitName.color = new Color(0.09411765f, 0.08235294f, 0.078431375f);
			this.m_UnitNameBack.SetSprite(TextData.getSpriteName(TextData.Hero_nametag, 1));
			this.m_UnitNameBack.transform.localPosition = new Vector3(0f, 60f, -2f);
			this.m_UnitNameBack2.gameObject.SetActive(false);
			this.m_UnitBack.SetSprite("Hero_List_2");
			for (int i = 0; i < this.m_aMat.Length; i++)
			{
				this.m_aMat[i].SetActive(false);
			}
			int num = 0;
			if (this.m_Data != null)
			{
				num = this.m_Data.piece;
			}
			this.m_HaveSoStone.text = string.Concat(new object[]
			{
				num,
				" / ",
				10f
			});
			this.m_SoStoneBar.Value = (float)num * 0.1f;
			this.m_SoStoneBar.slicedSpriteBar.gameObject.SetActive(num > 0);
		}
		this.m_SoStoneBar.gameObject.SetActive(!this.m_bIsHave);
		this.m_HaveSoStone.gameObject.SetActive(!this.m_bIsHave);
		if (this.m_Data != null)
		{
			this.m_Alarm.SetActive(this.m_Data.check_ActiveAction());
		}
		// Summoning is offered once the pieces reach evolution step 1's requirement; the UI_Line
		// effect is created once and kept in m_UnitFrameEffect, and is destroyed when the
		// condition no longer holds.
		if (this.m_Data != null && !this.m_bIsHave && this.m_Data.piece >= TableDataManager.instance.get_UnitEvolutionTableData(1).needPieceNum)
		{
			this.m_SummonText.gameObject.SetActive(true);
			this.m_SummonText.text = TextData.UnitUIText[29];
			if (this.m_UnitFrameEffect == null)
			{
				this.m_UnitFrameEffect = EffectManager.instance.addUIOneShotEffect("UI_Line", this.m_UnitIconTr, new Vector3(0f, 0f, -8f));
			}
		}
		else
		{
			this.m_SummonText.gameObject.SetActive(false);
			if (this.m_UnitFrameEffect != null)
			{
				UnityEngine.Object.Destroy(this.m_UnitFrameEffect);
			}
		}
	}

	private void set_UnitUpgradePlusNum()
	{
		// Suffix by upgradeNum: 3, 5, 7 and 10 add " +1", 8 and 11 add " +2", and all other values
		// add nothing.
		switch (this.m_Data.upgradeNum)
		{
		case 3:
		case 5:
		case 7:
		case 10:
			this.m_UnitName.text += " +1";
			break;
		case 8:
		case 11:
			this.m_UnitName.text += " +2";
			break;
		}
	}

	private void set_UnitTitleColor()
	{
		// Uses the m_nUpgreadeNum snapshot, not m_Data; for 12 or any unlisted value the colour is
		// left unchanged.
		switch (this.m_nUpgreadeNum)
		{
		case 1:
			this.m_UnitNameBack.color = new Color(0.7490196f, 0.7529412f, 0.84313726f);
			break;
		case 2:
		case 3:
			this.m_UnitNameBack.color = new Color(0.27450982f, 0.78039217f, 0.15686275f);
			break;
		case 4:
		case 5:
			this.m_UnitNameBack.color = new Color(0.2784314f, 0.72156864f, 1f);
			break;
		case 6:
		case 7:
		case 8:
			this.m_UnitNameBack.color = new Color(0.7254902f, 0.36862746f, 1f);
			break;
		case 9:
		case 10:
		case 11:
			this.m_UnitNameBack.color = new Color(1f, 0.78431374f, 0.12156863f);
			break;
		case 12:
			break;
		}
	}

	private void set_UpgradeMatState(bool _isHave)
	{
		// Slot i of m_aMat and m_aSp_MatPlus matches index i of upgradeUnitMat, so those arrays
		// need at least as many entries.
		if (this.m_Data.upgradeUnitMat != null && _isHave)
		{
			for (int i = 0; i < this.m_Data.upgradeUnitMat.Length; i++)
			{
				this.m_aMat[i].SetActive(true);
				if (this.m_Data.upgradeUnitMat[i] != null)
				{
					if (this.m_Data.upgradeUnitMat[i].state != this.m_aMatState[i] || this.m_bRefreshFlg)
					{
						this.m_aMatState[i] = this.m_Data.upgradeUnitMat[i].state;
						switch (this.m_Data.upgradeUnitMat[i].state)
						{
						case UpgradeMatState.None:
							this.m_aSp_MatPlus[i].gameObject.SetActive(false);
							break;
						case UpgradeMatState.HAVE:
							this.m_aSp_MatPlus[i].gameObject.SetActive(true);
							// Entry 10 of CommonIcon is used once the unit's level reaches the
							// material's limitLevel, otherwise entry 17.
							if (TableDataManager.instance.get_UpgradeUnitMatTableData(this.m_Data.upgradeUnitMat[i].tableID).limitLevel <= this.m_Data.level)
							{
								this.m_aSp_MatPlus[i].SetSprite(TextData.getSpriteName(TextData.CommonIcon, 10));
							}
							else
							{
								this.m_aSp_MatPlus[i].SetSprite(TextData.getSpriteName(TextData.CommonIcon, 17));
							}
							break;
						case UpgradeMatState.SET:
						{
							this.m_aSp_MatPlus[i].gameObject.SetActive(false);
							// Each SET slot adds a new icon to m_MatList; Refresh clears that list
							// on an upgrade or level change.
							Item_IconObj item_IconObj = UIManager.instance.MakeItemIconObj(this.m_aMat[i].transform, new Vector3(0f, -1f, -1f));
							item_IconObj.set_IconData(MoneyType.PmtMtr, this.m_Data.upgradeUnitMat[i].tableID);
							item_IconObj.set_TouchDel(new ItemIcon_ClickDel(this.EquipMatTouchDownDel), null);
							item_IconObj.hide_HaveNum(true);
							item_IconObj.transform.localScale = new Vector3(0.59f, 0.59f, 1f);
							this.m_MatList.Add(item_IconObj);
							break;
						}
						}
					}
				}
			}
		}
	}

	private void make_UnitIcon()
	{
		// The icon is created once and then reused; table data is used only when no UnitData is
		// present.
		if (this.m_UnitIcon == null)
		{
			this.m_UnitIcon = UIManager.instance.MakeUnitIconObj(this.m_UnitIconTr, DefineClass.gUIZFrontPos);
		}
		if (this.m_Data != null)
		{
			this.m_UnitIcon.set_UnitData(this.m_Data);
		}
		else
		{
			this.m_UnitIcon.set_UnitData(this.m_TableData);
		}
	}

	private void Touch_Down()
	{
		// The item-icon flag is consumed here whether or not it was set, so the next press on the
		// card counts again.
		if (!this.bItemIconTouch)
		{
			this.bTouch = true;
			this.touchStartPos = Input.mousePosition;
			tk2dUIManager.Instance.OnInputUpdate += new Action(this.Touch_Move);
		}
		this.bItemIconTouch = false;
	}

	private void EquipMatTouchDownDel(Item_IconObj _obj)
	{
		this.bItemIconTouch = true;
		this.bTouch = false;
	}

	private void Touch_Move()
	{
		if (this.bTouch)
		{
			// Only vertical movement counts: moving 25 units from the start point cancels the tap,
			// while 15 does not.
			float num = Mathf.Abs(this.touchStartPos.y - Input.mousePosition.y);
			if (num >= 20f)
			{
				this.bTouch = false;
			}
		}
	}

	private void Touch_Release()
	{
		// Unsubscribes on every release so Touch_Move runs only while a press is active.
		tk2dUIManager.Instance.OnInputUpdate -= new Action(this.Touch_Move);
		if (this.bTouch)
		{
			if (this.m_Data == null && this.m_TableData == null)
			{
				return;
			}
			// Owned or partially collected units are selected by data; a unit with only table data
			// is tracked by its table ID.
			if (this.m_Data != null)
			{
				GameData.SelectedUnit = this.m_Data;
			}
			else
			{
				GameData.SelectedUnit = null;
				GameData.SelectedUnsummonedUnit = this.m_TableData.tableID;
			}
			// Owned cards close the current UI and open the unit main menu.
			if (this.m_bIsHave)
			{
				UIManager.instance.Dismiss_UI();
				UIManager.instance.addUIMenu(UI_InfoType.Unit_Main);
			}
			else if (this.m_Data != null && this.m_Data.piece >= TableDataManager.instance.get_UnitEvolutionTableData(this.m_Data.upgradeNum + 1).needPieceNum)
			{
				// This check uses the step for upgradeNum + 1, while the summon text in
				// set_UnitCard uses step 1.
				PopupData _popupData = new PopupData(PopupType.Choise, TextData.UnitUIText[4] + " " + TextData.UnitUIText[3], string.Format(TextData.UnitUIText[22], TextData.UnitUIText[3]), new PopupResultDelegate(this.SummonUnitPopResult));
				PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _popupData);
			}
			else
			{
				if (!this.m_bIsHave)
				{
					GameData.SelectedUnit = null;
					GameData.SelectedUnsummonedUnit = this.m_TableData.tableID;
				}
				// Cards that cannot summon open the piece navigation window with the table ID
				// selected.
				UIManager.instance.addUIMenu(UI_InfoType.SoStone_NaviWindow);
			}
		}
	}

	private void SummonUnitPopResult(PopResult _result, object _param)
	{
		// Only a Yes answer sends the request; any other answer does nothing.
		if (_result == PopResult.Yes)
		{
			NetManager.instance.SendEvolutionUnit(this.m_Data.unitTableID, new netReceiveDataDel(this.ReceiveUnitSummon));
		}
	}

	private void ReceiveUnitSummon(Dictionary<string, object> _data)
	{
		// The gold, evolution index and piece count come from the response; the upgrade snapshot
		// becomes 1 and the card is rebuilt as owned.
		long _num = Convert.ToInt64(_data[JsonKey.Gold]);
		UserMain.instance.updateSeverPoint(MoneyType.Gold, _num);
		this.m_nEvolutionNum = Convert.ToInt32(_data[JsonKey.EvIdx]);
		this.m_nUpgreadeNum = 1;
		int num = Convert.ToInt32(_data[JsonKey.SoStn]);
		UserMain.instance.set_NewUnit(this.m_Data.unitTableID, this.m_nEvolutionNum);
		UserMain.instance.updateSeverPoint(MoneyType.SoStn, this.m_Data.unitTableID, (long)num);
		this.m_bIsHave = true;
		this.set_UnitCard();
		SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
		ThirdPartyManager.instance.sendUnitEvolution(this.m_Data.unitTableID, this.m_nEvolutionNum);
	}

	public void setUnitCardPosLine(Vector3 _pos, int _line)
	{
		// Positions and shows the card and records the list row it was placed in.
		base.transform.localPosition = _pos;
		base.gameObject.SetActive(true);
		this.Line = _line;
	}
}
