/*
 * Tracks the timed stat modifiers on one unit and rebuilds the affected stat whenever one is added
 * or removed. It also keeps the lifetimes of a binding effect and a berserk effect. add_BuffData
 * either refreshes an existing Tower-type entry or appends a new BuffData whose removal callback
 * is destroy_Buff. Both adding and removing call reset_BuffData, which recomputes the stat from
 * the controller's original value and every matching entry still in the list. A per-skill-type
 * counter makes the registered icon callbacks fire only on the first entry of a type and when the
 * count drops to zero. init must run before any buff is added, because it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
public delegate void buffIconDel(BuffSkillType type);
public class BuffController : ComponentBase
{
	private List<BuffData> m_BuffList;
	private List<GameObject> m_pBerserkEffects;
	private float m_nBerserkTime;
	private GameObject m_pBindingEffect;
	private float m_fBindingTime;
	/// <summary>
	/// Make and destroy callbacks are added in pairs by set_BuffIconDel, so both lists always have
	/// the same length.
	/// </summary>
	private List<buffIconDel> make_BuffIconDelList = new List<buffIconDel>();
	private List<buffIconDel> destroy_BuffIconDelList = new List<buffIconDel>();
	/// <summary>
	/// Counts live entries per skill type, indexed by the integer value of BuffSkillType, so every
	/// type passed in must convert to an index below the array length.
	/// </summary>
	private int[] m_BuffEffectNum = new int[26];

	public BuffController(ComponentController _con)
		: base(_con)
	{
		m_State = CompState.Run;
	}

	private List<BuffData> buffList
	{
		get { return m_BuffList; }
		set { m_BuffList = value; }
	}

	public int[] buffEffectNum
	{
		get { return m_BuffEffectNum; }
		set { m_BuffEffectNum = value; }
	}

	/// <summary>
	/// Each call appends one pair; registering the same pair twice makes every icon event fire
	/// twice.
	/// </summary>
	public void set_BuffIconDel(buffIconDel _makeDel, buffIconDel _destroyDel)
	{
		make_BuffIconDelList.Add(_makeDel);
		destroy_BuffIconDelList.Add(_destroyDel);
	}

	public override void pauseUnit(bool bPause)
	{
		m_State = bPause ? CompState.Pause : CompState.Run;
	}

	/// <summary>
	/// The first call only creates the list and zeroed counters. Later calls send each existing
	/// entry through destroy_Buff, so counters drop back, destroy callbacks fire and the stats are
	/// recomputed.
	/// </summary>
	public override void init()
	{
		if(buffList != null)
		{
			// Walks backwards because destroy_Buff removes the entry from buffList.
			for(int i = buffList.Count - 1 ; i >= 0 ; i--)
			{
				destroy_Buff(buffList[i]);
			}
		}
		else
		{
			buffList = new List<BuffData>();
			buffEffectNum = new int[26];
			for(int i = 0 ; i < buffEffectNum.Length ; i++ )
				buffEffectNum[i] = 0;
		}

		comType = ComponentType.BuffControllerComponent;
	}

	/// <summary>
	/// Clears every entry except Stage-type ones and drops both effects, so stage-wide modifiers
	/// carry over into the next round.
	/// </summary>
	public override void InitRound()
	{
		if(buffList != null)
		{
			for(int i = buffList.Count - 1 ; i >= 0 ; i--)
			{
				if(buffList[i].buffType != BuffType.Stage)
				{
					destroy_Buff(buffList[i]);
				}
			}
		}
		removeBerserkEffect();
		removeBindingEffect();
	}

	public override void cleanUnit()
	{
		// Any value above zero but below the 0.1 threshold makes isBindingState false at once. The
		// next running Update that subtracts at least this much then brings it to zero and removes
		// the binding effect object.
		m_fBindingTime = 0.001f;
	}

	/// <summary>
	/// Removes only Buff-type entries and ends berserk; entries of every other BuffType stay and
	/// keep their stat effect.
	/// </summary>
	public void updateDispell()
	{
		if (buffList != null)
		{
			for (int i = buffList.Count - 1; i >= 0; --i)
			{
				if (buffList[i].buffType == BuffType.Buff)
				{
					destroy_Buff(buffList[i]);
				}
			}
			removeBerserkEffect();
		}
	}

	/// <summary>
	/// The effect object is created once, and the remaining time keeps the larger value. With 2.0
	/// left, a call with 1.5 keeps 2.0, while a call with 3.0 sets 3.0.
	/// </summary>
	public void addBindingEffect(float _nTime)
	{
		if (m_pBindingEffect == null)
		{
			m_pBindingEffect = EffectManager.instance.make_SkCmdEffect(SkillCommandType.Binding, controller, UnitEffPos.Ground);
			m_pBindingEffect.transform.localPosition = Vector3.zero;
			m_pBindingEffect.transform.localScale = Vector3.one;
		}
		if (m_fBindingTime < _nTime)
		{
			m_fBindingTime = _nTime;
		}
	}

	public bool isBindingState
	{
		// A remaining time of 0.1 or less already counts as not bound, even while the effect
		// object still exists.
		get { return m_fBindingTime > 0.1f; }
	}

	private void removeBindingEffect()
	{
		if (m_pBindingEffect != null)
		{
			GameObject.Destroy(m_pBindingEffect);
			m_pBindingEffect = null;
		}
		m_fBindingTime = 0.0f;
	}

	/// <summary>
	/// Unlike binding, the timer is overwritten rather than maxed: 3.0 followed by 1.0 leaves 1.0.
	/// </summary>
	public void addBerserkEffect(float _nTime)
	{
		if (m_pBerserkEffects == null || m_pBerserkEffects.Count == 0)
		{
			m_pBerserkEffects = EffectManager.instance.addBerserkEffect(controller);
		}
		m_nBerserkTime = _nTime;
	}
	private void removeBerserkEffect()
	{
		if (m_pBerserkEffects != null)
		{
			for (int i = m_pBerserkEffects.Count - 1; i >= 0; --i)
			{
				GameObject.Destroy(m_pBerserkEffects[i]);
			}
			m_pBerserkEffects = null;
		}
		m_nBerserkTime = 0.0f;
	}

	/// <summary>
	/// Icon make callbacks fire only when no entry of this skill type is counted yet, and they fire
	/// before the Tower check, so refreshing a tower buff never triggers them twice.
	/// </summary>
	public void add_BuffData(BuffSkillType _buffSkilltype, BuffType _bufftype, BuffStatType _buffStatType, float value, float endTime)
	{
		if (buffEffectNum[(int)_buffSkilltype] == 0)
		{
			for (int i = 0; i < make_BuffIconDelList.Count; ++i)
				make_BuffIconDelList[i](_buffSkilltype);
		}
		// Only a Tower-type entry of the same skill type is refreshed. Other types stack as
		// separate entries, and each one adds its value.
		int tempIndex = getTowerBuffIndex(_buffSkilltype);
		if (tempIndex >= 0)
		{//이미 타워 버프를 받고 있다. 시간만 증식 시킨다.
			// The refreshed entry keeps its value, so the counter and the stat stay unchanged and
			// no recompute is needed.
			buffList[tempIndex].updateSec = endTime;
		}
		else
		{
			buffEffectNum[(int)_buffSkilltype]++;
			buffList.Add(new BuffData(_buffSkilltype, _bufftype, _buffStatType, value, endTime, destroy_Buff));
			// Recompute after Add so the new entry's value is included.
			reset_BuffData(_buffSkilltype);
		}
	}

	public override void destroy()
	{
		removeBerserkEffect();
		removeBindingEffect();

		m_State = CompState.End;
	}

	/// <summary>
	/// Each BuffData gets this method as its callback, so expiry and forced removal follow the same
	/// path: decrement the counter, notify icons at zero or below, destroy the data, unlink it,
	/// then recompute.
	/// </summary>
	public void destroy_Buff(BuffData data)
	{
		BuffSkillType temp = data.buffSkillType;
		if (data == null)
			Debug.LogError("destroy_Buff Data is Null");
		
		buffEffectNum[(int)temp]--;
		
		if (buffEffectNum[(int)temp] <= 0)
		{
			for (int i = 0; i < destroy_BuffIconDelList.Count; ++i)
				destroy_BuffIconDelList[i](temp);
		}

		data.Destroy();

		buffList.Remove(data);

		// Runs after Remove so the removed entry's value no longer counts toward the stat.
		reset_BuffData(temp);
	}

	public override void Update()
	{
		// Nothing ticks outside battle or while paused, so buff and effect timers freeze in those
		// states.
		if (BattleManager.instance.isBattleState() && m_State == CompState.Run )
		{
			// Iterates backwards so an entry that removes itself during its own Update, through
			// its destroy_Buff callback, does not cause the next entry to be skipped.
			for(int i = buffList.Count - 1 ; i >= 0 ; i--)
			{
				buffList[i].Update();
			}

			if (m_fBindingTime > 0.0f)
			{
				m_fBindingTime -= Time.deltaTime;
				if (m_fBindingTime <= 0.0f)
				{
					removeBindingEffect();
				}
			}

			if (m_nBerserkTime > 0.0f)
			{
				m_nBerserkTime -= Time.deltaTime;
				if (m_nBerserkTime <= 0.0f)
				{
					removeBerserkEffect();
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds one stat from scratch, so repeated calls never compound. Attack speed sums all
	/// increase values as one percentage, then each decrease multiplies on its own: base 1.0 with
	/// ups of 20 and 30 gives 1.5, and one down of 20 gives 1.2. Other stats add the net flat
	/// amount first, then apply the net percentage: base 100, flat +10, Per +20 and Per −50 gives
	/// 110 × 0.7 = 77.
	/// </summary>
	private void reset_BuffData(BuffSkillType buffSkillType )
	{
		StatType tempStatType = get_StatType(buffSkillType);

		float reset_Data = controller.get_OriData(tempStatType);
		float originData = reset_Data;

		BuffSkillType tempAddBuff = get_AddBuffType(buffSkillType);
		BuffSkillType tempMinBuff = get_MinBuffType(buffSkillType);

		float averPer = 0.0f;
		float minusPer = 0.0f;
		float averAdd = 0.0f;
		float minusAdd = 0.0f;
		
		// This branch ignores BuffStatType, so every attack speed value is treated as a
		// percentage.
		if(buffSkillType == BuffSkillType.Buff_AttackSpeedUp || buffSkillType == BuffSkillType.Debuff_AttackSpeedDown )
		{
			for(int i = 0 ; i < buffList.Count ; i++)
			{
				if(buffList[i].buffSkillType == tempAddBuff )
				{
					averPer += buffList[i].buffValue;
				}
			}

			reset_Data = reset_Data + ((reset_Data * averPer) / 100.0f);

			for(int i = 0 ; i < buffList.Count ; i++)
			{
				if(buffList[i].buffSkillType == tempMinBuff )
				{
					reset_Data *= (100.0f - buffList[i].buffValue) / 100.0f;
				}
			}
		}
		else
		{
			for(int i = 0 ; i < buffList.Count ; i++)
			{
				// For these two stats every value is added flat, whatever its BuffStatType.
				if (tempStatType == StatType.LifeSteal ||
					tempStatType == StatType.ReduceDmg )
				{
					if (buffList[i].buffSkillType == tempAddBuff)
					{
						averAdd += buffList[i].buffValue;
					}
					else if (buffList[i].buffSkillType == tempMinBuff)
					{
						minusAdd += buffList[i].buffValue;
					}
				}
				else
				{
					if (buffList[i].buffSkillType == tempAddBuff)
					{
						if (buffList[i].buffStatType == BuffStatType.Per)
						{
							averPer += buffList[i].buffValue;
						}
						else
						{
							averAdd += buffList[i].buffValue;
						}
					}
					else if (buffList[i].buffSkillType == tempMinBuff)
					{
						if (buffList[i].buffStatType == BuffStatType.Per)
						{
							minusPer += buffList[i].buffValue;
						}
						else
						{
							minusAdd += buffList[i].buffValue;
						}
					}
				}
			}

			float finalAdd = averAdd - minusAdd;

			reset_Data = reset_Data + finalAdd;

			float finalPer = averPer - minusPer;

			if (finalPer > 0.0f)
			{
				reset_Data *= (finalPer + 100.0f)*0.01f;
			}
			else
			{
				// Clamping at −100 keeps the multiplier from going below zero; a net −150 yields
				// 0.
				if (-100.0f > finalPer)
					finalPer = -100.0f;
				reset_Data *= (100.0f + finalPer) * 0.01f;
			}
		}
		// The result replaces the in-game value of the mapped stat. A skill type with no mapping
		// sends StatType.None.
		controller.reset_InGameUnitData(tempStatType, reset_Data);
	}

	/// <summary>
	/// Increase and decrease variants map to the same stat. MaxHp, LifeSteal and ReduceDmg have
	/// only an increase variant, and any other type returns None.
	/// </summary>
	private StatType get_StatType(BuffSkillType buffType )
	{
		switch(buffType )
		{
		case BuffSkillType.Buff_AdUp : case BuffSkillType.Debuff_AdDown :
			return StatType.AD;
		case BuffSkillType.Buff_ApUp : case BuffSkillType.Debuff_ApDown :
			return StatType.AP;
		case BuffSkillType.Buff_AdDefenseUp : case BuffSkillType.Debuff_AdDefenseDown :
			return StatType.AdDefence;
		case BuffSkillType.Buff_ApDefenseUp : case BuffSkillType.Debuff_ApDefenseDown :
			return StatType.ApDefence;
		case BuffSkillType.Buff_AttackSpeedUp : case BuffSkillType.Debuff_AttackSpeedDown :
			return StatType.AttackSpeed;
		case BuffSkillType.Buff_CriUp : case BuffSkillType.Debuff_CriDown :
			return StatType.Cri;
		case BuffSkillType.Buff_AdAvoidUp : case BuffSkillType.Debuff_AdAvoidDown :
			return StatType.AdAvoid;
		case BuffSkillType.Buff_ApAvoidUp : case BuffSkillType.Debuff_ApAvoidDown :
			return StatType.ApAvoid;
		case BuffSkillType.Buff_MoveSpeedUp : case BuffSkillType.Debuff_MoveSpeedDown :
			return StatType.MoveSpeed;
		case BuffSkillType.Buff_ReduceAdDefUp : case BuffSkillType.Debuff_ReduceAdDefDown :
			return StatType.ReduceAdDefence;
		case BuffSkillType.Buff_ReduceApDefUp :	case BuffSkillType.Debuff_ReduceApDefDown :
			return StatType.ReduceApDefence;
		case BuffSkillType.Buff_MaxHpUp :
			return StatType.MaxHp;
		case BuffSkillType.Buff_LifeSteal:
			return StatType.LifeSteal;
		case BuffSkillType.Buff_ReduceDmg:
			return StatType.ReduceDmg;
		default :
			return StatType.None;
		}
	}

	/// <summary>
	/// Returns the increase variant of the pair the given type belongs to, or End for unmapped
	/// types.
	/// </summary>
	private BuffSkillType get_AddBuffType(BuffSkillType type )
	{
		switch(type)
		{
		case BuffSkillType.Buff_AdUp :case BuffSkillType.Debuff_AdDown :
			return BuffSkillType.Buff_AdUp;
		case BuffSkillType.Buff_ApUp :case BuffSkillType.Debuff_ApDown :
			return BuffSkillType.Buff_ApUp;
		case BuffSkillType.Buff_AdDefenseUp :case BuffSkillType.Debuff_AdDefenseDown :
			return BuffSkillType.Buff_AdDefenseUp;
		case BuffSkillType.Buff_ApDefenseUp :case BuffSkillType.Debuff_ApDefenseDown :
			return BuffSkillType.Buff_ApDefenseUp;
		case BuffSkillType.Buff_AttackSpeedUp :case BuffSkillType.Debuff_AttackSpeedDown :
			return BuffSkillType.Buff_AttackSpeedUp;
		case BuffSkillType.Buff_CriUp :case BuffSkillType.Debuff_CriDown :
			return BuffSkillType.Buff_CriUp;
		case BuffSkillType.Buff_AdAvoidUp :case BuffSkillType.Debuff_AdAvoidDown :
			return BuffSkillType.Buff_AdAvoidUp;
		case BuffSkillType.Buff_ApAvoidUp :case BuffSkillType.Debuff_ApAvoidDown :
			return BuffSkillType.Buff_ApAvoidUp;
		case BuffSkillType.Buff_MoveSpeedUp :case BuffSkillType.Debuff_MoveSpeedDown :
			return BuffSkillType.Buff_MoveSpeedUp;
		case BuffSkillType.Buff_ReduceAdDefUp : case BuffSkillType.Debuff_ReduceAdDefDown:
			return BuffSkillType.Buff_ReduceAdDefUp;
		case BuffSkillType.Buff_ReduceApDefUp : case BuffSkillType.Debuff_ReduceApDefDown:
			return BuffSkillType.Buff_ReduceApDefUp;
		case BuffSkillType.Buff_MaxHpUp:
			return BuffSkillType.Buff_MaxHpUp;
		case BuffSkillType.Buff_LifeSteal:
			return BuffSkillType.Buff_LifeSteal;
		case BuffSkillType.Buff_ReduceDmg:
			return BuffSkillType.Buff_ReduceDmg;
		default :
			return BuffSkillType.End;
		}
	}

	/// <summary>
	/// Returns the decrease variant of the pair. For the three types without one it returns None,
	/// so only entries of type None could count as decreases for them.
	/// </summary>
	private BuffSkillType get_MinBuffType(BuffSkillType type )
	{
		switch(type)
		{
		case BuffSkillType.Buff_AdUp :case BuffSkillType.Debuff_AdDown :
			return BuffSkillType.Debuff_AdDown;
		case BuffSkillType.Buff_ApUp :case BuffSkillType.Debuff_ApDown :
			return BuffSkillType.Debuff_ApDown;
		case BuffSkillType.Buff_AdDefenseUp :case BuffSkillType.Debuff_AdDefenseDown :
			return BuffSkillType.Debuff_AdDefenseDown;
		case BuffSkillType.Buff_ApDefenseUp :case BuffSkillType.Debuff_ApDefenseDown :
			return BuffSkillType.Debuff_ApDefenseDown;
		case BuffSkillType.Buff_AttackSpeedUp :case BuffSkillType.Debuff_AttackSpeedDown :
			return BuffSkillType.Debuff_AttackSpeedDown;
		case BuffSkillType.Buff_CriUp :case BuffSkillType.Debuff_CriDown :
			return BuffSkillType.Debuff_CriDown;
		case BuffSkillType.Buff_AdAvoidUp :case BuffSkillType.Debuff_AdAvoidDown :
			return BuffSkillType.Debuff_AdAvoidDown;
		case BuffSkillType.Buff_ApAvoidUp :case BuffSkillType.Debuff_ApAvoidDown :
			return BuffSkillType.Debuff_ApAvoidDown;
		case BuffSkillType.Buff_MoveSpeedUp :case BuffSkillType.Debuff_MoveSpeedDown :
			return BuffSkillType.Debuff_MoveSpeedDown;
		case BuffSkillType.Buff_ReduceAdDefUp : case BuffSkillType.Debuff_ReduceAdDefDown:
			return BuffSkillType.Debuff_ReduceAdDefDown;
		case BuffSkillType.Buff_ReduceApDefUp : case BuffSkillType.Debuff_ReduceApDefDown:
			return BuffSkillType.Debuff_ReduceApDefDown;
		case BuffSkillType.Buff_MaxHpUp:
			return BuffSkillType.None;
		case BuffSkillType.Buff_LifeSteal:
			return BuffSkillType.None;
		case BuffSkillType.Buff_ReduceDmg:
			return BuffSkillType.None;
		default :
			return BuffSkillType.End;
		}
	}

	/// <summary>
	/// Scans from the end, so the most recently added matching Tower entry wins; returns −1 when
	/// there is none.
	/// </summary>
	public int getTowerBuffIndex(BuffSkillType _buffSkillType)
	{
		for (int i = buffList.Count - 1; i >= 0; --i)
		{
			if (buffList[i].buffSkillType == _buffSkillType &&
				buffList[i].buffType == BuffType.Tower)
			{
				return i;
			}
		}
		return -1;
	}
}
