/*
 * Holds one unit's combat stats and hit points for the battle code. set_UnitData copies the base
 * values from UnitData into working fields, and it must run before any stat is read or reset.
 * get_UnitData(StatType) serves the working values, while get_OriData reads the untouched base
 * values from UnitData. reset_InGameUnitData overwrites working values and recomputes each
 * dependent percentage value in the same step. Hit points change locally through damage and heal
 * calls, or are overwritten from raid and PvP packets, which also refresh the controller's HP
 * gauge.
 */
using UnityEngine;
using System.Collections.Generic;
using LostPolygon.SwiftShadows;

public class DataComponent : ComponentBase 
{
	/// <summary>
	/// Base stat source: get_OriData reads from it, and the other working fields start as copies of
	/// it.
	/// </summary>
	private UnitData m_UnitData;
	private UnitTableData m_UnitTable;
	private CharacterController m_CharCon;
	/// <summary>
	/// Collider radius in the unit's local scale, set once in init and returned for
	/// StatType.UnitRadius.
	/// </summary>
	private float m_nUnitRadius;
	/// <summary>
	/// Damage and healing keep this between 0 and max HP, but set_Hp, set_GuildRaidBossData and the
	/// packet handlers write it with no bounds check.
	/// </summary>
	private int m_nCurrentHp;
	private int m_nMaxHp;
	private float m_fMoveSpeed;
	private float m_fAttackDelay;
	private float m_fAttackSpeed;
	private float m_fAD;
	private float m_fAP;
	private float m_fAdDefence;
	private float m_fApDefence;
	private float m_fCri;
	private float m_fReduceAdDefence;
	private float m_fReduceApDefence;
	private float m_fAdAvoid;
	private float m_fApAvoid;
	private float m_fReflect;
	private float m_fLifeSteal;
	private int m_nRegenHp;
	private float m_fReduceDmg;

	/// <summary>
	/// Each Per field is derived from the matching base stat through UtilMain, so it must be
	/// recomputed whenever that stat changes.
	/// </summary>
	private float m_fAdDefencePer;
	private float m_fApDefencePer;
	private float m_fAdAvoidPer;
	private float m_fApAvoidPer;
	private float m_fReduceAdDefencePer;
	private float m_fReduceApDefencePer;
	private float m_fCriPer;
	/// <summary>
	/// Set to 1 by InitRound and raised by set_AddAtkCnt.
	/// </summary>
	private int m_nAtkCnt;
	/// <summary>
	/// Adds up positive damage passed to set_MinHp, including in UI battles where HP itself does
	/// not change; InitRound sets it back to 0.
	/// </summary>
	private int m_nTotalDmg;
	/// <summary>
	/// Last PvP total-damage value received, used to skip packets that report no new damage.
	/// </summary>
	private int m_nPvpTotalDmg;

	public DataComponent(ComponentController _con) : base(_con)
	{

	}

	private UnitData unitData
	{
		get
		{
			return m_UnitData;
		}
	}

	private UnitTableData unitTable
	{
		get
		{
			return m_UnitTable;
		}
	}

	private int MaxHp
	{
		get
		{
			return m_nMaxHp;
		}
		set
		{
			m_nMaxHp = value;
		}
	}

	private float AttackDelay
	{
		get
		{
			return m_fAttackDelay;
		}
		set
		{
			m_fAttackDelay = value;
		}
	}

	private float AttackSpeed
	{
		get
		{
			return m_fAttackSpeed;
		}
		set
		{
			m_fAttackSpeed = value;
		}
	}

	private float AD
	{
		get
		{
			return m_fAD;
		}
		set
		{
			m_fAD = value;
		}
	}

	private float AP
	{
		get
		{
			return m_fAP;
		}
		set
		{
			m_fAP = value;
		}
	}

	private float AdDefence
	{
		get
		{
			return m_fAdDefence;
		}
		set
		{
			m_fAdDefence = value;
		}
	}

	private float ApDefence
	{
		get
		{
			return m_fApDefence;
		}
		set
		{
			m_fApDefence = value;
		}
	}

	private float Cri
	{
		get
		{
			return m_fCri;
		}
		set
		{
			m_fCri = value;
		}
	}

	private float ReduceAdDefence
	{
		get
		{
			return m_fReduceAdDefence;
		}
		set
		{
			m_fReduceAdDefence = value;
		}
	}

