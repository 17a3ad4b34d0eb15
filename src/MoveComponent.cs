/*
 * Moves a unit with a NavMeshAgent, switching to a carving NavMeshObstacle while it stands still.
 * Turning the obstacle on disables the agent, and enabling the agent turns the obstacle off first,
 * so the two are never active together. set_Move snaps the target to the NavMesh and starts the
 * agent, stop_Move halts it and swaps to the obstacle, and checkMoveArrived polls arrival. Raid
 * bosses and towers are flagged as non-moving, so set_Move and set_NavEnabled do nothing for them.
 */
using UnityEngine;

public class MoveComponent : ComponentBase 
{
	private enum MoveState : int
	{
		Wait = 0,
		MoveTargetPos,
	}

	protected NavMeshAgent nav;
	protected NavMeshObstacle navObstacle;

	/// <summary>
	/// Last requested destination, possibly snapped to the NavMesh; reused on resume and in arrival
	/// checks.
	/// </summary>
	public Vector3 targetPos;

	/// <summary>
	/// True until set_Move starts a move; stop_Move and pauseUnit act only while this is false.
	/// </summary>
	protected bool bStopMove;

	protected bool bNotMoveUnit;

	protected float navHeight;

	protected NavMeshHit hit;

	public MoveComponent(ComponentController _con) : base(_con)
	{

	}
    public override void init()
    {
		// For raid bosses no agent or obstacle is fetched, so nav stays null.
		bNotMoveUnit = controller.isRaidBoss;

        if(!bNotMoveUnit)
        {
        
		    nav = controller.get_Obj().GetComponent<NavMeshAgent>();

            navObstacle = controller.get_Obj().GetComponent<NavMeshObstacle>();
            if(navObstacle == null)
            {
                navObstacle = controller.get_Obj().AddComponent<NavMeshObstacle>();
                navObstacle.carving = true;
            }

            //장애물 크기 조정. 기본 크기가 너무 큼
            var r = nav.radius;
            // Limits the obstacle's world radius to 5. Example: radius 2 at scale 5 gives 10, so r
            // becomes 2 × 5 / 10 = 1.
            var nr = r * controller.get_transform.lossyScale.x;
            if (nr > 5)
            {
                r *= 5f / nr;
            }
            navObstacle.radius = r;

            //타워는 아예 navObstacle 사용
            if (controller.isTowerUnit)
            {
                set_NavEnabled(false);
                setNavObstacle(true);
                bNotMoveUnit = true;
            }
            else
            {
                //NavMesh 먼저 세팅하고 Obstacle은 비활성화
                setNavObstacle(false);

                nav.autoBraking = true;
                nav.acceleration = 1000;

                navHeight = nav.height;

                set_NavEnabled(true);
            }
        }

        bStopMove = true;

		comType = ComponentType.MoveComponent;
	}



	public override void InitRound()
	{
		
	}

	public override void pauseUnit(bool bPause)
	{
		// Pausing freezes the agent in place; resuming restores movement and sends the stored
		// target again.
		if(!bStopMove && nav.speed > 0)
		{
			if(bPause)
			{
                    if (nav.enabled)
                    {
                        nav.Stop();
                    }
				
				nav.velocity = Vector3.zero;
				nav.acceleration = 0f;
				nav.updateRotation = false;
                nav.updatePosition= false;
                
			}
			else
			{
				nav.acceleration = 10000f;
				nav.Resume();

                nav.updatePosition = true;
                nav.updateRotation = true;
                nav.SetDestination(targetPos);
			}
		}
	}

