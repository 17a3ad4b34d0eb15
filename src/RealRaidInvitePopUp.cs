using System;
using UnityEngine;

public class RealRaidInvitePopUp : PopupControl
{
	public tk2dUIItem m_OkBtn;

	public tk2dUIItem m_OutBtn;

	public tk2dSprite TitleImg;

	public TextMesh m_InfoText;

	public TextLabel m_InputText;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.TitleImg.SetSprite(_popupData.title);
		this.m_InfoText.text = _popupData.subtext;
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		this.m_OutBtn.OnClick += new Action(this.TouchNoButton);
	}

	public override void TouchOkButton()
	{
		if (this.m_pPopupData.TextCheckDel == null)
		{
			base.TouchOkButton();
			return;
		}
		// With a check delegate the popup stays open until OkResult gets a true answer; a false
		// answer leaves it showing.
		this.m_pPopupData.TextCheckDel(this.m_InputText.text, new PopupTextCheckReturn(this.OkResult));
	}

	private void OkResult(bool _check)
	{
		if (_check)
		{
			// Sends the typed text back as the result parameter, not a plain OK.
			this.sendPopResult(PopResult.OK, this.m_InputText.text);
		}
	}
}