	private float ReduceApDefence
	{
		get
		{
			return m_fReduceApDefence;
		}
		set
		{
			m_fReduceApDefence = value;
		}
	}

	private float AdAvoid
	{
		get
		{
			return m_fAdAvoid;
		}
		set
		{
			m_fAdAvoid = value;
		}
	}

	private float ApAvoid
	{
		get
		{
			return m_fApAvoid;
		}
		set
		{
			m_fApAvoid = value;
		}
	}

	private float Reflect
	{
		get
		{
			return m_fReflect;
		}
		set
		{
			m_fReflect = value;
		}
	}

	private float LifeSteal
	{
		get
		{
			return m_fLifeSteal;
		}
		set
		{
			m_fLifeSteal = value;
		}
	}

	private float ReduceDmg
	{
		get
		{
			return m_fReduceDmg;
		}
		set
		{
			m_fReduceDmg = value;
		}
	}

	private float AdDefencePer
	{
		get
		{
			return m_fAdDefencePer;
		}
		set
		{
			m_fAdDefencePer = value;
		}
	}

	private float ApDefencePer
	{
		get
		{
			return m_fApDefencePer;
		}
		set
		{
			m_fApDefencePer = value;
		}
	}

	private float AdAvoidPer
	{
		get
		{
			return m_fAdAvoidPer;
		}
		set
		{
			m_fAdAvoidPer = value;
		}
	}

	private float ApAvoidPer
	{
		get
		{
			return m_fApAvoidPer;
		}
		set
		{
			m_fApAvoidPer = value;
		}
	}

	private float ReduceAdDefencePer
	{
		get
		{
			return m_fReduceAdDefencePer;
		}
		set
		{
			m_fReduceAdDefencePer = value;
		}
	}

	private float ReduceApDefencePer
	{
		get
		{
			return m_fReduceApDefencePer;
		}
		set
		{
			m_fReduceApDefencePer = value;
		}
	}

	private float CriPer
	{
		get
		{
			return m_fCriPer;
		}
		set
		{
			m_fCriPer = value;
		}
	}

	private int RegenHp
	{
		get
		{
			return m_nRegenHp;
		}
		set
		{
			m_nRegenHp = value;
		}
	}

	public override void init()
	{
		comType = ComponentType.DataComponent;

		// Takes the first CharacterController and SwiftShadow found under the unit's object.
		var charcon = controller.get_Obj().GetComponentInChildren<CharacterController>();
		var s = controller.get_Obj().GetComponentInChildren<SwiftShadow>();
		// When a shadow exists and the controller is not directly under it, the controller is
		// copied onto the shadow's object, tagged by team, and the original is destroyed, so
		// m_CharCon always refers to the copy that is kept.
		if (s != null && charcon.transform.parent != s.transform)
		{
			m_CharCon = UtilMain.CopyCharacter(charcon, s.gameObject);
			m_CharCon.gameObject.tag = controller.get_TeamType() == TeamType.Hero ? TextData.HERO : TextData.MONSTER;
			GameObject.Destroy(charcon);
		}
		else
			m_CharCon = charcon;

		// Worked example: a radius of 0.5 on a unit with local x scale 2 gives a unit radius of 1.
		m_nUnitRadius = m_CharCon.radius * controller.get_transform.localScale.x;
		// All three components of the center are scaled by the y scale alone.
		controller.CenterAddPos = m_CharCon.center * controller.get_transform.localScale.y;
	}

	public override void destroy()
	{

	}

