using System;
using UnityEngine;

public class TimePopControl : PopupControl
{
	private DateTime PopupTime;

	public TextLabel infoText;

	public tk2dUIItem m_Mask;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_Mask.OnClick += new Action(this.OutEvent);
		// The large negative z sets this popup's depth on the z axis.
		base.transform.localPosition = new Vector3(0f, 0f, -3950f);
		this.PopupTime = TimeManager.instance.Now;
		this.infoText.text = this.m_pPopupData.subtext;
		// popupObj and popupObj2 must both be boxed bools, or the casts throw.
		bool blur = (bool)_popupData.popupObj;
		PopUpManager.instance.m_backImg.gameObject.SetActive(blur);
		bool flag = (bool)_popupData.popupObj2;
		if (flag)
		{
			// With the mask disabled, the popup can only close through the timer in Update.
			this.m_Mask.enabled = false;
		}
		BringIn();
	}

	private void Update()
	{
		// TimeSpan.Seconds is only the seconds part, not the total, but here it reaches 2 long
		// before it wraps, so the popup closes after about two seconds.
		if ((TimeManager.instance.Now - this.PopupTime).Seconds >= 2)
		{
			this.sendPopResult(PopResult.OK, null);
		}
	}

	private void OutEvent()
	{
		this.sendPopResult(PopResult.OK, null);
	}
}
