/*
 * Animates one unit in the town battle scene on the UI layer. A caller hands it the unit's object
 * and data, then moves it through TownBattleMonState values with set_State, each carrying an end
 * time and sometimes a die time. Every frame, Update runs two separate switches. The first reacts
 * to the animation state: it plays attack sound cues, switches back to idle when a clip stops, and
 * destroys the object when the death clip ends. The second advances the timed unit state: waiting,
 * sliding in from the summon point, and random battle actions until the win or die time. runTime
 * is reset on every state change and is the clock that both the summon slide and the battle
 * timeline read.
 */
using UnityEngine;
using System;

public class UIUnit_TownBattleControl : MonoBehaviour {
    enum RotateState {
        Front,
        Left,
        Right,
    }

    const float     m_fMinX = -185f;
    const float     m_fMaxX = 185f;
    const float     m_fMoveSpeed = 70f;

    /* ------------------------------------------------------ setting */
    private bool                m_bUpdate               = false;
    /// <summary>
    /// The unit's visual object; Update destroys it when the death animation has finished.
    /// </summary>
    private GameObject          m_Obj                   = null;
    private GameObject          m_Shadow                = null;

    private Animation           m_Ani;


    private TownBattleMonState  m_TownBattleMonState;
    private TownBattleAniState  m_TownBattleAniState;
    private RotateState         m_RotateState;
    /* ------------------------------------------------------ time */
    private float               m_fRunTime;
    private float               m_fEndTime;

    private float               m_fDieTime;
    private float               m_fAniTime;

    /* ------------------------------------------------------ pos */
    private Vector3             dropPos;
    private Vector3             addPos;

    private Vector3             startPos;
    private Vector3             endPos;

    private Vector3             movePos;

    private Vector3             unitPos;
    /// <summary>
    /// Local position where a summoned unit appears before it slides to unitPos.
    /// </summary>
    private Vector3             summonPos           = new Vector3(370f, 0f, -500f);

    /* ------------------------------------------------------ calc */
    private float               m                   = 0f;
    private float               n                   = 0f;

    private float               x1                  = 0f;
    private float               y1                  = 0f;
    private float               x                   = 0f;
    private float               y                   = 0f;
    private float               a                   = 0f;

    /* ------------------------------------------------------ attack */
    private UnitData            m_pUnitData;

    private AttackData          m_pNormalAtkData;



    private AttackData          m_pSkillAtkData;
    /// <summary>
    /// Seconds since the current random action started; compared against the normal attack's
    /// FxFrame times to time sound cues.
    /// </summary>
    private float               AttackFrameTime                  = 0f;
    /// <summary>
    /// Index of the next FxFrame cue to play; reset together with AttackFrameTime on each new
    /// random action.
    /// </summary>
    private int                 nFxPlayCnt   = 0;

    /// <summary>
    /// The first random battle action uses different odds from later ones: rolls 20 to 100 (81 of
    /// 100 values) give Attack, and 1 to 19 give Skill.
    /// </summary>
    private bool                bFirst                          = true;

    #region property
    public bool bUpdate {
        get { return m_bUpdate; }
    }

    private GameObject obj {
        get { return m_Obj; }
    }

    private GameObject shadow {
        get { return m_Shadow; }
    }

    private Animation ani {
        get { return m_Ani; }
    }

    private TownBattleMonState townBattleMonState {
        get { return m_TownBattleMonState; }
    }

    private TownBattleAniState townBattleAniState {
        get { return m_TownBattleAniState; }
    }

    private RotateState rotateState {
        get { return m_RotateState; }
    }

    private float runTime {
        get { return m_fRunTime; }
        set { m_fRunTime = value; }
    }

    private float endTime {
        get { return m_fEndTime; }
    }

    private float dieTime {
        get { return m_fDieTime; }
    }

    private float aniTime {
        get { return m_fAniTime; }
    }


    private float minX {
        get { return m_fMinX; }
    }

    private float maxX {
        get { return m_fMaxX; }
    }
    #endregion
    

    // Unit-화면 상 위치 설정용
    public void set_UnitPos(Vector3 _pos) {
        unitPos = _pos;
    }

