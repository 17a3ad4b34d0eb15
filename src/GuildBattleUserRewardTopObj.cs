/*
 * Fills each header label from consecutive guild texts starting at 108, one per array slot.
 */
using UnityEngine;

public class GuildBattleUserRewardTopObj : MonoBehaviour {
    
	public TextLabel[] m_TitleText;

	void Awake()
	{
		for(int i = 0; i < m_TitleText.Length; i++) {
			m_TitleText[i].text = TextData.GuildUIText[108 + i]; // 순위,만든 캔디,루팅,상납, 예상
		}
	}
}
