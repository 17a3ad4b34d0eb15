/*
 * Projectile aimed at the skill's target unit that sends it a skill event on contact. InitSkill
 * fixes the aim point at the target's center. When isGuided is set, OnUpdate refreshes that point
 * every frame so the shot homes in. The shot is released the frame after a hit, or once it is more
 * than 175 units from where it started.
 */
using UnityEngine;

public class ShotSkillControl : BaseSkillControl {//지향형 투사 스킬

	public float m_nShotSpd = 90.0f;
	public float m_nHitLength = 4.0f;
	public bool isGuided;
	public bool isLogTest;
	ComponentController m_Target;
	Vector3 m_shotPos;
	private bool m_bIsOut;
	private Vector3 startPos;
	private float moveLen;
	
		
	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		if (m_pUnitSkillData != null) {
			m_Target = m_pUnitSkillData.m_target;
			if (m_Target != null) {//타겟팅..
				m_shotPos = m_Target.get_UnitCenterPos();
				m_Trans.LookAt(m_shotPos);
			}
		}
		
		// At 200 units per second, a 30 fps frame moves about 6.7 units, more than the default
		// 4-unit contact radius, so fast shots get a radius of at least 8.
		if(m_nShotSpd >= 200.0f) {//빠른 스피드에대한 보정(넘어가버림)
			if (m_nHitLength < 8.0f) {
				m_nHitLength = 8.0f;
			}
		}
		startPos = m_Trans.position;

	}
	
	public override void Release() {
		if (!m_bDestroy) {
			m_bDestroy = true;
			Destroy(this.gameObject, 0.01f);
		}
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			
			

			// m_bIsOut, set by the previous frame's hit, ends the shot here, one frame after the
			// event was sent.
			if (m_bIsOut || m_Trans == null) {
				Release();
				return;
			}
			
			m_Trans.position += m_Trans.forward * Time.deltaTime * m_nShotSpd;
			
			if(m_Target != null) {
				
				if(isGuided) {
					m_shotPos = m_Target.get_UnitCenterPos();
					m_Trans.LookAt(m_shotPos);
				}
				if (Vector3.Distance(m_Trans.position, m_shotPos) <= m_nHitLength) {
					sendSkillEventUnit(m_Target.get_Obj());
					m_bIsOut = true;
				}
			}
			moveLen = Vector3.Distance(m_Trans.position, startPos);
			// 275 minus 100 gives a travel limit of 175 units, measured in a straight line from
			// the start position.
			if(moveLen > (275f - 100f)) {//장거리 타겟(거리초과시 삭제)
				Release();
			}
			
		}
	}
}
