/*
 * Moves the local position back and forth between StartPos and EndPos at a constant velocity, set
 * so that one leg takes RunTime seconds.
 */
using UnityEngine;

public class MovePosition : MonoBehaviour {
	public Vector3 StartPos ;
	public Vector3 EndPos ;
	public float RunTime ;
	
	private Vector3 Speed;
	private Transform m_Trans ;
	bool updateFlag ;
	
	void Start () 
	{
		m_Trans = transform ;
		// Computed once in Start, so set_Pos changes the speed only if it is called before then.
		// StartPos (0,0,0), EndPos (2,4,0) and RunTime 2 give (1,2,0) per second.
		Speed = (EndPos - StartPos)/RunTime ;	
		updateFlag = true ;
	}
	
	public void set_Pos(Vector3 _start , Vector3 _end , float _run)
	{
		StartPos = _start ;
		EndPos = _end ;
		RunTime = _run ;
	}
	
	private Vector3 speedVector ;
	void Update ()
	{
		speedVector.x = Time.deltaTime * Speed.x ;
		speedVector.y = Time.deltaTime * Speed.y ;
		speedVector.z = Time.deltaTime * Speed.z ;
		
		if(updateFlag)
		{
			m_Trans.localPosition += speedVector ;
			// Turns back only once every axis has reached EndPos. Both blocks can run in the same
			// frame, which takes that frame's step back.
			if(m_Trans.localPosition.x >= EndPos.x)
			{
				if(m_Trans.localPosition.y >= EndPos.y)
				{
					if(m_Trans.localPosition.z >= EndPos.z)
					{
						updateFlag = false ;	
					}
				}
			}
		}
		
		if(!updateFlag)
		{
			m_Trans.localPosition -= speedVector ;
			if(m_Trans.localPosition.x <= StartPos.x)
			{
				if(m_Trans.localPosition.y <= StartPos.y)
				{
					if(m_Trans.localPosition.z <= StartPos.z)
					{
						updateFlag = true ;	
					}
				}
			}
		}
	}
}
