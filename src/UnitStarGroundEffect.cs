using UnityEngine;

/// <summary>
/// 유닛 정보 화면 발밑 원판 이펙트. 진화 단계에 맞는 하나만 켠다(0번은 진화 1).
/// </summary>
public class UnitStarGroundEffect : MonoBehaviour
{
	public GameObject[] m_GroundObjs;

	public void SetStar(int _nStar)
	{
		if (m_GroundObjs == null) return;
		for (int i = 0; i < m_GroundObjs.Length; i++)
		{
			if (m_GroundObjs[i] != null)
				m_GroundObjs[i].SetActive(i == _nStar - 1);
		}
	}
}
