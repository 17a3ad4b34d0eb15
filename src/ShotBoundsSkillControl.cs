/*
 * Bouncing projectile that homes on one unit at a time, damages it on contact, then jumps to a
 * nearby living unit until MaxBoundsCount hits are made. InitSkill reads the bounce count and the
 * target team list from the skill data. It picks the first target by the skill's target condition,
 * falling back to the skill's own target or to the caster. OnUpdate steers and moves the
 * projectile. On contact it sends damage and calls setNextTarget, which either ends the skill or
 * asks get_NearTargetUnit for a unit, preferring ones not yet in m_targetList. A null target at
 * any point releases the skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotBoundsSkillControl : BaseSkillControl {//팅겨대는 투사체(메테오)

	public int MaxBoundsCount = 1;
	public float m_nShotSpd = 90.0f;
	public float m_nBoundsSpd = 70.0f;
	public float m_nHitLength = 4.0f;
	int nBoundsCount = 0;
	Transform m_TargetTrans;
	List<ComponentController> m_targetList = new List<ComponentController>();
	List<ComponentController> targetUnitList;
	ComponentController m_target;
	TeamType teamType;

	public override void InitSkill(UnitSkillCmdData _data) {
		
		base.InitSkill(_data);
		nBoundsCount = 0;
		// The contact radius is kept at 4 units or more.
		if (m_nHitLength < 4.0f) {
			m_nHitLength = 4.0f;
		}
		if (m_pUnitSkillData != null) {
			MaxBoundsCount = m_pUnitSkillData.get_BoundCount();
			targetUnitList = UnitManager.instance.get_SkillSendTeamList(m_pUnitSkillData.m_bHeroSkill, m_pUnitSkillData.unitSkillDataList[0].target);
			// teamType is Hero when the target list is the monster list and Monster otherwise; the
			// condition lookup below receives this value.
			teamType = (targetUnitList == UnitManager.instance.monUnitList ? TeamType.Hero : TeamType.Monster);
			//첫목표 지정(maxhp 3, 공높3, 마높3, 방높3, 저방어3, 랜덤3, 체력적3, 체력많이3)
			ComponentController _targetUnit = null;
			SkillTargetCondi condi = m_pUnitSkillData.unitSkillDataList[0].targetCondi;
			switch (condi) {
			case SkillTargetCondi.HpLow:
			case SkillTargetCondi.HpHigh:
			case SkillTargetCondi.ADLow:
			case SkillTargetCondi.ADHigh:
			case SkillTargetCondi.APLow:
			case SkillTargetCondi.ApHigh:
			case SkillTargetCondi.Random:
			case SkillTargetCondi.NowHpLow:
				// Only these eight conditions pick a unit by stat. Any other condition leaves
				// _targetUnit null and uses the fallback below.
				_targetUnit = UnitManager.instance.get_SkillTypeCondiUnit(teamType, condi);
				break;
			}
			
			if (_targetUnit == null) {
				if (m_pUnitSkillData.m_bHeroSkill && teamType == TeamType.Hero) {//hero가 사용한 특정지점투사라면...
					setTarget(m_pUnitSkillData.m_target);
				} else {//적 스킬
					setTarget(m_pUnitSkillData.con);
				}
			} else {
				setTarget(_targetUnit);
			}
		}
	}
	
	public override void Release() {
		if (!m_bDestroy) {
			m_bDestroy = true;
			m_targetList.Clear();
			m_targetList = null;
			// Destruction waits 0.1 seconds, and meanwhile m_bDestroy stops all movement and hits.
			Destroy(this.gameObject, 0.1f);
		}
	}
	
	protected override void OnUpdate() {
		base.OnUpdate();
		
		if (!m_bDestroy) {
			// Speed is m_nShotSpd until the first hit and m_nBoundsSpd on every bounce after it.
			m_Trans.position += m_Trans.forward * Time.deltaTime * (nBoundsCount == 0 ? m_nShotSpd : m_nBoundsSpd);
			if (m_target != null) {
				
				// Re-aimed every frame, so the projectile follows a moving target.
				m_Trans.LookAt(m_target.get_UnitCenterPos());
				
				if (Vector3.Distance(m_Trans.position, m_target.get_UnitCenterPos()) <= m_nHitLength) {
					// 타겟에게 데미지 이벤트를 보낸다.
					sendSkillEventUnit(0, m_target);
					setNextTarget();
				}
			}
		}		
	}
	
	private void setNextTarget() {
		// The count is raised before the comparison, so MaxBoundsCount 3 allows at most three
		// hits: the projectile retargets after hits one and two and releases after hit three. A
		// value of 0 or 1 ends the skill after the first hit.
		if ((++nBoundsCount) >= MaxBoundsCount) {
			Release();
			return;
		}
		m_pUnitSkillData.boundCount = nBoundsCount;
		// The search is measured from the unit just hit, and that unit itself is skipped.
		setTarget(get_NearTargetUnit(teamType, m_target.get_Pos()));
	}
	
	private ComponentController get_NearTargetUnit(TeamType _teamType, Vector3 _pos) {
		// 9999 acts as the search limit, so units farther away than that are never chosen.
		float _dis = 9999;
		ComponentController _rValue = null;
		if (m_targetList != null) {
			for (int i = 0; i < targetUnitList.Count; i++) {
				if (targetUnitList[i] == m_target) {
					continue;
				}
				if(targetUnitList[i].check_UnitLive() && targetUnitList[i].tagetCheckOn()) {
					float _mDis = Vector3.Distance(_pos, targetUnitList[i].get_Pos());
					if (_mDis < _dis) {
						// A unit already hit is taken only while no unhit unit has been found.
						if (_dis == 9999 || !m_targetList.Contains(targetUnitList[i]))
							_rValue = targetUnitList[i];
						// _dis shrinks only for units not yet hit, so any unhit live unit in range
						// replaces an already-hit unit picked before it.
						if (targetUnitList != null && !m_targetList.Contains(targetUnitList[i])) {
							_dis = _mDis;
						}
					}
				}			
			}
		}
		return _rValue;
	}
	
	private void setTarget(ComponentController _target) {
		m_target = _target;
		if (m_target != null) {
			// Each new target is appended, so m_targetList keeps every unit this projectile has
			// aimed at.
			m_targetList.Add(_target);
			m_Trans.LookAt(m_target.get_UnitCenterPos());
		} else {
			//계속 강제소멸...계산 뒤틀림을 방지한다...
			Release();
		}
	}
	
}
