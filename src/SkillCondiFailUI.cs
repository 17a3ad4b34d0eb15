using UnityEngine;

/// <summary>
/// 스킬을 쓸 수 없는 상태(스턴, 침묵 등)일 때 유닛 아이콘 위에 뜨는 표시.
/// </summary>
public class SkillCondiFailUI : MonoBehaviour
{
	public GameObject m_FailObj;

	public void active_SkillCondi(bool _bActive)
	{
		if (m_FailObj != null)
			m_FailObj.SetActive(_bActive);
		else
			gameObject.SetActive(_bActive);
	}
}
