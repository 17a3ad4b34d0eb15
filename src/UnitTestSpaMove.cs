/*
 * Moves one object during an attack in the way chosen by the SpaData type: dashes, a dash out and
 * back, a teleport to a target, or repeated steps toward a target. The caller passes the attack
 * animation speed and calls Update every frame, which returns false once the move is over. Each
 * mode goes through Wait, Action and End as checkTime passes the start and end times converted in
 * set_SPASpeed.
 */
using UnityEngine;

public class UnitTestSpaMove 
{
	public enum SpaState
	{
		None,
		Wait,
		Action,
		End,
	}
	
	public SpaState state = SpaState.None;
	
	private Vector3		targetPos;
	private Vector3		startPos;
	private Vector3		loopStartPos;
	private float		startTime = 0.0f;
	private float		loopTime = 0.0f;
	private float		endTime = 0.0f;
	private float		returnTime = 0.0f;
	private	float 		checkTime = 0.0f;
	private	float 		totalTime = 0.0f;
	private Transform	objTr = null;
	private NavMeshAgent nav;
	private SpaData 	m_pSpaData = null;
	private NavMeshAgent m_navAgent;
	private	NavMeshHit	hit;	//네비게이션으로 이동하기 좋게 체크하는 히트 객체
	private float		playTime = 0.0f;
	private	GameObject	m_obj	= null; //SPA할 타겟 오브젝트
	private GameObject	m_targetUnit	= null; //SPA할 타겟 오브젝트
	private	float		m_nRadius		= 0.0f;
	private	bool		m_bReturn		= false;
	private float		moveTime = 0f;
	
	public UnitTestSpaMove(SpaData _data, GameObject _obj, float attackAniSpeed, 
		                   GameObject _targetUnit)
	{
		m_obj			= _obj;
		m_pSpaData		= _data;
		m_targetUnit	= _targetUnit;
		
		init();
		set_SPASpeed(attackAniSpeed);
	}
	
	public void set_SPASpeed(float aniSpeed)
	{
		// A frame count becomes seconds as frame * 0.0333 / aniSpeed, so start frame 10 at speed 2
		// gives 0.1665 s. Loop and return times keep their old value when their frame is 0.
		float len = 1.0f/aniSpeed;
		startTime = (float)(m_pSpaData.spaStartFrame)*0.0333f*len;
		
		if(m_pSpaData.spaLoopFrame > 0) {
			loopTime = (float)(m_pSpaData.spaLoopFrame)*0.0333f*len;
		}
		
		if(m_pSpaData.spaReturnFrame > 0) {
			returnTime = (float)(m_pSpaData.spaReturnFrame)*0.0333f*len;
		}
		
		endTime = (float)(m_pSpaData.spaEndFrame)*0.0333f*len;	
		checkTime *= len;
		playTime *= len;
		totalTime = endTime - startTime;
	}
	
	public void init()
	{
		checkTime = 0.0f;
		state = SpaState.Wait;
		playTime = 0.0f;
		totalTime = 0.0f;
		objTr = m_obj.transform;
		startPos = objTr.position;
		
		// Teleport writes a negative gap into spaMoveLen: the two agent radii summed and scaled by
		// this object's x scale. update_Teleport subtracts forward * spaMoveLen, so radii 1 and 2
		// at scale 1 give -3, placing the object 3 units in front of the target.
		if(m_pSpaData.spaType == SPAType.Teleport)
		{
			if(m_obj != null && m_targetUnit != null)
			m_pSpaData.spaMoveLen = (m_obj.GetComponent<NavMeshAgent>().radius + 
				m_targetUnit.GetComponent<NavMeshAgent>().radius) * -objTr.lossyScale.x;
		}
		else if(m_pSpaData.spaType == SPAType.Bounds)
		{
			if(m_obj != null && m_targetUnit != null)
			m_nRadius = (m_obj.GetComponent<NavMeshAgent>().radius + 
				m_targetUnit.GetComponent<NavMeshAgent>().radius) * 0.85f;
		}
	}
	
	public void set_Destroy()
	{
		// Snaps back to startPos, which is set at init and again when Action begins.
		state = SpaState.None;
		objTr.position = startPos;
	}
	
	public bool Update()
	{
		// checkTime grows on every call in every state and is compared with the absolute start,
		// return and end times.
		checkTime += Time.deltaTime;
		
		switch(m_pSpaData.spaType)
		{
			case SPAType.DashReturn :
				return update_ReturnDash();
			case SPAType.Dash :
			case SPAType.BackDash :
			case SPAType.TargetDash :
				return update_Dash();
			case SPAType.Teleport :
				return update_Teleport();
			case SPAType.Bounds :
				return update_Bounds();
			default :
				return true;
		}
	}
	
