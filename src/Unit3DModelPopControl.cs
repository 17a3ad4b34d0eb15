using System;
using System.Collections.Generic;
using UnityEngine;

public class Unit3DModelPopControl : PopupControl
{
	private UnitData m_UnitData;

	public TextLabel m_Title_Name;

	public FontShadow m_Title_NameShadow;

	private GameObject m_UnitObj;

	private string m_UnitAssetName;

	public Transform m_UnitTr;

	public tk2dUIItem m_TouchArea;

	public tk2dUIItem m_Btn_Out;

	public tk2dUIItem m_Btn_Left;

	public tk2dUIItem m_Btn_Right;

	public GameObject m_controlObj;

	public GameObject m_UsedIcon;

	public tk2dUIItem m_Btn_Buy;

	public tk2dSprite m_buyMoney;

	public TextMesh m_buyPrice;

	public tk2dUIItem m_Btn_Use;

	public Transform m_PageTrans;

	public GameObject m_pPageObj;

	public tk2dUIItem m_stroyBtn;

	private List<UnitSkinTableData> m_skinList;

	private int m_nStartSkinNum;

	private int m_nSelectSkinNum;

	private List<tk2dSprite> m_pageSpriteList = new List<tk2dSprite>();

	private Vector3 pagePos;

	private string skinOn = "skin_3";

	private string skinOff = "skin_4";

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_TouchArea.OnDown += new Action(this.touch_UnitDown);
		this.m_TouchArea.OnRelease += new Action(this.touch_UnitRelease);
		this.m_Btn_Left.OnClickUIItem += new Action<tk2dUIItem>(this.TouchArrow);
		this.m_Btn_Right.OnClickUIItem += new Action<tk2dUIItem>(this.TouchArrow);
		this.m_Btn_Out.OnClick += new Action(this.TouchOkButton);
		this.m_Btn_Buy.OnClick += new Action(this.TouchBuyBtn);
		this.m_Btn_Use.OnClick += new Action(this.TouchUseBtn);
		this.m_stroyBtn.OnClick += new Action(this.TouchStory);
		this.m_UnitData = GameData.SelectedUnit;
		// The skin in use at open is kept, so Release can tell whether it changed.
		this.m_nStartSkinNum = this.m_UnitData.useSkinNo;
		this.m_nSelectSkinNum = this.m_UnitData.useSkinNo;
		this.m_skinList = this.m_UnitData.unitTableData.getSkinList();
		// Page dots appear only when there is more than one skin; one dot per skin, 24 units apart
		// and centred, e.g. 3 skins sit at -24, 0 and 24.
		this.m_pPageObj.SetActive(this.m_skinList.Count > 1);
		if (this.m_skinList.Count > 1)
		{
			this.pagePos.x = (float)(this.m_skinList.Count - 1) * -12f;
			this.m_pPageObj.transform.localPosition = this.pagePos;
			this.m_pageSpriteList.Add(this.m_pPageObj.GetComponent<tk2dSprite>());
			for (int i = 1; i < this.m_skinList.Count; i++)
			{
				this.pagePos.x += 24f;
				GameObject gameObject = UnityEngine.Object.Instantiate(this.m_pPageObj) as GameObject;
				gameObject.transform.parent = this.m_PageTrans;
				gameObject.transform.localPosition = this.pagePos;
				this.m_pageSpriteList.Add(gameObject.GetComponent<tk2dSprite>());
			}
		}
		this.updatePageSprite();
		this.updateBtnState();
		this.set_UnitData(this.m_nSelectSkinNum);

