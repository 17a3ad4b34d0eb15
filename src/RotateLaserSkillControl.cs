/*
 * Rotating damage skill that turns m_RotateTr about its Y axis by totalRotateAngle degrees, spread
 * evenly over endTime seconds, and then releases itself. InitSkill reads both values from the
 * first skill data entry. While it turns, OnTriggerStay damages colliders that carry the skill's
 * target tag. hitObjDic stores, for each object hit, the run time from which it may be hit again,
 * so a unit that stays inside is hit at most once every m_nCheckLoopTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class RotateLaserSkillControl : BaseSkillControl {//회전형 데미지

	public float m_nCheckLoopTime = 1.0f;
	private float m_fEndTime;
	public Transform m_RotateTr;
	Vector3 m_vRotateAngle;
	float m_fTotalRotateAngle;
	private Quaternion m_qStartQuat;
	private Quaternion m_qEndQuat;
	private Dictionary<GameObject, float> hitObjDic = new Dictionary<GameObject, float>();//피격자와 다음피격 예상시간
	private float endTime {
		get { return m_fEndTime; }
		set { m_fEndTime = value; }
	}
	private Vector3 rotateAngle {
		get { return m_vRotateAngle; }
		set { m_vRotateAngle = value; }
	}
	private float totalRotateAngle {
		get { return m_fTotalRotateAngle; }
		set { m_fTotalRotateAngle = value; }
	}
	private Quaternion startQuat {
		get { return m_qStartQuat; }
		set { m_qStartQuat = value; }
	}
	private Quaternion endQuat {
		get { return m_qEndQuat; }
		set { m_qEndQuat = value; }
	}
	
	
	public override void InitSkill(UnitSkillCmdData _data) {
		
		base.InitSkill(_data);
		// A stored value of 30 becomes 3 seconds.
		m_fEndTime = _data.unitSkillDataList[0].get_SkillValue(1) * 0.1f;//0.1초 단위
		Debug.LogError("m_fEndTime:" + m_fEndTime);
		totalRotateAngle = _data.unitSkillDataList[0].get_SkillValue(2);
		Debug.LogError("totalRotateAngle:" + totalRotateAngle);
		startQuat = transform.rotation;
		
		endQuat = startQuat;
		endQuat *= Quaternion.Euler(0, totalRotateAngle, 0);
		
		rotateAngle = new Vector3(0, 0, 0);
		
	}
	float tempR;
	
	protected override void OnUpdate() {
		
		base.OnUpdate();
		

		
		if(!m_bDestroy) {
			m_nRunTime += Time.deltaTime;
			
			// This is the frame's share of the total angle. With totalRotateAngle 360 and endTime
			// 3, a 1/60 s frame turns 2 degrees, about 120 degrees per second.
			tempR = (Time.deltaTime / endTime * totalRotateAngle);
			
			m_vRotateAngle.y = tempR;
			m_RotateTr.Rotate(rotateAngle);
			if(m_fEndTime <= m_nRunTime) {
				Release();
			}
		
		}
		
	}
	
	public override void Release() {
		hitObjDic.Clear();
		hitObjDic = null;
		base.Release();
	}
	
	void OnTriggerStay(Collider col) {
		string targetTag = SkillManager.instance.get_TargetTagName(m_pUnitSkillData.unitSkillDataList[0].target, m_pUnitSkillData.m_bHeroSkill);
		if(col.gameObject.CompareTag(targetTag)) {
			if(!hitObjDic.ContainsKey(col.gameObject)) {
				set_Damage(col.gameObject);
			}
			else {
				// The stored time has passed, so the entry is removed first: set_Damage adds the
				// key again, and Dictionary.Add throws on a duplicate key.
				if(hitObjDic[col.gameObject] <= m_nRunTime) {
					hitObjDic.Remove(col.gameObject);					
					set_Damage(col.gameObject);
				}
			}
		}
		
	}
	
	private void set_Damage(GameObject obj) {
		// The next allowed hit is now plus m_nCheckLoopTime. With 1.0, a unit first hit at run
		// time 0.4 can be hit again from 1.4.
		hitObjDic.Add(obj, m_nRunTime + m_nCheckLoopTime);
		
		sendSkillEventUnit(obj);
	}
	
	
}
