/*
 * Fires MaxShotCount linked effects, one every 0.1 seconds. Each lands at the position of the next
 * live, spawned unit on the opposing side, cycling through that side's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiTargetShotSkillControl : BaseSkillControl {
	int			nShotCount;
	int			nTargetIndex;
	float		m_nDelayTime = 0.1f;
	float		m_nLoopTime;
	
	public int	MaxShotCount;
	Vector3		m_TargetPos;
	
	List<ComponentController> targetUnitList;
	
	public override void InitSkill(UnitSkillCmdData _data)
	{
		base.InitSkill(_data);
		
		m_nLoopTime = m_nDelayTime;
		
		// 대상유닛 리스트
		if(_data.m_bHeroSkill)
		{
			targetUnitList = UnitManager.instance.monUnitList;
		}
		else
		{
			targetUnitList = UnitManager.instance.heroUnitList;
		}
	}
	
	void Update()
	{
		if(!m_bDestroy)
		{
			m_nLoopTime += Time.deltaTime;
			if(m_nLoopTime >= m_nDelayTime)
			{
				makeArrow();
				
				m_nLoopTime = 0;
				nShotCount++;
			}
			
			// The shot runs before this check, so at least one shot is made even when MaxShotCount
			// is 0.
			if(nShotCount >= MaxShotCount)
			{
				Release();
			}
		}
	}
	
	void makeArrow()
	{
		if(targetUnitList == null || targetUnitList.Count == 0)
		{
			return;
		}
		
		int nTarget = nTargetIndex >= targetUnitList.Count ? 0 : nTargetIndex;
		int nLoop = 0;
		
		// nLoop counts wraps past the end of the list: two wraps mean no unit qualified, and
		// setting it to 5 ends the loop after a shot. With three units and unit 2 dead, it wraps
		// to 0, fires there and sets the next index to 1.
		while(nLoop < 2)
		{
			if(targetUnitList[nTarget].check_UnitLive() && 
			   targetUnitList[nTarget].get_AIState() != AIState.SPAWNCheck)
			{
				m_TargetPos = targetUnitList[nTarget].get_Pos();

				SkillManager.instance.makeLinkSkill(linkEffectName, m_TargetPos, m_pUnitSkillData, Quaternion.identity);
				nTargetIndex = nTarget + 1;
				
				nLoop = 5;
			}
			
			if(++nTarget >= targetUnitList.Count)
			{
				nTarget = 0;
				nLoop++;
			}
		}
	}
}
