/*
 * Holds a unit in Stun, Frozen or Airborn. applyCommand can be called again on a live component to
 * change or renew the effect. Update creates the effect and calls set_Stun in Init. In Run it ends
 * on the unit's death, or once the timer is spent and the unit has landed. Airborn lifts the child
 * Animation transform in a jump that JumpProcess advances each frame.
 */
using UnityEngine;

public class StunComponent : ComponentBase
{
	const float jump_speed = 0.2f;
	/// <summary>
	/// These are per-frame values at 60 fps. JumpProcess multiplies them by Time.deltaTime * 60 so
	/// the arc keeps its shape at other frame rates.
	/// </summary>
	const float jump_accell = 0.01f; // 하강시 * fps로 보정.
	const float down_accell = 0.02f;
	float m_fStunEndTime;
	
	/// <summary>
	/// 0 means grounded, 1 rising, 2 falling.
	/// </summary>
	int m_nAirDirection;

	GameObject m_EffectObj;
	SkillCommandType m_cmdType;

	Transform m_unitTrans;
	Vector3 m_airPos;
	float gravity;
	
	
	public StunComponent(ComponentController _con, SkillCommandType _type, float _timeValue) : base(_con)
	{
		applyCommand(_type, _timeValue);
		init();
	}
	
	public void applyCommand(SkillCommandType _type, float _endTime)
	{
		
		switch(_type)
		{
		// Airborn sets no timer or effect. The stun ends once the unit lands and any timer left
		// has run out.
		case SkillCommandType.Airborn:
			setJumpState(1);
			if( m_unitTrans == null )
				m_unitTrans = controller.get_Obj().GetComponentInChildren<Animation>().transform;
			break;
		case SkillCommandType.Frozen:
		case SkillCommandType.Stun:
			m_State = CompState.Run;
			
			if(m_EffectObj == null)
				m_State = CompState.Init;
			else if( m_cmdType != _type )		// 타입 다르면 이펙트 다시 만들것
			{
				m_State = CompState.Init;
				GameObject.Destroy( m_EffectObj );
			}
			// The new time replaces what was left rather than adding to it.
			m_fStunEndTime = _endTime;
			break;
		}
		m_cmdType = _type;
	}
	
	public override void init()
	{
		comType = ComponentType.StunComponent;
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
		// An airborne unit is left alone so the jump can finish.
		if( m_cmdType != SkillCommandType.Airborn )
			set_Destroy();
	}
	
	public override void destroy()
	{
		if(m_EffectObj != null)
			GameObject.Destroy(m_EffectObj);
		
		m_EffectObj = null;
		controller.set_SkillCondiFail(false);
		
		if( m_unitTrans != null )
			m_unitTrans.localPosition = Vector3.zero;
		m_unitTrans = null;
	}
	
	void set_Destroy()
	{
		m_fStunEndTime = 0.0f;
		
		controller.remove_ComponentInGame(ComponentType.StunComponent);
		if(m_EffectObj != null)
			GameObject.Destroy(m_EffectObj);
		m_EffectObj = null;
		m_State = CompState.End;
	}
	
	public override void Update()
	{
		if(m_State == CompState.Init)
		{
			if(m_cmdType != SkillCommandType.Airborn)
				m_EffectObj = EffectManager.instance.make_SkCmdEffect(m_cmdType, controller, m_cmdType == SkillCommandType.Stun ? UnitEffPos.Head : UnitEffPos.Bot);
			controller.set_Stun(m_cmdType);
			m_State = CompState.Run;
		}
			
		if(m_State == CompState.Run)
		{
			if( !controller.check_UnitLive() )
			{
				set_Destroy();
				return;
			}
			
			if(m_fStunEndTime > 0)
				m_fStunEndTime -= Time.deltaTime;
			
			// 점프상태
			if(m_nAirDirection > 0)
				JumpProcess();
			
			if( m_fStunEndTime <= 0  && m_nAirDirection == 0)
			{
				set_Destroy();
				return;
			}
		}
	}
	
	void setJumpState(int nState)
	{
		m_nAirDirection = nState;
		
		switch(m_nAirDirection)
		{
		case 0:
			if( m_unitTrans != null )
  				m_unitTrans.localPosition = Vector3.zero;
			break;
		case 1:
			m_airPos = Vector3.zero;
			gravity = jump_speed;
			break;
		case 2: break;
		}
	}
	
	
	
	// 점프 & 착지.
	void JumpProcess()
	{
		
		switch(m_nAirDirection)
		{
			// 상승, 하강 타이밍 보셩
		case 1: // jump
			// At 60 fps the speed starts at 0.2 and loses 0.01 a frame, so the unit rises about
			// 2.1 units in 20 frames and falls back in about as many.
			m_airPos.y += gravity * (Time.deltaTime * 60);
			gravity -= jump_accell * (Time.deltaTime * 60);
			if(gravity <= 0.0f) setJumpState(2);
			break;
		case 2: // down
			m_airPos.y -= gravity * (Time.deltaTime * 60);
			gravity += jump_accell * (Time.deltaTime * 60);
			if(m_airPos.y <= 0)
			{
				setJumpState(0);
				m_airPos.y = 0;
			}
			break;
		}
		
		m_unitTrans.localPosition = m_airPos;
	}
}
