/*
 * A rule screen that, on BringIn, picks a localized text file by uiInfoType, loads it into the
 * label and sizes the scroll area to fit.
 */
using UnityEngine;

public class RuleUI : UIBase
{
	public TextLabel m_RuleText;
	public tk2dUIScrollableArea m_Scroll;
	public tk2dUIItem m_BackBtn;
	public tk2dSprite m_TitleSp;
	
	// Use this for initialization
	void Start ()
	{
		m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;
	}
	
	public override void BringIn ()
	{
		base.BringIn();
		
		string fileName = string.Empty;
		
		// Three rule types also swap the title sprite; the others keep whatever title it already
		// shows.
		switch( uiInfoType )
		{
		case UI_InfoType.PvpRuleUI:
			fileName = "PvpRule";
			break;
		case UI_InfoType.TownRuleUI:
			fileName = "TownRule";
			break;
		case UI_InfoType.GuildBossRaidRule:
			fileName = "GuildRaidRule";
			m_TitleSp.SetSprite(TextData.FormatText(TextData.ImageText, 228));
			break;
		case UI_InfoType.GuildBattleRewardRule:
			fileName = "GuildBattleRewardRule";
			m_TitleSp.SetSprite(TextData.FormatText(TextData.ImageText, 105));
			break;
		case UI_InfoType.GuildBattleRule:
			fileName = "GuildBattleRule";
			break;
		case UI_InfoType.EvdafenRuleUI:
			fileName = "EvdafenRule";
			m_TitleSp.SetSprite(TextData.FormatText(TextData.ImageText, 265));
			break;
		}  
		
		// Unmatched types leave the name empty, so nothing is loaded and the previous text stays.
		if( !string.IsNullOrEmpty(fileName) )
		{	
			string text = ResourceManager.instance.LoadLocalText(Main.instance.supportLanguage, fileName);
			
			if( uiInfoType == UI_InfoType.GuildBossRaidRule )
			{
				text = TextData.FormatText(text, DefineClass.GUILDRAID_10BONUS, DefineClass.GUILDRAID_15BONUS); 
			}
			
			m_RuleText.text = text;
			// 30 units of padding are added below the measured text height.
			m_Scroll.ContentLength = m_RuleText.GetHeightSize() + 30.0f;	
		}
	}
}
