/*
 * Waits out a timer, then during battle state disables navigation, runs the unit's main skill and
 * ends. In End it sets the AI to TombStone on each frame where the AI state is not SKILL.
 */
using UnityEngine;

public class TimeSkillComponent : ComponentBase
{
	float m_fEndTime;
	float m_nUpdateTime;
	
	public TimeSkillComponent(ComponentController _con, float _nTime ) : base(_con)
	{
		comType = ComponentType.TimeSkillComponent;
		m_State = CompState.Run;
		m_fEndTime = _nTime;
	}
	
	public override void init()
	{
		
	}
	
	public override void InitRound()
	{
	}
	
	
	public override void destroy()
	{
	}
	
	public override void pauseUnit(bool isPause)
	{
		if(isPause) {
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}
		else
			m_State = m_pauseState;
	}

	public override void Update()
	{
		switch(m_State)
		{
		case CompState.Run:
			
			m_fEndTime -= Time.deltaTime;
			if(m_fEndTime <= 0.0f)
			{
				// Outside battle state the timer keeps going negative and this check repeats every
				// frame.
				if( BattleManager.instance.isBattleState() )
				{
					controller.set_NavEnabled( false );
					
					controller.run_MainSkill(false);
					
					m_State = CompState.End;
				}
			}
			break;
		case CompState.End:
			if(controller.get_AIState() != AIState.SKILL)
				controller.set_AIState( AIState.TombStone );
			break;
		}
	}
}
