/*
 * Holds the inputs of one hit: attacker, raw AD and AP, a damage type, flags, an effect name, a
 * SubDamageData of extra modifiers, a target cap and a skill table ID. Three constructors build
 * it: from raw values, as a copy tagged with a skill table ID, or as a weakened copy for one
 * bounce of a chained hit.
 */
using UnityEngine;

public class DamageData
{
	public enum DamageType
	{
		Normal,
		TargetHpPer,
		True,
		ReflectDamage,
	}
	
	private ComponentController 	m_pAttacker;
	private DamageType				m_dmgType = DamageType.Normal;
	private int						m_nAD;
	private int						m_nAP;
	private bool 					m_bBlind;
	private bool					m_bNormalAttack;
	private string					m_effType;
	private SubDamageData 			m_SubDamageData;
	private int 	        		m_nMaxAtkCnt = 1; //범위공격 최대 타격대상수
	private bool					m_bTrueDamage;
	private int						m_nSkillTableID;
	
	public DamageData(ComponentController _pAttacker, int _nAD, int _nAP, bool bBlind, 
		              bool _bNormalAttack, SubDamageData _SubDamageData, string _effType, int _nMaxAtkCnt, DamageType _damageType)
	{
		m_dmgType = _damageType;
		m_pAttacker     = _pAttacker;
		m_bBlind        = bBlind;
		m_bNormalAttack = _bNormalAttack;
		m_nAD           = _nAD;
		m_nAP           = _nAP;
		m_effType       = _effType;
		m_SubDamageData = _SubDamageData;
		m_nMaxAtkCnt	= _nMaxAtkCnt;
	}
	
	//타겟팅 타입 스킬용 생성자
	public DamageData(DamageData _pData, int _skillTableID)
	{
		m_dmgType       = _pData.damageType;
		m_pAttacker     = _pData.attaker;
		m_bBlind        = _pData.bBlind;
		m_bNormalAttack = _pData.m_bNormalAttack;
		m_nAD           = _pData.AD;
		m_nAP           = _pData.AP;
		m_effType       = _pData.effectType;
		m_SubDamageData = _pData.subDamageData;
		m_nMaxAtkCnt	= _pData.maxAtkCnt;
		// Only the skill table ID differs from the source; the attacker and SubDamageData
		// references are shared with it, not cloned.
		m_nSkillTableID	= _skillTableID;
	}
	
	//바운스용 생성자
	public DamageData(DamageData _pData , int _nBoundsCnt, int _skillTableID)
	{
		m_dmgType       = _pData.damageType;
		m_pAttacker     = _pData.attaker;
		m_bBlind        = _pData.bBlind;
		m_bNormalAttack = _pData.m_bNormalAttack;
		
		// Clamping to 0..9 keeps the multiplier between 1.0 and 0.1, so a bounce never zeroes or
		// inverts damage; for example AD 100 at bounce count 5 gives (int)(100 * 0.5) = 50, AD 15
		// gives 7 after truncation, and a count of 12 is treated as 9.
		_nBoundsCnt = Mathf.Clamp(_nBoundsCnt, 0, 9);
		
		// AD or AP of zero or below is not scaled and stays at the field default of 0.
		if(_pData.AD > 0)
		m_nAD = (int)((float)_pData.AD * (1f - _nBoundsCnt * 0.1f)); //이전타격 대상보다 10% 적은 피해임
		
		if(_pData.AP > 0)
		m_nAP = (int)((float)_pData.AP * (1f - _nBoundsCnt * 0.1f)); //이전타격 대상보다 10% 적은 피해임
		
		m_effType       = _pData.effectType;
		m_SubDamageData = _pData.subDamageData;
		// The bounce copy does not take maxAtkCnt from the source, so it keeps the field default
		// of 1.
		m_nSkillTableID	= _skillTableID;
	}
	
	//----------------------------public-------------------------------------
	public int AD
	{
		get{return m_nAD;}
		set{m_nAD = value;}
	}
	
	public int AP
	{
		get{return m_nAP;}
		set{m_nAP = value;}
	}
	
	public string effectType
	{
		get{return m_effType;}
		set{m_effType = value;}
	}
	public bool bBlind
	{
		get{return m_bBlind;}
		set{m_bBlind = value;}
	}
	public bool bNormalAttack
	{
		get{return m_bNormalAttack;}
		set{m_bNormalAttack = value;}
	}
	
	public DamageType damageType
	{
		get{return m_dmgType;}
		set{m_dmgType = value;}
	}

	public ComponentController attaker
	{
		get{return m_pAttacker;}
	}
	
	public int maxAtkCnt
	{
		get{return m_nMaxAtkCnt;}
		set{m_nMaxAtkCnt = value;}
	}

	//추가 데이터 (5가지에 대한 Plus & per 데이터)
	public SubDamageData subDamageData
	{
		get{return m_SubDamageData;}
	}
	
	public int skillTableID
	{
		get{return m_nSkillTableID;}
	}
}
