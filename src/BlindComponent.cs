/*
 * Puts a timed blind effect on a unit. On its first Update it spawns a head effect and moves to
 * Run. While running it counts the end time down each frame. It tears itself down when the time
 * drops below zero, when the unit dies, or when a round starts or the unit is cleaned up. While
 * the effect is active, reset_EndTime can lengthen the remaining time but never shorten it.
 */
using UnityEngine;

public class BlindComponent : ComponentBase 
{
	public BlindComponent( ComponentController _con, float _timeValue ):base(_con)
	{
		m_fEndTime = _timeValue;
		init();
	}


	private float		m_fEndTime;
	public float		endTime		{get{return m_fEndTime;}}

	private GameObject	m_EffectObj;
	private GameObject	effectObj
	{
		set{m_EffectObj = value;}
		get{return m_EffectObj;}
	}

	/// <summary>
	/// Only lengthens the duration: with 3 seconds left, passing 2 keeps 3 and passing 5 sets 5.
	/// </summary>
	public void reset_EndTime( float _endTime )
	{
		if(m_fEndTime < _endTime)
			m_fEndTime = _endTime;
	}
	
	public override void init()
	{
		comType = ComponentType.BlindComponent;
		m_State = CompState.Init;
	}

	public override void InitRound()
	{
		set_Destroy();
	}
	
	public override void cleanUnit()
	{
		set_Destroy();
	}

	public override void pauseUnit(bool isPause)
	{
		if(isPause)
		{
			// Saves the current state so that unpausing returns to Init or Run, whichever was
			// active.
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}else
		{
			m_State = m_pauseState;
		}
	}

	public override void destroy()
	{
		if(effectObj!= null)
			Object.Destroy(effectObj);
	}

	/// <summary>
	/// Destroy per object (Not all Component object)
	/// </summary>
	private void set_Destroy()
	{
		// Zeroing the time and setting End means later Update calls skip both branches.
		m_fEndTime = 0f;
		controller.remove_ComponentInGame(ComponentType.BlindComponent);
		Object.Destroy(effectObj);
		m_State = CompState.End;
	}


	public override void Update ()
	{
		// States ordered before Run, such as Init, spawn the effect once and move straight to Run.
		// As a result the effect appears on the first Update, not at construction.
		if((int)m_State < (int)CompState.Run)
		{
			effectObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Blind, controller, UnitEffPos.Head);
			m_State = CompState.Run;
		}

		if(m_State == CompState.Run)
		{
			// A dead unit ends the blind at once, before any time is subtracted.
			if(controller.check_UnitLive() == false)
			{
				set_Destroy();
				return;
			}

			m_fEndTime -= Time.deltaTime;
			if(m_fEndTime < 0f) // EndTime
			{
				set_Destroy();
			}
		}
	}
}
