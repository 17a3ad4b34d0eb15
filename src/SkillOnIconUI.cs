using UnityEngine;

/// <summary>
/// 인게임 유닛 아이콘의 "스킬 준비" 표시. 준비되면 켜지고 반짝임 애니메이션을 튼다.
/// </summary>
public class SkillOnIconUI : MonoBehaviour
{
	public GameObject m_OnObj;
	public Animation m_Ani;

	bool m_bOn = false;

	public void play_SkillOn(bool _bOn)
	{
		if (m_bOn == _bOn) return;
		m_bOn = _bOn;
		if (m_OnObj != null)
			m_OnObj.SetActive(_bOn);
		if (_bOn && m_Ani != null)
			m_Ani.Play();
	}
}
