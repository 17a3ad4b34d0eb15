/*
 * Sends the skill to every unit at once through sendAllUnit each m_nCheckLoopTime seconds during
 * its check window, and spawns the linked effect at its own position on each pulse. InitSkill sets
 * the lifetime and window end from the zone and totem entries of the skill data. A Totem_Clean
 * entry takes the interval from its cool time and ends the skill when its owner is gone or dead.
 */
using UnityEngine;

public class WorldLoopSkillControl : BaseSkillControl {//세상타워(dot힐 등 한번에 보내는 형식) 루프형
	public float m_nCheckLoopTime = 1.0f;//체크 루프 시간
	private float m_nLoopTime;
	private bool m_bCheckOwner;
	
	Object m_effObj;




	public override void InitSkill(UnitSkillCmdData _data) {
		
		base.InitSkill(_data);
		if (_data != null) {
			for (int i = 0; i < _data.unitSkillDataList.Count; i++) {
				if (_data.unitSkillDataList[i].cmdType == SkillCommandType.Damage_Zone || 
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Heal ||
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_debuff ||
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Clean) {
					// A timeValue of 0 is used as it is, so the lifetime and the window then end
					// right at the start delay.
					m_nEffRunTime = _data.unitSkillDataList[i].timeValue + m_nCheckStartTime;
					m_nCheckEndTime = m_nEffRunTime;
				}
				if (_data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Clean) {
					m_bCheckOwner = true;
					m_nCheckLoopTime = _data.unitSkillDataList[i].get_coolTime;
					Debug.Log("Totem_Clean WorldLoopSkillControl m_nCheckLoopTime: " + m_nCheckLoopTime);
				}
			}
		}
	}
	
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			m_nRunTime += Time.deltaTime;
			if (m_nRunTime >= m_nCheckStartTime && m_nRunTime <= m_nCheckEndTime) {
				// The timer starts at 0 and is reduced before the test, so the first pulse fires
				// on the first frame inside the window.
				m_nLoopTime -= Time.deltaTime;
				if(m_nLoopTime <= 0) {
					m_nLoopTime = m_nCheckLoopTime;
					checkEffect();
					sendAllUnit();
					if (m_bCheckOwner) {
						if (m_pUnitSkillData.con == null || !m_pUnitSkillData.con.check_UnitLive()) {//주인이 죽을시 종료
							Release();
						}
					}
				}	
			}
			
			if(m_nEffRunTime <= m_nRunTime) {
				Release();
			}
		
		}
	}
	
	
	
	
	private void checkEffect() {
		if (!string.IsNullOrEmpty(linkEffectName)) {
			Instantiate(SkillManager.instance.makeSkillEffectPath(linkEffectName), m_Trans.position, m_Trans.rotation);
		}
	}
}
