/*
 * Test controller that lets a mouse click drive one unit. On the first Update it finds the child
 * holding UnitAttackData, along with that unit's Animation and NavMeshAgent. If all three are
 * found, each later Update handles mouse release, checks for arrival and moves the camera. A
 * release on empty ground sends the unit there with the run animation through set_AIState, and
 * arrival switches it back to idle.
 */
using UnityEngine;

public class UnitTestControlView : MonoBehaviour {
	
	private GameObject				m_pUnitObj;
	private Transform				m_pUnitTrans;
	private Animation 				m_ani;
	private NavMeshAgent 			m_pNavAgent;
	private bool 					isTestSettingOn = false;  //테스트 세팅이 됬는지?
	private Vector3					m_TargetPos;
	private bool					m_bMove = false;
	private	AIState					aiState;
	private bool					m_bInit = false;
		
	// Use this for initialization
	void Init () {
		//UnitAttackData를 가지고 있는 Root 를 찾고 검사함.
		UnitAttackData unitHandler = this.GetComponentInChildren<UnitAttackData>();
		if(unitHandler != null)
		{
			m_pUnitObj	=	unitHandler.gameObject;
			if(m_pUnitObj != null)
			{
				m_pUnitTrans	=	m_pUnitObj.transform;
				m_ani			=	m_pUnitObj.GetComponentInChildren<Animation>();
				m_pNavAgent		=	m_pUnitObj.GetComponent<NavMeshAgent>();
				m_pNavAgent.enabled = true;
			}
		}
	
		// Init runs only once, so if any of the three parts is missing, the view stays inactive
		// from then on.
		isTestSettingOn	=	(m_pUnitObj == null || m_ani == null || m_pNavAgent == null ) ? false : true;
		
		m_bInit = true;
	}
	
	public float distance = 100.0f;
	public float height = 120.0f;
	private float damping = 5.0f;
	private Vector3 wantedPosition;
	
	// Update is called once per frame
	void Update () {
		
		if(!m_bInit)
		{
			Init();	
		}
		

		if(isTestSettingOn)
		{
			if(Input.GetMouseButtonUp(0))
			{
				TouchRelease();
			}

			if(m_bMove)
			{
				switch(aiState)
				{
					case AIState.ControlHero :
						if(checkMoveArrived())
						{
							set_AIState(AIState.IDLE, Vector3.zero);
						}
						break;
				}
			}

			CameraUpdate();
		}
	}
	
	public void TouchRelease()
	{

		// A release moves the unit only when no unit was touched; a zero ground result and points
		// within 10 units are ignored.
		GameObject pTouchUnitObj = CameraManager.instance.check_TouchUnit(TeamType.Max);
		if(pTouchUnitObj == null)
		{
			Vector3 touchPos = CameraManager.instance.getTouchGroundPos();
			if(touchPos != Vector3.zero && Vector3.Distance(m_pUnitTrans.position, touchPos) > 10.0f)
			{
				set_AIState(AIState.ControlHero, touchPos);
			}
		}
	}
	
	public void set_AIState(AIState _state, Vector3 _pos)
	{
		aiState		= _state;
		
		
		switch(aiState)
		{
			case AIState.IDLE :
				m_bMove			= false;
				stop_Move();
				m_ani.CrossFade( get_AniName(AniState.IDLE) );
				m_ani.wrapMode = WrapMode.Loop;
				break;
				
			case AIState.ControlHero :
				// stop_Move zeroes acceleration and velocity, so acceleration and speed must be
				// set again before each new move.
				m_pNavAgent.acceleration = 10000.0f;
				m_pNavAgent.speed = 50.0f;
				
				m_pNavAgent.updatePosition	= true;
				m_pNavAgent.updateRotation	= true;
				
				m_TargetPos	=	_pos;
				m_bMove			= true;
				m_pNavAgent.SetDestination (_pos);
				
				m_ani.CrossFade(get_AniName(AniState.RUN));
				m_ani.wrapMode = WrapMode.Loop;
				break;
		}
	}

	private string get_AniName(AniState state)
	{
		return TextData.Unit_AniName[(int)state];
	}
	
	private void stop_Move()
	{
		m_pNavAgent.velocity = Vector3.zero;
		m_pNavAgent.acceleration = 0.0f;
		m_pNavAgent.updateRotation	= false;
	}
	
	public bool checkMoveArrived()
	{
		// Arrival counts only when the distance is within the stopping distance or agent radius and the path is not invalid. Infinity
		// means the agent has no distance yet.
		float remainingDistance = 999.0f;
			
		// The agent's own remainingDistance is used only once its path has been computed; until
		// then, the straight-line distance to the stored target is used.
		if (m_pNavAgent.enabled && (m_pNavAgent.pathPending == false))
		{
			remainingDistance = m_pNavAgent.remainingDistance;	
		}
		else
		{
			remainingDistance = Vector3.Distance(m_pUnitTrans.position, m_TargetPos);
		}	
			
		if (remainingDistance != Mathf.Infinity)
		{
			if (remainingDistance <= Mathf.Max(m_pNavAgent.stoppingDistance, m_pNavAgent.radius) && m_pNavAgent.pathStatus != NavMeshPathStatus.PathInvalid)
			{
				return true;
			}
		}
		
		return false;
	}
	
	//카메라 움직임
	private void CameraUpdate()
	{
		// The camera sits distance units along negative x and height plus the agent height above
		// the unit; for example, a unit at the origin with agent height 2 and the default values
		// gives (-100, 122, 0). Position snaps every frame, while rotation is eased by Slerp with
		// a factor of deltaTime * damping.
		wantedPosition.x = m_pUnitTrans.position.x - distance;
		wantedPosition.y = m_pUnitTrans.position.y + (m_pNavAgent.height + height);
		wantedPosition.z = m_pUnitTrans.position.z;

		CameraManager.instance.mainCameraTrans.position = wantedPosition;

		Quaternion wantedRotation = Quaternion.LookRotation(m_pUnitTrans.position - CameraManager.instance.mainCameraTrans.position);

		CameraManager.instance.mainCameraTrans.rotation = Quaternion.Slerp(CameraManager.instance.mainCameraTrans.rotation, wantedRotation, Time.deltaTime * damping);
	}
}
