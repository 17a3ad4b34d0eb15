/*
 * Shows one enemy guild in the guild battle list with its name and member count, battle point,
 * tribute label and rank. Both buttons store the guild in GuildManager.enemyGuildData before
 * opening a menu. The attack button does so only when check_GuildBattle passes, and it dismisses
 * the current UI first. Start subscribes the buttons once, so set_GuildBattleListItem can refill
 * the row.
 */
using UnityEngine;

public class GuildBattleListItem : MonoBehaviour {
	
	public GuildInfo m_GuildInfoObj;
	
	public tk2dUIItem m_AttackBtn;
	public tk2dUIItem m_GuildInfoBtn;
    
    //길드 리스트 아이템의 길드이름, 길드레이팅점수(전투력), 길드상납점수
    public TextReSize m_GuildName;
	public TextMesh m_GuildBattlePoint;
	public TextReSize m_GuildBlackCoin;
	
	public tk2dTextMesh m_RankingText;
	public tk2dSprite m_RankingIcon;
	
	GuildData m_GuildData;
	/// <summary>
	/// Member-count text built in set_GuildBattleListItem and embedded in the name.
	/// </summary>
	string tempStr;
	
	private GuildData guildData
	{
		get{ return m_GuildData; }
	}
	
	// Use this for initialization
	void Start () {
		m_AttackBtn.OnClick += AttackBtnUI;
		m_GuildInfoBtn.OnClick += GuildInfoBtnUI;
	}
	
	public void set_GuildBattleListItem(GuildData _guildData)
	{
		m_GuildData = _guildData;
		m_GuildInfoObj.set_Data(guildData);
        
        // 길드명 
		tempStr = TextData.FormatText(TextData.GuildUIText[55],guildData.battleMemberCount); // Member Max 떄문임.
		
		m_GuildName.text = TextData.FormatText(TextData.StatInfoText[7], guildData.name, tempStr);
		
		//길드 레이팅 포인트 = 길드전투력
		m_GuildBattlePoint.text = TextData.FormatText( TextData.StatInfoText[8], 
		                                               TextData.GuildUIText[13], guildData.totalBattlePoint);
		m_GuildBlackCoin.text = TextData.GuildUIText[12]; //"명령게이지 상납횟수";
		
        // 랭킹1,2,3 에 따른 우승자 마크, 그 외에는 숫자표시
		bool _bWin = guildData.rankNum >= 1 && guildData.rankNum <= 3;
		m_RankingText.gameObject.SetActive(!_bWin);
		m_RankingIcon.gameObject.SetActive(_bWin);
		
		if( _bWin ) 
		{
			// Ranks 1 to 3 map to icons 43 to 45.
			m_RankingIcon.SetSprite( TextData.getSpriteName(TextData.CommonIcon, 42 + guildData.rankNum) );
		}
		else {
			// Rank 0 shows the minus text; ranks above 3 show their number.
			m_RankingText.text = guildData.rankNum == 0 ? TextData.Minus : guildData.rankNum.ToString();
		}
	}
	
	public void Release() {}
	
	private void AttackBtnUI()
	{
		if(GuildManager.instance.check_GuildBattle()) 
		{
			GuildManager.instance.enemyGuildData = guildData;
			UIManager.instance.Dismiss_UI();
			UIManager.instance.addUIMenu(UI_InfoType.GuildBattleEnter);
		}
	}
	
	private void GuildInfoBtnUI()
	{
		GuildManager.instance.enemyGuildData = guildData;
		UIManager.instance.addUIMenu(UI_InfoType.GuildBattleEnemyInfo);
	}
}
