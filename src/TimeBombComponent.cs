/*
 * Counts down on a unit and deals stored damage when time runs out. The display object comes from
 * EffectManager and gets the remaining time every 0.1 seconds. At zero the damage lands only
 * during battle state, and then the component is released. destroy removes the display.
 */
using UnityEngine;

public class TimeBombComponent : ComponentBase
{
	private TimeBombControl m_pTimeBomb;
	
	float m_fEndTime;
	DamageData m_pDmgData;
	
	float m_nUpdateTime;

	public TimeBombComponent(ComponentController _con, UnitSkillData _pData ) : base(_con)
	{
		comType = ComponentType.TimeBombComponent;
		m_State = CompState.Run;
		m_fEndTime = _pData.timeValue;
		m_pDmgData = _pData .damageData;
		init();
	}

	public override void init()
	{
		m_pTimeBomb = EffectManager.instance.get_TimeBombEffect(controller);
	}
	
	public override void InitRound()
	{
		setRelease();
	}
	
	public override void cleanUnit()
	{
		setRelease();
	}
	
	public override void pauseUnit(bool isPause)
	{
		// Only states ordered before End change, so an ended bomb cannot be set running again.
		if(m_State < CompState.End)
			m_State = isPause ? CompState.Pause : CompState.Run;
	}

	void setRelease()
	{
		m_State = CompState.End;
		controller.remove_ComponentInGame(ComponentType.TimeBombComponent);
	}
	
	public override void Update()
	{
		switch(m_State)
		{
		case CompState.Run:

			m_fEndTime -= Time.deltaTime;
			// m_nUpdateTime starts at 0, so the first Run frame updates the display at once.
			m_nUpdateTime -= Time.deltaTime;
			if( m_nUpdateTime <= 0.0f )
			{
				m_pTimeBomb.setTime( m_fEndTime );
				m_nUpdateTime = 0.1f;
			}
			
			if(m_fEndTime <= 0.0f)
			{
				if( BattleManager.instance.isBattleState() )
					controller.set_Damage( new DamageData( m_pDmgData, m_pDmgData.skillTableID ) );

				setRelease();
			}
			break;
		}
	}

	public override void destroy()
	{
		if ( m_pTimeBomb != null)
		{
			GameObject.Destroy( m_pTimeBomb.gameObject );
			m_pTimeBomb = null;
		}
	}
}
