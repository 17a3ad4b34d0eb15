/*
 * Sends the skill's events to the caster's target once for each entry of m_damageTime, at those
 * times scaled by 0.0333. It releases after m_nEffRunTime seconds, whether or not every hit was
 * sent.
 */
using UnityEngine;

public class NNumDmgSkillControl : BaseSkillControl {
	public float[]				m_damageTime;
	
	int							nShotCount;
	ComponentController			m_targetUnit;
	
	
	public override void InitSkill (UnitSkillCmdData _data)
	{
		base.InitSkill (_data);
		
		for(int i = 0; i < m_damageTime.Length; i++)
		{
			m_damageTime[i] = m_damageTime[i] * 0.0333f;
		}
		
		// 대미지 패킷 보낼 횟수 
		nShotCount = 0;

		// Captured once, so the hits stay on this unit even if the caster retargets.
		m_targetUnit = _data.con.get_TargetUnit();

		// 대미지 패킷 수정
		for(int i = 0; i < _data.unitSkillDataList.Count; i++)
		{
			if(_data.unitSkillDataList[i].cmdType == SkillCommandType.Damage)
			{
				// Each Damage entry is told how many hits to expect, one per time.
				_data.unitSkillDataList[i].damageData.maxAtkCnt = m_damageTime.Length;
			}
		}
	}
	
	
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		
		if(!m_bDestroy)
		{
			m_nRunTime += Time.deltaTime;

			if(nShotCount < m_damageTime.Length && m_damageTime[nShotCount] <= m_nRunTime)
			{
				// 대미지 패킷 보낸다..
				if(m_targetUnit != null)
					sendSkillEventUnit(m_targetUnit.get_Obj());

				nShotCount++;
			}
			
			if(m_nRunTime >= m_nEffRunTime)
			{
				Release();
			}
		}
	}
}
