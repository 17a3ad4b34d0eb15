/*
 * Restarts every listed particle system, with its children, each m_nLoopTime seconds; the first
 * restart comes after one full interval.
 */
using UnityEngine;


// 계속 반복되는 파티클 재생용
public class ParticleLoopControl : MonoBehaviour {
	public ParticleSystem[]		particls;

	public float				m_nLoopTime;

	float				m_nRunTime;

	void Update()
	{
		m_nRunTime += Time.deltaTime;

		if(m_nRunTime >= m_nLoopTime)
		{
			m_nRunTime = 0;

			for(int n=0;n<particls.Length;n++)
			{
				particls[n].Play(true);
			}
		}
	}
}
