/*
 * Removes the effect object it sits on once its owner has entered the SKILL AI state and then left
 * it; with no owner set, it does nothing.
 */
using UnityEngine;

public class EnemySkillOnEffect : MonoBehaviour {
	
	public ComponentController m_pOwner = null;
	
	private bool m_bSkillState = false;

	public void setOwner(ComponentController pOwner) {
		m_pOwner = pOwner;
	}
	
	void Update () {
		if (m_pOwner == null)
		{
			return;
		}
		
		if (m_pOwner.get_AIState() == AIState.SKILL)
		{
			if (m_bSkillState == false)
			{
				m_bSkillState = true;
			}
		}
		else
		{
			if (m_bSkillState)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
