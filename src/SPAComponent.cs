/*
 * Drives a skill's scripted movement for a unit, with the kind chosen by the SpaData type: dashes,
 * a return dash, teleports, a jump to the round start position, a chase (Bounds) and a four-point
 * dash around a target. set_SPASpeed turns SpaData frame counts into seconds, and init picks the
 * target and precomputes positions. Each Update adds to checkTime and runs the per-type state
 * machine through Wait, Action, an optional AtkWait and End. The End case calls set_Destroy, which
 * removes the component from its controller.
 */
using UnityEngine;

public class SPAComponent : ComponentBase {

	private enum SpaState{
		None = 0,
		Wait = 1,
		Action = 2,
		Pause = 3,
		AtkWait = 4,
		End = 5,
	}
	SpaState 	m_spaState;
	SpaState 	pauseState;

	Vector3 targetPos;
	Vector3 startPos;
	Vector3 nextPos;
	float startTime;
		float loopTime;
	float endTime;
		float returnTime;
	float checkTime;

	float totalTime;
	float playTime;

	Transform objTr;
	SpaData 			m_pSpaData;
	NavMeshAgent 		m_navAgent;
	NavMeshHit 			hit;

	float 		m_nAtkRange;

	ComponentController 	m_targetUnit;
	/// <summary>
	/// Three points around the target plus the caster's starting position, visited in order by
	/// AngelaDash.
	/// </summary>
	Vector3[] 				m_angelaBasePos	= new Vector3[4];

	int 		m_nSkillID;
	float 		m_nRadius;
	int 		m_nMoveIndex;
	bool 		m_bReturn;

	float 		moveTime;

	public SPAComponent(SpaData _data, ComponentController control, float _nAttackAniSpeed, int _nSkillID) : base(control) {
		m_pSpaData 		= _data;
		m_nSkillID 		= _nSkillID;
		init ();
		// Animation speed is capped at 1, so the timings can only stretch, never shrink.
		set_SPASpeed (_nAttackAniSpeed > 1.0f ? 1.0f : _nAttackAniSpeed);
	}

	/// <summary>
	/// Converts frames at 0.0333 seconds each, scaled by 1 / aniSpeed. Example: spaStartFrame 15 at
	/// speed 0.5 gives 15 * 0.0333 * 2 = 0.999 s. Loop and return times are only set for positive
	/// frame counts; otherwise they keep their prior value.
	/// </summary>
	public void set_SPASpeed(float aniSpeed) {
		float aniValue 		= 1.0f / aniSpeed;

		startTime 			= m_pSpaData.spaStartFrame * 0.0333f * aniValue;
		endTime 			= m_pSpaData.spaEndFrame * 0.0333f * aniValue;

		if (m_pSpaData.spaLoopFrame > 0) {
			loopTime 			= m_pSpaData.spaLoopFrame * 0.0333f * aniValue;
		}

		if (m_pSpaData.spaReturnFrame > 0) {
			returnTime 			= m_pSpaData.spaReturnFrame * 0.0333f * aniValue;
		}

		totalTime 			= endTime - startTime;
	}

