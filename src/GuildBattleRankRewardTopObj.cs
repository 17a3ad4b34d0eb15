/*
 * Sets the three column headers once on Awake, so m_TitleText needs at least three entries.
 */
using UnityEngine;

public class GuildBattleRankRewardTopObj : MonoBehaviour {
    
	public TextMesh[] m_TitleText;

	void Awake()
	{
		m_TitleText[0].text = TextData.GuildUIText[108]; //"순위";
		m_TitleText[1].text = TextData.UserPointText[3]; //"겔드";
		m_TitleText[2].text = TextData.UserPointText[6]; //"상납;";
	}
}
