using UnityEngine;

/// <summary>
/// Spawns the linked effect at this object's position, with the caster's rotation, at each
/// m_damageTime, and releases after the last one.
/// </summary>
public class NNumShotSkillControll : BaseSkillControl {
	public float[]				m_damageTime;

	int							nShotCount;

	public override void InitSkill (UnitSkillCmdData _data)
	{
		base.InitSkill (_data);

		// Only normal attacks follow the unit's animation speed.
		m_nAniSpeed = 1f;
		if(_data != null && _data.con != null && _data.m_bNormalAttack)
		{
			UnityEngine.Debug.LogError("Normal Atk Spd!");
			m_nAniSpeed = _data.con.UnitAniSpeed;
		}

		// A time of 15 at animation speed 2 becomes 15 × 0.0333 / 2, about 0.25 seconds.
		for(int i = 0; i < m_damageTime.Length; i++)
		{
			// Scaled again on every InitSkill call. Note that this divides by the speed,
			// as NNumShotSkillMakeControl does.
			m_damageTime[i] = m_damageTime[i] * 0.0333f / m_nAniSpeed;
		}

		nShotCount = 0;
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();

		if(!m_bDestroy)
		{
			m_nRunTime += Time.deltaTime;

			// At most one shot per frame, so two times that fall within one frame fire on
			// consecutive frames.
			if(m_damageTime[nShotCount] <= m_nRunTime)
			{
				SkillManager.instance.makeLinkSkill(linkEffectName, transform.position, m_pUnitSkillData, 
				                                    m_pUnitSkillData == null ? Quaternion.identity : m_pUnitSkillData.con.get_transform.rotation);
				if(++nShotCount >= m_damageTime.Length)
				{
					Release();
				}
			}
		}
	}
}
