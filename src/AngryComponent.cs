/*
 * Makes a unit lock onto one enemy for a set number of seconds. The constructor and update_Angry
 * reset the unit's skills and attack and hand the target to the controller. Update then spawns the
 * head effect in Init and counts the timer down in Run. The effect ends when the timer drops below
 * zero or the target dies; that clears the angry target and asks the controller to remove this
 * component.
 */
using UnityEngine;

public class AngryComponent : ComponentBase
{
	protected float m_fEndTime;
	protected GameObject m_EffectObj;
	
	
	private ComponentController m_TargetUnit;
	
	
	private ComponentController targetUnit
	{
		get { return m_TargetUnit;	}
		set { m_TargetUnit = value; }
	}
	
	public AngryComponent(ComponentController _controller, ComponentController _targetCon, float _timeValue) : base(_controller)
	{
		init();
		update_Angry(_targetCon, _timeValue);
	}
	
	public override void init()
	{
		comType = ComponentType.AngryComponent;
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
	
	public void update_Angry(ComponentController _targetCon, float _timeValue)
	{
		// Reapplying replaces the old effect object. Setting the state back to Init makes the next
		// Update create a fresh one.
		if(m_EffectObj != null)
			GameObject.Destroy(m_EffectObj);
		m_EffectObj = null;
		
		m_fEndTime = _timeValue;
		m_State = CompState.Init;
		
		targetUnit = _targetCon;
		
		m_State = CompState.Init;
		controller.Reset_Skill(true);
		controller.reset_Attack();
		controller.set_AngryTarget( targetUnit );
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
			m_EffectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Aggressive, controller, UnitEffPos.Head);
			m_State = CompState.Run;
			break;
			
		case CompState.Run:
			m_fEndTime -= Time.deltaTime;
			// Both checks run on every Run frame, so a dead target ends the effect even with time
			// left.
			if(m_fEndTime < 0.0f || !targetUnit.check_UnitLive())
			{
				set_Destroy();
			}
			break;
		}
	}
	
	void set_Destroy()
	{
		m_fEndTime = 0.0f;
		controller.set_AngryTarget( null );
		controller.remove_ComponentInGame( ComponentType.AngryComponent );
		m_State = CompState.End;
	}
	
	public override void destroy()
	{
		// 변경되어있으면 건드리지 말것
		if(controller.isAngry() && controller.get_TargetUnit() == m_TargetUnit)
			controller.set_AngryTarget( null );
		
		if(m_EffectObj != null)
			GameObject.Destroy(m_EffectObj);
		
		m_EffectObj = null;
		m_State = CompState.End;
	}
}
