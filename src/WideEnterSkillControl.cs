/*
 * Area skill that sends a skill event to each collider entering it, but only while run time is
 * between m_nCheckStartTime and m_nCheckEndTime, and that releases at m_nEffRunTime.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class WideEnterSkillControl : BaseSkillControl {//지속 시간형 광역(타워) 

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
	}
	
	protected override void OnUpdate() {
		
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			m_nRunTime += Time.deltaTime;
			if(m_nEffRunTime <= m_nRunTime) {
				Release();
			}
		}
	}
	
	void OnTriggerEnter(Collider col) {
		if(m_bDestroy || !m_bUpdateOn) {
			return;
		}
		// Only entries are handled, so a unit already inside when the window opens gets no event
		// from here.
		if(m_nRunTime >= m_nCheckStartTime && m_nRunTime <= m_nCheckEndTime) {
			
			sendSkillEventUnit(col.gameObject);
			
		}
	}//OnTriggerEnter(Collider col){ 종료
	
	void OnCollisionEnter(Collision col) {
		OnTriggerEnter(col.collider);
	}
}
