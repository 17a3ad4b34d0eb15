/*
 * Deals damage in an area around a unit for a set time. The component spawns an immolation effect
 * at the unit's center. While running, it deals the skill's damage once a second to every living
 * unit on the opposing list within a radius. It stops when the duration runs out or a round
 * starts. The radius is the skill area, widened for stage and world bosses. set_Destroy detaches
 * the component from its controller, while destroy removes the effect object.
 */
using UnityEngine;
using System.Collections.Generic;
public class ImmolComponent : ComponentBase 
{
	public ImmolComponent( ComponentController _con , UnitSkillData _pData  ) : base(_con)
	{
		m_fEndTime = _pData.timeValue;
		m_pDmgData = _pData.damageData;
		// The radius grows with the boss type: an area of 10 becomes 13 for a stage boss and 20
		// for a world boss.
		m_nLenght = _pData.get_SkillArea();

		MonGroupType _mgtp = _con.get_UnitTable().monGroupType;
        if (_mgtp == MonGroupType.StgBoss)
        {
            m_nLenght *= 1.3f;
        }
        else if (_mgtp == MonGroupType.WorldBoss)
        {
            m_nLenght *= 2f;
        }

		m_teamType = _con.get_TeamType();
		init();
	}
	
	
	private GameObject	m_pEffObj;
	private float		m_fEndTime;
	/// <summary>
	/// This timer starts at 0, so the first running Update deals damage at once.
	/// </summary>
	private float		m_fLoopTime;
	private DamageData	m_pDmgData;
	private TeamType	m_teamType;
	private float		m_nLenght;

	public override void init()
	{
		comType = ComponentType.ImmolComponent;
		m_pEffObj = EffectManager.instance.make_SkCmdEffect(SkillCommandType.immolation, controller, UnitEffPos.Center);
		m_State = CompState.Run;
	}

	public override void InitRound()
	{
		set_Destroy();
	}

	public override void pauseUnit(bool isPause)
	{
		m_State = isPause ? CompState.Pause : CompState.Run;
	}

	public override void Update ()
	{
		if(m_State == CompState.Run )
		{
			m_fEndTime -= Time.deltaTime;
			m_fLoopTime -= Time.deltaTime;

			if( m_fLoopTime <= 0 )
			{
				sendDamage();
			}

			// Damage is checked before the end time, so the last frame can still deal one tick.
			if(m_fEndTime < 0f)
			{
				set_Destroy ();
			}
		}
	}

	/// <summary>
	/// Destroy per object (Not all Component object)
	/// </summary>
	private void set_Destroy()
	{
		m_fEndTime = 0f;
		controller.remove_ComponentInGame(ComponentType.ImmolComponent);
		m_State = CompState.End;
	}

	public override void destroy()
	{
		if(m_pEffObj!= null )
		{
			Object.Destroy(m_pEffObj);
		}
		m_State = CompState.End;
	}

	private void sendDamage( )
	{
		List<ComponentController> targetList;
		// A monster hits the hero list. Any other team hits the monster list.
		targetList = m_teamType == TeamType.Monster ? UnitManager.instance.heroUnitList : UnitManager.instance.monUnitList;
	
		float dist = 0f;
		for(int i=0; i<targetList.Count; i++)
		{
			if(targetList[i].check_UnitLive())
			{
				dist = Mathf.Abs(Vector3.Distance(targetList[i].get_Pos(), controller.get_Pos()));
				// The check is strict, so a unit exactly at the radius is not hit.
				if(dist <  m_nLenght)
				{
					// Each target receives its own new DamageData built from the skill's damage
					// data.
					targetList[i].set_Damage(new DamageData(m_pDmgData, m_pDmgData.skillTableID));
				}
			}
		}

		// The timer restarts at a full second. Any time past zero is dropped, so ticks come
		// slightly more than 1 second apart.
		m_fLoopTime = 1;
	}
}
