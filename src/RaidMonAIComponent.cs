/*
 * Drives a raid boss whose skills are ordered through battle-wide counters rather than chosen by
 * the boss itself. Update watches those counters; when one rises, the matching skill is loaded
 * from the skill table and either fired at once or, for the four casting types, given a cast time
 * during which warning areas are placed and tinted red and time bomb countdowns tick. When the
 * cast time runs out the areas are cleared and the linked effect of the next table entry is
 * spawned at each stored target. Death and destroy cancel the cast and remove the area objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class RaidMonAIComponent : AIComponent
{
    private RaidBossSkillAreaData[] m_SkillAreaData = null;
    private GameObject[] m_SkillAreaArr = null;
    private tk2dSprite[] m_BossSkillAreaSp = null;
    private SkillTableData m_UseSkillTable = null;

    private int m_nSkillCntIndex = 0;                     //광광자의 스킬 하나를 갖는 배열
    private float m_fSkillCastingTime = 0.0f;
    
    private int m_nUseSkillIndex = 0;
    private int m_nUseSkillLevel = 0;

    /// <summary>
    /// Whole seconds left shown on the time bomb effects; set from the cast time and lowered as the
    /// cast runs.
    /// </summary>
    private float timeBoomCountTime = 0;
    
    /// <summary>
    /// Countdown effects created for the current time bomb cast; destroyed and emptied by
    /// remove_AllSkillArea.
    /// </summary>
    private List<TimeBombControl> m_TimeBombConList = new List<TimeBombControl>();

    /// <summary>
    /// Sprite scales for circle and rectangle areas; the transform scale passed to
    /// make_RealRaidSkillArea applies on top of these.
    /// </summary>
    private Vector3 circleScale = new Vector3(0.3f, 0.3f, 1f);
    private Vector3 rectScale = new Vector3(0.3f, 0.18f, 1f);

    public RaidMonAIComponent(ComponentController _con) : base(_con) { }

    #region RaidBoss용 메서드    
    /// <summary>
    /// Last seen value of each battle-wide boss skill counter; Update starts a skill when a counter
    /// in BattleManager moves past its copy here.
    /// </summary>
    private int[] m_nSkillCntArr = new int[5];
    public int useSkillIndex
    {
        get { return m_nUseSkillIndex; }
        set
        {
            m_nUseSkillIndex = value;
        }
    }
    public int useSkillLevel
    {
        get { return m_nUseSkillLevel; }
        set { m_nUseSkillLevel = value; }
    }
    //광광자의 스킬값을 받기 위한 배열 인덱스
    public int skillCntIndex
    {
        get { return m_nSkillCntIndex; }
        set { m_nSkillCntIndex = value; }
    }

    //광광자의 스킬값을 관리 배열
    public int[] skillCntArr
    {
        get { return m_nSkillCntArr; }
        set { m_nSkillCntArr = value; }
    }
    #region 스킬캐스팅 관련 메서드

    //광광자의 스킬 캐스팅 시간---------보스 스킬에만 사용- 
    public float skillCastingTime
    {
        get { return m_fSkillCastingTime; }
        set { m_fSkillCastingTime = value; }
    }

    //광광자의 스킬 캐스팅 타임
    private float m_fCastingRunTime = -1.0f;
    /// <summary>
    /// Seconds elapsed in the current cast; -1 means no cast is running, which is what lets Update
    /// pick a new skill.
    /// </summary>
    private float castingRunTime
    {
        get { return m_fCastingRunTime; }
        set { m_fCastingRunTime = value; }
    }

    //말그대로 보스가 시전하는 스킬의 범위 데이터
    private RaidBossSkillAreaData[] skillAreaData
    {
        get { return m_SkillAreaData; }
        set { m_SkillAreaData = value; }
    }
    #endregion
    #endregion

    /// <summary>
    /// Dying cancels any cast in progress and removes its warning areas, so Update stops advancing
    /// the pending skill.
    /// </summary>
    public override void set_AIState(AIState state)
    {
        base.set_AIState(state);
        if (m_aiState == AIState.DIE)
        {
            castingRunTime = -1.0f;
            remove_AllSkillArea();
        }
    }
    #region 레이드 보스에서 직접 시전하는 스킬 + 광광자가 설정하는 스킬 관련

    //광광자가 설정하는 대상 스킬 설정 및 드로우
    private void set_CastingArea()
    {
        // Each casting type first fills skillAreaData and then draws warning areas from it; the
        // draw methods read that data, so the order matters.
        switch (m_UseSkillTable.cmdType)
        {
            case SkillCommandType.Meteor:
                set_AllCastingSkillArea();
                draw_AllCastingSkillArea();
                break;
            case SkillCommandType.MultiLaser:
                set_MultiLaserSkillArea();
                draw_MultiLaserSkillArea();
                break;
            case SkillCommandType.RotateLaser:
                set_RotateLaserSkillArea();
                draw_RotateLaserSkillArea();
                break;
            case SkillCommandType.TimeBomb:
                set_TimeBombSkillArea();
                draw_TimeBombSkillArea();
                break;
        }
    }

    //레이드 로테이트라저 타겟지역 설정
    private void set_RotateLaserSkillArea()
    {
        // A single lane at the centre, which is the origin.
        skillAreaData = new RaidBossSkillAreaData[1];
        skillAreaData[0] = new RaidBossSkillAreaData(0, get_CenterPos(), null);
    }
    //레이드 레이저라저 타겟지역 설정
    private void set_MultiLaserSkillArea()
    {
        // Number of laser lanes to fire, read from the skill table.
        int nTypeValue = (int)m_UseSkillTable.get_SkillValue(1, 1);
        skillAreaData = new RaidBossSkillAreaData[nTypeValue];
        //위치를 셔플해서 결정해준다. 10개의 장소가 정해지고 그 중에서 4,3,2,1의 장소가 정해진다
        List<int> vecSuffle = new List<int>();
        List<int> vecResult = new List<int>();
        for (int i = 0; i < 10; i++)//스킬 범위 갯수
        {
            vecSuffle.Add(i);
        }
        // Each pick removes its slot from the pool, so the chosen lanes never repeat.
        for (int i = 0; i < nTypeValue; i++)
        {
            int nRand = RaidManager.instance.raidRandom.Next(0, vecSuffle.Count);
            vecResult.Add(vecSuffle[nRand]);
            vecSuffle.RemoveAt(nRand);
        }
        //위치 타입에 맞는 인덱스를 찾아서 실제 레이저 포지션값 갱신
        for (int i = 0; i < skillAreaData.Length; i++)
        {
            skillAreaData[i] = new RaidBossSkillAreaData(0, get_MultiLaserPos(vecResult[i]) + get_CenterPos(), null);
        }
    }
    private Vector3 get_CenterPos()
    {
        return Vector3.zero;
    }
    //레이드 레이저의 x포지션값을 리턴 해줌
    private Vector3 get_MultiLaserPos(int index)
    {
        // Ten lanes 24 units apart: index 0 gives x -108 and index 9 gives x 108, matching the
        // 24-wide rectangles drawn for them.
        float maxX = -108f;
        return new Vector3((maxX + 24 * index), 2f, 0);

    }

    /// <summary>
    /// Null or dead heroes fail this check, leaving a null slot in skillAreaData that the draw and
    /// fire steps pass over.
    /// </summary>
    private bool check_SetRaidSkillTarget(ComponentController _con)
    {
        if (_con == null) return false;
        if (_con.check_UnitLive() == false) return false;
        return true;
    }
    //시간폭탄 범위 설정
    private void set_TimeBombSkillArea()
    {
        skillAreaData = null; 
        // One slot per hero; each entry keeps the hero itself so the indicator and the blast can
        // follow that hero.
        skillAreaData = new RaidBossSkillAreaData[UnitManager.instance.heroUnitList.Count];
        // Starts the displayed countdown at the full cast time.
        timeBoomCountTime = skillCastingTime;
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
        {
            if (!check_SetRaidSkillTarget(UnitManager.instance.heroUnitList[i])) continue;
            skillAreaData[i] = new RaidBossSkillAreaData(0, UnitManager.instance.heroUnitList[i].get_Pos(), UnitManager.instance.heroUnitList[i]);
        }
    }
    //메테오 범위 설정
    private void set_AllCastingSkillArea()
    {
        skillAreaData = null;
        skillAreaData = new RaidBossSkillAreaData[UnitManager.instance.heroUnitList.Count];
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
        {
            if (!check_SetRaidSkillTarget(UnitManager.instance.heroUnitList[i])) continue;
            // Meteors keep the hero's position at cast start, so a hero who moves away leaves the
            // marked spot.
            skillAreaData[i] = new RaidBossSkillAreaData(0, UnitManager.instance.heroUnitList[i].get_Pos(), null);
        }
    }

    //광광자 삭제시 처리

    public override void destroy()
    {
        remove_AllSkillArea();
    }
    //만들어질 레이드 범위 프리팹 타입을 넣어주면 타입에 맞는 영역 프리팹을 생성해 줌.
    private void make_RealRaidSkillArea(Transform _parent, ref GameObject _skillAreaObj, ref tk2dSprite _skillAreaSp, SkillShape _shape, Vector3 _pos, Vector3 _scale)
    {
        // The ref parameters let the caller's array slots receive the new object and its sprite.
        // Sprite name and sprite scale come from the shape, while the transform scale is applied
        // separately, so a rect with (24, 240, 1) draws a tall lane.
        _skillAreaObj = GameObject.Instantiate(Resources.Load("Effect/UnitSkill/RealRaidSkill/SkillArea")) as GameObject;
        _skillAreaSp = _skillAreaObj.GetComponent<tk2dSprite>();
        _skillAreaSp.SetSprite(_shape == SkillShape.Circle ? "SkillAreaCircle" : "SkillAreaRect");
        _skillAreaSp.scale = _shape == SkillShape.Circle ? circleScale : rectScale;
        _skillAreaObj.transform.parent = _parent;
        _skillAreaObj.transform.localPosition = _pos;
        _skillAreaObj.transform.localRotation = DefineClass.Rotate90;
        _skillAreaObj.transform.localScale = _scale;
    }

    //보스의 레이저 레인지 설정창 만들어줌
    private void draw_RotateLaserSkillArea()
    {
        // Earlier areas are destroyed before new arrays replace the old ones, so their objects are
        // not left behind.
        remove_AllSkillArea();
        m_SkillAreaArr = new GameObject[1];
        m_BossSkillAreaSp = new tk2dSprite[1];
        make_RealRaidSkillArea(null, ref m_SkillAreaArr[0], ref m_BossSkillAreaSp[0], SkillShape.Rect, skillAreaData[0].targetPos, new Vector3(24, 240, 1));
        

    }
    //레이드 레이저 시전전 설정창 만들어줌
    private void draw_MultiLaserSkillArea()
    {
        remove_AllSkillArea();
        m_SkillAreaArr = new GameObject[skillAreaData.Length];
        m_BossSkillAreaSp = new tk2dSprite[skillAreaData.Length];

        if (skillAreaData != null)
        {
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                if (skillAreaData[i] == null) continue;
                make_RealRaidSkillArea(null, ref m_SkillAreaArr[i], ref m_BossSkillAreaSp[i], SkillShape.Rect, skillAreaData[i].targetPos, new Vector3(24, 240, 1));

            }
        }
    }

    //시간폭탄 캐스팅 타임 설정창 만들어줌
    private void draw_TimeBombSkillArea()
    {
        remove_AllSkillArea();
        m_SkillAreaArr = new GameObject[skillAreaData.Length];
        m_BossSkillAreaSp = new tk2dSprite[skillAreaData.Length];

        if (skillAreaData != null)
        {
            float testsize = m_UseSkillTable.skillArea;
            
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                if (skillAreaData[i] == null) continue;
                // Parented to the hero's transform so the circle moves with the hero.
                make_RealRaidSkillArea(skillAreaData[i].targetCon.get_transform, ref m_SkillAreaArr[i], ref m_BossSkillAreaSp[i], SkillShape.Circle, Vector3.zero, Vector3.one);
                // After parenting with unit scale, lossyScale holds the hero's world scale;
                // dividing by it keeps the world size at skillArea, e.g. skillArea 3 under a 1.5
                // scale gives a local scale of 2.
                float fscale = m_SkillAreaArr[i].transform.lossyScale.x;
                m_SkillAreaArr[i].transform.localScale = new Vector3(testsize / fscale, testsize / fscale, 1f / fscale);
                // Each hero also gets a countdown effect, kept in the list so later frames can
                // update and remove it.
                TimeBombControl tbCon = EffectManager.instance.get_TimeBombEffect(skillAreaData[i].targetCon);
                tbCon.setTime(timeBoomCountTime);
                m_TimeBombConList.Add(tbCon);
            }
        }
    }
    //메테오 캐스팅 타임 설정창 만들어줌
    private void draw_AllCastingSkillArea()
    {
        remove_AllSkillArea();
        m_SkillAreaArr = new GameObject[skillAreaData.Length];
        m_BossSkillAreaSp = new tk2dSprite[skillAreaData.Length];
        if (skillAreaData != null)
        {
            float testsize = m_UseSkillTable.skillArea;
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                //유닛이 없으면 지나간다.
                if (skillAreaData[i] == null) continue;
                // Placed in world space at the captured position, sized by the table's skill area.
                make_RealRaidSkillArea(null, ref m_SkillAreaArr[i], ref m_BossSkillAreaSp[i], SkillShape.Circle, skillAreaData[i].targetPos, new Vector3(testsize, testsize, 1));

            }
        }
    }

    //설정창을 제거해줌
    public void remove_AllSkillArea()
    {
        //스킬영역 생성창을 제거해줌
        m_BossSkillAreaSp = null;

        // Runs before every draw, before firing, on death and on destroy; the bomb countdown
        // resets together with the areas.
        timeBoomCountTime = 0;
        //시간폭탄 이펙트를 제거해줌
        if (m_TimeBombConList.Count > 0)
        {
            for (int i = 0; i < m_TimeBombConList.Count; i++)
            {
                if (m_TimeBombConList[i] != null)
                    GameObject.Destroy(m_TimeBombConList[i].gameObject);
            }
            m_TimeBombConList.Clear();
        }
        // Area objects are only destroyed when an array exists; the time bomb list above is
        // handled either way.
        if (m_SkillAreaArr == null) return;
        for (int i = 0; i < m_SkillAreaArr.Length; i++)
        {
            if (m_SkillAreaArr[i] != null)
            {
                GameObject.Destroy(m_SkillAreaArr[i]);
                m_SkillAreaArr[i] = null;
            }
        }
        m_SkillAreaArr = null;
    }

    #endregion

    /// <summary>
    /// Left empty so ordinary targeting does not change the boss's target; only set_RaidBossTarget
    /// does.
    /// </summary>
    public override void set_TargetUnit(ComponentController targetUnit)
    {
    }
    //레이드 보스의 타겟은 광광자이다
    public void set_RaidBossTarget(ComponentController _targetUnit)
    {
        m_targetUnitCon = _targetUnit;
    }

    #region 레이드보스에서 돌아가는 메서드    
    public override RaidAIType get_RaidAIType()
    {
        return RaidAIType.Mon;
    }


    //기본 작업
    public override void Update()
    {
        //체크 Idle에서만 돌기 때문에 Attack등에서는 캐스팅 시간을 재지않음---
        switch (m_aiState)
        {
            // While the boss is casting, dead, destroyed or reviving, no new skill order is read.
            case AIState.SKILL:
            case AIState.DIE:
            case AIState.DESTROY:
            case AIState.Revival:
                break;
            default:
                {
                    // With no cast running, finds the first counter in BattleManager that has
                    // grown past its local copy, syncs the copy, and starts the skill index and
                    // level stored for that slot. The break limits this to one new skill per
                    // frame, so other raised counters wait for later frames.
                    if (castingRunTime <= -1.0f)
                    {
                        for (int i = 0; i < skillCntArr.Length; i++)
                        {
                            if (skillCntArr[i] < BattleManager.instance.bossSkillCntArr[i])
                            {
                                skillCntArr[i] = BattleManager.instance.bossSkillCntArr[i];
                                skillCntIndex = i;
                            
                                int nTurn = BattleManager.instance.bossSkillIdxArr[skillCntIndex];
                                int nLevel = BattleManager.instance.bossSkillLevelArr[skillCntIndex];
                                set_RaidBossSkill(nTurn, nLevel);
                                break;
                            }
                    
                        }

                    }
                }
                break;
        }
        
        
            //광광자 스킬 캐스팅 타임이 설정됨
            //캐스팅 시간이 됬으면 실제 스킬을 실행
        if (castingRunTime >= 0f)
        {
            // The cast keeps timing even in SKILL state; only picking a new order is gated
            // by state.
            castingRunTime += Time.deltaTime;
            // Once elapsed time reaches the cast time, areas are removed and the skill fires;
            // run_RealRaidBossSkill sets the timer back to -1.
            if (castingRunTime >= skillCastingTime)
            {
                remove_AllSkillArea();
                run_RealRaidBossSkill();
            }
            else
            {
                // The countdown shows whole seconds left, truncated: with a 5 second cast and 1.3
                // elapsed, 3.7 becomes 3. Effects are only updated when that number changes.
                if (m_TimeBombConList.Count > 0 && timeBoomCountTime != (int)(skillCastingTime - castingRunTime))
                {
                    for (int i = 0; i < m_TimeBombConList.Count; i++)
                    {
                        timeBoomCountTime = (int)(skillCastingTime - castingRunTime);
                        m_TimeBombConList[i].setTime(timeBoomCountTime);
                    }
                }

                // Progress runs from 0 to 1 over the cast and drives the red tint.
                update_CastingSkillArea(castingRunTime / skillCastingTime);
            }
       }
        
        base.Update();
    }
    //광광자가 스킬을 시전하라고 명령하면 이곳으로 들어옴
    private void set_RaidBossSkill(int _skillIndex, int _skillLevel)
    {
        // The table must be loaded first, since check_CastingSkill and get_CastingTime read it.
        set_RealRaidSkill(_skillIndex);
        useSkillLevel = _skillLevel;
        //만약 캐스팅 해야되는 스킬이라면 캐스팅 영역을 설정함.
        if(check_CastingSkill(m_UseSkillTable.cmdType))
        {
            // The timer starts at 0, which also makes Update skip picking new skills until this
            // cast ends.
            skillCastingTime = get_CastingTime();
            castingRunTime = 0.0f;
            //실제 시전할 범위 설정
            set_CastingArea();
        }
        else
        {
            run_RealRaidBossSkill();
        }
    }

    private float get_CastingTime()
    {
        // The table value is in tenths of a second: 30 gives a 3 second cast.
        return m_UseSkillTable.get_SkillValue(0, 0) * 0.1f;
    }

    //실제 시전형식으로 스킬을 불러와줌, (광광자를 보고 보스가 시전하는게 아님)
    private void set_RealRaidSkill(int _skillIndex)
    {
        useSkillIndex = _skillIndex;
        m_UseSkillTable = TableDataManager.instance.get_SkillTableData(useSkillIndex);
    }


    //스킬 커멘드 이름을 넣어주면 실제 구현체 루트 이름을 반환해줌
    private string get_RealRaidEffectName(SkillCommandType _type)
    {
        // Null for any type outside the four raid skills.
        string _effectName = null;
        switch (_type)
        {
            case SkillCommandType.Meteor:
                _effectName = "RealRaidSkill/MeteorEffect";
                break;
            case SkillCommandType.MultiLaser:
                _effectName = "RealRaidSkill/MultiLaser";
                break;
            case SkillCommandType.RotateLaser:
                _effectName = "RealRaidSkill/RotateLaser";
                break;
            case SkillCommandType.TimeBomb:
                _effectName = "RealRaidSkill/TimeBombEffect";
                break;
            default:
                break;
        }
        return _effectName;
    }

    //광광자 타겟으로 대상 설정후 스킬 출력
    //시간초면 초만큼 기다린 후 폭탄타입의 스킬을 내보내줌
    private void run_RealRaidBossSkill()
    {
        //캐스팅 시간 초기화 시켜줌
        castingRunTime = -1.0f;

        //실제 시전할 스킬 이펙트를 SkillManager가 만들어서 캐스팅이 없다고 가정하고 실제 쏴줌.
        if (m_UseSkillTable.cmdType == SkillCommandType.Meteor)
        {
            //다음 스킬 인덱스의 이펙트가 쏴지도록 설정해줌.
            set_RealRaidSkill(useSkillIndex + 1);
            // The command type was checked before the table is swapped to the next index, whose
            // entry supplies the damage data; m_nUseSkillIndex now holds that next index.
            string _effName = get_RealRaidEffectName(SkillCommandType.Meteor);
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                List<UnitSkillData> _pAttackData = new List<UnitSkillData>();
                _pAttackData.Add(new UnitSkillData(m_nUseSkillIndex, useSkillLevel));
                UnitSkillCmdData _pUnitSkillCmdData = new UnitSkillCmdData(controller, _pAttackData);

                // Heroes skipped at cast start have no entry; the rest are struck at the position
                // captured then.
                if (skillAreaData[i] == null) continue;
                SkillManager.instance.makeLinkSkill(_effName, skillAreaData[i].targetPos, _pUnitSkillCmdData, Quaternion.identity);
            }

        }
        else if (m_UseSkillTable.cmdType == SkillCommandType.TimeBomb)
        {
            set_RealRaidSkill(useSkillIndex + 1);
            string _effName = get_RealRaidEffectName(SkillCommandType.TimeBomb);
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                List<UnitSkillData> _pAttackData = new List<UnitSkillData>();
                _pAttackData.Add(new UnitSkillData(m_nUseSkillIndex, useSkillLevel));
                UnitSkillCmdData _pUnitSkillCmdData = new UnitSkillCmdData(controller, _pAttackData);

                if (skillAreaData[i] == null) continue;
                // Fires at the hero's current position, since the bomb entry keeps the hero rather
                // than a fixed point.
                SkillManager.instance.makeLinkSkill(_effName, skillAreaData[i].targetCon.get_Pos(), _pUnitSkillCmdData, Quaternion.identity);
            }

        }
        else if (m_UseSkillTable.cmdType == SkillCommandType.MultiLaser)
        {
            set_RealRaidSkill(useSkillIndex + 1);
            string _effName = get_RealRaidEffectName(SkillCommandType.MultiLaser);
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                List<UnitSkillData> _pAttackData = new List<UnitSkillData>();
                _pAttackData.Add(new UnitSkillData(m_nUseSkillIndex, useSkillLevel));
                UnitSkillCmdData _pUnitSkillCmdData = new UnitSkillCmdData(controller, _pAttackData);

                // Every lane entry is filled in set_MultiLaserSkillArea, so no null check is made
                // here.
                SkillManager.instance.makeLinkSkill(_effName, skillAreaData[i].targetPos, _pUnitSkillCmdData, Quaternion.identity);
            }
        }
        else if (m_UseSkillTable.cmdType == SkillCommandType.RotateLaser)
        {
            set_RealRaidSkill(useSkillIndex + 1);
            string _effName = get_RealRaidEffectName(SkillCommandType.RotateLaser);
            for (int i = 0; i < skillAreaData.Length; i++)
            {
                List<UnitSkillData> _pAttackData = new List<UnitSkillData>();
                _pAttackData.Add(new UnitSkillData(m_nUseSkillIndex, useSkillLevel));
                UnitSkillCmdData _pUnitSkillCmdData = new UnitSkillCmdData(controller, _pAttackData);
                SkillManager.instance.makeLinkSkill(_effName, skillAreaData[i].targetPos, _pUnitSkillCmdData, Quaternion.identity);
            }
        }

    }

    //캐스팅 할 스킬인지 체크
    private bool check_CastingSkill(SkillCommandType _commandType)
    {
        // Matches the types set_CastingArea draws; any other type fires at once in
        // set_RaidBossSkill.
        switch(_commandType)
        {
            case SkillCommandType.Meteor:
            case SkillCommandType.MultiLaser:
            case SkillCommandType.RotateLaser:
            case SkillCommandType.TimeBomb:
                return true;
            default:
                return false;
        }
    }

    #endregion

    AttackData testAttackData;
    //캐스팅 설정창 업데이트
    public void update_CastingSkillArea(float value)
    {
        if (m_BossSkillAreaSp == null) return;
        for (int i = 0; i < m_BossSkillAreaSp.Length; i++)
        {
            if (m_BossSkillAreaSp[i] != null)
            {
                // Fades from white toward red as the cast nears its end: progress 0.5 gives (1,
                // 0.5, 0.5).
                m_BossSkillAreaSp[i].color = new Color(1, 1 - value, 1 - value);
            }
        }
    }
}
