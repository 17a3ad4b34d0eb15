/*
 * Projectile that flies straight at a point fixed at start and, on arriving, spawns the linked
 * skill there. InitSkill takes that point from the target unit and turns the projectile to face
 * it: the ground position raised slightly when isGround is set, otherwise the unit's center.
 * OnUpdate moves it forward at m_nShotSpd and destroys it one frame after arrival, or when
 * m_nEffRunTime runs out.
 */
using UnityEngine;

public class ShotBombSkillControl : BaseSkillControl {//지정 위치까지 투사 스킬

	public float m_nShotSpd = 90.0f;
	public float m_nHitLength = 4.0f;
	public bool isGround;
	private Vector3 m_shotPos;
	private bool m_bIsOut;
	
	

	public override void InitSkill(UnitSkillCmdData _data) {
		
		
		base.InitSkill(_data);
		if (m_pUnitSkillData.m_target != null) {
			m_shotPos = m_pUnitSkillData.m_target.get_Pos();
			
			if(isGround) {
				m_shotPos.y += 0.02f;
			}
			else {
				m_shotPos = m_pUnitSkillData.m_target.get_UnitCenterPos();
			}
	
			m_Trans.LookAt(m_shotPos);
		}
	}
	
	/// <summary>
	/// Destroys at once, and m_bDestroy makes any second call do nothing.
	/// </summary>
	public override void Release() {
		if (!m_bDestroy) {
			m_bDestroy = true;
			Destroy(this.gameObject);
		}
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		// 파괴 상태가 아닌경우~~
		if (!m_bDestroy) {
			m_nRunTime += Time.deltaTime;
			if (m_bIsOut || m_nRunTime > m_nEffRunTime) {
				Release();
				return;
			}
			
			m_Trans.position += m_Trans.forward * Time.deltaTime * m_nShotSpd;
			// Arrival is any point within m_nHitLength of the target point. m_bIsOut leaves the
			// destruction to the next frame's check above.
			if (Vector3.Distance(m_Trans.position, m_shotPos) <= m_nHitLength) {
				SkillManager.instance.makeLinkSkill(linkEffectName, m_shotPos, m_pUnitSkillData, Quaternion.identity);
				m_bIsOut = true;
			}
		}		
	}
}
