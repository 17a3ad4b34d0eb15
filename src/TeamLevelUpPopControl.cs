using System;
using UnityEngine;

public class TeamLevelUpPopControl : PopupControl
{
	public TextMesh m_TeamLevelText;

	public TextMesh m_PreTeamLevelText;

	public TextMesh m_NowTeamLevelText;

	public TextMesh m_ActionPointText;

	public TextMesh m_PreActionPointText;

	public TextMesh m_NowActionPointText;

	public TextMesh m_MaxActionPointText;

	public TextMesh m_PreMaxActionPointText;

	public TextMesh m_NowMaxActionPointText;

	public TextMesh m_MaxTapGaugeText;

	public TextMesh m_PreMaxTapGaugeText;

	public TextMesh m_NowMaxTapGaugeText;

	public tk2dUIItem m_OkBtn;

	public override void initPopUp(PopupData _popupData)
	{
		base.initPopUp(_popupData);
		this.m_OkBtn.OnClick += new Action(this.TouchOkButton);
		this.m_TeamLevelText.text = TextData.GlovalText[1];
		this.m_ActionPointText.text = TextData.GlovalText[2];
		this.m_MaxActionPointText.text = TextData.GlovalText[3];
		this.m_MaxTapGaugeText.text = TextData.PopUpText[11];
		this.m_PreTeamLevelText.text = GameData.PreTeamLevel.ToString();
		this.m_NowTeamLevelText.text = UserMain.instance.playerLv.ToString();
		this.m_PreActionPointText.text = GameData.PreTeamWtBell.ToString();
		this.m_NowActionPointText.text = UserMain.instance.playerPoint(MoneyType.WtBell).ToString();
		// Reads the exp table rows for both the old and the new level; each lookup must find a
		// row.
		ExpTableData expTableData = TableDataManager.instance.get_ExpTableData(GameData.PreTeamLevel);
		this.m_PreMaxActionPointText.text = expTableData.maxActionPoint.ToString();
		expTableData = TableDataManager.instance.get_ExpTableData(UserMain.instance.playerLv);
		this.m_NowMaxActionPointText.text = expTableData.maxActionPoint.ToString();
		// Max tap gauge is 100 plus 2 per level, e.g. level 10 gives 120.
		this.m_PreMaxTapGaugeText.text = (100 + GameData.PreTeamLevel * 2).ToString();
		this.m_NowMaxTapGaugeText.text = (100 + UserMain.instance.playerLv * 2).ToString();
		UIManager.instance.set_AutoRetry(false);
	}

	public override void Release()
	{
		base.Release();
		// The review prompt appears only when this level-up crosses from below 16 to 16 or higher,
		// so it is asked once per crossing.
		if (GameData.PreTeamLevel < 16 && UserMain.instance.playerLv >= 16)
		{
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.PopUpText[0x19], new PopupResultDelegate(this.reviewPopResult)));
		}
	}

	private void reviewPopResult(PopResult _result, object _param)
	{
		if (_result == PopResult.Yes)
		{
			// Opens the store page only on Yes; any other answer does nothing.
			Application.OpenURL(URLData.MarketURL);
		}
	}
}