	private bool update_Dash()
	{
		switch(state)
		{
		case SpaState.Wait :
			if(checkTime >= startTime)
			{
				state = SpaState.Action;
				startPos = objTr.position;
			
				// TargetDash aims at a point in front of the target, at a distance of the summed
				// radii times this object's x scale; the other dashes go spaMoveLen along this
				// object's forward direction.
				if(m_pSpaData.spaType == SPAType.TargetDash)
				{	//타겟에게 이동
					targetPos = m_targetUnit.transform.position + 
						m_targetUnit.transform.forward*((m_obj.GetComponent<NavMeshAgent>().radius + 
						m_targetUnit.GetComponent<NavMeshAgent>().radius) * objTr.lossyScale.x);
				}
				else
				{
					targetPos = objTr.position + objTr.forward*m_pSpaData.spaMoveLen;
				}
				
				totalTime = endTime - startTime;
			}	
			break;
		case SpaState.Action :
			playTime += Time.deltaTime;
			// Vector3.Lerp clamps its factor, so the object holds at targetPos if playTime passes
			// totalTime before checkTime reaches endTime.
			objTr.position = Vector3.Lerp(startPos, targetPos, playTime/totalTime);
			if(checkTime >= endTime)
			{
				state = SpaState.End;
			}
			break;
		case SpaState.End :
			return false;
		}
		return true;
	}
	
	private bool update_ReturnDash()
	{
		switch(state)
		{
		case SpaState.Wait :
			if(checkTime >= startTime)
			{
				state = SpaState.Action;
				startPos = objTr.position;
				targetPos = objTr.position + objTr.forward*m_pSpaData.spaMoveLen;
				// The outward leg takes returnTime - startTime and the return leg takes endTime -
				// returnTime; with start 0.2 s, return 0.6 s and end 1.0 s, each leg takes 0.4 s.
				totalTime = returnTime;
				moveTime = totalTime - startTime;
			}	
			break;
		case SpaState.Action :
			playTime += Time.deltaTime;
			objTr.position = Vector3.Lerp(startPos, targetPos, playTime/moveTime);
			if(checkTime >= totalTime)
			{
				if(!m_bReturn)
				{	//돌아온다.
					m_bReturn = true;
					playTime = 0.0f;
					targetPos = startPos;
					objTr.LookAt(targetPos);
					startPos = objTr.position;
					totalTime = endTime;
					moveTime = endTime - returnTime;
				}
				else
				{
					state = SpaState.End;
				}
			}
			break;
		case SpaState.End :
			return false;
		}
		return true;
	}
	
	private bool update_Teleport()
	{
		// A missing target ends the move at once, so this call returns false.
		if(m_targetUnit == null)
		{
			state = SpaState.End;
		}
		
		switch(state)
		{
		case SpaState.Wait :
			if(checkTime >= startTime)
			{
				startPos = objTr.position;
				targetPos = m_targetUnit.transform.position - m_targetUnit.transform.forward*m_pSpaData.spaMoveLen;
				objTr.position = targetPos;
				state = SpaState.Action;
			}	
			break;
		case SpaState.Action :	
			state = SpaState.End;
			objTr.LookAt(m_targetUnit.transform.position);
			break;
		case SpaState.End :
			return false;
		}
		return true;
	}
	
	//범위에서 이동 초기 셋팅
	private void getTargetBoundsPos()
	{
		objTr.LookAt(m_targetUnit.transform.position);
		
		loopStartPos = objTr.position;
		targetPos = m_targetUnit.transform.position + m_targetUnit.transform.forward*m_nRadius;
		float dis = Mathf.Abs(Vector3.Distance(loopStartPos, targetPos));
		
		// The step runs along this object's facing toward the point m_nRadius in front of the
		// target, capped at spaMoveLen; a 12-unit gap with spaMoveLen 5 gives a 5-unit step.
		if(dis > m_pSpaData.spaMoveLen)
		{
			dis = m_pSpaData.spaMoveLen;
		}
		
		targetPos = objTr.position + objTr.forward * dis;
	}
	
	private bool update_Bounds()
	{
		if(m_targetUnit == null)
		{
			state = SpaState.End;
		}
		
		switch(state)
		{
		case SpaState.Wait :
			if(checkTime >= startTime)
			{
				state = SpaState.Action;
				startPos = objTr.position;
				
				// 타겟 경계 이동
				getTargetBoundsPos();
				totalTime = endTime - startTime;
			}	
			break;
		case SpaState.Action :
			playTime += Time.deltaTime;
			objTr.position = Vector3.Lerp(loopStartPos, targetPos, playTime/loopTime);
			// Each time a leg finishes, the next one is planned from the current position, so the
			// object keeps stepping toward a moving target until endTime.
			if(playTime >= loopTime)
			{
				getTargetBoundsPos();
				playTime = 0.0f;
			}
			
			if(checkTime >= endTime)
			{
				state = SpaState.End;
			}
			break;
		case SpaState.End :
			return false;
		}
		return true;
	}
}
