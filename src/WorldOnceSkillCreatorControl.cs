/*
 * Scatters copies of the linked effect over a rectangle around its starting position, one every
 * m_nDelayTime seconds until m_nCheckEndTime. The skill itself reaches all units through a single
 * sendAllUnit at m_nCheckStartTime. It releases at m_nEffRunTime. getPos keeps the effect points
 * at least checkLength apart, using createPosList as the record of used points.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldOnceSkillCreatorControl : BaseSkillControl {//세상타워(dot힐 등 한번에 보내는 형식) 스킬이펙트 전용
	private Vector3 curPos;public float yWidth;
	public float xWidth = 40.0f, zWidth = 40.0f;//투사 범위
	private List<Vector3> createPosList = new List<Vector3>();
	
	private bool m_bSendSkillData;
	public float m_nDelayTime;
	private float m_nLoopTime;
	
	public float checkLength;
	Vector3 m_TargetPos;
	Vector3 m_centerPos;

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		m_centerPos = transform.position;
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		m_nRunTime += Time.deltaTime;
		m_nLoopTime += Time.deltaTime;
		if (m_nRunTime < m_nCheckEndTime) {
			if (m_nLoopTime >= m_nDelayTime) {
				m_nLoopTime = 0;
				m_TargetPos = getPos(m_centerPos);
				// makeLinkViewSkill receives no skill data; the skill's effect on units comes from
				// the single send below.
				SkillManager.instance.makeLinkViewSkill(linkEffectName, m_TargetPos, transform.rotation);
			}
		}
		if (m_nRunTime >= m_nEffRunTime) {
			Release();
		} else {
			if(!m_bSendSkillData && m_nRunTime >= m_nCheckStartTime) {//지연 후 모든 대상 처리
				m_bSendSkillData = true;
				sendAllUnit();
			}
		}
	}
	
	
	private Vector3 getPos(Vector3 centerPos) {
		int _count = 0;
		while (true) {
			// Random.Range with float arguments includes both ends, giving -20 to 20 for the
			// default width of 40.
			curPos.x = Random.Range(xWidth * -0.5f, xWidth * 0.5f);
			curPos.y = 0.1f;
			curPos.z = Random.Range(zWidth * -0.5f, zWidth * 0.5f);
			if (createPosList.Count == 0 || checkCreatePos(curPos)) {
				createPosList.Add(curPos);
				break;
			} else {
				// After 100 failed tries, each rejection shortens checkLength by a quarter, which
				// lets the loop finish. The shorter spacing is kept for later points.
				if (++_count > 100) {
				 	checkLength *= 0.75f;
				}	
			}
		}
		return centerPos + curPos;
	}
	
	private bool checkCreatePos(Vector3 pos) {
		float _dis = 0;
		for (int i = 0; i < createPosList.Count; i++) {
			_dis = Vector3.Distance(pos, createPosList[i]);
			if (_dis < checkLength) {
				return false;
			}
		}
		return true;
	}
}
