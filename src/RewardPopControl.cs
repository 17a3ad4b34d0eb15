using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardPopControl : PopupControl
{
	public tk2dUIItem btn_OK;

	public tk2dUIItem btn_Yes;

	public tk2dUIItem btn_No;

	public TextLabel mainText;

	public TextMesh titleText;

	public GameObject titleObj;

	public tk2dSlicedSprite backImgSliceSp;

	public Transform rewardTr;

	private tk2dSprite BtnTextSprite;

	private List<Item_IconObj> m_ItemList = new List<Item_IconObj>();

	private float m_fItemWid = 100f;

	public override void Release()
	{
		for (int i = 0; i < this.m_ItemList.Count; i++)
		{
			this.m_ItemList[i].Release();
		}
		this.m_ItemList.Clear();
		base.Release();
	}

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		btn_OK.OnClick += TouchOkButton;
		btn_Yes.OnClick += TouchYesButton;
		btn_No.OnClick += TouchNoButton;
		// Notice shows only OK and Choise shows only Yes and No; any other type shows no button.
		btn_OK.gameObject.SetActive(m_pPopupData.type == PopupType.Notice);
		btn_Yes.gameObject.SetActive(m_pPopupData.type == PopupType.Choise);
		btn_No.gameObject.SetActive(m_pPopupData.type == PopupType.Choise);
		// A custom label sprite is applied only when a name is given and the button has a child to
		// hold it.
		if (_popupData.OkImgName != string.Empty && btn_OK.transform.childCount > 0)
		{
			this.BtnTextSprite = btn_OK.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();
			if (this.BtnTextSprite != null)
			{
				this.BtnTextSprite.SetSprite(_popupData.OkImgName);
			}
		}
		if (_popupData.YesImgName != string.Empty && this.btn_Yes.transform.childCount > 0)
		{
			this.BtnTextSprite = this.btn_Yes.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();
			if (this.BtnTextSprite != null)
			{
				this.BtnTextSprite.SetSprite(_popupData.YesImgName);
			}
		}
		if (_popupData.NoImgName != string.Empty && this.btn_No.transform.childCount > 0)
		{
			this.BtnTextSprite = this.btn_No.transform.GetChild(0).GetComponentInChildren<tk2dSprite>();
			if (this.BtnTextSprite != null)
			{
				this.BtnTextSprite.SetSprite(_popupData.NoImgName);
			}
		}
		if (!string.IsNullOrEmpty(_popupData.title))
		{
			this.titleText.text = _popupData.title;
			this.titleObj.SetActive(true);
		}
		// Reward icons come from the shared list in PopUpManager, not from the popup data.
		if (PopUpManager.instance.rewardItemList.Count > 0)
		{
			for (int i = 0; i < PopUpManager.instance.rewardItemList.Count; i++)
			{
				GetItemData data = PopUpManager.instance.rewardItemList[i];
				Item_IconObj item_IconObj = UIManager.instance.MakeItemIconObj(rewardTr, get_Pos(i, PopUpManager.instance.rewardItemList.Count));
				item_IconObj.set_IconData(data.itemIconType, data.itemID, null);
				item_IconObj.set_HaveNum((int)data.itemCount);
				this.m_ItemList.Add(item_IconObj);
			}
		}
		this.mainText.text = this.m_pPopupData.subtext;
		this.mainText.maxWidth = 560;
		BringIn();
	}

	/// <summary>
	/// Centres items of fixed width on zero. Example with 3 items at 100: the first is at -100,
	/// then 0 and 100.
	/// </summary>
	private Vector3 get_Pos(int _index, int _totalNum)
	{
		float num = (float)_totalNum * this.m_fItemWid / -2f + this.m_fItemWid / 2f;
		return new Vector3(num + (float)_index * this.m_fItemWid, 0f, 0f);
	}
}
