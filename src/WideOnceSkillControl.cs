/*
 * One-shot area skill. Within its check window it sends a skill event to a touching collider and
 * then switches off m_pCollider, so no further contacts are reported. When targetFollowTime is
 * positive, it moves to the target's position each frame until that much run time has passed. It
 * releases at m_nEffRunTime.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class WideOnceSkillControl : BaseSkillControl {

	public float targetFollowTime;

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
	}
	
	protected override void OnUpdate() {
		
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			m_nRunTime += Time.deltaTime;
			if(targetFollowTime > 0) {
				if(m_pUnitSkillData.m_target != null) {
					if(m_nRunTime < targetFollowTime) {
						m_Trans.position = m_pUnitSkillData.m_target.get_Pos();
					}
				}
			}
			
			if(m_nEffRunTime <= m_nRunTime) {
				Release();
			}
		}
	}
	
	
	void OnTriggerStay(Collider col) {
		if(m_bDestroy || !m_bUpdateOn) {
			return;
		}
		if(m_nRunTime >= m_nCheckStartTime && m_nRunTime <= m_nCheckEndTime) {
			
			sendSkillEventUnit(col.gameObject);
			
			m_pCollider.isTrigger = false;
			m_pCollider.enabled = false;
		}
	}
	/// <summary>
	/// Solid contacts go through the same handling as trigger stays.
	/// </summary>
	void OnCollisionStay(Collision col) {
		OnTriggerStay(col.collider);	
	}
}
