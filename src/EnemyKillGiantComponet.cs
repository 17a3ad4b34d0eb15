/*
 * Makes a unit stronger as enemies fall. The component records how many units the enemy team has.
 * While battle is running and the unit waits to attack, each enemy lost since the last check adds
 * one stacking AD or AP buff, up to a maximum number of stacks. Each stack also grows the unit by
 * 10% of its original scale. InitRound re-reads the enemy count for the new round. destroy puts
 * the scale back.
 */
using UnityEngine;
public class EnemyKillGiantComponet : ComponentBase
{
	public EnemyKillGiantComponet( ComponentController _con, SkillDamageType _dmgType, float _nAddBuff, float _nMaxCnt) : base(_con)
	{
		init();

		m_dmgType = _dmgType;
		m_nAddBuff = _nAddBuff;
		m_nMaxCnt = (int)_nMaxCnt;

		
		// The enemy is whichever side this unit is not on. Any team other than Hero counts Heroes
		// as its enemy.
		m_enemyTeam = (_con.get_TeamType() == TeamType.Hero) ?  TeamType.Monster : TeamType.Hero;
		m_nEnemyNum = BattleManager.instance.get_TeamUnitNum(m_enemyTeam);

		// AD with a fixed amount is the default. The switch changes it to a percent amount or to
		// AP, and any other damage type keeps the default.
		m_buffStatType = BuffStatType.Fixed;
		m_buffType = BuffSkillType.Buff_AdUp;

		switch(m_dmgType)
		{
		case SkillDamageType.ADPer:
			m_buffStatType = BuffStatType.Per;
			break;
		case SkillDamageType.ADFixed:
			break;
		case SkillDamageType.APPer:
			m_buffType = BuffSkillType.Buff_ApUp;
			m_buffStatType = BuffStatType.Per;
			break;
		case SkillDamageType.APFixed:
			m_buffType = BuffSkillType.Buff_ApUp;
			break;
		}
	}

	private SkillDamageType m_dmgType;
	private float m_nAddBuff;
	private int m_nMaxCnt;
	private int m_nUseCnt;

	private int m_nEnemyNum;
	private TeamType m_enemyTeam;
	private BuffSkillType m_buffType;
	private BuffStatType m_buffStatType;

	private Vector3 m_resultScale;

	public override void init()
	{
		comType = ComponentType.EnemyKillGiantComponet;
		m_State = CompState.Run;
	}

	public override void pauseUnit(bool isPause)
	{
		// Only states ordered before End are toggled, so an ended component stays ended.
		if(m_State < CompState.End)
			m_State = isPause ? CompState.Pause : CompState.Run;
	}

	public override void InitRound()
	{
		m_nEnemyNum = BattleManager.instance.get_TeamUnitNum(m_enemyTeam);
	}

	public void setRelease()
	{
		if(m_State != CompState.End)
		{
			controller.remove_ComponentInGame(ComponentType.EnemyKillGiantComponet);
			m_State = CompState.End;
		}
	}

	public override void Update ()
	{
		switch(m_State)
		{
		case CompState.Run:
			if( m_nUseCnt < m_nMaxCnt && BattleManager.instance.isBattleState() )
			{
				int teamNum = BattleManager.instance.get_TeamUnitNum(m_enemyTeam);
				// A higher count raises the baseline. Units that join later are therefore not
				// counted as kills when they fall.
				if(m_nEnemyNum < teamNum)
				{
					m_nEnemyNum = teamNum;
				}

				// Drops seen outside WAITATTACK are not counted yet. The baseline stays put, so
				// those drops are applied at the next WAITATTACK check.
				if(controller.get_AIState() == AIState.WAITATTACK &&  m_nEnemyNum > teamNum)
				{
					int addCnt = m_nEnemyNum - teamNum;

					// max count over
					if(addCnt + m_nUseCnt > m_nMaxCnt)
					{
						addCnt = m_nMaxCnt - m_nUseCnt; 
					}

					m_nUseCnt += addCnt;
					m_nEnemyNum = teamNum;

					controller.set_StateImgEffect(StateTextType.Buff);

					for(int i=0; i<addCnt; i++)
					{
						// Each lost enemy adds one buff entry of the same amount, with a Stage
						// buff type and a duration of 999.
						controller.add_Buff(m_buffType, BuffType.Stage, m_buffStatType, m_nAddBuff, 999);
					}

					// The scale is derived from the total number of stacks: 3 stacks gives 1.3
					// times the original scale.
					m_resultScale = controller.get_OriScale * (1+m_nUseCnt*0.1f);
					TransAni.Scale(controller.get_Obj()).set(m_resultScale, 1, new EasingFunction(TransType.spring), 0);
					EffectManager.instance.make_SkCmdEffect(SkillCommandType.Buff_EnemyKillApUp, controller, UnitEffPos.Ground);
				}
			}
			break;
		}
	}

	public override void destroy()
	{
		// Scale is reset only if at least one stack changed it. The count is then cleared.
		if(m_nUseCnt > 0)
		{
			controller.get_transform.localScale = controller.get_OriScale;
		}

		m_nUseCnt = 0;
	}

}