	public override void Update()
	{

	}
	/// <summary>
	/// Current HP is reset to full and ReduceDmg to 0, so calling this again in the middle of a
	/// fight restores a full, unmodified unit.
	/// </summary>
	public void set_UnitData(UnitData _unit, UnitTableData _table)
	{
		m_UnitData = _unit;
		m_UnitTable = _table;
		//hp
		m_nMaxHp = m_UnitData.maxHp;
		m_nCurrentHp = MaxHp;

		m_fMoveSpeed = m_UnitData.moveSpeed;
		m_fAttackDelay = unitData.attackDelay;
		m_fAttackSpeed = unitData.attackSpeed;
		m_fAD = m_UnitData.AD;
		m_fAP = m_UnitData.AP;
		m_fAdDefence = m_UnitData.AdDefence;
		m_fApDefence = m_UnitData.ApDefence;
		m_fCri = m_UnitData.cri;
		m_fReduceAdDefence = m_UnitData.reduceAdDefence;
		m_fReduceApDefence = m_UnitData.reduceApDefence;
		m_fAdAvoid = m_UnitData.adAvoid;
		m_fApAvoid = m_UnitData.apAvoid;
		m_fReflect = m_UnitData.reflectDamage;
		m_fLifeSteal = m_UnitData.lifeSteal;

		// The percentage values are computed after the base fields because they read those fields
		// through the properties.
		m_fAdDefencePer =  UtilMain.get_PerData(AdDefence);
		m_fApDefencePer = UtilMain.get_PerData(ApDefence);
		m_fAdAvoidPer = UtilMain.get_PerData(AdAvoid);
		m_fApAvoidPer = UtilMain.get_PerData(ApAvoid);
		m_fReduceAdDefencePer = UtilMain.get_ReducePerData(ReduceAdDefence);
		m_fReduceApDefencePer = UtilMain.get_ReducePerData(ReduceApDefence);
		m_fCriPer = UtilMain.get_PerData(Cri);
		RegenHp = m_UnitData.regenHp;
		ReduceDmg = 0;

	}

	/// <summary>
	/// Updates max HP in UnitData as well as locally; current HP is taken as given and is not
	/// limited to the new maximum.
	/// </summary>
	public void set_GuildRaidBossData(int _nMaxHP,int _nNowHP)
	{
		m_UnitData.setRaidBossHP(_nMaxHP);
		//피 세팅
		MaxHp =  _nMaxHP;
		m_nCurrentHp = _nNowHP;
	}

	/// <summary>
	/// Positive damage is always added to the running total. In a UI battle HP is left as it is. A
	/// negative value raises HP with no upper limit. Example: HP 30 with 50 damage gives -20, which
	/// becomes 0; the method returns 0 and the total grows by 50.
	/// </summary>
	public int set_MinHp(int _nDamage)
	{
		if (_nDamage > 0)
		{
			m_nTotalDmg += _nDamage;
		}
		if (BattleManager.instance.isUIBattle)
			return m_nCurrentHp;

		m_nCurrentHp -= _nDamage;
		if (m_nCurrentHp < 0)
			m_nCurrentHp = 0;
		
		return m_nCurrentHp;
	}

	/// <summary>
	/// Only the upper bound is applied. Example: max 100, current 90, add 25 gives 115, which
	/// becomes 100; a negative amount can push HP below 0.
	/// </summary>
	public int set_AddHp(int _nAdd)
	{
		m_nCurrentHp += _nAdd;
		if (m_nCurrentHp > m_nMaxHp)
			m_nCurrentHp = m_nMaxHp;
		return m_nCurrentHp;
	}

	public void set_AddAtkCnt(int nCnt)
	{
		m_nAtkCnt += nCnt;
	}

	public CharacterController get_CharacterCon()
	{
		return m_CharCon;
	}

	public UnitTableData get_UnitTable()
	{
		return unitTable;
	}
	public override UnitData get_UnitData()
	{
		return unitData;
	}

	//주의! 호출 시 드랍 아이템리스트가 초기화 된다.
	public List<GetItemData> get_DropItem()
	{
		// A copy is returned before the list is cleared, so the caller keeps the items while any
		// later call returns an empty list.
		var drop = new List<GetItemData>();
		drop.AddRange(unitData.dropItemDataList);
		unitData.dropItemDataList.Clear();
		return drop;
	}

	public override SubDamageData get_SubDamageData()
	{
		// Built from the working values, so any in-game changes made through reset_InGameUnitData
		// are included.
		return new SubDamageData(get_UnitData(StatType.ReduceAdDefence), get_UnitData(StatType.ReduceApDefence)
			, get_UnitData(StatType.AdAvoid), get_UnitData(StatType.ApAvoid),get_UnitData(StatType.Cri));
	}