		BringIn();
	}

	/// <summary>
	/// Only turns the object on; this override does not call the base BringIn.
	/// </summary>
	public override void BringIn()
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	public override void Release()
	{
		base.Release();
		this.release_UnitAsset();
		// Any change of the used skin goes to the server only once, when the popup closes;
		// TouchUseBtn changes just the local data.
		if (this.m_nStartSkinNum != this.m_UnitData.useSkinNo)
		{
			// useSkinNo is used as an index into the skin list, so skin numbers and list positions
			// must match.
			NetManager.instance.send_ChangeSkin(this.m_skinList[this.m_UnitData.useSkinNo].m_nIDX, null);
			UIManager.instance.NowUiBase().refreshValue();
		}
	}

	private void set_UnitData(int nSkinIndex)
	{
		this.m_Title_Name.text = this.m_skinList[nSkinIndex].m_skinName;
		this.m_Title_NameShadow.text = this.m_Title_Name.text;
		this.release_UnitAsset();
		// The asset name is the unit table ID times 10 plus the skin index, e.g. unit 123 with
		// skin 2 gives "1232". This allows at most 10 skins per unit.
		this.m_UnitAssetName = (GameData.SelectedUnit.unitTableID * 10 + nSkinIndex).ToString();
		this.load_UnitAsset();
	}

	private void updatePageSprite()
	{
		this.m_Btn_Left.gameObject.SetActive(this.m_nSelectSkinNum > 0);
		this.m_Btn_Right.gameObject.SetActive(this.m_pageSpriteList.Count > 1 && this.m_nSelectSkinNum < this.m_pageSpriteList.Count - 1);
		if (this.m_pageSpriteList.Count > 1)
		{
			for (int i = 0; i < this.m_pageSpriteList.Count; i++)
			{
				this.m_pageSpriteList[i].SetSprite((i != this.m_nSelectSkinNum) ? this.skinOff : this.skinOn);
			}
		}
	}

	private void updateBtnState()
	{
		this.m_controlObj.SetActive(UserMain.instance.haveUnit(this.m_UnitData.unitTableID));
		if (this.m_controlObj.activeSelf)
		{
			this.m_UsedIcon.SetActive(this.m_nSelectSkinNum == this.m_UnitData.useSkinNo);
			this.m_Btn_Buy.gameObject.SetActive(this.m_nSelectSkinNum != this.m_UnitData.useSkinNo && !this.m_UnitData.haveSkinNum(this.m_nSelectSkinNum));
			if (this.m_Btn_Buy.gameObject.activeSelf)
			{
				this.m_buyMoney.SetSprite(TextData.UserPointSpriteName[(int)this.m_skinList[this.m_nSelectSkinNum].m_buyType]);
				this.m_buyPrice.text = this.m_skinList[this.m_nSelectSkinNum].m_nPrice.ToString();
			}
			this.m_Btn_Use.gameObject.SetActive(this.m_nSelectSkinNum != this.m_UnitData.useSkinNo && this.m_UnitData.haveSkinNum(this.m_nSelectSkinNum));
		}
	}

	private void load_UnitAsset()
	{
		AssetManager.instance.LoadUnit(this.m_UnitAssetName, new assetLoadCompleteDel(this.unitLoadComDel));
	}

	private void release_UnitAsset()
	{
		// Nothing is released before the first load, while the asset name is still null.
		if (this.m_UnitAssetName != null)
		{
			UnityEngine.Object.Destroy(this.m_UnitObj);
			AssetManager.instance.ReleaseAsset(this.m_UnitAssetName);
		}
	}

	private void unitLoadComDel(string _name)
	{
		this.m_UnitObj = UnitManager.instance.make_GUIUnit(_name, Vector3.zero, DefineClass.Rotate180.eulerAngles, this.m_UnitTr, TextData.GUILayer, false);
	}

	private void change_UnitModel(tk2dUIItem _Btn)
	{
		this.release_UnitAsset();
		this.m_UnitAssetName = this.m_UnitData.unitTableData.assetID.ToString();
		this.load_UnitAsset();
	}

	private void touch_UnitDown()
	{
		// Rotation polling lasts from press to release; each Down adds a handler and each Release
		// removes one, so the two must stay paired.
		tk2dUIManager.Instance.OnInputUpdate += new Action(this.touch_UnitUpdate);
	}

	private void touch_UnitRelease()
	{
		tk2dUIManager.Instance.OnInputUpdate -= new Action(this.touch_UnitUpdate);
	}

	private void touch_UnitUpdate()
	{
		float num = 0f;
		if (Input.touchCount > 0)
		{
			// A touch takes priority over the mouse. The negated drag is multiplied by 10 to give
			// degrees about the up axis.
			num = -Input.touches[0].deltaPosition.x;
		}
		else
		{
			num = -Input.GetAxis(TextData.MouseX);
		}
		if (num != 0f && this.m_UnitTr != null)
		{
			this.m_UnitTr.rotation *= Quaternion.AngleAxis(num * 10f, Vector3.up);
		}
	}

	private void TouchArrow(tk2dUIItem _item)
	{
		// Any item that is not the right arrow steps back by one.
		this.m_nSelectSkinNum += ((!(this.m_Btn_Right == _item)) ? -1 : 1);
		// The index wraps at both ends, though the arrows are hidden at the ends anyway.
		if (this.m_nSelectSkinNum >= this.m_skinList.Count)
		{
			this.m_nSelectSkinNum = 0;
		}
		else if (this.m_nSelectSkinNum < 0)
		{
			this.m_nSelectSkinNum = this.m_skinList.Count - 1;
		}
		this.updatePageSprite();
		this.updateBtnState();
		this.set_UnitData(this.m_nSelectSkinNum);
	}

	private void TouchBuyBtn()
	{
		// The confirm dialog opens only when the player has enough of that currency; if not,
		// nothing happens.
		if (UserMain.instance.checkPlayerPoint(this.m_skinList[this.m_nSelectSkinNum].m_buyType, this.m_skinList[this.m_nSelectSkinNum].m_nPrice))
		{
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.PopUpText[0x33], this.m_skinList[this.m_nSelectSkinNum].m_skinName), new PopupResultDelegate(this.buySkinPopUpResultDel)));
		}
	}

	private void buySkinPopUpResultDel(PopResult _res, object _param)
	{
		if (_res == PopResult.Yes)
		{
			NetManager.instance.send_BuySkin(this.m_skinList[this.m_nSelectSkinNum].m_nIDX, new netReceiveDataDel(this.reciveBuySkinResult));
		}
	}

	private void reciveBuySkinResult(Dictionary<string, object> _pData)
	{
		SoundManager.instance.playFxSound(SoundIndex.successSound);
		MoneyType a = (MoneyType)JsonDecode.toInt(JsonKey.ItTp, _pData);
		UserMain.instance.updateSeverPoint(a, JsonDecode.toLong(JsonKey.ItNum, _pData));
		// After the balance is updated, the skin list is replaced with the server's list, and the
		// buttons are then refreshed to match it.
		this.m_UnitData.updateSkin(JsonDecode.toInt(JsonKey.SknNumLst, _pData));
		this.updateBtnState();
	}

	private void TouchUseBtn()
	{
		this.m_UnitData.useSkinNo = this.m_nSelectSkinNum;
		this.updateBtnState();
	}

	private void TouchStory()
	{
		PopupData popupData = new PopupData(PopupType.Notice, this.m_UnitData.unitTableData.name, TextData.get_heroStory(this.m_UnitData.unitTableID));
		popupData.set_Object(this.m_UnitData.unitTableID);
		PopUpManager.instance.addPopDialog(PopUpUI.HeroStoryPopUp, popupData);
	}
}
