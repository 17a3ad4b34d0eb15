using UnityEngine;

/// <summary>
/// The tab bar on top of the guild screens, one button per GuildTabType. The current tab is lit;
/// another tab replaces the current guild screen with its own.
/// </summary>
public class GuildTopMenu : MonoBehaviour
{
	public tk2dUIItem[] m_aTabBtn;
	public tk2dSlicedSprite[] m_aTabSprite;
	public GameObject m_RecruitAlarm;

	private GuildTabType m_CurrentTab = GuildTabType.GuildMain;
	private bool m_bInit = false;

	public void init(GuildTabType _tab)
	{
		m_CurrentTab = _tab;

		if (!m_bInit)
		{
			m_bInit = true;
			for (int i = 0; i < m_aTabBtn.Length; i++)
			{
				m_aTabBtn[i].OnClickUIItem += TouchTab;
			}
		}

		set_TabState();
	}

	/// <summary>
	/// Refreshes the lit tab and the join-request alarm each time the screen comes in.
	/// </summary>
	public void BringIn()
	{
		set_TabState();
		if (m_RecruitAlarm != null)
			m_RecruitAlarm.SetActive(GuildManager.instance.isNewRequest);
	}

	void set_TabState()
	{
		for (int i = 0; i < m_aTabSprite.Length; i++)
		{
			m_aTabSprite[i].SetSprite(i == (int)m_CurrentTab ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
		}
	}

	void TouchTab(tk2dUIItem _item)
	{
		for (int i = 0; i < m_aTabBtn.Length; i++)
		{
			if (m_aTabBtn[i] == _item)
			{
				move_Tab((GuildTabType)i);
				break;
			}
		}
	}

	void move_Tab(GuildTabType _tab)
	{
		if (_tab == m_CurrentTab) return;

		UI_InfoType uiType = UI_InfoType.Max;
		switch (_tab)
		{
			case GuildTabType.GuildMain:		uiType = UI_InfoType.GuildMain;			break;
			case GuildTabType.GuildBattle:		uiType = UI_InfoType.GuildBattle;		break;
			case GuildTabType.GuildBossRaid:	uiType = UI_InfoType.GuildBossRaid;		break;
			case GuildTabType.GuildEncourage:	uiType = UI_InfoType.GuildEncourage;	break;
			case GuildTabType.GuildRanking:
				GameData.LinkRankingType = RankingTabType.Guild;
				uiType = UI_InfoType.Ranking_Main;
				break;
			case GuildTabType.GuildShop:
				GameData.SelectedShopType = ShopType.GuildShop;
				uiType = UI_InfoType.LobbyShopUI;
				break;
		}
		if (uiType == UI_InfoType.Max) return;

		UIManager.instance.Dismiss_UI();
		UIManager.instance.addUIMenu(uiType);
	}
}
