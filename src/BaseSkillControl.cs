/*
 * Base for skill effect objects: a spawner calls InitSkill with the command data, and Unity's
 * Update then runs the subclass OnUpdate while m_bUpdateOn is set. Subclasses deliver a skill by
 * calling sendAllUnit, which picks receivers for each entry of unitSkillDataList, or
 * sendSkillEventUnit with a hit object. Both paths end by queueing the data and the entry index on
 * the receiver's UnitEventHandler. Pause switches updating, particles and animations together, and
 * Release unregisters from SkillManager and destroys the object once.
 */
using UnityEngine;

public class BaseSkillControl : MonoBehaviour {
	public Collider			m_pCollider;
	public ParticleSystem[] m_particle;
	public Animation[]		m_ani;
	public string			linkEffectName;
	public float			m_nEffRunTime;
	public float			m_nCheckStartTime;
	public float			m_nCheckEndTime;
	
	protected float			m_nRunTime;
	protected UnitSkillCmdData	m_pUnitSkillData;
	protected bool			m_bInit;
	protected bool			m_bDestroy;

	protected Transform		m_Trans;
	protected float			m_nAniSpeed;

	/// <summary>
	/// Starts true so OnUpdate runs from the first frame; Pause clears it.
	/// </summary>
	protected bool			m_bUpdateOn = true;

	public virtual void InitSkill(UnitSkillCmdData _data)
	{
		m_Trans = transform;
		m_pUnitSkillData = _data;
	}

	protected virtual void OnUpdate()
	{}

	void Update()
	{
		if(m_bUpdateOn)OnUpdate();
	}

	/// <summary>
	/// Each entry is sent separately with its index n, so one skill can give different groups
	/// different commands. An entry aimed at All under condition All reaches both teams through two
	/// calls.
	/// </summary>
	protected void sendAllUnit()
	{
		UnitSkillData um = null;
		for(int n =0;n<m_pUnitSkillData.unitSkillDataList.Count;n++)
		{
			um = m_pUnitSkillData.unitSkillDataList[n];

			switch(um.targetCondi)
			{
				case SkillTargetCondi.All:
					if(um.target == SkillTarget.All)
					{
						sendAllTeamUnit(n, SkillTarget.MyTeam);
						sendAllTeamUnit(n, SkillTarget.EnemyTeam);
					}
					else
					{
						sendAllTeamUnit(n, um.target);
					}
					break;
				case SkillTargetCondi.CurrentTarget:
					sendCurrentTarget(n, um.target);
					break;
				case SkillTargetCondi.Die:
					// Dying targets get no event. Revival and summon requests go straight to
					// BattleManager, reading skill value 1, or values 2, 0 and 1 cast to int.
					if(um.cmdType == SkillCommandType.Revival)
					{
						BattleManager.instance.revival_Unit(m_pUnitSkillData.con , 
							m_pUnitSkillData.m_bHeroSkill ? TeamType.Hero : TeamType.Monster , 
							um.get_SkillValue(1)) ;
					}
					else if(um.cmdType == SkillCommandType.Summon)
					{
						BattleManager.instance.makeSummonUnit((SummonType)((int)um.get_SkillValue(2)), m_pUnitSkillData.con , (int)um.get_SkillValue(0) , (int)um.get_SkillValue(1)) ;
					}
					break;
				case SkillTargetCondi.HpLow:
				case SkillTargetCondi.HpHigh:
				case SkillTargetCondi.ADLow:
				case SkillTargetCondi.ADHigh:
				case SkillTargetCondi.APLow:
				case SkillTargetCondi.ApHigh:
				case SkillTargetCondi.Random:
				case SkillTargetCondi.NowHpLow:
					// Uses the caster's control target when the entry aims at enemies and one
					// exists. Otherwise UnitManager picks one unit of the resolved team by the
					// condition, and a null result is skipped.
					if(m_pUnitSkillData.con.get_ControlTargetUnit != null && um.target == SkillTarget.EnemyTeam)
					{
						sendSkillEventUnit(n, m_pUnitSkillData.con.get_ControlTargetUnit);
					}
					else 
					{
						TeamType teamType = UnitManager.instance.get_SkillSendTeamType(m_pUnitSkillData.m_bHeroSkill, um.target);
						ComponentController pCon = UnitManager.instance.get_SkillTypeCondiUnit(teamType, um.targetCondi);
						sendSkillEventUnit(n, pCon);
					}
					break;
			}
		}
	}

