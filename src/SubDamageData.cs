/*
 * Holds five modifiers for a hit (AD and AP defence reduction, AD and AP avoid, and critical) as
 * raw values plus derived per values, all read-only after construction.
 */
using UnityEngine;

public class SubDamageData
{
	private float m_fReduceAdDefence;
	private float m_fReduceApDefence;
	private float m_fAdAvoid;
	private float m_fApAvoid;
	private float m_fCri;
	
	private float m_fReduceAdDefencePer;
	private float m_fReduceApDefencePer;
	private float m_fAdAvoidPer; 	
	private float m_fApAvoidPer; 
	private float m_fCriPer;
	
	//--------------------------------------------------------------
	public SubDamageData(float _fReduceAdDefence, float _fReduceApDefence, float _fAdAvoid, float _fApAvoid, float _fCri)
	{
		m_fReduceAdDefence = _fReduceAdDefence;
		m_fReduceApDefence = _fReduceApDefence;
		m_fAdAvoid = _fAdAvoid;
		m_fApAvoid = _fApAvoid;
		m_fCri = _fCri;
		
		// The per values are derived once here through UtilMain, the two defence reductions with
		// get_ReducePerData and the other three with get_PerData. Since there are no setters, the
		// raw and derived values cannot drift apart.
		m_fReduceAdDefencePer	= UtilMain.get_ReducePerData(reduceAdDefence);
		m_fReduceApDefencePer	= UtilMain.get_ReducePerData(reduceApDefence);
		m_fAdAvoidPer			= UtilMain.get_PerData(adAvoid);
		m_fApAvoidPer			= UtilMain.get_PerData(apAvoid);
		m_fCriPer				= UtilMain.get_PerData(cri);
	}
	
	public float reduceAdDefence
	{
		get{return m_fReduceAdDefence;}
	}
	public float reduceApDefence
	{
		get{return m_fReduceApDefence;}
	}
	public float adAvoid
	{
		get{return m_fAdAvoid;}
	}
	public float apAvoid
	{
		get{return m_fApAvoid;}
	}
	public float cri
	{
		get{return m_fCri;}
	}
	public float reduceAdDefencePer
	{
		get{return m_fReduceAdDefencePer;}
	}
	public float reduceApDefencePer
	{
		get{return m_fReduceApDefencePer;}
	}
	public float adAvoidPer
	{
		get{return m_fAdAvoidPer;}
	}
	public float apAvoidPer
	{
		get{return m_fApAvoidPer;}
	}
	public float criPer
	{
		get{return m_fCriPer;}
	}
}