	public override void set_Move(Vector3 _targetPos, float _nMoveSpeed)
	{
        if( controller.get_Obj() == null )
        {
            return;
        }
        if (!controller.get_Obj().activeSelf)
        {
            return;
        }

		if( controller.get_AIState() == AIState.DIE || controller.get_AIState() == AIState.TombStone)
			return;


		if(bNotMoveUnit)
			return;

		set_NavEnabled(true);


		// While a path is still being computed, new move requests are dropped.
		if (nav.pathPending)
			return;

		//네비매시에서 false 반환 되도 pos찍힘 ㅎ... 디버깅으로 걸러냄
		NavMeshHit _hit;
		// The target is snapped to the nearest NavMesh point within 100; if none is found, the raw
		// position is used.
		if (NavMesh.SamplePosition(_targetPos, out _hit, 100f, 1))
		{
			targetPos = _hit.position;
		}
		else
		{
			targetPos = _targetPos;
		}

		nav.speed = _nMoveSpeed;

		// At speed 0 the agent stays enabled but stops updating the position, and bStopMove is
		// left unchanged.
		if(_nMoveSpeed == 0)
		{
			nav.updatePosition = false;
			return;
		}

        nav.acceleration = 10000f;
		nav.Resume();

        nav.updatePosition = true;
        nav.updateRotation = true;

        nav.SetDestination(targetPos);

        controller.showRunParticle(true);

		bStopMove = false;

	}

	public override void stop_Move()
	{
		if(!bStopMove)
		{


				if (nav.enabled == true)

			    nav.Stop(false);

			bStopMove = true;

			nav.velocity = Vector3.zero;
			nav.acceleration = 0f;

			nav.updateRotation = false;

            // Switching to the obstacle also disables the agent, so the next set_Move has to
            // enable it again.
            setNavObstacle(true);
            controller.showRunParticle(false);
		}
	}

	public float get_NavHeight()
	{
		return navHeight;
	}


    public NavMeshAgent get_NavMeshAgent()
    {
        return nav;
    }

	public override void Update()
	{

	}

	public override void destroy()
	{

	}


    protected void setNavObstacle(bool bEnable)
    {
        // Does nothing if the obstacle is already in the requested state.
        if ( navObstacle.enabled != bEnable )
        {
            if(bEnable)
            {
                nav.enabled = false;
            }

            navObstacle.enabled = bEnable;
        }
    }


    public virtual void set_NavEnabled(bool use)
    {
        if (bNotMoveUnit)
            return;

        if (nav == null)
            return;

        // The obstacle is turned off even when use is false, so a call with false leaves neither
        // component active.
        setNavObstacle(false);
        if (nav.enabled != use)
        {
            if (nav.enabled)
                nav.Stop(true);

            nav.enabled = use;
        }
    }


    /// <summary>
    /// With the agent disabled or a path pending, straight-line distance is used. An invalid path
    /// or an off-mesh link warps the agent to the target but keeps fLen at 999, so that call
    /// reports not arrived. During round moves, a destination that has drifted more than 10 from
    /// the target is sent again.
    /// </summary>
    public virtual bool checkMoveArrived(bool isRoundMove)
    {
        float fLen = 999f;

        if (!nav.enabled || nav.pathPending)
        {
            //null 리퍼런스 방어
            fLen = Vector3.Distance(controller.get_Pos(), targetPos);
        }
        else
        {
            if (nav.pathStatus == NavMeshPathStatus.PathInvalid || nav.isOnOffMeshLink)
            {
                nav.Warp(targetPos);
            }
            else
            {
                fLen = nav.remainingDistance;
            }

        }

        if( isRoundMove && Vector3.Distance(nav.destination, targetPos) > 10f )
        {
            nav.SetDestination(targetPos);
        }

        // Arrival requires a remaining distance within the stopping distance or agent radius.
        if (fLen != Mathf.Infinity && fLen <= Mathf.Max(nav.stoppingDistance, nav.radius))
        {

            // An arrival reading more than 100 from the target during a round move counts as stalled;
            // the path is re-requested if the agent stands still.
            if (isRoundMove && Vector3.Distance(controller.get_Pos(), targetPos) > 100f)
            {

                if (nav.velocity == Vector3.zero)
                {
                    nav.SetDestination(targetPos);
                }

                return false;
            }
            // Even within range, an invalid path does not count as arrived.
            return nav.pathStatus != NavMeshPathStatus.PathInvalid;
        }
        else
            return false;
    }
}