	void sendAllTeamUnit(int _nSkIdx, SkillTarget _targetTeam)
	{
		System.Collections.Generic.List<ComponentController> targetList =
			UnitManager.instance.get_SkillSendTeamList(m_pUnitSkillData.m_bHeroSkill, _targetTeam);

		for(int n=0;n<targetList.Count;n++)sendSkillEventUnit(_nSkIdx, targetList[n]);
	}

	/// <summary>
	/// MyTeam sends to the caster itself; any other target sends to the caster's stored target.
	/// </summary>
	void sendCurrentTarget(int _nSkIdx, SkillTarget _targetTeam)
	{
		ComponentController pCon = m_pUnitSkillData.con;
		if(_targetTeam != SkillTarget.MyTeam)
			pCon = m_pUnitSkillData.m_target;
		
		sendSkillEventUnit(_nSkIdx, pCon);
	}

	/// <summary>
	/// Handles collision hits: every entry the object qualifies for is sent, and the result is true
	/// if any was sent. It is false when no command data is set. A MyTeam entry under CurrentTarget
	/// accepts only the caster's own object or character controller.
	/// </summary>
	protected bool sendSkillEventUnit(GameObject _obj)
	{
		bool result = false;

		if(m_pUnitSkillData != null)
		{
			for(int n=0;n<m_pUnitSkillData.unitSkillDataList.Count;n++)
			{
				if(m_pUnitSkillData.unitSkillDataList[n].target == SkillTarget.MyTeam && 
				   m_pUnitSkillData.unitSkillDataList[n].targetCondi == SkillTargetCondi.CurrentTarget)
				{
					if(_obj == m_pUnitSkillData.con.get_Obj() || _obj == m_pUnitSkillData.con.get_CharacterController())
					{
						sendSkillEventUnit(n, _obj);
						result = true;
					}
				}
				else if(m_pUnitSkillData.unitSkillDataList[n].target == SkillTarget.All)
				{
					if(_obj.CompareTag(TextData.HERO) || _obj.CompareTag (TextData.MONSTER))
					{
						sendSkillEventUnit(n, _obj);
						result = true;
					}
				}
				else
				{
					string tag = SkillManager.instance.get_TargetTagName(m_pUnitSkillData.unitSkillDataList[n].target , m_pUnitSkillData.m_bHeroSkill);
					if(_obj.CompareTag(tag))
					{
						sendSkillEventUnit(n, _obj);
						result = true;
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Looks on the object and then on its parents, so a hit on a child collider still reaches the
	/// unit's handler.
	/// </summary>
	protected void sendSkillEventUnit(int _nSkIdx, GameObject obj)
	{
		UnitEventHandler eventHandler = obj.GetComponent<UnitEventHandler>();
		if(eventHandler == null)
			eventHandler = obj.GetComponentInParent<UnitEventHandler>();

		eventHandler.addSkillEvent(m_pUnitSkillData, _nSkIdx);
	}

	protected void sendSkillEventUnit(int _nSkIdx , ComponentController _pCon)
	{
		if(_pCon != null)
			_pCon.get_UnitEventHandler().addSkillEvent(m_pUnitSkillData, _nSkIdx);
	}

	/// <summary>
	/// Acts only on a change, since m_bUpdateOn equals bPause only when the current state is the
	/// opposite of the one asked for. Animations are stopped on pause and played again on resume.
	/// </summary>
	public void Pause(bool bPause)
	{
		if(m_bUpdateOn == bPause)
		{
			m_bUpdateOn = !bPause;

			for(int n=0;n<m_particle.Length;n++)
			{
				if(m_particle[n] != null)
				{
					if(!bPause)m_particle[n].Play(true);
					else m_particle[n].Pause(true);
				}
			}

			for(int n=0;n<m_ani.Length;n++)
			{
				if(m_ani[n] != null)
				{
					if(!bPause)m_ani[n].Play();
					else m_ani[n].Stop();
				}
			}
		}
	}

	/// <summary>
	/// The m_bDestroy guard makes repeat calls harmless, so timers that keep firing cannot
	/// unregister or destroy the object twice.
	/// </summary>
	public virtual void Release()
	{
		if(!m_bDestroy)
		{
			m_bDestroy = true;
			SkillManager.instance.remove_SkillList(this);
			Object.Destroy(gameObject);
		}
	}

	public bool isDestroy
	{
		get { return m_bDestroy; }
	}
}
