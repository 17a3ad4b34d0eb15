using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitBoardStarPop : PopupControl
{
	public TextMesh m_TitleText;

	public TextMesh m_SubText;

	public tk2dUIItem m_BtnOK;

	public tk2dUIItem m_BtnNo;

	public tk2dUIItem[] m_aStarBtn;

	public GameObject[] m_aStarIcon;

	private int m_nStar;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_BtnOK.OnClick += new Action(this.TouchOkButton);
		this.m_BtnNo.OnClick += new Action(this.TouchNoButton);
		this.m_TitleText.text = _popupData.title;
		this.m_SubText.text = _popupData.infotext;
		for (int i = 0; i < this.m_aStarBtn.Length; i++)
		{
			this.m_aStarBtn[i].OnClickUIItem += new Action<tk2dUIItem>(this.TouchStar);
		}
		// The rating starts at five stars.
		this.setStar(5);
	}

	private void TouchStar(tk2dUIItem _item)
	{
		for (int i = 0; i < this.m_aStarBtn.Length; i++)
		{
			if (_item == this.m_aStarBtn[i])
			{
				// A star button at index i gives a rating of i + 1, and every icon below that
				// count is shown.
				this.setStar(i + 1);
				break;
			}
		}
	}

	private void setStar(int _nStar)
	{
		for (int i = 0; i < this.m_aStarIcon.Length; i++)
		{
			this.m_aStarIcon[i].SetActive(i < _nStar);
		}
		this.m_nStar = _nStar;
	}

	public override void TouchOkButton()
	{
		// Unlike the base version, this OK waits for the server; the popup closes only in the
		// receive callback, with a Yes result.
		NetManager.instance.SendSetUnitStar(UnitBoardMain.instance.nTableID, this.m_nStar, new netReceiveDataDel(this.GetSetUnitStarReceive));
	}

	private void GetSetUnitStarReceive(Dictionary<string, object> data)
	{
		SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
		UnitBoardMain.instance.ItrNum = JsonDecode.toFloat(JsonKey.ItrInfo, data);
		this.TouchYesButton();
	}
}
