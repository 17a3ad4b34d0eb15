using System;
using System.Collections.Generic;
using UnityEngine;

public class TownAttackResultPopControl : PopupControl
{
	public TextMesh m_TitleText;

	public TextMesh m_InfoText;

	public tk2dUIScrollableArea m_ScrollArea;

	public Transform m_ItemTr;

	public tk2dUIItem m_OkBtn;

	private List<Item_IconObj> m_GetItemList = new List<Item_IconObj>();

	private float m_fItemWid = 90f;

	private float m_fItemGap = 10f;

	public override void Release()
	{
		for (int i = 0; i < this.m_GetItemList.Count; i++)
		{
			if (this.m_GetItemList[i] != null)
			{
				this.m_GetItemList[i].Release();
			}
		}
		base.Release();
	}

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		this.m_GetItemList.Clear();
		this.m_TitleText.text = TextData.TownText[8];
		this.m_InfoText.text = TextData.TownText[9];
		// With no loot, the info text moves down and shows the empty message instead of icons.
		if (TownManager.instance.getItemDataList.Count <= 0)
		{
			this.m_InfoText.transform.localPosition = new Vector3(0f, -70f, 0f);
			this.m_InfoText.text = TextData.GlovalText[47];
		}
		else
		{
			// More than five items start at the left edge of the visible area plus a gap, so the
			// list scrolls.
			float num = -this.m_ScrollArea.VisibleAreaLength/ 2f + this.m_fItemGap + this.m_fItemWid / 2f;
			if (TownManager.instance.getItemDataList.Count <= 5)
			{
				// Five or fewer items are centred on zero with a pitch of 100. Example with 3: the
				// first is at -100.
				num = (this.m_fItemWid + this.m_fItemGap) * (float)TownManager.instance.getItemDataList.Count / -2f + (this.m_fItemWid + this.m_fItemGap) / 2f;
			}
			for (int i = 0; i < TownManager.instance.getItemDataList.Count; i++)
			{
				GetItemData data = TownManager.instance.getItemDataList[i];
				Item_IconObj item_IconObj = UIManager.instance.MakeItemIconObj(this.m_ItemTr, new Vector3(num + (float)i * (this.m_fItemWid + this.m_fItemGap), 0f, 0f));
				item_IconObj.set_IconData(data.itemIconType, data.itemID, null);
				item_IconObj.set_HaveNum((int)data.itemCount);
				this.m_GetItemList.Add(item_IconObj);
			}
			// Content length is count times 100 plus one trailing gap, e.g. 7 items give 710.
			this.m_ScrollArea.ContentLength = (float)TownManager.instance.getItemDataList.Count * (this.m_fItemWid + this.m_fItemGap) + this.m_fItemGap;
		}
	}

	private Vector3 get_Pos(int _index, int _totalNum)
	{
		float num = (float)_totalNum * this.m_fItemWid / -2f + this.m_fItemWid / 2f;
		return new Vector3(num + (float)_index * this.m_fItemWid, 0f, 0f);
	}
}
