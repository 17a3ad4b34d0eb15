using UnityEngine;

/// <summary>
/// 유닛 정보 창의 진화 별. set_Start 가 진화 수만큼 별을 켠다.
/// </summary>
public class InfoUIStarObj : MonoBehaviour
{
	public GameObject[] m_StarObjs;

	public void set_Start(int _nEvolNum)
	{
		if (m_StarObjs == null) return;
		for (int i = 0; i < m_StarObjs.Length; i++)
		{
			m_StarObjs[i].SetActive(i < _nEvolNum);
		}
	}

	public void Release()
	{
		if (m_StarObjs == null) return;
		for (int i = 0; i < m_StarObjs.Length; i++)
		{
			m_StarObjs[i].SetActive(false);
		}
	}
}
