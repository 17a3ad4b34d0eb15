/*
 * Keeps a timed anti-magic shield on a unit. The first Update after Init spawns the shield effect
 * and switches to Run, and Run counts the remaining seconds down each frame. At zero, or at a new
 * round, the component is removed from its controller, its effect is destroyed and it ends.
 */
using UnityEngine;

public class AntiMagicComponent : ComponentBase {
	float 		m_fEndTime;
	GameObject 	m_EffectObj;

	public AntiMagicComponent(ComponentController control, float _timeValue) : base (control) {
		init ();
		update_Shild (_timeValue);
	}

	/// <summary>
	/// Takes a duration in seconds and can only raise the remaining time, never shorten it. A
	/// longer value also revives an ended component to Init.
	/// </summary>
	public void update_Shild(float _nTime) {
		if (m_fEndTime < _nTime) {
			m_fEndTime = _nTime;
			if (m_State == CompState.End) {
				m_State = CompState.Init;
			}
		}
	}

    public override void init() {
		comType 	= ComponentType.AntiMagicComponent;
		m_State 	= CompState.Init;
    }

    public override void InitRound() {
        set_Destroy();
    }

    public override void pauseUnit(bool isPause) {
		if (isPause) {
			m_pauseState 	= m_State;
			m_State 		= CompState.Pause;
		}else {
			m_State 		= m_pauseState;
		}
	}

    public override void Update() {
		if (m_State == CompState.Init) {
			if (m_EffectObj == null) {
				m_EffectObj 	= EffectManager.instance.make_SkCmdEffect (SkillCommandType.AntiMagic_Shild, controller, UnitEffPos.Bot);
			}
			m_State 	= CompState.Run;
		}else if (m_State == CompState.Run) {
			m_fEndTime 	-= Time.deltaTime;
			if (m_fEndTime < 0) {
				m_fEndTime 		= 0;
				set_Destroy ();
			}
		}
	}

    public void set_Destroy() {
        controller.remove_ComponentInGame(ComponentType.AntiMagicComponent);
		Object.Destroy (m_EffectObj);
		m_State = CompState.End;
	}

    public override void destroy() {
		if (m_EffectObj != null) {
			Object.Destroy (m_EffectObj);
		}
		m_State 	= CompState.End;
	}
}
