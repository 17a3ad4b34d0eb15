/*
 * Charms a unit for a set time as a MezComponent of type Charm. The base Update runs first each
 * frame. Init spawns the effect and clears the unit's target, movement, attack and skills. Run
 * counts the timer down until set_Destroy resets the target and removes the component.
 */
using UnityEngine;

public class CharmComponent : MezComponent
{
	
	public CharmComponent(ComponentController _controller, float _timeValue) : base(_controller)
	{
		m_fEndTime = _timeValue;
		init();
	}
	
	public override void init()
	{
		base.init();
		m_MezType = MezType.Charm;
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
		base.Update();
		switch(m_State)
		{
		case CompState.Init:
			effectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Traite, controller, UnitEffPos.Head);
			
			controller.resetTargetUnit();
			controller.set_MoveStop();
			controller.reset_Attack();
			controller.Reset_Skill(true);
			m_State = CompState.Run;
			break;
			
		case CompState.Run:
			m_fEndTime -= Time.deltaTime;
			
			if(m_fEndTime < 0.0f)
			{
				set_Destroy();
			}
			break;
		}
	}
	
	void set_Destroy()
	{
		m_fEndTime = 0.0f;
		
		controller.resetTargetUnit();
		
		// Removal uses the MezComponent slot, the same key that SatelliteComponet checks to find a
		// charm.
		controller.remove_ComponentInGame( ComponentType.MezComponent );
		m_State = CompState.End;
	}
	
	public override void destroy()
	{
		base.destroy();
		if(effectObj != null)
			GameObject.Destroy(effectObj);
		m_State = CompState.End;
	}
}