	/// <summary>
	/// Ignores all in-game changes. ReduceDmg has a base of 0, and any type not listed, such as Hp,
	/// also returns 0.
	/// </summary>
	public override float get_OriData(StatType _type)
	{
		float fData = 0f;
		switch (_type)
		{
			case StatType.AD:
				fData = m_UnitData.AD;
				break;
			case StatType.AP:
				fData = m_UnitData.AP;
				break;
			case StatType.AdDefence:
				fData = m_UnitData.AdDefence;
				break;
			case StatType.ApDefence:
				fData = m_UnitData.ApDefence;
				break;
			case StatType.AttackSpeed:
				fData = m_UnitData.attackSpeed;
				break;
			case StatType.AttackDelay:
				fData = m_UnitData.attackDelay;
				break;
			case StatType.Cri:
				fData = m_UnitData.cri;
				break;
			case StatType.AdAvoid:
				fData = m_UnitData.adAvoid;
				break;
			case StatType.ApAvoid:
				fData = m_UnitData.apAvoid;
				break;
			case StatType.MoveSpeed:
				fData = m_UnitData.moveSpeed;
				break;
			case StatType.ReduceAdDefence:
				fData = m_UnitData.reduceAdDefence;
				break;
			case StatType.ReduceApDefence:
				fData = m_UnitData.reduceApDefence;
				break;
			case StatType.MaxHp:
				fData = m_UnitData.maxHp;
				break;
			case StatType.LifeSteal:
				fData = m_UnitData.lifeSteal;
				break;
			case StatType.Reflect:
				fData = m_UnitData.reflectDamage;
				break;
			case StatType.ReduceDmg:
				fData = 0;
				break;
		}
		return fData;
	}

	/// <summary>
	/// Returns working and live values; any type not listed returns 0.
	/// </summary>
	public override float get_UnitData(StatType type)
	{
		float fData = 0f;
		switch(type)
		{
			case StatType.AD:
				fData = AD;
				break;
			case StatType.AP:
				fData = AP;
				break;
			case StatType.AdDefence:
				fData = AdDefence;
				break;
			case StatType.ApDefence:
				fData = ApDefence;
				break;
			case StatType.AttackSpeed:
				fData = AttackSpeed;
				break;
			case StatType.MoveSpeed:
				fData = m_fMoveSpeed;
				break;
			case StatType.AttackDelay:
				fData = AttackDelay;
				break;
			case StatType.Hp:
				fData = m_nCurrentHp;
				break;
			case StatType.MaxHp:
				fData = m_nMaxHp;
				break;
			case StatType.Range:
				fData = unitData.attackRange;
				break;
			case StatType.AtkCount:
				fData = m_nAtkCnt;
				break;
			case StatType.ReduceAdDefence:
				fData = ReduceAdDefence;
				break;
			case StatType.ReduceApDefence:
				fData = ReduceApDefence;
				break;
			case StatType.AdAvoid:
				fData = AdAvoid;
				break;
			case StatType.ApAvoid:
				fData = ApAvoid;
				break;
			case StatType.Cri:
				fData = Cri;
				break;
			case StatType.MainSkillDelay:
				fData = unitData.mainSkillDelay;
				break;
			case StatType.LifeSteal:
				fData = LifeSteal;
				break;
			case StatType.Reflect:
				fData = Reflect;
				break;
			case StatType.AdDefencePer:
				fData = AdDefencePer;
				break;
			case StatType.ApDefencePer:
				fData = ApDefencePer;
				break;
			case StatType.AdAvoidPer:
				fData = AdAvoidPer;
				break;
			case StatType.ApAvoidPer:
				fData = ApAvoidPer;
				break;
			case StatType.ReduceAdDefencePer:
				fData = ReduceAdDefencePer;
				break;
			case StatType.ReduceApDefencePer:
				fData = ReduceApDefencePer;
				break;
			case StatType.CriPer:
				fData = CriPer;
				break;
			case StatType.RegenHp:
				fData = RegenHp;
				break;
			case StatType.UnitRadius:
				fData = m_nUnitRadius;
				break;
			case StatType.HpPer:
				// Example: 45 of 180 HP gives 25. With max HP 0, float division gives NaN or
				// infinity instead of throwing.
				fData = (float)m_nCurrentHp / (float)m_nMaxHp * 100f;
				break;
			case StatType.TotalDmg:
				fData = m_nTotalDmg;
				break;
			case StatType.StunUnitAdDmg:
				fData = m_UnitData.stunUnitAddDmg;
				break;
			case StatType.ReduceDmg:
				fData = ReduceDmg;
				break;
		}
		return fData;
	}

