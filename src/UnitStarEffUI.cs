using UnityEngine;

/// <summary>
/// 유닛 진화 단계(별 개수) 이펙트. 별 오브젝트를 개수만큼 켠다.
/// </summary>
public class UnitStarEffUI : MonoBehaviour
{
	public GameObject[] m_StarObjs;

	int m_nStar = 0;
	public int star { get { return m_nStar; } }

	public void SetStar(int _nStar)
	{
		m_nStar = _nStar;
		if (m_StarObjs == null) return;
		for (int i = 0; i < m_StarObjs.Length; i++)
		{
			if (m_StarObjs[i] != null)
				m_StarObjs[i].SetActive(i < _nStar);
		}
	}
}
