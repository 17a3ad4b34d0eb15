/*
 * Projectile that flies straight ahead and sends a skill event to whatever it touches on the way.
 * It is released after moving more than 275 units from its start or when m_nEffRunTime elapses.
 * With isOneShot it is also released at the first touch whose event was sent.
 */
using UnityEngine;

/// <summary>
/// Unity reports trigger and collision events only when a Rigidbody takes part, hence the required
/// Rigidbody.
/// </summary>
[RequireComponent (typeof (Rigidbody))]
public class ShotWideEnterSkillControl : BaseSkillControl {//지향투사광역스킬

	public float m_nShotSpd = 90.0f;
	Vector3 m_shotPos;
	public bool targetCheck;
	public bool isOneShot;
	private float moveLen;
	bool isSend;

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		m_shotPos = m_Trans.position;
		// With targetCheck set, the shot turns toward the caster's current target; otherwise it
		// keeps the rotation it was spawned with.
		if (targetCheck) {
			if (_data.con.get_TargetUnit() != null) {//타게팅된 대상을 바라보기
				m_Trans.LookAt(_data.con.get_TargetUnit().get_UnitCenterPos());
			}
		}
	}
	
	protected override void OnUpdate() {
		
		base.OnUpdate();
		
		if(!m_bDestroy) {
			
			m_nRunTime += Time.deltaTime;
			m_Trans.position += m_Trans.forward * Time.deltaTime * m_nShotSpd;
			
			moveLen = Vector3.Distance(m_Trans.position, m_shotPos);
			if(moveLen > 275f) {//장거리 타겟(거리초과시 삭제)
				Release();
			} else {
				if(m_nEffRunTime <= m_nRunTime) {
					Release();
				}
			}
		}
	}
	
	
	void OnTriggerEnter(Collider col) {
		if(m_bDestroy || !m_bUpdateOn) {
			return;
		}
		
		isSend = sendSkillEventUnit(col.gameObject);
		
		if(isOneShot) {
			if(isSend) {
				Release();
			}
		}
		
	}//OnTriggerEnter(Collider col){ 종료
	/// <summary>
	/// Solid collisions go through the same handling as trigger entries.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		OnTriggerEnter(col.collider);
	}
	
}
