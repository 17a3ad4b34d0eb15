/*
 * Shows one guild member's reward row: nickname, optional unit icon, rank, coin counts,
 * contribution percent and expected gauge. The rank comes from the row index, not from the data,
 * and is replaced by a minus when contribution is zero. The expected gauge is that percent of the
 * guild's rank point, truncated; for example, 25 percent of 400 gives 100.
 */
using UnityEngine;


public class GuildBattleUserRewardListItem : MonoBehaviour {
    
	Unit_IconObj m_UnitIcon;
	
	GuildUserData m_GuildUserData;
	
	public TextMesh m_MakeNumText;
	public TextMesh m_LootNumText;
	public TextMesh m_ContributePerText;
	public TextMesh m_ExpectNumText;
	public tk2dTextMesh m_RankNumText;

	public tk2dSprite m_RankIcon;
	public TextReSize m_NickName;
	public Transform m_UnitIconTr;

	public GameObject m_BackDeco;  

	
	private GuildUserData guildUserData
	{
		get{ return m_GuildUserData; }
	}
	
	public void Release()
	{
		if(m_UnitIcon != null)
		{
			m_UnitIcon.Release();
		}
	}
	
	public void set_ListItem(bool _bGuildTime, int _index, GuildUserData _data)
	{
		m_GuildUserData = _data;

		m_BackDeco.SetActive(_index % 2 == 0); // 리스트 짝수, 홀수에따라

		m_NickName.text = guildUserData.userNick;
		// Only a positive unit ID gets an icon, and it is display-only, with its collider off and
		// its level and effect hidden.
		if(_data.guildUnitData.unitData.unitTableID > 0)
		{
			m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
			m_UnitIcon.collider.enabled = false;
			m_UnitIcon.set_UnitData(_data.guildUnitData.unitData);
			m_UnitIcon.hide_Level(true);
			m_UnitIcon.hide_Effect();
		}
		
		if(guildUserData.contriPer == 0.0f)
		{
			m_RankNumText.gameObject.SetActive(true);
			m_RankIcon.gameObject.SetActive(false);
			
			m_RankNumText.text = TextData.Minus;
		}
		else
		{
			// 1,2,3등
			if(_index < 3)
			{
				m_RankNumText.gameObject.SetActive(false);
				m_RankIcon.gameObject.SetActive(true); 
				// Indexes 0 to 2 map to icons 43 to 45; later rows show index + 1, so index 5
				// reads 6.
				m_RankIcon.SetSprite( TextData.getSpriteName( TextData.CommonIcon, 43 + _index ) );
			}
			else 
			{
				m_RankNumText.gameObject.SetActive(true);
				m_RankIcon.gameObject.SetActive(false); //그 외에는 숫자표시

				m_RankNumText.text = (_index+1).ToString();
			}
		}
		
		if(_bGuildTime)
		{
			m_MakeNumText.text = guildUserData.makeBlk.ToString(); // 금일 획득 블랙코인
			m_LootNumText.text = guildUserData.lootBlk.ToString(); // 금일 획득 블랙코인
		}
		else {
			// Outside guild time the combined coin count goes in the first column and the loot
			// column shows the zero text.
			m_MakeNumText.text = guildUserData.get_BlkCoCount().ToString(); // 공성동안은 합쳐서 획득블랙코인으로 처리
			m_LootNumText.text = TextData.ZeroText;
		}
		
		// 공헌도%
		m_ContributePerText.text = TextData.FormatText(TextData.StatInfoText[3],(int)guildUserData.contriPer);
		// 명령게이지 예상치
		m_ExpectNumText.text = ((int)(guildUserData.contriPer*GuildManager.instance.myGuildData.rankPoint / 100)).ToString();
	}
}
