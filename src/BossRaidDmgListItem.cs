/*
 * Fills one row of the guild boss raid damage ranking. set_ListItem looks the player up in the
 * caller's guild, writes the damage and its share of the raid's total damage, and shows either a
 * top-three rank icon or a rank number. It may also attach a unit icon, which Release frees.
 */
using UnityEngine;

public class BossRaidDmgListItem : MonoBehaviour
{
    public TextReSize m_NickName;
    public TextMesh m_DmgInfo;
    public TextMesh m_PerInfo;
    public TextMesh m_UserLevel;
    public Transform m_UnitIconTr;
    public tk2dSprite m_RankIcon;
    public tk2dTextMesh m_RankNumText;
    private Unit_IconObj m_UnitIcon;
    // 리스트 아이템 삭제
    public void Release()
    {
        if (m_UnitIcon != null)
        {
            m_UnitIcon.Release();
        }
    }

    // 리스트 데이터 업데이트
    public void refresh_Item()
    {
    }

    // 리스트 아이템 정보 설정
    public void set_ListItem(int nRank, int nDmg, long _userID)
    {
        // A player not found in the guild data gives null, so the nickname and level keep whatever
        // text they had before.
        GuildUserData user = GuildManager.instance.myGuildData.get_GuildUserData(_userID);

        if (user != null)
        {
            m_NickName.text = user.userNick;
            m_UserLevel.text = user.userLv.ToString();
        }
        m_DmgInfo.text = TextData.FormatText(TextData.GuildUIText[44], nDmg);
        // Share of the raid's total damage as a percentage, e.g. 250 of 1000 gives 25. A total of
        // zero gives 0 rather than dividing by zero.
        var Per = GuildManager.instance.guildRaidData.TotalDmg == 0 ? 0f : (((float)nDmg / (float)GuildManager.instance.guildRaidData.TotalDmg)*100f);
        m_PerInfo.text = TextData.FormatText(TextData.GuildUIText[51], TextData.FormatText(TextData.StatInfoText[26],Per));
        // Zero damage shows the minus text instead of any rank, whatever nRank is.
        if (nDmg== 0)
        {
			m_RankIcon.gameObject.SetActive(false);
            m_RankNumText.gameObject.SetActive(true);
			m_RankNumText.text = TextData.Minus;
        }
		else
		{
			if (nRank <= 3)
			{
                m_RankIcon.gameObject.SetActive(true);
                m_RankNumText.gameObject.SetActive(false);
                // Ranks 1 to 3 pick the common icon at index 42 plus the rank.
                m_RankIcon.SetSprite(TextData.getSpriteName( TextData.CommonIcon, 42+nRank));
			}
			else
			{ // Rank
                m_RankIcon.gameObject.SetActive(false);
				// This branch activates the number text, also on a pooled item that last showed a
				// top-3 icon.
				m_RankNumText.gameObject.SetActive(true);
				m_RankNumText.text = nRank.ToString();
			}
		}

        // The unit icon is made only when the player has a unit with a nonzero table ID; otherwise
        // the row shows no unit icon.
        if (user != null && user.guildUnitData.unitData != null &&user.guildUnitData.unitData.unitTableID != 0)
        {
            m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
            m_UnitIcon.collider.enabled = false;
            m_UnitIcon.set_UnitData(user.guildUnitData.unitData);
            m_UnitIcon.hide_Level(true);
            m_UnitIcon.hide_Effect();
        }
    }
}
