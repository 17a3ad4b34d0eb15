/*
 * Spawns the linked skill again and again from its own position, one every m_nDelayTime seconds
 * from m_nCheckStartTime on, and releases after MaxCreateCount spawns. Each spawn can be moved by
 * a random offset inside a sphere of radius RandomSphere.
 */
using UnityEngine;

public class SkillCreatorControl : BaseSkillControl {

	private int nCreateCount;
	public int MaxCreateCount;
	public bool isStartCreate;
	public float m_nDelayTime = 0.1f;
	private float m_nLoopTime;
	public float RandomSphere;

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		if (_data != null){
			if(_data.unitSkillDataList[0].cmdType == SkillCommandType.Totem_Dmg) {
				m_nCheckEndTime = _data.unitSkillDataList[0].timeValue;
			}	
		}
		// The count is the window length divided by the delay, clamped to 1 to 10. A start of 0.2,
		// an end of 1.0 and a delay of 0.1 give 8. Any value set in the inspector is overwritten
		// here.
		MaxCreateCount = Mathf.Clamp((int)((m_nCheckEndTime - m_nCheckStartTime) / m_nDelayTime), 1, 10);
		if (isStartCreate) {
			// Pre-filling the loop timer makes the first spawn happen on the first frame at start
			// time rather than one delay later.
			m_nLoopTime = m_nDelayTime;
		}
	}
	
	void Update() {
		if (!m_bDestroy) {
			m_nRunTime += Time.deltaTime;
			
			if (m_nRunTime >= m_nCheckStartTime) {
				m_nLoopTime += Time.deltaTime;
				if (m_nLoopTime >= m_nDelayTime) {
					makeSpell();
					m_nLoopTime = 0;
					nCreateCount++;
				}
				if (nCreateCount >= MaxCreateCount) {
					Release();
				}	
			}	
		}
	}
	
	private void makeSpell() {
		Vector3 _pos = m_Trans.position;
		if (RandomSphere > 0.0f) {
			_pos += Random.insideUnitSphere * RandomSphere;
		}
		SkillManager.instance.makeLinkSkill(linkEffectName, _pos, m_pUnitSkillData, m_Trans.rotation);
	}
}
