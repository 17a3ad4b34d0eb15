/*
 * Blocks a unit's skills for a time. init marks the skill condition as failed. Update spawns the
 * head effect and resets skills in Init, then counts down in Run until set_Destroy removes the
 * component. destroy frees the effect and clears the skill block.
 */
using UnityEngine;

public class SilenceComponent : ComponentBase
{
	float m_fEndTime;
	
	GameObject m_EffectObj;
	
    public SilenceComponent(ComponentController control, float _nRunTime ) : base(control)
	{
		update_Time(_nRunTime);
		init();
	}

	public override void init()
	{
		comType = ComponentType.SilenceComponent;
		m_State = CompState.Init;

        controller.set_SkillCondiFail(true);
	}
	
	public override void pauseUnit(bool isPause)
	{
		if(isPause)
		{
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}
		else
			m_State = m_pauseState;
	}
	
	public override void InitRound()
	{
		set_Destroy();
	}
	
	public override void cleanUnit()
	{
		set_Destroy();
	}

	public override void Update()
	{
		switch(m_State)
		{
		case CompState.Init:
			m_EffectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Silence, controller, UnitEffPos.Head);
			controller.Reset_Skill(true);
			m_State = CompState.Run;
			break;

		case CompState.Run:
			m_fEndTime -= Time.deltaTime;
			
			if(m_fEndTime < 0.0f)
			{
				m_fEndTime = 0.0f;
				set_Destroy();
			}
			break;
		}
	}
	
	public void update_Time(float _nTime)
	{
		// The time can only be extended: with 1.5 seconds left, a new 3 replaces it while a new 1
		// is ignored. The constructor's call starts from 0, so any positive time is taken.
		if(m_fEndTime < _nTime)
			m_fEndTime = _nTime;
	}
	
	void set_Destroy()
	{
		controller.remove_ComponentInGame(ComponentType.SilenceComponent);
		GameObject.Destroy(m_EffectObj);
		m_State = CompState.End;
	}
	
	public override void destroy()
	{
		if(m_EffectObj != null)
			GameObject.Destroy(m_EffectObj);

		m_State = CompState.End;
		controller.set_SkillCondiFail(false);
	}
}
