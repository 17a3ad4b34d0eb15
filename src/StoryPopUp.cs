using System;
using UnityEngine;

public class StoryPopUp : PopupControl
{
	public TextReSize m_TitleText;

	public TextLabel m_InfoText;

	public tk2dUIItem m_OkBtn;

	public tk2dUIScrollableArea m_ScrollArea;

	public Transform m_unitIconTrans;

	private Unit_IconObj m_unitIcon;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		this.m_TitleText.text = _popupData.title;
		this.m_InfoText.text = _popupData.subtext;
		if (this.m_unitIconTrans != null)
		{
			this.m_unitIcon = UIManager.instance.MakeUnitIconObj(this.m_unitIconTrans, Vector3.zero);
			// popupObj must hold a boxed int unit table index here, or the cast throws.
			int idx = (int)_popupData.popupObj;
			this.m_unitIcon.set_UnitData(TableDataManager.instance.get_UnitTable(idx));
			this.m_unitIcon.m_Mask2.SetActive(false);
		}
		// Scroll length follows the rendered height of the text plus 10 units of padding.
		this.m_ScrollArea.ContentLength = this.m_InfoText.renderer.bounds.size.y + 10f;

		BringIn();
	}

	public override void Release()
	{
		// base.Release runs before the icon is freed, so the icon is always released last.
		base.Release();
		if (this.m_unitIcon != null)
		{
			this.m_unitIcon.Release();
			this.m_unitIcon = null;
		}
	}
}
