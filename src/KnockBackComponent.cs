/*
 * Plays a short knockback slide on the NavMesh. set_KnockBack computes a flat direction away from
 * the hit, enters Init and switches the AI to KnockBack. Update then turns the unit toward the hit
 * and, over totalTime, moves it toward a point behind it, placing each step onto the NavMesh. The
 * slide ends when the knock-down animation stops or the AI leaves KnockBack.
 */
using UnityEngine;

public class  KnockBackComponent : ComponentBase
{
	private Vector3 m_vKnockBackDir;

	private State m_KnockBackState;
	private State state
	{
		get
		{
			return m_KnockBackState;
		}
	}

	private State m_PreState;
	private Transform m_ObjTr;
	private NavMeshAgent m_navAgent;
	/// <summary>
	/// Negative because the unit faces the hit point, so the target lies 20 units behind its
	/// forward direction.
	/// </summary>
	private float m_knockBackLen = -20f;
	private float totalTime = 0.5f;

	private Vector3 startPos;
	private Vector3 targetPos;
	private float playTime;

	public KnockBackComponent(ComponentController _con) : base(_con) {
		set_State(State.End);
	}

	public void set_KnockBack(Vector3 _dmgPos)
	{
		if (m_ObjTr == null)
		{
			m_ObjTr = controller.get_transform;
			m_navAgent = controller.get_NavMeshAgent();
		}

		if (m_navAgent == null)
		{
			set_State(State.End);
			return;
		}

		// The y component is cleared to keep the push horizontal. If the hit point equals the
		// unit's position, the direction is zero.
		m_vKnockBackDir =  -(_dmgPos - m_ObjTr.position).normalized;
		m_vKnockBackDir.y = 0;

		set_State(State.Init);
		controller.set_AIState(AIState.KnockBack);
	}

	private void set_State(State _state)
	{
		m_KnockBackState = _state;
	}


	public void end_KnockBack()
	{
		set_State(State.End);
		if( controller.get_AIState() == AIState.KnockBack)
			controller.set_AIState(AIState.IDLE);
	}

	public override void pauseUnit(bool bPause)
	{
		if(bPause)
		{
			m_PreState = m_KnockBackState;
			m_KnockBackState = State.Pause;
		}
		else
		{
			m_KnockBackState = m_PreState;
		}
	}

	public override void init()
	{
		comType = ComponentType.KnockBackComponent;
	}



	public override void InitRound()
	{
		end_KnockBack();
	}

	public override void Update()
	{
		// Any state other than End, including Pause, is dropped as soon as something else changes
		// the AI state.
		if (state != State.End && controller.get_AIState() != AIState.KnockBack)
		{
			set_State(State.End);
			return;
		}

		if(state == State.Init)
		{
			m_ObjTr.localRotation = Quaternion.LookRotation(-m_vKnockBackDir);
			set_State(State.Downing);

			startPos = m_ObjTr.position;
			targetPos = m_ObjTr.position + m_ObjTr.forward * m_knockBackLen;
			playTime = 0f;
		}
		else if(state == State.Downing)
		{
			if (playTime < totalTime)
			{
				playTime += Time.deltaTime;

				// Lerp limits the fraction to 1 when playTime overshoots. A step is placed only if
				// a NavMesh point lies within the agent radius; otherwise the unit stays put for
				// that frame.
				if (NavMesh.SamplePosition(Vector3.Lerp(startPos, targetPos, playTime / totalTime), out hit, m_navAgent.radius, 1))
				{
					m_ObjTr.position = hit.position;
				}
			}

			if (controller.get_AniState() != AniState.KnockDown)
			{
				end_KnockBack();
			}
		}

	}
	private NavMeshHit hit;
	public override void destroy()
	{

	}

	private enum State : int
	{
		None = 0,
		Init = 1,
		Downing = 2,
		End = 3,
		Pause = 4,
	}
}