    /// <summary>
    /// Must be called before the unit animates, because m_bUpdate stays false until here and Update
    /// returns at once. The object must carry a UnitAttackData component, which supplies the normal
    /// attack data and the skill data for the skill ID in slot 1. The shadow effect is attached
    /// under the object's transform.
    /// </summary>
    public void set_UITownBattleUnit(GameObject _obj, UnitData _pUnitData) {
        m_Obj = _obj;
        m_pUnitData = _pUnitData;

        m_Shadow = EffectManager.instance.addUIOneShotEffect("UIShadow", obj.transform, Vector3.zero);

        m_Ani = obj.GetComponentInChildren<Animation>();

        m_bUpdate = true;


        UnitAttackData _UnitAttackData = m_Obj.GetComponent<UnitAttackData>();
        m_pNormalAtkData = _UnitAttackData.getNorAtkData;
        m_pSkillAtkData = _UnitAttackData.getSkillData(_UnitAttackData.getSkillID(1));
    }
    
    /// <summary>
    /// Records the animation state and cross-fades to its clip. The Die case also spawns a hit
    /// effect at the unit's damage point when a UnitEventHandler is present.
    /// </summary>
    private void set_AniState(TownBattleAniState _aniState) {
        m_TownBattleAniState = _aniState;

        switch (townBattleAniState) {
            // Looping states keep playing; ClampForever states hold their last frame and still
            // count as playing, so Update reads the Die clip's time to see it end.
            case TownBattleAniState.Idle:       { ani.CrossFade(get_AniName(AniState.IDLE));        ani.wrapMode = WrapMode.Loop;    } break;
            case TownBattleAniState.Attack:     { ani.CrossFade(get_AniName(AniState.ATTACK));      ani.wrapMode = WrapMode.ClampForever; } break;
            case TownBattleAniState.Skill:      { ani.CrossFade(get_AniName(AniState.MainSkill));   ani.wrapMode = WrapMode.ClampForever; } break;
            case TownBattleAniState.Hit:        { ani.CrossFade(get_AniName(AniState.HIT));         ani.wrapMode = WrapMode.ClampForever; } break;
            case TownBattleAniState.KnockBack:  { ani.CrossFade(get_AniName(AniState.KnockDown));   ani.wrapMode = WrapMode.ClampForever; } break;
            case TownBattleAniState.Win:        { ani.CrossFade(get_AniName(AniState.WIN));         ani.wrapMode = WrapMode.Loop;    } break;
            case TownBattleAniState.Die:        { 
                    ani.CrossFade(get_AniName(AniState.DIE));         
                    ani.wrapMode = WrapMode.ClampForever; 
                    UnitEventHandler _UnitEventHandler = m_Obj.GetComponent<UnitEventHandler>();
                    if(_UnitEventHandler != null) {
                        EffectManager.instance.set_TownUnitHitEffect(_UnitEventHandler.damageEffTrans.position, m_Obj.transform.rotation);
                    }
                }break;
            case TownBattleAniState.Move: {
                    // Units without a run clip fall back to the move clip.
                    if(ani.GetClip(get_AniName(AniState.RUN)) == null) {
                        ani.CrossFade(get_AniName(AniState.Move));
                    } else {
                        ani.CrossFade(get_AniName(AniState.RUN));
                    }
            
                    ani.wrapMode = WrapMode.Loop;
                } break;
        }
    }

    /// <summary>
    /// Only the clip changes here; townBattleAniState keeps its old value, so Update keeps calling
    /// this check while in that state.
    /// </summary>
    private void checkEndAtkAni() {
        if (ani.isPlaying == false) {
            ani.CrossFade(get_AniName(AniState.IDLE));
            ani.wrapMode = WrapMode.Loop;
        }
    }





    // 노멀 프레임 체크 
    private bool check_NormalFxFrame(float AttackFrameTime, int nCnt) {
        // nCnt must be below FxFrame.Length; Update checks the length before calling.
        if (m_pNormalAtkData.FxFrame[nCnt] <= AttackFrameTime)
            return true;
        
        return false;
    }





    // 스킬 프레임 체크
    private bool check_FxFrame(float AttackFrameTime) {
        // Only the first skill FxFrame is compared.
        if (m_pSkillAtkData.FxFrame[0] <= AttackFrameTime)
            return true;

        return false;
    }
    

