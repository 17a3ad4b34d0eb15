/*
 * One unit's battle icon. set_InGameUnitIcon binds a ComponentController and must run before the
 * first Update, which polls that controller's cooldown gauge every 0.1 s and switches the ready
 * state when the value changes. update_Hp and set_Die handle death and revival, and a tap on the
 * skill button tries the main skill.
 */
using UnityEngine;

// 유닛
public class InGameUnitIconObj : MonoBehaviour {
	public InGameUnitIcon m_UnitIcon;
	public SkillOnIconUI m_SkillOnIcon;
	public tk2dUIProgressBar m_HpGauge;
	public tk2dSprite m_DieImg;
	public tk2dClippedSprite m_SkillCoolGauge;
	public GameObject m_ChargeTextObj;
	public tk2dUIItem m_SkillBtn;
    public SkillCondiFailUI m_CondiFailUI;
	public GameObject m_ReadyImgObj;
	public JobIcon m_JobIcon;
	public BuffIconUICon m_BuffIconUICon;
	public GameObject m_TribeDebuffObj;

	// 길드 레이드 전용
	public tk2dTextMesh m_KillCount;
	public GameObject m_KillInfoObj;

	ComponentController m_pComponentCon;
	public ComponentController con {
		get {
			return m_pComponentCon;
		}
	}

	bool m_bReadySkill = true;
	bool m_bDie = false;
	float m_fCurrentHp = 0;
	float m_fMaxHp = 0;

	/// <summary>
	/// Last cooldown value read; 0 or below means the skill is ready.
	/// </summary>
	float m_nSkillCoolGauge = 0;
	Transform m_gaugeTrans;
	Vector3 m_gaugeScale;
	/// <summary>
	/// Seconds left until the next cooldown poll.
	/// </summary>
	float m_nUpdateTime = 0;
	Vector3 magnitude = new Vector3(0.3f, 0.3f, 0.3f);

	void Start() {
		m_SkillBtn.OnClick += skillBtnUI;
		m_gaugeTrans = m_SkillCoolGauge.transform;
		m_gaugeScale = Vector3.one;

		// With no gauge read yet, the value is 0, so the icon starts as ready.
		if(m_nSkillCoolGauge <= 0) {
			set_ReadySkill(true);
		}
	}
		
	void Update() {
		if(!m_bDie) {
			m_nUpdateTime -= Time.deltaTime;
			if(m_nUpdateTime <= 0.0f) {
				if(m_nSkillCoolGauge != m_pComponentCon.get_SkillCoolTimeGaugeValue()) {
					m_nSkillCoolGauge = m_pComponentCon.get_SkillCoolTimeGaugeValue();
					// The gauge value is used directly as the y scale, so 0.4 draws the gauge at
					// 0.4 of its height.
					m_gaugeScale.y = m_nSkillCoolGauge;
					m_gaugeTrans.localScale = m_gaugeScale;
					if((m_nSkillCoolGauge <= 0) && (m_bReadySkill == false)) {
						set_ReadySkill(true);
					} else if((m_nSkillCoolGauge > 0) && (m_bReadySkill == true)) {
						set_ReadySkill(false);
					}
				}
				m_nUpdateTime = 0.1f;
			}
		}
	}

	public void set_InGameUnitIcon(ComponentController _unitCon, bool _isInputOn) {
		m_pComponentCon = _unitCon;

		m_SkillBtn.collider.enabled = _isInputOn;
        m_BuffIconUICon.set_BuffIconUICon(con);

		m_UnitIcon.set_UnitIcon(con.get_UnitTable().tableID, con.get_UnitData().upgradeNum);
		m_JobIcon.set_JobIcon(TeamType.Hero, con.get_UnitTable().attackType);
		// Max HP is read once at bind time; the bar fraction is current/max.
		m_fMaxHp = m_fCurrentHp = con.get_UnitData(StatType.MaxHp);
		set_Die(false);
	}
	public void showTribeDebuff(bool bShow) {
		m_TribeDebuffObj.SetActive(bShow);
	}

	public void update_Hp(float _hp) {
		// HP at or below zero is clamped to 0 and marks the unit dead. Positive HP arriving while
		// the stored HP is 0 revives it.
		if(_hp <= 0) {
			_hp = 0;
			set_Die(true);
		} else {
			if(m_fCurrentHp == 0) {
				set_Die(false);
			}
		}

		m_fCurrentHp = _hp;
		m_HpGauge.Value = m_fCurrentHp / m_fMaxHp;
	}

	public void set_Die(bool _bDie) {
		m_bDie = _bDie;
		m_DieImg.gameObject.SetActive(m_bDie);
		m_KillInfoObj.SetActive(false);
		m_SkillBtn.enabled = !_bDie;
		if(m_bDie) {
			set_ReadySkill(false);
			m_ChargeTextObj.gameObject.SetActive(false);
			m_SkillCoolGauge.gameObject.SetActive(false);
		} else {
			// On revival the ready state comes back from the last cooldown read, as Update acts only on a change.
			set_ReadySkill(m_nSkillCoolGauge <= 0);
		}
	}

	public void skillCoolTimeEvent() {
		if(this.gameObject == null) return;
		this.gameObject.transform.localScale = Vector3.one;
		PunchScale.Do(this.gameObject, magnitude, 0.5f, 0.0f, null, null);
		EffectManager.instance.addUIOneShotEffect("star_ui_Eff", transform, new Vector3(0f, 0f, -5f));
		SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
	}

	#region Release

	public void Release() {
		m_UnitIcon.Release();
	}

	#endregion

	#region Touch

	void skillBtnUI() {
		// Short-circuiting means the skill is tried only in battle state while ready; the failure
		// marker shows when the skill does not run and its condition check fails.
		if(BattleManager.instance.isBattleState() && m_bReadySkill && !m_pComponentCon.run_MainSkill(false) && !m_pComponentCon.check_SkillCondi()) {
            active_Condifail(true);
		}
    }

    public void active_Condifail(bool bActive) {
		m_CondiFailUI.active_SkillCondi(bActive);
	}

	#endregion

	#region ActiveCheck

	public void set_ReadySkill(bool _bReady) {
		// A dead unit refuses ready, while false always applies.
		if(_bReady && m_bDie) {
			return;
		}
		m_bReadySkill = _bReady;
		m_ReadyImgObj.SetActive(m_bReadySkill);
		m_ChargeTextObj.gameObject.SetActive(!m_bReadySkill);
		m_SkillCoolGauge.gameObject.SetActive(!m_bReadySkill);
		m_SkillOnIcon.play_SkillOn(m_bReadySkill);
	}
	
	#endregion

	public void set_KillCount(int killCount) {
		m_KillInfoObj.SetActive(true);
		m_KillInfoObj.transform.localScale = Vector3.one;
		m_KillCount.text = killCount.ToString();
		PunchScale.Do(m_KillInfoObj, Vector3.one, 1.0f, 0.0f, null, null);
	}
}
