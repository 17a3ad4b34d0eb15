/*
 * Shows one side's nickname, level and a bar of the team's combined health during battle.
 * setPlayer records the team, which update_Hp uses to choose the hero or monster unit list, and
 * fills in the texts. Release clears the nickname and the stored representative index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 대전 화면 위쪽의 유저 정보 : 닉네임, 레벨, 팀 전체 체력 게이지.
/// </summary>
public class PvPPlayerInfo : MonoBehaviour
{
	public TextMesh m_NickText;
	public TextMesh m_LevelText;
	public tk2dUIProgressBar m_HpBar;

	TeamType m_TeamType = TeamType.Hero;
	int m_nRepMonIdx = 0;

	public TeamType teamType { get { return m_TeamType; } }
	public int repMonIdx { get { return m_nRepMonIdx; } }

	public void setPlayer(RankUserData _user, TeamType _team)
	{
		// A null user still sets the team and refreshes the bar, with an empty nickname.
		if (_user == null)
		{
			setPlayer(string.Empty, _team, 0, 0);
			return;
		}
		setPlayer(_user.NkNm, _team, _user.RepMonIdx, _user.FrmIdx);
		if (m_LevelText != null)
			m_LevelText.text = _user.UserLv.ToString();
	}

	public void setPlayer(string _nick, TeamType _team, int _repMonIdx, int _frameIdx)
	{
		m_TeamType = _team;
		m_nRepMonIdx = _repMonIdx;
		if (m_NickText != null)
			m_NickText.text = _nick;
		update_Hp();
	}

	public void setThreeBattlePlayer(RankUserData _user, TeamType _team)
	{
		setPlayer(_user, _team);
	}

	/// <summary>
	/// 팀 유닛(소환수, 복제 제외)의 현재 체력 합 / 최대 체력 합.
	/// </summary>
	public void update_Hp()
	{
		// Only units owned as GameUnit count. Example: units at 300 of 500 and 0 of 500 give 300 /
		// 1000 = 0.3. With no counted units both sums stay 0 and the bar shows 0.
		List<ComponentController> list = (m_TeamType == TeamType.Hero) ? UnitManager.instance.heroUnitList : UnitManager.instance.monUnitList;
		float fHp = 0f;
		float fMaxHp = 0f;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null || list[i].unitOwnerType != UNIT_OWNER.GameUnit) continue;
			fHp += list[i].get_UnitData(StatType.Hp);
			fMaxHp += list[i].get_UnitData(StatType.MaxHp);
		}
		if (m_HpBar != null)
			m_HpBar.Value = (fMaxHp > 0f) ? fHp / fMaxHp : 0f;
	}

	public void Release()
	{
		m_nRepMonIdx = 0;
		if (m_NickText != null)
			m_NickText.text = string.Empty;
	}
}
