using UnityEngine;

/// <summary>
/// Sends the skill to its own caster once after the start delay, then ends at m_nEffRunTime.
/// </summary>
public class SelfBuffSkillControl : BaseSkillControl {//스킬버프

	protected override void OnUpdate() {
		m_nRunTime += Time.deltaTime;
		
		// 지연 시간 도착 스킬을 보낸다.
		if (!m_bInit && m_nRunTime >= m_nCheckStartTime) {
			if (m_pUnitSkillData != null && m_pUnitSkillData.con != null) {
				sendSkillEventUnit(m_pUnitSkillData.con.get_Obj());
			}
			m_bInit = true;
		}
		// 스킬 진행 시간이 다 되었으면 끝낸다.
		if (m_nRunTime >= m_nEffRunTime) {
			Release();
		}
	}
	
	
}
