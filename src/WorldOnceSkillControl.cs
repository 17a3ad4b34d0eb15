/*
 * Sends the skill to all units once, when run time reaches m_nCheckStartTime, and releases at
 * m_nEffRunTime. The end check comes first, so nothing is sent if m_nEffRunTime is not later than
 * the start time.
 */
using UnityEngine;

public class WorldOnceSkillControl : BaseSkillControl {
	private bool m_bSendSkillData;
	
	
	
	
	public override void InitSkill(UnitSkillCmdData _pData) {
		base.InitSkill(_pData);
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			m_nRunTime += Time.deltaTime;
			
			
			if(m_nEffRunTime <= m_nRunTime) {
				
				Release();
			
			} else {
				
				if(!m_bSendSkillData && m_nRunTime >= m_nCheckStartTime) {//지연 후 모든 대상 처리
					m_bSendSkillData = true;
					sendAllUnit();
				}
				
			}
			
		}
		
	}
	
	
	
}
