/*
 * Runs one unit as a state machine keyed by m_aiState. Update moves the timed states (spawn,
 * attack, skill, hit, revival, death) on once the controller's current animation is no longer the
 * one played on entry. The move-to-point states end on arrival. IDLE, WAITATTACK and MOVE hand
 * over to update_Battle, which picks a target through find_Target and then moves toward it, waits
 * or calls run_UnitAttack. State changes go through set_AIState, which filters them, resets
 * m_fStateTime and plays the matching animation. Network data, control commands and taunt only set
 * the fields and states these paths read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 일반 유닛의 인공지능. 가장 가까운 적을 찾아 공격 거리까지 다가가고, 공격 딜레이가 차면
/// 스킬(쿨이 찬 경우) 또는 일반 공격을 한다. 애니메이션은 상태가 바뀔 때 여기서 틀어준다.
/// 공격/스킬은 틀어준 애니메이션이 끝나면 끝난다.
/// </summary>
public class AIComponent : ComponentBase
{
	protected AIState m_aiState = AIState.None;
	/// <summary>
	/// Current target. find_Target replaces it, set_ControlTargetUnit overrides it, and entering
	/// TombStone or DESTROY clears it.
	/// </summary>
	protected ComponentController m_targetUnitCon = null;
	protected AniState m_stateRunAni = AniState.None;
	/// <summary>
	/// Seconds since the last set_AIState. Update adds deltaTime before it dispatches, and the DIE
	/// case compares it with DIE_WAIT_TIME.
	/// </summary>
	protected float m_fStateTime = 0f;

	Vector3 m_targetPos;
	/// <summary>
	/// Taunt flag. While it is set and the current target lives, find_Target keeps that target and
	/// update_Battle skips its periodic re-search.
	/// </summary>
	bool m_bAngry = false;
	/// <summary>
	/// Forced target. It wins in find_Target while alive and is dropped there once it is not.
	/// </summary>
	ComponentController m_controlTargetUnit = null;
	/// <summary>
	/// While set, update_Battle returns at once; reaching the CONTROLPOS point clears it.
	/// </summary>
	bool m_bControllPos = false;
	Vector3 m_controllPosVec;
	/// <summary>
	/// Counts how often the DIE case has handed over to set_UnitTombStone; Revival resets it to 0.
	/// </summary>
	int m_nDeathSkillCnt = 0;

	//죽는 모션 후 무덤 상태로 가기까지의 최소 시간
	const float DIE_WAIT_TIME = 1.0f;
	//타겟 재검색 간격
	const float FIND_TARGET_TIME = 0.5f;
	/// <summary>
	/// Countdown to the next periodic re-search in update_Battle, refilled with FIND_TARGET_TIME.
	/// </summary>
	float m_fFindTime = 0f;

	public AIComponent(ComponentController _con) : base(_con) { }

	public override void init()
	{
		comType = ComponentType.AIComponent;
	}

	/// <summary>
	/// Clears the targets, taunt and death count for a new round; the AI state itself is left as it
	/// is.
	/// </summary>
	public override void InitRound()
	{
		m_targetUnitCon = null;
		m_controlTargetUnit = null;
		m_bAngry = false;
		m_nDeathSkillCnt = 0;
	}

	public override void destroy()
	{
		m_targetUnitCon = null;
		m_controlTargetUnit = null;
	}

	public override void pauseUnit(bool bPause)
	{
		if (bPause)
		{
			m_pauseState = m_State;
			m_State = CompState.Pause;
		}
		else
		{
			m_State = m_pauseState;
		}
	}

	#region 타겟
	public void set_TargetPos(Vector3 _pos)
	{
		m_targetPos = _pos;
	}

	public virtual void set_TargetUnit(ComponentController targetUnit)
	{
		m_targetUnitCon = targetUnit;
	}

	public override ComponentController get_TargetUnit()
	{
		return m_targetUnitCon;
	}

	public void set_bAngry(bool _bAngry)
	{
		m_bAngry = _bAngry;
	}

	public bool get_bAngry()
	{
		return m_bAngry;
	}

	public void set_ControlTargetUnit(ComponentController _target)
	{
		m_controlTargetUnit = _target;
		// A null argument clears only the forced target and leaves the current target in place.
		if (_target != null)
			m_targetUnitCon = _target;
	}

	public ComponentController get_ControlTargetUnit
	{
		get { return m_controlTargetUnit; }
	}

	public void set_ControllPos(bool _bControllPos)
	{
		m_bControllPos = _bControllPos;
	}

	public void set_ControllPosVec(Vector3 _vec)
	{
		m_controllPosVec = _vec;
	}

	/// <summary>
	/// 공격할 팀 : 매혹(Charm) 상태면 자기 팀을 공격한다.
	/// </summary>
	protected TeamType get_EnemyTeamType()
	{
		// Charm flips the side. A charmed Hero gets bHero false and so returns Hero, attacking its
		// own team.
		bool bCharm = controller.check_Component(ComponentType.MezComponent) &&
			((MezComponent)controller.get_Component(ComponentType.MezComponent)).mezType == MezType.Charm;
		bool bHero = controller.get_TeamType() == TeamType.Hero;
		if (bCharm) bHero = !bHero;
		return bHero ? TeamType.Monster : TeamType.Hero;
	}

	protected bool check_TargetLive(ComponentController _con)
	{
		// A valid target must exist, must not be this unit, must be alive and must pass
		// tagetCheckOn.
		return _con != null && _con != controller && _con.check_UnitLive() && _con.tagetCheckOn();
	}

	/// <summary>
	/// 조종 타겟 &gt; 도발 타겟 &gt; 가장 가까운 적 순서로 정한다.
	/// </summary>
	public void find_Target()
	{
		if (check_TargetLive(m_controlTargetUnit))
		{
			m_targetUnitCon = m_controlTargetUnit;
			return;
		}
		// Reaching here means the forced target is missing or dead, so it is dropped for good.
		m_controlTargetUnit = null;

		// Under taunt, a live current target is kept even when another enemy is nearer.
		if (m_bAngry && check_TargetLive(m_targetUnitCon))
			return;

		m_targetUnitCon = UnitManager.instance.get_NearTargetUnit(get_EnemyTeamType(), controller.get_Pos(), controller);
	}
	#endregion

	public void LookAtTarget(Vector3 _pos)
	{
		if (controller.isTowerUnit) return;
		Transform tr = controller.get_transform;
		// The look point takes the unit's own height so the turn stays around the vertical axis.
		// Points closer than 0.01 give no direction to face, so they are skipped.
		Vector3 lookPos = new Vector3(_pos.x, tr.position.y, _pos.z);
		if (Vector3.Distance(lookPos, tr.position) < 0.01f) return;
		tr.LookAt(lookPos);
	}

	public virtual RaidAIType get_RaidAIType()
	{
		return RaidAIType.None;
	}

	/// <summary>
	/// 네트워크로 받은 유닛 상태(다른 유저가 움직이는 유닛).
	/// </summary>
	public virtual void ReceiveGameData(RaidPacketData data)
	{
		if (data == null) return;
		// A zero position in the packet is read as "no position sent", so the transform is left
		// alone.
		if (data.localPosition != Vector3.zero)
			controller.get_transform.localPosition = data.localPosition;
		if (data.AiState != m_aiState && data.AiState != AIState.None)
		{
			// ATTACK goes through the controller's normal attack instead of a bare state change,
			// SKILL is ignored, and any other new state is set directly.
			if (data.AiState == AIState.ATTACK)
				controller.set_NormalAttack();
			else if (data.AiState != AIState.SKILL)
				set_AIState(data.AiState);
		}
	}

	public override AIState get_AIState()
	{
		return m_aiState;
	}

	/// <summary>
	/// 스턴, 잡기, 변이, 넉백 등 스스로 움직일 수 없는 상태인지.
	/// </summary>
	protected bool check_Controlled()
	{
		if (controller.check_Component(ComponentType.StunComponent) ||
			controller.check_Component(ComponentType.InterruptComponent) ||
			controller.check_Component(ComponentType.ChangeComponent) ||
			controller.check_Component(ComponentType.TimeBombComponent))
			return true;

		// These states count as controlled even when no crowd-control component is attached.
		switch (m_aiState)
		{
			case AIState.KnockBack:
			case AIState.Fear:
			case AIState.Zhonya:
			case AIState.Petrifying:
			case AIState.ChageMez:
				return true;
		}
		return false;
	}

	public override bool check_AvailableMove()
	{
		if (!controller.check_UnitLive()) return false;
		if (check_Controlled()) return false;
		// Skill, death, spawn and win states also block movement, on top of the checks above.
		switch (m_aiState)
		{
			case AIState.SKILL:
			case AIState.DIE:
			case AIState.TombStone:
			case AIState.DESTROY:
			case AIState.SPAWN:
			case AIState.SPAWNCheck:
			case AIState.WIN:
				return false;
		}
		return true;
	}

	public virtual void set_AIState(AIState state, Vector3 _pos)
	{
		// The position is stored before the state change so the entered state has its destination.
		// The move starts after the change, with RUN already playing.
		switch (state)
		{
			case AIState.CONTROLPOS:
				m_controllPosVec = _pos;
				break;
			case AIState.ControlHero:
			case AIState.SPAWNCheck:
				m_targetPos = _pos;
				break;
		}
		set_AIState(state);
		switch (state)
		{
			case AIState.CONTROLPOS:
			case AIState.ControlHero:
				controller.set_Move(_pos);
				break;
		}
	}

	/// <summary>
	/// 상태를 바꾸고 그 상태의 애니메이션을 튼다. 죽음/무덤 상태는 부활로만 벗어난다.
	/// </summary>
	public virtual void set_AIState(AIState state)
	{
		// 죽은 유닛은 부활, 스킬(죽음 스킬)만 받는다.
		if (m_aiState == AIState.DIE || m_aiState == AIState.TombStone || m_aiState == AIState.DESTROY)
		{
			// From DIE, TombStone or DESTROY only these states pass. A repeated DIE is then
			// dropped by the check below.
			if (state != AIState.Revival && state != AIState.SKILL && state != AIState.TombStone && state != AIState.DESTROY && state != AIState.DIE)
				return;
		}
		// 공격, 스킬 중 맞는 것은 모션을 끊지 않는다.
		if (state == AIState.HIT)
		{
			// HIT interrupts only IDLE, WAITATTACK or None. During attack, skill, movement and
			// other states it is ignored.
			if (m_aiState != AIState.IDLE && m_aiState != AIState.WAITATTACK && m_aiState != AIState.None)
				return;
		}
		if (state == AIState.DIE && m_aiState == AIState.DIE)
			return;

		AIState preState = m_aiState;
		m_aiState = state;
		// The reset timer makes the next Update see fPreTime 0, which the animation end checks
		// skip.
		m_fStateTime = 0f;

		switch (state)
		{
			case AIState.IDLE:
			case AIState.WAITATTACK:
			case AIState.ControIdle:
				m_stateRunAni = AniState.IDLE;
				// Leaving a moving state stops movement before idling.
				if (preState == AIState.MOVE || preState == AIState.MovePoint || preState == AIState.CONTROLPOS || preState == AIState.ControlHero)
					controller.set_MoveStop();
				controller.play_Ani(AniState.IDLE);
				break;
			case AIState.SPAWN:
			case AIState.SPAWNCheck:
				m_stateRunAni = AniState.SPAWN;
				controller.play_Ani(AniState.SPAWN);
				break;
			case AIState.MOVE:
			case AIState.MovePoint:
			case AIState.CONTROLPOS:
			case AIState.ControlHero:
			case AIState.Fear:
				m_stateRunAni = AniState.RUN;
				controller.play_Ani(AniState.RUN);
				break;
			case AIState.ATTACK:
				{
					controller.set_MoveStop();
					AttackData atkData = controller.get_NormalAttackData();
					// Uses the normal attack's own animation if one is set, otherwise plain
					// ATTACK. Update compares against this same value to tell when the attack is
					// over.
					m_stateRunAni = (atkData != null && atkData.m_aniState != AniState.None) ? atkData.m_aniState : AniState.ATTACK;
					controller.play_Ani(m_stateRunAni);
					if (m_targetUnitCon != null)
						LookAtTarget(m_targetUnitCon.get_Pos());
				}
				break;
			case AIState.SKILL:
				{
					controller.set_MoveStop();
					AttackData atkData = controller.get_RunSkillAttackData();
					m_stateRunAni = (atkData != null && atkData.m_aniState != AniState.None) ? atkData.m_aniState : AniState.MainSkill;
					controller.play_Ani(m_stateRunAni);
				}
				break;
			case AIState.HIT:
				m_stateRunAni = AniState.HIT;
				controller.play_Ani(AniState.HIT);
				break;
			case AIState.KnockBack:
				m_stateRunAni = AniState.KnockDown;
				controller.play_Ani(AniState.KnockDown);
				break;
			case AIState.DIE:
				m_stateRunAni = AniState.DIE;
				controller.set_MoveStop();
				controller.reset_Attack();
				// Dying during a skill also resets the skill.
				if (preState == AIState.SKILL)
					controller.Reset_Skill(true);
				controller.play_Ani(AniState.DIE);
				break;
			case AIState.WIN:
				m_stateRunAni = AniState.WIN;
				controller.set_MoveStop();
				controller.play_Ani(AniState.WIN);
				break;
			case AIState.Revival:
				m_stateRunAni = AniState.Revival;
				m_nDeathSkillCnt = 0;
				controller.play_Ani(AniState.Revival);
				break;
			case AIState.TombStone:
			case AIState.DESTROY:
				m_stateRunAni = AniState.DESTROY;
				// TombStone and DESTROY play nothing here; they only drop the target.
				m_targetUnitCon = null;
				break;
		}
	}

	public override void Update()
	{
		if (m_State == CompState.Pause) return;

		// fPreTime is 0 on the first Update after entry. The end checks below therefore wait until
		// the animation played on entry has had one Update.
		float fPreTime = m_fStateTime;
		m_fStateTime += Time.deltaTime;

		switch (m_aiState)
		{
			case AIState.SPAWN:
			case AIState.SPAWNCheck:
				if (fPreTime > 0f && controller.get_AniState() != AniState.SPAWN)
					set_AIState(AIState.IDLE);
				break;

			case AIState.ATTACK:
				if (m_targetUnitCon != null && m_targetUnitCon.check_UnitLive())
					LookAtTarget(m_targetUnitCon.get_Pos());
				if (fPreTime > 0f && controller.get_AniState() != m_stateRunAni)
				{
					controller.reset_Attack();
					set_AIState(AIState.IDLE);
				}
				break;

			case AIState.SKILL:
				if (fPreTime > 0f && controller.get_AniState() != m_stateRunAni)
				{
					controller.Reset_Skill(false);
					// A skill that ends with Hp at 0 or below leads to DIE. Setting None first
					// makes preState None, so the DIE branch does not call Reset_Skill(true) after
					// the Reset_Skill(false) above.
					if (controller.get_UnitData(StatType.Hp) <= 0)
					{
						m_aiState = AIState.None;
						set_AIState(AIState.DIE);
					}
					else
						set_AIState(AIState.IDLE);
				}
				break;

			case AIState.HIT:
			case AIState.Revival:
				if (fPreTime > 0f && controller.get_AniState() != m_stateRunAni)
					set_AIState(AIState.IDLE);
				break;

			case AIState.DIE:
				// Death waits at least DIE_WAIT_TIME and until the DIE animation is no longer
				// current.
				if (m_fStateTime >= DIE_WAIT_TIME && controller.get_AniState() != AniState.DIE)
				{
					// 죽음 스킬이 있으면 set_UnitTombStone 에서 스킬이 먼저 나가고, 스킬이 끝나면 다시 여기로 온다.
					if (m_nDeathSkillCnt < 2)
					{
						// Only the first two passes hand over to set_UnitTombStone. If that call
						// left the unit in SKILL, the switch is exited so the skill can run, and
						// the skill's end comes back here through DIE.
						m_nDeathSkillCnt++;
						controller.set_UnitTombStone();
						if (m_aiState == AIState.SKILL)
							break;
					}
					else
					{
						// Reached once both passes are used: the object is hidden and
						// BattleManager counts the death by owner type.
						controller.get_Obj().SetActive(false);
						if (controller.unitOwnerType == UNIT_OWNER.GameUnit)
							BattleManager.instance.setUnitDie(controller.get_TeamType());
						else if (controller.unitOwnerType == UNIT_OWNER.SummonUnit)
							BattleManager.instance.setSummonUnitDie(controller.get_TeamType());
					}
					// Both branches end in TombStone, which Update does not act on.
					set_AIState(AIState.TombStone);
				}
				break;

			case AIState.MovePoint:
				if (controller.checkMoveArrived(true))
					set_AIState(AIState.IDLE);
				break;

			case AIState.CONTROLPOS:
				// Ends within the unit's radius plus 1 of the point, or when the controller
				// reports arrival, and then releases m_bControllPos.
				if (Vector3.Distance(controller.get_Pos(), m_controllPosVec) <= controller.get_Radius() + 1f || controller.checkMoveArrived(false))
				{
					m_bControllPos = false;
					set_AIState(AIState.IDLE);
				}
				break;

			case AIState.ControlHero:
				if (controller.checkMoveArrived(false))
					set_AIState(AIState.IDLE);
				break;

			case AIState.IDLE:
			case AIState.WAITATTACK:
			case AIState.MOVE:
				update_Battle();
				break;
		}
	}

	/// <summary>
	/// 전투 중 기본 동작 : 타겟을 찾고, 거리 밖이면 다가가고, 안이면 공격한다.
	/// </summary>
	protected virtual void update_Battle()
	{
		// Outside battle or after a result, a moving unit stops and nothing else runs.
		if (!BattleManager.instance.isBattleState() || BattleManager.instance.battleResult != BattleResult.None)
		{
			if (m_aiState == AIState.MOVE)
				set_AIState(AIState.IDLE);
			return;
		}
		if (!controller.check_UnitLive() || check_Controlled())
			return;
		if (m_bControllPos)
			return;
		// 회차 시작 스킬 모션을 보여주는 동안은 대기
		if (controller.get_TeamType() == TeamType.Hero && BattleManager.instance.isFirstSkillWait)
			return;

		m_fFindTime -= Time.deltaTime;
		// Re-searches when the target is lost, or every FIND_TARGET_TIME seconds unless taunted or
		// forced. Example: a timer of 0.1 with deltaTime 0.2 drops to -0.1, so find_Target runs
		// and the timer goes back to 0.5.
		if (!check_TargetLive(m_targetUnitCon) || (m_fFindTime <= 0f && !m_bAngry && m_controlTargetUnit == null))
		{
			m_fFindTime = FIND_TARGET_TIME;
			find_Target();
		}

		// With no enemy found, the unit idles.
		if (m_targetUnitCon == null)
		{
			if (m_aiState != AIState.IDLE)
				set_AIState(AIState.IDLE);
			return;
		}

		Vector3 myPos = controller.get_Pos();
		Vector3 targetPos = m_targetUnitCon.get_Pos();
		// Distance is measured on the ground plane, and range adds both radii to the Range stat.
		// Example: Range 2, own radius 0.5 and target radius 1 give 3.5, so a target 3 away is in
		// reach.
		float fDist = Vector3.Distance(new Vector3(myPos.x, 0f, myPos.z), new Vector3(targetPos.x, 0f, targetPos.z));
		float fRange = controller.get_UnitData(StatType.Range) + controller.get_Radius() + m_targetUnitCon.get_Radius();

		if (fDist <= fRange)
		{
			// A unit arriving from MOVE stops before the attack check.
			if (m_aiState == AIState.MOVE)
				set_AIState(AIState.WAITATTACK);
			LookAtTarget(targetPos);
			if (controller.check_AvailableAttack())
			{
				controller.run_UnitAttack();
			}
			else if (m_aiState == AIState.IDLE)
			{
				// If the attack is not ready, an idle unit switches to the attack wait state.
				set_AIState(AIState.WAITATTACK);
			}
		}
		else
		{
			// Towers never chase a target that is out of range.
			if (controller.isTowerUnit)
				return;
			if (m_aiState != AIState.MOVE)
				set_AIState(AIState.MOVE);
			controller.set_Move(targetPos);
		}
	}
}
