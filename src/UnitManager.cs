/*
 * Keeps one shared registry of battle units as two lists of ComponentController, a hero side and a
 * monster side, and every spawn, query and per-frame pass goes through them. The factory methods
 * build a controller, optionally give it a network key, and append it to the list for its side.
 * Update_Hero and Update_Monster tick units each frame and drop tombstoned units that are not
 * GameUnit owned. The target, skill and network lookups all scan the same lists by team, position,
 * stat or netUnitKey. init_UnitManager must run before units are parented, and it empties both
 * lists before it creates fresh parent objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitManager {
    /// <summary>
    /// Besides Monster units, this list also receives copies, summons and PvP copies whose side is
    /// not Hero, so it holds every non-Hero unit.
    /// </summary>
    private List<ComponentController> m_MonUnitList;
    /// <summary>
    /// Returns the list itself, not a copy, so the Add calls below and any caller that edits it
    /// change the registry directly.
    /// </summary>
    public List<ComponentController> monUnitList{
        get{ return m_MonUnitList; }
    }
    private List<ComponentController> m_HeroUnitList;
    public List<ComponentController> heroUnitList{
        get{ return m_HeroUnitList; }
    }

    /// <summary>
    /// Lazily created on first access to instance; the private constructor means this is the only
    /// way an object is made.
    /// </summary>
    private static UnitManager unitManager = null;
    public static UnitManager instance {
        get {
            if (unitManager == null) {
                unitManager = new UnitManager();
            }
            return unitManager;
        }
    }

    /// <summary>
    /// Releases monsters first and then heroes. Each hero's data is reset with reset_UnitData(true,
    /// false) before its controller is destroyed. The list is cleared only after the loop, so
    /// indices stay valid while units are destroyed.
    /// </summary>
    public void release_Unit() {
        release_MonsterUnit();
        for (int idx = 0; idx < m_HeroUnitList.Count; idx++) {
            if (m_HeroUnitList[idx] != null && m_HeroUnitList[idx].get_UnitData() != null) {
                m_HeroUnitList[idx].get_UnitData().reset_UnitData(true, false);
            }
            m_HeroUnitList[idx].destroy_Unit();
        }

        m_HeroUnitList.Clear();
    }
    /// <summary>
    /// Destroys each monster controller and then clears the list, leaving no references to
    /// destroyed units.
    /// </summary>
    public void release_MonsterUnit() {
        for (int idx = 0; idx < m_MonUnitList.Count; idx++) {
            m_MonUnitList[idx].destroy_Unit();
        }
        m_MonUnitList.Clear();
    }
    /// <summary>
    /// Parent objects for spawned hero and monster units, created by init_UnitManager through the
    /// in-game UI.
    /// </summary>
    GameObject heroObj;
    GameObject monsterObj;
    /// <summary>
    /// Calls release_Unit first, so calling this during a battle destroys and forgets every current
    /// unit before the two new parent objects are created.
    /// </summary>
    public void init_UnitManager() {
        release_Unit();
        heroObj = UIManager.instance.m_pGameUI.addInGameObj(TextData.HERO);
        monsterObj = UIManager.instance.m_pGameUI.addInGameObj(TextData.MONSTER);
    }
    /// <summary>
    /// Lazily runs init_UnitManager when heroObj is null, which is also true in Unity once the
    /// object has been destroyed. That path releases every unit on both sides and recreates both
    /// parents, not just this one.
    /// </summary>
    public Transform heroParent {
        get {
            if (heroObj == null) {
                init_UnitManager();
            }
            return heroObj.transform;
        }
    }
    /// <summary>
    /// Same lazy path as heroParent, so touching this getter with no monster parent also releases
    /// all units on both sides.
    /// </summary>
    public Transform monsterParent {
        get {
            if (monsterObj == null) {
                init_UnitManager();
            }
            return monsterObj.transform;
        }
    }

    /// <summary>
    /// Allocates both lists up front, so the release, update and query methods never see a null
    /// list.
    /// </summary>
    private UnitManager() {
        m_MonUnitList = new List<ComponentController>();
        m_HeroUnitList = new List<ComponentController>();
    }

    /// <summary>
    /// Sets netUnitKey before makePlayUnit runs; this overload is used for raid heroes so
    /// get_NetHero can later find them by raid index.
    /// </summary>
    private ComponentController makeUnit(TeamType _team, UnitData data, Vector3 startPos, Vector3 targetPos, int _nStartPosIndex, int _realRaidIndex){
        ComponentController tmp = new ComponentController();
        tmp.netUnitKey = _realRaidIndex;
        tmp.makePlayUnit(_team, data, startPos, targetPos, _nStartPosIndex);
        return tmp;
    }
    /// <summary>
    /// Leaves netUnitKey at its default, so units made here are not meant to be found by network
    /// index.
    /// </summary>
    private ComponentController makeUnit(TeamType _team, UnitData data, Vector3 startPos, Vector3 targetPos, int _nStartPosIndex){
        ComponentController tmp = new ComponentController();
        tmp.makePlayUnit(_team, data, startPos, targetPos, _nStartPosIndex);
        return tmp;
    }

    public ComponentController make_MonUnit(UnitData data, Vector3 startPos, Vector3 targetPos, int _nStartPosIndex){
        // Passes -1 as the guild list index for monsters that are not tied to a guild list.
        return make_MonUnit(data, startPos, targetPos, _nStartPosIndex, -1);
    }
    public ComponentController make_MonUnit(UnitData data, Vector3 startPos, Vector3 targetPos, int _nStartPosIndex, int _guildListIndex){
        ComponentController monCont = makeUnit(TeamType.Monster, data, startPos, targetPos, _nStartPosIndex);
        monCont.guildUnitListIndex = _guildListIndex;
        monUnitList.Add(monCont);
        // The skill start-up only applies in the Game main state, and only when skillLevelArr has
        // exactly 7 entries. For example, with entry 6 equal to 2 the monster gets 1000 added to
        // its skill cooldown and an enemy-skill effect; with a 6-entry array this whole block is
        // skipped.
        if (Main.instance.mainState == MainState.Game) {
            if (data.skillLevelArr != null && data.skillLevelArr.Length == 7) {
                if ((int)data.skillLevelArr[6] > 0) {
                    monCont.add_SkillCoolTime(1000f);
                    EffectManager.instance.make_EnemySkillOn(monCont);
                }
            }
        }
        return monCont;
    }

    public ComponentController make_RealRaidHeroUnit(UnitData data, Vector3 startPos, Vector3 targetPos, int startPosIndex, int _realRaidIndex, bool _bAI) {
        // An AI-driven raid hero still goes into heroUnitList, but with team HeroAI.
        // ReceiveRaidData relies on this to tell host-driven AI heroes apart.
        TeamType _team = _bAI ? TeamType.HeroAI : TeamType.Hero;
        ComponentController tmpHero = makeUnit(_team, data, startPos, targetPos, startPosIndex, _realRaidIndex);
        heroUnitList.Add(tmpHero);
        return tmpHero;
    }

    public ComponentController make_HeroUnit(UnitData data, Vector3 startPos, Vector3 targetPos, int startPosIndex){
        ComponentController tmpHero = makeUnit(TeamType.Hero, data, startPos, targetPos, startPosIndex);
        heroUnitList.Add(tmpHero);
        return tmpHero;
    }

    //복사용 유닛 만들기
    public void make_pvpCopyUnit(int _nOwnerNetID, int _nUnitNetID, Vector3 _SummonPos, int _nTableID, int _nUnitLv, byte _nAttPer, int _nSec) {
        ComponentController pOwner = instance.get_NetHero(TeamType.Monster, _nOwnerNetID);

        if(pOwner != null)
        {
            ComponentController tmpUnit = new ComponentController();

            UnitData tmpData = new UnitData(_nTableID, pOwner.get_UnitData().evolutionNum, _nUnitLv, _nAttPer, pOwner.get_UnitData().upgradeNum, pOwner.get_UnitData().skillLevelArr);

            tmpUnit.makeCopyUnit(pOwner, false, tmpData, _SummonPos, Vector3.zero, _nSec);
            tmpUnit.netUnitKey = _nUnitNetID;

            monUnitList.Add(tmpUnit);
        }
    }

    public void make_CopyUnit(ComponentController _pOwner, TeamType _team, UnitData _pData,
        Vector3 _startPos, Vector3 _targetPos, float _nRunTime) {

        // In PvP against a non-AI enemy, copies owned by the Monster side are not made locally.
        // They are created instead from incoming packets through ReceivePVPData and
        // make_pvpCopyUnit.
        if (BattleManager.instance.isPvpBattle() && ThreeBattleManager.instance.aiEnemy == false)
            if((int)_pOwner.get_TeamType() == (int)TeamType.Monster)
                return;

        ComponentController tmpUnit = new ComponentController();
        tmpUnit.makeCopyUnit(_pOwner, (_team == TeamType.Hero) ? true : false, _pData, _startPos, _targetPos, _nRunTime);

        // In three-way battles the copy takes a summon key from ThreeBattleManager for the owner's
        // team, so network packets can address it.
        if (BattleManager.instance.battleState == BattleState.ThreeBattle)
            tmpUnit.netUnitKey = ThreeBattleManager.instance.getNetSummonUnitKey(_pOwner.get_TeamType());

        // The list is chosen from _team, not from the owner's team, so a copy can be placed on the
        // side opposite its owner.
        if (_team == TeamType.Hero) {
            heroUnitList.Add(tmpUnit);
        }
        else {
            monUnitList.Add(tmpUnit);
        }
    }

    public ComponentController make_SummonUnit(ComponentController _pOwner, UnitData _pData, Vector3 _startPos, Vector3 _targetPos) {
        ComponentController tmpUnit = new ComponentController();
        tmpUnit.makeSummonUnit(_pOwner, _pData, _startPos, _targetPos);

        // The list follows the owner's team: only a Hero owner puts the summon on the hero side,
        // so Monster and HeroAI owners both add to monUnitList.
        if (_pOwner.get_TeamType() == TeamType.Hero) {
            heroUnitList.Add(tmpUnit);
        }
        else {
            monUnitList.Add(tmpUnit);
        }
        return tmpUnit;
    }

    #region GetUnit

    /// <summary>
    /// Picks the live, targetable unit of the given job with the highest value of _stat. The
    /// threshold starts at 0, so units whose stat is 0 or lower are never picked. For example,
    /// stats 0, 120 and 80 select the 120 unit. If nothing qualifies, it falls back to the nearest
    /// targetable unit of the team.
    /// </summary>
    public ComponentController get_TargetbyJobHighAttack(TeamType _teamType, JobType _jobType, StatType _stat, Vector3 _pos) {
        float checkAttack = 0f;
        List<ComponentController> unitList = _teamType == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController nearUnit = null;
        for (int idx = 0; idx < unitList.Count; idx++) {
            if (unitList[idx].check_UnitLive() && unitList[idx].get_UnitTable().jobType == _jobType && unitList[idx].tagetCheckOn()) {
                float data = unitList[idx].get_UnitData(_stat);
                if (data > checkAttack) {
                    nearUnit = unitList[idx];
                    checkAttack = data;
                }
            }
        }

        if (nearUnit == null) {
            return get_NearTargetUnit(_teamType, _pos);
        }
        return nearUnit;
    }

    /// <summary>
    /// Nearest live unit with the given attack type. This filter does not check tagetCheckOn, while
    /// the fallback does. The 9999 start means units 9999 or more away are never chosen.
    /// </summary>
    public ComponentController get_NearTargetbyAttackType(TeamType _teamType, AttackType _attackType, Vector3 _pos) {
        float checkDist = 9999f;
        List<ComponentController> unitList = _teamType == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController nearUnit = null;
        for (int idx = 0; idx < unitList.Count; idx++) {
            if (unitList[idx].check_UnitLive() && unitList[idx].get_UnitTable().attackType == _attackType) {
                float myDist = Vector3.Distance(_pos, unitList[idx].get_Pos());
                if (myDist < checkDist) {
                    nearUnit = unitList[idx];
                    checkDist = myDist;
                }
            }
        }

        if (nearUnit == null) {
            return get_NearTargetUnit(_teamType, _pos);
        }
        return nearUnit;
    }

    /// <summary>
    /// Nearest live unit of the given job, found the same way as by attack type, with the same
    /// fallback to get_NearTargetUnit.
    /// </summary>
    public ComponentController get_NearTargetbyJob(TeamType _teamType, JobType _jobType, Vector3 _pos) {
        float checkDist = 9999f;
        List<ComponentController> unitList = _teamType == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController nearUnit = null;
        for (int idx = 0; idx < unitList.Count; idx++) {
            if (unitList[idx].check_UnitLive() && unitList[idx].get_UnitTable().jobType == _jobType) {
                float myDist = Vector3.Distance(_pos, unitList[idx].get_Pos());
                if (myDist < checkDist) {
                    nearUnit = unitList[idx];
                    checkDist = myDist;
                }
            }
        }

        if (nearUnit == null) {
            return get_NearTargetUnit(_teamType, _pos);
        }
        return nearUnit;
    }

    /// <summary>
    /// Skips _ignoreCon by reference and returns null when no live, targetable unit is closer than
    /// 9999. Callers of the fallbacks above can therefore still receive null.
    /// </summary>
    public ComponentController get_NearTargetUnit(TeamType _teamType, Vector3 _pos, ComponentController _ignoreCon) {
        float checkDist = 9999f;
        List<ComponentController> unitList = _teamType == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController nearUnit = null;
        for (int idx = 0; idx < unitList.Count; idx++) {
            if (unitList[idx] == _ignoreCon)
                continue;

            if (unitList[idx].check_UnitLive() && unitList[idx].tagetCheckOn()) {
                float myDist = Vector3.Distance(_pos, unitList[idx].get_Pos());
                if (myDist < checkDist) {
                    nearUnit = unitList[idx];
                    checkDist = myDist;
                }
            }
        }
        return nearUnit;
    }

    public ComponentController get_NearTargetUnit(TeamType _teamType, Vector3 _pos) {
        return get_NearTargetUnit(_teamType, _pos, null);
    }

    #endregion GetUnit

    /// <summary>
    /// Applies per-second HP gain to every non-null live unit of both sides; dead units are
    /// skipped.
    /// </summary>
    public void Set_HpPerSec() {
        for (int i = 0; i < heroUnitList.Count; i++) {
            if (heroUnitList[i] != null && heroUnitList[i].check_UnitLive()) {
                heroUnitList[i].set_AddHpPerSec();
            }
        }
        for (int i = 0; i < monUnitList.Count; i++) {
            if (monUnitList[i] != null && monUnitList[i].check_UnitLive()) {
                monUnitList[i].set_AddHpPerSec();
            }
        }
    }

    public void Update_Monster() {
        // Walks backwards so RemoveAt(i) does not shift the units still to be visited. Only units
        // with m_bUpdateOn are ticked. A GameUnit-owned monster is never removed here, even in
        // TombStone state, which is what lets get_TombStoneUnit find it later.
        for (int i = monUnitList.Count - 1; i >= 0; i--) {
            if (monUnitList[i].m_bUpdateOn) {
                monUnitList[i].Update();
                if (monUnitList[i].unitOwnerType != UNIT_OWNER.GameUnit) {
                    if (monUnitList[i].get_AIState() == AIState.TombStone) {
                        monUnitList[i].destroy_Unit();
                        monUnitList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Seconds accumulated since the last hero data check; compared against the 3-second period in
    /// m_nResetValidationTime.
    /// </summary>
    private float m_nValidationTime = 0f;
    private float m_nResetValidationTime = 3f;

    public void Update_Hero() {
        // bValidate is decided once, before the loop, so every updated hero is checked in the same
        // frame. For example, at 0.016 s per frame the check fires on roughly the 188th frame
        // after a reset. A removed hero hits continue and skips the check.
        m_nValidationTime += Time.deltaTime;
        bool bValidate = m_nValidationTime > m_nResetValidationTime;
        for (int i = heroUnitList.Count - 1; i >= 0; i--) {
            if (heroUnitList[i].m_bUpdateOn) {
                heroUnitList[i].Update();
                if (heroUnitList[i].unitOwnerType != UNIT_OWNER.GameUnit) {
                    if (heroUnitList[i].get_AIState() == AIState.TombStone) {
                        heroUnitList[i].destroy_Unit();
                        heroUnitList.RemoveAt(i);
                        continue;
                    }
                }
                //3초마다 데이터 컴포넌트로 넘어가서 m_nCurHP를 확인해 다르면 그 값으로 체력 갱신
                if (bValidate) {
                    heroUnitList[i].Check_DataComponent();
                }
            }
        }
        // The timer is set to zero rather than reduced by the period, so any time past 3 seconds
        // is dropped.
        if (bValidate) {
            m_nValidationTime = 0f;
        }
    }

    /// <summary>
    /// Runs animation updates for every unit on both sides, regardless of m_bUpdateOn or live
    /// state.
    /// </summary>
    public void updateAni() {
        for (int i = 0; i < heroUnitList.Count; i++) {
            heroUnitList[i].Update_Ani();
        }
        for (int i = 0; i < monUnitList.Count; i++) {
            monUnitList[i].Update_Ani();
        }
    }

    /// <summary>
    /// Only GameUnit-owned monsters can keep the battle going. One that is still spawning, still
    /// alive, or has a death skill available makes this return false. An empty list, or one with
    /// only summons and copies, returns true.
    /// </summary>
    public bool check_AllMonDie() {
        for (int i = 0; i < monUnitList.Count; i++) {
            if (monUnitList[i] != null && monUnitList[i].unitOwnerType == UNIT_OWNER.GameUnit) {
                if (monUnitList[i].get_AIState() == AIState.SPAWN || monUnitList[i].get_AIState() == AIState.SPAWNCheck) {
                    return false;
                }
                else if (monUnitList[i].check_UnitLive()) {
                    return false;
                }
                else if (monUnitList[i].isAvailable_DeathSkill()) {
                    //폭발하는 몬스터만 체크
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Kills units that are alive or still in SPAWN state, so a unit mid-spawn cannot survive a
    /// team wipe.
    /// </summary>
    public void set_TeamAllDie(TeamType _team) {
        List<ComponentController> unitList = _team == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i] != null) {
                if (unitList[i].check_UnitLive() || unitList[i].get_AIState() == AIState.SPAWN) {
                    unitList[i].set_UnitDie();
                }
            }
        }
    }

    /// <summary>
    /// Among monsters that are dead and in DIE state, returns the one with the highest
    /// monGroupType. Because the comparison is strict, the first one found wins a tie. For example,
    /// dead monsters with groups 0, 2 and 2 return the first group-2 monster. It returns null when
    /// none qualify.
    /// </summary>
    public ComponentController get_LastMon() {
        int checkMonGroup = -1;
        ComponentController lastMon = null;
        for (int i = 0; i < monUnitList.Count; i++) {
            if (!monUnitList[i].check_UnitLive() && monUnitList[i].get_AIState() == AIState.DIE) {
                if (checkMonGroup < (int)monUnitList[i].get_UnitTable().monGroupType) {
                    checkMonGroup = (int)monUnitList[i].get_UnitTable().monGroupType;
                    lastMon = monUnitList[i];
                }
            }
        }
        return lastMon;
    }

    /// <summary>
    /// Both fields are rewritten by each checkFirstSkill call and read by the game UI through
    /// set_TimeTowerDebuff.
    /// </summary>
    public bool m_bTimeTowerBuff;
    public TimeDungeonType m_timeDgnType;

    /// <summary>
    /// Returns true if any updatable unit on either side started its round-first skill. Between the
    /// two loops it decides the time tower state: m_timeDgnType is reset to Max, and the buff stays
    /// on only when the selected stage is a TimeTower dungeon in Game state whose world table
    /// subtype is Muhsin or Wizard.
    /// </summary>
    public bool checkFirstSkill() {
        bool bActiveFirstSkill = false;
        for (int i = heroUnitList.Count - 1; i >= 0; i--) {
            if (heroUnitList[i].m_bUpdateOn && heroUnitList[i].run_RoundFirstSkill()) {
                bActiveFirstSkill = true;
            }
        }
        //시간반전탑 버프걸어주기
        m_bTimeTowerBuff = (GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.TimeTower && Main.instance.mainState == MainState.Game);
        m_timeDgnType = TimeDungeonType.Max;
        if (m_bTimeTowerBuff) {
            m_bTimeTowerBuff = false;
            WorldTableData stageTable = TableDataManager.instance.get_WorldTableData(GameData.SelectStage.worldIndex);
            if (stageTable != null) {
                m_timeDgnType = (TimeDungeonType)stageTable.subType;
                if (m_timeDgnType == TimeDungeonType.Muhsin || m_timeDgnType == TimeDungeonType.Wizard)
                    m_bTimeTowerBuff = true;
            }
        }
        for (int i = monUnitList.Count - 1; i >= 0; i--) {
            if (monUnitList[i].m_bUpdateOn && monUnitList[i].run_RoundFirstSkill()) {
                bActiveFirstSkill = true;
            }
            //시간반전탑 버프
            if (m_bTimeTowerBuff) {
                // Every monster gets the debuff shield, whatever its update flag, with
                // int.MaxValue as its amount. Muhsin selects the samurai debuff and Wizard the
                // wizard debuff.
                monUnitList[i].add_Shield(m_timeDgnType == TimeDungeonType.Muhsin ? SkillCommandType.Time_Buff_Samurai_Debuff : SkillCommandType.Time_Buff_Wizard_Debuff, int.MaxValue, 0f);
            }
        }
        // Called on every checkFirstSkill run, so the UI is refreshed even when no tower buff
        // applies.
        UIManager.instance.m_pGameUI.set_TimeTowerDebuff();
        return bActiveFirstSkill;
    }

    public void setEnemyTeamAllAngry(ComponentController _pOwner, float _nTIme) {
        // Targets the opposing side; since only a Hero owner maps to monUnitList, a Monster or
        // HeroAI owner makes the heroes angry.
        List<ComponentController> unitList = _pOwner.get_TeamType() == TeamType.Hero ? monUnitList : heroUnitList;
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i].check_UnitLive()) {
                unitList[i].add_Angry(_pOwner, _nTIme);
            }
        }
    }

    public ComponentController get_CompareHeroChar(GameObject obj) {
        for (int i = 0; i < heroUnitList.Count; i++) {
            // Matches a hero by the GameObject of its CharacterController, ignoring tower units
            // and anything not GameUnit owned.
            if (heroUnitList[i].get_CharacterController().gameObject == obj && heroUnitList[i].isTowerUnit == false && heroUnitList[i].unitOwnerType == UNIT_OWNER.GameUnit) {
                return heroUnitList[i];
            }
        }
        return null;
    }
    public ComponentController get_CompareMonsterChar(GameObject obj) {
        // A null obj returns null without scanning, so a null object cannot match a monster.
        if (obj != null) {
            for (int i = 0; i < monUnitList.Count; i++) {
                if (monUnitList[i].get_CharacterController().gameObject == obj) {
                    return monUnitList[i];
                }
            }
        }
        return null;
    }

    public ComponentController get_TombStoneUnit(TeamType _team) {
        List<ComponentController> unitList = _team == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < unitList.Count; i++) {
            // Returns the first GameUnit-owned, non-tower unit in TombStone state. These are the
            // units that Update_Hero and Update_Monster leave in the lists.
            if (unitList[i].get_AIState() == AIState.TombStone && unitList[i].isTowerUnit == false && unitList[i].unitOwnerType == UNIT_OWNER.GameUnit) {
                return unitList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Scans the unit's opponents. A live opponent that targets unitCont drops it and immediately
    /// looks for a new target. Control-attack orders are cleared only on the monster list, and any
    /// such clear also resets the hero selection in the UI once, after the loop.
    /// </summary>
    public void resetAggro(ComponentController unitCont) {
        List<ComponentController> unitList = unitCont.get_TeamType() == TeamType.Hero ? monUnitList : heroUnitList;
        bool isReset = false;
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i].check_UnitLive()) {
                if (unitList[i].get_TargetUnit() == unitCont) {
                    unitList[i].resetTargetUnit();
                    unitList[i].find_Target();
                }
                if (unitList == monUnitList && unitList[i].get_ControlTargetUnit == unitCont) {
                    unitList[i].set_ControlAtk(null);
                    isReset = true;

                }
            }
        }
        if (isReset) {
            UIManager.instance.m_pGameUI.set_selectHero(false, null);
        }
    }
    public int get_TargetMeUnitNum(ComponentController _pCon, TeamType _team) {
        List<ComponentController> unitList = _team == TeamType.Hero ? heroUnitList : monUnitList;
        int getNum = 0;
        for (int i = 0; i < unitList.Count; i++) {
            // Counts every unit on the side that targets _pCon, dead ones included, since no live
            // check is made.
            if (unitList[i].get_TargetUnit() == _pCon) {
                getNum++;
            }
        }
        return getNum;
    }
    public List<ComponentController> get_TargetMeUnitList(ComponentController _pCon, TeamType _team) {
        List<ComponentController> unitList = _team == TeamType.Hero ? heroUnitList : monUnitList;
        List<ComponentController> getUnitList = new List<ComponentController>();
        for (int i = 0; i < unitList.Count; i++) {
            // Builds a new list on each call, so callers can change it without touching the
            // registry.
            if (unitList[i].get_TargetUnit() == _pCon) {
                getUnitList.Add(unitList[i]);
            }
        }
        return getUnitList;
    }

    #region Skill SendUnits 
    /// <summary>
    /// Maps skill owner and target side to a list. A hero skill on MyTeam gives heroes, a monster
    /// skill on MyTeam gives monsters, a hero skill on the other side gives monsters, and a monster
    /// skill on the other side gives heroes.
    /// </summary>
    public List<ComponentController> get_SkillSendTeamList(bool _bHeroSkill, SkillTarget _targetTeam) {
        if (_targetTeam == SkillTarget.MyTeam) {
            if (_bHeroSkill == false)
                return instance.monUnitList;
        }
        else {
            if (_bHeroSkill == true)
                return instance.monUnitList;
        }
        return instance.heroUnitList;
    }

    /// <summary>
    /// Same mapping as get_SkillSendTeamList, returned as a TeamType instead of a list.
    /// </summary>
    public TeamType get_SkillSendTeamType(bool _bHeroSkill, SkillTarget _targetTeam) {
        if (_targetTeam == SkillTarget.MyTeam) {
            if (_bHeroSkill == false)
                return TeamType.Monster;
        }
        else {
            if (_bHeroSkill == true)
                return TeamType.Monster;
        }
        return TeamType.Hero;
    }

    public ComponentController get_SkillTypeCondiUnit(TeamType _team, SkillTargetCondi _condi) {
        switch (_condi) {
            case SkillTargetCondi.HpHigh: return get_StatHighUnit(_team, StatType.MaxHp);
            case SkillTargetCondi.ADHigh: return get_StatHighUnit(_team, StatType.AD);
            case SkillTargetCondi.ApHigh: return get_StatHighUnit(_team, StatType.AP);
            case SkillTargetCondi.APLow: return get_StatLowUnit(_team, StatType.AP);
            case SkillTargetCondi.HpLow: return get_StatLowUnit(_team, StatType.MaxHp);
            case SkillTargetCondi.ADLow: return get_StatLowUnit(_team, StatType.AD);
            // NowHpLow compares StatType.HpPer, the current HP ratio, while HpLow compares MaxHp.
            // Any condition not listed returns null.
            case SkillTargetCondi.NowHpLow: return get_StatLowUnit(_team, StatType.HpPer);
            case SkillTargetCondi.Random: return get_RandomUnit(_team);
            case SkillTargetCondi.NoControl: return get_NoControlUnit(_team);
            default: return null;
        }
    }

    /// <summary>
    /// Walks live units in list order; each one becomes the candidate and then stops the walk with
    /// a 30% chance. With three live units the odds are 30%, 21% and 49%, because the last live
    /// unit is kept when no stop happens. It returns null when no unit is alive.
    /// </summary>
    ComponentController get_RandomUnit(TeamType _team) {
        ComponentController retCon = null;
        List<ComponentController> pSendTeam = _team == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < pSendTeam.Count; i++) {
            if (pSendTeam[i].check_UnitLive()) {
                retCon = pSendTeam[i];
                int change = UnityEngine.Random.Range(0, 100);
                if (change < 30)
                    break;
            }
        }
        return retCon;
    }

    /// <summary>
    /// Starting at -1 lets a unit with stat 0 still be picked. On a tie the first unit found is
    /// kept.
    /// </summary>
    ComponentController get_StatHighUnit(TeamType _team, StatType _stat) {
        List<ComponentController> pSendTeam = _team == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController retCon = null;
        float nCheck = -1;
        for (int i = 0; i < pSendTeam.Count; i++) {
            if (pSendTeam[i].check_UnitLive()) {
                if (pSendTeam[i].get_UnitData(_stat) > nCheck) {
                    nCheck = pSendTeam[i].get_UnitData(_stat);
                    retCon = pSendTeam[i];
                }
            }
        }
        return retCon;
    }
    ComponentController get_StatLowUnit(TeamType _team, StatType _stat) {
        List<ComponentController> pSendTeam = _team == TeamType.Hero ? heroUnitList : monUnitList;
        ComponentController retCon = null;
        // Starts from int.MaxValue stored as a float, so any live unit's stat below that replaces
        // it. On a tie the first unit found is kept.
        float nCheck = 2147483647;
        for (int i = 0; i < pSendTeam.Count; i++) {
            if (pSendTeam[i].check_UnitLive()) {
                float nData = pSendTeam[i].get_UnitData(_stat);
                if (nData < nCheck) {
                    nCheck = nData;
                    retCon = pSendTeam[i];
                }
            }
        }
        return retCon;
    }
    /// <summary>
    /// Returns the first unit whose check_NoControl passes, without a separate live check.
    /// </summary>
    ComponentController get_NoControlUnit(TeamType _team) {
        List<ComponentController> pSendTeam = _team == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < pSendTeam.Count; i++) {
            if (pSendTeam[i].check_NoControl()) {
                return pSendTeam[i];
            }
        }
        return null;
    }
    #endregion


    /// <summary>
    /// Only heroes are initialised for the new round; monsters are not touched here.
    /// </summary>
    public void init_BattleRound(BattleRound _round) {
        for (int i = 0; i < heroUnitList.Count; i++) {
            heroUnitList[i].init_Round(_round);
        }
    }

    /// <summary>
    /// For a move, every live hero stores the target position and the control flag, but only heroes
    /// that pass check_AvailableMove switch to CONTROLPOS right away. Stopping only clears the
    /// flag.
    /// </summary>
    public void set_ControllMove(bool _bMove, Vector3 _targetPos) {
        for (int i = 0; i < heroUnitList.Count; i++) {
            if (heroUnitList[i] != null && heroUnitList[i].check_UnitLive()) {
                if (_bMove) {
                    if (heroUnitList[i].check_AvailableMove()) {
                        heroUnitList[i].set_AIState(AIState.CONTROLPOS, _targetPos);
                    }
                    heroUnitList[i].set_ControllPosVec(_targetPos);
                    heroUnitList[i].set_ControllPos(true);
                }
                else
                    heroUnitList[i].set_ControllPos(false);
            }
        }
    }

    /// <summary>
    /// Remembers the focused unit between pause_Unit and resume_Unit; resume_Unit reads it to
    /// decide whether a null call may resume.
    /// </summary>
    ComponentController m_pPauseCon = null;
    /// <summary>
    /// Pauses every unit except _pCon. A focused hero is moved to the focus layer, while a focused
    /// monster is only left unpaused and keeps its layer.
    /// </summary>
    public void pause_Unit(ComponentController _pCon) {
        m_pPauseCon = _pCon;
        for (int i = 0; i < heroUnitList.Count; i++) {
            if (heroUnitList[i] != _pCon) {
                heroUnitList[i].pauseUnit(true);
            }
            else {
                heroUnitList[i].pauseUnit(false);
                UtilMain.ChangeLayersRecursively(_pCon.get_transform, TextData.FocusLayer);
            }
        }
        for (int i = 0; i < monUnitList.Count; i++) {
            if (monUnitList[i] != _pCon) {
                monUnitList[i].pauseUnit(true);
            }
            else {
                monUnitList[i].pauseUnit(false);
            }
        }
    }
    public void resume_Unit(ComponentController _pCon) {
        // A call with null while a focus pause is active returns without resuming, so only a call
        // that passes a unit ends that pause. Otherwise every unit is unpaused, every unit is
        // reset to the default layer, and the record is cleared.
        if (_pCon == null && m_pPauseCon != null) {
            return;
        }
        for (int i = 0; i < heroUnitList.Count; i++) {
            heroUnitList[i].pauseUnit(false);
            UtilMain.ChangeLayersRecursively(heroUnitList[i].get_transform, TextData.DefaultLayer);
        }
        for (int i = 0; i < monUnitList.Count; i++) {
            monUnitList[i].pauseUnit(false);
            UtilMain.ChangeLayersRecursively(monUnitList[i].get_transform, TextData.DefaultLayer);
        }
        m_pPauseCon = null;
    }

    /// <summary>
    /// Counts live units on one side; an empty list gives 0.
    /// </summary>
    public int get_TeamLiveUnitNum(TeamType _team) {
        int getNum = 0;
        List<ComponentController> unitList = _team == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < unitList.Count; i++) {
            if (unitList[i].check_UnitLive()) {
                getNum++;
            }
        }
        return getNum;
    }

    /// <summary>
    /// 공유데미지 처리 
    /// </summary>
    public void set_ShareDamage(ComponentController m_pOwner, DamageData _pData, int _nAD, int _nAP) {
        // Every live teammate except the owner receives a new DamageData with the given AD and AP,
        // typed as ReflectDamage. The attacker, sub-damage, effect and hit count are copied from
        // _pData.
        List<ComponentController> pShareTeam = m_pOwner.get_TeamType() == TeamType.Hero ? heroUnitList : monUnitList;
        for (int i = 0; i < pShareTeam.Count; i++) {
            if (pShareTeam[i] != m_pOwner && pShareTeam[i].check_UnitLive()) {
                pShareTeam[i].set_Damage(new DamageData(_pData.attaker, _nAD, _nAP, false, false, _pData.subDamageData,
                    _pData.effectType, _pData.maxAtkCnt, DamageData.DamageType.ReflectDamage));
            }
        }
    }

    #region HideHpUnitGauge
    public void hideHeroTeam(bool _bHide) {
        for (int i = 0; i < heroUnitList.Count; i++) {
            heroUnitList[i].hideUnit(_bHide);
        }
    }
    public void hideMonsterTeam(bool _bHide) {
        for (int i = 0; i < monUnitList.Count; i++) {
            monUnitList[i].hideUnit(_bHide);
        }
    }
    /// <summary>
    /// Any team other than Monster, including HeroAI, toggles the hero gauges.
    /// </summary>
    public void hideTeamHpGauge(TeamType _team, bool _bHide) {
        if (_team == TeamType.Monster) {
            for (int i = 0; i < monUnitList.Count; i++) {
                monUnitList[i].set_HideHpGage(_bHide);
            }
        }
        else {
            for (int i = 0; i < heroUnitList.Count; i++) {
                heroUnitList[i].set_HideHpGage(_bHide);
            }
        }
    }
    #endregion
    public void setMonsetSelect(bool bSelectMode) {
        for (int i = 0; i < monUnitList.Count; ++i)
            monUnitList[i].setMonsetSelect(bSelectMode);
    }

    #region Make_GUIUnit

    public GameObject make_GUIUnit(string _name, Vector3 _pos, Vector3 _rot, Transform _parents, string _sLayerName, bool _onShadow = false) {
        // Defaults the skin quality to Bone4 when the caller does not give one.
        return make_GUIUnit(_name, _pos, _rot, _parents, _sLayerName, _onShadow, SkinQuality.Bone4);
    }

    //GUI에 보여지는 유닛들을 생성할때 사용 부모 유닛들 아래쪽에 생겨나게 해야함
    public GameObject make_GUIUnit(string _name, Vector3 _pos, Vector3 _rot, Transform _parents, string _sLayerName, bool _onShadow, SkinQuality _skinQuality) {
        UnityEngine.Object _unit = AssetManager.instance.getAssetPrefab(_name); 
        if (_unit == null) {
            return null;
        }
        // The unit is instantiated at _pos and _rot in world space, then parented. The local
        // position and rotation are set again afterwards, so _pos and _rot end up relative to
        // _parents.
        GameObject retObj = UnityEngine.Object.Instantiate(_unit, _pos, Quaternion.Euler(_rot)) as GameObject;

        // Skin quality is set only when the low-quality mode option is off.
        if( !Main.instance.isLowModeOption )
        {
            SkinnedMeshRenderer renderer = retObj.GetComponentInChildren<SkinnedMeshRenderer>();
            renderer.quality = _skinQuality;
        }
        retObj.tag = TextData.HERO;

        // The scale is saved before parenting and restored after, because assigning
        // transform.parent keeps the world transform and would rescale the unit under a scaled
        // parent.
        Vector3 _scale = retObj.transform.localScale;
        retObj.transform.parent = _parents;
        retObj.transform.localPosition = _pos;
        retObj.transform.localRotation = Quaternion.Euler(_rot);
        retObj.transform.localScale = _scale;
        // With shadows off, the CharacterController is disabled and the SwiftShadow object is
        // unregistered before it is destroyed.
        if (_onShadow == false) {
            //Shadow Off
            retObj.GetComponent<CharacterController>().enabled = false;
            LostPolygon.SwiftShadows.SwiftShadow swiftShadow = retObj.GetComponentInChildren<LostPolygon.SwiftShadows.SwiftShadow>();
            if (swiftShadow != null) {
                swiftShadow.UnregisterShadow();
                UnityEngine.Object.Destroy(swiftShadow.gameObject);
            }
        }
        // A null or empty layer name leaves the prefab's layers unchanged.
        if (!string.IsNullOrEmpty(_sLayerName)) {
            UtilMain.ChangeLayersRecursively(retObj.transform, _sLayerName);
        }
		//길찾기 기능 off
        NavMeshAgent agent = retObj.GetComponent<NavMeshAgent>();
        agent.enabled = false;
        return retObj;
    }

    public GameObject make_GUIUnit(string _name, Transform _parents, string _sLayerName, bool _onShadow) {
        // Places the unit at the parent's origin with no rotation.
        return make_GUIUnit(_name, Vector3.zero, Vector3.zero, _parents, _sLayerName, _onShadow);
    }

    #endregion // Make_GUIUnit

    public void ReceiveRaidData(int index, RaidPacketData data)
    {
        // AI 호스트 상황이면 AI를 통해서 업데이트 한다.
        bool isHost = RaidManager.instance.RoomMasterIdx == RaidManager.instance.MyUnitIndex;
        // On the raid host, packets for HeroAI units are ignored because the host drives those
        // units itself. Packets for this client's own index are also ignored. Other packets go to
        // the matching hero, and an unknown index only logs an error.
        ComponentController heroUnit = get_NetHero(TeamType.Hero, index);
        if (isHost && heroUnit != null && heroUnit.get_RaidAIType() == RaidAIType.HeroAI) //이걸 빼고 호스트가 AI가 아닌경우에 보내버리면 AI가 바뀌는 상황이 문제가 되었다.
        {
            return;
        }

        if (index != RaidManager.instance.MyUnitIndex)
        {
            if (heroUnit != null)
            {
                heroUnit.ReceiveRaidData(data);
            }
            else
            {
                UnityEngine.Debug.LogError("ReceiveRaidData heroUnit is Null [RaidIndex]:" + index);
            }
        }
    }

    /// <summary>
    /// Linear scan returning the first unit whose netUnitKey matches. Any team other than Hero
    /// searches the monster list, and it returns null when there is no match.
    /// </summary>
    public ComponentController get_NetHero(TeamType _team, int _raidIndex)
    {
        List<ComponentController> units = _team == TeamType.Hero ? heroUnitList : monUnitList;

        foreach (ComponentController cc in units)
        {
            if (cc.netUnitKey == _raidIndex)
            {
                return cc;
            }
        }

        return null;
    }

    public void ReceivePVPData(PvpPacketData data)
    {
        // A packet for a known monster key is applied directly. An unknown ID below 32 creates the
        // enemy. A higher ID creates a summon or copy only when it has a positive owner ID and is
        // at or above the current monster summon key. Any other unknown ID is dropped.
        ComponentController unit = get_NetHero(TeamType.Monster, data.uniqueID);
        if (unit != null)
        {
            unit.ReceivePvpData(data);
        }
        else
        {
            //소환수와 카피는 UniqueID가 32이상
            if (data.uniqueID < 32)
            {
                BattleManager.instance.make_ThreePvpEnemy();
            }
            else if (data.ownerUniqueID > 0 && data.uniqueID >= ThreeBattleManager.instance.NowTeamSummonUnitKey(TeamType.Monster))
            {
                if (data.ownerType == 2) //Summon
                {
                    BattleManager.instance.makePvpSummonUnit(data.ownerUniqueID, data.uniqueID, data.localPosition, data.summonTableID, data.summonLv);
                }
                else if (data.ownerType == 1) //Copy
                {
                    instance.make_pvpCopyUnit(data.ownerUniqueID, data.uniqueID, data.localPosition, data.summonTableID, data.summonLv, data.copyPer, data.copySec);
                }
            }
        }
    }
    public void ReceivePvpHpData(PvpEnemyInfoPacket data)
    {
        // HP packets address the local hero side by unique ID, and unknown IDs are ignored.
        ComponentController unit = get_NetHero(TeamType.Hero, data.uniqueID);
        if (unit != null)
        {
            unit.ReceivePvpHpData(data);
        }
    }

    /// <summary>
    /// Finds the first hero with the key; if that hero is dead the search stops and returns null
    /// instead of trying later entries.
    /// </summary>
    public ComponentController getPvpTargetUnit(int _netUnitKey)
    {
        for (int i = 0; i < heroUnitList.Count; i++)
        {
            if (heroUnitList[i] != null && heroUnitList[i].netUnitKey == _netUnitKey)
            {
                if (heroUnitList[i].check_UnitLive())
                    return heroUnitList[i];
                else
                    break;
            }
        }
        return null;
    }
}
