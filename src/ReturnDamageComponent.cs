/*
 * Reflects a percentage of incoming damage for a limited time. Update spawns the effect, using a
 * boss variant on raid bosses, then counts the remaining seconds down and removes the component at
 * zero.
 */
using UnityEngine;

public class ReturnDamageComponent : ComponentBase {
	private float 		m_fEndTime;
	private float 		m_fReflect;

	private GameObject 	m_EffectObj;

	public ReturnDamageComponent (ComponentController control, float _timeValue, float _nReflect) : base (control) {
		m_fEndTime 	= _timeValue;
		m_fReflect 	= _nReflect;

		init ();
	}

    public override void init() {
		comType 	= ComponentType.ReturnDmgComponent;
		m_State 	= CompState.Init;
    }

    public override void InitRound() {
        set_Destroy();
    }

    /// <summary>
    /// While paused the state is neither Init nor Run, so the countdown stops and setDamageData
    /// returns 0.
    /// </summary>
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
            if(controller.isRaidBoss) {
                m_EffectObj     = EffectManager.instance.make_BossReturnShield(controller, UnitEffPos.Ground);
            }else {
                m_EffectObj     = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Return_Dmg, controller, UnitEffPos.Bot);
            }
			m_State 		= CompState.Run;
		}else if (m_State == CompState.Run) {
			m_fEndTime 		-= Time.deltaTime;
			if (m_fEndTime < 0) {
				m_fEndTime 	= 0;
				set_Destroy ();
			}
		}
	}

	public void set_Destroy() {
		controller.remove_ComponentInGame (ComponentType.ReturnDmgComponent);
		Object.Destroy (m_EffectObj);
		m_State = CompState.End;
	}

	public override void destroy() {
		if (m_EffectObj != null) {
			Object.Destroy (m_EffectObj);
		}
		m_State 	= CompState.End;
	}

	/// <summary>
	/// Returns 0 unless running. The int cast truncates: AD 70, AP 33 and m_fReflect 25 give 103 *
	/// 25 / 100 = 25.75, returned as 25.
	/// </summary>
	public int setDamageData(DamageData _pDmg) {
		if (m_State == CompState.Run) {
			return (int)((_pDmg.AD + _pDmg.AP) * m_fReflect / 100f);
		}
		return 0;
	}
}
