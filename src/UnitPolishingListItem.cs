/*
 * Shows one polishing row for a unit at one evolution step: the stored option values and their
 * caps, a lock state, and any pending roll result with an apply button. initData hooks up the
 * button handlers once, loads the table row for the unit's grow type and step, and redraws the
 * row; it then shows the deltas from the user's polishing history if that history belongs to this
 * unit and holds a nonzero entry for this step. Polishing sends a roll request, and
 * PolishingReceive stores the result, updates an item count, calls the refresh delegate and shows
 * the deltas. ApplyPolishing commits the roll, and ApplyPolishingReceive writes the returned
 * values into the unit and redraws the row.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UnitPolishingListItem : MonoBehaviour
{
	private UnitData m_pUnitData;

	private int m_nEvolNum;

	private UnitPolishingTableData m_pTableData;

	public GameObject m_openObj;

	public GameObject[] m_starObjArr;

	public Transform m_lockSpriteTrans;

	public tk2dUIItem m_polishingBtn;

	public tk2dUIItem m_applyBtn;

	public tk2dUIItem m_lockMaskObj;

	public TextMesh[] m_optionData;

	public TextMesh[] m_optionMax;

	public TextMesh[] m_resultPolishingNum;

	private bool m_bInit;

	private voidDel m_RefreshDel;

	private List<int> m_OptionNumList = new List<int>();

	private bool bMaxNum;

	/// <summary>
	/// Replaces rather than adds, so a second call drops the earlier delegate; PolishingReceive
	/// invokes it with no null check, so it must be set before a roll returns.
	/// </summary>
	public void add_RefreshDel(voidDel _del)
	{
		this.m_RefreshDel = _del;
	}

	/// <summary>
	/// Reuses the step stored by the last initData, so initData must have run at least once before
	/// this is called.
	/// </summary>
	public void refreshData(UnitData _unitData)
	{
		this.initData(_unitData, this.m_nEvolNum);
	}

	public void initData(UnitData _unitData, int _evolNum)
	{
		// The flag makes the click handlers attach only on the first call, so later refreshes do
		// not subscribe them again.
		if (!this.m_bInit)
		{
			this.m_bInit = true;
			this.m_polishingBtn.OnClick += new Action(this.Polishing);
			this.m_applyBtn.OnClick += new Action(this.ApplyPolishing);
			this.m_lockMaskObj.OnClick += new Action(this.LockPopup);
		}
		this.m_pUnitData = _unitData;
		this.m_nEvolNum = _evolNum;
		this.m_pTableData = TableDataManager.instance.get_unitPolishingData(this.m_pUnitData.unitTableData.growType, this.m_nEvolNum);
		this.set_UnitPolishingListItem();
		// The history carries one unit index (MonIdx); for any other unit the result texts stay
		// hidden, as set_UnitPolishingListItem left them.
		if (UserMain.instance.getUnitPolHis().MonIdx == this.m_pUnitData.unitTableID)
		{
			int[] array = UserMain.instance.getUnitPolHis().UnitPolHisDic[this.m_nEvolNum];
			bool flag = false;
			for (int i = 0; i < array.Length; i++)
			{
				if (array[i] != 0)
				{
					flag = true;
					break;
				}
			}
			// An all-zero entry for this step means there is no pending roll, so the apply button
			// stays hidden.
			if (!flag)
			{
				return;
			}
			string text;
			for (int j = 0; j < DefineClass.UnitPolishingStatNum; j++)
			{
				TextData.commonStringBuilder.Length = 0;
				// Non-negative deltas go through StatInfoText[4]; negative ones use ToString,
				// which already includes the minus sign.
				if (array[j] >= 0)
				{
					TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[4], array[j]);
					text = TextData.commonStringBuilder.ToString();
				}
				else
				{
					text = array[j].ToString();
				}
				TextData.commonStringBuilder.Length = 0;
				TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[22], text);
				text = TextData.commonStringBuilder.ToString();
				// Zero stays uncoloured; only positive deltas turn green and only negative ones
				// turn red.
				if (array[j] > 0)
				{
					text = TextData.UI_Green(text);
				}
				if (array[j] < 0)
				{
					text = TextData.UI_Red(text);
				}
				this.m_resultPolishingNum[j].gameObject.SetActive(true);
				this.m_resultPolishingNum[j].text = text;
			}
			this.m_applyBtn.gameObject.SetActive(true);
		}
	}

	private void set_UnitPolishingListItem()
	{
		// True when this step is above the unit's current evolution, meaning the row is locked.
		bool flag = this.m_nEvolNum > this.m_pUnitData.evolutionNum;
		this.m_lockMaskObj.gameObject.SetActive(flag);
		this.m_openObj.SetActive(!flag);
		this.m_lockSpriteTrans.gameObject.SetActive(flag);
		for (int i = 0; i < this.m_starObjArr.Length; i++)
		{
			// Stars show only while the row is locked, one for each index below the step; step 3
			// lights stars 0 to 2.
			this.m_starObjArr[i].SetActive(flag && i < this.m_nEvolNum);
		}
		if (flag)
		{
			// The lock sprite's x is -105 + 35 × step, so step 3 puts it at 0.
			this.m_lockSpriteTrans.localPosition = new Vector3(-105f + 35f * (float)this.m_nEvolNum, 0f, 0f);
		}
		// Hides any earlier pending result; initData or PolishingReceive shows it again when one
		// exists.
		this.m_applyBtn.gameObject.SetActive(false);
		for (int j = 0; j < DefineClass.UnitPolishingStatNum; j++)
		{
			this.m_resultPolishingNum[j].gameObject.SetActive(false);
		}
		this.set_UnitPolishingNumText();
	}

	private void set_UnitPolishingNumText()
	{
		this.m_OptionNumList.Clear();
		for (int i = 0; i < DefineClass.UnitPolishingStatNum; i++)
		{
			this.m_OptionNumList.Add(this.m_pUnitData.getUnitPolishingData(this.m_nEvolNum, i));
		}
		for (int j = 0; j < DefineClass.UnitPolishingStatNum; j++)
		{
			TextData.commonStringBuilder.Length = 0;
			TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[4], this.m_OptionNumList[j]);
			string text = TextData.commonStringBuilder.ToString();
			TextData.commonStringBuilder.Length = 0;
			TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0], TextData.StatTypeText[(int)this.m_pTableData.statTypeList[j]], text);
			text = TextData.commonStringBuilder.ToString();
			this.m_optionData[j].text = TextData.UI_Orange(text);
			TextData.commonStringBuilder.Length = 0;
			TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[0], TextData.GlovalText[3], this.m_pTableData.optionMaxList[j]);
			this.m_optionMax[j].text = TextData.commonStringBuilder.ToString();
		}
		// Becomes true only when every option has reached its cap, and then the lock mask covers
		// the row even on an unlocked step.
		this.bMaxNum = true;
		for (int k = 0; k < DefineClass.UnitPolishingStatNum; k++)
		{
			if (this.m_OptionNumList[k] < this.m_pTableData.optionMaxList[k])
			{
				this.bMaxNum = false;
			}
		}
		if (this.bMaxNum)
		{
			this.m_lockMaskObj.gameObject.SetActive(true);
		}
	}

	private void Polishing()
	{
		// With a zero ticket count the request is not sent and only a popup appears.
		if (UserMain.instance.get_PolishingTk(1) == 0)
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[99]);
			return;
		}
		NetManager.instance.send_UnitPolsRand(this.m_pUnitData.unitTableID, this.m_nEvolNum, 1, 1, new netReceiveDataDel(this.PolishingReceive));
	}

	private void PolishingReceive(Dictionary<string, object> _data)
	{
		// The history is stored first, so the array read below holds this roll.
		UserMain.instance.setUnitPolRandResult(_data);
		int _id = JsonDecode.toInt(JsonKey.EtcItIdx, _data);
		int _num = JsonDecode.toInt(JsonKey.EtcItCnt, _data);
		UserMain.instance.updateSeverPoint(MoneyType.EtcIt, _id, (long)_num);
		this.m_RefreshDel();
		int[] array = UserMain.instance.getUnitPolHis().UnitPolHisDic[this.m_nEvolNum];
		for (int i = 0; i < DefineClass.UnitPolishingStatNum; i++)
		{
			TextData.commonStringBuilder.Length = 0;
			string text;
			if (array[i] >= 0)
			{
				TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[4], array[i]);
				text = TextData.commonStringBuilder.ToString();
			}
			else
			{
				text = array[i].ToString();
			}
			TextData.commonStringBuilder.Length = 0;
			TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[22], text);
			text = TextData.commonStringBuilder.ToString();
			if (array[i] > 0)
			{
				text = TextData.UI_Green(text);
			}
			if (array[i] < 0)
			{
				text = TextData.UI_Red(text);
			}
			this.m_resultPolishingNum[i].gameObject.SetActive(true);
			this.m_resultPolishingNum[i].text = text;
		}
		this.m_applyBtn.gameObject.SetActive(true);
		SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
	}

	private void ApplyPolishing()
	{
		NetManager.instance.send_UnitPolsCommit(this.m_pUnitData.unitTableID, this.m_nEvolNum, new netReceiveDataDel(this.ApplyPolishingReceive));
	}

	private void ApplyPolishingReceive(Dictionary<string, object> _data)
	{
		// The committed values come from the MonPol list; redrawing afterward also recomputes
		// bMaxNum.
		List<object> _list = JsonDecode.toList(JsonKey.MonPol, _data);
		this.m_pUnitData.updateUnitPolishingData(_list);
		this.m_pUnitData.reset_UnitData();
		this.set_UnitPolishingNumText();
		UserMain.instance.setUnitPolRandResult(_data);
		PopUpManager.instance.addTimePopDialog(TextData.PopUpText[102]);
		this.applyBtnOff();
		SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
		UIManager.instance.refreshMenuControl();
	}

	private void LockPopup()
	{
		// The max message takes priority over the locked-step message when both apply.
		if (this.bMaxNum)
		{
			PopUpManager.instance.addTimePopDialog(TextData.PopUpText[100]);
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(TextData.FormatText(TextData.PopUpText[101], this.m_nEvolNum));
		}
	}

	public void applyBtnOff()
	{
		this.m_applyBtn.gameObject.SetActive(false);
		// Loops over the full array length rather than UnitPolishingStatNum.
		for (int i = 0; i < this.m_resultPolishingNum.Length; i++)
		{
			this.m_resultPolishingNum[i].gameObject.SetActive(false);
		}
	}
}
