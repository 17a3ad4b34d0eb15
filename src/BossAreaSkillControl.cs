/*
 * Spawns the linked effect at each m_nMakePos point once its m_nMakeTime is reached, using this
 * object's rotation, and releases the object after m_nEffRunTime seconds.
 */
using UnityEngine;

public class BossAreaSkillControl : BaseSkillControl {
	public float[]		m_nMakeTime;
	public Transform[]	m_nMakePos;
	bool[]				m_bMake;

	public override void InitSkill (UnitSkillCmdData _data)
	{
		base.InitSkill (_data);
		// One flag per spawn time, so each point fires once; m_nMakePos needs at least this many
		// entries.
		m_bMake = new bool[m_nMakeTime.Length];
	}

	void Update()
	{
		if(!m_bDestroy)
		{
			m_nRunTime += Time.deltaTime;
			
			for(int n =0;n<m_bMake.Length;n++)
			{
				if(!m_bMake[n] && m_nRunTime >= m_nMakeTime[n])
				{
					makeSpell(n);
				}
			}
			
			// 이펙트 시간 끝났으면 파괴
			if(m_nRunTime >= m_nEffRunTime)
			{
				Release();
			}
		}
	}

	void makeSpell(int _nIndex)
	{
		SkillManager.instance.makeLinkSkill(linkEffectName, m_nMakePos[_nIndex].position, m_pUnitSkillData, m_Trans.rotation);
		m_bMake[_nIndex] = true;
	}
}
