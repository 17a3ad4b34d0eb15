/*
 * Plays a short knockback when a unit dies. The constructor works out a flat direction pointing
 * away from the damage position. If the unit has no NavMeshAgent, the constructor ends the effect
 * at once. On the first Update the unit turns to face the hit source and picks a target 25 units
 * behind itself. Over 0.3 seconds the body slides toward that target, and each step is snapped
 * onto the NavMesh. If the unit leaves the DIE state before the effect ends, it stops.
 */
using UnityEngine;

public class DieComponent : ComponentBase {

	private enum State
	{
		None,
		Init,
		Downing,
		End,
		Pause,
	}

	/// <summary>
	/// The value is negative because, after the turn in Update, forward points toward the hit
	/// source. Multiplying forward by -25 therefore moves the body 25 units away from the source.
	/// </summary>
	private float m_knockBackLen= -25f;
	private Vector3 m_vKnockBackDir;
	private State m_KnockBackState;
	private State m_PreState;
	private Transform m_ObjTr;
	private State state {get{ return m_KnockBackState;} }
	private Vector3 startPos;
	private Vector3 targetPos;
	private float playTime;
	private float totalTime = 0.3f;
	private NavMeshAgent m_navAgent;
	private NavMeshHit hit;

	public DieComponent( ComponentController _con, Vector3 _dmgPos ) : base(_con) 
	{
		init();
		
		if(m_ObjTr == null) {
			m_ObjTr = controller.get_transform;
			m_navAgent = controller.get_NavMeshAgent ( );

		}
		
		// Without a NavMeshAgent there is no radius to sample with, so the knockback ends before
		// it starts.
		if (m_navAgent == null) {
			m_KnockBackState = State.End;
			return;

		}
	
		// This is the direction from the damage point to the unit. Its y is cleared so the push
		// stays horizontal.
		m_vKnockBackDir = -(_dmgPos - m_ObjTr.position).normalized;
		m_vKnockBackDir.y = 0;
		m_KnockBackState = State.Init;

	}

	public override void InitRound()
	{
		// nothing
	}
	
	public override void pauseUnit( bool bPause )
	{
		if( bPause )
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
		comType = ComponentType.DieKnockBackComponent;
	}

	public override void Update ()
	{
		// Any state other than End stops as soon as the unit is no longer in DIE, so a revived
		// unit is not pushed.
		if(state!= State.End && controller.get_AIState( ) != AIState.DIE) {
			m_KnockBackState = State.End;
			return;

		}

		if(state == State.Init) {
			// Looking along the negative knockback direction makes the unit face the point it was
			// hit from.
			m_ObjTr.localRotation = Quaternion.LookRotation ( -m_vKnockBackDir ) ;
			m_KnockBackState = State.Downing;	

			startPos = m_ObjTr.position;
			targetPos = m_ObjTr.position + m_ObjTr.forward *m_knockBackLen;

		} else if(state == State.Downing) {

			// Progress is playTime / totalTime: after 0.15 seconds the sample point lies halfway,
			// 12.5 units back. Vector3.Lerp clamps the factor at 1, so the last frame that
			// overshoots 0.3 stays at the target.
			if(playTime < totalTime) {
				playTime += Time.deltaTime;

				// Each step searches for a point within the agent radius on area mask 1. When no
				// point is found, the unit stays where it is for that frame.
				if(NavMesh.SamplePosition(Vector3.Lerp(startPos, targetPos, playTime / totalTime), out hit, m_navAgent.radius, 1))	
					m_ObjTr.position = hit.position;
			}
            				
		}
	}

	public override void destroy ()
	{
	}
}