    private void Update() {
        if(bUpdate == false) { return; }

        // Re-reads the Animation component from the object when none is held.
        if (ani == null)
        {
            m_Ani = obj.GetComponentInChildren<Animation>();
        }

        switch(townBattleAniState)
        {
        case TownBattleAniState.Idle:
            break;
        case TownBattleAniState.Attack:
            AttackFrameTime += Time.deltaTime;
               
            
            // At most one cue plays per frame. With FxFrame {0.2, 0.5}, the sound plays on the
            // first frame where AttackFrameTime reaches 0.2 and again at 0.5; after that
            // nFxPlayCnt is 2 and the length check stops further sounds.
            if (nFxPlayCnt < m_pNormalAtkData.FxFrame.Length && check_NormalFxFrame(AttackFrameTime, nFxPlayCnt))
            {
					SoundManager.instance.playUnitFxSound( m_pUnitData.unitTableData.normalAtkSnd );
					
                nFxPlayCnt++;
            }

            checkEndAtkAni();
            break;
        case TownBattleAniState.Skill:
            checkEndAtkAni();
            break;
        case TownBattleAniState.Hit:
        case TownBattleAniState.KnockBack:
        
            checkEndAtkAni();
            break;
        case TownBattleAniState.Die:
            // Death ends when the clip has stopped or its time has reached its length. Clearing
            // m_bUpdate after the destroy stops all later Update work.
            if(ani.isPlaying == false || ani[get_AniName(AniState.DIE)].time >= ani[get_AniName(AniState.DIE)].length) {
                Destroy(m_Obj);

                m_bUpdate = false;
                m_Ani = null;
            }
            break;
        }

        switch (townBattleMonState) {
            case TownBattleMonState.IdleRight:
            case TownBattleMonState.IdleLeft:
                break;
            case TownBattleMonState.WaitSummon:
                // WaitSummon holds the unit hidden for endTime seconds.
                runTime += Time.deltaTime;
                if (runTime >= endTime) {
                    // When the delay is over, the object is placed at the summon point, shown and
                    // switched to Summon.
                    m_Obj.transform.localPosition = summonPos;
                    set_ActiveObj(true);
                    set_State(TownBattleMonState.Summon);

                    // Must come after set_State, because set_State with one argument resets
                    // endTime to 0 and this call sets it to the 1-second slide length.
                    set_DropPos(summonPos, unitPos, 1f);

                    set_AniState(TownBattleAniState.Move);
                }
                break;
            case TownBattleMonState.Summon:
                {
                    runTime += Time.deltaTime;
                    // Lerp clamps runTime to 0..1, so with the 1-second endTime the unit reaches
                    // unitPos as the slide ends; for example, runTime 0.25 places it a quarter of
                    // the way from summonPos.
                    m_Obj.transform.localPosition = Vector3.Lerp(summonPos, unitPos, runTime);

        
                    if (runTime > endTime) {
                        set_AniState(TownBattleAniState.Idle);
                        set_State(TownBattleMonState.EndSummon);
                    }
                }
                break;
            case TownBattleMonState.Battle: {
                    runTime += Time.deltaTime;

                    // dieTime is checked before endTime, so once both have passed the unit dies
                    // rather than wins. The die time comes from the three-argument set_State.
                    if (runTime >= dieTime) {
                        set_AniState(TownBattleAniState.Die);

                        set_State(TownBattleMonState.EndBattle);
                    } else if (runTime >= endTime) {
                        if (townBattleAniState != TownBattleAniState.Die) {
                            set_AniState(TownBattleAniState.Win);
                        }

                        set_State(TownBattleMonState.EndBattle);
                    } else {
                        if (townBattleAniState != TownBattleAniState.Die) {
                            // aniTime counts down the current random action, and a new action is
                            // picked when it reaches zero.
                            m_fAniTime = m_fAniTime - Time.deltaTime;
                            if (aniTime <= 0f) {
                                set_BattleRndUIState();
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 전투 중 유닛의 상태를 일정 시간에 한번씩 바꿔준다(데모용)
    /// </summary>
    private void set_BattleRndUIState() {
        // Clearing the cue timer and counter here lets each new action replay its attack sounds
        // from the start.
        AttackFrameTime = 0f;
        nFxPlayCnt = 0;

        if(bFirst == true) {
            bFirst = false;
            
            int rnd = UnityEngine.Random.Range(1, 101);
            float effTime = 0f;

            if(rnd >= 20) {
                set_AniState(TownBattleAniState.Attack);

                // The clip's time right after the cross-fade, plus a random 0.5 to 1.5 s, sets how
                // long this action lasts before the next pick.
                effTime = ani[get_AniName(AniState.ATTACK)].time;
            } else {
                set_AniState(TownBattleAniState.Skill);

                effTime = ani[get_AniName(AniState.MainSkill)].time;
            }

            m_fAniTime = UnityEngine.Random.Range(0.5f, 1.5f) + effTime;
        } else {
            // Later picks use these odds: 1 to 30 Attack (30%), 31 to 70 Skill (40%), 71 to 80 Hit
            // (10%) and 81 to 100 KnockBack (20%).
            int rndState = UnityEngine.Random.Range(1, 101);
            float rndAniTime = UnityEngine.Random.Range(0.3f, 1.3f);

            TownBattleAniState tmpAniState = TownBattleAniState.None;
            AniState tmpAniType = AniState.None;

            if(rndState <= 30) {
                tmpAniState = TownBattleAniState.Attack;
                tmpAniType = AniState.ATTACK;
            } else if(rndState <= 70) {
                tmpAniState = TownBattleAniState.Skill;
                tmpAniType = AniState.MainSkill;
            } else if(rndState <= 80) {
                tmpAniState = TownBattleAniState.Hit;
                tmpAniType = AniState.HIT;
            } else {
                tmpAniState = TownBattleAniState.KnockBack;
                tmpAniType = AniState.KnockDown;
            }

            set_AniState(tmpAniState);
            // For example, rndAniTime 0.8 with a clip time of 0 gives 0.8 seconds until the next
            // pick.
            m_fAniTime = rndAniTime + ani[get_AniName(tmpAniType)].time;
        }
    }

    private void set_Reault() {

    }







    /// <summary>
    /// Only dropTime is used, and it becomes endTime.
    /// </summary>
    private void set_DropPos(Vector3 currentPos, Vector3 targetPos, float dropTime) {
        m_fEndTime = dropTime;
    }

    /// <summary>
    /// Turns the object to face front, left or right, and tilts the shadow to match each facing.
    /// </summary>
    private void set_RotateState(RotateState _state) {
        m_RotateState = _state;

        switch(rotateState) {
            case RotateState.Front: {
                obj.transform.localRotation = DefineClass.Rotate180;
                shadow.transform.localRotation = Quaternion.Euler(new Vector3(280f, 0f, 0f));
            }break;
            case RotateState.Left: {
                obj.transform.localRotation = DefineClass.Rotate270;
                shadow.transform.localRotation = Quaternion.Euler(new Vector3(80f, 90f, 90f));
            }break;
            case RotateState.Right: {
                obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
                shadow.transform.localRotation = Quaternion.Euler(new Vector3(80f, -90f, -90f));
            }break;
        }
    }

    #region State functions
    public TownBattleMonState get_State() {
        return townBattleMonState;
    }

    /// <summary>
    /// Also records the die time that the Battle state compares runTime against.
    /// </summary>
    public void set_State(TownBattleMonState _state, float _endTime, float _dieTime) {
        m_fDieTime = _dieTime;
        set_State(_state, _endTime);
    }

    /// <summary>
    /// endTime is stored before the state switch, so the new state starts with its limit in place.
    /// </summary>
    public void set_State(TownBattleMonState _state, float _endTime) {
        m_fEndTime = _endTime;

        set_UIState(_state);
    }

    public void set_ActiveObj(bool _bActive) {
        m_Obj.SetActive(_bActive);
    }

    public void set_State(TownBattleMonState _state) {
        set_State(_state, 0f);
    }

    /// <summary>
    /// Resets runTime so each state starts its own clock. Rotation and the idle clip are applied
    /// only for IdleLeft and IdleRight, and only when an Animation is held.
    /// </summary>
    private void set_UIState(TownBattleMonState _evdafenMonState) {
        m_fRunTime = 0f;
        m_TownBattleMonState = _evdafenMonState;

        if(ani == null) { return; }

        switch(townBattleMonState) {
            case TownBattleMonState.IdleLeft: {
                set_RotateState(RotateState.Left);
                set_AniState(TownBattleAniState.Idle);
            }break;
            case TownBattleMonState.IdleRight: {
                set_RotateState(RotateState.Right);
                set_AniState(TownBattleAniState.Idle);
            }break;
            case TownBattleMonState.WaitSummon: { } break;
        }
    }
    #endregion

    /// <summary>
    /// The AniState value is the index into the unit animation name table.
    /// </summary>
    private string get_AniName(AniState _state) {
        return TextData.Unit_AniName[(int)_state];
    }
}
