/*
 * Knocks a unit straight away from a source point for at most 0.5 seconds. The constructor scales
 * the speed from a power share. Update moves the unit each frame while the speed decays, and ends
 * when time runs out, the speed falls below 5 or the next point is off the nav mesh. set_Destroy
 * can then stun the unit.
 */
using UnityEngine;

public class PushComponent : InterruptComponent 
{
	float m_fPushTime;
	float m_fPushPower = 250.0f;
	
	Transform m_ObjTr;
	Vector3 m_movePos;
	Vector3 m_vDir;
	
	public PushComponent (ComponentController _con, float _nStunTime, float _nPowerPer, Vector3 _pushPos, bool _isEndStun ) : base( _con )
	{
		// A share of 0.1 becomes 0.2, giving a starting speed of 70; a share of 1.0 gives 350.
		_nPowerPer = Mathf.Clamp(_nPowerPer, 0.2f, 1.0f);

		m_fPushPower = 350.0f * _nPowerPer;
		m_vDir = (controller.get_Pos() - _pushPos).normalized;
		m_fPushTime = 0.5f;
		
		m_nStunBindTime = _nStunTime;
		
		m_bIsEndStun = _isEndStun;
		m_ObjTr = _con.get_transform;
		_con.set_LookAtTarget( _pushPos );
		init();
	}
	
	public override void init()
	{
		m_InterruptType = InterruptType.Push;
		m_State = CompState.Run;
		base.init();
	}
	
	public override void InitRound()
	{
		set_Destroy();
	}
	
	public override void pauseUnit(bool bPause)
	{
		m_State = bPause ? CompState.Pause : CompState.Run;
	}
	
	public override void Update()
	{		
		if(m_State == CompState.Run)
		{
			if(m_fPushTime > 0.0f)
			{
				m_fPushTime -= Time.deltaTime;
				m_movePos = m_ObjTr.position + m_vDir * Time.deltaTime * m_fPushPower;
				
				NavMeshHit hit;
				if(NavMesh.SamplePosition(m_movePos, out hit, 1.0f, 1))
				{
					objTr.position = m_movePos;
				}
				else
				{
					set_Destroy();
					return;
				}
				
				// At 60 fps the speed drops about 8% a frame, so 350 needs around 49 frames to
				// fall under 5. The 0.5 second limit ends the push first.
				m_fPushPower = Mathf.Lerp(m_fPushPower, 0, 5f * Time.deltaTime);
				if(m_fPushPower < 5.0f)
					set_Destroy();
			}
			else
				set_Destroy();
		}
	}
	
	public void set_Destroy()
	{
		if(m_bIsEndStun)
			controller.set_StunOrAirBone( SkillCommandType.Stun, m_nStunBindTime );
		
		m_State = CompState.End;
		m_fPushTime = 0.0f;
		controller.remove_ComponentInGame( ComponentType.InterruptComponent );
	}
}