	public override void init() {
		checkTime 			= 0;
		m_spaState 			= SpaState.Wait;
		playTime 			= 0;
		totalTime 			= 0;

		objTr 				= controller.get_transform;
		comType 			= ComponentType.SPAComponent;

		m_navAgent 			= controller.get_NavMeshAgent ();
		controller.set_NavEnabled (m_pSpaData.spaType == SPAType.Bounds);

		m_nAtkRange 		= controller.get_UnitData (StatType.Range);

		switch (m_pSpaData.spaType) {
		case SPAType.Teleport:
		case SPAType.TargetDash:
			find_Target ();
			if (m_targetUnit == null) {
				m_spaState = SpaState.End;
			}else {
				// A unit targeting itself ends the skill. Otherwise spaMoveLen is overwritten with
				// the two radii summed, which becomes the base offset for positions around the
				// target.
				if (m_targetUnit != controller) {
					m_pSpaData.spaMoveLen 	= controller.get_Radius () + m_targetUnit.get_Radius ();
				}else {
					m_spaState 				= SpaState.End;
				}
			}
			break;
		case SPAType.Bounds:
			find_Target ();
			if (m_targetUnit == null) {
				m_spaState 		= SpaState.End;
			}else {
				// Bounds stops approaching once it is within 70% of the two radii summed.
				m_nRadius 	= (controller.get_Radius () + m_targetUnit.get_Radius ()) * 0.7f;
			}
			break;
		case SPAType.TelStartPos:
			if (controller.get_TeamType () == TeamType.Monster) {
				targetPos 	= CastleManager.instance.getMonsterStartPos (BattleManager.instance.battleRound, controller.roundStartPos);
			}else {
				targetPos 	= CastleManager.instance.getHeroStartPos (BattleManager.instance.battleRound, controller.roundStartPos);
			}
			break;
		case SPAType.AngelaDash:
			find_Target ();
			// Like the other targeted types, the skill ends when find_Target finds no unit.
			if (m_targetUnit == null) {
				m_spaState 		= SpaState.End;
				break;
			}
			Vector3 basePos 	= m_targetUnit.get_Pos ();

			// The rotation 90 - 90 * i gives 90, 0 and -90 degrees from the caster's facing. That
			// puts the points spaMoveLen away on one side of the target, beyond it, and on the
			// other side. A temporary GameObject does the rotation and is destroyed on each pass.
			for (int i = 0; i < 3; i++) {
				Transform aPos 		= new GameObject ().transform;
				aPos.position 		= basePos;

				aPos.rotation 		= controller.get_transform.rotation;
				aPos.Rotate (Vector3.up, 90.0f - 90.0f * i);

				aPos.position 		= aPos.position + aPos.forward * m_pSpaData.spaMoveLen;

				m_angelaBasePos [i]	= aPos.position;
				Object.Destroy (aPos.gameObject);
			}

			m_angelaBasePos [3]		= controller.get_Pos ();
			break;
		}

	}

	/// <summary>
	/// Uses the skill table's target group and condition when m_nSkillID is positive. CurrentTarget
	/// only resolves for EnemyTeam, finding a target first if the unit has none. Other conditions
	/// pick a unit by condition, unless the unit is angry or, for EnemyTeam, has a control target.
	/// A null result falls back to the unit's current target; m_targetUnit is never cleared here.
	/// </summary>
	void find_Target() {
		if (m_nSkillID > 0) {
			SkillTarget targetDiv 		= TableDataManager.instance.get_SkillTableData (m_nSkillID).target;
			SkillTargetCondi condi 		= TableDataManager.instance.get_SkillTableData (m_nSkillID).targetCondi;
			TeamType sendTeam 			= UnitManager.instance.get_SkillSendTeamType ((controller.get_TeamType () == TeamType.Hero), targetDiv);

			if (condi == SkillTargetCondi.CurrentTarget) {
				if (targetDiv == SkillTarget.EnemyTeam) {
					m_targetUnit 		= controller.get_TargetUnit ();

					if (m_targetUnit == null) {
						controller.find_Target ();
						m_targetUnit 	= controller.get_TargetUnit ();
					}
				}
			}else {
				if (!controller.isAngry ()) {
					if (targetDiv != SkillTarget.EnemyTeam || controller.get_ControlTargetUnit == null) {
						m_targetUnit = UnitManager.instance.get_SkillTypeCondiUnit (sendTeam, condi);
					}
				}
			}
		}

		if (m_targetUnit == null) {
			m_targetUnit = controller.get_TargetUnit ();
		}
	}

    public override void InitRound() {
        set_Destroy();
    }

    public override void pauseUnit(bool bPause) {
		if (bPause) {
			pauseState 		= m_spaState;
			m_spaState 		= SpaState.Pause;
		} else {
			m_spaState 		= pauseState;
		}
	}

	public void set_Destroy() {
		controller.remove_ComponentInGame (ComponentType.SPAComponent);
		m_spaState = SpaState.None;
	}

	public override void destroy() {
		m_spaState = SpaState.None;
	}

