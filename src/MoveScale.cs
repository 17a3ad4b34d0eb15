/*
 * Pulses the local x and y scale between Min_Scale and Max_Scale, one leg every RunTime seconds,
 * with z held at 1.
 */
using UnityEngine;

public class MoveScale : MonoBehaviour {
	public float Min_Scale ;
	public float Max_Scale ;
	public float RunTime ;
	
	private float Speed;
	private Transform m_Trans ;
	bool updateFlag ;
	
	void Start () 
	{
		m_Trans = transform ;
		m_Trans.localScale = new Vector3(Min_Scale, Min_Scale , 1) ;	
		
		// Set once in Start, so set_Scale must come before it. Min 1, max 2 and RunTime 0.5 give 2
		// scale units per second.
		Speed = (Max_Scale - Min_Scale) / RunTime ;	
		updateFlag = true ;
	}

    public void set_Scale(float _min, float _max, float _run)
    {
        Min_Scale = _min;
        Max_Scale = _max;
        RunTime = _run;
    }

	Vector3 speedVector = Vector3.zero ;
	void Update ()
	{
		// Only x and y are set, so z never changes.
		speedVector.x = speedVector.y = Time.deltaTime * Speed ;
	
		if(updateFlag)
		{
			m_Trans.localScale += speedVector ;
			if(m_Trans.localScale.x >= Max_Scale)
			{
				if(m_Trans.localScale.y >= Max_Scale)
				{
					updateFlag = false ;	
				}
			}
		}
		
		if(!updateFlag)
		{
			m_Trans.localScale -= speedVector ;
			if(m_Trans.localScale.x <= Min_Scale)
			{
				if(m_Trans.localScale.y <= Min_Scale)
				{
					updateFlag = true ;	
				}
			}
		}
	}
}
