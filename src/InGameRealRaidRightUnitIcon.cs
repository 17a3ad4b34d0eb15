/*
 * Extends the unit icon with nickname, rank and damage-percentage text for the real raid's unit
 * list. set_Init fills in the name and the starting rank with 0 percent, and set_DamageRank later
 * refreshes the rank and percentage.
 */
using UnityEngine;

// InGameRealRaidBossInfo : UI 하단 몬스터 HP 바
// InGameRealRaidRightUnitIcon : 우측 상단 유닛 아이콘
public class InGameRealRaidRightUnitIcon : InGameLeftUnitIconObj
{
	public TextMesh m_NickName;
	public tk2dTextMesh m_RankNum;
	public tk2dTextMesh m_DmgPer;

	public void set_Init(string _nickName, int _tempRank)
	{
		m_NickName.text = _nickName;
		m_RankNum.text = _tempRank.ToString();
		m_DmgPer.text = TextData.FormatText(TextData.StatInfoText[3], 0);
	}

	public void set_DamageRank(int _dmgPer, int _rank)
	{
		m_RankNum.text = _rank.ToString();
		m_DmgPer.text = TextData.FormatText(TextData.StatInfoText[3], _dmgPer);
	}
}
