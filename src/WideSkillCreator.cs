/*
 * Scatters copies of the linked skill over a rectangle centred on its starting position, one every
 * m_nDelayTime seconds until m_nCheckEndTime, and releases at m_nEffRunTime. getPos picks each
 * point at least checkLength away from every earlier point. createPosList holds the points already
 * used.
 */
using UnityEngine;
using System.Collections.Generic;

public class WideSkillCreator : BaseSkillControl {
	private Vector3 curPos;public float yWidth;
	public float xWidth = 40.0f, zWidth = 40.0f;//투사 범위
	private List<Vector3> createPosList = new List<Vector3>();
	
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
				SkillManager.instance.makeLinkSkill(linkEffectName, m_TargetPos, m_pUnitSkillData, transform.rotation);
			}
		}
		if (m_nRunTime >= m_nEffRunTime) {
			Release();
		}
	}
	
	
	private Vector3 getPos(Vector3 centerPos) {
		int _count = 0;
		while (true) {
			// x falls between minus and plus half of xWidth, so the default of 40 gives -20 to 20
			// around the centre; y is fixed at 0.1 above it.
			curPos.x = Random.value * xWidth - xWidth * 0.5f;
			curPos.y = 0.1f;
			curPos.z = Random.value * zWidth - zWidth * 0.5f;
			if (createPosList.Count == 0 || checkCreatePos(curPos)) {
				createPosList.Add(curPos);
				break;
			} else {
				// After 100 rejected tries, each further rejection cuts checkLength by a quarter,
				// which lets the loop finish. The shorter spacing is kept for later calls.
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
