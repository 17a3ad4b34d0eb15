/*
 * Counts down m_nDestroyTime and destroys the object at zero, staying registered with SkillManager
 * from Start until it is destroyed. A time of zero or less is replaced by 100000000 seconds.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {
	public float		m_nDestroyTime;
	public ParticleSystem[] m_particle;
	public Animation[] m_ani;
	bool			m_bPause;

	void Start()
	{
		// 파괴시 리스트에서 지우기 위해 
		SkillManager.instance.addReadyParticle(this);

		if(m_nDestroyTime <= 0)
			m_nDestroyTime = 100000000;
	}

	void OnDestroy()
	{
		if(SkillManager.instance != null)
			SkillManager.instance.removeReadyParticle(this);
	}

	void Update()
	{
		if(!m_bPause)
		{
			m_nDestroyTime -= Time.deltaTime;
			if(m_nDestroyTime <= 0)
			{
				Object.Destroy(gameObject);
			}
		}
	}

	public void Pause(bool bPause)
	{
		// Acts only on a change. Animations freeze with each state's speed at 0 and resume at
		// speed 1, and the destroy countdown stops while paused.
		if(m_bPause != bPause)
		{
			m_bPause = bPause;

			for(int n=0;n<m_particle.Length;n++)
			{
				if(m_particle[n] != null)
				{
					if(!bPause)m_particle[n].Play(true);
					else m_particle[n].Pause(true);
				}
			}

			for(int n=0;n<m_ani.Length;n++)
			{
				if(m_ani[n] != null)
				{
					foreach (AnimationState state in m_ani[n])
					{
						state.speed = bPause?0:1;
					}
				}
			}
		}
	}
}
