/*
 * Wraps one unit's GameObject and runs it as a set of component objects, one per ComponentType,
 * held in componentDic: data, animation, movement, attack, skill, buff, knockback and AI, plus
 * temporary effect components added during play. A unit is built in a fixed order: makeUnit takes
 * an object from the pool, initUnit creates the base components, init_Component(UNIT_OWNER)
 * initialises them and binds the UnitEventHandler, and only then is m_bUpdateOn set. Skill
 * commands arrive through eventDelegate and are routed to damage, heal, crowd-control, buff and
 * summon helpers. Most of these helpers pass through set_Damage and applyDamage, which apply
 * avoidance, shields, reflection, critical hits, defence, life steal, HP loss and death. Effect
 * components are never put into the dictionary directly: add_ComponentInGame and
 * remove_ComponentInGame queue changes in comChangeList, and Update applies them after every
 * component has been ticked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class ComponentController
{
    /// <summary>
    /// Set only by makeCopyUnit, to the whole-second part of the copy's run time; for example a run
    /// time of 7.9 stores 7.
    /// </summary>
    public int PvpCopyUnitSec = 0;

    /// <summary>
    /// Becomes true at the end of init_Component(UNIT_OWNER), once the event handler, HP bar and
    /// damage transforms are bound; it is exposed read-only through bInit.
    /// </summary>
    private bool m_bInit = false;
    /// <summary>
    /// Cleared while a unit is being built and by destroy_Unit, set once components are
    /// initialised, and toggled by pauseUnit; this class does not read it in Update, so callers are
    /// expected to check it.
    /// </summary>
    public  bool m_bUpdateOn = false;
	/// <summary>
	/// Number of outstanding skill-condition failures reported through set_SkillCondiFail; any
	/// value above zero blocks skills and movement through check_SkillCondi.
	/// </summary>
	int m_nSkillCondiFailCount = 0;

	GameObject m_pObj;
	Transform m_transform;
    /// <summary>
    /// Captured in init after makeUnit has applied any boss scale multiplier, so for a scaled boss
    /// it already includes the 1.3x or 2x factor.
    /// </summary>
    Vector3 m_oriScale;

	/// <summary>
	/// Centre effect transform taken from the event handler; also the fallback for m_DamageTextTr
	/// on non-raid-boss units.
	/// </summary>
	Transform m_centerTrans;

    public bool bFirstTeam 
    {
        set;
        get;
    }

    public bool bWait 
    {
        set;
        get;
    }

    /// <summary>
    /// Radii of the random offset that showDamage adds to hit effects: 4 for ordinary units and 10
    /// for raid bosses.
    /// </summary>
    private float DmgNorRan = 4f;
    private float DmgBossRan = 10f;

	/// <summary>
	/// m_centerAddPos is computed per unit in init_Component and used by get_ViewPortPos for
	/// monsters; CenterAddPos is a fixed public offset used by get_UnitCenterPos.
	/// </summary>
	private Vector3 m_centerAddPos;
	public Vector3 CenterAddPos = new Vector3(0f, 9f, 0f);

	/// <summary>
	/// Holds at most one component per type; it is null after destroy_Unit. check_Component,
	/// get_UnitData, check_UnitLive and the cooldown getters guard against null, but most other
	/// accessors index it directly.
	/// </summary>
	Dictionary<ComponentType,  ComponentBase> componentDic;

	/// <summary>
	/// Set by release_Component; once it is true, showDamage returns without spawning effects.
	/// </summary>
	public bool bDestroy = false;
	public bool bInit {
		get { return m_bInit; }
	}
	

	/// <summary>
	/// Assigned in init_Component(UNIT_OWNER); it decides how death and tombstone are handled and
	/// whether skill-failure UI is shown.
	/// </summary>
	UNIT_OWNER m_UnitOwner;
	public UNIT_OWNER unitOwnerType {
		get { return m_UnitOwner; }
	}	

	/// <summary>
	/// Set for summoned and copied units; get_unitOwner returns it so that cooldown orbs from kills
	/// go to the owner instead of the summon.
	/// </summary>
	ComponentController m_SummonOwner;
	public ComponentController summonOwner {
		get { return m_SummonOwner; }
	}

    /// <summary>
    /// For raid bosses, the world position of the HP bar; for other units, a local offset of (0,
    /// nav height, 0).
    /// </summary>
    Vector3 m_headPos;
	public Vector3 headPos {
		get { return m_headPos; }
	}
	
	/// <summary>
	/// Name of the shader currently applied, so set_ChangeShader can skip material swaps when the
	/// shader would not change.
	/// </summary>
	private string m_sCurrentShader = TextData.ShaderBase;
	
	/// <summary>
	/// Pending add and remove operations for components, applied and cleared at the end of Update.
	/// </summary>
	List<ComponentChangeClass> comChangeList;

	UnitEventHandler m_evtHandle;

	/// <summary>
	/// Reset to 0 in init; get_UniqueID hands out its value and then increments it, so the first
	/// call returns 0, the next 1, and so on.
	/// </summary>
	int m_nUniqueID;

	/// <summary>
	/// Start slot used to look up this unit's round start position in init_Round and
	/// set_changePosition; summons and copies use 0.
	/// </summary>
	int m_nStartPosIndex = 0;

	/// <summary>
	/// Created on the first call to any show_* line method and reused by all of them afterwards.
	/// </summary>
	TargetUnitLine m_pTargetLineRender;

	public int roundStartPos { 
		get { return m_nStartPosIndex; }
	}

	UnitAttackData m_pUnitAtkData;

	TeamType m_TeamType;

	/// <summary>
	/// Run-dust effect and its particle system are created lazily by showRunParticle and destroyed
	/// in destroy_Unit.
	/// </summary>
	GameObject m_RunDust = null;
	ParticleSystem m_runDustParticle = null;

	/// <summary>
	/// Shadow created in makeUnit for units not on the Monster team, and destroyed in destroy_Unit.
	/// </summary>
	GameObject m_HeroShadow = null;

	/// <summary>
	/// True when the table group type is RaidBoss. Such units show no Resist text, lose hit-checked
	/// skills, debuffs and interrupts, keep their object active at tombstone and use their own
	/// damage text transform.
	/// </summary>
	bool m_bRaidBossUnit = false;
	public bool isRaidBoss { 
		get { return m_bRaidBossUnit; }
	}

	/// <summary>
	/// Tower units do not turn toward their target, ignore buffs, debuffs and interrupts, and skip
	/// avoidance rolls.
	/// </summary>
	bool m_bTowerUnit = false;
	public bool isTowerUnit { 
		get { return m_bTowerUnit; }
	}

	/// <summary>
	/// True only when the most recent set_Stun call was for a plain Stun; set_Damage needs it for
	/// the attacker's StunUnitAdDmg bonus.
	/// </summary>
	bool m_bStunState = false;

	void makeUnit(TeamType _teamType, UnitData pData, Vector3 _startPos, Vector3 _targetPos, int _nStartPosIndex){
		m_bUpdateOn = false;
		m_nStartPosIndex = _nStartPosIndex;
		// The pooled object is chosen by asset ID; if the pool has none, makeUnit returns before
		// any component or field is set up.
		GameObject tempObj = UnitPoolManager.instance.getUnit(pData.assetID);
		if(tempObj == null)
			return;
        // 몬스터 1.1 스테이지 보스 몬스터
        if (pData.unitTableData.monGroupType == MonGroupType.StgBoss)
        {
            // Boss sizes are multiplied onto the pooled object's current local scale: a stage boss
            // at 1 becomes 1.3, world and real-raid bosses become 2. This happens before initUnit,
            // so the scaled value becomes m_oriScale.
            tempObj.transform.localScale = tempObj.transform.localScale * 1.3f;
        }
        else if (pData.unitTableData.monGroupType == MonGroupType.WorldBoss)
        {
            tempObj.transform.localScale = tempObj.transform.localScale * 2f;
        }
        else if (pData.unitTableData.monGroupType == MonGroupType.RealRaidBoss)
        {
            tempObj.transform.localScale = tempObj.transform.localScale * 2f;
        }

		// Monsters and heroes go under separate parent transforms held by UnitManager.
		tempObj.transform.parent = (_teamType == TeamType.Monster) ? UnitManager.instance.monsterParent : UnitManager.instance.heroParent;
		
		// initUnit places the transform before the NavMeshAgent below is enabled, so the agent
		// starts from the spawn point.
		initUnit(false, tempObj,_teamType,pData,_startPos,_targetPos);

		if(tempObj.GetComponent<NavMeshAgent>() != null){
			tempObj.GetComponent<NavMeshAgent>().enabled = true;
		}

		// Non-monster units get a shadow sized from the CharacterController radius times the
		// object's world x scale (radius 2 at scale 1.3 gives 2.6). Monsters whose group type
		// sorts at or below StgBoss instead get the shared monster texture.
		if(_teamType != TeamType.Monster){
			//히어로 유닛 그림자
			CharacterController cc = get_Obj().GetComponentInChildren<CharacterController>();
			m_HeroShadow = EffectManager.instance.make_HeroUnitEffect(this, cc.radius*tempObj.transform.lossyScale.x);
		} else if (pData.unitTableData.monGroupType <= MonGroupType.StgBoss) {// 몬스터 1.1 스테이지 보스 몬스터
			Texture texMain = Resources.Load(TextData.UnitTexMonsterName) as Texture;
			UtilMain.ChangeMaterialTexture(tempObj, TextData.UnitTexChangeName, texMain);
		}
		
	}

    /// <summary>
    /// Normal battle units: build, initialise as GameUnit, then turn updating on; the order matters
    /// because init_Component needs the components that makeUnit created.
    /// </summary>
    public void makePlayUnit(TeamType _teamType, UnitData pData, Vector3 _startPos, Vector3 _targetPos, int _nStartPosIndex) 
    {
		makeUnit(_teamType,pData,_startPos,_targetPos,_nStartPosIndex);
		init_Component(UNIT_OWNER.GameUnit);
		
		m_bUpdateOn = true;
	}

	/// <summary>
	/// A summon takes the Monster team if its owner is a monster and the Hero team otherwise,
	/// always starts at slot 0, and records the owner only after its components are initialised.
	/// </summary>
	public void makeSummonUnit(ComponentController _pOwner, UnitData pData, Vector3 _startPos, Vector3 _targetPos){
		TeamType teamType = (_pOwner.get_TeamType()== TeamType.Monster) ? TeamType.Monster : TeamType.Hero;
		makeUnit(teamType, pData, _startPos, _targetPos, 0);
		init_Component(UNIT_OWNER.SummonUnit);
		m_SummonOwner = _pOwner;
		
		m_bUpdateOn = true;
	}

	/// <summary>
	/// CopyComponent is added before init_Component so it is initialised with the base components;
	/// the owner is stored first so that component can see it.
	/// </summary>
	public void makeCopyUnit(ComponentController _pOwner, bool bHero, UnitData pData, Vector3 _startPos, Vector3 _targetPos, float _nRunTime){
		makeUnit(bHero ? TeamType.Hero : TeamType.Monster, pData, _startPos, _targetPos, 0);
		m_SummonOwner = _pOwner;
		add_Component(ComponentType.CopyComponent, new CopyComponent(this, _pOwner, _nRunTime));
		init_Component(UNIT_OWNER.CopyUnit);
		this.PvpCopyUnitSec = (int)_nRunTime;
		m_bUpdateOn = true;
	}

    /// <summary>
    /// 선택유닛 UI전용
    /// </summary>
	public void makeUIUnit(bool isUIView, GameObject tempObj, TeamType teamType, UnitData pData, Vector3 _startPos, Vector3 _targetPos)
    {
        initUnit(isUIView, tempObj, teamType, pData, _startPos, _targetPos);

        if (tempObj.GetComponent<NavMeshAgent>() != null)
        {
            tempObj.GetComponent<NavMeshAgent>().enabled = true;
        }        
        init_Component(UNIT_OWNER.GameUnit);
        m_bUpdateOn = true;
    }

	/// <summary>
	/// Starts with a fresh component dictionary and change queue, caches the transform and its
	/// scale, and places the object at pos.
	/// </summary>
	void init(GameObject _obj, Vector3 pos)
	{		
		m_nUniqueID = 0;
		
		componentDic = new Dictionary<ComponentType, ComponentBase>();
		comChangeList = new List<ComponentChangeClass>();
		
		m_pObj = _obj;		
		m_transform = m_pObj.transform;
		m_oriScale = m_transform.localScale;
		
		m_transform.position = pos;
	}
	
	/// <summary>
	/// Creates the base components. add_Component keeps the first component registered for a type,
	/// so each type here is created once. netUnitKey must already be set when a real-raid battle is
	/// initialising, because the AI choice below reads it.
	/// </summary>
	void initUnit(bool bUIUnit, GameObject _obj, TeamType _team, UnitData pData, Vector3 _startPos,Vector3 _targetPos){
		init(_obj, _startPos);

		m_bRaidBossUnit = pData.unitTableData.monGroupType == MonGroupType.RaidBoss;
		m_bTowerUnit = pData.unitTableData.monGroupType == MonGroupType.Tower;
		// Towers keep their spawn rotation; other units turn to face the target position.
		if(!m_bTowerUnit){
			m_transform.LookAt(_targetPos);
		}
		//data 초기화
		add_Component(ComponentType.DataComponent, new DataComponent( this ));
		add_Component(ComponentType.AniComponent, new AnimationComponent( this ));
		//move 초기화
        if (BattleManager.instance.isPvpBattle() && _team == TeamType.Monster && !ThreeBattleManager.instance.aiEnemy)
        {
			add_Component(ComponentType.MoveComponent, new MoveViwerComponent( this));
		}else{
        	add_Component(ComponentType.MoveComponent, new MoveComponent( this ));
		}

		//attack 초기화
		add_Component(ComponentType.AttackComponent, new AttackComponent( this ));
		//skill 초기화
        add_Component(ComponentType.SkillComponent, new SkillComponent(this));
        // BuffController 초기화
        add_Component(ComponentType.BuffControllerComponent, new BuffController(this));
        //knockBack 초기화
        add_Component(ComponentType.KnockBackComponent, new KnockBackComponent(this));
		//AI 초기화
        if (!bUIUnit)
        {
			// While a real-raid battle is initialising: the local player's hero gets the My raid
			// AI and other heroes the View AI; HeroAI units get the HeroAI type; everything else
			// gets the raid monster AI and the boss HP from RaidManager.
			if(BattleManager.instance.battleState == BattleState.InitRealRaidBattle){
                if (_team == TeamType.Hero)
                {
                    add_Component(ComponentType.AIComponent, new RaidHeroAIComponent(this, (RaidManager.instance.MyUnitIndex == netUnitKey) ? RaidAIType.My : RaidAIType.View));
                }
                else if (_team == TeamType.HeroAI)
                {
                    // Rewriting _team here means the tag and m_TeamType set below record HeroAI
                    // units as Hero.
                    _team = TeamType.Hero;
                    add_Component(ComponentType.AIComponent, new RaidHeroAIComponent(this, RaidAIType.HeroAI));
                }
                else {
					add_Component(ComponentType.AIComponent, new RaidMonAIComponent(this));
					pData.setRaidBossHP(RaidManager.instance.BossMaxHp);
                }
            }
            else if (BattleManager.instance.isPvpBattle() )
            {
                // The three-battle AI drives local heroes, and both sides when the enemy is AI;
                // otherwise opponents get the PvP AI component.
                if (_team == TeamType.Hero || ThreeBattleManager.instance.aiEnemy)
                {
					add_Component(ComponentType.AIComponent, new ThreeBattleAIComponent(this));
                }
                else
                {
                    add_Component(ComponentType.AIComponent, new PvpUnitAIComponent(this));
                }
            }
            else
            {
				add_Component(ComponentType.AIComponent, new AIComponent(this));
            }

		}else{
			add_Component(ComponentType.AIComponent, new UI_AIComponent( this ));
		}
        // Only the Hero team gets the HERO tag; every other team value, including an unconverted
        // HeroAI, is tagged MONSTER.
        _obj.tag = (_team == TeamType.Hero) ? TextData.HERO : TextData.MONSTER;
		
		m_TeamType = _team;

		
		((DataComponent) componentDic[ ComponentType.DataComponent ]).set_UnitData(pData, pData.unitTableData);
		
		((AIComponent) componentDic[ ComponentType.AIComponent ]).set_TargetPos(_targetPos);

	}
	
	/// <summary>
	/// Teardown order: reset the layer, stop updates, destroy every component, drop the dictionary,
	/// destroy the dust and shadow effects, and return the object to the pool. After this, the null
	/// guards make check_UnitLive false and get_UnitData return 0.
	/// </summary>
	public void destroy_Unit(){
		UtilMain.ChangeLayersRecursively(get_transform, TextData.DefaultLayer);
		m_bUpdateOn = false;
		release_Component();
		componentDic = null;
		
		if(m_RunDust != null) {
			GameObject.Destroy(m_RunDust);
			m_RunDust = null;
			m_runDustParticle = null;
		}
		if(m_HeroShadow != null){
			GameObject.Destroy(m_HeroShadow);
			m_HeroShadow = null;
		}
		
		UnitPoolManager.instance.releaseUnit(m_pObj);
	}

	public void release_IngameComponent(){
		// Queues removal of every type from InGameComponent up to but not including Max, so it
		// relies on effect types following InGameComponent in the enum. The removals take effect
		// at the next Update.
		for (ComponentType i = ComponentType.InGameComponent; i < ComponentType.Max; i++){
			remove_ComponentInGame(i);
		}
	}
	
	/// <summary>
	/// Per-round reset: calls InitRound on each current component; pending queued components are
	/// not included.
	/// </summary>
	public void init_Component(){
		foreach (KeyValuePair<ComponentType, ComponentBase> pair in componentDic)
        {            
			pair.Value.InitRound();
        }
	}

    /// <summary>
    /// Undying is released before the round reset so a revive effect does not carry into the next
    /// round. A living unit then walks to its slot at 1.5x move speed (10 becomes 15).
    /// </summary>
    public void init_Round(BattleRound _round)
    {
		if(check_Component(ComponentType.UndyingComponet)){
			((UndyingComponet) componentDic[ComponentType.UndyingComponet]).setRelease();
		}
		init_Component();  
        if (check_UnitLive())
        {
            set_Move(CastleManager.instance.getHeroStartPos(_round, m_nStartPosIndex), get_UnitData(StatType.MoveSpeed) * 1.5f);
            set_AIState(AIState.MovePoint);
            // In rounds 2 and 3 a survivor heals 5% of max HP (max 2000 heals 100) and gets a
            // 10-second cooldown change, the same sign a Reduce_CoolTime command passes.
            if (_round == BattleRound.Round2 || _round == BattleRound.Round3)
            {
                set_TapHeal((int)(get_UnitData(StatType.MaxHp) * 0.05f));
                add_SkillCoolTime(10f);
            }
        }
	}

	/// <summary>
	/// Sets both HP values to the same constant. When the open stage index shifted right 12 bits
	/// equals 7 (for example 0x7001 gives 7), the body texture is swapped for the one on
	/// RaidBossData.
	/// </summary>
	public void init_GuildRaidUnit(){
		((DataComponent) componentDic[ComponentType.DataComponent]).set_GuildRaidBossData(DefineClass.RaidBossHp, DefineClass.RaidBossHp);
		if(GuildManager.instance.guildRaidData.OpenStgIdx >>12 == 7){
			UtilMain.ChangeMaterialTexture(m_pObj,TextData.UnitMainText,get_Obj().GetComponent<RaidBossData>().JinTexture);
		}
	}

	/// <summary>
	/// Does anything only in the UI battle state: releases undying, resets components for the round
	/// and idles the unit.
	/// </summary>
	public void init_UIBattleUnit(){
		if(BattleManager.instance.battleState == BattleState.UIBattle){
            if (check_Component(ComponentType.UndyingComponet))
            {
                ((UndyingComponet)componentDic[ComponentType.UndyingComponet]).setRelease();
            }
            init_Component();  
            set_AIState(AIState.IDLE);
        }
	}

	/// <summary>
	/// Second build step. It caches the object's UnitEventHandler and UnitAttackData, calls init on
	/// every component, and registers eventDelegate as the skill-command callback. The handler is
	/// used without a null check, so the object must carry one.
	/// </summary>
	void init_Component(UNIT_OWNER _ownerType) {
		m_UnitOwner = _ownerType;

		m_evtHandle = m_pObj.GetComponent<UnitEventHandler>();
		m_pUnitAtkData = m_pObj.GetComponent<UnitAttackData>();
		
		foreach (KeyValuePair<ComponentType, ComponentBase> pair in componentDic)
        {            
			pair.Value.init();
        }
		
        m_evtHandle.setEventDel(eventDelegate);
		
		AttackType atkType =  get_UnitTable().attackType;
		// Regular monsters pass AttackType.Max to the HP bar instead of their table attack type.
		if(get_UnitTable().monGroupType == MonGroupType.Monster)
		{
			atkType = AttackType.Max;
		}
		m_evtHandle.initHp(get_TeamType() == TeamType.Hero, atkType, (int)get_UnitData(StatType.MaxHp));
		
		m_evtHandle.init_BuffIconCon(this);

		m_DamageEffectTr = m_evtHandle.damageEffTrans;
		m_centerTrans = m_evtHandle.centerEffTrans;

        // Raid bosses face forward, take head and centre positions from world transforms, prefer
        // RaidBossData's damage text transform (falling back to the effect transform), and hide
        // the normal HP bar.
        if (m_bRaidBossUnit)
        {
            get_transform.localRotation = Quaternion.identity;
			m_headPos = m_evtHandle.hpBarTransform.position;
			m_centerAddPos = m_evtHandle.centerEffTrans.position;
			m_DamageTextTr = get_Obj().GetComponent<RaidBossData>().DamageTextTrans;
            if (m_DamageTextTr == null) m_DamageTextTr = m_DamageEffectTr;
            m_evtHandle.hpHide(true);
        }
        else
        {
			m_headPos = new Vector3(0, get_NavHeight(), 0f);
			// Centre offset is 40% of nav height times world y scale: height 10 at scale 2 gives
			// 8.
			m_centerAddPos = new Vector3(0f, get_NavHeight() * 0.4f * get_transform.lossyScale.y, 0f);


			m_DamageTextTr = m_evtHandle.DamageTextTrans;
			if(m_DamageTextTr == null){
				m_DamageTextTr = m_centerTrans;
			}
        }
		
		// Set last, so bInit reports true only after every step above has run.
		m_bInit = true;
	}
	
	/// <summary>
	/// Failures nest: the UI flag is shown on the first failure and hidden only when the count
	/// returns to zero. For example, fail, fail, clear leaves a count of 1 and the flag still
	/// shown, so calls must be paired. Non-GameUnit owners are ignored.
	/// </summary>
	public  void set_SkillCondiFail(bool _bSkillCondiFail){
		if(this.unitOwnerType != UNIT_OWNER.GameUnit){
			return;
		}
		if(_bSkillCondiFail){
			if(m_nSkillCondiFailCount == 0){
				UIManager.instance.m_pGameUI.set_SkillCondiFailActive(true, this);
			}
			m_nSkillCondiFailCount++;
		}else{
			m_nSkillCondiFailCount--;
			if(m_nSkillCondiFailCount == 0){
				UIManager.instance.m_pGameUI.set_SkillCondiFailActive(false, this);
			}
		}
	}

	public bool check_SkillCondi(){
		if(m_nSkillCondiFailCount > 0){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Null-safe, so it can be called after destroy_Unit.
	/// </summary>
	public bool check_Component(ComponentType type){
		if(componentDic == null){
			return false;
		}
		if(componentDic.ContainsKey(type)){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Used only while a unit is being built: writes straight into the dictionary and silently
	/// keeps an existing component of the same type.
	/// </summary>
	void add_Component(ComponentType type, ComponentBase com)
	{
		if(check_Component(type)){
			return;
		}
		componentDic.Add(type, com);
	}
	
	/// <summary>
	/// The component is only queued. Checks made later in the same frame still see the old
	/// dictionary, so two stun commands in one frame both queue new components and the second
	/// replaces the first when Update applies them.
	/// </summary>
	public void add_ComponentInGame(ComponentBase com)
	{
		comChangeList.Add(new ComponentChangeClass(ComponentChangeType.Add, com));
	}
	
	/// <summary>
	/// Queues removal of the instance present right now. Update removes it only if the same
	/// uniqueID is still registered, so an add queued earlier in the same frame survives a later
	/// queued remove.
	/// </summary>
	public void remove_ComponentInGame(ComponentType type)
	{
		if(check_Component(type)){
			comChangeList.Add(new ComponentChangeClass(ComponentChangeType.Remove, componentDic[type]));
		}
	}
	
	/// <summary>
	/// Destroys every component, then clears the queue, so pending adds are dropped without being
	/// initialised.
	/// </summary>
	void release_Component(){
		bDestroy = true;
		foreach (KeyValuePair<ComponentType, ComponentBase> pair in componentDic)
        {
			pair.Value.destroy();
        }
		componentDic.Clear();
		comChangeList.Clear();
	}
	
    /// <summary>
    /// 스킬 면역
    /// </summary>
	bool check_SkillImmune(SkillCommandType _type){
		AIState aiState = get_AIState();

		switch(_type){
		case SkillCommandType.Fear:
		case SkillCommandType.Aggressive:
		case SkillCommandType.Traite:
			if(aiState == AIState.ChageMez){
				//천천히 받아들이기 상태입니다.
				return true;
			}
			break;
		}

		return false;
	}

	/// <summary>
	/// Zhonya and SPAWNCheck states make the unit unable to fight, which also makes it unbeatable
	/// and untargetable.
	/// </summary>
	public bool check_BattleImpossible(){
		if(get_AIState() == AIState.Zhonya || get_AIState() == AIState.SPAWNCheck){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True while any crowd-control component is present or the buff controller reports binding;
	/// set_CleanUnit uses this to decide whether to cleanse. It casts the buff controller without a
	/// check, so that component must exist.
	/// </summary>
	public bool check_NoControl(){
		//연쇄적인 AI 변경을 막기 위한 CC 체크
        if (check_Component(ComponentType.StunComponent) || check_Component(ComponentType.SilenceComponent) || check_Component(ComponentType.BlindComponent) ||
		   check_Component(ComponentType.MezComponent) || check_Component(ComponentType.AngryComponent)	||
		   check_Component(ComponentType.ChangeComponent) || check_Component(ComponentType.TimeBombComponent) ||
		   check_Component(ComponentType.InterruptComponent)||((BuffController)componentDic[ComponentType.BuffControllerComponent]).isBindingState)
        {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// In a three-user battle, the two main towers defer to ThreeBattleManager for invulnerability;
	/// other towers use only the checks above.
	/// </summary>
	public bool check_Unbeatable(){
		if(check_BattleImpossible() || componentDic.ContainsKey(ComponentType.UnbeatableComponent)){
			return true;
		}
		if(isTowerUnit && Main.instance.mainState == MainState.ThreeUserBattle){
			if(this == ThreeBattleManager.instance.myMainTower || this == ThreeBattleManager.instance.enemyMainTower){
				return ThreeBattleManager.instance.check_Unbeatable(get_TeamType());
			}
		}
		return false;
	}
	
	/// <summary>
	/// Called by UnitEventHandler for each skill entry aimed at this unit; _nSkIdx selects the
	/// entry in the command's list.
	/// </summary>
	void eventDelegate(UnitSkillCmdData cmd, int _nSkIdx)
	{
		SkillCommandType cmdType = cmd.unitSkillDataList[_nSkIdx].cmdType;

        // A unit at zero HP accepts only Revival; a unit with HP whose AI state is not alive
        // (spawning, tombstone and so on) ignores every command.
        if (get_UnitData(StatType.Hp) <= 0)
        {
            if (cmdType != SkillCommandType.Revival) return;
        }
        else if (!check_UnitLive())
        {
            return;
        }

        // use_Skill inverts m_bHeroSkill for a charmed caster, so that caster's commands are
        // judged as coming from the other side.
        bool isSameTeam = cmd.m_bHeroSkill == (get_TeamType() == TeamType.Hero);

        //면역 판정.
        if (!isSameTeam && !getSkillHit(cmd.unitSkillDataList[_nSkIdx]))
        {
            // An enemy command that fails the hit check shows Resist on ordinary units, but its
            // damage part still lands through set_Damage.
            if (!m_bTowerUnit && !m_bRaidBossUnit)
            {
                set_StateImgEffect(StateTextType.Resist);
            }
            set_Damage(cmd.unitSkillDataList[_nSkIdx]);
            return;
        }

        switch (cmdType)
        {
            case SkillCommandType.Damage:
            case SkillCommandType.Damage_Zone:
            case SkillCommandType.HpPerDmg:
            case SkillCommandType.Totem_Dmg:
				set_Damage(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Chain_Damage:
                set_ChainDamage(cmd.unitSkillDataList[_nSkIdx], cmd.boundCount);
                break;
            case SkillCommandType.Dot_Damage:
                add_Dot(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.AllDmgAllHeal:
                // Decided by the caster's actual team rather than the skill flag: allies are
                // healed by the damage value and others are damaged.
                if (cmd.con.get_TeamType() == get_TeamType())
                {
                    set_Heal(cmd.unitSkillDataList[_nSkIdx].get_Damage(), true, true);
                }
                else
                {
                    set_Damage(cmd.unitSkillDataList[_nSkIdx]);
                }
                break;
            case SkillCommandType.Heal:
			case SkillCommandType.Totem_Heal:
				set_Heal(cmd.unitSkillDataList[_nSkIdx].get_Damage(), true, true);
                break;
            case SkillCommandType.ChainHeal:
                {
                    // Each bounce removes 10% of the heal in integer maths: damage 500 with
                    // boundCount 3 gives 500*30/100 = 150, so 350 is healed; at 10 bounces the
                    // heal is 0 and set_Heal ignores it.
                    int nChaimHeal = cmd.unitSkillDataList[_nSkIdx].get_Damage() * (cmd.boundCount * 10) / 100;
                    set_Heal((cmd.unitSkillDataList[_nSkIdx].get_Damage() - nChaimHeal), true, true);
                }
                break;
            case SkillCommandType.Dot_Heal:
                add_DotHeal(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.KnockBack:
                {
                    Vector3 skillPos = cmd.skillPos;
                    // A knockback without an explicit origin pushes away from the caster's
                    // position.
                    if (skillPos == Vector3.zero)
                    {
                        skillPos = cmd.con.get_Pos();
                    }
                    set_KnockBack(cmd.unitSkillDataList[_nSkIdx], skillPos);
                }
                break;
            case SkillCommandType.Grab:
            case SkillCommandType.Push:
			case SkillCommandType.PushEndStun:
            case SkillCommandType.GrabStun:
            case SkillCommandType.GrabBinding:
                add_Interrupt(cmdType, cmd, cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Binding:
                set_Binding(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Fear:
            case SkillCommandType.Traite:
                add_Mez(cmd.con, cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Aggressive:
                add_Angry(cmd.con, cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Silence:
                add_Silence(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Stun:
            case SkillCommandType.Airborn:
            case SkillCommandType.Frozen:
            case SkillCommandType.AirbornStun:
                set_StunOrAirBone(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Blind:
                set_Blind(cmd.unitSkillDataList[_nSkIdx]);
                break;
			case SkillCommandType.NorAtkChange:
				set_norAtkChange(cmd.unitSkillDataList[_nSkIdx]);
				break;
            case SkillCommandType.Buff_Cri:
            case SkillCommandType.Buff_AtkSpeed:
            case SkillCommandType.Buff_Dodge:
            case SkillCommandType.Buff_Move:
            case SkillCommandType.Buff_MaxHp:
            case SkillCommandType.Buff_Atk:
            case SkillCommandType.Buff_Def:
            case SkillCommandType.Buff_AtkVamp:
            case SkillCommandType.Buff_Dual_AP:
            case SkillCommandType.Buff_Dual_Util:
            case SkillCommandType.Buff_ReduceDef:
            case SkillCommandType.Buff_Dual_AD:
			case SkillCommandType.buff_ReduceDmg:
                add_Buff(cmd.unitSkillDataList[_nSkIdx]);
                break;
			case SkillCommandType.Overheating:
				add_Buff(cmd.unitSkillDataList[_nSkIdx]);
				set_TextureChange(cmd.unitSkillDataList[_nSkIdx]);
				break;
            case SkillCommandType.Debuff_Cri:
            case SkillCommandType.Debuff_AtkSpeed:
            case SkillCommandType.Debuff_Dodge:
            case SkillCommandType.Debuff_Move:
            case SkillCommandType.Debuff_Atk:
            case SkillCommandType.Debuff_Def:
            case SkillCommandType.DeBuff_ReduceDef:
            case SkillCommandType.Totem_debuff:
			case SkillCommandType.Debuff_Dual:
			case SkillCommandType.Debuff_AtkMoveSpd:
                add_deBuff(cmd.con, cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.AD_Shild:
            case SkillCommandType.AP_Shild:
            case SkillCommandType.AllDmg_Shild:
            case SkillCommandType.Recovery_Shild:
                add_Shild(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.AntiMagic_Shild:
                add_antiMagicShild(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Return_Dmg:
                add_returnDamage(cmd.unitSkillDataList[_nSkIdx]);
                break;
			case SkillCommandType.Unbeatable_Gold:
			case SkillCommandType.Unbeatable_Shild:
				set_StateImgEffect(StateTextType.Unbeatable);
				set_Heal(cmd.unitSkillDataList[_nSkIdx].get_Damage(), true, true);
                add_Unbeatable(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.immolation:
                add_Immolation(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Hax:
                add_ChangeUnit(cmd.unitSkillDataList[_nSkIdx], ChangeType.Frog);
                break;
            case SkillCommandType.Copy:
                set_CopyUnit(cmd.skillPos ,cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Summon:
			case SkillCommandType.Summon_RaidMap:
			case SkillCommandType.Summon_Various:                
                // Calls the UnitSkillData overload on this unit, the command's receiver, which
                // forwards the summon to BattleManager with this unit as source.
                makeSummonUnit(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.DuranSatellite:
                add_Satellite(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Change_Pos:                
                set_changePosition(cmd.m_bHeroSkill, cmd.unitSkillDataList[_nSkIdx]);
                break;

            case SkillCommandType.Reduce_CoolTime:
            case SkillCommandType.Add_CoolTime:
                set_StateImgEffect(cmdType == SkillCommandType.Reduce_CoolTime ? StateTextType.Reduce_CoolTime: StateTextType.Add_CoolTime);
                add_SkillCoolTime(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Revival:
                set_SelfRevial(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Berserk:
                set_Berserk(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Dispel:
                set_Damage(cmd.unitSkillDataList[_nSkIdx]);
                set_Dispell();
                break;
            case SkillCommandType.Zhonya:
                // On the caster, Zhonya applies its texture state; on enemies it taunts them onto
                // the caster; allies other than the caster are unaffected.
                if(cmd.con == this){
                    setZhonya(cmd.unitSkillDataList[_nSkIdx]);
                }else if(cmd.con.get_TeamType() != get_TeamType()){
                    add_Angry(cmd.con, cmd.unitSkillDataList[_nSkIdx]);
                }
                break;
            case SkillCommandType.Petrifying:
                set_Damage(cmd.unitSkillDataList[_nSkIdx]);
                setPetrifying(cmd.unitSkillDataList[_nSkIdx]);
                break;
            case SkillCommandType.Invisibility:
                set_StateImgEffect(StateTextType.Invisibility);
                add_InvisibleBuff(cmd.unitSkillDataList[_nSkIdx] );
                break;
            case SkillCommandType.BossShield:
                add_Shild(cmd.unitSkillDataList[_nSkIdx]);
                set_TextureChange(cmd.unitSkillDataList[_nSkIdx]);
                break;
			case SkillCommandType.Clean:
			case SkillCommandType.Totem_Clean:
				set_CleanUnit(cmd.unitSkillDataList[_nSkIdx]);
				break;
			case SkillCommandType.DmgAfterSec:
				add_TimeBombController(cmd.unitSkillDataList[_nSkIdx]);
				break;
			case SkillCommandType.Share_Damage:
				add_ShareShield(cmd.unitSkillDataList[_nSkIdx]);
				break;
			case SkillCommandType.Buff_EnemyKillApUp:
				// The presence check sees only applied components, so two such commands in one
				// frame both queue and the later replaces the earlier.
				if(!check_Component(ComponentType.EnemyKillGiantComponet)){
					add_ComponentInGame(new EnemyKillGiantComponet(this, cmd.unitSkillDataList[_nSkIdx].damageType, cmd.unitSkillDataList[_nSkIdx].get_SkillValue(1), cmd.unitSkillDataList[_nSkIdx].get_SkillValue(2)));
				}
				break;
			case SkillCommandType.Aggressive_ReduceDmg:
				// Taunts the whole enemy team onto this unit, then grants the damage-reduction
				// buff through the buff_ReduceDmg branch.
				UnitManager.instance.setEnemyTeamAllAngry(this, cmd.unitSkillDataList[_nSkIdx].timeValue);
				add_Buff(cmd.unitSkillDataList[_nSkIdx]);
				break;
            default:
                break;
        }
	}

	bool getSkillHit(UnitSkillData _pData){
		// The command's enum value indexes DefineClass.gSkillTypeHitCheck; only entries equal to 1
		// are subject to immunity and chance checks, and values beyond the table always hit.
		int nSkillType = (int)_pData.cmdType;
		//면역을 체크할 디버프 관련 타입인지 확인.
        if (nSkillType < DefineClass.gSkillTypeHitCheck.Length && DefineClass.gSkillTypeHitCheck[nSkillType] == 1)
        {
			//타워, 보스몬스터 면역
			if(check_Unbeatable() || m_bRaidBossUnit || m_bTowerUnit){
				// Unbeatable units, raid bosses and towers resist every hit-checked command.
				return false;
			}
			//유닛 별 상성.
			if(get_UnitTable().aiCCType != AICCType.None){
				// Per-unit resistances from the table: Stun-type units resist Stun, AngryBlind
				// units resist Blind and Aggressive, FearTraite units resist Fear and Traite.
				switch(get_UnitTable().aiCCType){
				case AICCType.Stun:
					if(nSkillType == (int)SkillCommandType.Stun){
						return false;
					}
					break;
				case AICCType.AngryBlind:
					if(nSkillType == (int)SkillCommandType.Blind || nSkillType == (int)SkillCommandType.Aggressive){
						return false;
					}
					break;
				case AICCType.FearTraite:
					if((int)SkillCommandType.Traite == nSkillType || (int)SkillCommandType.Fear == nSkillType){
						return false;
					}
					break;
				}
			}
			//확률 체크.
			return _pData.checkSkillHit(get_UnitData().level);
		}


		// Commands not flagged in the table always hit.
		return true;
	}

	
    public void set_Heal(int _addHpNum, bool _bEffRun, bool _bShowNumText)
    {
        // Dead units and zero amounts are ignored before any effect or number is shown.
        if (!check_UnitLive() || _addHpNum == 0)
        {
			return;
		}

        if (_bEffRun)
        {			
			EffectManager.instance.make_SkCmdEffect(SkillCommandType.Heal, this);
		}

		if(_bShowNumText){
			// The number appears at a random point within 5 units of the damage-text transform.
			EffectManager.instance.showHitDamageEffect(m_DamageTextTr.position + UnityEngine.Random.insideUnitSphere * 5, false, _addHpNum, false, true, false);
		}
		
		// 히어로 회복
		if(Main.instance.mainState == MainState.ThreeUserBattle){
			// In three-user battles a heal offsets this unit's accumulated network damage: 300
			// already counted minus a 50 heal leaves 250.
			netDamage -= _addHpNum;
		}
		
        // HP changes locally outside PvP, against an AI enemy, or on the Hero team; heals on
        // remote PvP opponents only adjust netDamage and effects here.
        if (!BattleManager.instance.isPvpBattle() || ThreeBattleManager.instance.aiEnemy || m_TeamType == TeamType.Hero)
        {
			//히어로 회복
			set_AddHp(_addHpNum);
			Update_HpGauge();
		}
	}
	
	/// <summary>
	/// Shows its own number and tap-heal effect, then heals with standard effects off so nothing is
	/// displayed twice.
	/// </summary>
	public void set_TapHeal(float nHeal)
	{
		EffectManager.instance.showHitDamageEffect(m_DamageTextTr.position + UnityEngine.Random.insideUnitSphere * 5, false, (int)nHeal, false, true, false);
		GameObject.Instantiate(EffectManager.instance.getEffect(TextData.HitEffectPath(false, EffectManager.Tap_Heal)), m_DamageEffectTr.position + UnityEngine.Random.insideUnitSphere * 5 , Quaternion.identity);
		
		set_Heal((int)nHeal, false, false);
	}

    /// <summary>
    /// Optionally heals by the skill's damage value, then cleanses.
    /// </summary>
    private void set_CleanUnit(UnitSkillData _pData)
    {
        if (_pData.isDmgHeal)
        {
            set_Heal(_pData.get_Damage(), true, true);
        }


        //클린 유닛
        set_CleanUnit();
    }

    /// <summary>
    /// Cleanses only when check_NoControl finds a crowd-control state; each component's cleanUnit
    /// decides for itself whether to end.
    /// </summary>
    public void set_CleanUnit(){
		if(check_NoControl()){
			EffectManager.instance.make_SkCmdEffect(SkillCommandType.Clean, this, UnitEffPos.Head);
			//데미지 스킬이 아닌 클린의 경우 따로 처리
			foreach (KeyValuePair<ComponentType, ComponentBase> kp in componentDic) {
				kp.Value.cleanUnit();
			}
        }
	}

	public void add_TimeBombController(UnitSkillData _pData)
	{
		//시한폭탄
		if (_pData.damageData != null)
		{
			// Time bombs are queued only when the skill carries damage data.
			add_ComponentInGame(new TimeBombComponent(this, _pData));
		}
	}

    /// <summary>
    /// Damage lands first; the knockback runs only if a KnockBackComponent is registered.
    /// </summary>
    void set_KnockBack(UnitSkillData _pData, Vector3 _dmgPos){
        set_Damage(_pData);
		if(check_Component(ComponentType.KnockBackComponent)){
			KnockBackComponent kc = (KnockBackComponent) componentDic[ComponentType.KnockBackComponent];
			kc.set_KnockBack(_dmgPos);
		}
    }
	
	void set_StunOrAirBone(UnitSkillData _pData)
	{
		set_Damage(_pData);
		set_StunOrAirBone(_pData.cmdType, _pData.timeValue);
	}

	/// <summary>
	/// Immunity and anti-magic are checked before any stun is applied. An existing StunComponent is
	/// updated in place; otherwise a new one is queued.
	/// </summary>
	public void set_StunOrAirBone(SkillCommandType _cmdType, float _nTime)
	{
		if(true == check_SkillImmune(_cmdType))
		{
			return;
		}

		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		// AirbornStun applies both Airborn and Stun with the same duration, to the existing
		// component or to a new one before it is queued.
		if(_cmdType == SkillCommandType.AirbornStun)
		{
			if(componentDic.ContainsKey(ComponentType.StunComponent))
			{                
				StunComponent sc = ((StunComponent)componentDic[ComponentType.StunComponent]);
				sc.applyCommand(SkillCommandType.Airborn, _nTime);
				sc.applyCommand(SkillCommandType.Stun, _nTime);                
			}
			else {
				StunComponent sc = new StunComponent(this, SkillCommandType.Airborn, _nTime);
				sc.applyCommand(SkillCommandType.Stun, _nTime);
				add_ComponentInGame(sc);
			}
		}else{
			if(componentDic.ContainsKey(ComponentType.StunComponent))
			{
				StunComponent sc = ((StunComponent)componentDic[ComponentType.StunComponent]);
				sc.applyCommand(_cmdType, _nTime);
			}
			else
			{
				add_ComponentInGame(new StunComponent(this, _cmdType, _nTime));
			}
		}
	}
	
	void set_Blind(UnitSkillData _pData)
	{
		// Damage is applied before the immunity and anti-magic checks, so a resisted blind still
		// deals its damage.
		set_Damage(_pData);

		if(true == check_SkillImmune(_pData.cmdType))
		{
			return;
		}

		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		set_StateImgEffect(StateTextType.Blind);
		
		if(componentDic.ContainsKey(ComponentType.BlindComponent))
		{
			BlindComponent blindCom = ((BlindComponent)componentDic[ComponentType.BlindComponent]);
			// An existing blind has its end time reset to the new duration instead of stacking.
			blindCom.reset_EndTime(_pData.timeValue);
		}
		else
		{
			add_ComponentInGame(new BlindComponent(this, _pData.timeValue));
		}
		
	}
	
    /// <summary>
    /// Re-applying the same mez type only refreshes its timer. A different type first removes any
    /// taunt, since taunt and mez exclude each other, and the newly queued mez then replaces the
    /// old one when Update runs.
    /// </summary>
    public void addMez(MezType mezType, float _nTime, ComponentController _skillOwner)
	{
		switch(mezType){
		case MezType.Charm:
			set_StateImgEffect(StateTextType.Charm);
			break;
		}

		MezComponent mc;
		if(componentDic.ContainsKey(ComponentType.MezComponent))
		{
			mc = ((MezComponent)componentDic[ComponentType.MezComponent]);
			if(mc.mezType == mezType)
			{
				mc.reset_EndTime(_nTime);
				return;
			}
		}

		if(check_Component(ComponentType.AngryComponent)){
			remove_ComponentInGame(ComponentType.AngryComponent);
		}
		
        add_ComponentInGame(make_MadgeCom(_skillOwner, mezType, _nTime));
	}
	
	/// <summary>
	/// Damage, immunity, anti-magic and petrification checks come first; Fear maps to the Fear mez
	/// and Traite to Charm, and any other command returns without effect.
	/// </summary>
	void add_Mez(ComponentController _skillOwner, UnitSkillData _pSkillData)
	{
		set_Damage(_pSkillData);

		if(true == check_SkillImmune(_pSkillData.cmdType))
		{
			return;
		}
		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		if(isPetrifyingState){
			return;
		}

		MezType tempMezType = MezType.None;
		switch(_pSkillData.cmdType)
		{
		case SkillCommandType.Fear:
            tempMezType = MezType.Fear;
            break;

        case SkillCommandType.Traite:
            tempMezType = MezType.Charm;
            break;
		default :
			return;
		}
		addMez(tempMezType, _pSkillData.timeValue, _skillOwner);
	}
	
    /// <summary>
    /// Only Fear and Charm have components; any other type yields null.
    /// </summary>
    ComponentBase make_MadgeCom(ComponentController _skillOwner, MezType _mezType, float _timeValue)
	{
        switch (_mezType)
		{
        case MezType.Fear:
			return new FearComponent( this, _timeValue );

        case MezType.Charm:
			return new CharmComponent(this, _timeValue);
        }

        return null;
    }
    
    void add_Angry(ComponentController _skillOwner, UnitSkillData _pSkillData)
	{
		set_Damage(_pSkillData);
		add_Angry(_skillOwner, _pSkillData.timeValue);
	}

    /// <summary>
    /// A taunt removes any mez and refreshes an existing AngryComponent through update_Angry
    /// instead of replacing it.
    /// </summary>
    public void add_Angry(ComponentController _skillOwner, float _nTime)
	{
		set_StateImgEffect(StateTextType.Angry);
		
		if(check_Component(ComponentType.MezComponent))
		{
			remove_ComponentInGame(ComponentType.MezComponent);
		}

		if(componentDic.ContainsKey(ComponentType.AngryComponent))
		{
			AngryComponent angryCom = ((AngryComponent)componentDic[ComponentType.AngryComponent]);
			angryCom.update_Angry(_skillOwner, _nTime);
		}
		else
		{
			add_ComponentInGame(new AngryComponent(this, _skillOwner, _nTime));
		}

		// 레이드 타겟 지정 서버에서
		if(Main.instance.mainState == MainState.RealRaid &&
			get_TeamType() == TeamType.Monster &&
			_skillOwner.netUnitKey == RaidManager.instance.MyUnitIndex){
			NetSockets.instance.RaidBossTargetChange(_nTime);
		}
	}
	
    public void set_AngryTarget(ComponentController _pCon)
    {
        // Passing null clears the angry flag but leaves the current target unchanged.
        if (_pCon != null)
        {
            ((AIComponent)componentDic[ComponentType.AIComponent]).set_TargetUnit(_pCon);
        }
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_bAngry(_pCon == null ? false : true);
    }

    public void set_Target(ComponentController _pCon)
    {
        // Ignored while taunted, so a taunt's forced target cannot be overwritten by normal
        // retargeting.
        if (_pCon != null && !isAngry())
        {
            ((AIComponent)componentDic[ComponentType.AIComponent]).set_TargetUnit(_pCon);
        }
    }

    public void set_RaidBossTarget(ComponentController _pCon)
    {
        // The cast only succeeds when the AI component is a RaidMonAIComponent, that is, on raid
        // monsters.
        if (_pCon != null)
        {
            ((RaidMonAIComponent)componentDic[ComponentType.AIComponent]).set_RaidBossTarget(_pCon);
        }
    }

    public bool isAngry(){
        return ((AIComponent)componentDic[ComponentType.AIComponent]).get_bAngry();
    }

    public void find_Target()
    {
        ((AIComponent)componentDic[ComponentType.AIComponent]).find_Target();
    }

    private void add_Shild(UnitSkillData _pData)
    {
		add_Shield(_pData.cmdType, _pData.shildDamage, _pData.timeValue);
    }

	/// <summary>
	/// All shield types share one DamageShildComponent; a later shield is merged into it with its
	/// own command type, amount and duration.
	/// </summary>
	public void add_Shield(SkillCommandType _type, int _nShield, float _timeValue){
		if(componentDic.ContainsKey(ComponentType.DamageShildComponent))
		{
			DamageShildComponent shildCom = ((DamageShildComponent)componentDic[ComponentType.DamageShildComponent]);
			shildCom.update_ShildDamage(_type, _nShield, _timeValue);
		}
		else
		{
			add_ComponentInGame(new DamageShildComponent(this, _type, _nShield, _timeValue));
		}
	}

    /// <summary>
    /// 보스 쉴드가 남아있다면 남아 있는 보스 쉴드 량이 잘못 된 후폭풍 방지 삭제
    /// </summary>
    public void remove_BossShield()
    {
        // Defers to TextureChangeComponent, which holds the boss shield state.
        if(componentDic.ContainsKey(ComponentType.TextureChangeComponent))
        {
            TextureChangeComponent texCom = ((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]);
            if (texCom != null)
            {
                texCom.removeBossShield();
            }
        }
    }

	/// <summary>
	/// Later share-shield commands update the existing component with the new skill data.
	/// </summary>
	private void add_ShareShield(UnitSkillData _pData){
		if(componentDic.ContainsKey(ComponentType.ShareShieldComponent))
		{
			ShareShieldComponent shildCom = ((ShareShieldComponent)componentDic[ComponentType.ShareShieldComponent]);
			shildCom.update_Shild(_pData);
		}
		else
		{
			add_ComponentInGame(new ShareShieldComponent(this, _pData));
		}
	}
    
    /// <summary>
    /// Optionally heals by the skill's damage value, then starts or extends the anti-magic window
    /// that makes CC helpers show Resist.
    /// </summary>
    void add_antiMagicShild(UnitSkillData _pData)
    {
        if (_pData.isDmgHeal)
        {
            set_Heal(_pData.get_Damage(), true, true);
        }
        
        //마법방어막
        if (componentDic.ContainsKey(ComponentType.AntiMagicComponent))
        {
            AntiMagicComponent antiMagicCom = ((AntiMagicComponent)componentDic[ComponentType.AntiMagicComponent]);
            antiMagicCom.update_Shild(_pData.timeValue);
        }
        else
        {
            add_ComponentInGame(new AntiMagicComponent(this, _pData.timeValue));
        }
    }

    /// <summary>
    /// Each command queues a new component, and Update replaces any existing one, so only the
    /// latest return-damage effect stays.
    /// </summary>
    void add_returnDamage(UnitSkillData _pData)
    {
        //반사 데미지 범프리스트
        add_ComponentInGame(new ReturnDamageComponent(this, _pData.timeValue, _pData.get_SkillValue(1)));
    }

    /// <summary>
    /// Both variants queue the unbeatable component; only the Gold variant also changes the
    /// texture.
    /// </summary>
    void add_Unbeatable(UnitSkillData _pData)
    {
        add_ComponentInGame(new UnbeatableShildComponent(this, _pData.cmdType, _pData.timeValue));

		if(_pData.cmdType == SkillCommandType.Unbeatable_Gold){
			set_TextureChange(_pData);
		}
    }
    
    /// <summary>
    /// Both calls below pass the Berserk command itself, so the debuff and buff helpers take their
    /// Berserk branches; their effects are not affected by the false show-text flag.
    /// </summary>
    void set_Berserk(UnitSkillData _pData)
    {
		set_StateImgEffect(StateTextType.Berserk);
		//받는 방어력 50% ↓
		add_deBuff(null, _pData, false);
        // 자신 공격속도 30%up, 이동속도 20% up
        add_Buff(_pData, false);
        // 다른 유닛 2초간 잡자는 이펙트만
        ((BuffController)componentDic[ComponentType.BuffControllerComponent]).addBerserkEffect(_pData.timeValue);
    }

    /// <summary>
    /// The binding effect is added even when add_deBuff returns early for towers, raid bosses or
    /// Debuff-type units.
    /// </summary>
    void set_Binding(UnitSkillData _pData)
    {
        add_deBuff(null, _pData);
        ((BuffController)componentDic[ComponentType.BuffControllerComponent]).addBindingEffect(_pData.timeValue);        
    }

	/// <summary>
	/// Applies a 1000 Per move-speed debuff plus the binding effect; towers are skipped.
	/// </summary>
	public void set_Binding(float _nTimeValue){
		//보스몬스터
		if(!isTowerUnit){
			//이동속도 down
			((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_MoveSpeedDown, BuffType.Debuff, BuffStatType.Per, 1000f, _nTimeValue);
			((BuffController)componentDic[ComponentType.BuffControllerComponent]).addBindingEffect(_nTimeValue);
		}
	}

	/// <summary>
	/// Zhonya is stored as a texture-change command; isZhonyaState reads it back from that
	/// component.
	/// </summary>
	void setZhonya(UnitSkillData _pData)
	{
		set_TextureChange(_pData);
	}

	public bool isZhonyaState
	{
		get{
			return check_Component(ComponentType.TextureChangeComponent) && ((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]).isZhonyaState;
		}
	}

	/// <summary>
	/// Petrification removes any mez and ends invisibility before the texture state is applied, and
	/// add_Mez refuses new mez while it lasts.
	/// </summary>
	void setPetrifying(UnitSkillData _pData)
	{
		if(check_Component(ComponentType.MezComponent))
		{
			remove_ComponentInGame(ComponentType.MezComponent);
		}

		if(componentDic.ContainsKey(ComponentType.InvisibleComponent)){
			((InvisibleComponent)componentDic[ComponentType.InvisibleComponent]).setRelease();
		}

		set_TextureChange(_pData);
	}
	
	public bool isPetrifyingState
	{
		get{
			return check_Component(ComponentType.TextureChangeComponent) && ((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]).isPetrifyingState;
		}
	}

    public void init_BuffCon()
    {
        ((BuffController)componentDic[ComponentType.BuffControllerComponent]).init();
    }

	/// <summary>
	/// Any fixed flag makes the whole buff Fixed: ADPer combined with APFixed yields Fixed, and
	/// only pure percentage types yield Per.
	/// </summary>
	BuffStatType get_BuffStatType(SkillDamageType _type){
		if((_type & SkillDamageType.ADFixed) != 0 || (_type & SkillDamageType.APFixed) !=0){
			return BuffStatType.Fixed;
		}else{
			return BuffStatType.Per;
		}
	}

	/// <summary>
	/// Towers take no buffs; every other unit forwards straight to the buff controller.
	/// </summary>
	public void add_Buff(BuffSkillType _buffSkillType, BuffType _type, BuffStatType _statType, float _nValue, float _nTime)
    {
		//midboss 제외
		if(!isTowerUnit){
        	((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(_buffSkillType, _type, _statType, _nValue, _nTime);
		}
    }


	void add_Buff(UnitSkillData _pData){
		add_Buff(_pData, true);
	}

    /// <summary>
    /// Skill value 1 is the main amount and value 2 the secondary amount used by the dual and
    /// berserk buffs; the duration comes from timeValue.
    /// </summary>
    void add_Buff(UnitSkillData _pData, bool _bShowText)
    {
		if(check_SkillImmune(_pData.cmdType) || isTowerUnit){
			return;
		}

		SkillDamageType tempDamageType = _pData.damageType;

		BuffStatType buffStatType = get_BuffStatType(tempDamageType);

        float buffTime = _pData.timeValue;

        float value1 = _pData.get_SkillValue(1);

        float value2 = _pData.get_SkillValue(2);


		add_Buff(_pData.cmdType, tempDamageType, buffStatType, buffTime, value1, value2);
    }

	/// <summary>
	/// The command's visual effect is spawned before the switch, even for command types that fall
	/// through to default.
	/// </summary>
	void add_Buff(SkillCommandType _cmdType, SkillDamageType tempDamageType, BuffStatType buffStatType, float buffTime, float value1, float value2){

		EffectManager.instance.make_SkCmdEffect(_cmdType, this);
		
        switch (_cmdType)
        {
            case SkillCommandType.Buff_Atk:
			// Flags are tested separately, so a type carrying both AD and AP flags raises both
			// attack stats.
			case SkillCommandType.Overheating:
				{
					//물리공격력 up 
					if((tempDamageType & SkillDamageType.ADPer) !=0 || (tempDamageType & SkillDamageType.ADFixed) != 0){
						add_Buff(BuffSkillType.Buff_AdUp, BuffType.Buff, buffStatType, value1, buffTime);
					}
					//마법공격력 up
					if((tempDamageType & SkillDamageType.APPer) != 0 || (tempDamageType & SkillDamageType.APFixed) != 0){
						add_Buff(BuffSkillType.Buff_ApUp, BuffType.Buff, buffStatType, value1, buffTime);
					}
				}
				break;
			
			case SkillCommandType.Buff_AtkSpeed:
                //공격속도
                add_Buff(BuffSkillType.Buff_AttackSpeedUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			case SkillCommandType.Buff_AtkVamp:
                //체력흡수
                add_Buff(BuffSkillType.Buff_LifeSteal, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			case SkillCommandType.Buff_Cri:
                //치명타
                add_Buff(BuffSkillType.Buff_CriUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			case SkillCommandType.Buff_Def:
				{
					//물리 피해 감소
					if((tempDamageType & SkillDamageType.ADPer) !=0 || (tempDamageType & SkillDamageType.ADFixed) != 0){
						add_Buff(BuffSkillType.Buff_AdDefenseUp, BuffType.Buff, buffStatType, value1, buffTime);
					}
					//마법 피해 감소
					if((tempDamageType & SkillDamageType.APPer) != 0 || (tempDamageType & SkillDamageType.APFixed) != 0){
						add_Buff(BuffSkillType.Buff_ApDefenseUp, BuffType.Buff, buffStatType, value1, buffTime);
					}
				}
				break;
			
			case SkillCommandType.Buff_Dodge:
				// Compared by equality, not flag bits, so a combined damage type falls to the
				// magic-avoid branch.
				if(tempDamageType ==  SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed){
					//물리 회피
					add_Buff(BuffSkillType.Buff_AdAvoidUp, BuffType.Buff, buffStatType, value1, buffTime);
				}else{
					//마법 회피
					add_Buff(BuffSkillType.Buff_ApAvoidUp, BuffType.Buff, buffStatType, value1, buffTime);
				}
                break;
			
			case SkillCommandType.Buff_Dual_AP:
                //마법공격력up마법회피up
				add_Buff(BuffSkillType.Buff_ApUp, BuffType.Buff, buffStatType, value2, buffTime);
				add_Buff(BuffSkillType.Buff_ApAvoidUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			case SkillCommandType.Buff_Dual_AD:
                //물리공격력up공격속도up
				add_Buff(BuffSkillType.Buff_AdUp, BuffType.Buff, buffStatType, value2, buffTime);
				add_Buff(BuffSkillType.Buff_AttackSpeedUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			case SkillCommandType.Buff_Dual_Util:
                //공격속도up이동속도up
				add_Buff(BuffSkillType.Buff_AttackSpeedUp, BuffType.Buff, buffStatType, value2, buffTime);
				add_Buff(BuffSkillType.Buff_MoveSpeedUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;
			
			// Heals by the increase in max HP, so missing HP stays the same: max 1000 raised to
			// 1200 heals 200.
			case SkillCommandType.Buff_MaxHp:
				//자신 최대체력up
                int beforeMaxHp = (int)get_UnitData(StatType.MaxHp);

				add_Buff(BuffSkillType.Buff_MaxHpUp, BuffType.Buff, buffStatType, value1, buffTime);

                int afterMaxHp = (int)get_UnitData(StatType.MaxHp);

                if (afterMaxHp - beforeMaxHp > 0)
                {
                    set_Heal(afterMaxHp - beforeMaxHp, false, false);
                }
				break;
			
			case SkillCommandType.Buff_Move:
                //이동속도
                add_Buff(BuffSkillType.Buff_MoveSpeedUp, BuffType.Buff, buffStatType, value1, buffTime);
				break;

            case SkillCommandType.Buff_ReduceDef:
                //상대의 방어력을 값만큼 감소
                if (tempDamageType == SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
                    add_Buff(BuffSkillType.Buff_ReduceAdDefUp, BuffType.Buff, buffStatType, value1, buffTime);
                }
                else
                {
                    add_Buff(BuffSkillType.Buff_ReduceApDefUp, BuffType.Buff, buffStatType, value1, buffTime);
                }
                break;

            // Berserk raises both attack speed and move speed by skill value 2 as a percentage.
            case SkillCommandType.Berserk:
                //자신 공격속도 30%up, 이동속도 20% up
                add_Buff(BuffSkillType.Buff_AttackSpeedUp, BuffType.Buff, BuffStatType.Per, value2, buffTime);
                add_Buff(BuffSkillType.Buff_MoveSpeedUp, BuffType.Buff, BuffStatType.Per, value2, buffTime);
                break;
			case SkillCommandType.buff_ReduceDmg:
			case SkillCommandType.Aggressive_ReduceDmg:
				add_Buff(BuffSkillType.Buff_ReduceDmg, BuffType.Buff, BuffStatType.Per, value1, buffTime);
				break;
            default:
                break;
		}
	}

	/// <summary>
	/// An existing texture component takes the new command; otherwise one is queued. Skill value 2
	/// is passed along in both cases.
	/// </summary>
	void set_TextureChange(UnitSkillData _pData)
	{
		//색체인지
		if(componentDic.ContainsKey(ComponentType.TextureChangeComponent))
		{
			TextureChangeComponent texCom = ((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]);
			texCom.add_Cmd(_pData.cmdType, _pData.timeValue, _pData.get_SkillValue(2));
		}
		else
		{
			add_ComponentInGame(new TextureChangeComponent(this, _pData.cmdType, _pData.timeValue, _pData.get_SkillValue(2)));
		}
	}

	/// <summary>
	/// Select mode queues a MonSelect texture lasting 99 seconds only when no texture component
	/// exists; leaving select mode releases it from an existing component. Raid bosses and dead
	/// units are skipped.
	/// </summary>
	public void setMonsetSelect(bool bSelectMode){
		if(isRaidBoss){
			return;
		}
		if(!check_UnitLive()){
			return;
		}
		if(!componentDic.ContainsKey(ComponentType.TextureChangeComponent)){
			if(bSelectMode){
				add_ComponentInGame(new TextureChangeComponent(this, SkillCommandType.MonSelect, 99f, 0f));
			}
		} else {
			if(!bSelectMode){
				TextureChangeComponent texCom = ((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]);
				texCom.releaseMonSelect();
			}
		}
	}

	/// <summary>
	/// Dispel clears buff-controller entries, removes the Overheating texture if present, and
	/// releases the enemy-kill growth buff.
	/// </summary>
	void set_Dispell()
	{
		((BuffController)componentDic[ComponentType.BuffControllerComponent]).updateDispell();

		if(componentDic.ContainsKey(ComponentType.TextureChangeComponent)){
			((TextureChangeComponent)componentDic[ComponentType.TextureChangeComponent]).checkRemoveOverheating(true);
		}
        
		if(componentDic.ContainsKey(ComponentType.EnemyKillGiantComponet)){
			((EnemyKillGiantComponet)componentDic[ComponentType.EnemyKillGiantComponet]).setRelease();
		}
	}
	
	void add_deBuff(ComponentController _pSender, UnitSkillData _pData){
		add_deBuff(_pSender, _pData, true);
	}

    /// <summary>
    /// Damage is applied before any exemption. Towers, raid bosses, immune units and units whose CC
    /// type is Debuff then receive no debuff.
    /// </summary>
    void add_deBuff(ComponentController _pSender, UnitSkillData _pData, bool _bShowText)
    {
        set_Damage(_pData);

		if(check_SkillImmune(_pData.cmdType) || isTowerUnit || m_bRaidBossUnit){
			return;
		}

        // 타워몬스터 미들보스 디버프 감소
		if(get_UnitTable().aiCCType == AICCType.Debuff){
			return;
		}
		
		SkillDamageType tempDamageType = _pData.damageType;

		BuffType type = BuffType.Debuff;
		// Debuffs from a tower are recorded with BuffType.Tower instead of Debuff.
		if(_pSender != null && _pSender.isTowerUnit){
			type = BuffType.Tower;
		}

		BuffStatType buffStatType = get_BuffStatType(tempDamageType);

        float buffTime = _pData.timeValue;

        float value = _pData.get_SkillValue(1);
 
		// Binding skips the generic command effect because set_Binding adds its own binding
		// effect.
		if(_bShowText && _pData.cmdType != SkillCommandType.Binding){
			EffectManager.instance.make_SkCmdEffect(_pData.cmdType, this);
		}

		switch( _pData.cmdType ){
            case SkillCommandType.Debuff_Atk:
		    case SkillCommandType.Totem_debuff:
                //상대의 공격력을 값 만큼 감소
				if (tempDamageType ==  SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdDown, type, buffStatType, value, buffTime);
				}else{
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ApDown, type, buffStatType, value, buffTime);
				}
				break;
            case SkillCommandType.Debuff_AtkSpeed:
                //공격속도
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AttackSpeedDown, type, buffStatType, value, buffTime);
				break;
            case SkillCommandType.Debuff_Cri:
                //치명타
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_CriDown, type, buffStatType, value, buffTime);
				break;
            case SkillCommandType.Debuff_Def:
				if ((tempDamageType & SkillDamageType.ADPer) !=0 || (tempDamageType & SkillDamageType.ADFixed) != 0)
                {
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdDefenseDown, type, buffStatType, value, buffTime);
				}
				if ((tempDamageType & SkillDamageType.APPer) != 0 || (tempDamageType & SkillDamageType.APFixed) != 0)
                {
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ApDefenseDown, type, buffStatType, value, buffTime);
				}
				break;
            case SkillCommandType.Debuff_Dodge:
                //회피
				if (tempDamageType ==  SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
                    ((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdAvoidDown, type, buffStatType, value, buffTime);
				}else{
                    ((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ApAvoidDown, type, buffStatType, value, buffTime);
				}
				break;
            case SkillCommandType.Debuff_Move:
                //이동속도
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_MoveSpeedDown, type, buffStatType, value, buffTime);
				break;
            case SkillCommandType.DeBuff_ReduceDef:
                //상대의 방어력을 값만큼 감소
                if (tempDamageType == SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
                    ((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ReduceAdDefDown, type, buffStatType, value, buffTime);
                }
                else
                {
                    ((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ReduceApDefDown, type, buffStatType, value, buffTime);
                }
                break;
            case SkillCommandType.Berserk:
                //받는 방어력 50% ↓
                ((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdDefenseDown, BuffType.Buff, buffStatType, value, buffTime);
                break;
			case SkillCommandType.Binding:
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_MoveSpeedDown, BuffType.Debuff, buffStatType, 1000, buffTime);
				break;
			// Lowers both attack and defence on the same side, chosen by equality with the AD
			// types; any other type affects the magic side.
			case SkillCommandType.Debuff_Dual:
				if (tempDamageType ==  SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdDown, type, buffStatType, value, buffTime);
				}else{
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ApDown, type, buffStatType, value, buffTime);
				}
				if (tempDamageType ==  SkillDamageType.ADPer || tempDamageType == SkillDamageType.ADFixed)
                {
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AdDefenseDown, type, buffStatType, value, buffTime);
				}else{
					((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_ApDefenseDown, type, buffStatType, value, buffTime);
				}
				break;
			case SkillCommandType.Debuff_AtkMoveSpd:
				//공격속도
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_AttackSpeedDown, type, buffStatType, value, buffTime);
				//이동속도
				((BuffController)componentDic[ComponentType.BuffControllerComponent]).add_BuffData(BuffSkillType.Debuff_MoveSpeedDown, type, buffStatType, value, buffTime);
				break;
        }
    }

    void add_Immolation(UnitSkillData _pData)
    {
		if(check_SkillImmune(_pData.cmdType)){
			return;
		}

        //분신
		if (_pData.damageData != null)
		{
			add_ComponentInGame(new ImmolComponent(this, _pData));
		}
    }

    void add_Dot(UnitSkillData _pData)
    {
        // The skill's value 1 is truncated to pick the DoT type; an existing DotComponent takes
        // the new entry instead of being replaced.
        DotType addType = (DotType)((int)_pData.get_SkillValue(1));

        if (componentDic.ContainsKey(ComponentType.DotComponent))
        {
            DotComponent dot = ((DotComponent)componentDic[ComponentType.DotComponent]);
            dot.add_Dot(addType, _pData.damageData, _pData.timeValue);
        }
        else
        {
            add_ComponentInGame(new DotComponent(this, addType, _pData.damageData, _pData.timeValue));
        }
    }

    /// <summary>
    /// An existing DotHealComponent takes the new heal entry; otherwise one is queued.
    /// </summary>
    void add_DotHeal(UnitSkillData _pData)
    {
        if (componentDic.ContainsKey(ComponentType.DotHealComponent))
        {
            DotHealComponent dotHeal = ((DotHealComponent)componentDic[ComponentType.DotHealComponent]);
            dotHeal.add_DotHeal(_pData.damageData, _pData.timeValue);
        }
        else
        {
            add_ComponentInGame(new DotHealComponent(this, _pData.damageData, _pData.timeValue));
        }
    }
	
    /// <summary>
    /// Damage first, then immunity and anti-magic checks; an existing silence has its duration
    /// updated.
    /// </summary>
    void add_Silence(UnitSkillData _pData)
    {
        set_Damage(_pData);
		
		if(true == check_SkillImmune(_pData.cmdType)){
			return;
		}

		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		set_StateImgEffect(StateTextType.Silence);

        if (componentDic.ContainsKey(ComponentType.SilenceComponent))
        {
            SilenceComponent male = ((SilenceComponent)componentDic[ComponentType.SilenceComponent]);
            male.update_Time(_pData.timeValue);
        }
        else
        {
            add_ComponentInGame(new SilenceComponent(this, _pData.timeValue));
        }
    }

    /// <summary>
    /// Skill value 0 gives the target kind and value 1 the condition. With the All condition, a
    /// GameUnit teleports to its own slot's start position on the resolved side; otherwise it swaps
    /// places with the unit chosen by the condition. Damage is applied last, after a successful
    /// move.
    /// </summary>
    void set_changePosition(bool _bHeroSkill, UnitSkillData _pData)
    {
		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}
        int condiValue = (int)_pData.get_SkillValue(1);
        int targetValue = (int)_pData.get_SkillValue(0);

        SkillTargetCondi condi = (SkillTargetCondi)condiValue;
        SkillTarget target = (SkillTarget)targetValue;

        TeamType teamType = UnitManager.instance.get_SkillSendTeamType(_bHeroSkill, target);

        if (condi == SkillTargetCondi.All)
        {
			if(unitOwnerType == UNIT_OWNER.GameUnit){
				if (teamType == TeamType.Monster)
				{
					setTeleportMove(CastleManager.instance.getMonsterStartPos(BattleManager.instance.battleRound, m_nStartPosIndex));
				}
				else
				{
					setTeleportMove(CastleManager.instance.getHeroStartPos(BattleManager.instance.battleRound, m_nStartPosIndex));
				}
			}
        }else{
            ComponentController coms = UnitManager.instance.get_SkillTypeCondiUnit(teamType, condi);

            if (coms != null && coms != this)
            {
				Vector3 tempPos = get_transform.position;
                setTeleportMove(coms.get_Pos());
				coms.setTeleportMove(tempPos);
            }
        }
		set_Damage(_pData);
    }

	/// <summary>
	/// Moves the transform directly, then cancels the current skill and attack, resets attack delay
	/// and stops movement, so no action continues from the old position.
	/// </summary>
	public void setTeleportMove(Vector3 _pos){
		get_transform.position = _pos;
		Reset_Skill(true);
		reset_Attack();
		reset_AttackDelay();
		set_MoveStop();
		EffectManager.instance.make_SkCmdEffect(SkillCommandType.Change_Pos, this, UnitEffPos.None);
	}
    
    /// <summary>
    /// Damage first, then immunity and anti-magic; the same change type only refreshes its end
    /// time.
    /// </summary>
    void add_ChangeUnit(UnitSkillData _pData, ChangeType _type)
    {
		set_Damage(_pData);

		if(check_SkillImmune(_pData.cmdType)){
			return;
		}

		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		if(componentDic.ContainsKey(ComponentType.ChangeComponent))
		{
			ChangeComponent male = ((ChangeComponent)componentDic[ComponentType.ChangeComponent]);
			if(male.changeType == _type)
			{
				male.reset_EndTime(_pData.timeValue);
				return;
			}
		}
		
        add_ComponentInGame(make_ChageMezCom(_type, _pData.timeValue));
    }
    
    ComponentBase make_ChageMezCom(ChangeType _type, float _nEndTime)
    {
        switch(_type){
            case ChangeType.Frog:
                return new FrogComponent(this, _nEndTime);
        }
        return null;
    }

    /// <summary>
    /// A non-null model enters ChageMez, which makes check_SkillImmune block Fear, Aggressive and
    /// Traite; null returns the unit to IDLE.
    /// </summary>
    public void set_UnitChange(GameObject _pObj)
    {
        ((AnimationComponent)this.componentDic[ComponentType.AniComponent]).set_UnitChange(_pObj);

        if(_pObj != null)
        {
            remove_ComponentInGame(ComponentType.MezComponent);
        }
        set_AIState(_pObj != null ? AIState.ChageMez : AIState.IDLE);
    }
    
    /// <summary>
    /// Invisibility extends any existing timer, adds an attack buff from skill value 1, clears
    /// aggro on this unit and readies the next attack.
    /// </summary>
    void add_InvisibleBuff(UnitSkillData _pData )
    {
        if (componentDic.ContainsKey(ComponentType.InvisibleComponent))
        {
            ((InvisibleComponent)componentDic[ComponentType.InvisibleComponent]).add_Time(_pData.timeValue);
        }
        else
        {
			add_ComponentInGame(new InvisibleComponent(this, _pData.timeValue));
        }
        //투명 -> 공격력 up
        add_Buff(BuffSkillType.Buff_AdUp, BuffType.Buff, BuffStatType.Per, _pData.get_SkillValue(1), _pData.timeValue);
		
        UnitManager.instance.resetAggro(this);

		((AttackComponent) componentDic[ComponentType.AttackComponent]).ready_AttackDelay();
    }

	/// <summary>
	/// Damage is applied before the tower, raid-boss and anti-magic exits; an active knockback is
	/// ended before the new grab or push starts.
	/// </summary>
	void add_Interrupt(SkillCommandType _cmdType, UnitSkillCmdData cmd, UnitSkillData _pSkillData){
		set_Damage(_pSkillData);

		if(isTowerUnit || isRaidBoss){
			return;
		}

		if(check_Component(ComponentType.AntiMagicComponent)){
			set_StateImgEffect(StateTextType.Resist);
			return;
		}

		((KnockBackComponent) componentDic[ComponentType.KnockBackComponent]).end_KnockBack();
		if(_cmdType == SkillCommandType.GrabStun || _cmdType == SkillCommandType.GrabBinding || _cmdType == SkillCommandType.Grab){
			Vector3 tempTargetPos = cmd.skillPos;
			tempTargetPos.y = get_Pos().y;
            //잡기			
			if(!cmd.con.isRaidBoss)
			{
				// When the grabbing caster stands within the two units' combined radius of the
				// grab point, the point moves that radius toward this unit: radii 2 and 3 with the
				// caster 3 away move the point 5 units toward this unit.
				float lengthRange = get_Radius() + cmd.con.get_Radius();
                if(Vector3.Distance(cmd.con.get_Pos(), tempTargetPos) <  lengthRange)
				{
					Vector3 tempDirec = get_Pos() - tempTargetPos;
					tempTargetPos = (tempDirec.normalized * lengthRange) + tempTargetPos;
				}
			}
			add_ComponentInGame(new GrabComponent(this, tempTargetPos, _pSkillData.timeValue, _cmdType));
		}else{
			//밀기
			add_ComponentInGame(new PushComponent(this, _pSkillData.timeValue, _pSkillData.get_SkillValue(1) * 0.01f, cmd.con.get_Pos(), _cmdType == SkillCommandType.PushEndStun));
		}
	}
	
	void set_CopyUnit(Vector3 _pos, UnitSkillData _pSkillData) {
		// Skill value 2 is the copy count, with 0 treated as 1. Each copy uses this unit's data
		// with skill value 1 as the fourth constructor argument, starts within 10 units on x of
		// the skill position, and heads for this unit's current target or the origin.
		int nCopyCnt = (int)_pSkillData.get_SkillValue(2);
		if(nCopyCnt == 0) nCopyCnt = 1;
		
		Vector3 targetPos = Vector3.zero;
		if(get_TargetUnit() != null){			
			targetPos = get_TargetUnit().get_Pos();
		}
		
		Debug.Log(get_Obj().name);
		
		for(int i=0; i < nCopyCnt; i++){			
			UnitManager.instance.make_CopyUnit(this, get_TeamType(), new UnitData(get_UnitData().unitTableID, get_UnitData().evolutionNum, get_UnitData().level, _pSkillData.get_SkillValue(1), get_UnitData().upgradeNum, get_UnitData().skillLevelArr), _pos + new Vector3(UnityEngine.Random.Range(-10f, 10f), 0, 0), targetPos, _pSkillData.timeValue);
		}
	}
	

	/// <summary>
	/// Summons and copies report their owner; other units report themselves.
	/// </summary>
	public ComponentController get_unitOwner(){
		if(summonOwner != null){
			return summonOwner;
		}else{
			return this;
		}
	}

    /// <summary>
    /// 스킬에 의해 소환되는 유닛
    /// </summary>
	public void makeSummonUnit(UnitSkillData _pSkillData){
		// Summon reads its summon type from skill value 2. The other summon commands pass a
		// seven-entry array with only slot 0 set to the skill level.
		if(_pSkillData.cmdType == SkillCommandType.Summon){
			BattleManager.instance.makeSummonUnit((SummonType)((int)_pSkillData.get_SkillValue(2)), this, (int)_pSkillData.get_SkillValue(0), (int)_pSkillData.get_SkillValue(1));
		}else{
			ObscuredInt[] _arr = new ObscuredInt[7];
			_arr[0] = (ObscuredInt)_pSkillData.skillLv;
			BattleManager.instance.makeVariousSummonUnit(_pSkillData.cmdType, this, (int)_pSkillData.get_SkillValue(0), 
				(int)_pSkillData.get_SkillValue(1), (int)_pSkillData.get_SkillValue(2), _arr);
		}
	}

    public void add_Satellite(UnitSkillData _pSkillData){
        add_ComponentInGame(new SatelliteComponet(this, _pSkillData));
    }

	/// <summary>
	/// A value of 1 or more revives immediately with that percentage of max HP; otherwise a
	/// positive duration grants undying; otherwise nothing happens.
	/// </summary>
	void set_SelfRevial(UnitSkillData _pSkillData){
		float changeHp = _pSkillData.get_SkillValue(1);
		if(changeHp >= 1){
			revival_Unit(changeHp);
		}else if(_pSkillData.timeValue > 0){
			add_ComponentInGame(new UndyingComponet(this, _pSkillData.timeValue));
		}
	}
	
	/// <summary>
	/// Replaces the normal attack for timeValue seconds at the skill's level, unless a ChageMez
	/// immunity blocks it.
	/// </summary>
	void set_norAtkChange(UnitSkillData _pSkillData){
		if(check_SkillImmune(_pSkillData.cmdType)){
			return;
		}
		set_StateImgEffect(StateTextType.NorAtkChange);
		set_ChangeNormalAttackData(_pSkillData.timeValue, _pSkillData.skillLv);
	}

    /// <summary>
    /// Every component is ticked first, then queued changes are applied. Changing the dictionary
    /// inside the foreach would throw, which is why changes go through comChangeList; components
    /// queued during this tick are applied in the same call.
    /// </summary>
    public void Update(){
        foreach (KeyValuePair<ComponentType, ComponentBase> kp in componentDic)
		{
			kp.Value.Update();                
		}
		        
        for(int i=0; i < comChangeList.Count; ++i)
        {
            
            if(comChangeList[i].changeType == ComponentChangeType.Add)
            {
                // An add for an existing type destroys the old component before the new one takes
                // its key.
                if(check_Component(comChangeList[i].componentType))
                {
                    componentDic[comChangeList[i].componentType].destroy();
                    componentDic.Remove(comChangeList[i].componentType);
                    
                    componentDic.Add(comChangeList[i].componentType, comChangeList[i].comBase);
                }
                else
                {
                    componentDic.Add(comChangeList[i].componentType, comChangeList[i].comBase);
                }
            }
            else if(comChangeList[i].changeType == ComponentChangeType.Remove)
            {
                if(check_Component(comChangeList[i].componentType) && comChangeList[i].uniqueID == componentDic[comChangeList[i].componentType].uniqueID )
                {
                    componentDic[comChangeList[i].componentType].destroy();
                    componentDic.Remove(comChangeList[i].componentType);
                }
            }
        }
        comChangeList.Clear();
    }

    /// <summary>
    /// Ticks only the animation component, for callers that need animation without the full Update.
    /// </summary>
    public void Update_Ani()
    {
        if (check_Component(ComponentType.AniComponent))
        {
            componentDic[ComponentType.AniComponent].Update();
        }
    }

	public void Update_HpGauge(int _nCurrentHp){
		get_UnitEventHandler().upDateHp(_nCurrentHp);
        UIManager.instance.m_pGameUI.update_Hp(_nCurrentHp, this);
	}

	/// <summary>
	/// Refreshes the event-handler bar and the game UI from the current HP stat.
	/// </summary>
	public void Update_HpGauge(){
		Update_HpGauge((int)get_UnitData(StatType.Hp));
	}

    public void play_Ani(AniState state)
    {
        ((AnimationComponent)componentDic[ComponentType.AniComponent]).set_Animation(state);
    }

    public float get_AniTime(AniState state)
    {
		return ((AnimationComponent)componentDic[ComponentType.AniComponent]).get_AniPlayTime(state);
    }

	public AniState get_AniState()
	{
		return componentDic[ComponentType.AniComponent].get_AniState();
	}

    public float get_AniSpeed(AniState _aniState){
		return ((AnimationComponent)componentDic[ComponentType.AniComponent]).get_AniSpeed(_aniState);
    }

    public void pause_Ani(bool bPause)
    {
		((AnimationComponent)componentDic[ComponentType.AniComponent]).pauseUnit(bPause);
    }

    public bool isAvailable_DeathSkill()
    {
        return ((SkillComponent)componentDic[ComponentType.SkillComponent]).isAvailable_DeathSkill();
    }

    public bool check_AvailableAttack()
    {
        if (!check_Component(ComponentType.AttackComponent))
        {
            return false;
        }

        return ((AttackComponent)componentDic[ComponentType.AttackComponent]).check_AvailableAttack();
    }

    public void add_AttackCount(int nCnt)
    {
        ((DataComponent)this.componentDic[ComponentType.DataComponent]).set_AddAtkCnt(nCnt);
    }

    /// <summary>
    /// Tries a skill first and falls back to a normal attack; the attack count rises by one either
    /// way.
    /// </summary>
    public void run_UnitAttack()
    {
        if (!run_UnitSkill())
        {
            set_NormalAttack();
        }
        add_AttackCount(1);
    }

    public void set_NormalAttack()
    {
        ((AttackComponent)componentDic[ComponentType.AttackComponent]).set_Attack();
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.ATTACK);
    }

    /// <summary>
    /// Returns 0 when skill conditions are failing or no skill is ready; callers treat 0 as no
    /// skill.
    /// </summary>
    public int run_AvailableSkillID()
    {
		int nSkillID = 0;
		if(check_SkillCondi()){
			nSkillID = ((SkillComponent)componentDic[ComponentType.SkillComponent]).run_AvailableSkillID();
		}
		return nSkillID;
    }

    /// <summary>
    /// No skills start once a battle result is decided; a ready skill switches the AI into SKILL.
    /// </summary>
    public bool run_UnitSkill()
    {
        if (BattleManager.instance.battleResult != BattleResult.None)
        {
            return false;
        }
        int nSkillID = run_AvailableSkillID();
        if (nSkillID == 0)
        {
            return false;
        }

        ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.SKILL);
        return true;
    }

    public bool run_RoundFirstSkill() {
        
        bool bRan = ((SkillComponent)componentDic[ComponentType.SkillComponent]).run_FirstSkill();
        if (bRan) {
            ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.SKILL);
        }
        return bRan;
    }

    /// <summary>
    /// Skill conditions are checked before the main skill is asked to run; only a successful run
    /// changes the AI state.
    /// </summary>
    public bool run_MainSkill(bool _bGuildBattleChange)
    {
        bool bRan = check_SkillCondi();
		if(bRan){
			bRan = ((SkillComponent)componentDic[ComponentType.SkillComponent]).run_MainSkill(_bGuildBattleChange);
			if (bRan)
			{
				((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.SKILL);
			}
		}
        return bRan;
    }

    public void run_UIBattleSkill(int nSkillID)
    {
        if (BattleManager.instance.battleState == BattleState.UIBattle) {
            bool bRan = ((SkillComponent)componentDic[ComponentType.SkillComponent]).run_UIBattleSkill(nSkillID);
            if (bRan)
            {
                ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.SKILL);
            }
        }
    }


    public bool run_DeathSkill()
    {
        bool bRan = ((SkillComponent)componentDic[ComponentType.SkillComponent]).run_DeathSkill();
        if (bRan)
        {
            ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.SKILL);
        }
        return bRan;
    }

    /// <summary>
    /// Blind matters only for normal attacks. Every use changes the skill cooldown by the table's
    /// DefAtkCool. A positive skill ID runs through SkillManager; otherwise the AD stat hits the
    /// current target directly and null is returned.
    /// </summary>
    public BaseSkillControl use_Skill(AttackData _pAtkData, List<UnitSkillData> _skillDataList, bool _bNormalAttack)
    {
        bool bBlind = false;
        if (_bNormalAttack)
        {
            bBlind = check_Component(ComponentType.BlindComponent);
        }
		add_SkillCoolTime(get_UnitTable().DefAtkCool); 
        if (_pAtkData.skillID > 0)
        {
			UnitSkillCmdData cmd = new UnitSkillCmdData(this, _skillDataList, _pAtkData, _bNormalAttack, bBlind);
			cmd.m_bHeroSkill = (get_TeamType()  == TeamType.Hero);
            if (check_Component(ComponentType.MezComponent) && ((MezComponent)get_Component(ComponentType.MezComponent)).mezType == MezType.Charm)
            {
                cmd.m_bHeroSkill = !(get_TeamType() == TeamType.Hero);
            }
            cmd.m_target = get_TargetUnit();
			return SkillManager.instance.runUnitSkill(_pAtkData, cmd);
        }
        else
        {
            // The hit count is the normal attack's frame count, or 1 without multi-hit data;
            // applyDamage later divides damage by this count.
            setNormalAttack(get_NormalDamage(StatType.AD), bBlind, _bNormalAttack, get_SubDamageData(), _pAtkData.damageEffect, _pAtkData.m_pNNumAtk == null ? 1 : _pAtkData.m_pNNumAtk.attackFrame.Length);          
        }
        return null;
    }

    public void Reset_Skill(bool isCancel)
    {
		realRaidSkillIndex = 0;
        ((SkillComponent)componentDic[ComponentType.SkillComponent]).reset_Skill(isCancel);
    }
    
    public void resetTargetUnit(){
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_TargetUnit(null);
    }
	
	/// <summary>
	/// Does nothing without a current target.
	/// </summary>
	public void setNormalAttack(int _nAD, bool _bBlind, bool _bNormalAttack, SubDamageData _subDamageData, string _effType, int _nMaxAtkCnt){
		if(get_TargetUnit() != null){
			get_TargetUnit().set_Damage(new DamageData(this, _nAD, 0, _bBlind, _bNormalAttack, _subDamageData, _effType, _nMaxAtkCnt, DamageData.DamageType.Normal));
		}
	}

    public void reset_AttackDelay()
    {
        if (check_Component(ComponentType.AttackComponent))
        {
            ((AttackComponent)componentDic[ComponentType.AttackComponent]).reset_AttackDelay();
        }
    }

    float m_unitAniSpeed = 0f;
    
    public float UnitAniSpeed
    {
        get { return m_unitAniSpeed; }
    }

    /// <summary>
    /// Attack animation speed stretches to fit the delay: a 1.2 s clip with a 0.6 s delay plays at
    /// 2x, and any delay at least as long as the clip plays at 1x. The same speed goes to the
    /// attack and SPA components.
    /// </summary>
    public void set_AttackDelay(float attackDelay)
    {        
        AniState attackAni = AniState.ATTACK;

        float aniTime = ((AnimationComponent)componentDic[ComponentType.AniComponent]).get_AniPlayTime(attackAni);
        
		m_unitAniSpeed = 0;
		if (attackDelay >= aniTime)
        {
            m_unitAniSpeed = 1;
        }
        else
        {
			m_unitAniSpeed = aniTime / attackDelay;
        }
		((AnimationComponent)componentDic[ComponentType.AniComponent]).set_AniSpeed(attackAni, m_unitAniSpeed);
		((AttackComponent)componentDic[ComponentType.AttackComponent]).set_AttackSpeed(m_unitAniSpeed, attackDelay);
		
		if(componentDic.ContainsKey(ComponentType.SPAComponent)){
			((SPAComponent)componentDic[ComponentType.SPAComponent]).set_SPASpeed(m_unitAniSpeed);
		}
    }

	public void reset_Attack () {
		if(check_Component(ComponentType.AttackComponent))
        {
			((AttackComponent)componentDic[ComponentType.AttackComponent]).reset_Attack();
		}
	}
	
	
	public Transform m_DamageEffectTr, m_DamageTextTr;
	public Vector3 m_RndPos;
	/// <summary>
	/// The random offset has its z set to 0, so hit effects spread only in the x-y plane.
	/// </summary>
	public void showDamage(int damage, bool _bCri, string _effType){
		if(bDestroy) {
            return;
        }

        m_RndPos = UnityEngine.Random.insideUnitSphere * (m_bRaidBossUnit ? DmgBossRan : DmgNorRan);
		m_RndPos.z = 0;
		EffectManager.instance.set_UnitHitEffect(m_DamageEffectTr.position + m_RndPos, m_DamageTextTr.position, m_transform.rotation, get_TeamType() == TeamType.Hero, damage, _bCri, _effType, m_bRaidBossUnit);
	}
	
	/// <summary>
	/// Skills without damage data deal nothing.
	/// </summary>
	void set_Damage(UnitSkillData _pData)
	{
		if (_pData.damageData != null)
		{
			set_Damage(new DamageData(_pData.damageData, _pData.tableID), false);
		}
	}

    /// <summary>
    /// Passes the bounce count into DamageData for chain attenuation.
    /// </summary>
    void set_ChainDamage(UnitSkillData _pData, int _nBoundCnt)
    {
        if (_pData.damageData != null)
        {
            set_Damage(new DamageData(_pData.damageData, _nBoundCnt, _pData.tableID), false);
        }
    }


    public void set_Damage(DamageData _damage)
	{
		set_Damage(_damage, false);
	}
	
	/// <summary>
	/// Main damage path: null, zero-total, dead or unbeatable checks come first, then percent-HP
	/// conversion, stun bonus, avoidance, return damage and shared and normal shields, crit,
	/// reflect and defence, with applyDamage last.
	/// </summary>
	public void set_Damage(DamageData _pDamage, bool isPoisonDamage)
    {
        if (_pDamage == null)
        {
            return;
        }

        if (_pDamage.AD + _pDamage.AP == 0)
        {
            return;
        }

        if(!check_UnitLive()){
            return;
        }

		// Unbeatable units show a 0 hit.
		if(check_Unbeatable()){
			showDamage(0, false, _pDamage.effectType);
			return;
		}
        //실명
        if (_pDamage.bBlind)
        {
            set_StateImgEffect(StateTextType.Miss);
            return;
        }

        int nDmg = 0;

        // One roll from 1 to 100 (Unity's integer Range excludes the maximum) is shared by the
        // avoid and crit checks.
        int nRate = UnityEngine.Random.Range(1, 101);
        bool bBlind = false;
		
        // Percent damage is taken of current HP, rounded up: HP 1234 with AD 10 gives ceil(123.4)
        // = 124. bBlind marks this path so crit and defence are skipped later.
        if (_pDamage.damageType == DamageData.DamageType.TargetHpPer)
        {//대상 현기준 퍼포터지라서 나미지 뺌.
			bBlind = true;

			_pDamage.AD = Mathf.CeilToInt(get_UnitData(StatType.Hp) * _pDamage.AD * 0.01f);
			_pDamage.AP = Mathf.CeilToInt(get_UnitData(StatType.Hp) * _pDamage.AP * 0.01f);	
			// In raid-boss battles, percent damage on a raid boss is capped at 5x the attacker's
			// AD and AP.
			if(isRaidBoss && BattleManager.instance.isRaidBossBattle)
			{
				if (_pDamage.AD > _pDamage.attaker.get_UnitData(StatType.AD) * 5)
				{
					_pDamage.AD = (int)_pDamage.attaker.get_UnitData(StatType.AD) * 5;
				}
				if (_pDamage.AP > _pDamage.attaker.get_UnitData(StatType.AP) * 5)
				{
					_pDamage.AP = (int)_pDamage.attaker.get_UnitData(StatType.AP) * 5;
				}
			}
        }
		

		// Against a stunned target, a living attacker's StunUnitAdDmg adds that percentage,
		// rounded up: AD 100 with 20 becomes 120.
		if(_pDamage.attaker != null && _pDamage.attaker.check_UnitLive() && check_Component(ComponentType.StunComponent) && m_bStunState && _pDamage.attaker.get_UnitData(StatType.StunUnitAdDmg) > 0 ){
			float tempDmgUp = _pDamage.attaker.get_UnitData(StatType.StunUnitAdDmg);
			if(_pDamage.AD > 0 ){
				_pDamage.AD += Mathf.CeilToInt(_pDamage.AD * tempDmgUp * 0.01f);
			}
			if(_pDamage.AP > 0 ){
				_pDamage.AP += Mathf.CeilToInt(_pDamage.AP * tempDmgUp * 0.01f);
			}
		}

        // Avoidance is rolled except in UI battles and on towers. AD hits use AD avoid; hits with
        // no AD use AP avoid. Avoid 15 minus 5 piercing plus a roll of 81 gives 91 > 90, a dodge;
        // with zeros, rolls 91–100 dodge.
        if (!BattleManager.instance.isUIBattle && !isTowerUnit)
        {
            //회피
		    if (_pDamage.AD > 0)
			{
				if(get_UnitData(StatType.AdAvoidPer) - _pDamage.subDamageData.adAvoidPer + nRate > 90){
					//회피
					set_StateImgEffect(StateTextType.Avoid);
					return;
				}
            }
			else if(get_UnitData(StatType.ApAvoidPer) - _pDamage.subDamageData.apAvoidPer + nRate > 90)
			{
				//회피
				set_StateImgEffect(StateTextType.Avoid);
				return;
			}
		}
		
        //반사나 독 데미지가 아니면 Check 보호막이랑 반사
		if (_pDamage.damageType != DamageData.DamageType.ReflectDamage && !isPoisonDamage)
        {
			// Reflect and poison damage skip return damage and shared shields, so two units cannot
			// bounce damage back and forth.
			if (check_Component(ComponentType.ReturnDmgComponent))
            {
                int nReturnAtk = ((ReturnDamageComponent)componentDic[ComponentType.ReturnDmgComponent]).setDamageData(_pDamage);
                if (nReturnAtk > 0)
                {
					// Returned damage goes back to the attacker as AP marked ReflectDamage.
					_pDamage.attaker.set_Damage(new DamageData(this, 0, nReturnAtk, false, false, get_SubDamageData(), _pDamage.effectType, _pDamage.maxAtkCnt, DamageData.DamageType.ReflectDamage));
                }
            }

			//몬스터 보스 보호수호
			if (check_Component(ComponentType.ShareShieldComponent))
            {
				_pDamage = ((ShareShieldComponent)componentDic[ComponentType.ShareShieldComponent]).shareDamageData(_pDamage);
            }
        }

        // Shields can absorb the whole hit; the zero check after them then ends processing.
        if (check_Component(ComponentType.DamageShildComponent))
        {
            _pDamage = ((DamageShildComponent)componentDic[ComponentType.DamageShildComponent]).getDamageData(_pDamage);
        }
        
        if (_pDamage.AD + _pDamage.AP == 0)
        {            
            return;
        }

        // Every non-reflect hit changes the skill cooldown by UnitHitCoolTime.
        if (_pDamage.damageType != DamageData.DamageType.ReflectDamage)
        {
            add_SkillCoolTime(DefineClass.UnitHitCoolTime);
        }

		// Percent-HP damage uses AD if positive, otherwise AP, with no crit or defence.
		if(bBlind)
		{
			nDmg = _pDamage.AD > 0 ? _pDamage.AD : _pDamage.AP;
			applyDamage(nDmg, false, _pDamage);
		}
        else
        {
			
			bool bCri = false;
			
            //치명타는 일반 표준 공격, 토목일때만
            if (!isPoisonDamage)
            {
				if (_pDamage.damageType != DamageData.DamageType.ReflectDamage && _pDamage.damageType != DamageData.DamageType.True)
				{
					// Attacker crit chance minus this unit's crit resistance plus the roll must
					// exceed 90: 20 - 5 + 76 = 91 crits, and AD and AP are multiplied by
					// CRI_DAMAGE.
					if(_pDamage.subDamageData.criPer - get_UnitData(StatType.CriPer) + nRate > 90){
						//치명타
						_pDamage.AD = (int)(DefineClass.CRI_DAMAGE * _pDamage.AD);
						_pDamage.AP = (int)(DefineClass.CRI_DAMAGE * _pDamage.AP);

						bCri = true;
					}
				}
            }

            // The AD+AP total drives reflection and true damage; defence below uses only one of
            // the two values.
            nDmg = _pDamage.AD + _pDamage.AP;

            //반사 데미지 아니면 표준 독이 아니면
            if (_pDamage.attaker != null && _pDamage.damageType != DamageData.DamageType.ReflectDamage && !isPoisonDamage)
            {
                // Reflect is a percentage of the total: 1000 damage with Reflect 15 sends 150 AP
                // back, and results under 1 are dropped.
                if (get_UnitData(StatType.Reflect) > 0)
                {
                    int _reflectDamage = (int)((nDmg * get_UnitData(StatType.Reflect)) / 100.0f);
                    if (_reflectDamage >= 1)
                    {
						_pDamage.attaker.set_Damage(new DamageData(this,0 , _reflectDamage, false, false, get_SubDamageData(), null, _pDamage.maxAtkCnt, DamageData.DamageType.ReflectDamage));
                    }
                }
            }

            //DamageData.DamageType.True
			if (_pDamage.damageType == DamageData.DamageType.True)
            {
                // True damage skips defence and uses the full AD+AP total.
                applyDamage(nDmg, bCri, _pDamage);
                return;
            }

			// If AD is positive, only AD is used and any AP is dropped.
			if (_pDamage.AD > 0)
            {
				// Defence removes one fifth of itself, and reduce-defence gives part of that back:
				// AD 500, defence 100, reduce 0.3 gives 500 - 20 + 6 = 486.
				nDmg = (int)(_pDamage.AD - (get_UnitData(StatType.AdDefence)/ 5f) + ((get_UnitData(StatType.AdDefence) / 5f) * _pDamage.subDamageData.reduceAdDefencePer));
			}
			else
			{
				nDmg = (int)(_pDamage.AP - (get_UnitData(StatType.ApDefence)/ 5f) + ((get_UnitData(StatType.ApDefence) / 5f) * _pDamage.subDamageData.reduceApDefencePer));
            }
            applyDamage(nDmg, bCri, _pDamage);
        }
    }

    /// <summary>
    /// Final step: percentage reduction, division among hits, life steal, a minimum of 1, score
    /// tracking, numbers and sound, HP loss and death handling.
    /// </summary>
    private void applyDamage(int _nDmg, bool bCri, DamageData _pDamage)
    {
		if(get_UnitData(StatType.ReduceDmg) > 0 ){
			// ReduceDmg is a percentage: 486 with 10 loses 48, leaving 438; dividing by maxAtkCnt
			// 3 then gives 146 in integer maths.
			_nDmg -= (int)(_nDmg * get_UnitData(StatType.ReduceDmg) * 0.01f);
		}
		_nDmg /= _pDamage.maxAtkCnt;
        // Life steal uses the per-hit value before the minimum-of-1 clamp, and heals at least 1
        // whenever the stat is positive.
        if (_pDamage.attaker != null && _pDamage.attaker.check_UnitLive() && _pDamage.attaker.get_UnitData(StatType.LifeSteal) > 0)
        {
			int stealHp = (int)(_nDmg * _pDamage.attaker.get_UnitData(StatType.LifeSteal) / 100f);
            if (stealHp <= 0)
            {
                stealHp = 1;
            }
            _pDamage.attaker.set_Heal(stealHp, false, true);
        }

        if (_nDmg <= 0)
        {
            _nDmg = 1;
        }

        // Damage to any Monster is added to RaidManager's total when the attacker is the local
        // player's unit, or to the attacker's netDamage for a HeroAI attacker; this runs in every
        // mode.
        if(  _pDamage.attaker != null){
            //레이드 히어로 데미지 종합
            if (TeamType.Monster == this.get_TeamType())
            {
                if (RaidManager.instance.MyUnitIndex == _pDamage.attaker.netUnitKey)
                {
                    RaidManager.instance.myDamage += _nDmg;
                }
                else if (_pDamage.attaker.get_RaidAIType() == RaidAIType.HeroAI)
                {
                    _pDamage.attaker.netDamage += _nDmg;
                }
            }
        }
        
		showDamage(_nDmg, bCri, _pDamage.effectType);

		if(_pDamage.bNormalAttack && _pDamage.damageType != DamageData.DamageType.ReflectDamage && _pDamage.attaker != null){
			SoundManager.instance.playUnitFxSound(_pDamage.attaker.get_UnitTable().hitSnd, 0.2f);
		}

		// 히어로 HP 계산
		int nCurHp = 0;
        bool bCalc = true;
		// In a real raid, monsters and other players' heroes do not lose HP locally (HP is taken
		// as 1 so they cannot die here); the room master computes HeroAI damage. In three-user
		// battles, remote heroes keep their HP and other units add to netDamage.
		if(Main.instance.mainState == MainState.RealRaid){
			if(TeamType.Monster == get_TeamType() ){
				bCalc = false;
				nCurHp = 1;
			}else if(get_RaidAIType() == RaidAIType.HeroAI && RaidManager.instance.MyUnitIndex == RaidManager.instance.RoomMasterIdx){
				bCalc = true;
			}else if(RaidManager.instance.MyUnitIndex != netUnitKey) {
				bCalc = false;
				nCurHp = 1;
			}
		}else if(Main.instance.mainState == MainState.ThreeUserBattle){
			if(!ThreeBattleManager.instance.aiEnemy && get_TeamType() == TeamType.Hero){
				bCalc = false;
				nCurHp = (int)get_UnitData(StatType.Hp);
			}else{
				netDamage += _nDmg;
			}
		}

        if (bCalc)
        {
            nCurHp = set_MinHp(_nDmg);
            Update_HpGauge();
        }

        // On death, a monster records the kill, drops a cooldown orb for the attacker's owner and
        // remembers its killer; then set_UnitDie runs.
        if (nCurHp <= 0)
        {
            set_AIState(AIState.DIE);

            if (get_TeamType() == TeamType.Monster)
            {
                TapManager.instance.setUnitKill();
                if (_pDamage.attaker != null)
                {
                    EffectManager.instance.make_SkillCoolTimeOrb(get_Pos(), _pDamage.attaker.get_unitOwner());
					m_LastAttacker = _pDamage.attaker;
                }
            }
            set_UnitDie();
            // Towers, raid bosses and units with a DieKnockBack component get no DieComponent;
            // others are thrown from the attacker's position, or from 10 units ahead when no
            // attacker is known.
            if (!isTowerUnit && !isRaidBoss && !check_Component(ComponentType.DieKnockBackComponent))
            {
                if (_pDamage.attaker != null)
                {
					add_ComponentInGame(new DieComponent(this, _pDamage.attaker.get_Pos()));
                }
                else
                {
					add_ComponentInGame(new DieComponent(this, get_Pos() + get_transform.forward * 10));
                }
            }
        }
        else
        {
            set_AIState(AIState.HIT);
        }
    }


    /// <summary>
    /// Stat values are truncated toward zero.
    /// </summary>
    private int get_NormalDamage(StatType _type)
    {
        return (int)get_UnitData(_type); 
    }
	
	public void set_StateImgEffect(StateTextType _stateType){
		EffectManager.instance.set_StateImgEffect(m_DamageTextTr, _stateType, get_TeamType());
	}

    /// <summary>
    /// Draws a red line to the target and marks a non-null target before handing it to the AI as
    /// its controlled target.
    /// </summary>
    public void set_ControlAtk(ComponentController _target)
    {
        show_TargetLineRenderer(_target, Color.red);
        if (_target != null)
        {
            EffectManager.instance.make_ExclamationMark(this);
        }
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_ControlTargetUnit(_target);
    }

    public ComponentController get_ControlTargetUnit
    {
        get {
            return ((AIComponent)componentDic[ComponentType.AIComponent]).get_ControlTargetUnit;
        }
    }

	public void set_AIState(AIState aiState)
	{
		((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(aiState);
	}

    public void set_EndAni()
    {
        ((AnimationComponent)componentDic[ComponentType.AniComponent]).set_EndAni();
    }

    /// <summary>
    /// Turning control off while the unit sits in CONTROLPOS drops it back to IDLE.
    /// </summary>
    public void set_ControllPos(bool _bControllPos)
    {
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_ControllPos(_bControllPos);
        if (!_bControllPos && ((AIComponent)componentDic[ComponentType.AIComponent]).get_AIState() == AIState.CONTROLPOS)
        {
            ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(AIState.IDLE);
        }
    }

    public void set_ControllPosVec(Vector3 _vec)
    {
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_ControllPosVec(_vec);
    }

    public void set_AIState(AIState aiState, Vector3 _pos)
    {
        ((AIComponent)componentDic[ComponentType.AIComponent]).set_AIState(aiState, _pos);
    }

	public void set_LookAtTarget(Vector3 pos)
	{
		((AIComponent)componentDic[ComponentType.AIComponent]).LookAtTarget(pos);
	}

	public AIState get_AIState()
	{
		return componentDic[ComponentType.AIComponent].get_AIState();
	}
	
	/// <summary>
	/// Invisible units and units unable to fight cannot be targeted.
	/// </summary>
	public bool tagetCheckOn()
	{
        if (componentDic.ContainsKey(ComponentType.InvisibleComponent))
        {
            return false;
        }
		return !check_BattleImpossible();
	}
	
	/// <summary>
	/// Alive means HP above 0 and an AI state other than None, SPAWN, TombStone or DESTROY, so a
	/// unit in DIE with HP left still counts as alive.
	/// </summary>
	public bool check_UnitLive(){
	    if(componentDic == null){
	        return false;
	    }
        bool bHp = get_UnitData(StatType.Hp) > 0f ? true : false;
		bool bAI = check_AILive();
		return bAI && bHp;
	}

	public bool check_AILive(){
		switch(get_AIState()){
		case AIState.None :
		case AIState.SPAWN :
		case AIState.TombStone :
		case AIState.DESTROY :
			return false;
		}
		return true;
	}

	public void set_HideHpGage(bool bHide)
	{
		m_evtHandle.hpHide(bHide);
	}

	/// <summary>
	/// Tap damage skips avoidance, shields and defence; a kill records the tap kill and calls
	/// set_UnitDie without adding a DieComponent.
	/// </summary>
	public void set_TouchDamage(float _nDmg)
	{
		GameObject.Instantiate(EffectManager.instance.getEffect(TextData.HitEffectPath(false,EffectManager.Tap_fx)), m_DamageEffectTr.position + UnityEngine.Random.insideUnitSphere * 5 , Quaternion.identity);
		EffectManager.instance.showHitDamageEffect(m_DamageTextTr.position + UnityEngine.Random.insideUnitSphere * 5, false, (int)_nDmg, true, false, m_bRaidBossUnit);

		int nCurHp = set_MinHp((int)_nDmg);
		Update_HpGauge();
		
		if(nCurHp <= 0)
		{
			TapManager.instance.setUnitKill();
			set_UnitDie();
		}
	}
	
	/// <summary>
	/// The fraction is HP already lost: max 1000 with 0.3 passes 700 to set_MinHp, the same call
	/// applyDamage uses to take damage.
	/// </summary>
	public void set_EvdafenHpGauge(float _hpPer){
		int tempMinHp = (int)(((DataComponent)(this.componentDic[ComponentType.DataComponent])).get_UnitData(StatType.MaxHp) * (1-_hpPer));
		((DataComponent)(this.componentDic[ComponentType.DataComponent])).set_MinHp(tempMinHp);
		Update_HpGauge();
	}

	/// <summary>
	/// Scales the maximum cooldown by the fraction and passes the result on: max 20 with 0.5 gives
	/// 10.
	/// </summary>
	public void set_EvdafenSkillGauge(float _skillPer){
		float tempCoolTime = get_SkillCoolTime(true) * _skillPer;
		add_SkillCoolTime(tempCoolTime);
	}

    public int set_MinHp(int damage)
    {
        return ((DataComponent)(this.componentDic[ComponentType.DataComponent])).set_MinHp(damage);
    }
    
    public void set_AddHpPerSec()
    {
        int nHp = (int)get_UnitData(StatType.RegenHp);
        set_Heal(nHp, false, false);
    }
    
    public int set_AddHp(int add)
    {
        return ((DataComponent)(this.componentDic[ComponentType.DataComponent])).set_AddHp(add);
    }
 
    /// <summary>
    /// Add_CoolTime flips the sign, so it moves the cooldown the opposite way from Reduce_CoolTime
    /// with the same value.
    /// </summary>
    void add_SkillCoolTime(UnitSkillData _pData)
    {
        if (check_SkillImmune(_pData.cmdType))
        {
            return;
        }

        float coolTime = _pData.timeValue;

        if (_pData.cmdType == SkillCommandType.Add_CoolTime)
        {
            coolTime *= (-1.0f);
        }

        add_SkillCoolTime(coolTime);
    }

	public void add_SkillCoolTime(float _nTime)
    {
        if (check_Component(ComponentType.SkillComponent))
        {
            ((SkillComponent)componentDic[ComponentType.SkillComponent]).add_skillCoolTime(_nTime);
        }
    }

	/// <summary>
	/// Only a plain Stun sets the stun flag; Airborn or Frozen clear it. Every call cancels attacks
	/// and skills and idles the AI.
	/// </summary>
	public void set_Stun(SkillCommandType _stunType){
		m_bStunState = (_stunType == SkillCommandType.Stun);
		reset_Attack();
		reset_AttackDelay();
		Reset_Skill(true);
		set_AIState(AIState.IDLE);
	}
	
	public void set_Hp(int _hp){
		((DataComponent)(this.componentDic[ComponentType.DataComponent])).set_Hp(_hp);
	}
	
	/// <summary>
	/// GameUnit deaths play the die sound (louder for raid bosses). Monster deaths may end round 3
	/// in a win and grant drops. Every owner type ends in the DIE state.
	/// </summary>
	public void set_UnitDie()
	{
        if (this.unitOwnerType == UNIT_OWNER.GameUnit)
		{
			SoundManager.instance.playUnitFxSound(get_UnitTable().dieSnd, isRaidBoss ? 1.0f : 0.5f);
            if (get_TeamType() == TeamType.Monster)
            {
                if ((BattleManager.instance.battleState == BattleState.Battle ||
                   BattleManager.instance.battleState == BattleState.StgBossBattle))
                {
                    if (BattleManager.instance.battleRound == BattleRound.Round3 && UnitManager.instance.check_AllMonDie())
                    {
                        BattleManager.instance.set_BattleState(BattleState.WinEffect);
                    }
                }

				List<GetItemData> tempList = get_DropItemList();
				// Gold drops are granted at once; other drops spawn one world item for each unit
				// of their count.
				for(int i=0; i < tempList.Count; i++){
                    if (tempList[i].itemIconType == MoneyType.Gold)
                    {
                        InGameItemManager.instance.get_Item(tempList[i]);
                        UIManager.instance.m_pGameUI.getItemEffect(tempList[i].itemIconType);
                    }
                    else
                    {
                        for (int j = 0; j < tempList[i].itemCount; j++)
                        {
                            InGameItemManager.instance.make_InGameItem(DefineClass.gDropStartPos, DefineClass.gDropEndPos, get_Pos(), DefineClass.gDropTime, new GetItemData(tempList[i].itemIconType, tempList[i].itemID, 1));
                        }
                    }
                }
            }

			if(Main.instance.mainState == MainState.ThreeUserBattle){
				if(isTowerUnit){
					EffectManager.instance.addUIOneShotEffect(string.Format(TextData.EtcEffectPathForm,get_UnitTable().tableID),get_Pos());
				}
				
			}
		}

		set_AIState(AIState.DIE);
	}

	/// <summary>
	/// A GameUnit with a death skill stays active with navigation on; otherwise it is hidden
	/// (except raid bosses) and reported. Summons are reported and hidden; other owners are only
	/// hidden.
	/// </summary>
	public void set_UnitTombStone()
	{
        if (this.unitOwnerType == UNIT_OWNER.GameUnit)
		{
			if(run_DeathSkill()){
                set_NavEnabled(true);
				return;
			}			

            if (get_TeamType() == TeamType.Hero)
            {
				UtilMain.ChangeLayersRecursively(get_transform, TextData.DefaultLayer);
			}

            if (!m_bRaidBossUnit)
            {
                this.m_pObj.SetActive(false);
            }

            BattleManager.instance.setUnitDie(this.get_TeamType());

            //길마 리플레이
            if (BattleManager.instance.battleState == BattleState.GuildBattle
                && !this.m_bGuildBattleDie)
            {
                this.m_bGuildBattleDie = true;
				this.guildBattleHeroTeamKillCount = BattleManager.instance.m_nGuildBattleKillCount;
                BattleManager.instance.setGuildBattleUnitDie(this);
            }
		}else if(this.unitOwnerType == UNIT_OWNER.SummonUnit){
			BattleManager.instance.setSummonUnitDie(this.get_TeamType());
			this.m_pObj.SetActive(false);
		}else{

			this.m_pObj.SetActive(false);
		}
	}

	/// <summary>
	/// Revives with a percentage of max HP: 2000 at 50 gives 1000. A unit mid-skill keeps its SKILL
	/// state.
	/// </summary>
	public void revival_Unit(float _nHpPer){
		this.m_pObj.SetActive(true);
		set_NavEnabled(true);
		set_AddHp((int)(get_UnitData(StatType.MaxHp) * _nHpPer * 0.01f));

		set_HideHpGage(false);
		Update_HpGauge();
		
		EffectManager.instance.make_SkCmdEffect(SkillCommandType.Revival, this);
		set_StateImgEffect(StateTextType.Revival);

		if(get_AIState() != AIState.SKILL){
			set_AIState(AIState.Revival);
		}
		
	}
	
	/// <summary>
	/// Uses the unit's current move speed.
	/// </summary>
	public void set_Move(Vector3 targetPos){
	    set_Move(targetPos, get_UnitData(StatType.MoveSpeed));
	}

	public void set_Move(Vector3 targetPos, float _nMoveSpeed)
	{		
		componentDic[ComponentType.MoveComponent].set_Move(targetPos, _nMoveSpeed);
	}
	
	public void set_MoveStop()
	{
		componentDic[ComponentType.MoveComponent].stop_Move();
	}

	public void set_NavEnabled(bool use)
	{
		((MoveComponent)componentDic[ComponentType.MoveComponent]).set_NavEnabled(use);
	}

    /// <summary>
    /// Units without a move component count as arrived.
    /// </summary>
    public bool checkMoveArrived(bool isRoundMove)
    {
        if (check_Component(ComponentType.MoveComponent))
        {
            return ((MoveComponent)componentDic[ComponentType.MoveComponent]).checkMoveArrived(isRoundMove);
        }
        return true;
    }

	public void reset_InGameUnitData(StatType _statType, float _buffData){
		((DataComponent)(this.componentDic[ComponentType.DataComponent])).reset_InGameUnitData(_statType, _buffData);
	}

	int m_nNetUnitKey;
	int m_nRealRaidSkillIndex;
	int m_nNetDamage;	
	
	
	/// <summary>
	/// Returns the current value, then increments it.
	/// </summary>
	public int get_UniqueID()
	{
		return m_nUniqueID++;
	}

	public GameObject get_Obj()
	{
		return m_pObj;
	}

	public Transform get_transform
	{
		get
		{
			return m_transform;
		}
	}

    public Vector3 get_OriScale
    {
        get { return m_oriScale; }
    }

	public UnitEventHandler get_UnitEventHandler()
	{
		return m_evtHandle;
	}

	public UnitAttackData get_UnitAtkData()
	{
		return m_pUnitAtkData;
	}
	
	/// <summary>
	/// Returns the origin once the object reference is gone.
	/// </summary>
	public Vector3 get_Pos()
	{
	    if(m_pObj == null){
            return Vector3.zero;
        }
	    
	    return m_transform.position;
	}
	
	/// <summary>
	/// Monsters report their centre; other units report their feet.
	/// </summary>
	public Vector3 get_ViewPortPos(){
		if(m_TeamType == TeamType.Monster){
			return m_transform.position + m_centerAddPos;
		}else{
			return m_transform.position;
		}
	}

	public Vector3 get_UnitCenterPos(){	
		return get_Pos() + CenterAddPos;
	}

	public Transform get_UnitCenterTrans(){
		return m_centerTrans;
	}

	public ComponentBase get_Component(ComponentType _type)
	{
		if(componentDic.ContainsKey(_type) == false)
		{
			return null;
		}
		
		return componentDic[_type];
	}
	
	public CharacterController get_CharacterController()
	{
	    return ((DataComponent) componentDic[ComponentType.DataComponent]).get_CharacterCon();
	}

	/// <summary>
	/// Falls back to the CharacterController height without a move component.
	/// </summary>
	public float get_NavHeight(){
		if(check_Component(ComponentType.MoveComponent)){
			return ((MoveComponent)componentDic[ComponentType.MoveComponent]).get_NavHeight();
		}
		return get_CharacterController().height;
	}

	public NavMeshAgent get_NavMeshAgent(){
		if(check_Component(ComponentType.MoveComponent )){
			return ((MoveComponent)componentDic[ComponentType.MoveComponent]).get_NavMeshAgent();
		}
		return null;	
	}

    /// <summary>
    /// 현재 장착된 노멀 공격의 데이터를 반환
    /// </summary>
	public AttackData get_NormalAttackData()
	{
		return ((AttackComponent) componentDic[ComponentType.AttackComponent]).get_NormalAttackData();
	}


	public void set_ChangeNormalAttackData(float _nTime, int _nSkillLv){
		((AttackComponent) componentDic[ComponentType.AttackComponent]).change_AttackData(_nTime, _nSkillLv);
	}

	public AttackData get_RunSkillAttackData(){
		return ((SkillComponent)componentDic[ComponentType.SkillComponent]).runSkillAttackData();
	}

	/// <summary>
	/// Returns 0 after destroy_Unit instead of failing.
	/// </summary>
	public float get_SkillCoolTime(bool bMax)
	{
		if(componentDic == null){
			return 0f;
		}
		return componentDic[ComponentType.SkillComponent].get_SkillCoolTime(bMax);
	}

    public float get_SkillCoolTimeGaugeValue()
    {
        if (componentDic == null)
        {
            return 0f;
        }
		return componentDic[ComponentType.SkillComponent].get_SkillCoolGaugeValue();
    }
	
	public AttackData get_SkillAttackData(int _nSkillID)
	{
		return ((SkillComponent)componentDic[ComponentType.SkillComponent]).get_SkillAttackData(_nSkillID);
	}

	public ComponentController get_TargetUnit()
	{
		return componentDic[ComponentType.AIComponent].get_TargetUnit();
	}
	
	public TeamType get_TeamType()
	{
	    return m_TeamType;
	}
	
	public UnitTableData get_UnitTable()
	{
		return ((DataComponent)componentDic[ComponentType.DataComponent]).get_UnitTable();
	}
	
	public float get_OriData(StatType _type)
	{
		return componentDic[ComponentType.DataComponent].get_OriData(_type);
	}
	
	public float get_UnitData(StatType type)
	{
        if (componentDic == null)
        {
            return 0f;
        }
		return componentDic[ComponentType.DataComponent].get_UnitData(type);
	}

	public SubDamageData get_SubDamageData()
	{
		return componentDic[ComponentType.DataComponent].get_SubDamageData();
	}

	public UnitData get_UnitData()
	{
        if (!check_Component(ComponentType.DataComponent))
        {
            return null;
        }
		return componentDic[ComponentType.DataComponent].get_UnitData();
	}

	public List<GetItemData> get_DropItemList(){
		return ((DataComponent)componentDic[ComponentType.DataComponent]).get_DropItem();
	}

	/// <summary>
	/// Uses the NavMeshAgent radius times local x scale when an agent exists: 0.5 at scale 2 gives
	/// 1; otherwise the UnitRadius stat.
	/// </summary>
	public float get_Radius(){
		if(get_NavMeshAgent() == null){
			return get_UnitData(StatType.UnitRadius);
		}else{
			return get_NavMeshAgent().radius * get_Obj().transform.localScale.x;
		}
	}
	
	/// <summary>
	/// Acts only when the pause state changes, so repeated calls do not pause components twice.
	/// </summary>
	public void pauseUnit(bool bPause)
	{
		if(this.m_bUpdateOn != !bPause)
		{
			this.m_bUpdateOn = !bPause;
			foreach(KeyValuePair<ComponentType, ComponentBase> pair in componentDic)
			{
				pair.Value.pauseUnit(bPause);
			}
		}
	}

	/// <summary>
	/// Hiding disables navigation, but showing does not re-enable it; units in TombStone or DESTROY
	/// are not reactivated.
	/// </summary>
	public void hideUnit(bool bHide){
		if(bHide){
			set_NavEnabled(false);
		}
        if(get_AIState() != AIState.TombStone && get_AIState() != AIState.DESTROY)
            this.m_pObj.SetActive(!bHide);
	}

	public void Check_DataComponent(){
		componentDic[ComponentType.DataComponent].CheckDataValidation();
	}

	public bool check_AvailableMove()
	{
        if (!check_SkillCondi())
        {
            return false;
        }
		return componentDic[ComponentType.AIComponent].check_AvailableMove();
	}
	
	/// <summary>
	/// The shader is swapped only when the name differs from the tracked one.
	/// </summary>
	public void set_ChangeShader(string _shaderName, Color _tintColor)
	{
		if(m_sCurrentShader != _shaderName)
		{
			m_sCurrentShader = _shaderName;
        	UtilMain.ChangeMaterialShader(this.m_pObj, _shaderName, _tintColor);
		}
    }

    /// <summary>
    /// The tracker is reset to the base shader even when the object is gone.
    /// </summary>
    public void set_BaseShader()
    {
        if (m_sCurrentShader != TextData.ShaderBase && this.m_pObj != null)
        {
            UtilMain.ChangeMaterialShader(this.m_pObj, TextData.ShaderBase, Color.clear);
        }
		m_sCurrentShader = TextData.ShaderBase;
    }
    


	/// <summary>
	/// All four line methods share one renderer, created the first time any of them runs.
	/// </summary>
	public void show_TargetLineRenderer(ComponentController _target, Color _color)
	{
		if (m_pTargetLineRender == null)
		{
			m_pTargetLineRender = EffectManager.instance.make_TargetLine(this);
		}

		m_pTargetLineRender.set_LineRender(TargetLineMode.Target, this, _target, _color);
	}

    public void show_SelectHero(TargetLineMode _mode)
    {
        if (m_pTargetLineRender == null)
        {
            m_pTargetLineRender = EffectManager.instance.make_TargetLine(this);
        }

        m_pTargetLineRender.set_LineRender(_mode, this);
    }
    
    public void show_MoveLineRenderer(Vector3 _Pos)
    {
        if (m_pTargetLineRender == null)
        {
            m_pTargetLineRender = EffectManager.instance.make_TargetLine(this);
        }

        m_pTargetLineRender.set_LineRender(TargetLineMode.Move, this, _Pos);
    }

    public void show_TouchMoveLineRenderer(Vector3 _Pos, ComponentController _target)
    {
        if (m_pTargetLineRender == null)
        {
            m_pTargetLineRender = EffectManager.instance.make_TargetLine(this);
        }

        m_pTargetLineRender.set_LineRender(TargetLineMode.MoveLine, this, _Pos, _target);
    }


	/// <summary>
	/// Once the dust exists, calls only toggle emission; it is created only when showing.
	/// </summary>
	public void showRunParticle(bool bShow){
		if(m_RunDust != null){
			m_runDustParticle.enableEmission = bShow;			
		}else if(bShow){
			m_RunDust = EffectManager.instance.make_RunDust(this);
			if(m_RunDust){
				m_runDustParticle = m_RunDust.GetComponentInChildren<ParticleSystem>();
			}
		}
	}

    public void ReceiveRaidData(RaidPacketData data)
    {
        ((AIComponent)componentDic[ComponentType.AIComponent]).ReceiveGameData(data);
        ((DataComponent)componentDic[ComponentType.DataComponent]).ReceiveRaidData(data);
    }

	/// <summary>
	/// Every client applies boss data and retargets unless the boss is attacking. Non-masters also
	/// mirror rotation, tween position over 0.35 s, start a received skill index, and copy other
	/// state changes.
	/// </summary>
	public void ReceiveRaidBossData(bool _bRoomMaster, int _raidTargetIndex, RaidBossPacket _data)
	{
		((DataComponent)componentDic[ComponentType.DataComponent]).ReceiveRaidBossData(_data);

		if (get_AniState() != AniState.ATTACK && get_AniState() != AniState.ATTACK2)
		{
			set_RaidBossTarget(UnitManager.instance.get_NetHero(TeamType.Hero, _raidTargetIndex));
		}

		if(!_bRoomMaster)		
		{
			float duration = 0.35f;

			// 배율, 모델 바뀔때
			_data.RotationCheck (m_pObj);

			this.m_pObj.transform.localEulerAngles = _data.localEulerAngles;
			TransAni.position(this.m_pObj).set(_data.localPosition, duration);
			if(_data.skillIndex != 0 && get_AIState() != AIState.SKILL)
			{
				run_SkillRaidView(_data.skillIndex);
				set_AIState(AIState.SKILL);
			}
			else if (_data.AiState != get_AIState())
			{
				// A SKILL state without a skill index is ignored; leaving SKILL resets the skill
				// without the cancel flag, and ATTACK goes through set_NormalAttack.
				if(_data.AiState == AIState.SKILL)
					return;

				if(get_AIState() == AIState.SKILL)
				{
					Reset_Skill(false);
				}


				if (_data.AiState == AIState.ATTACK)
					set_NormalAttack();
				else
					set_AIState(_data.AiState);
			}
		}
	}

	/// <summary>
	/// The index is stored before the run, and Reset_Skill clears it to 0.
	/// </summary>
	public void run_SkillRaidView(int _skillIndex)
	{
		m_nRealRaidSkillIndex = _skillIndex;
		((SkillComponent)componentDic[ComponentType.SkillComponent]).run_Skill(realRaidSkillIndex);
	}
	
	public void ReceivePvpData(RaidPacketData data)
	{		
		// A dead tombstoned unit revives at 100% when the packet's unique ID is below 32, its HP
		// is positive and its state is neither TombStone nor Revival; that packet is not
		// forwarded.
		if (data.uniqueID < 32 && !check_UnitLive() && get_AIState() == AIState.TombStone && data.currentHp > 0
			&& data.AiState != AIState.TombStone && data.AiState != AIState.Revival)
		{
			revival_Unit(100);
			return;
		}
		((AIComponent)componentDic[ComponentType.AIComponent]).ReceiveGameData(data);

	}
	public void ReceivePvpHpData(PvpEnemyInfoPacket data) {
		((DataComponent)componentDic[ComponentType.DataComponent]).ReceivePvpHpData(data);
	}
	
	public RaidAIType get_RaidAIType()
	{
		return ((AIComponent)componentDic[ComponentType.AIComponent]).get_RaidAIType();
	}

	public int netUnitKey { 
		get { return m_nNetUnitKey; }
		set { m_nNetUnitKey = value; }
	}
	public int netDamage { 
		get{ return m_nNetDamage; }
		set { m_nNetDamage = value; }
	}
	public int realRaidSkillIndex { 
		get { return m_nRealRaidSkillIndex; }
		set { m_nRealRaidSkillIndex = value; }
	}

	public float get_AniPlayCnt()
	{
		return ((AnimationComponent)componentDic[ComponentType.AniComponent]).get_AniPlayCnt();
	}

	public Vector3 get_TargetPos(){
		return ((MoveComponent)componentDic[ComponentType.MoveComponent]).targetPos;
	}

	// 길마
	int m_nGuildUnitListIndex = -1;

	/// <summary>
	/// Set only when a monster dies with a known attacker.
	/// </summary>
	ComponentController m_LastAttacker;
	
	int m_nGuildBattleKillCount = 0;
	int m_nGuildBattleHeroTeamKillCount = 0;
	bool m_bGuildBattleDie = false;
	
	public int guildUnitListIndex { 
		set { m_nGuildUnitListIndex = value; }
		get { return m_nGuildUnitListIndex; }
	}

	public int guildBattleKillCnt
	{ 
		get { return m_nGuildBattleKillCount; }
		set { m_nGuildBattleKillCount = value;}
	}

	public int guildBattleHeroTeamKillCount { 
		get { return m_nGuildBattleHeroTeamKillCount; }
		set { m_nGuildBattleHeroTeamKillCount = value; }
	}

	public ComponentController lastAttacker { 
		get { return m_LastAttacker; }
	}
}