	/// <summary>
	/// checkTime counts seconds since the component started and is compared against the absolute
	/// times set in set_SPASpeed.
	/// </summary>
	public override void Update () {
		checkTime 	+= Time.deltaTime;

		switch (m_pSpaData.spaType) {
		case SPAType.Dash:
		case SPAType.BackDash:
		case SPAType.TargetDash: 
			update_Dash ();
			break;
		case SPAType.Teleport:
			update_Teleport ();
			break;
		case SPAType.Bounds:
			update_Bounds ();
			break;
		case SPAType.TelStartPos:
			update_TelStartPos ();
			break;
		case SPAType.AngelaDash:
			update_AngelaDash ();
			break;
		case SPAType.DashReturn:
			update_ReturnDash ();
			break;
		}
	}

	void update_Dash() {
		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				m_spaState 	= SpaState.Action;
				startPos 	= objTr.position;

				if (m_pSpaData.spaType == SPAType.TargetDash) {
					Vector3 rndPos 		= Random.insideUnitSphere;
					rndPos.y 			= 0;

					// insideUnitSphere with y zeroed gives a horizontal offset of length at most
					// 1, so the dash ends within spaMoveLen plus attack range of the target. init
					// has already ended the skill if there is no target.
					targetPos 	= m_targetUnit.get_Pos () + (rndPos * (m_pSpaData.spaMoveLen + controller.get_UnitData(StatType.Range)));
				}else {
					targetPos 	= objTr.position + (objTr.forward * m_pSpaData.spaMoveLen);
				}

				totalTime 	= (endTime - startTime);
			}
			break;
		case SpaState.Action:
			playTime 	+= Time.deltaTime;
			// Lerp clamps its factor at 1, so the unit holds at targetPos until endTime. A point
			// with no NavMesh within the agent radius leaves the unit where it was for that frame.
			if (NavMesh.SamplePosition (Vector3.Lerp(startPos, targetPos, (playTime / totalTime)), out hit, m_navAgent.radius, 1)) {
				objTr.position 	= hit.position;
			}
			if (checkTime >= (endTime)) {
				m_spaState = SpaState.End;
			}
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}

	void update_ReturnDash() {
		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				m_spaState 	= SpaState.Action;
				startPos 	= objTr.position;
				targetPos 	= objTr.position + (objTr.forward * m_pSpaData.spaMoveLen);

				// Here totalTime is an absolute checkTime mark, while moveTime is the length of
				// the leg. Example: start 0.5 s, return 1.5 s, end 2.5 s means out over 1 s until
				// checkTime 1.5, then back over 1 s until 2.5.
				totalTime 	= (returnTime);
				moveTime 	= returnTime - (startTime);
			}
			break;
		case SpaState.Action:
			playTime 	+= Time.deltaTime;
			if (NavMesh.SamplePosition (Vector3.Lerp(startPos, targetPos, (playTime / moveTime)), out hit, m_navAgent.radius, 1)) {
				objTr.position 	= hit.position;
			}
			if (checkTime >= (totalTime)) {
				if (!m_bReturn) {
					m_bReturn = true;
					playTime = 0;
					targetPos 	= startPos;
					objTr.LookAt (targetPos);
					startPos = objTr.position;

					totalTime 	= (endTime);
					moveTime 	= endTime - returnTime;
				}else {
					m_spaState = SpaState.End;
				}
			}
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}

	void update_Teleport() {
		// Checked every frame, so a target lost before Action ends the skill without reaching the
		// code that reads it.
		if (m_targetUnit == null) {
			m_spaState 		= SpaState.End;
		}

		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				// Places the unit on its own side of the target, spaMoveLen plus attack range from
				// the target's position.
				Vector3 moveDir 	= (controller.get_Pos () - m_targetUnit.get_Pos ()).normalized;
				targetPos 			= m_targetUnit.get_Pos() + (moveDir * (m_pSpaData.spaMoveLen + controller.get_UnitData(StatType.Range)));
				objTr.position 		= targetPos;

				m_spaState 			= SpaState.Action;
			}
			break;
		case SpaState.Action:
			m_spaState = SpaState.End;
			controller.set_LookAtTarget(m_targetUnit.get_Pos());
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}

	/// <summary>
	/// Replaces a dead or missing target and ends the skill if none is found. The step length is
	/// the distance to a point m_nRadius in front of the target, capped at spaMoveLen, taken along
	/// the unit's forward direction.
	/// </summary>
	void getTargetBoundsPos() {
		if (m_targetUnit == null || !m_targetUnit.check_UnitLive ()) {
			m_targetUnit = null;
			find_Target ();
			if (m_targetUnit == null || !m_targetUnit.check_UnitLive ()) {
				m_spaState 		= SpaState.End;
				return;
			}
		}

		controller.set_LookAtTarget(m_targetUnit.get_Pos());
		startPos 			= objTr.position;
		targetPos 			= m_targetUnit.get_Pos () + (m_targetUnit.get_transform.forward * m_nRadius);

		float dist 			= Mathf.Abs (Vector3.Distance (startPos, targetPos));
		if (dist > m_pSpaData.spaMoveLen) {
			dist = m_pSpaData.spaMoveLen;
		}
		targetPos 			= objTr.position + (objTr.forward * dist);
	}
	void update_Bounds() {
		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				m_spaState 	= SpaState.Action;
				getTargetBoundsPos ();
				totalTime 		= endTime - startTime;
			}
			break;
		case SpaState.Action:
			playTime 	+= Time.deltaTime;
			// Moves only while farther than m_nRadius from the target, and re-aims every loopTime
			// seconds.
			if (m_targetUnit != null && Vector3.Distance (objTr.position, m_targetUnit.get_Pos ()) > m_nRadius) {
				nextPos = Vector3.Lerp (startPos, targetPos, (playTime / loopTime));
				if (NavMesh.SamplePosition (nextPos, out hit, m_navAgent.radius, 1)) {
					objTr.position 	= hit.position;
				}
			}

			if (playTime >= loopTime) {
				getTargetBoundsPos ();
				playTime 		= 0;
			}

			if (checkTime >= (endTime)) {
				m_spaState 		= SpaState.End;
			}
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}

	void update_TelStartPos() {
		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				controller.set_LookAtTarget (targetPos);
				objTr.position 			= targetPos;
				m_spaState 				= SpaState.Action;
			}
			break;
		case SpaState.Action:
			m_spaState 		= SpaState.End;		
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}
	void get_AngelaMovePos() {
		startPos 				= objTr.position;
		Vector3 rndPos 			= Random.insideUnitSphere;
		rndPos.y 				= 0;

		targetPos 	= m_angelaBasePos [m_nMoveIndex] + (rndPos * controller.get_Radius ());
		playTime 	= 0;
		m_spaState 	= SpaState.Action;
		controller.set_LookAtTarget (targetPos);
	}
	void update_AngelaDash() {
		switch (m_spaState) {
		case SpaState.Wait:
			if (checkTime >= startTime) {
				get_AngelaMovePos ();
			}
			break;
		case SpaState.Action: 
			playTime 	+= Time.deltaTime;

			if (NavMesh.SamplePosition (Vector3.Lerp (startPos, targetPos, (playTime / loopTime)), out hit, m_navAgent.radius, 1)) {
				objTr.position 	= hit.position;
			}

			// After each leg the unit calls set_LookAtTarget on the target and waits loopTime in
			// AtkWait before the next leg. Example: loopTime 0.3 s gives four moves and three
			// waits, ending 2.1 s after startTime, unless endTime cuts a move short.
			if (playTime >= loopTime) {
				if (++m_nMoveIndex == m_angelaBasePos.Length) {
					m_spaState = SpaState.End;
				}else {
					playTime = 0;
					controller.set_LookAtTarget (m_targetUnit.get_Pos ());
					m_spaState 	= SpaState.AtkWait;
				}
			}else {
				if (checkTime >= (endTime)) {
					m_spaState = SpaState.End;
				}
			}
			break;
		case SpaState.AtkWait:
			playTime += Time.deltaTime;
			if (playTime >= loopTime) {
				get_AngelaMovePos ();
			}
			break;
		case SpaState.End:
			set_Destroy ();
			break;
		}
	}
}
