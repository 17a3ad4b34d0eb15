/*
 * Fires the linked effect from each multiShotArr transform in order, then releases. All shots fire
 * at once when m_nDelayTime is 0; otherwise one fires every m_nDelayTime seconds.
 */
using UnityEngine;

public class MultiShotSkillControl : BaseSkillControl {
	public Transform[]		multiShotArr;
	public float			m_nDelayTime;

	int						m_nArrIdx;

	public override void InitSkill (UnitSkillCmdData _data)
	{
		base.InitSkill (_data);

		if(m_nDelayTime == 0)
		{
			makeAllShotSkill();
		}

		// Starting at the delay makes the first timed shot fire on the first Update. With 3 points
		// and 0.2 seconds, shots come at about 0, 0.2 and 0.4 seconds.
		m_nRunTime = m_nDelayTime;
	}

	void makeAllShotSkill()
	{
		for(int n = 0; n < multiShotArr.Length;n ++)
		{
			SkillManager.instance.makeLinkSkill(linkEffectName, multiShotArr[n].position, m_pUnitSkillData, multiShotArr[n].rotation);
		}
	}

	void Update()
	{
		if(m_nDelayTime == 0)
		{
			Release();
			m_bInit = true;
		}
		else if(!m_bDestroy)
		{
			m_nRunTime += Time.deltaTime;
			if(m_nRunTime >= m_nDelayTime)
			{
				SkillManager.instance.makeLinkSkill(linkEffectName, multiShotArr[m_nArrIdx].position, m_pUnitSkillData, multiShotArr[m_nArrIdx].rotation);
				
				m_nRunTime = 0;
				
				if(++m_nArrIdx >= multiShotArr.Length)
				{
					Release();
				}
			}
		}
	}
}
