/*
 * Picks a job sprite by attack type. One overload joins a team prefix with the number, so hero
 * type 2 gives "HeroJob_2"; the other formats TextData.JobTypeIcon.
 */
using UnityEngine;

public class JobIcon : MonoBehaviour {
	public tk2dSprite m_JobIconSp;

	private static string m_sMonSpName = "MonJob_";
	private static string m_sHeroSpName = "HeroJob_";
	
	public void set_JobIcon(TeamType _team, AttackType _attackType) {
		string sSpiteName = _team == TeamType.Hero ? m_sHeroSpName : m_sMonSpName;
		m_JobIconSp.SetSprite(sSpiteName + (int)_attackType);
	}

	public void set_JobIcon(AttackType _attackType) {
		m_JobIconSp.SetSprite(TextData.FormatText(TextData.JobTypeIcon, (int)_attackType));
	}
}
