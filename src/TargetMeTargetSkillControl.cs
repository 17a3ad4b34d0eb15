using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On its first Update it spawns the link effect at each unit from get_TargetMeUnitList, using that
/// unit's rotation, then releases.
/// </summary>
public class TargetMeTargetSkillControl : BaseSkillControl {
	
	TeamType m_targetTeam;
	List<ComponentController> m_targetTrans;

	public override void InitSkill(UnitSkillCmdData _data) {
		base.InitSkill(_data);
		
		// The units aiming at the caster are on the other side: a hero's are monsters, anyone else's heroes.
		m_targetTeam = (_data.con.get_TeamType() == TeamType.Hero) ? TeamType.Monster : TeamType.Hero;
		m_targetTrans = UnitManager.instance.get_TargetMeUnitList(_data.con, m_targetTeam);
	}

	private void makeTargetSkill() {
		for(int i = 0; i < m_targetTrans.Count; i++) {
			SkillManager.instance.makeLinkSkill(linkEffectName, m_targetTrans[i].get_Pos(), m_pUnitSkillData, m_targetTrans[i].get_transform.rotation);	
		}
	}
	
	void Update() {
		if(!m_bDestroy) {
			makeTargetSkill();
			Release();		
		}
	}
}
