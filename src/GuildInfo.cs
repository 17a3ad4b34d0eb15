using UnityEngine;

/// <summary>
/// The guild card shown on the guild screens, lists and rankings: name, introduction, rank icon and
/// total power. Each part may be set alone, or all from a GuildData.
/// </summary>
public class GuildInfo : MonoBehaviour
{
	public TextMesh m_GuildName;
	public TextMesh m_GuildIntro;
	public tk2dSprite m_RankIcon;
	public TextMesh m_RankText;
	public TextMesh m_TotalPower;

	public void set_Data(GuildData _data)
	{
		set_GuildName(_data.name);
		set_GuildIntro(_data.info);
		set_RankIcon(_data.rankNum);
		set_TotalPower(_data.totalBattlePoint);
	}

	public void set_GuildName(string _name)
	{
		if (m_GuildName != null) m_GuildName.text = _name;
	}

	public void set_GuildIntro(string _intro)
	{
		if (m_GuildIntro != null) m_GuildIntro.text = _intro;
	}

	/// <summary>
	/// Ranks 1 to 3 show their crown icon; others show the number, or a dash for no rank.
	/// </summary>
	public void set_RankIcon(int _rank)
	{
		bool bIcon = _rank >= 1 && _rank <= 3;
		if (m_RankIcon != null)
		{
			m_RankIcon.gameObject.SetActive(bIcon);
			if (bIcon)
				m_RankIcon.SetSprite(TextData.getSpriteName(TextData.CommonIcon, 42 + _rank));
		}
		if (m_RankText != null)
		{
			m_RankText.gameObject.SetActive(!bIcon);
			m_RankText.text = _rank == 0 ? TextData.Minus : _rank.ToString();
		}
	}

	public void set_TotalPower(int _power)
	{
		if (m_TotalPower != null) m_TotalPower.text = _power.ToString();
	}
}
