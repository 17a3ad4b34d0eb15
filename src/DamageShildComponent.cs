/*
 * Absorbs incoming damage with shield pools, one per SkillCommandType, each holding a remaining
 * amount and an effect object in two dictionaries that share the same keys. update_ShildDamage
 * adds a pool or raises an existing one. getDamageData passes a hit through the pools in a fixed
 * order and returns what is left. removeShild drops emptied pools and detaches the component once
 * none remain. Nothing counts down per frame, and destroy, also run at a new round, tears down
 * every effect and both dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageShildComponent : ComponentBase {
	Dictionary<SkillCommandType, int> 		m_dicShildDmg		= new Dictionary<SkillCommandType, int>();
	Dictionary<SkillCommandType, GameObject> 	m_dicEffectObj 		= new Dictionary<SkillCommandType, GameObject>();

	public DamageShildComponent(ComponentController _con, SkillCommandType _type, int _nShield, float _timeValue) : base (_con) {
		init ();
		update_ShildDamage (_type, _nShield, _timeValue);
	}

    public override void InitRound() {
        destroy();
	}

    public override void init() {
		comType 	= ComponentType.DamageShildComponent;
	}

    public override void destroy() {
        // HP bars are only shown for these two shield types, so they are hidden before the effects
        // are destroyed.
        if (m_dicEffectObj.ContainsKey(SkillCommandType.AllDmg_Shild)) {
            controller.get_UnitEventHandler().setShildHpBar(false, 0);   
        }

        if (m_dicEffectObj.ContainsKey(SkillCommandType.BossShield)) {
            BattleManager.instance.setRaidBossShildHpBar(false, 0);   
        }

        var e = m_dicEffectObj.GetEnumerator ();
		while (e.MoveNext ()) {
			Object.Destroy (e.Current.Value);
		}
		m_dicEffectObj.Clear ();
		m_dicShildDmg.Clear ();
	}

	public override void Update() {
    }

	/// <summary>
	/// The count check runs whether or not the key was present, so the controller is asked to
	/// remove this component as soon as the last pool is gone.
	/// </summary>
	void removeShild(SkillCommandType _type) {
		if (m_dicShildDmg.ContainsKey (_type)) {
			if (m_dicEffectObj [_type] != null) {
				Object.Destroy (m_dicEffectObj [_type]);
			}
			m_dicEffectObj.Remove (_type);
			m_dicShildDmg.Remove (_type);
		}

		if (m_dicShildDmg.Count == 0) {
			controller.remove_ComponentInGame (ComponentType.DamageShildComponent);
		}
	}

    /// <summary>
    /// Absorbs up to the pool's amount from AD plus AP, taking it from AD first, and heals the unit
    /// by the absorbed amount. Example: pool 100, AD 30, AP 20 gives dmgValue 50 and leaves the
    /// pool at 50; AD goes to -20, which takes AP to 0 and AD to 0. If the pool empties, the whole
    /// hit is zeroed even when it was larger than the pool.
    /// </summary>
    private DamageData checkRecoveryShild(DamageData _pData) {
        if (m_dicShildDmg.ContainsKey(SkillCommandType.Recovery_Shild)) {
            int dmgValue = _pData.AD + _pData.AP;
            if (dmgValue > m_dicShildDmg[SkillCommandType.Recovery_Shild]) {
                dmgValue = m_dicShildDmg[SkillCommandType.Recovery_Shild];
            }
            m_dicShildDmg[SkillCommandType.Recovery_Shild] -= dmgValue;

            if (m_dicShildDmg[SkillCommandType.Recovery_Shild] <= 0) {
                removeShild(SkillCommandType.Recovery_Shild);
                _pData.AD = 0;
                _pData.AP = 0;
            }else {
                _pData.AD -= dmgValue;
                if (_pData.AD < 0) {
                    _pData.AP -= Mathf.Abs (_pData.AD);
                    _pData.AD = 0;

                    if (_pData.AP < 0) {
                        _pData.AP = 0;
                    }
                }
            }
            controller.set_StateImgEffect (StateTextType.Shield);
            controller.set_Heal (dmgValue, true, true);

        }
        return _pData;
    }
	
	/// <summary>
	/// AllDmg_Shild takes precedence over BossShield. Whichever is present swallows the entire hit,
	/// only the absorbed part is taken from its pool, and the matching HP bar is updated or hidden.
	/// </summary>
	DamageData checkAllDmgShild(DamageData _pData) {
		if (m_dicShildDmg.ContainsKey (SkillCommandType.AllDmg_Shild)) {
			int dmgValue 	= _pData.AD + _pData.AP;
			if (dmgValue > m_dicShildDmg [SkillCommandType.AllDmg_Shild]) {
				dmgValue 	= m_dicShildDmg [SkillCommandType.AllDmg_Shild];
			}
			m_dicShildDmg [SkillCommandType.AllDmg_Shild] -= dmgValue;

			_pData.AD 		= 0;
			_pData.AP 		= 0;

			if (m_dicShildDmg[SkillCommandType.AllDmg_Shild] <= 0) {
				controller.get_UnitEventHandler ().setShildHpBar (false, 0);
				removeShild(SkillCommandType.AllDmg_Shild);				
			}else {
				controller.get_UnitEventHandler ().upDateShieldHp (m_dicShildDmg [SkillCommandType.AllDmg_Shild]);
			}
			controller.set_StateImgEffect (StateTextType.Shield);
		}else if (m_dicShildDmg.ContainsKey (SkillCommandType.BossShield)) {
			int dmgValue 	= _pData.AD + _pData.AP;
			if (dmgValue > m_dicShildDmg [SkillCommandType.BossShield]) {
				dmgValue 	= m_dicShildDmg [SkillCommandType.BossShield];
			}
			m_dicShildDmg [SkillCommandType.BossShield] -= dmgValue;

			_pData.AD 		= 0;
			_pData.AP 		= 0;

			if (m_dicShildDmg[SkillCommandType.BossShield] <= 0) {
                BattleManager.instance.setRaidBossShildHpBar(false, 0);
				removeShild(SkillCommandType.BossShield);				
				controller.remove_BossShield ();
			}else {
                BattleManager.instance.upDateRaidBossShieldHp(m_dicShildDmg [SkillCommandType.BossShield]);
			}
			controller.set_StateImgEffect (StateTextType.Shield);
		}
		return _pData;
	}
	/// <summary>
	/// Looks at AD only. Example: pool 10 with AD 30 gives dmgValue 10, so the pool reaches 0, is
	/// removed and AD becomes 0; the hit that empties the pool is fully blocked. With pool 50, the
	/// pool drops to 20 and AD to 0.
	/// </summary>
	DamageData checkADShild(DamageData _pData) {
		if (m_dicShildDmg.ContainsKey (SkillCommandType.AD_Shild)) {
			int dmgValue 	= _pData.AD > m_dicShildDmg [SkillCommandType.AD_Shild] ? 
				m_dicShildDmg [SkillCommandType.AD_Shild] : _pData.AD;
			m_dicShildDmg [SkillCommandType.AD_Shild] 	-= dmgValue;

			if (m_dicShildDmg[SkillCommandType.AD_Shild] <= 0) {
				removeShild(SkillCommandType.AD_Shild);
				_pData.AD = 0;
			}else {
				_pData.AD -= dmgValue;
				if (_pData.AD < 0) {
					_pData.AD = 0;
				}
			}
			controller.set_StateImgEffect (StateTextType.Shield);
		}
		return _pData;
	}
	/// <summary>
	/// Same rule as checkADShild, applied to AP only.
	/// </summary>
	DamageData checkAPShild(DamageData _pData) {
		if (m_dicShildDmg.ContainsKey (SkillCommandType.AP_Shild)) {
			int dmgValue 	= _pData.AP > m_dicShildDmg [SkillCommandType.AP_Shild] ? 
				m_dicShildDmg[SkillCommandType.AP_Shild] : _pData.AP;
			m_dicShildDmg [SkillCommandType.AP_Shild] 	-= dmgValue;

			if (m_dicShildDmg[SkillCommandType.AP_Shild] <= 0) {
				removeShild(SkillCommandType.AP_Shild);
				_pData.AP = 0;
			}else {
                _pData.AP -= dmgValue;
				if (_pData.AP < 0) {
					_pData.AP = 0;
				}
			}	
			controller.set_StateImgEffect(StateTextType.Shield);
		}
		return _pData;
	}

	/// <summary>
	/// The order is Recovery_Shild, then the all-damage or boss pool, then the AD and AP pools.
	/// Each step is skipped once its part of the hit is already zero, so an earlier pool can leave
	/// a later one untouched.
	/// </summary>
	public DamageData getDamageData(DamageData _pData) {
		if (_pData.AD + _pData.AP > 0) {
            _pData = checkRecoveryShild(_pData);
        }

        if (_pData.AD + _pData.AP > 0) {
			_pData = checkAllDmgShild (_pData);
		}
		if (_pData.AD > 0) {
			_pData = checkADShild (_pData);
		}

		if (_pData.AP > 0) {
            _pData = checkAPShild(_pData);
        }
		return _pData;
	}

	/// <summary>
	/// A new type gets an effect and a pool. On a raid boss, every type except BossShield uses the
	/// raid boss shield effect and shows no HP bar. For an existing type, the amount is replaced
	/// only when the new one is larger, so reapplying a weaker shield changes nothing.
	/// </summary>
	public void update_ShildDamage(SkillCommandType _type, int _nShield, float _timeValue) {
		if (!m_dicEffectObj.ContainsKey (_type)) {
            if (controller.isRaidBoss && _type != SkillCommandType.BossShield) {
                m_dicEffectObj.Add(_type, EffectManager.instance.make_RaidBossAllShield(controller));
            }else {
                m_dicEffectObj.Add(_type, EffectManager.instance.make_SkCmdEffect(_type, controller, UnitEffPos.Bot));
                if (_type == SkillCommandType.AllDmg_Shild) {
                    controller.get_UnitEventHandler().setShildHpBar(true, _nShield);
                }else if(_type == SkillCommandType.BossShield) {
                    BattleManager.instance.setRaidBossShildHpBar(true, _nShield);
                }
            }
			m_dicShildDmg.Add (_type, _nShield);
		}else {
			if (m_dicShildDmg [_type] < _nShield) {
				m_dicShildDmg [_type] = _nShield;
				if (_type == SkillCommandType.AllDmg_Shild) {
					controller.get_UnitEventHandler().setShildHpBar(true, _nShield);
                }else if(_type == SkillCommandType.BossShield) {
                    BattleManager.instance.setRaidBossShildHpBar(true, _nShield);
                }
			}
		}	
	}
}
