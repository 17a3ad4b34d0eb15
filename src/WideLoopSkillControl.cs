/*
 * Area tower that, during its check window, sends a skill event every m_nCheckLoopTime seconds to
 * each hero- or monster-tagged collider within m_nRadius. InitSkill can set the window end and
 * lifetime from the zone and totem entries of the skill data. A Totem_Clean entry also takes the
 * interval from its cool time and makes the tower end when its owner is gone or dead.
 */
using UnityEngine;

public class WideLoopSkillControl : BaseSkillControl {//광역타워,치료타워
	
	
	public float m_nCheckLoopTime = 1.0f;//체크 루프 시간
	public float m_nRadius = 10.0f;//광역 타워조건 
	private float m_nLoopTime;
	private bool m_bCheckOwner;




	public override void InitSkill(UnitSkillCmdData _data) {
		
		base.InitSkill(_data);
		
		if (_data != null) {
			for (int i = 0; i < _data.unitSkillDataList.Count; i++) {
				if (_data.unitSkillDataList[i].cmdType == SkillCommandType.Damage_Zone ||
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Heal ||
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_debuff ||
				    _data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Clean) {
					if (_data.unitSkillDataList[i].timeValue > 0.0f) {
						//0리턴시 무한으로 보인다...(최소시간 적용)
						m_nEffRunTime = _data.unitSkillDataList[i].timeValue + m_nCheckStartTime;
						m_nCheckEndTime = m_nEffRunTime;
					}
					if (_data.unitSkillDataList[i].cmdType == SkillCommandType.Totem_Clean) {
						m_bCheckOwner = true;
						m_nCheckLoopTime = _data.unitSkillDataList[i].get_coolTime;
						Debug.LogError("Totem_Clean m_nEffRunTime:" + m_nEffRunTime + " LoopTime : " + m_nCheckLoopTime);
					}
				}
			}
		}
	}
	
	
	protected override void OnUpdate() {
		base.OnUpdate();
		if(!m_bDestroy) {//삭제 체크는 루프문 작동 이전에
			
			m_nRunTime += Time.deltaTime;
			if (m_nRunTime >= m_nCheckStartTime && m_nRunTime <= m_nCheckEndTime) {//오버랩 실행시간 체크
				// m_nLoopTime starts at 0 and must drop below it, so the first pulse fires on the
				// second frame inside the window. With an interval of 1.0, later pulses follow
				// about one second apart.
				if (m_nLoopTime < 0) {
					m_nLoopTime = m_nCheckLoopTime;
					checkOverlapSendEvent();
					// The owner check runs only on pulse frames.
					if (m_bCheckOwner) {
						if (m_pUnitSkillData.con == null || !m_pUnitSkillData.con.check_UnitLive()) {//주인이 죽을시 종료
							Release();
						}
					}	
				}
				m_nLoopTime -= Time.deltaTime;
			}
			
			if(m_nEffRunTime <= m_nRunTime) {
				Release();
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
	}
	
	
	
	
	
	
}
