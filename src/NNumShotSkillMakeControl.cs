/*
 * At each scaled time, spawns that shot's own named effect at this object's position with the
 * caster's rotation, and releases at m_nEffRunTime.
 */
using UnityEngine;

public class NNumShotSkillMakeControl : BaseSkillControl {
	public float[]				m_damageTime;
	public string[]				m_linkEffectNames;

	int							nShotCount;

	public override void InitSkill (UnitSkillCmdData _data)
	{
		base.InitSkill (_data);

		// The names are rebuilt when missing or of the wrong length, and empty names fall back to
		// linkEffectName, so each shot index has a name.
		if(m_linkEffectNames == null || m_linkEffectNames.Length != m_damageTime.Length)
		{
			m_linkEffectNames = new string[m_damageTime.Length];
		}

		if(_data != null && _data.con != null)
		{
			m_nAniSpeed = 1f;

			// 일반공격이면 속도 수정
			if(_data.m_bNormalAttack)
			{
				// The inverse speed is multiplied in: speed 2 gives 0.5, so a time of 30 becomes
				// 30 × 0.0333 × 0.5, about 0.5 seconds.
				m_nAniSpeed = 1f / _data.con.UnitAniSpeed;
			}
		}

		for(int i = 0; i < m_damageTime.Length; i++)
		{
			m_damageTime[i] = m_damageTime[i] * 0.0333f * m_nAniSpeed;
			if(string.IsNullOrEmpty(m_linkEffectNames[i]))
			{
				m_linkEffectNames[i] = linkEffectName;
			}
		}

		nShotCount = 0;
	}

	
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		
		if(!m_bDestroy)
		{
			m_nRunTime += Time.deltaTime;
			
			if(nShotCount < m_damageTime.Length && m_damageTime[nShotCount] <= m_nRunTime)
			{
				SkillManager.instance.makeLinkSkill(m_linkEffectNames[nShotCount], transform.position, m_pUnitSkillData, 
				                                    m_pUnitSkillData == null ? Quaternion.identity : m_pUnitSkillData.con.get_transform.rotation);
				nShotCount++;
			}
			
			// Shots whose times fall after m_nEffRunTime are never made.
			if(m_nRunTime >= m_nEffRunTime)
			{
				Release();
			}
		}
	}
}