	/// <summary>
	/// Percentage stats are recomputed right after their base value is set, so the two always
	/// match. A MaxHp change does not touch current HP, and the value is truncated, so 150.9
	/// becomes 150.
	/// </summary>
	public void reset_InGameUnitData(StatType _statType, float _data)
	{
		switch(_statType)
		{
			case StatType.AD:
				AD = _data;
				break;
			case StatType.AP:
				AP = _data;
				break;
			case StatType.AdDefence:
				AdDefence = _data;
				AdDefencePer = UtilMain.get_PerData(AdDefence);
				break;
			case StatType.ApDefence:
				ApDefence = _data;
				ApDefencePer = UtilMain.get_PerData(ApDefence);
				break;
			case StatType.AttackSpeed:
				AttackSpeed = _data;

				// Attack speed is capped at 4000, and the delay derived from it by UnitData goes
				// through the AttackDelay case, which also passes the new delay to the controller.
				if(AttackSpeed > 4000f)
				{
					AttackSpeed = 4000f;
				}

				reset_InGameUnitData(StatType.AttackDelay, m_UnitData.get_AttackDelay(AttackSpeed));

				//공격력 딜레이도 같이 맞춘다.
				break;
			case StatType.AttackDelay:
				AttackDelay = _data;
				// Keeps the controller's own attack timing in line with the stored delay.
				controller.set_AttackDelay(AttackDelay);
				break;
			case StatType.Cri:
				Cri = _data;
				CriPer = UtilMain.get_PerData(Cri);
				break;
			case StatType.AdAvoid:
				AdAvoid = _data;
				AdAvoidPer = UtilMain.get_PerData(AdAvoid);
				break;
			case StatType.ApAvoid:
				ApAvoid = _data;
				ApAvoidPer = UtilMain.get_PerData(ApAvoid);
				break;
			case StatType.MoveSpeed:
				m_fMoveSpeed = _data;
				break;
			case StatType.ReduceAdDefence:
				ReduceAdDefence = _data;
				ReduceAdDefencePer = UtilMain.get_ReducePerData(ReduceAdDefence);
				break;
			case StatType.ReduceApDefence:
				ReduceApDefence = _data;
				ReduceApDefencePer = UtilMain.get_ReducePerData(ReduceApDefence);
				break;
			case StatType.MaxHp:
				MaxHp = (int)_data;
				break;
			case StatType.LifeSteal:
				LifeSteal = _data;
				break;
			case StatType.Reflect:
				Reflect = _data;
				break;
			case StatType.ReduceDmg:
				ReduceDmg = _data;
				break;

		}
	}

	/// <summary>
	/// Only the per-round counters reset here; HP and stats carry over between rounds.
	/// </summary>
	public override void InitRound()
	{
		m_nAtkCnt = 1;
		m_nTotalDmg = 0;
	}

	public void ReceiveRaidData(RaidPacketData data)
	{
		// The server value replaces local HP with no bounds check and no death handling.
		m_nCurrentHp = data.currentHp;
		//체력바 계산

		controller.Update_HpGauge(m_nCurrentHp);
	}

	public void ReceiveRaidBossData(RaidBossPacket data)
	{
		m_nCurrentHp = data.Hp;
		//체력바 계산
		controller.Update_HpGauge(m_nCurrentHp);
	}

	/// <summary>
	/// Same overwrite-and-refresh path as the raid packets, used for direct HP assignment.
	/// </summary>
	public void set_Hp(int _hp)
	{
		m_nCurrentHp = _hp;

		controller.Update_HpGauge(m_nCurrentHp);
	}

	public void ReceivePvpHpData(PvpEnemyInfoPacket data)
	{
		// The packet is ignored unless its damage total has changed, and HP is only rewritten if
		// it actually differs.
		if (m_nPvpTotalDmg != data.totalDmg)
		{
			m_nPvpTotalDmg = data.totalDmg;

			if (m_nCurrentHp != data.currentHp)
			{
				// Liveness is read before the HP overwrite, so set_UnitDie runs only when a living
				// unit drops to 0 or below. A unit that is already dead is not killed again.
				bool bLive = controller.check_UnitLive();

				m_nCurrentHp = data.currentHp;
				controller.Update_HpGauge(m_nCurrentHp);

				if (m_nCurrentHp <= 0 && bLive == true)
				{
					controller.set_UnitDie();
				}
			}
		}
	}

	
}
