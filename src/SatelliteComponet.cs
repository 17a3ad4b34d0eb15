/*
 * Spawns a helper unit beside its owner that follows the owner and attacks the owner's target. The
 * constructor fixes the damage per hit from the owner's stats, and init creates the object and the
 * attack timing. Update waits for the spawn clip to end, then runs UpdateAtk, which moves between
 * waiting near the owner, running back when 8 units or more away, and attacking. AniUpdate returns
 * to waiting whenever a play-once clip ends. setRelease removes the object and the component once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SatelliteComponet : ComponentBase
{
	private ComponentController m_pOwner;

	// Unit_Animation Component
	private GameObject m_pUnitObj;
	private Transform m_unitTrans;
	private Vector3 m_unitPos;

	// Unit_Animation Component
	private Animation m_ani;
	private AniState m_AniState;
	
	// Attack 수치
	private float m_AttackDelay;
	/// <summary>
	/// Movement and attack phase of the helper, kept apart from m_State, which tracks spawn, run,
	/// pause and end.
	/// </summary>
	private State state;
	private int nUseAttackCount;
	private bool bUseReadyEffect;
	private float AttackDelayTime;
	private float AttackFrameTime;
    private float[] makeAttackEffectTime;
    private float makeReadyEffectTime;

	private AttackData normalAtkData;
	private List <UnitSkillData> m_aUnitSkillDataList = new List<UnitSkillData>();	
	private int m_nDmg;

	private enum State
	{
		Spwan,
		Wait,    // 대기 중.
		Run,
		Attacking,
	}
	
	public SatelliteComponet(ComponentController _con, UnitSkillData _pSkillData ) : base(_con)
	{
		m_pOwner = _con;
		
		switch(_pSkillData.damageType)
		{
		// Percent types scale the owner's stat: AD 200 with a skill value of 150 gives 200 * 1.5 =
		// 300, truncated to int. Fixed types use the value directly.
		case SkillDamageType.ADPer: m_nDmg = (int)(_con.get_UnitData( StatType.AD) * (_pSkillData.get_SkillValue(1) *.01f));	break;
		case SkillDamageType.APPer: m_nDmg = (int)(_con.get_UnitData( StatType.AP) * (_pSkillData.get_SkillValue(1) *.01f));	break;
		case SkillDamageType.ADFixed:
		case SkillDamageType.APFixed:
			m_nDmg = (int)_pSkillData.get_SkillValue(1);
			break;
		}
		
		init();
	}
	
	public override void init()
	{
		comType = ComponentType.SatelliteComponet;
		m_State = CompState.Init;
		makeUnit();
		
		initAtk();
	}
	
	public override void InitRound()
	{
		setRelease();
	}
	
	private void setRelease()
	{
		// The End check turns a second call into a no-op, so InitRound and destroy can both reach
		// here.
		if( m_State != CompState.End )
		{
			if(m_pUnitObj != null)
				GameObject.Destroy( m_pUnitObj );
			m_pUnitObj = null;
			
			controller.remove_ComponentInGame(ComponentType.SatelliteComponet);
			m_State = CompState.End;
		}
	}
	
	public override void pauseUnit(bool isPause)
	{
		if( isPause )
		{
			// Setting the current clip's speed to 0 holds its frame; unpausing sets it back to 1.
			m_ani[ TextData.Unit_AniName[(int)m_AniState]].speed = 0;
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}
		else
		{
			m_ani[ TextData.Unit_AniName[(int)m_AniState]].speed = 1;
			m_State = m_pauseState;
		}
	}
	
	public override void	Update()
	{
		switch(m_State)
		{
		case CompState.Init:
			
			AniUpdate();
			
			// AniUpdate switches to IDLE only after the play-once SPAWN clip has ended, and only
			// then can the helper act.
			if(m_AniState == AniState.IDLE)
			{
				m_State = CompState.Run;
			}
			break;
			
		case CompState.Run:
			AniUpdate();
			UpdateAtk();
			break;
		}
	}
	
	public override void	destroy()
	{
		setRelease();
	}
	
	void makeUnit()
	{
		m_pUnitObj = GameObject.Instantiate (Resources.Load("Effect/UnitSkill/Duran/Duran_Sub")) as GameObject;
		m_unitTrans = m_pUnitObj.transform;
		m_unitPos = m_pOwner.get_Pos();
		// The offset puts the helper at the 8-unit distance that Wait checks.
		m_unitPos.x -= 8.0f;
		m_unitTrans.position = m_unitPos;

		m_ani = m_pUnitObj.GetComponentInChildren<Animation>();
		m_ani.cullingType = AnimationCullingType.AlwaysAnimate;
		set_UnitAnimation(AniState.SPAWN);
	}
	
	void initAtk()
	{
		UnitAttackData data = m_pUnitObj.GetComponent<UnitAttackData>();
		normalAtkData = data.getNorAtkData;

        m_aUnitSkillDataList.Add(new UnitSkillData(10, 1));
		
		m_AttackDelay = 2.0f;
		setMakeTime(normalAtkData);

		AttackDelayTime = 0.0f;
		AttackFrameTime = 0.0f;
		state = State.Wait;
		nUseAttackCount = 0;
		bUseReadyEffect = false;
        controller.set_AttackDelay(m_AttackDelay);
		// Starting at the full delay lets the first attack begin as soon as the owner has a
		// target.
		AttackDelayTime = m_AttackDelay;
	}	
	
	private void setMakeTime(AttackData _pAtkData)
	{
		// Without per-hit frames there is one hit. Frames convert to seconds at 0.0333 each, about
		// 30 fps, so frame 15 becomes about 0.5 seconds into the attack.
		int nNumAttack = (_pAtkData.m_pNNumAtk == null) ? 1 : _pAtkData.m_pNNumAtk.attackFrame.Length;
		makeAttackEffectTime = new float[nNumAttack];
		if(nNumAttack> 1){
			for(int  i = 0 ; i < nNumAttack ; ++i)
			{
				makeAttackEffectTime[i] = _pAtkData.m_pNNumAtk.attackFrame[i] * 0.0333f;
			}
		}else{
			makeAttackEffectTime[0] = _pAtkData.attackFrame * 0.0333f;
		}
		makeReadyEffectTime = _pAtkData.readyEffectFrame * 0.0333f;
	}

    void UpdateAtk()
    {
		switch(state)
		{
		case State.Wait:
			
			if(Vector3.Distance(m_unitTrans.position, m_pOwner.get_Pos()) >= 8.0f)
			{
				state = State.Run;
				set_UnitAnimation( AniState.RUN );
			}
			else
			{
				// AttackDelayTime is reset to 0 here and grows only at the end of UpdateAtk, so
				// attacks start at least 2 seconds apart.
				if(AttackDelayTime >= m_AttackDelay)
				{
					if(m_pOwner.get_TargetUnit() != null)
					{
						state = State.Attacking;

						m_unitTrans.LookAt(m_pOwner.get_TargetUnit().get_Pos());

						AttackDelayTime = 0.0f;
						AttackFrameTime = 0.0f;
						
						nUseAttackCount = 0;
						bUseReadyEffect = false;

						set_UnitAnimation( AniState.ATTACK );
					}
				}
			}
			break;
		case State.Run:
			// The helper moves along its facing at 50 units per second while the fast Slerp turns
			// it toward a point 2 units on the owner's negative x side.
			m_unitTrans.position += m_unitTrans.forward * 50.0f * Time.deltaTime;
			
			m_unitPos = m_pOwner.get_Pos();
			m_unitPos.x -= 2.0f;
			
			Quaternion _rotation = Quaternion.LookRotation(m_unitPos - m_unitTrans.position);
			m_unitTrans.rotation = Quaternion.Slerp(m_unitTrans.rotation, _rotation, Time.deltaTime * 50.0f);
			
			if(Vector3.Distance(m_unitTrans.position, m_pOwner.get_Pos()) <= 8.2f)
			{
				state = State.Wait;
				set_UnitAnimation( AniState.IDLE );
			}
			break;
        case State.Attacking:
            AttackFrameTime += Time.deltaTime;

            if (bUseReadyEffect == false)
            {
                if (check_ReadyEffectFrame(AttackFrameTime) == true)
                {
                    EffectManager.instance.makeUnitReadyEffect(controller, controller.get_transform, normalAtkData.readyEffectType, normalAtkData.readyEffectName, normalAtkData.readyEffectPos);
					bUseReadyEffect = true;
                }
            }


            // Each entry in makeAttackEffectTime fires one hit once AttackFrameTime passes it. The
            // state stays Attacking until AniUpdate sees the ATTACK clip end.
            if (nUseAttackCount < makeAttackEffectTime.Length)
            {

                if (check_AttackFrame(AttackFrameTime, nUseAttackCount) == true)
                {
					// Each hit builds a new DamageData from the precomputed m_nDmg and sends it,
					// with the owner's current target, through SkillManager.
					DamageData damageData = new DamageData( m_pOwner, m_nDmg, 0, false, true, m_pOwner.get_SubDamageData(), normalAtkData.damageEffect, 1, DamageData.DamageType.Normal);
					
					UnitSkillCmdData skillData = new UnitSkillCmdData (m_pOwner, m_aUnitSkillDataList, normalAtkData, damageData);
					skillData.m_bHeroSkill = (m_pOwner.get_TeamType() == TeamType.Hero) ? true : false;
					
					// charm 걸린경우, 팀 타입 반대로 넣어줌.
					if( m_pOwner.check_Component(ComponentType.MezComponent) &&
					   ((MezComponent)m_pOwner.get_Component(ComponentType.MezComponent)).mezType == MezType.Charm )
						skillData.m_bHeroSkill = (m_pOwner.get_TeamType() == TeamType.Hero) ? false : true;
					
					skillData.m_target = m_pOwner.get_TargetUnit();
					SkillManager.instance.runUnitSkill(normalAtkData, skillData);
                    
                    ++nUseAttackCount;
                }
            }

            break;
		}
		
		// AttackDelayTime
		if(AttackDelayTime < m_AttackDelay)
			AttackDelayTime += Time.deltaTime;
    }
	
	// 원하는 No.에 으한 Frame에 도달 했는지 체크해주는 함수
	bool check_AttackFrame(float AttackFrameTime, int _nAtkCnt)
	{
		bool returnCheck = false;
		if(makeAttackEffectTime[_nAtkCnt] <= AttackFrameTime)
		{
			returnCheck = true;
		}
		else
			returnCheck = false;
		
		return returnCheck;
	}
	
	// Ready Frame에 도달 했는 지 체크해주는 함수
	bool check_ReadyEffectFrame(float AttackFrameTime)
	{
		bool returnCheck = false;
		if(makeReadyEffectTime <= AttackFrameTime)
		{
			returnCheck = true;
		}
		else
			returnCheck = false;
		
		return returnCheck;
	}
	
	private void set_UnitAnimation(AniState state)
	{
		m_AniState = state;
		m_ani.Play( TextData.Unit_AniName[(int)m_AniState] );
		switch(state)
		{
		case AniState.IDLE:
		// Only IDLE and RUN loop. Every other clip plays once, which lets AniUpdate detect its
		// end.
		case AniState.RUN:	m_ani.wrapMode = WrapMode.Loop;		break;
		default:			m_ani.wrapMode = WrapMode.Once;		break;
		}
	}
	
	void AniUpdate()
	{
		if(m_AniState != AniState.IDLE)
		{
			// Any clip other than IDLE that has stopped sends the helper back to Wait; this is how
			// both SPAWN and ATTACK end.
			if(!m_ani.isPlaying)
			{
				state = State.Wait;
				set_UnitAnimation( AniState.IDLE );
			}
		}
	}
}
