using System;
using UnityEngine;

/// <summary>
/// 플레이 중 미션 횟수를 채웠을 때 그 미션 이름을 알리는 팝업. popupObj 는 미션 테이블 idx 다.
/// 시간 팝업처럼 2초 뒤 스스로 닫히고, 누르면 바로 닫힌다.
/// </summary>
public class MissionComPopup : PopupControl
{
	private DateTime PopupTime;

	public TextLabel infoText;

	public tk2dUIItem m_Mask;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_Mask.OnClick += new Action(this.OutEvent);
		this.PopupTime = TimeManager.instance.Now;
		this.infoText.text = TableDataManager.instance.get_MissionTableData((int)this.m_pPopupData.popupObj).missionText;
		BringIn();
	}

	private void Update()
	{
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
