using System;
using UnityEngine;

public class RankBestPopControl : PopupControl
{
	public tk2dUIItem m_OkBtn;

	public TextMesh nowRankNumTitle;

	public tk2dTextMesh nowRankNum;

	public TextMesh beforRankNumTitle;

	public TextMesh beforRankNum;

	public TextMesh rewardTitle;

	public TextMesh rewardNumText;

	public TextMesh rewardInfo;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		this.nowRankNumTitle.text = TextData.GlovalText[0x12];
		this.beforRankNumTitle.text = TextData.GlovalText[0x11];
		this.rewardTitle.text = TextData.GlovalText[0x13];
		this.rewardInfo.text = TextData.PopUpText[0x3b];
		this.nowRankNum.text = RankBattleManager.instance.myRankData.RkNum.ToString();
		int num = RankBattleManager.instance.myRankData.RkNum;
		// Only the low 24 bits of the stored previous top rank are used as the rank; any higher
		// bits are masked off.
		int num2 = RankBattleManager.instance.m_nBeforTopRkIdx & 0xffffff;
		// Shown as an absolute gap, so the text carries no sign whether the rank rose or fell.
		int num3 = Mathf.Abs(num - num2);
		this.beforRankNum.text = string.Format(TextData.StatInfoText[14], num2, num3);
		this.rewardNumText.text = string.Format(TextData.StatInfoText[6], RankBattleManager.instance.m_nRewardGoBell);
	}
}
