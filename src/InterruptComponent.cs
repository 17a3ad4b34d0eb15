/*
 * Moves a unit by force outside its normal control. InterruptComponent is the shared base: its
 * init caches the unit's object and transform, turns navigation off and removes any SPAComponent,
 * and its destroy frees the effect object. GrabComponent pulls the unit to a target point over 0.2
 * seconds and stops early if the next step leaves the nav mesh. When it ends, it applies a stun or
 * binding for the stored time and then removes itself.
 */
using UnityEngine;

public class GrabComponent : InterruptComponent
{
	SkillCommandType m_cmdType;
	Vector3 m_movePos;
	
	public GrabComponent (ComponentController control, Vector3 _targetPos, float _nTime, SkillCommandType _type) : base(control)
	{
		moveTargetPos = _targetPos;
		m_nStunBindTime = _nTime;
		m_cmdType = _type;
		
		init();
	}
	
	public override void init ()
	{
		m_InterruptType = InterruptType.Grab;
		// base.init switches navigation off, so the set_NavEnabled(true) below has to come after
		// it. base.init does not touch m_InterruptType, so assigning it first is kept.
		base.init();
		
		startPos = objTr.position;
		
		m_State = CompState.Run;
		runTime = 0.0f;
		endTime = 0.2f;

		controller.set_NavEnabled(true);
	}
	
	public override void InitRound()
	{
		set_Destroy ();
	}

	public override void pauseUnit(bool isPause)
	{
		// Unpausing always returns to Run, so no earlier state is kept.
		m_State = isPause ? CompState.Pause : CompState.Run;
	}
	
	public override void Update ()
	{
		if(m_State == CompState.Run)
		{
			base.Update();
			
			// 보간
			m_movePos = Vector3.Lerp(objTr.position, moveTargetPos, runTime / endTime);
			
			// The lerp starts from the current position each frame, so t = runTime / endTime takes
			// a share of the remaining gap. At runTime 0.1 of 0.2, the unit moves half of what is
			// left.
			NavMeshHit hit;
			// The sampled point must lie within 1.0 unit of nav mesh in area mask 1. If it does
			// not, the grab ends where the unit stands.
			if(NavMesh.SamplePosition(m_movePos, out hit, 1.0f, 1))
			{
				objTr.position = m_movePos;
			}
			else
			{
				set_Destroy();
				return;
			}
			
			// 시간 증가
			runTime += Time.deltaTime;
			
			// 보간 시간이 지나면
			if(endTime <= runTime)
				set_Destroy();
			
		}
	}
	
	public void set_Destroy()
	{
		switch(m_cmdType)
		{
		// GrabStun turns into a plain Stun. A command type other than these two ends with no
		// follow-up effect.
		case SkillCommandType.GrabStun:		controller.set_StunOrAirBone( SkillCommandType.Stun, m_nStunBindTime );	break;
		case SkillCommandType.GrabBinding:
			controller.set_Binding( m_nStunBindTime );
			break;
		}
		controller.remove_ComponentInGame(ComponentType.InterruptComponent);
		
		// Destroy
		if(effectObj != null)
			GameObject.Destroy(effectObj);
		m_State = CompState.End;
	}
}

public class InterruptComponent : ComponentBase
{
	protected float m_fRunTime;
	protected float m_fEndtime;
	
	protected GameObject obj;
	protected Transform objTr;
	
	protected Vector3 m_MoveTargetPos;
	protected Vector3 m_StartPos;
	
	protected InterruptType m_InterruptType;

	protected CharacterController m_Character;

	protected GameObject m_EffectObj;
	
	protected float m_nStunBindTime;
	
	protected bool m_bIsEndStun;
	
	public InterruptComponent (ComponentController _con) : base( _con )
	{
	}
		
	
	public GameObject effectObj 
	{
		get { return m_EffectObj; }
		set { m_EffectObj = value; }
	}
	
	public Vector3 startPos 
	{
		get { return m_StartPos; }
		set { m_StartPos = value; }
	}
	
	public Vector3 moveTargetPos
	{
		get { return m_MoveTargetPos; }
		set { m_MoveTargetPos = value; }
	}

	
	public CharacterController character
	{
		get { return m_Character; }
		set { m_Character = value; }
	}

	public InterruptType interruptType
	{
		get { return m_InterruptType; }
	}
	
	public float runTime
	{
		get { return m_fRunTime; }
		set { m_fRunTime = value; }
	}

	public float endTime
	{
		get { return m_fEndtime; }
		set { m_fEndtime = value; }
	}
	
	public override void init()
	{
		comType = ComponentType.InterruptComponent;

		obj = controller.get_Obj();
		objTr = obj.transform;
		
		controller.set_NavEnabled(false);
		
		controller.remove_ComponentInGame(ComponentType.SPAComponent);
	}
	
	public override void InitRound()
	{
		
	}
	
	public override void Update()
	{
		
	}
	
	public override void destroy()
	{
		if(effectObj != null)
			GameObject.Destroy(effectObj);
	}
}
