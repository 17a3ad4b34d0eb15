/*
 * Sends the skill to all its units once, after m_nCheckStartTime, and releases at m_nEffRunTime.
 * Without a target unit it releases during InitSkill.
 */
using UnityEngine;

public class SingleOnceSkillControl : BaseSkillControl {//지정 타겟 1회 사용형(자힐이펙트 타격자에게 보낼시 추가함...)
	ComponentController m_Target;
	private bool m_bSendDamage;
	
	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		m_Target = m_pUnitSkillData.m_target;
		if (m_Target == null) {
			Release();
		}
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		if(!m_bDestroy) {
		
			m_nRunTime += Time.deltaTime;
			// The end check runs first, so if m_nEffRunTime is not later than m_nCheckStartTime
			// nothing is ever sent.
			if(m_nEffRunTime <= m_nRunTime) {
				Release();
			} else {
				if(!m_bSendDamage && m_nRunTime >= m_nCheckStartTime) {//지연 후 모든 대상 처리
					m_bSendDamage = true;
					sendAllUnit();
				}
				
			}
			
		}
		
	}
	
	
}
