/*
 * Hits every hero- or monster-tagged collider inside a sphere once, at m_nCheckStartTime, and then
 * releases at m_nEffRunTime. The radius comes from the skill area of the first skill data entry,
 * falling back to 30 when that area is zero or negative.
 */
using UnityEngine;

public class TowerWideOnceSkillControl : BaseSkillControl {
	private bool m_bSend;
	private float m_nRadius = 30f;
	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);	
		if (_data != null && _data.unitSkillDataList[0] != null) {
			m_nRadius = _data.unitSkillDataList[0].get_SkillArea();
		}
		if (m_nRadius <= 0.0f) {
			m_nRadius = 30.0f;
		}
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		
		if(!m_bDestroy) {
			m_nRunTime += Time.deltaTime;
			// The release check is in the else branch, so it is skipped on the frame the overlap
			// runs.
			if(!m_bSend && m_nRunTime >= m_nCheckStartTime) {
				checkOverlapSendEvent();
			} else {
				if(m_nEffRunTime <= m_nRunTime) {
					Release();
				}
			}
		}
	}
	
	
	
	private void checkOverlapSendEvent() {
		Collider[] hitColliders = Physics.OverlapSphere(m_Trans.position, m_nRadius);
		foreach (Collider col in hitColliders) {
			if (col.tag == TextData.HERO || col.tag == TextData.MONSTER) {
				sendSkillEventUnit(col.gameObject);
			}
		}
		m_bSend = true;
	}
}
