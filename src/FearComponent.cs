/*
 * Fear crowd control built on MezComponent. It disables navigation, sets the unit's AI to Fear and
 * shows a head effect. Every half second it sends the unit toward a random nearby NavMesh point,
 * until the duration runs out or the unit dies.
 */
using UnityEngine;

public class FearComponent : MezComponent {
	float m_nPosTime;
	Vector3 movePos;
	NavMeshHit hit;

	public FearComponent(ComponentController _controller, float _timeValue) : base (_controller) {
		m_fEndTime = _timeValue;
		init ();
	}

	public override void init() {
		base.init ();
		controller.set_NavEnabled (false);
		m_MezType = MezType.Fear;
	}

	public override void pauseUnit(bool isPause) {
		if (isPause) {
			m_pauseState 	= m_State;
			m_State 		= CompState.Pause;
		}else {
			m_State 		= m_pauseState;
		}
	}

	public override void InitRound() {
		set_Destroy ();
	}
	public override void cleanUnit() {
		set_Destroy ();
	}

	public override void Update () {
		base.Update ();

		switch(m_State) {
		case CompState.Init:
			controller.set_AIState (AIState.Fear);
			effectObj 	= EffectManager.instance.make_SkCmdEffect (SkillCommandType.Fear, controller, UnitEffPos.Head);
			m_State 	= CompState.Run;
			break;
		case CompState.Run:
			m_fEndTime 		-= Time.deltaTime;
			m_nPosTime 		-= Time.deltaTime;
			if (m_fEndTime < 0) {
				set_Destroy ();
			} else {
				// m_nPosTime starts at 0, so the first wander happens on the first Run frame. The
				// random point is up to 10 units away on x and z, and is used only if
				// SamplePosition finds NavMesh within 1 unit of it.
				if (m_nPosTime <= 0) {
					if (controller.get_AIState () == AIState.DIE) {
						set_Destroy ();
						break;
					}
					m_nPosTime = 0.5f;

					movePos 		= controller.get_Pos () + new Vector3 (Random.Range (-10f, 10f), 0, Random.Range (-10f, 10f));

					if (NavMesh.SamplePosition (movePos, out hit, 1.0f, 1)) {
						controller.set_Move (hit.position, 20);
					}
				}
			}
			break;
		}
    }

    private void set_Destroy() {
        m_fEndTime = 0;
        controller.remove_ComponentInGame (ComponentType.MezComponent);
		m_State = CompState.End;
	}

    public override void destroy() {
		base.destroy ();

        if (effectObj != null) {
            Object.Destroy (effectObj);
        }

        // Only a Fear state is reset to IDLE; any other AI state, such as DIE, is kept.
        if(controller.get_AIState() == AIState.Fear) {
            controller.set_AIState(AIState.IDLE);
        }
		m_State 	= CompState.End;
	}
}
