/*
 * Shows a timed popup with the popup data's subtext and reports OK once two seconds have passed
 * since it opened.
 */
using UnityEngine;
using System;

public class ThreeBattleOverTimePop : PopupControl
{
	private DateTime PopupTime;

	public TextLabel infoText;

	public override void initPopUp( PopupData _popupData )
	{
		base.initPopUp( _popupData );

		// A z of -3950 places the popup in front of other UI.
		this.transform.localPosition = new Vector3( 0.0f , 0.0f , -3950 );

		PopupTime = TimeManager.instance.Now;

		infoText.text = m_pPopupData.subtext;

		BringIn();
	}

	void Update()
	{
		// Uses the Seconds value of the elapsed TimeSpan, checked every frame.
		if((TimeManager.instance.Now - PopupTime).Seconds >= 2)
		{
			sendPopResult(PopResult.OK, null);
		}
	}
}
