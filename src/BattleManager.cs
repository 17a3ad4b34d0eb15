/*
 * Runs every battle mode through one lazily created state machine. set_BattleState does the entry
 * work for each BattleState, and Update_BattleManager, which advances timers by Time.deltaTime,
 * runs the per-frame update that decides when to move on. A stage goes through a Load state that
 * queues unit assets, an Init state that resets flags and builds the hero team, and a Move state
 * where units walk in and the round's monsters spawn. Optional boss, cartoon and story states
 * follow, then the fight, then WaitResult, then NextMoveWait or Clear/Lose, and finally
 * ReleaseBattle. Guild, rank, Evdafen, guild-raid, real-time raid and three-lane modes reuse this
 * pipeline with their own asset lists, team builders, end checks and server reports. Team
 * counters, the wave list, the round timer and the effect sub-state are shared fields that the
 * spawn, death, revival and end-check methods all read and change, so they must stay in step with
 * the units UnitManager holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Apart from constants, all state lives on one instance reached through instance, so each new
/// battle reuses the same object. Init_Battle, init_RealRaid and releaseBattle are what reset its
/// fields between battles; a field one of them skips carries over into the next battle.
/// </summary>
public class BattleManager
{
    /// <summary>
    /// Assigned from outside through set_InGameBossInfoUI; the two shield bar methods near the end
    /// of the class do nothing while it is null.
    /// </summary>
    InGameBossInfoUI m_pInGameBossInfoUI = null;    //inGame Boss 체력바, 쉴드바

    static BattleManager m_pBattle = null;
    /// <summary>
    /// Created on first access, with no locking, and never replaced afterwards.
    /// </summary>
    public static BattleManager instance
    {
        get
        {
            if (m_pBattle == null)
                m_pBattle = new BattleManager();

            return m_pBattle;
        }
    }

    /// <summary>
    /// Seconds since the current round's waves started. make_MonsterWave spawns each queued wave
    /// entry whose delayTime is at or below this value. makeMonster, Init_Battle (daily stages) and
    /// releaseBattle reset it to 0.
    /// </summary>
    float m_fWaveTime = 0f;
    /// <summary>
    /// Remaining round time in seconds. Most modes count it down by frame time in updateBattle and
    /// clamp it at 0. Three-lane and real raid battles recompute it each frame from the wall-clock
    /// start time instead. check_BattleEnd treats 0 as time up.
    /// </summary>
    float m_fRoundPlayTime = 0f;
    /// <summary>
    /// Accumulates frame time in updateBattle. Each time it reaches 1 second, one second is taken
    /// off and UnitManager.Set_HpPerSec runs. For example, 2.4 seconds of frames trigger two calls
    /// and leave 0.4. start_Battle resets it to 0.
    /// </summary>
    float m_fAddHpPerSec = 0f;  //1초마다 캐릭터들 회복

    /// <summary>
    /// Distance from the victory center point to the win camera's end point in updateWinEffect.
    /// </summary>
    const float endDis = 75f;
    /// <summary>
    /// Height added above the center for the win camera end point. getRandSummonPos also uses it as
    /// the starting clearance radius.
    /// </summary>
    const float endY = 30f;
    /// <summary>
    /// Slot spacing of the win and guild battle formations. It also lifts the win camera's look
    /// target through centerAddY.
    /// </summary>
    const float heroGap = 15f;  //거리팩터

    /// <summary>
    /// Set when check_BattleEnd loses a stage-type fight on time. Init_Battle, init_RealRaid and
    /// releaseBattle clear it again.
    /// </summary>
    bool m_bTimeOver = false;
    /// <summary>
    /// Three-lane overtime flag. Once a tie at time-up sets it, updateBattle measures the remaining
    /// time against MAX_ThreeBattleAddTime, and check_BattleEnd ends the match on the first tower
    /// lead.
    /// </summary>
    bool m_bExtraTime = false;
    /// <summary>
    /// Live unit counts per side, without summons. The team builders set them, setUnitDie
    /// decrements them, and revival_Unit increments them. check_BattleEnd ends fights when they
    /// reach 0.
    /// </summary>
    public int m_nMyTeamCount = 0;
    public int m_nEnemyTeamCount = 0;

    //길드전 결과 정보
    public int m_nGuildBattleKillCount = 0; //길드전 몬스터 잡은 숫자

    public bool m_bUnitControl = false;     //캐릭터 컨트롤 여부
    public bool m_bTutoPause = false;

    //보스 스킬 하이라이트 표시, TeamHero->RaidBossStart()
    ComponentController m_pMainSkillUnit = null;   //현재 스킬 쓰는 유닛
    /// <summary>
    /// Set to 1 on entering a fight state when UnitManager.checkFirstSkill returns true, otherwise
    /// to 0. updateBattle lowers it while the game is not paused, so isFirstSkillWait stays true
    /// for about one second of unpaused play.
    /// </summary>
    float m_fFirstSkWaitTime = 0f;      //회차 시작 시, 첫 유닛 진형 이동 대기 시간(스킬 쓰는 모션 보이기 위해)
    public bool isFirstSkillWait { get { return m_fFirstSkWaitTime > 0f; } }

    /// <summary>
    /// Own lane units made so far in a three-lane battle, from 0 to 3. check_MakeHero stops at 3.
    /// make_ThreePvpEnemy also reads this counter, not its own, to decide whether to play the
    /// revival effect.
    /// </summary>
    int m_nThreeMakeUnitNum = 0;    //삼검에서 생산완료한 유닛수
    int m_nThreeMakeEnemyNum = 0;   //삼검에서 생산완료한 유닛수
    /// <summary>
    /// Moved to now plus NEXT_ThreeBattleUnitTime by fight-state entry and by make_ThreeBattleUnit.
    /// check_MakeHero spawns the next lane unit once TimeManager's clock passes it.
    /// </summary>
    DateTime m_ThreeMakeUnitTime;  //다음 생산 시간

    //몬스터 캐릭터 제어
    List<WaveMonData> m_WaveList;
    /// <summary>
    /// Five-entry boss skill tables exposed through the properties below. The setters can replace
    /// the arrays. init_RealRaid clears bossSkillCntArr entry by entry, whatever its length.
    /// </summary>
    int[] m_nBossSkillIdxArr = new int[5];
    int[] m_nBossSkillLevelArr = new int[5];
    int[] m_nBossSkillCntArr = new int[5];
    int m_nBossSkillIndex = 0;
    /// <summary>
    /// Unit data of the real-time raid boss, assigned from outside and spawned by
    /// make_RealRaidBossMon.
    /// </summary>
    UnitData m_RealRaidBossUnitData;
    /// <summary>
    /// Number of queued wave entries at round start. It is the denominator of the daily wave
    /// percentage in make_MonsterWave.
    /// </summary>
    int m_nTotalWaveCount = 0;

    /// <summary>
    /// Current round. On a stage win, set_Win advances it by one before WaitResult is entered, so
    /// updateWaitResult and EndCheckStoryPlay already see the next round.
    /// </summary>
    BattleRound m_BattleRound = BattleRound.Round1;
    BattleState m_BattleState = BattleState.Init;

    /// <summary>
    /// Written only through set_BattleResult. It is None from the Init states until set_Win or
    /// set_Lose.
    /// </summary>
    BattleResult m_BattleResult = BattleResult.None;

    /// <summary>
    /// True when any wave of the stage contains a RaidBoss unit. It selects the boss UI, the
    /// cartoon and camera behaviour, and makes the stage clear after its single round.
    /// </summary>
    bool m_bRaidBossStg = false;

    //연출
    float m_fRunTime = 0f;
    /// <summary>
    /// Sub-steps of the effects that span several frames. Each effect method branches on this
    /// value. set_EffectState also resets runTime, and set_BattleState puts the value back to Init
    /// on every state change.
    /// </summary>
    enum EffectState
    {
        Init = 0,
        Play,
        Play2,
        Play3,
        Play4,
        End,
    }
    EffectState m_EffectState = EffectState.Init;
    /// <summary>
    /// When set after makeMonster, MoveBattle goes to BossEffect instead of Start.
    /// make_RealRaidBossMon also points it at the real raid boss.
    /// </summary>
    public ComponentController m_pBossCon = null;
    /// <summary>
    /// Raid boss of the stage. While it is set, updateMoveBattle also updates monsters and waits
    /// for the boss to be idle, and runTapSpSkill aims at the boss.
    /// </summary>
    public ComponentController m_pRaidBossCon = null;
    int m_nEnemySummonUnitNum = 0;	//소환 몬스터 숫자(미그로드 보스없어서 우선 적용 제외)
    /// <summary>
    /// Summon counts per side. The summon methods raise them and setSummonUnitDie lowers them.
    /// get_TeamAllUnitNum adds them to the team counts outside PvP.
    /// </summary>
    int m_nMySummonUnitNum = 0;
    /// <summary>
    /// Second camera of the guild battle split-screen intro. It is destroyed when the intro's Play
    /// phase ends.
    /// </summary>
    Camera testCamera = null;
    /// <summary>
    /// Divider line effect of that intro. It is destroyed at the end of the Play phase, or in
    /// releaseBattle if it still exists.
    /// </summary>
    GameObject testEffect = null;
    Vector3 m_vStartPos = new Vector3();
    Quaternion m_qStarQuat = new Quaternion();
    /// <summary>
    /// Length of the current effect phase. Together with runTime it gives the 0..1 progress stored
    /// in effectValue.
    /// </summary>
    float effectTime = 0;
    /// <summary>
    /// Camera position at the start of a win-effect phase, and the start point of the Play2 camera
    /// move.
    /// </summary>
    Vector3 startCameraPos = new Vector3();
    /// <summary>
    /// Win camera end point: 75 units from centerPos along the monster-to-hero direction, tilted
    /// upward.
    /// </summary>
    Vector3 targetObjPos = new Vector3();
    float effectAngle = 0;
    /// <summary>
    /// Degrees the win camera orbits in the Play phase, kept within ±180 by get_ReversAngle.
    /// </summary>
    float endAngle = 0;
    /// <summary>
    /// Progress 0..1 of the current effect phase, also used as the Lerp factor of the camera move.
    /// </summary>
    float effectValue = 0;
    Vector3 effectPos = new Vector3();
    Vector3 endDir = new Vector3();
    Vector3 endPos = new Vector3();
    /// <summary>
    /// Lifts the win camera's final look target heroGap units above the center.
    /// </summary>
    Vector3 centerAddY = new Vector3(0f, heroGap, 0f);
    Vector3 centerPos = new Vector3();
    /// <summary>
    /// Safety limit of the win effect. After 7 seconds, check_MoveEndPos forces the win poses even
    /// if heroes have not reached their slots.
    /// </summary>
    float m_fWinEffectEndTime = 0f;
    float m_fWinEffectRunTime = 0f;
    /// <summary>
    /// World positions of the five win formation slots, filled in the Init phase of
    /// updateWinEffect.
    /// </summary>
    Vector3[] endHeroPos = new Vector3[5];
    /// <summary>
    /// Order in which live heroes take slots. The first live hero takes slot 2 (the center), then
    /// slots 1, 3, 0 and 4 going outward.
    /// </summary>
    int[] heroSequence = {2, 1, 3, 0, 4};
    /// <summary>
    /// Depth offset per slot. The outer slots sit 15 back and the center sits 15 forward, so five
    /// units form a shallow arc. get_GuildBattlePos reads the same table.
    /// </summary>
    float[] heroZArr = { -heroGap, 0f, heroGap, 0f, -heroGap };
    /// <summary>
    /// Monster start slots for three-lane units at index 0, 1 and 2 when their side is not in the
    /// blue zone.
    /// </summary>
    int[] pvpEnemyPos = { 3, 1, 5 };


    //Pause 제어
    bool m_bPauseState = false;
    bool m_bAuto = false;
    bool m_bSpeedUp = false;
    /// <summary>
    /// Set by Pause_Battle. While it is true, updateBattle freezes the round timer, the wave timer
    /// and the first-skill wait. HP regen, unit updates and the wave and end checks keep running.
    /// </summary>
    bool m_bPauseGame = false;

    //터치
    ComponentController touchTargetMonster = null;  //사각형 타겟마크로 선택한 몬스터
    /// <summary>
    /// Cleared, with its arrow, 0.8 seconds after the last press.
    /// </summary>
    ComponentController touchTapMonster = null;     //잠시 터치(1초전까지 업 한 경우)
    ComponentController touchSelectHero = null;     //아군 캐릭터 선택 연출
    ComponentController touchDownSelectUnit = null; //초기 선택 캐릭(터치 직후 교차면 체크를 위해...)
    ComponentController touchDownSelectMon = null;  //체크 전 몬스터
    /// <summary>
    /// Seconds since the last press. Update_BattleManager adds frame time every frame and the press
    /// handlers reset it to 0, so TouchUp can tell a tap under 1 second from a hold.
    /// </summary>
    float touchDownTime = 0f;       //터치 합수
    /// <summary>
    /// True while a hero press is tracked for a move line. TouchUp and a new press unsubscribe
    /// TouchMoveUpdate when it is set.
    /// </summary>
    bool touchMoveOn = false;       //터치 무브 시 라인 연출
    bool m_bMoveLineShow = false;   //라인 연출
    /// <summary>
    /// Destination of the drag line, snapped to the NavMesh. TouchReleaseTapUnit treats
    /// Vector3.zero as no destination.
    /// </summary>
    Vector3 m_bMoveLinePos = new Vector3();   //라인 목표위치
    Vector3 touchStartPos = new Vector3();
    /// <summary>
    /// True while TouchUpdateCheckAllAtk is subscribed for a held monster press. TouchUp clears it
    /// and unsubscribes the handler.
    /// </summary>
    bool touchUpdateOn = false;         //터치 무브 시 라인 연출

    //카툰
    CartoonStory m_CartoonStory = null;

    //레이드후
    RaidUserData[] m_RaidUserData;

    //연출 카메라 효과 Off
	bool m_bCameraEffectOff = true;

    public int bossSkillIndex { get { return m_nBossSkillIndex; } set { m_nBossSkillIndex = value; } }
    public int[] bossSkillIdxArr { get { return m_nBossSkillIdxArr; } set { m_nBossSkillIdxArr = value; } }
    public int[] bossSkillLevelArr { get { return m_nBossSkillLevelArr; } set { m_nBossSkillLevelArr = value; } }
    public int[] bossSkillCntArr { get { return m_nBossSkillCntArr; } set { m_nBossSkillCntArr = value; } }
    public UnitData realRaidBossUnitData { get { return m_RealRaidBossUnitData; } set { m_RealRaidBossUnitData = value; } }

    public float waveTime { get { return m_fWaveTime; } set { m_fWaveTime = value; } }
    public float roundPlayTime { get { return m_fRoundPlayTime; } set { m_fRoundPlayTime = value; } }
    public float addHpPerSec { get { return m_fAddHpPerSec; } set { m_fAddHpPerSec = value; } }

    float runTime { get { return m_fRunTime; } set { m_fRunTime = value; } }
    EffectState effectState { get { return m_EffectState; } set { m_EffectState = value; } }
    /// <summary>
    /// Every change of effect state restarts runTime at 0, so phases that count down must set
    /// runTime after calling this.
    /// </summary>
    void set_EffectState(EffectState _state)
    {
        effectState = _state;
        runTime = 0;
    }

    public BattleState battleState { get { return m_BattleState; } set { m_BattleState = value; } }

    public bool isRaidBossBattle { get { return m_bRaidBossStg; } }
    /// <summary>
    /// Disables the camera rotation that a tap on empty ground triggers, in guild raid only.
    /// </summary>
    public bool isTapEnable { get { return !(battleState == BattleState.GuildRaid); } }
    public BattleRound battleRound { get { return m_BattleRound; } }
    /// <summary>
    /// Lists the states in which a fight is running. TouchUp and setUITouchSelectHero also accept
    /// Story.
    /// </summary>
    public bool isBattleState()
    {
        return battleState == BattleState.Battle || battleState == BattleState.StgBossBattle || battleState == BattleState.UIBattle ||
            battleState == BattleState.UserBattle || battleState == BattleState.EvdafenBattle || battleState == BattleState.GuildBattle ||
            battleState == BattleState.GuildRaid || battleState == BattleState.RealRaidBattle ||
            battleState == BattleState.ThreeBattle;
    }
    /// <summary>
    /// Relies on the declaration order of BattleState. Every state declared from InitUserBattle
    /// through ThreeBattleResult counts as PvP, so a new state placed inside that range changes the
    /// answer.
    /// </summary>
    public bool isPvpBattle()
    {
        return battleState >= BattleState.InitUserBattle && battleState <= BattleState.ThreeBattleResult;
    }
    public bool isUIBattle { get { return battleState == BattleState.UIBattle; } }
    public bool isPauseBattle() { return m_bPauseGame; }
    public bool bAuto { get { return m_bAuto; } set { m_bAuto = value; } }
    public bool bSpeedUp { get { return m_bSpeedUp; } set { m_bSpeedUp = value; } }
	/// <summary>
	/// Turning the effects off puts the battle camera back to its base position at once. Turning
	/// them on only stores the flag.
	/// </summary>
	public bool bCameraEffectOff { get { return m_bCameraEffectOff; } set { m_bCameraEffectOff = value;
            if (m_bCameraEffectOff)
            {
                CameraManager.instance.initBattleCameraPos();
            }
        } }
    public BattleResult battleResult { get { return m_BattleResult; } }

    // 배틀 상태에 따라 인게임 UI도 동시에 변경 해주기 
    UI_InfoType get_InGameUIType(BattleState _state)
    {
        // Maps each Load state to the in-game UI built for it. A normal stage gets the boss UI
        // when m_bRaidBossStg is set, which set_BattleState ensures by calling
        // set_loadBattleUnitAssetID before this.
        switch(_state)
        {
            case BattleState.LoadUnit:
                return m_bRaidBossStg ? UI_InfoType.InGameBossUI : UI_InfoType.InGameUI;
            case BattleState.LoadUserBattleUnit:
                return UI_InfoType.InGamePvpUI;
            case BattleState.LoadEvdafenBattleUnit:
                return UI_InfoType.InGameEvdafenUI;
            case BattleState.LoadGuildBattleUnit:
                return UI_InfoType.InGameGuildUI;
            case BattleState.LoadGuildRaidUnit:
                return UI_InfoType.InGameRaidUI;
            case BattleState.LoadRealRaidUnit:
                return UI_InfoType.InGameRealRaidUI;
            case BattleState.LoadThreeBattleUnit:
                return UI_InfoType.InGameThreeBattleUI;
            default:
                return UI_InfoType.InGameUI;
        }
    }

    /// <summary>
    /// Entry point for every transition. It resets the effect sub-state, ends any hero drag, stores
    /// the state and runs that state's entry work. Several entries call set_BattleState again:
    /// Story may go straight to Start, and Cartoon may go to Story. So after a call returns,
    /// battleState can already be a later state, and code after a call should not assume the state
    /// it passed.
    /// </summary>
    public void set_BattleState(BattleState state)
    {
        set_EffectState(EffectState.Init);

        // Finishing a drag first unsubscribes TouchMoveUpdate and restores the time scale before
        // the new state starts.
        if (touchMoveOn)
            TouchUp();

        battleState = state;
        switch (state)
        {
            case BattleState.WaitRealRaidLoadCom:
                // Tells the raid socket server that loading is done. The battle moves on when
                // reciveSocketGameStart is called.
                NetSockets.instance.SendLoadingEnd(NETKIND.RAID_LOADEND);
                break;
            case BattleState.WaitThreeBattleLoadCom:
                ThreeBattleManager.instance.checkPvpLoadEnd();
                break;

            case BattleState.LoadUnit:
            case BattleState.LoadUserBattleUnit:
            case BattleState.LoadEvdafenBattleUnit:
            case BattleState.LoadGuildBattleUnit:
            case BattleState.LoadGuildRaidUnit:
            case BattleState.LoadRealRaidUnit:
            case BattleState.LoadThreeBattleUnit:
                // All Load states run the same sequence: collect garbage, queue this mode's unit
                // assets, build the matching in-game UI, then load the effects.
                // Update_BattleManager then waits in update_LoadUnit until the pool finishes.
                Main.instance.memoryGC();

                set_loadBattleUnitAssetID();
                set_Battle(get_InGameUIType(state));
                EffectManager.instance.load_InGameEffect();
                break;
            case BattleState.InitRealRaidBattle:
                init_RealRaid();
                UIManager.instance.showLoading(false);
                break;
            // Stage and guild raid do not hide the loading screen here. That happens on entering
            // MoveBattle or MoveRaidBattle, which the Update switch starts once UIManager's
            // loadingLock is off.
            case BattleState.InitBattle:
            case BattleState.InitGuildRaid:
                Init_Battle();
                break;
            case BattleState.InitUserBattle:
            case BattleState.InitEvdafenBattle:
            case BattleState.InitGuildBattle:
            case BattleState.InitThreeBattle:
                Init_Battle();
                UIManager.instance.showLoading(false);
                break;
            // Entered once per round. Outside raid-boss stages it plays the start sound (only in
            // round 1) and a looping walk sound. It then spawns the round's monsters, sets heroes
            // up for the round, starts the map camera animation and resets the round timer, using
            // the raid limit for MoveRaidBattle.
            case BattleState.MoveBattle:
            case BattleState.MoveRaidBattle:
                if (!isRaidBossBattle)
                {
                    if (battleRound == BattleRound.Round1)
                    {
                        SoundManager.instance.playFxSound(SoundIndex.StgStart1);
                    }
                    SoundManager.instance.playFxSound(SoundIndex.In_ing, true);
                }

                UIManager.instance.showLoading(false);
                UIManager.instance.m_pGameUI.set_ActiveNextBtn(false);

                CastleManager.instance.blockObjOn(false);

                // makeMonster runs first because it sets m_pRaidBossCon and m_pBossCon, which the
                // branch below and updateMoveBattle read.
                makeMonster(m_BattleRound);
                UnitManager.instance.init_BattleRound(m_BattleRound);
                CastleManager.instance.playGameCameraAni(m_BattleRound);
                roundPlayTime = ((state == BattleState.MoveRaidBattle) ? DefineClass.MAX_RaidBATTLETIME : DefineClass.MAX_BATTLETIME);
                UIManager.instance.m_pGameUI.remove_RoundMon(battleRound);

                // A raid boss gives the camera its own RaidBossData camera transform and starts
                // its spawn animation. Other stages call set_MoveOriPos(2) on the orbit camera.
                if (m_bRaidBossStg && m_pRaidBossCon != null)
                {
                    RaidBossData d_boss = m_pRaidBossCon.get_Obj().GetComponentInChildren<RaidBossData>();
                    if (d_boss != null)
                    {
                        CameraManager.instance.initBattle(d_boss.CameraTrans);
                    }
                    m_pRaidBossCon.set_AIState(AIState.SPAWN);
                }
                else
                {
                    CameraManager.instance.m_pTouchObit.set_MoveOriPos(2f);
                }
                break;
            case BattleState.Story:
                CheckStoryPlay();
                break;
            case BattleState.Cartoon:
                set_Cartoon();
                break;
            case BattleState.Start:
                start_Battle();
                break;
            case BattleState.StartRealRaidBattle:
                break;
            case BattleState.Battle:
            case BattleState.StgBossBattle:
            case BattleState.UserBattle:
            case BattleState.EvdafenBattle:
            case BattleState.GuildBattle:
            case BattleState.GuildRaid:
            case BattleState.RealRaidBattle:
            case BattleState.ThreeBattle:
                // Shared entry for all fight states. It enables the blocking objects and arms the
                // one-second first-skill wait when UnitManager.checkFirstSkill returns true.
                CastleManager.instance.blockObjOn(true);

                m_fFirstSkWaitTime = 0f;
                if (UnitManager.instance.checkFirstSkill())
                {
                    m_fFirstSkWaitTime = 1f;
                }

                // These modes time the round from the wall clock. BattleStartTime is read by
                // updateBattle each frame, the next three-lane unit is scheduled, and the
                // countdown UI prefab is created.
                if (state == BattleState.ThreeBattle || state == BattleState.GuildBattle || state == BattleState.UserBattle ||
                    state == BattleState.RealRaidBattle)
                {
                    ThreeBattleManager.instance.BattleStartTime = TimeManager.instance.Now;
                    m_ThreeMakeUnitTime = TimeManager.instance.Now.AddSeconds(DefineClass.NEXT_ThreeBattleUnitTime);
                    UnityEngine.Object.Instantiate(Resources.Load("UI_RH/InGameUI/CountUI"));
                }
                
                break;
            case BattleState.WaitResult:
                set_WaitResult();
                break;
            case BattleState.BossEffect:
                startBossEffect();
                break;
            case BattleState.WinEffect:
                // Ends camera tracking and marks all monsters dead, so updateWinEffect can pose
                // the heroes.
                CameraManager.instance.finish_Round();
                CameraManager.instance.cancleFocusing();

                UnitManager.instance.set_TeamAllDie(TeamType.Monster);
                break;
            case BattleState.Clear:
                set_BattleClear();
                break;
            case BattleState.NextMoveWait:
                {
                    CastleManager.instance.blockObjOn(false);
                    CameraManager.instance.finish_Round();
                }
                break;
            case BattleState.ReleaseBattle:
                releaseBattle();
                break;
            case BattleState.UserBattleResult:
                // The rank battle is reported as a win only when the stored result is Win; any
                // other value is sent as a loss.
                RankBattleManager.instance.endRankBattle(battleResult == BattleResult.Win);
                break;
            case BattleState.GuildBattleResult:
                // updateGuildBattleResult counts one second from this Init state before it sends
                // the result.
                set_EffectState(EffectState.Init);
                break;

            case BattleState.EvdafenBattleResult:
                set_EvdafenBattleResult();
                break;
            case BattleState.GuildRaidResult:
                set_GuildRaidResult();
                break;
            case BattleState.RealRaidWin:
                set_RealRaidWin();
                break;
            case BattleState.RealRaidLose:
                set_RealRaidLose();
                break;

            case BattleState.ThreeBattleResult:
                UIManager.instance.addUIMenu(UI_InfoType.RealPvPResult);
                break;
        }
    }

    /// <summary>
    /// Starts the one-second countdown that updateWaitResult runs. On a win it first checks for an
    /// end-of-round story and collects the dropped in-game items.
    /// </summary>
    void set_WaitResult()
    {
        if (battleResult == BattleResult.Win)
        {
            EndCheckStoryPlay();
            InGameItemManager.instance.get_AllItem();
            runTime = 1f;
        }
        else
        {
            runTime = 1f;
        }
    }

    /// <summary>
    /// Computes and stores the stars for the cleared stage. TestStarNum overrides the computed
    /// value when non-zero, and a stored count of 0 marks a first clear. The stored count only
    /// rises: a stored 3 with a new 1 stays 3, while a stored 2 with a new 3 becomes 3. The clear
    /// is then recorded and reported as a success.
    /// </summary>
    void set_BattleClear()
    {
        GameData.StageStarNum = get_BattleStarNum();
        if (GameData.TestStarNum != 0)
            GameData.StageStarNum = GameData.TestStarNum;

        if (UserMain.instance.get_StageStarNum(GameData.SelectStage.stageIndex) <= 0)
            GameData.bFirstClear = true;

        if (UserMain.instance.get_StageStarNum(GameData.SelectStage.stageIndex) < GameData.StageStarNum)
        {
            UserMain.instance.set_StageStarNum(GameData.SelectStage.stageIndex, GameData.StageStarNum);
        }
        UserMain.instance.set_StageClear(GameData.SelectStage.dungeonType, GameData.SelectStage.stageIndex);

        ThirdPartyManager.instance.setDungeonBattleEnd(DungeonResult.Sucess);
    }

    void set_Battle(UI_InfoType _type)
    {
        TapManager.instance.initStageTapData();
        UIManager.instance.newUIMenu(UI_Type.GameUI, _type);
        CameraManager.instance.initBattle(CastleManager.instance.MapCameraTrans(GameData.MapCameraTransNo));
    }
    /// <summary>
    /// Builds the unit asset pool for the battle about to load. The pool is reset, makePool is
    /// called once per unit asset that may appear, and loadUnitAsset starts loading;
    /// update_LoadUnit polls for completion. The pooled units depend on battleState, so this must
    /// run after the Load state is stored.
    /// </summary>
    void set_loadBattleUnitAssetID()
    {
        UnitPoolManager.instance.init_UnitAsset();
        if (battleState == BattleState.LoadRealRaidUnit)
        {
            // Raid players that are null or have no unit are skipped. The boss asset comes from
            // RaidManager's boss table ID.
            for (int i = 0; i < raidUserArr.Length; ++i)
            {
                if (raidUserArr[i] == null) continue;
                UnitData ud = raidUserArr[i].unit;
                if (ud == null) continue;
                UnitPoolManager.instance.makePool(ud.assetID);
            }

            UnitPoolManager.instance.makePool(TableDataManager.instance.get_UnitTable(RaidManager.instance.BossTableID).assetID);
        }
        else if(battleState == BattleState.LoadThreeBattleUnit)
        {
            // Three-lane mode first loads the party of the Three dungeon into battlePartyList,
            // which make_ThreeBattleUnit indexes later.
            GameData.battlePartyList = UserMain.instance.get_PartyInfo(DungeonType.Three, 0);
            for (int i = 0; i < GameData.battlePartyList.Count; ++i)
            {
                UnitData ud = UserMain.instance.get_UnitData(GameData.battlePartyList[i]);
                UnitPoolManager.instance.makePool(ud.assetID);
            }
            for (int i = 0; i < ThreeBattleManager.instance.battleEnemyUser.unitList.Count; ++i)
            {
                UnitData ud = ThreeBattleManager.instance.battleEnemyUser.unitList[i];
                if (ud == null) continue;
                UnitPoolManager.instance.makePool(ud.assetID);
            }
            for (int i = 0; i < ThreeBattleManager.instance.myTowerList.Count; ++i)
            {
                if (ThreeBattleManager.instance.myTowerList[i] == null) continue;
                UnitPoolManager.instance.makePool(ThreeBattleManager.instance.myTowerList[i].assetID);
            }

            // Only the first enemy tower's first skill is read. Its skill value at (0, 1) is taken
            // as the table ID of the unit it summons, and both that unit's asset ID and the next
            // asset ID are pooled.
            int nTowerSkillIdx = 0;
            for (int i = 0; i < ThreeBattleManager.instance.enemyTowerList.Count; ++i)
            {
                if (ThreeBattleManager.instance.enemyTowerList[i] == null) continue;
                UnitPoolManager.instance.makePool(ThreeBattleManager.instance.enemyTowerList[i].assetID);
                if (i == 0)
                    nTowerSkillIdx = ThreeBattleManager.instance.enemyTowerList[0].unitTableData.aSkill[0];
            }
            if (nTowerSkillIdx > 0)
            {
                int nSummonTableID = (int)TableDataManager.instance.get_SkillTableData(nTowerSkillIdx).get_SkillValue(0, 1);
                int nSummonAssetID = TableDataManager.instance.get_UnitTable(nSummonTableID).assetID;
                UnitPoolManager.instance.makePool(nSummonAssetID);
                UnitPoolManager.instance.makePool(nSummonAssetID + 1);
            }
        }
        else
        {
            // Cleared here so the wave scan below decides the raid-boss flag afresh for each load.
            m_bRaidBossStg = false;
            if (battleState != BattleState.LoadGuildBattleUnit)  //길드 배틀때는 장착 패시브 스킬 때문에 대기 중인 아군 캐릭도 로드해야함
            {
                for (int i = 0; i < GameData.battlePartyList.Count; ++i)
                {
                    UnitData ud = UserMain.instance.get_UnitData(GameData.battlePartyList[i]);
                    if (ud == null) continue;
                    UnitPoolManager.instance.makePool(ud.assetID);
                }
            }
            switch (battleState)
            {
                case BattleState.LoadUnit:
                case BattleState.LoadGuildRaidUnit:
                    // Normal stages pool every wave unit of rounds 1 to 3. Daily stages pool from
                    // their single timed wave list instead.
                    if (GameData.SelectStage.dungeonType != DungeonType.Daily)
                    {
                        List<WaveMonData> m_WaveList = null;
                        // Rounds 1 to 3 are preloaded (Finish is excluded). Any wave unit of the
                        // RaidBoss group marks the whole stage as a raid-boss stage.
                        for (BattleRound round = BattleRound.Round1; round < BattleRound.Finish; round++)
                        {
                            m_WaveList = StageManager.instance.get_WaveList(round);
                            for (int i = 0; i < m_WaveList.Count; ++i)
                            {
                                UnitPoolManager.instance.makePool(TableDataManager.instance.get_UnitTable(m_WaveList[i].tableID).assetID);
                                if (TableDataManager.instance.get_UnitTable(m_WaveList[i].tableID).monGroupType == MonGroupType.RaidBoss)
                                {
                                    m_bRaidBossStg = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < StageManager.instance.waveTimeList.Count; ++i)
                        {
                            UnitPoolManager.instance.makePool(TableDataManager.instance.get_UnitTable(StageManager.instance.waveTimeList[i].tableID).assetID);
                        }
                    }
                    break;
                case BattleState.LoadUserBattleUnit:
                    // Rank battles pool each non-null enemy unit; the player's party was pooled
                    // above.
                    for (int i = 0; i < RankBattleManager.instance.battleEnemyUser.unitList.Count; ++i)
                    {
                        UnitData ud = RankBattleManager.instance.battleEnemyUser.unitList[i];
                        if (ud == null) continue;
                        UnitPoolManager.instance.makePool(ud.assetID);
                    }
                    break;
                case BattleState.LoadEvdafenBattleUnit:
                    // The selected Evdafen data is cast to EvdafenMonsterData here and again in
                    // the result and enemy builders, so it must be of that type.
                    EvdafenMonsterData emd = (EvdafenMonsterData)EvdafenManager.instance.selectEvdafenData;
                    for (int i = 0; i < emd.monsterDataList.Count; ++i)
                    {
                        UnitPoolManager.instance.makePool(emd.monsterDataList[i].assetID);
                    }
                    break;
                case BattleState.LoadGuildBattleUnit:
                    // Guild battles pool both guilds' units, skipping entries without unit data,
                    // including those waiting on the bench.
                    List<GuildUnitData> l_Guild = GuildManager.instance.myGuildUnitList;
                    for (int i = 0; i < l_Guild.Count; ++i)
                    {
                        if (l_Guild[i].unitData != null)
                            UnitPoolManager.instance.makePool(l_Guild[i].unitData.assetID);
                    }
                    l_Guild = GuildManager.instance.enemyGuildUnitList;
                    for (int i = 0; i < l_Guild.Count; ++i)
                    {
                        if (l_Guild[i].unitData != null)
                            UnitPoolManager.instance.makePool(l_Guild[i].unitData.assetID);
                    }
                    break;
            }
        }
        // Starts loading everything queued above; completion is reported through
        // UnitPoolManager.loadComplete.
        UnitPoolManager.instance.loadUnitAsset();
    }

    /// <summary>
    /// Polled each frame in a Load state. It moves to _nextSta once the pool reports loadComplete
    /// and UIManager holds no loading lock.
    /// </summary>
    void update_LoadUnit(BattleState _nextSta)
    {
        if (UnitPoolManager.instance.loadComplete && !UIManager.instance.loadingLock)
        {
            set_BattleState(_nextSta);
        }
    }

    //결과 전송
    void set_GuildBattleResult()
    {
        // Reports the guild battle to the server with the kill count gathered by setUnitDie.
        int nKillCount = m_nGuildBattleKillCount;

        // Random.Range with integer bounds excludes the upper bound, so the credited unit is a
        // random party index from 0 to Count-1.
        int killMaxIndex = UnityEngine.Random.Range(0, GameData.battlePartyList.Count);
        NetManager.instance.Send_BldAlcFightEnd(GuildManager.instance.enemyGuildData.ptnNum, GuildManager.instance.enemyGuildData.guildIndex, nKillCount,
            UserMain.instance.get_UnitData(GameData.battlePartyList[killMaxIndex]).unitTableID,
            UserMain.instance.get_UnitData(GameData.battlePartyList[killMaxIndex]).get_CheckData(),
            new netReceiveDataDel(receive_BldAlcFightEnd), new netReceiveDataDel(receive_BldResultCode));
    }

    /// <summary>
    /// Second handler passed to Send_BldAlcFightEnd. It tears the battle down and sets the main
    /// state to EndGame without opening the result UI.
    /// </summary>
    void receive_BldResultCode(Dictionary<string, object> _data)
    {
        instance.set_BattleState(BattleState.ReleaseBattle);
        Main.instance.set_State(MainState.EndGame);
    }

    /// <summary>
    /// Records the currency gained as the server's new total minus the local balance, before the
    /// balance is updated. For example, a server total of 1500 against a local 1200 records 300.
    /// The guild point total is updated the same way, and the result UI opens only after this
    /// reply.
    /// </summary>
    void receive_BldAlcFightEnd(Dictionary<string, object> _data)
    {
        long nBlackCoin = JsonDecode.toLong(JsonKey.BlkCo, _data);
        GuildManager.instance.getBlackCoin = (int)(nBlackCoin - UserMain.instance.playerPoint(MoneyType.BlkCo));
        UserMain.instance.updateSeverPoint(MoneyType.BlkCo, nBlackCoin);

        GuildManager.instance.getGuildPoint = JsonDecode.toInt(JsonKey.GetGudP, _data);
        int nTotGuildPoint = JsonDecode.toInt(JsonKey.totGudP, _data);
        GuildManager.instance.myGuildData.update_GuildPoint(nTotGuildPoint);

        //서버 응답 후에 결과 ui 불러오기
        UIManager.instance.addUIMenu(UI_InfoType.Result_GuildBattle);
    }

    void set_GuildRaidResult()
    {
        UIManager.instance.addUIMenu(UI_InfoType.Result_BossRaid);
    }

    /// <summary>
    /// Builds per-unit state lists for the server and updates the local Evdafen data. Each hero
    /// list holds nine entries: skill readiness in ten-thousandths, six zeros, HP in
    /// ten-thousandths, then the table ID. A skill gauge of 0.25 gives 7500, and 300 of 1200 HP
    /// gives 2500. Enemy lists hold the same first eight entries without the table ID.
    /// </summary>
    void set_EvdafenBattleResult()
    {
        int nEvdafenIndex = EvdafenManager.instance.selectEvdafenData.evdafenStageIndex;
        bool bWin = (battleResult == BattleResult.Win) ? true : false;
        List<object> l_HeroUnit = new List<object>();
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
        {
            if (UnitManager.instance.heroUnitList[i] != null)
            {
                List<object> l_Cool = new List<object>();
                int nCoolPer = (int)((1f - UnitManager.instance.heroUnitList[i].get_SkillCoolTimeGaugeValue()) * 10000);
                l_Cool.Add(nCoolPer);
                for (int a = 1; a < 7; a++) { l_Cool.Add(0); }
                float fMaxhp = UnitManager.instance.heroUnitList[i].get_UnitData(StatType.MaxHp);
                float fHp = UnitManager.instance.heroUnitList[i].get_UnitData(StatType.Hp);
                // A battle lost on time reports every hero at 0 HP, whatever HP is left.
                if (m_bTimeOver) { fHp = 0; }
                int nHpPer = (int)((fHp / fMaxhp) * 10000f);
                l_Cool.Add(nHpPer);
                int nTableIndex = UnitManager.instance.heroUnitList[i].get_UnitTable().tableID;
                l_Cool.Add(nTableIndex);
                l_HeroUnit.Add(l_Cool);

                //싱글 게임 끝난 후에 엘바배틀 데이터 갱신을 위함
                EvdafenManager.instance.get_HeroEvdafenUnitData(nTableIndex).refresh_EvdafenUnitData(l_Cool);
            }
        }
        List<object> l_EnemyUnit = new List<object>();
        EvdafenMonsterData emd = (EvdafenMonsterData)EvdafenManager.instance.selectEvdafenData;
        // Each enemy entry is matched to a live monster by table ID, and the first match found is
        // used. When two entries share a table ID, both read the same monster. An entry with no
        // live match reports all eight values as 0.
        for (int i = 0; i < emd.monsterDataList.Count; i++)
        {
            int nTableIndex = emd.monsterDataList[i].unitTableID;
            List<object> l_Cool = new List<object>();
            bool bEnemyDie = false;
            //죽은 애들은 List에서 빠져 있음
            for (int u = 0; u < UnitManager.instance.monUnitList.Count; u++)
            {
                if (UnitManager.instance.monUnitList[u] != null && UnitManager.instance.monUnitList[u].get_UnitTable().tableID == nTableIndex)
                {
                    ComponentController pCon = UnitManager.instance.monUnitList[u];
                    int nCoolPer = (int)((1f - pCon.get_SkillCoolTimeGaugeValue()) * 10000);
                    l_Cool.Add(nCoolPer);
                    for (int a = 1; a < 7; a++) { l_Cool.Add(0); }
                    float fMaxhp = pCon.get_UnitData(StatType.MaxHp);
                    float fHp = pCon.get_UnitData(StatType.Hp);
                    int nHpPer = (int)((fHp / fMaxhp) * 10000f);
                    l_Cool.Add(nHpPer);
                    bEnemyDie = true;
                    break;
                }
            }
            if (!bEnemyDie)
            {
                for (int a = 0; a < 7; a++)
                {
                    l_Cool.Add(0);
                }
                l_Cool.Add(0);
            }
            l_EnemyUnit.Add(l_Cool);

            //싱글 게임 끝나는 엘바 데이터 갱신
            if (bWin)
            {
                // On a win every enemy entry is refreshed with the fixed (1, 0) overload. On a
                // loss it is refreshed with the list just reported.
                EvdafenManager.instance.get_MonEvdafenUnitData(i).refresh_EvdafenUnitData(1f, 0f);
            }
            else
            {
                EvdafenManager.instance.get_MonEvdafenUnitData(i).refresh_EvdafenUnitData(l_Cool);
            }
        }
        // Only a win sends a randomly picked party unit with the report.
        if (bWin)
        {
            int nKillMaxIndex = UnityEngine.Random.Range(0, GameData.battlePartyList.Count);
            NetManager.instance.Send_EvdafenEnd(nEvdafenIndex, bWin, l_HeroUnit, l_EnemyUnit,
                UserMain.instance.get_UnitData(GameData.battlePartyList[nKillMaxIndex]).unitTableID,
                UserMain.instance.get_UnitData(GameData.battlePartyList[nKillMaxIndex]).get_CheckData(),
                new netReceiveDataDel(Receive_EvdafenEnd));
        }
        else
        {
            NetManager.instance.Send_EvdafenEnd(nEvdafenIndex, bWin, l_HeroUnit, l_EnemyUnit, new netReceiveDataDel(Receive_EvdafenEnd));
        }
    }

    /// <summary>
    /// Updates the Evdafen list from the reply, then opens the win or lose screen according to the
    /// stored result.
    /// </summary>
    void Receive_EvdafenEnd(Dictionary<string, object> _data)
    {
        EvdafenManager.instance.Receive_EvdafenList(_data);
        UIManager.instance.addUIMenu((battleResult == BattleResult.Win) ? UI_InfoType.EvdafenWin : UI_InfoType.EvdafenLose);
    }

    public void set_BattleResult(BattleResult result)
    {
        m_BattleResult = result;

    }
    /// <summary>
    /// Per-frame driver. It advances the press timer, updates the in-game items, then runs the
    /// update for the current state. Load states move on when assets are ready, Init and Move
    /// states wait for cameras and loading, fight states run updateBattle, and end states keep
    /// units animating. States with no case or an empty one, such as BossEffect, wait for an
    /// outside call like endBossEffect.
    /// </summary>
    public void Update_BattleManager()
    {
        touchDownTime += Time.deltaTime;
        // A tapped monster's arrow is dropped 0.8 seconds after the last press; the cleared field
        // is then passed to set_TargetArrow.
        if (touchTapMonster != null && touchDownTime > 0.8f)
        {
            touchTapMonster = null;
            EffectManager.instance.set_TargetArrow(touchTapMonster);
        }

        InGameItemManager.instance.Update();

        switch (battleState)
        {
            case BattleState.LoadRealRaidUnit:
                update_LoadUnit(BattleState.WaitRealRaidLoadCom);
                break;
            case BattleState.LoadUnit:
                update_LoadUnit(BattleState.InitBattle);
                break;
            case BattleState.LoadUserBattleUnit:
                update_LoadUnit(BattleState.InitUserBattle);
                break;
            case BattleState.LoadEvdafenBattleUnit:
                update_LoadUnit(BattleState.InitEvdafenBattle);
                break;
            case BattleState.LoadGuildBattleUnit:
                update_LoadUnit(BattleState.InitGuildBattle);
                break;
            case BattleState.LoadGuildRaidUnit:
                update_LoadUnit(BattleState.InitGuildRaid);
                break;
            case BattleState.InitRealRaidBattle:
                update_RealRaidInit();
                break;

            case BattleState.LoadThreeBattleUnit:
                update_LoadUnit(BattleState.InitThreeBattle);
                break;

            // The next Move state depends on which Init state is current, and it is entered only
            // once the loading lock is released.
            case BattleState.InitBattle:
            case BattleState.InitGuildRaid:
                if (!UIManager.instance.loadingLock) set_BattleState((battleState == BattleState.InitBattle) ? BattleState.MoveBattle : BattleState.MoveRaidBattle);
                break;
            case BattleState.InitGuildBattle:
                update_GuildBattleInitWiat();
                break;
            case BattleState.InitUserBattle:
                update_UserEvdafenBattleWait(BattleState.UserBattle);
                break;
            case BattleState.InitEvdafenBattle:
                update_UserEvdafenBattleWait(BattleState.EvdafenBattle);
                break;
            case BattleState.InitThreeBattle:
                update_UserEvdafenBattleWait(BattleState.WaitThreeBattleLoadCom);
                break;
            case BattleState.MoveBattle:
            case BattleState.MoveRaidBattle:
                updateMoveBattle();
                break;
            case BattleState.Start:
                updateStart();
                break;
            case BattleState.Story:
                if (!TutoManager.instance.IsPlay)
                {
                    set_BattleState(BattleState.Start);
                }
                break;
            case BattleState.Cartoon:
                updateCartoon();
                break;
            case BattleState.Battle:
            case BattleState.StgBossBattle:
            case BattleState.UserBattle:
            case BattleState.EvdafenBattle:
            case BattleState.GuildBattle:
            case BattleState.GuildRaid:
            case BattleState.RealRaidBattle:
            case BattleState.ThreeBattle:
                updateBattle();
                break;
            case BattleState.WaitResult:
                updateWaitResult();
                break;

            case BattleState.GuildBattleResult:
                updateGuildBattleResult();
                break;
            case BattleState.WinEffect:
                updateWinEffect();
                break;

            case BattleState.BossEffect:
                break;
            case BattleState.NextMoveWait:
                if (!CameraManager.instance.isCameraFocusing)
                {
                    set_BattleState(BattleState.MoveBattle);
                }
                break;
            case BattleState.Clear:
                updateBattleClear();
                updateBattleEnd();
                break;
            case BattleState.Lose:
                updateBattleLose();
                updateBattleEnd();
                break;

            case BattleState.RealRaidWin:
                update_RealRaidWin();
                break;
            case BattleState.RealRaidLose:
                update_RealRaidLose();
                break;
        }
    }

    /// <summary>
    /// Starts a round. It resets HP regen and the result, starts the battle camera (without the
    /// camera effect on raid-boss stages) and shows the round start UI.
    /// </summary>
    void start_Battle()
    {
        instance.addHpPerSec = 0;
        bool camEff = true;
        if (isRaidBossBattle)
        {
            camEff = false;
        }
        instance.set_BattleResult(BattleResult.None);
        CameraManager.instance.start_Battle(battleRound, camEff);
        UIManager.instance.m_pGameUI.set_RoundStart();
    }

    /// <summary>
    /// Resets state for a real-time raid, as Init_Battle does for the other modes. The flags go
    /// off, auto and speed-up go off, and the round returns to 1. The team comes from raidUserArr
    /// and the boss from realRaidBossUnitData. Both boss references are cleared before
    /// make_RealRaidBossMon sets m_pBossCon again.
    /// </summary>
    void init_RealRaid()
    {
        NetSockets.instance.ResultUIOpen = false;
        RaidManager.instance.init_RealRaid();

        for (int i = 0; i < bossSkillCntArr.Length; i++)
            bossSkillCntArr[i] = 0;

        m_bTimeOver = false;
        m_bRaidBossStg = false;
        bSpeedUp = false;
        bAuto = false;
		m_bCameraEffectOff = true;

        CastleManager.instance.playGameCameraAni(BattleRound.Round1);
        SoundManager.instance.playFxSound(SoundIndex.StgStart1);

        InGameItemManager.instance.init_InGameItemManager();

        m_bUnitControl = true;
        GameData.bAllLive = true;

        m_BattleRound = BattleRound.Round1;
        instance.set_BattleResult(BattleResult.None);
        UnitManager.instance.init_UnitManager();
        make_RealRaidTeam();
        m_pBossCon = null;
        m_pRaidBossCon = null;
        make_RealRaidBossMon();
        roundPlayTime = DefineClass.MAX_REALRAIDBATTLETIME;

        SoundIndex sound = SoundIndex.BGM_PVP;
        UIManager.instance.m_pGameUI.init_InGameUI();
        SoundManager.instance.PlayBgm(sound);
    }

    /// <summary>
    /// Resets per-battle state and builds the teams for every Init state except the real raid.
    /// Flags, stars, round and result are reset. The hero team is made here, except in three-lane,
    /// where makeThreeBattleEnemy makes it. Each mode then makes its enemies, camera and timer, and
    /// the BGM is chosen last.
    /// </summary>
    void Init_Battle()
    {
        m_nGuildBattleKillCount = 0;
        m_bTimeOver = false;
        m_bExtraTime = false;
        m_bRaidBossStg = false;
        // Auto defaults to on and is overridden by the saved preference only for stage, guild raid
        // and Evdafen battles.
        bAuto = true;
        bSpeedUp = GameData.bSpeedUp;
        m_bCameraEffectOff = true;
        // Speed-up is forced off when the in-game UI already built for this stage is the boss UI.
        if (battleState == BattleState.InitBattle && UIManager.instance.m_pGameUI.inGameUI != null && UIManager.instance.m_pGameUI.inGameUI.uiInfoType == UI_InfoType.InGameBossUI)
            bSpeedUp = false;

        // This raid-boss check looks only at round 1's waves. The saved auto preference is applied
        // only for stages, guild raid and Evdafen.
        if (battleState == BattleState.InitBattle || battleState == BattleState.InitGuildRaid)
        {
            List<WaveMonData> wave = StageManager.instance.get_WaveList(BattleRound.Round1);
            for (int i = 0; i < wave.Count; i++)
            {
                if (TableDataManager.instance.get_UnitTable(wave[i].tableID).monGroupType == MonGroupType.RaidBoss)
                {
                    m_bRaidBossStg = true;
                    break;
                }
            }
        
            bAuto = GameData.bBattleAuto;
        }
        else if (battleState == BattleState.InitEvdafenBattle)
        {
            bAuto = GameData.bBattleAuto;
        }

        InGameItemManager.instance.init_InGameItemManager();

        GameData.StageStarNum = 0;
        GameData.TestStarNum = 0;
        GameData.bFirstClear = false;
        m_bUnitControl = true;
        GameData.bAllLive = true;

        m_BattleRound = BattleRound.Round1;
        instance.set_BattleResult(BattleResult.None);
        UnitManager.instance.init_UnitManager();

        if (battleState != BattleState.InitThreeBattle) //삼검은 포탑 유닛 제작을 initBattleStartThree에서..
        {
            make_HeroTeam(BattleRound.Start);
        }

        m_pBossCon = null;
        m_pRaidBossCon = null;

        // Stage BGM: an odd stage number switches to the PVP track, and a map ID from 600 through
        // 699 replaces that with the raid-boss track.
        SoundIndex sound = SoundIndex.BGM_Battle;
        if (battleState == BattleState.InitBattle)
        {
            if (GameData.SelectStage.stageNum % 2 == 1)
            {
                sound = SoundIndex.BGM_PVP;
            }

            int mapIndex = TableDataManager.instance.get_StageTableData(GameData.SelectStage.stageIndex).mapID;
            if (mapIndex >= 600 && mapIndex < 700)
            {
                sound = SoundIndex.BGM_RaidBoss;
            }
        }
        else if (battleState == BattleState.InitUserBattle)
        {
            CastleManager.instance.blockObjOn(false);

            makeUserBattleEnemy();
            CastleManager.instance.playGameCameraAni(m_BattleRound);
            roundPlayTime = DefineClass.MAX_BATTLETIME;

            set_BattleResult(BattleResult.None);
            UIManager.instance.m_pGameUI.set_RoundStart();

            SoundManager.instance.playFxSound(SoundIndex.StgStart1);
            CameraManager.instance.start_Battle(battleRound, true);
            sound = SoundIndex.BGM_PVP;
        }
        else if (battleState == BattleState.InitThreeBattle)
        {
            CastleManager.instance.blockObjOn(false);

            makeThreeBattleEnemy();
            CastleManager.instance.playGameCameraAni(m_BattleRound);
            roundPlayTime = DefineClass.MAX_ThreeBattleTime;

            set_BattleResult(BattleResult.None);
            UIManager.instance.m_pGameUI.set_RoundStart();

            SoundManager.instance.playFxSound(SoundIndex.StgStart1);
            CameraManager.instance.start_Battle(battleRound, true);

            sound = SoundIndex.BGM_PVP;
        }
        else if (battleState == BattleState.InitEvdafenBattle)
        {
            CastleManager.instance.blockObjOn(false);

            makeEvdafenBattleEnemy();
            SoundManager.instance.playFxSound(SoundIndex.StgStart1);
            CastleManager.instance.playGameCameraAni(m_BattleRound);
            roundPlayTime = DefineClass.MAX_BATTLETIME;

            set_BattleResult(BattleResult.None);
            UIManager.instance.m_pGameUI.set_RoundStart();
            CameraManager.instance.start_Battle(battleRound, true);
        }
        else if (battleState == BattleState.InitGuildBattle)
        {
            CastleManager.instance.blockObjOn(false);
            makeGuildBattleEnemy();
            roundPlayTime = DefineClass.MAX_GUILDBATTLETIME;

            set_BattleResult(BattleResult.None);
            UIManager.instance.m_pGameUI.set_RoundStart();
            set_EffectState(EffectState.Init);
            CameraManager.instance.start_Battle(battleRound, true);

            UIManager.instance.m_pGameUI.hide_InGameUI(true);
        }
        else if (battleState == BattleState.InitGuildRaid)
        {
            sound = SoundIndex.BGM_RaidBoss;
        }
        UIManager.instance.m_pGameUI.init_InGameUI();
        SoundManager.instance.PlayBgm(sound);

        // Daily stages queue their timed waves once here, because makeMonster returns before
        // touching them.
        if (GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.Daily)
        {
            m_WaveList = StageManager.instance.waveTimeList;
            m_nTotalWaveCount = StageManager.instance.waveTimeList.Count;
            waveTime = 0;
        }
        
		// PlayerPrefs.GetInt returns 0 when the key is missing, so camera effects stay off unless
		// a non-zero value was saved.
		m_bCameraEffectOff = PlayerPrefs.GetInt(TextData.CameraKey) == 0 ? true : false;
    }

    /// <summary>
    /// Tears down everything the battle created: touch selections, boss references, camera focus,
    /// items, UI, units, sounds, the unit pool, the three-lane manager, effects, skills, the camera
    /// and the map, followed by garbage collection. Units are released before the pool and the map.
    /// Fog, shadows and the time state are reset for whatever runs next.
    /// </summary>
    void releaseBattle()
    {
        UIManager.instance.m_pGameUI.set_selectMonster(false, null);

        if (testEffect != null)
        {
            UnityEngine.Object.Destroy(testEffect.gameObject);
            testEffect = null;
        }
        touchTargetMonster = null;
        touchTapMonster = null;
        touchSelectHero = null;
        touchDownSelectUnit = null;
        touchDownSelectMon = null;

        m_pBossCon = null;
        m_pRaidBossCon = null;

        CameraManager.instance.LookAtFinish();
        CameraManager.instance.cancleFocusing();

        InGameItemManager.instance.Release();

        UIManager.instance.release_AllUI();
        UnitManager.instance.release_Unit();

        AssetManager.instance.releaseAllFxSound();
        SoundManager.instance.stopAllLoopSound();
        UnitPoolManager.instance.releasePool();

        ThreeBattleManager.instance.endBattle();

        EffectManager.instance.release_InGameEffect();
        SkillManager.instance.remove_SkillList();
        CameraManager.instance.endBattle();

        CastleManager.instance.releaseMap();
        Main.instance.memoryGC();

        if (m_WaveList != null)
            m_WaveList.Clear();
        waveTime = 0;

        m_nEnemyTeamCount = 0;

        if (RenderSettings.fog)
        {
            RenderSettings.fog = false;
        }

        m_bTimeOver = false;
        LostPolygon.SwiftShadows.ShadowManager.Instance.Clear();
        TimeManager.instance.set_TimeState(TimeState.Normal);
    }

    /// <summary>
    /// Runs the guild battle intro as a sub-state machine over frames. Init sets up a split screen
    /// with a second camera and a divider effect. Play waits 2 seconds and for the camera
    /// animation, then restores the full screen, removes waiting units and walks the active ones to
    /// formation at double speed. Play2 waits until every live unit is idle, turns them to the
    /// center and starts the GuildBattle state.
    /// </summary>
    void update_GuildBattleInitWiat()
    {
        if (effectState == EffectState.Init)
        {
            Vector3 heroPos = DefineClass.gGuildBattleHeroPos;
            Vector3 monPos = DefineClass.gGuildBattleMonPos;
            // Midpoint of the two teams, raised 25 units. Units face it once they stop in Play2.
            centerPos = (heroPos + monPos) / 2 + new Vector3(0f, 25f, 0f);
            float zDis = heroPos.z - monPos.z;
            float xDis = heroPos.x - monPos.x;

            effectTime = 2f;

            float angle = Mathf.Atan2(zDis, xDis) * Mathf.Rad2Deg;
            angle += 90;
            CastleManager.instance.playGameCameraAni(CastleManager.CameraAni.Start);
            SoundManager.instance.playFxSound(SoundIndex.Stage_G_Start, true);
            testCamera = CastleManager.instance.set_GuildBattleCamera();

            // The main camera draws only the lower half of the screen until the Play phase ends.
            CameraManager.instance.mainCamera.rect = new Rect(0.0f, 0.0f, 1f, 0.5f);
            testEffect = UnityEngine.Object.Instantiate(Resources.Load("Effect/UI/PVP_Line_00")) as GameObject;
            testEffect.transform.parent = UIManager.instance.m_pGameUI.gameObject.transform;

            set_EffectState(EffectState.Play);
        }
        else if (effectState == EffectState.Play)
        {
            runTime += Time.deltaTime;
            // runTime keeps counting while the camera animation plays, so the 2 seconds may
            // already be over when the animation ends.
            if (CastleManager.instance.isPlayAni) return;
            if (runTime >= effectTime)
            {
                SoundManager.instance.stopFxSound(SoundIndex.Stage_G_Start);
                SoundManager.instance.playFxSound(SoundIndex.StgStart1);
                SoundManager.instance.playFxSound(SoundIndex.In_ing, true);
                set_EffectState(EffectState.Play2);
                UnityEngine.Object pointPrefab = Resources.Load("Effect/Etc/GuildBattleChange");
				CastleManager.instance.playGameCameraAni(CastleManager.CameraAni.MoveBattle2);
                CameraManager.instance.mainCamera.rect = new Rect(0.0f, 0.0f, 1f, 1f);
                testCamera.rect = new Rect(0.0f, effectValue, 1f, 1f);
                UnityEngine.Object.Destroy(testCamera.gameObject);
                if (testEffect != null)
                {
                    UnityEngine.Object.Destroy(testEffect);
                }
                // Iterates backwards because waiting units are removed from the list in place.
                for (int i = UnitManager.instance.heroUnitList.Count - 1; i >= 0; i--)
                {
                    if (UnitManager.instance.heroUnitList[i].bWait)
                    {
                        UnityEngine.Object.Instantiate(pointPrefab, UnitManager.instance.heroUnitList[i].get_transform.position, Quaternion.identity);
                        UnitManager.instance.heroUnitList[i].destroy_Unit();
                        UnitManager.instance.heroUnitList.RemoveAt(i);
                    }
                    else
                    {
                        UnitManager.instance.heroUnitList[i].set_Move(get_GuildBattlePos(i, TeamType.Hero), UnitManager.instance.heroUnitList[i].get_UnitData(StatType.MoveSpeed) * 2);
                        UnitManager.instance.heroUnitList[i].set_AIState(AIState.MovePoint);
                    }
                }

                // Enemies get formation indexes in the order they are met from the end of the
                // list, counting only units that stay. Heroes use their list index instead.
                int monsterSpawnIndex = 0;
                for (int i = UnitManager.instance.monUnitList.Count - 1; i >= 0; i--)
                {
                    if (UnitManager.instance.monUnitList[i].bWait)
                    {
                        UnityEngine.Object.Instantiate(pointPrefab, UnitManager.instance.monUnitList[i].get_transform.position, Quaternion.identity);
                        UnitManager.instance.monUnitList[i].destroy_Unit();
                        UnitManager.instance.monUnitList.RemoveAt(i);
                    }
                    else
                    {
                        UnitManager.instance.monUnitList[i].set_Move(get_GuildBattlePos(monsterSpawnIndex++, TeamType.Monster), UnitManager.instance.monUnitList[i].get_UnitData(StatType.MoveSpeed) * 2);
                        UnitManager.instance.monUnitList[i].set_AIState(AIState.MovePoint);
                    }
                }
            }
        }
        else if (effectState == EffectState.Play2)
        {
            runTime += Time.deltaTime;

            // Units keep updating so they walk. The phase returns early on any live unit that is
            // not yet idle.
            UnitManager.instance.Update_Hero();
            UnitManager.instance.Update_Monster();
            ComponentController pCon = null;
            for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
            {
                pCon = UnitManager.instance.heroUnitList[i];
                if (pCon.check_UnitLive())
                {
                    if (pCon.get_AniState() != AniState.IDLE)
                        return;
                    else
                    {
                        pCon.set_LookAtTarget(centerPos);
                    }
                }
            }
            for (int i = 0; i < UnitManager.instance.monUnitList.Count; i++)
            {
                pCon = UnitManager.instance.monUnitList[i];
                if (pCon.check_UnitLive())
                {
                    if (pCon.get_AniState() != AniState.IDLE)
                        return;
                    else
                    {
                        pCon.set_LookAtTarget(centerPos);
                    }
                }
            }
            if (CastleManager.instance.isPlayAni) return;
            SoundManager.instance.stopFxSound(SoundIndex.In_ing);

            effectTime = 0.1f;
            effectValue = 0.5f;
            UIManager.instance.m_pGameUI.hide_InGameUI(false);
            // Sets the camera's local scale to the reciprocal of its current world scale. For
            // example, a world scale of (2, 2, 2) gives a local scale of (0.5, 0.5, 0.5).
            if (CameraManager.instance.m_mainCameraTrans.lossyScale != Vector3.one)
            {
                CameraManager.instance.m_mainCameraTrans.localScale = new Vector3(1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.x,
                    1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.y, 1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.z);
            }
            // set_BattleState resets the effect state to Init, so Play4 is set after it.
            set_BattleState(BattleState.GuildBattle);
            set_EffectState(EffectState.Play4);
        }
        else if (effectState == EffectState.Play3)
        {
            runTime += Time.deltaTime;

            effectValue = (runTime / effectTime);
            effectValue = Mathf.Lerp(0.5f, 1f, effectValue);
            Debug.LogWarning("effectValue:" + effectValue);
            
            if (runTime >= effectTime)
            {
                UIManager.instance.m_pGameUI.hide_InGameUI(false);
                CameraManager.instance.m_mainCameraTrans.localScale = new Vector3(1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.x,
                    1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.y, 1.0f / CameraManager.instance.m_mainCameraTrans.lossyScale.z);
                set_BattleState(BattleState.GuildBattle);
                set_EffectState(EffectState.Play4);
            }
        }
        else if (effectState == EffectState.Play4)
        {
            runTime += Time.deltaTime;

            if (runTime >= effectTime)
            {
                set_BattleState(BattleState.GuildBattle);
            }
        }
    }

    void update_UserEvdafenBattleWait(BattleState _nextSta)
    {
        UnitManager.instance.Update_Hero();

        if (CastleManager.instance.isPlayAni || UIManager.instance.loadingLock) return;
        set_BattleState(_nextSta);
    }

    /// <summary>
    /// Walks heroes (and a raid boss) into place at round start, then leaves for the fight or the
    /// boss effect.
    /// </summary>
    void updateMoveBattle()
    {
        UnitManager.instance.Update_Hero();
        if (m_pRaidBossCon != null)
            UnitManager.instance.Update_Monster();

        ComponentController pCon = null;
        // Returns on the first live hero that is not idle, so the round waits until every live
        // hero has finished walking in. Idle heroes turn toward the first monster, if there is
        // one.
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
        {
            pCon = UnitManager.instance.heroUnitList[i];
            if (pCon.check_UnitLive())
            {
                if (pCon.get_AniState() != AniState.IDLE)
                    return;
                else
                {
                    if (UnitManager.instance.monUnitList.Count > 0)
                        pCon.set_LookAtTarget(UnitManager.instance.monUnitList[0].get_Pos());
                }
            }
        }
        SoundManager.instance.stopFxSound(SoundIndex.In_ing);

        if (m_pRaidBossCon != null)
        {
            if (m_pRaidBossCon.get_AniState() != AniState.IDLE)
            {
                return;
            }
        }
        else if (CastleManager.instance.isPlayAni)
        {
            return;
        }
        // MoveRaidBattle skips the Start state, so start_Battle runs here before GuildRaid is
        // entered.
        if (battleState == BattleState.MoveBattle)
        {
            set_BattleState((m_pBossCon != null) ? BattleState.BossEffect : BattleState.Start);	//보고싶으면 모션보게 해두자
        }
        else
        {
            start_Battle();
            set_BattleState(BattleState.GuildRaid);
        }
    }

    /// <summary>
    /// Start lasts one frame. Its entry ran start_Battle, and this update enters the fight state
    /// that matches the stage type.
    /// </summary>
    void updateStart()
    {
        set_BattleState((isRaidBossBattle) ? BattleState.StgBossBattle : BattleState.Battle);
    }

    /// <summary>
    /// Waits for the cartoon to report its end, releases it, then continues to the story check.
    /// </summary>
    void updateCartoon()
    {
        if (m_CartoonStory != null && m_CartoonStory.isEnd())
        {
            m_CartoonStory.Release();
            m_CartoonStory = null;
            set_BattleState(BattleState.Story);
        }
    }

    /// <summary>
    /// Opens the win UI once. Moving to End stops the repeat, while runTime keeps growing.
    /// </summary>
    void updateBattleClear()
    {
        runTime += Time.deltaTime;

        if (effectState == EffectState.Init)
        {
            UIManager.instance.addUIMenu(UI_InfoType.BattleWin); set_EffectState(EffectState.End);
        }
    }

    /// <summary>
    /// Opens the lose UI once, in the same way as updateBattleClear.
    /// </summary>
    void updateBattleLose()
    {
        runTime += Time.deltaTime;

        if (effectState == EffectState.Init)
        {
            UIManager.instance.addUIMenu(UI_InfoType.BattleLose);
            set_EffectState(EffectState.End);
        }
    }

    void updateBattleEnd()
    {
        UnitManager.instance.Update_Hero();
        UnitManager.instance.Update_Monster();
    }

    /// <summary>
    /// Gives the same turn in the other direction. 200 becomes -160 and -200 becomes 160, so a turn
    /// larger than 180 degrees is replaced by the shorter one.
    /// </summary>
    float get_ReversAngle(float _angle)
    {
        float angle = 0f;
        if (_angle < 0f)
        {
            angle = 360 + _angle;
        }
        else
        {
            angle = -360 + _angle;
        }
        return angle;
    }

    /// <summary>
    /// Plays the round victory scene. Init stops and resets heroes, slows time, and computes the
    /// camera target and five hero slots. Play orbits the camera for 0.75 seconds to the target's
    /// bearing. Play2 moves the camera to the end point in 0.5 seconds and waits for the heroes.
    /// Play3 holds for a second, then calls set_Win. check_MoveEndPos steers heroes to their slots
    /// each frame during Play and Play2.
    /// </summary>
    void updateWinEffect()
    {
        updateBattleEnd();
        if (effectState == EffectState.Init)
        {
            m_fWinEffectRunTime = 0f;
            m_fWinEffectEndTime = 7f;
            for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
            {
                ComponentController pCon = UnitManager.instance.heroUnitList[i];
                if (pCon == null)
                    continue;

                if (pCon.check_UnitLive())
                {
                    pCon.set_ControllPos(false);
                    if (pCon.get_AniState() == AniState.RUN || pCon.get_AniState() == AniState.Move ||
                        pCon.get_AIState() == AIState.Zhonya || pCon.get_AIState() == AIState.Petrifying)
                    {
                        pCon.set_MoveStop();
                        pCon.set_AIState(AIState.IDLE);
                    }
                    pCon.init_Component();
                }
                // release_IngameComponent runs for every non-null hero, alive or not.
                pCon.release_IngameComponent();
            }

            
            TimeManager.instance.set_TimeState(TimeState.Slow);
            set_EffectState(EffectState.Play);
            // Play counts runTime down from 0.75 instead of up. effectTime keeps the total for the
            // progress ratio.
            runTime = 0.75f;
            effectTime = runTime;
            startCameraPos = CameraManager.instance.m_mainCameraTrans.position;

            //방향으로 부터 상,좌,우 카메라 어디에 위치해 있는지 가르기
            Vector3 heroPos = CastleManager.instance.getHeroStartPos(battleRound, 0);
            Vector3 monPos = CastleManager.instance.getMonsterStartPos(battleRound, 3);
            centerPos = (heroPos + monPos) / 2;
            // Example: with the teams 75 units apart horizontally from the center and 30 added in
            // height, the direction has length about 80.8. Rescaling it to 75 puts the end point
            // about 69.6 units out and 27.8 units up.
            targetObjPos = (heroPos - monPos).normalized * endDis + centerPos;  //75
            targetObjPos.y = centerPos.y + endY;
            endDir = (targetObjPos - centerPos).normalized;
            targetObjPos = endDir * endDis + centerPos;

            // Bearings around the center come from Atan2(z, x) in degrees. endAngle is the
            // difference between the camera's bearing and the target's bearing.
            float zDis = targetObjPos.z - centerPos.z;
            float xDis = targetObjPos.x - centerPos.x;
            float monHeroAngle = Mathf.Atan2(zDis, xDis) * Mathf.Rad2Deg;
            zDis = startCameraPos.z - centerPos.z;
            xDis = startCameraPos.x - centerPos.x;
            float monMainAngle = Mathf.Atan2(zDis, xDis) * Mathf.Rad2Deg;
            endAngle = monMainAngle - monHeroAngle;

            if (Mathf.Abs(endAngle) > 180f)
            {
                endAngle = get_ReversAngle(endAngle);
            }

            //좌표 계산
            float startX = (endHeroPos.Length - 1) * -heroGap / 2f;
            // The slots start at x = (5 - 1) × -15 / 2 = -30 and step by 15, giving x of -30, -15,
            // 0, 15, 30 with z from heroZArr. The row is then turned about the vertical axis to
            // face the end point and moved onto the center.
            for (int i = 0; i < endHeroPos.Length; i++)
            {
                endHeroPos[i] = new Vector3(startX + (i * heroGap), 0, heroZArr[i]);
                endHeroPos[i] = Quaternion.Euler(0f, -monHeroAngle + 90, 0f) * endHeroPos[i] + centerPos;
            }
            
        }
        else if (effectState == EffectState.Play)
        {
            runTime -= Time.deltaTime;
            effectValue = (effectTime - runTime) / effectTime;
            // Each frame orbits by that frame's share of endAngle, so over 0.75 seconds the steps
            // add up to about endAngle.
            effectAngle = endAngle * Time.deltaTime / effectTime;
            CameraManager.instance.m_mainCameraTrans.RotateAround(centerPos, Vector3.up, effectAngle);
            effectPos = CameraManager.instance.m_mainCameraTrans.position;
            CameraManager.instance.m_mainCameraTrans.LookAt(centerPos);
            if (runTime <= 0f)
            {
                startCameraPos = CameraManager.instance.m_mainCameraTrans.position;
                set_EffectState(EffectState.Play2);
                runTime = 0.5f;
                effectTime = runTime;
                TimeManager.instance.set_TimeState(TimeState.Normal);
            }
            else
            {
                check_MoveEndPos();
            }
        }
        else if (effectState == EffectState.Play2)
        {
            runTime -= Time.deltaTime;

            // Clamped at 0 so the Lerp below ends exactly at targetObjPos while the heroes are
            // still settling.
            if (runTime < 0)
                runTime = 0;

            effectValue = (effectTime - runTime) / effectTime;
            effectPos = Vector3.Lerp(startCameraPos, targetObjPos, effectValue);
            CameraManager.instance.m_mainCameraTrans.position = effectPos;
            CameraManager.instance.m_mainCameraTrans.LookAt(centerPos + centerAddY);
            // Poses wait for the camera move and for all live heroes to be idle. Until then,
            // heroes keep being steered.
            if (runTime <= 0f && check_AllIdle())
            {
                for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
                {
                    ComponentController pCon = UnitManager.instance.heroUnitList[i];
                    if (pCon == null) continue;
                    else if (pCon.check_UnitLive())
                    {
                        pCon.set_AIState(AIState.WIN);
                        pCon.set_LookAtTarget(new Vector3(CameraManager.instance.m_mainCameraTrans.position.x, pCon.get_Pos().y, CameraManager.instance.m_mainCameraTrans.position.z));
                    }
                }
                set_EffectState(EffectState.Play3);
                runTime = 1f;

            }
            else
            {
                check_MoveEndPos();
            }
        }
        else if (effectState == EffectState.Play3)
        {
            runTime -= Time.deltaTime;
            if (runTime <= 0)
            {
                set_Win();
                set_EffectState(EffectState.End);
            }
        }
    }

    /// <summary>
    /// True when no live hero is in a non-idle animation, including when the list is empty.
    /// </summary>
    bool check_AllIdle()
    {
        bool bAllIdle = true;
        {
            ComponentController pCon;
            for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
            {
                pCon = UnitManager.instance.heroUnitList[i];
                if (pCon != null && pCon.check_UnitLive() && pCon.get_AniState() != AniState.IDLE)
                {
                    bAllIdle = false;
                    break;
                }
            }
        }
        return bAllIdle;
    }

    /// <summary>
    /// Steers each live hero to its slot: the n-th live hero goes to endHeroPos[heroSequence[n]],
    /// and heroSequence has five entries. Within 2 units of the slot, a hero stops and faces the
    /// camera target. An idle hero elsewhere starts moving, and a hero busy with anything other
    /// than MovePoint is set idle. This method also advances the 7-second timer that forces the win
    /// poses.
    /// </summary>
    void check_MoveEndPos()
    {
        int nFormIdx = 0;
        ComponentController pCon;
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
        {
            pCon = UnitManager.instance.heroUnitList[i];
            if (pCon == null) continue;
            else if (pCon.check_UnitLive())
            {
                if (Vector3.Distance(pCon.get_Pos(), endHeroPos[heroSequence[nFormIdx]]) <= 2f)
                {
                    if (pCon.get_AniState() != AniState.IDLE)
                    {
                        pCon.set_AIState(AIState.IDLE);
                        pCon.set_LookAtTarget(new Vector3(targetObjPos.x, pCon.get_Pos().y, targetObjPos.z));
                    }
                }
                else
                {
                    if (pCon.get_AniState() == AniState.IDLE)
                    {
                        pCon.set_AIState(AIState.MovePoint);
                        pCon.set_Move(endHeroPos[heroSequence[nFormIdx]]);
                    }
                    else if (pCon.get_AIState() != AIState.MovePoint)
                    {
                        pCon.set_AIState(AIState.IDLE);
                    }
                }
                nFormIdx++;
            }
        }

        m_fWinEffectRunTime += Time.deltaTime;

        if (m_fWinEffectRunTime > m_fWinEffectEndTime)
        {
            for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
            {
                pCon = UnitManager.instance.heroUnitList[i];
                if (pCon != null && pCon.check_UnitLive())
                {
                    pCon.set_AIState(AIState.WIN);
                    pCon.set_LookAtTarget(new Vector3(CameraManager.instance.m_mainCameraTrans.position.x, pCon.get_Pos().y, CameraManager.instance.m_mainCameraTrans.position.z));
                }
            }
            set_EffectState(EffectState.Play3);
            // A forced ending waits 2 seconds in Play3 instead of the normal 1.
            runTime = 2;
        }
    }



    /// <summary>
    /// Waits one second after the result state starts, sends the result once, then stays in Play2
    /// while the server reply opens the UI.
    /// </summary>
    void updateGuildBattleResult()
    {
        if (effectState == EffectState.Init)
        {
            set_EffectState(EffectState.Play);
        }
        else if (effectState == EffectState.Play)
        {
            runTime += Time.deltaTime;
            if (runTime >= 1f)
            {
                set_GuildBattleResult();
                set_EffectState(EffectState.Play2);
            }
        }
    }

    /// <summary>
    /// Counts down the second started by set_WaitResult, then picks the next state. On a win,
    /// nothing happens while a tutorial is playing; the check simply repeats each frame until the
    /// tutorial ends.
    /// </summary>
    void updateWaitResult()
    {
        UnitManager.instance.Update_Hero();
        UnitManager.instance.Update_Monster();

        runTime -= Time.deltaTime;
        if (runTime <= 0)
        {
            if (battleResult == BattleResult.Win)
            {
                if (!TutoManager.instance.IsPlay)
                {
                    if (GameData.SelectStage.dungeonType == DungeonType.Daily)
                    {
                        set_BattleState(BattleState.Clear);
                        return;
                    }
                    // Normal stages continue until the round counter, already incremented by
                    // set_Win, reaches Finish. Raid-boss stages clear after their single round.
                    if (!m_bRaidBossStg && m_BattleRound < BattleRound.Finish)
                    {
                        set_BattleState(BattleState.NextMoveWait);
                    }
                    else
                    {
                        set_BattleState(BattleState.Clear);
                    }
                }
            }
            else if (battleResult == BattleResult.Lose)
            {
                set_BattleState(BattleState.Lose);
            }
        }
    }

    /// <summary>
    /// Per-frame fight step for all fight states: update the timers, regenerate HP once per second,
    /// update units, spawn due waves, add the next lane unit in three-lane, then check for the end.
    /// </summary>
    void updateBattle()
    {
        if (battleState == BattleState.BossEffect)
        {
            return;
        }

        if (!m_bPauseGame)
        {
            if (battleState == BattleState.ThreeBattle)
            {
                // Example: with a limit of L seconds and e seconds passed since BattleStartTime, L
                // − e remain, clamped at 0. Starting overtime resets BattleStartTime and switches
                // L to the overtime limit.
                roundPlayTime = (float)(TimeManager.instance.Now - ThreeBattleManager.instance.BattleStartTime).TotalSeconds;
                roundPlayTime = (m_bExtraTime ? DefineClass.MAX_ThreeBattleAddTime : DefineClass.MAX_ThreeBattleTime) - roundPlayTime;
            }
            else if (battleState == BattleState.RealRaidBattle)
            {
                //raid 남은 시간
                roundPlayTime = (float)(TimeManager.instance.Now - ThreeBattleManager.instance.BattleStartTime).TotalSeconds;
                roundPlayTime = DefineClass.MAX_REALRAIDBATTLETIME - roundPlayTime;
            }
            else
            {
                roundPlayTime -= Time.deltaTime;
                waveTime += Time.deltaTime;
            }
            if (roundPlayTime < 0)
                roundPlayTime = 0;

            m_fFirstSkWaitTime -= Time.deltaTime;
        }

        addHpPerSec += Time.deltaTime;
        if (addHpPerSec >= 1.0f)
        {
            addHpPerSec -= 1.0f;
            UnitManager.instance.Set_HpPerSec();
        }

        UnitManager.instance.Update_Hero();
        UnitManager.instance.Update_Monster();
        
        // Runs in every fight mode, but it only spawns while m_WaveList holds entries.
        make_MonsterWave();
        if (battleState == BattleState.ThreeBattle)
        {
            check_MakeHero();
        }
        check_BattleEnd();
    }

    /// <summary>
    /// Spawns one hero for each raid player that has a unit. Slots come from gUnitMapPosIndex using
    /// the row for the array length, so empty players still count toward the row. Each hero faces
    /// 270 degrees and is added to m_nMyTeamCount.
    /// </summary>
    void make_RealRaidTeam()
    {
        m_nMyTeamCount = 0;

        
        int end = raidUserArr.Length;
        TribeType tribe = TribeType.None;
        int UnitIndex;
        for (int i = 0; i < raidUserArr.Length; ++i)
        {
            if (raidUserArr[i] == null) continue;
            UnitData ud = raidUserArr[i].unit;
            if (ud == null) continue;
            ud.reset_UnitData(false, true, false, tribe);
            UnitIndex = DefineClass.gUnitMapPosIndex[end - 1,i];
            ComponentController heroCon = UnitManager.instance.make_RealRaidHeroUnit(ud, CastleManager.instance.getHeroStartPos(BattleRound.Round1, UnitIndex), CastleManager.instance.getMonsterStartPos(BattleRound.Round2, 3), UnitIndex, i, raidUserArr[i].AiUserFlg);
            heroCon.set_AIState(AIState.IDLE);

            heroCon.get_transform.localRotation = Quaternion.Euler(0, 270, 0);

            m_nMyTeamCount++;
        }
    }

    /// <summary>
    /// Builds the player's team. Guild battles place guild units in a line turned toward the enemy.
    /// Other modes place party members in map slots for _round and aim them at monster slot 3 of
    /// the next round. Each spawned unit is counted in m_nMyTeamCount.
    /// </summary>
    void make_HeroTeam(BattleRound _round)
    {
        m_nMyTeamCount = 0;
        if (battleState == BattleState.InitGuildBattle)
        {
            List<GuildUnitData> l_GuildUnit = GuildManager.instance.myGuildUnitList;
            int nTeamCount = l_GuildUnit.Count;

            Vector3 heroPos = DefineClass.gGuildBattleHeroPos;
            Vector3 monPos = DefineClass.gGuildBattleMonPos;
            float zDis = heroPos.z - monPos.z;
            float xDis = heroPos.x - monPos.x;
            float monHeroAngle = Mathf.Atan2(zDis, xDis) * Mathf.Rad2Deg;

            for (int i = 0; i < nTeamCount; i++)
            {
                if (l_GuildUnit[i].unitData == null)
                    continue;

                // The line offset from get_GuildBattleStartPos is turned by the hero-to-monster
                // bearing plus 90 degrees, then added to the guild monster base position.
                Vector3 unitStartPos = get_GuildBattleStartPos(i, nTeamCount);
                unitStartPos = Quaternion.Euler(0f, (-monHeroAngle) + 90, 0f) * unitStartPos + monPos;
                l_GuildUnit[i].unitData.reset_UnitData(false, true);

                ComponentController pGuildHero = UnitManager.instance.make_HeroUnit(l_GuildUnit[i].unitData, unitStartPos,
                    heroPos, m_nMyTeamCount);
                pGuildHero.set_AIState(AIState.IDLE);
                pGuildHero.bFirstTeam = l_GuildUnit[i].bFirst;
                // Units that are not first-team start waiting; the Play phase of the intro removes
                // them from the field.
                pGuildHero.bWait = !pGuildHero.bFirstTeam;
                m_nMyTeamCount++;
            }
        }
        else
        {
            int end = GameData.battlePartyList.Count;
            TribeType tribe = TribeType.None;
            if (battleState == BattleState.InitBattle)
                tribe = TableDataManager.instance.get_WorldTableData(GameData.SelectStage.worldIndex).tribeType;

            UserMain.instance.setPartyCombieData(GameData.battlePartyList);
            int UnitIndex;
            for (int i = 0; i < GameData.battlePartyList.Count; i++)
            {
                UnitData ud = UserMain.instance.get_UnitData(GameData.battlePartyList[i]);
                if (ud == null)
                    continue;

                ud.reset_UnitData(false, true, true, tribe);

                // The slot comes from a table indexed by party size and member, so a party of
                // three reads row 2.
                UnitIndex = DefineClass.gUnitMapPosIndex[end - 1, i];
                ComponentController heroCon = UnitManager.instance.make_HeroUnit(ud, CastleManager.instance.getHeroStartPos(_round, UnitIndex), CastleManager.instance.getMonsterStartPos(_round + 1, 3), UnitIndex);
                if (battleState == BattleState.InitEvdafenBattle)//엘바때는 체력, 스킬 쿨타임 데이터 전달
                {
                    EvdafenUnitData ed = EvdafenManager.instance.get_HeroEvdafenUnitData(ud.unitTableID);
                    heroCon.set_EvdafenHpGauge(ed.hpPer);
                    heroCon.set_EvdafenSkillGauge((float)ed.skillCoolPerArr[0]);
                }
                heroCon.set_AIState(AIState.IDLE);

                m_nMyTeamCount++;
            }
        }
    }

    /// <summary>
    /// Spawns queued wave entries whose delay has passed, taking them from the front of m_WaveList.
    /// Only the head is checked, so entries behind a later head wait for it, and the loop runs at
    /// most the starting count of times. When nothing is due and no enemy is left, waveTime jumps
    /// to the next delay so that wave arrives next frame instead of after a wait.
    /// </summary>
    void make_MonsterWave()
    {
        if (m_WaveList != null && m_WaveList.Count > 0)
        {
            if (m_WaveList[0].delayTime <= waveTime)
            {
                for (int i = 0, cnt = m_WaveList.Count; i < cnt; ++i)
                {
                    if (m_WaveList[0].delayTime <= waveTime)
                    {
                        make_WaveMonster(m_WaveList[0]);
                        m_WaveList.RemoveAt(0);
                    }
                }
                // Daily progress in whole percent. With 10 entries queued and 4 left, (10 - 4) ×
                // 100 / 10 gives 60.
                if (GameData.SelectStage.dungeonType == DungeonType.Daily)
                    UIManager.instance.m_pGameUI.set_WavePerText((m_nTotalWaveCount - m_WaveList.Count) * 100 / m_nTotalWaveCount);
            }
            else if (m_nEnemyTeamCount <= 0)
            {
                waveTime = m_WaveList[0].delayTime;
            }
        }
    }

    //날버드 시간에 따른 몹 웨이브 생성
    void make_WaveMonster(WaveMonData _data)
    {
        // Daily stages spawn their waves at round 1 positions whatever the current round.
        BattleRound round = battleRound;
        if (GameData.SelectStage.dungeonType == DungeonType.Daily)
        {
            round = BattleRound.Round1;
        }

        Vector3 centerPos = CastleManager.instance.getHeroStartPos(round, 1);
        UnitData monData = new UnitData(_data.tableID, _data.evolution, _data.level, _data.upgrade, _data.skillLevelArr, _data.equipmentGradeValue, _data.equipmentUpgradeValue);
        monData.set_DropItem(_data);

        Vector3 startPos = Vector3.zero;
        startPos = CastleManager.instance.getMonsterStartPos(round, _data.position);

        ComponentController monCon = UnitManager.instance.make_MonUnit(monData, startPos, centerPos, _data.position);
        //몬스터 소환 진형위치 지정
        if (_data.position <= 120)
        {
            // Positions up to 120 spawn with a check toward centerPos and a summon effect; higher
            // positions use the plain spawn state.
            monCon.set_AIState(AIState.SPAWNCheck, centerPos);
            EffectManager.instance.addUIOneShotEffect("WaveMonSummons", null, startPos);
        }
        else
        {
            monCon.set_AIState(AIState.SPAWN);
        }
        m_nEnemyTeamCount++;
        // In a buffed time tower each new monster gets a shield of int.MaxValue of the type chosen
        // by the dungeon type.
        if (GameData.SelectStage.dungeonType == DungeonType.TimeTower)
        {
            if (UnitManager.instance.m_bTimeTowerBuff)
            {
                monCon.add_Shield((UnitManager.instance.m_timeDgnType == TimeDungeonType.Muhsin) ? SkillCommandType.Attack_SePisode : SkillCommandType.Attack_Episode, int.MaxValue, 0f);
            }
        }
    }

    /// <summary>
    /// Clears the monsters and spawns the ones of _round that appear at once, and queues the
    /// delayed ones for make_MonsterWave. Daily stages return right after the clear, keeping the
    /// team count and wave list set in Init_Battle.
    /// </summary>
    void makeMonster(BattleRound _round)
    {
        UnitManager.instance.release_MonsterUnit();

        if (GameData.SelectStage.dungeonType == DungeonType.Daily)
            return;

        m_nEnemyTeamCount = 0;
        List<WaveMonData> waveList = StageManager.instance.get_WaveList(_round);
        m_WaveList = StageManager.instance.get_waveTimeList(_round);
        m_nTotalWaveCount = m_WaveList.Count;
        waveTime = 0;
        Vector3 centerPos = CastleManager.instance.getHeroStartPos(_round, 1);
        Vector3 startPos;
        for (int i = 0; i < waveList.Count; ++i)
        {
            // Only entries with a table ID and no delay spawn now; delayed entries stay in
            // m_WaveList.
            if (waveList[i].tableID != 0 && waveList[i].delayTime == 0)
            {
                UnitData monData = new UnitData(waveList[i].tableID, waveList[i].evolution, waveList[i].level, waveList[i].upgrade, waveList[i].skillLevelArr, waveList[i].equipmentGradeValue, waveList[i].equipmentUpgradeValue);
                monData.set_DropItem(waveList[i]);

                startPos = CastleManager.instance.getMonsterStartPos(_round, waveList[i].position);
                // A raid boss ignores its wave position and uses the map's raid boss spawn point.
                if (monData.unitTableData.monGroupType == MonGroupType.RaidBoss)
                    startPos = CastleManager.instance.get_RaidBossSpwanPos;

                ComponentController monCon = UnitManager.instance.make_MonUnit(monData, startPos, centerPos, waveList[i].position);
                EffectManager.instance.addUIOneShotEffect("WaveMonSummons", null, startPos);
                monCon.set_AIState(AIState.IDLE);

                m_nEnemyTeamCount++;

                if (monData.unitTableData.monGroupType == MonGroupType.RaidBoss)
                {
                    m_pRaidBossCon = monCon;
                    monCon.set_AIState(AIState.SPAWN);

                    if (battleState == BattleState.MoveRaidBattle)
                        monCon.init_GuildRaidUnit();

                    SoundManager.instance.playUnitFxSound(m_pRaidBossCon.get_UnitTable().bossEnterSnd);
                }

                if (monData.unitTableData.monGroupType == MonGroupType.WorldBoss)
                {
                    m_pBossCon = monCon;
                }

                // A stage boss becomes the boss focus only on a Boss-type stage or on stage index
                // 65.
                if (monData.unitTableData.monGroupType == MonGroupType.StgBoss && GameData.SelectStage != null)
                {
                    StageTableData d_stage = TableDataManager.instance.get_StageTableData(GameData.SelectStage.stageIndex);
                    if (d_stage != null)
                    {
                        if (d_stage.stageType == StageType.Boss)    //보스
                            m_pBossCon = monCon;
                        if (d_stage.stageIndex == 65)   //6-5 몬스터 카메라용
                            m_pBossCon = monCon;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the real raid boss at the world origin, facing 90 degrees, as the only enemy.
    /// </summary>
    void make_RealRaidBossMon()
    {
        m_nEnemyTeamCount = 0;

        Vector3 startPos;
        
        startPos = Vector3.zero;
        UnitData monData = realRaidBossUnitData;
        ComponentController monCon = UnitManager.instance.make_MonUnit(monData, startPos, startPos, 1);
        EffectManager.instance.addUIOneShotEffect("WaveMonSummons", null, startPos);
        monCon.set_AIState(AIState.IDLE);
        
        monCon.get_transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
        m_nEnemyTeamCount++;
        
        m_pBossCon = monCon;
    }

    /// <summary>
    /// Enemy slots 6 to 10 are filled in order by the non-null units, so a null entry does not
    /// leave an empty slot on the map.
    /// </summary>
    void makeUserBattleEnemy()
    {
        m_nEnemyTeamCount = 0;
        Vector3 centerPos = CastleManager.instance.getHeroStartPos(BattleRound.Round1, 1);

        int[] monIndex = { 6, 7, 8, 9, 10 };
        UserMain.instance.setPartyCombieData(RankBattleManager.instance.battleEnemyUser.unitList);
        for (int i = 0; i < RankBattleManager.instance.battleEnemyUser.unitList.Count; i++)
        {
            UnitData monData = RankBattleManager.instance.battleEnemyUser.unitList[i];
            if (monData == null)
                continue;

            Vector3 startPos = CastleManager.instance.getMonsterStartPos(BattleRound.Round1, monIndex[m_nEnemyTeamCount]);
            monData.reset_UnitData(false, true, true, TribeType.None);

            ComponentController monCon = UnitManager.instance.make_MonUnit(monData, startPos, centerPos, monIndex[m_nEnemyTeamCount]);
            monCon.set_AIState(AIState.IDLE);

            m_nEnemyTeamCount++;
        }
    }

    /// <summary>
    /// Creates both sides' towers and the first lane unit. Each tower is placed at its side's tower
    /// position by index and aimed at tower 0 of the other side. Which map side a team uses depends
    /// on whether its zone is blue. Both counters restart at 0 before the first unit is made.
    /// </summary>
    void makeThreeBattleEnemy()
    {
        m_nMyTeamCount = 0;
        m_nEnemyTeamCount = 0;
        bool bBlueZone = ThreeBattleManager.instance.teamZone(TeamType.Hero) == TeamZone.Blue;
        Vector3 mainPos = CastleManager.instance.getHeroTowerPos((bBlueZone) ? TeamType.Monster : TeamType.Hero, 0);//start
        Vector3 targetPos = Vector3.zero;
        for (int i = 0; i < ThreeBattleManager.instance.myTowerList.Count; ++i)
        {
            targetPos = CastleManager.instance.getHeroTowerPos((bBlueZone) ? TeamType.Hero : TeamType.Monster, i);//target
            ThreeBattleManager.instance.myTowerList[i].reset_UnitData(false, false, false);
            ComponentController heroCon = UnitManager.instance.make_HeroUnit(ThreeBattleManager.instance.myTowerList[i], targetPos, mainPos, i);
            heroCon.netUnitKey = ThreeBattleManager.instance.getNetUnitKey(TeamType.Hero);
            ThreeBattleManager.instance.addTower(TeamType.Hero, i, heroCon);
            heroCon.set_AIState(AIState.IDLE);
            m_nMyTeamCount++;
        }

        bBlueZone = ThreeBattleManager.instance.teamZone(TeamType.Monster) == TeamZone.Blue;
        mainPos = CastleManager.instance.getHeroTowerPos((bBlueZone) ? TeamType.Monster : TeamType.Hero, 0);//start
        for (int i = 0; i < ThreeBattleManager.instance.enemyTowerList.Count; ++i)
        {
            targetPos = CastleManager.instance.getHeroTowerPos((bBlueZone) ? TeamType.Hero : TeamType.Monster, i);//target
            ThreeBattleManager.instance.enemyTowerList[i].reset_UnitData(false, false, false);
            ComponentController monCon = UnitManager.instance.make_MonUnit(ThreeBattleManager.instance.enemyTowerList[i], targetPos, mainPos, i);
            monCon.netUnitKey = ThreeBattleManager.instance.getNetUnitKey(TeamType.Monster);
            ThreeBattleManager.instance.addTower(TeamType.Monster, i, monCon);
            monCon.set_AIState(AIState.IDLE);
            m_nEnemyTeamCount++;
        }

        m_nThreeMakeUnitNum = 0;
        m_nThreeMakeEnemyNum = 0;
        make_ThreeBattleUnit(m_nThreeMakeUnitNum, true);
    }

    /// <summary>
    /// Makes the own lane unit at party index _nIndex, and the matching enemy unit when bMakeEnemy
    /// is true, then schedules the next spawn. In the blue zone the unit uses hero start slots;
    /// otherwise it uses monster slots from pvpEnemyPos. Units after the first get an in-game UI
    /// entry and a revival effect.
    /// </summary>
    void make_ThreeBattleUnit(int _nIndex, bool bMakeEnemy)
    {
        UserMain.instance.setPartyCombieData(GameData.battlePartyList);
        bool bBlueZone = ThreeBattleManager.instance.teamZone(TeamType.Hero) == TeamZone.Blue;
        UnitData ud = UserMain.instance.get_UnitData(GameData.battlePartyList[_nIndex]);
        ud.reset_UnitData(false, true, true);
        Vector3 targetPos = (bBlueZone) ? CastleManager.instance.getHeroStartPos(BattleRound.Start, _nIndex) : CastleManager.instance.getMonsterStartPos(BattleRound.Round1, pvpEnemyPos[_nIndex]);
        Vector3 mainPos = (bBlueZone) ? CastleManager.instance.getHeroTowerPos(TeamType.Monster, 0) : CastleManager.instance.getHeroTowerPos(TeamType.Hero, 0);
        ComponentController heroCon = UnitManager.instance.make_HeroUnit(ud, targetPos, mainPos, (bBlueZone) ? _nIndex : pvpEnemyPos[_nIndex]);
        heroCon.netUnitKey = ThreeBattleManager.instance.getNetUnitKey(TeamType.Hero);
        heroCon.set_AIState(AIState.IDLE);
        m_nMyTeamCount++;
        
        if (m_nThreeMakeUnitNum > 0)    //첫 유닛은 시작 위치부터 생성 되어 있어서 skip
        {
            UIManager.instance.m_pGameUI.add_InGameUI(m_nThreeMakeUnitNum, heroCon);
            EffectManager.instance.make_SkCmdEffect(SkillCommandType.Revival, heroCon);
        }
        if (bMakeEnemy)
        {
            make_ThreePvpEnemy();
        }
        // The next lane unit is due NEXT_ThreeBattleUnitTime seconds from now.
        m_ThreeMakeUnitTime = TimeManager.instance.Now.AddSeconds(DefineClass.NEXT_ThreeBattleUnitTime);

        m_nThreeMakeUnitNum++;
    }
    /// <summary>
    /// Makes the enemy lane unit at index m_nThreeMakeEnemyNum. A missing or null entry only
    /// advances the counter, so later indexes still line up with the list.
    /// </summary>
    public void make_ThreePvpEnemy()
    {
        UserMain.instance.setPartyCombieData(ThreeBattleManager.instance.battleEnemyUser.unitList);
        int _nIndex = m_nThreeMakeEnemyNum;
        UnitData ud = (_nIndex < ThreeBattleManager.instance.battleEnemyUser.unitList.Count) ? ThreeBattleManager.instance.battleEnemyUser.unitList[_nIndex] : null;
        if (ud == null)
        {
            m_nThreeMakeEnemyNum++;
            return;
        }
        ud.reset_UnitData(false, true, true);
        bool bBlueZone = ThreeBattleManager.instance.teamZone(TeamType.Monster) == TeamZone.Blue;
        Vector3 targetPos = (bBlueZone) ? CastleManager.instance.getHeroStartPos(BattleRound.Start, _nIndex) : CastleManager.instance.getMonsterStartPos(BattleRound.Round1, pvpEnemyPos[_nIndex]);
        Vector3 mainPos = (bBlueZone) ? CastleManager.instance.getHeroTowerPos(TeamType.Monster, 0) : CastleManager.instance.getHeroTowerPos(TeamType.Hero, 0);
        ComponentController heroCon = UnitManager.instance.make_MonUnit(ud, targetPos, mainPos, (bBlueZone) ? _nIndex : pvpEnemyPos[_nIndex]);
        heroCon.netUnitKey = ThreeBattleManager.instance.getNetUnitKey(TeamType.Monster);
        heroCon.set_AIState(AIState.IDLE);
        m_nEnemyTeamCount++;
        if (m_nThreeMakeUnitNum > 0)    //첫 유닛은 시작 위치부터 생성 되어 있어서 skip
        {
            EffectManager.instance.make_SkCmdEffect(SkillCommandType.Revival, heroCon);
        }
        m_nThreeMakeEnemyNum++;
    }

    /// <summary>
    /// Adds up to three own lane units, one per interval. The enemy side is made alongside only
    /// against an AI opponent.
    /// </summary>
    void check_MakeHero()
    {
        if (m_nThreeMakeUnitNum >= 3)
            return;
        if (m_ThreeMakeUnitTime <= TimeManager.instance.Now)
        {
            make_ThreeBattleUnit(m_nThreeMakeUnitNum, ThreeBattleManager.instance.aiEnemy);
        }
    }

    /// <summary>
    /// Line offset for a guild unit. Odd team sizes shift the line by 10. Even indexes go left and
    /// odd ones go right, 20 apart. With 5 units, indexes 0 to 4 give x of 0, 20, -20, 40, -40.
    /// With 4 units they give -10, 10, -30, 30.
    /// </summary>
    Vector3 get_GuildBattleStartPos(int _index, int _maxNum)
    {
        float gap = 20f;
        float low = (_maxNum % 2 == 0) ? 0 : gap / 2;
        int high = (_index % 2 == 0) ? (int)(-gap / 2f) : (int)(gap / 2f);
        int back = _index / 2;
        back = (_index % 2 == 0) ? -back : back;
        return new Vector3(low + high + (back * gap), 0f, 0f);
    }

    /// <summary>
    /// Formation slot of a guild unit, for index 0 to 4. x is -30, -15, 0, 15 or 30, and z comes
    /// from heroZArr. Enemy slots are turned 180 degrees. Heroes sit at z -63 and enemies at z 63.
    /// Hero index 2 lands at z -48 and enemy index 2 at z 48. Other indexes log an error and return
    /// zero.
    /// </summary>
    Vector3 get_GuildBattlePos(int _index, TeamType _teamType)
    {
        Vector3 centerPos = Vector3.zero;
        centerPos.z = (_teamType == TeamType.Hero) ? -63 : 63;
        
        float defGap = heroGap;
        float low = 0;
        switch (_index)
        {
            case 0:
                low = defGap * -2;
                break;
            case 1:
                low = -defGap;
                break;
            case 2:
                low = 0;
                break;
            case 3:
                low = defGap;
                break;
            case 4:
                low = defGap * 2;
                break;
            default:
                Debug.LogError("get_GuildBattlePos OutOfRange:" + _index + " : " + _teamType);
                return Vector3.zero;
        }
        Vector3 pos = new Vector3(low, 1.574439f, heroZArr[_index]);

        pos = Quaternion.Euler(0f, (_teamType == TeamType.Hero) ? 0 : 180, 0f) * pos + centerPos;
        return pos;
    }

    /// <summary>
    /// Builds the enemy guild team in the same way as the guild branch of make_HeroTeam, mirrored:
    /// it is placed around the hero base position, and each unit keeps its list index for
    /// setGuildBattleUnitDie.
    /// </summary>
    void makeGuildBattleEnemy()
    {
        m_nEnemyTeamCount = 0;
        Vector3 monPos = DefineClass.gGuildBattleMonPos;
        Vector3 heroPos = DefineClass.gGuildBattleHeroPos;
        float zDis = monPos.z - heroPos.z;
        float xDis = monPos.x - heroPos.x;
        float monHeroAngle = Mathf.Atan2(zDis, xDis) * Mathf.Rad2Deg;

        int nTeamCount = GuildManager.instance.enemyGuildUnitList.Count;
        List<GuildUnitData> l_GuildUnit = GuildManager.instance.enemyGuildUnitList;
        for (int i = 0; i < nTeamCount; i++)
        {
            if (l_GuildUnit[i].unitData == null)
                continue;

            Vector3 unitStartPos = get_GuildBattleStartPos(i, nTeamCount);
            unitStartPos = Quaternion.Euler(0f, (-monHeroAngle) + 90, 0f) * unitStartPos + heroPos;
            l_GuildUnit[i].unitData.reset_UnitData(false, true);
            // Aim point: the unit's own start position offset by the monster base position.
            Vector3 tgPos = unitStartPos + monPos;
            ComponentController pGuildHero = UnitManager.instance.make_MonUnit(l_GuildUnit[i].unitData, unitStartPos,
                tgPos, m_nEnemyTeamCount, i);
            pGuildHero.set_AIState(AIState.IDLE);
            pGuildHero.bFirstTeam = l_GuildUnit[i].bFirst;
            pGuildHero.bWait = !pGuildHero.bFirstTeam;
            m_nEnemyTeamCount++;
        }
    }

    /// <summary>
    /// Builds the Evdafen enemies from the selected stage's monster list, restoring each one's
    /// saved HP and skill gauge.
    /// </summary>
    void makeEvdafenBattleEnemy()
    {
        m_nEnemyTeamCount = 0;
        Vector3 centerPos = CastleManager.instance.getHeroStartPos(BattleRound.Round1, 1);
        int[] monIndex = { 2, 6, 8, 10, 14 };
        EvdafenMonsterData emd = (EvdafenMonsterData)EvdafenManager.instance.selectEvdafenData;
        UserMain.instance.setPartyCombieData(emd.monsterDataList);
        for (int i = 0; i < emd.monsterDataList.Count; i++)
        {
            // Only monsters with HP left from earlier Evdafen fights respawn, taking slots 2, 6, 8,
            // 10, 14 in order.
            if (EvdafenManager.instance.get_MonEvdafenUnitData(i).hpPer > 0)
            {
                Vector3 startPos = CastleManager.instance.getMonsterStartPos(BattleRound.Round1, monIndex[m_nEnemyTeamCount]);
                emd.monsterDataList[i].reset_UnitData(false, true, true, TribeType.None);

                ComponentController monCon = UnitManager.instance.make_MonUnit(emd.monsterDataList[i], startPos, centerPos, monIndex[m_nEnemyTeamCount]);
                monCon.set_EvdafenHpGauge(EvdafenManager.instance.get_MonEvdafenUnitData(i).hpPer);
                monCon.set_EvdafenSkillGauge((float)EvdafenManager.instance.get_MonEvdafenUnitData(i).skillCoolPerArr[0]);
                monCon.set_AIState(AIState.IDLE);

                m_nEnemyTeamCount++;
            }
        }
    }

    /// <summary>
    /// Replaces a dead guild unit with the first unused unit of its side, spawned where the dead
    /// unit fell, in its slot, with a change effect. The new unit gets add_SkillCoolTime(1000) and
    /// then run_MainSkill(true). If no unused unit is left, nothing takes the dead unit's place.
    /// </summary>
    public void setGuildBattleUnitDie(ComponentController _dieUnitCon)
    {
        TeamType team = _dieUnitCon.get_TeamType();
        if (team == TeamType.Hero)
        {
            for (int i = 0; i < GuildManager.instance.myGuildUnitList.Count; i++)
            {
                if (!GuildManager.instance.myGuildUnitList[i].bUse)
                {
                    Vector3 startPos = _dieUnitCon.get_Pos();
                    GuildManager.instance.myGuildUnitList[i].unitData.reset_UnitData();
                    ComponentController pCon = UnitManager.instance.make_HeroUnit(GuildManager.instance.myGuildUnitList[i].unitData, startPos, Vector3.zero, _dieUnitCon.roundStartPos);
                    pCon.set_AIState(AIState.IDLE);
                    pCon.bFirstTeam = false;
                    pCon.bWait = false;
                    GuildManager.instance.myGuildUnitList[i].bUse = true;
                    UIManager.instance.m_pGameUI.set_GuildBattleUnitDie(_dieUnitCon, pCon, true);

                    UnityEngine.Object pointPrefab = Resources.Load("Effect/Etc/GuildBattleChange");
                    UnityEngine.Object.Instantiate(pointPrefab, startPos, Quaternion.identity);
                   
                    pCon.add_SkillCoolTime(1000);
					pCon.run_MainSkill(true);
                    break;
                }
            }
        }
        else
        {
            // Enemy deaths also mark the matching list entry dead through guildUnitListIndex, when
            // that index is in range.
            if (_dieUnitCon.guildUnitListIndex >= 0 && _dieUnitCon.guildUnitListIndex < GuildManager.instance.enemyGuildUnitList.Count)
                GuildManager.instance.enemyGuildUnitList[_dieUnitCon.guildUnitListIndex].bDie = true;

            for (int i = 0; i < GuildManager.instance.enemyGuildUnitList.Count; i++)
            {
                if (!GuildManager.instance.enemyGuildUnitList[i].bUse)
                {
                    Vector3 startPos = _dieUnitCon.get_Pos();
                    GuildManager.instance.enemyGuildUnitList[i].unitData.reset_UnitData();
                    ComponentController pCon = UnitManager.instance.make_MonUnit(GuildManager.instance.enemyGuildUnitList[i].unitData, startPos, Vector3.zero, _dieUnitCon.roundStartPos, i);
                    pCon.set_AIState(AIState.IDLE);
                    pCon.bFirstTeam = false;
                    pCon.bWait = false;
                    GuildManager.instance.enemyGuildUnitList[i].bUse = true;
                    UnityEngine.Object pointPrefab = Resources.Load("Effect/Etc/GuildBattleChange");
                    UnityEngine.Object.Instantiate(pointPrefab, startPos, Quaternion.identity);
                   
                    pCon.add_SkillCoolTime(1000);
					pCon.run_MainSkill(true);
                    break;
                }
            }
            UIManager.instance.m_pGameUI.set_GuildBattleUnitDie(_dieUnitCon, null, false);
            UIManager.instance.m_pGameUI.set_GuildBattleKillInfo(_dieUnitCon, _dieUnitCon.lastAttacker);
        }
    }

    /// <summary>
    /// Called on each unit death. Monster deaths during a guild battle also raise the kill count
    /// sent in the result.
    /// </summary>
    public void setUnitDie(TeamType _team)
    {
        if (_team == TeamType.Monster)
        {
            m_nEnemyTeamCount--;
            if (battleState == BattleState.GuildBattle)
            {
                m_nGuildBattleKillCount++;  //KillCount 갱신
            }
        }
        else
            m_nMyTeamCount--;
        
    }

    /// <summary>
    /// Live count without summons, as check_BattleEnd uses it.
    /// </summary>
    public int get_TeamUnitNum(TeamType _team)
    {
        return (_team == TeamType.Monster) ? m_nEnemyTeamCount : m_nMyTeamCount;
    }

    public void HeroUnitMainSkillRun(ComponentController _pCon, bool _bGuildBattleChange)
    {
    }

    public void EndHeroUnitMainSkillRun(ComponentController _pCon)
    {
    }

    /// <summary>
    /// Decides the end of a fight in a way that depends on the mode. Daily stages win when no enemy
    /// and no queued wave is left, and lose when no hero is left. Guild battles win at zero enemies
    /// and lose at zero heroes or time up. The real raid ends elsewhere through set_RaidBattleEnd.
    /// Three-lane sends a result to the socket server. The other modes follow the stage rules at
    /// the bottom.
    /// </summary>
    void check_BattleEnd()
    {
        if (GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.Daily)
        {
            if (m_nEnemyTeamCount <= 0 && (m_WaveList == null || m_WaveList.Count <= 0))
            {
                set_Win();

                return;
            }

            if (m_nMyTeamCount <= 0)
            {
                set_Lose();
                ThirdPartyManager.instance.setDungeonBattleEnd(DungeonResult.Fail);
                return;
            }
        }
        else if (battleState == BattleState.GuildBattle)
        {
            if (m_nEnemyTeamCount <= 0)
            {
                set_Win();
                return;
            }

            if (m_nMyTeamCount <= 0)
            {
                set_Lose();
                return;
            }
            else if (roundPlayTime <= 0)
            {
                //패배
                set_Lose();
                return;
            }
        }
        else if (battleState == BattleState.RealRaidBattle)
        {
            return;
        }
        else if (battleState == BattleState.ThreeBattle)
        {
            // Against a player opponent nothing is checked here.
            if (!ThreeBattleManager.instance.aiEnemy)
                return;
            
            // A main tower in TombStone ends the match at once: 1 is sent when the enemy's main
            // tower fell, and 0 when ours did.
            if (ThreeBattleManager.instance.enemyMainTower != null && ThreeBattleManager.instance.enemyMainTower.get_AIState() == AIState.TombStone)
            {
                NetSockets.instance.Send_AiGameResult(1);
            }
            else if (ThreeBattleManager.instance.myMainTower != null && ThreeBattleManager.instance.myMainTower.get_AIState() == AIState.TombStone)
            {
                NetSockets.instance.Send_AiGameResult(0);
            }
            else
            {
                // Counts live towers on each side for the time-up and overtime comparisons.
                int nMyTowerCount = 0, nEnemyTowerCount = 0;
                for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++) 
                {
                    if (UnitManager.instance.heroUnitList[i] != null)
                        if (UnitManager.instance.heroUnitList[i].isTowerUnit && UnitManager.instance.heroUnitList[i].check_UnitLive())
                            nMyTowerCount++;
                }

                for (int i = 0; i < UnitManager.instance.monUnitList.Count; i++)
                {
                    if (UnitManager.instance.monUnitList[i] != null)
                        if (UnitManager.instance.monUnitList[i].isTowerUnit && UnitManager.instance.monUnitList[i].check_UnitLive())
                            nEnemyTowerCount++;
                }

                // At time-up, more own towers send 1 and fewer send 0. The first tie starts
                // overtime, which resets the start time and shows a popup. A tie after overtime
                // sends 2.
                if (roundPlayTime <= 0)
                {
                    if (nMyTowerCount > nEnemyTowerCount)
                    {
                        NetSockets.instance.Send_AiGameResult(1);
                    }
                    else if (nMyTowerCount < nEnemyTowerCount)
                    {
                        NetSockets.instance.Send_AiGameResult(0);
                    }
                    else if (!m_bExtraTime)
                    {
                        m_bExtraTime = true;
                        ThreeBattleManager.instance.BattleStartTime = TimeManager.instance.Now;
                        PopupData pData = new PopupData(TextData.RaidText[12]);

                        PopUpManager.instance.addPopDialog(PopUpUI.ThreeBattleOverTimePop, pData);
                    }
                    else
                    {
                        NetSockets.instance.Send_AiGameResult(2);
                    }
                }
                else
                {
                    // During overtime, any difference in tower count ends the match at once.
                    if (m_bExtraTime)
                    {
                        if (nMyTowerCount > nEnemyTowerCount)
                        {
                            NetSockets.instance.Send_AiGameResult(1);
                        }
                        else if (nMyTowerCount < nEnemyTowerCount)
                        {
                            NetSockets.instance.Send_AiGameResult(0);
                        }
                        else if (roundPlayTime <= 0)
                        {
                            NetSockets.instance.Send_AiGameResult(2);
                        }
                    }
                }
            }
        }
        else
        {
            // Stages win only when no enemy is alive and no wave entry is still queued.
            if (m_nEnemyTeamCount <= 0)
            {
                if (m_WaveList == null || m_WaveList.Count <= 0)
                {
                    set_Win();
                    return;
                }
            }

            if (m_nMyTeamCount <= 0)
            {
                set_Lose();
                ThirdPartyManager.instance.setDungeonBattleEnd(DungeonResult.Fail);
                return;
            }
            else if (roundPlayTime <= 0)
            {
                // Flags the time-out so reports such as the Evdafen result send 0 HP.
                m_bTimeOver = true;
                set_Lose();
                ThirdPartyManager.instance.setDungeonBattleEnd(DungeonResult.TimeOut);
                return;
            }
        }
    }

    /// <summary>
    /// PvP counts exclude summons; other modes add the live summons of that side.
    /// </summary>
    public int get_TeamAllUnitNum(TeamType _team)
    {
        if (isPvpBattle())
            return (_team == TeamType.Monster) ? m_nEnemyTeamCount : m_nMyTeamCount;
        else
            return (_team == TeamType.Monster) ? (m_nEnemySummonUnitNum + m_nEnemyTeamCount) : (m_nMySummonUnitNum + m_nMyTeamCount);
    }

    public void setSummonUnitDie(TeamType _team)
    {
        if (_team == TeamType.Monster)
        {
            m_nEnemySummonUnitNum--;
        }
        else
        {
            m_nMySummonUnitNum--;
        }
    }

    /// <summary>
    /// Moves each fight state to its result state. Only a stage Battle or WinEffect win advances
    /// the round. A StgBossBattle win goes to WaitResult without that, and there a raid-boss stage
    /// clears anyway.
    /// </summary>
    void set_Win()
    {
        set_BattleResult(BattleResult.Win);

        if (battleState == BattleState.Battle || battleState == BattleState.WinEffect)
        {
            m_BattleRound = m_BattleRound + 1;
            set_BattleState(BattleState.WaitResult);
        }
        else if (battleState == BattleState.StgBossBattle)
        {
            set_BattleState(BattleState.WaitResult);
        }
        else if (battleState == BattleState.UserBattle)
        {
            set_BattleState(BattleState.UserBattleResult);
        }
        else if (battleState == BattleState.EvdafenBattle)
        {
            set_BattleState(BattleState.EvdafenBattleResult);
        }
        else if (battleState == BattleState.GuildBattle)
        {
            set_BattleState(BattleState.GuildBattleResult);
        }
        else if (battleState == BattleState.GuildRaid)
        {
            set_BattleState(BattleState.GuildRaidResult);
        }
        else if (battleState == BattleState.ThreeBattle)
        {
            set_BattleState(BattleState.ThreeBattleResult);
        }
    }

    /// <summary>
    /// Stars for a clear. Normal stages with index up to 67, or index 70 or 73, always get 3.
    /// Otherwise stars follow survivors against party size: with 4 members, 4 alive gives 3, 3
    /// alive gives 2, and fewer gives 1.
    /// </summary>
    int get_BattleStarNum()
    {
        if (GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.Normal)
        {
            if (GameData.SelectStage.stageIndex <= 67 || GameData.SelectStage.stageIndex == 70 || GameData.SelectStage.stageIndex == 73)
            {
                return 3;
            }
        }
        if (m_nMyTeamCount >= GameData.battlePartyList.Count)
            return 3;
        else if (m_nMyTeamCount >= GameData.battlePartyList.Count - 1)
            return 2;
        else
            return 1;
    }

    /// <summary>
    /// Moves each fight state to its result state on a loss. A stage loss also records 0 stars.
    /// </summary>
    void set_Lose()
    {
        set_BattleResult(BattleResult.Lose);

        if (battleState == BattleState.Battle || battleState == BattleState.StgBossBattle)
        {
            set_BattleState(BattleState.WaitResult);
            GameData.StageStarNum = 0;
        }
        else if (battleState == BattleState.UserBattle)
        {
            set_BattleState(BattleState.UserBattleResult);
        }
        else if (battleState == BattleState.EvdafenBattle)
        {
            set_BattleState(BattleState.EvdafenBattleResult);
        }
        else if (battleState == BattleState.GuildBattle)
        {
            set_BattleState(BattleState.GuildBattleResult);
        }
        else if (battleState == BattleState.GuildRaid)
        {
            set_BattleState(BattleState.GuildRaidResult);
        }
        else if (battleState == BattleState.ThreeBattle)
        {
            set_BattleState(BattleState.ThreeBattleResult);
        }
    }

    /// <summary>
    /// Opens the pause popup only outside tutorials, outside the win, boss, clear and lose states,
    /// and not when the game is already paused.
    /// </summary>
    public void pauseGamePop()
    {
        if (TutoManager.instance.IsPlay)
            return;

        if (battleState == BattleState.WinEffect || battleState == BattleState.BossEffect || battleState == BattleState.Clear ||
            battleState == BattleState.Lose)
            return;

        if (TimeManager.instance.timeState == TimeState.GamePause)
            return;

        TimeManager.instance.set_TimeState(TimeState.GamePause);
        PopUpManager.instance.addPopDialog(PopUpUI.GamePausePopup, null);
    }

    /// <summary>
    /// Freezes the battle timers in updateBattle and pauses every unit.
    /// </summary>
    public void Pause_Battle()
    {
        m_bPauseGame = true;
        UnitManager.instance.pause_Unit(null);
    }

    /// <summary>
    /// Resumes the battle timers and every unit paused by Pause_Battle.
    /// </summary>
    public void Resume_Battle()
    {
        m_bPauseGame = false;
        UnitManager.instance.resume_Unit(null);
    }

    /// <summary>
    /// Revives a tombstone unit of _team at _nHpPer HP. The reviving unit first targets and faces
    /// it. In PvP against a player, enemy revivals are skipped here.
    /// </summary>
    public void revival_Unit(ComponentController _pOwner, TeamType _team, float _nHpPer)
    {
        if (isPvpBattle() && !ThreeBattleManager.instance.aiEnemy && _team == TeamType.Monster)
            return;
        Debug.Log("revival_Unit : " + _team + " , " + _nHpPer);
        ComponentController pCon = UnitManager.instance.get_TombStoneUnit(_team);
        if (pCon != null)
        {
            _pOwner.set_Target(pCon);
            _pOwner.set_LookAtTarget(pCon.get_Pos());
            revival_Unit(pCon, _nHpPer);
        }
    }

    /// <summary>
    /// Revives only a unit currently in TombStone, and adds it back to its team count.
    /// </summary>
    public void revival_Unit(ComponentController _pCon, float _nHpPer)
    {
        if (_pCon != null && _pCon.get_AIState() == AIState.TombStone)
        {
            _pCon.revival_Unit(_nHpPer);

            if (_pCon.get_TeamType() == TeamType.Monster)
                m_nEnemyTeamCount++;
            else
                m_nMyTeamCount++;
        }
    }

    /// <summary>
    /// Creates a summoned unit with evolution 1, upgrade 1 and no equipment, placed at _SummonPos
    /// and facing along the owner's forward direction. Summons of PvP towers use skin 0 on the hero
    /// side and skin 1 on the enemy side. In three-lane, the summon gets a network key. The skill
    /// effect plays at the spot.
    /// </summary>
    ComponentController addSummonUnit(int _nTableID, int _nUnitLv, ObscuredInt[] _skillLevelArr, ComponentController _pOwner, Vector3 _SummonPos, SkillCommandType _type, AIState _aiState)
    {
        UnitData udSummon = new UnitData(_nTableID, 1, _nUnitLv, 1, _skillLevelArr, 0, 0);
        if (instance.isPvpBattle() && _pOwner.isTowerUnit)
        {
            udSummon.useSkinNo = (_pOwner.get_TeamType() == TeamType.Hero) ? 0 : 1;
        }

        ComponentController pCon = UnitManager.instance.make_SummonUnit(_pOwner, udSummon, _SummonPos, _SummonPos + _pOwner.get_transform.forward);
        if (battleState == BattleState.ThreeBattle)
            pCon.netUnitKey = ThreeBattleManager.instance.getNetSummonUnitKey(_pOwner.get_TeamType());

        pCon.set_AIState(_aiState);
        EffectManager.instance.make_SkCmdEffect(_type, _SummonPos);
        return pCon;
    }

    /// <summary>
    /// Spawns an enemy summon for an enemy owner found by network ID, keeping the given network
    /// key. Nothing is spawned if the owner is not found.
    /// </summary>
    public void makePvpSummonUnit(int _nOwnerNetID, int _nUnitNetID, Vector3 _SummonPos, int _nTableID, int _nUnitLv)
    {
        ComponentController pCon = UnitManager.instance.get_NetHero(TeamType.Monster, _nOwnerNetID);
        if (pCon != null)
        {
            ComponentController pSummon = addSummonUnit(_nTableID, _nUnitLv, null, pCon, _SummonPos, SkillCommandType.Revival, AIState.SPAWN);
            pSummon.netUnitKey = _nUnitNetID;
            m_nEnemySummonUnitNum++;
        }
    }

    /// <summary>
    /// Spawns one summon near a spot chosen by _type, then trims the owner's old summons. In PvP
    /// against a player, enemy-side summons are skipped here. Unknown summon types return without
    /// spawning.
    /// </summary>
    public void makeSummonUnit(SummonType _type, ComponentController _pOwner, int _nTableID, int _nUnitLv)
    {
        if (isPvpBattle() && !ThreeBattleManager.instance.aiEnemy && _pOwner.get_TeamType() == TeamType.Monster)
            return;

        Vector3 SummonPos = Vector3.zero;
        TeamType team = _pOwner.get_TeamType();
        SkillCommandType type = SkillCommandType.Summon;
        // TombStone summons use the first hero tombstone, else a monster one, and do nothing if
        // neither exists.
        if (_type == SummonType.TombStone)
        {
            ComponentController pCon = UnitManager.instance.get_TombStoneUnit(TeamType.Hero);
            if (pCon == null)
            {
                pCon = UnitManager.instance.get_TombStoneUnit(TeamType.Monster);
            }
            if (pCon == null)
                return;

            SummonPos = pCon.get_Pos();
        }
        else if (_type == SummonType.StartPos)
        {
            if (team == TeamType.Monster)
                SummonPos = CastleManager.instance.getMonsterStartPos(instance.battleRound, _pOwner.roundStartPos);
            else
                SummonPos = CastleManager.instance.getHeroStartPos(instance.battleRound, _pOwner.roundStartPos);

            type = SkillCommandType.Revival;
        }
        else if (_type == SummonType.StartPosIndex)
        {
            // Random.Range with integers excludes the upper bound, so a hero's summon goes to
            // monster slots 1 to 14, and an enemy's summon goes to hero slots 1 to 4.
            if (team == TeamType.Hero)
                SummonPos = CastleManager.instance.getMonsterStartPos(instance.battleRound, UnityEngine.Random.Range(1, 15));
            else
                SummonPos = CastleManager.instance.getHeroStartPos(instance.battleRound, UnityEngine.Random.Range(1, 5));

            type = SkillCommandType.Revival;
        }
        else if (_type == SummonType.Owner)
        {
            SummonPos = _pOwner.get_Pos();
            type = SkillCommandType.Revival;
        }
        else
        {
            return;
        }
        // Spreads the spot by up to 3 units on the ground plane.
        Vector3 targetVec = UnityEngine.Random.insideUnitSphere * 3;
        targetVec.y = 0;
        SummonPos += targetVec;
        addSummonUnit(_nTableID, _nUnitLv, null, _pOwner, SummonPos, type, AIState.SPAWN);
        // Keeps at most 30 summons per tower owner and 3 per other owner. The list is walked from
        // its end, so with 3 allowed and 5 summons, the three found last in the list survive and
        // the other two are killed.
        int summonLimit = _pOwner.isTowerUnit ? 30 : 3;
        List<ComponentController> l_Unit = (team == TeamType.Monster) ? UnitManager.instance.monUnitList : UnitManager.instance.heroUnitList;
        for (int i = l_Unit.Count - 1; i >= 0; i--)
        {
            if (l_Unit[i].unitOwnerType == UNIT_OWNER.SummonUnit && l_Unit[i].summonOwner == _pOwner)
            {
                if (--summonLimit < 0)
                    l_Unit[i].set_UnitDie();
            }
        }

        if (team == TeamType.Monster)
            m_nEnemySummonUnitNum++;
        else
            m_nMySummonUnitNum++;
    }

    /// <summary>
    /// Spawns nNum summons around monster slot 3 of the round, or across the raid map. On the raid
    /// map, the first two play their spawn state and the rest use MovePoint. Tower summons get a
    /// TimeSkillComponent of 5 seconds.
    /// </summary>
    public void makeVariousSummonUnit(SkillCommandType _cmdType, ComponentController _pOwner, int _nTableID, int _nUnitLv, int nNum, ObscuredInt[] _skillLevelArr)
    {
        Vector3 centerPos = (CastleManager.instance.getMonsterStartPos(instance.battleRound, 3));

        AIState aiState = AIState.SPAWN;
        for (int i = 0; i < nNum; ++i)
        {
            aiState = (_cmdType == SkillCommandType.Summon_RaidMap && i > 1) ? AIState.MovePoint : AIState.SPAWN;
            ComponentController pSmmonCon = addSummonUnit(_nTableID, _nUnitLv, _skillLevelArr, _pOwner, getSummonPos(_cmdType, nNum, i, centerPos), _cmdType, aiState);
            if (pSmmonCon.isTowerUnit)
            {
                TimeSkillComponent pTimeComp = new TimeSkillComponent(pSmmonCon, 5f);
                pSmmonCon.add_ComponentInGame(pTimeComp);
            }
        }
    }

    /// <summary>
    /// Raid map summons go to every second slot, cycling through 7 tiles. The first half of the
    /// count uses round 2 positions and the rest use round 3. With 10 summons, numbers 0 to 4 use
    /// round 2, and number 8 uses tile 1, which is slot 2 of round 3.
    /// </summary>
    Vector3 getSummonPos(SkillCommandType _cmdType, int nMax, int nNum, Vector3 centerPos)
    {
        if (_cmdType == SkillCommandType.Summon_RaidMap)
        {
            int nMapTileIdx = nNum % 7;//1층8x4 , 2층8x3
            return CastleManager.instance.getMonsterStartPos((nNum < (nMax >> 1) ? BattleRound.Round2 : BattleRound.Round3) , nMapTileIdx * 2);
        }
        else
        {
            return getRandSummonPos(centerPos);
        }
    }

    /// <summary>
    /// Picks a random point within ±45 on x and z around centerPos, retrying until no live unit is
    /// within the radius. The radius starts at 30. After 100 failed tries, each further failure
    /// shrinks it to three quarters: 22.5, then 16.875, and so on.
    /// </summary>
    Vector3 getRandSummonPos(Vector3 centerPos)
    {
        float fMaxX = 90f;
        float fMaxZ = 90f;
        float fRadius = endY;
        int nRectryCnt = 0;
        Vector3 pSummonPos = Vector3.zero;
        do
        {
            pSummonPos.x = UnityEngine.Random.value * (fMaxX) - fMaxX * 0.5f;
            pSummonPos.y = 0.1f;
            pSummonPos.z = UnityEngine.Random.value * (fMaxZ) - fMaxZ * 0.5f;
            if (checkSummonPos(pSummonPos, fRadius))
                break;
            else if (++nRectryCnt > 100)
            {
                fRadius *= 0.75f;
            }
        } while (true);
        return centerPos + pSummonPos;
    }

    /// <summary>
    /// Snaps the point to the NavMesh (within 100 units, area mask 1) only to measure distances,
    /// and rejects it when any live unit is closer than nRadius. A point the NavMesh sample cannot
    /// place is accepted as it is, and the caller returns its own unsnapped point.
    /// </summary>
    bool checkSummonPos(Vector3 pos, float nRadius)
    {
        float fDist = 0;
        int i;
        NavMeshHit hit;
        if (NavMesh.SamplePosition(pos, out hit, 100f, 1))
        {
            pos = hit.position;
            for (i = 0; i < UnitManager.instance.heroUnitList.Count; ++i)
            {
                if (UnitManager.instance.heroUnitList[i].check_UnitLive())
                {
                    fDist = Vector3.Distance(pos, UnitManager.instance.heroUnitList[i].get_Pos());
                    if (fDist < nRadius)
                    {
                        return false;
                    }
                }
            }

            for (i = 0; i < UnitManager.instance.monUnitList.Count; ++i)
            {
                if (UnitManager.instance.monUnitList[i].check_UnitLive())
                {
                    fDist = Vector3.Distance(pos, UnitManager.instance.monUnitList[i].get_Pos());
                    if (fDist < nRadius)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// In one call, does for the player's own raid unit at MyUnitIndex what a press, a drag and a
    /// release do over several frames. It selects the unit, aims a move line at the touched ground
    /// or monster, applies the release through TouchReleaseTapUnit, then clears the touch flags.
    /// </summary>
    public void RealRaidTouchUpEvent()
    {
        setTouchSelectHero(UnitManager.instance.heroUnitList[RaidManager.instance.MyUnitIndex]);
        touchStartPos = UnitManager.instance.heroUnitList[RaidManager.instance.MyUnitIndex].get_Pos();
        touchMoveOn = true;

        m_bMoveLineShow = false;
        touchDownTime = 0.0f;
        if (touchMoveOn)
        {
            touchSelectHero.show_SelectHero(TargetLineMode.Select);
            UnitManager.instance.setMonsetSelect(false);
        }

        m_bMoveLineShow = true;
        m_bMoveLinePos = touchSelectHero.get_Pos();
        UnitManager.instance.setMonsetSelect(true);
        if (m_bMoveLineShow)
        {
            GameObject monObj = CameraManager.instance.check_TouchUnit(TeamType.Monster);
            ComponentController monCon = UnitManager.instance.get_CompareMonsterChar(monObj);
            if (monCon == null)
            {
                Vector3 vMoveLinePos = CameraManager.instance.getTouchGroundPos();
                NavMeshHit hit;

                if (vMoveLinePos != Vector3.zero && NavMesh.SamplePosition(vMoveLinePos, out hit, 100f, 1))
                {
                    m_bMoveLinePos = hit.position;
                }
            }
            else
            {
                touchSelectHero.set_AIState(AIState.IDLE);
            }
            UIManager.instance.m_pGameUI.set_selectMonster(true, monCon);
            touchSelectHero.show_TouchMoveLineRenderer(m_bMoveLinePos, monCon);
        }

        if (m_bMoveLineShow)
        {
            GameObject monObj = CameraManager.instance.check_TouchUnit(TeamType.Monster);
            TouchReleaseTapUnit(monObj);
        }

        EffectManager.instance.make_ctrTargetMark(null);

        touchMoveOn = false;
        m_bMoveLineShow = false;
    }


    /// <summary>
    /// Ends the current press. A hero drag unsubscribes its handler and restores the time state. A
    /// monster press unsubscribes its handler, and either taps (under 1 second) or orders every
    /// basic, movable, live non-tower hero to attack (1 second or more). A shown move line is
    /// applied to the unit under the finger; otherwise the hero selection is cleared.
    /// </summary>
    public void TouchUp()
    {
        bool battleUp = isBattleState() || battleState == BattleState.Story;

        if (touchMoveOn)
        {
            tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
            UIManager.instance.m_pGameUI.set_selectMonster(false, null);
            UnitManager.instance.setMonsetSelect(false);
            if (battleUp)
            {
                touchSelectHero.show_SelectHero(TargetLineMode.Select);
                TimeManager.instance.set_TimeState((GameData.bSpeedUp) ? TimeState.SpeedUp : TimeState.Normal);
            }
        }
        if (touchUpdateOn)
        {
            touchUpdateOn = false;
            tk2dUIManager.Instance.OnInputUpdate -= TouchUpdateCheckAllAtk;
            bool bSucess = true;
            bool bSucess2 = true;
            // During a tutorial on stage index 67 the tap is blocked, and on stage index 65 the
            // hold attack is blocked.
            if (TutoManager.instance.IsPlay && GameData.SelectStage != null)
            {
                bSucess = GameData.SelectStage.stageIndex != 67;
                bSucess2 = GameData.SelectStage.stageIndex != 65;
            }
            if (battleUp)
            {
                // Under 1 second counts as a tap: the monster gets the target arrow and tap
                // damage.
                if (touchDownTime < 1.0f)
                {
                    if (bSucess)
                    {
                        EffectManager.instance.set_TargetArrow(touchDownSelectMon);
                        TapManager.instance.setTapDamage(touchDownSelectMon);
                    }
                }
                else
                {
                    if (bSucess2)
                    {
                        ComponentController pCon = null;
                        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; i++)
                        {
                            pCon = UnitManager.instance.heroUnitList[i];
                            if (!pCon.isTowerUnit && pCon.unitOwnerType == UNIT_OWNER.Basic && pCon.check_UnitLive() && pCon.check_AvailableMove())
                            {
                                UnitManager.instance.heroUnitList[i].set_ControlAtk(touchDownSelectMon);
                            }
                        }
                    }
                }
            }
        }

        // Only a drag whose line was shown in a fight or story state issues a move or attack
        // order.
        if (m_bMoveLineShow && battleUp)
        {
            GameObject monObj = CameraManager.instance.check_TouchUnit(TeamType.Monster);
            TouchReleaseTapUnit(monObj);
        }
        else
        {
            setTouchSelectHero(null);
        }
        EffectManager.instance.make_ctrTargetMark(null);

        touchMoveOn = false;
        m_bMoveLineShow = false;
    }

    /// <summary>
    /// Starts a press. The touched object is first tested as a monster, then as a hero. A hero
    /// press subscribes TouchMoveUpdate and makes that hero the selection. A monster press
    /// subscribes TouchUpdateCheckAllAtk. Empty ground rotates the camera where tapping is enabled.
    /// Any handler left from a previous drag is removed first.
    /// </summary>
    public void TouchDownSelectUnit()
    {
        if (touchMoveOn)
        {
            tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
        }

        GameObject selObj = CameraManager.instance.check_TouchUnit(TeamType.Max);

        touchDownSelectUnit = null;
        touchDownSelectMon = null;
        touchDownTime = 0.0f;
        touchMoveOn = false;
        touchUpdateOn = false;

        m_bMoveLineShow = false;
        if (selObj != null)
        {
            touchDownSelectUnit = UnitManager.instance.get_CompareMonsterChar(selObj);
            if (touchDownSelectUnit == null)
            {
                EffectManager.instance.make_ctrTargetMark(null);
                touchDownSelectUnit = UnitManager.instance.get_CompareHeroChar(selObj);
                if (touchDownSelectUnit != null)
                {
                    touchStartPos = Input.mousePosition;
                    touchMoveOn = true;
                    tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
                }

                if (touchDownSelectUnit != touchSelectHero)
                    setTouchSelectHero(touchDownSelectUnit);

                TapManager.instance.set_TapHeal(touchSelectHero);
            }
            else
            {
                touchDownSelectMon = touchDownSelectUnit;
                touchUpdateOn = true;
                tk2dUIManager.Instance.OnInputUpdate += TouchUpdateCheckAllAtk;
            }
        }
        else if (isTapEnable)
        {
            EffectManager.instance.make_ctrTargetMark(null);
            CameraManager.instance.updateRotateCamera();
        }
    }

    public ComponentController GettouchSelectMonster()
    {
        return touchTargetMonster;
    }

    /// <summary>
    /// Moves the selection mark from the old hero to the new one and updates the UI. Passing the
    /// hero already selected does nothing, and passing null clears the selection.
    /// </summary>
    public void setTouchSelectHero(ComponentController _pCon)
    {
        if (touchSelectHero != _pCon)
        {
            if (touchSelectHero != null)
            {
                touchSelectHero.show_SelectHero(TargetLineMode.None);
            }

            if (_pCon != null)
            {
                _pCon.show_SelectHero(TargetLineMode.Select);
            }

            touchSelectHero = _pCon;
            UIManager.instance.m_pGameUI.set_selectHero(true, touchSelectHero);
        }

    }
    public void setUITouchSelectHero(ComponentController _pCon) //UIHero->TouchDownSelectUnitHero 이동용
    {
        // Starts a drag for a hero picked from the UI, as a hero press on the field would, but
        // only while fighting or in a story.
        bool battleUp = isBattleState() || battleState == BattleState.Story;
        if (battleUp)
        {
            if (touchMoveOn)
            {
                tk2dUIManager.Instance.OnInputUpdate -= TouchMoveUpdate;
            }

            setTouchSelectHero(_pCon);

            touchStartPos = Input.mousePosition;
            touchMoveOn = true;

            m_bMoveLineShow = false;
            touchDownTime = 0.0f;
            tk2dUIManager.Instance.OnInputUpdate += TouchMoveUpdate;
        }
    }

    /// <summary>
    /// Applies a release to the selected hero, if it is alive, can move and can act. A live,
    /// targetable monster under the finger becomes its attack target unless it already is.
    /// Otherwise a destination more than 10 units away turns into a controlled move with a move
    /// line, and the touch effect plays at any non-zero destination.
    /// </summary>
    public void TouchReleaseTapUnit(GameObject _obj)
    {
        ComponentController monCon = UnitManager.instance.get_CompareMonsterChar(_obj);
        if (touchSelectHero != null && touchSelectHero.check_UnitLive() && touchSelectHero.check_AvailableMove() && touchSelectHero.check_SkillCondi())
        {
            if (monCon != null && monCon.check_UnitLive() && monCon.tagetCheckOn())
            {
                if (touchSelectHero.get_TargetUnit() != monCon)
                {
                    touchSelectHero.set_ControlAtk(monCon);
                }
            }
            else if (m_bMoveLinePos != Vector3.zero)
            {
                if (Vector3.Distance(touchSelectHero.get_Pos(), m_bMoveLinePos) > 10f)
                {
                    touchSelectHero.set_AIState(AIState.ControlHero, m_bMoveLinePos);
                    touchSelectHero.set_ControlAtk(null);
                    touchSelectHero.show_MoveLineRenderer(m_bMoveLinePos);
                }
                EffectManager.instance.addMoveTouchEffect(m_bMoveLinePos);
            }
        }
    }

    //터치 무브시 선택온 유닛 이동 라인
    void TouchMoveUpdate()
    {
        // The line appears only after the pointer has moved 5 pixels from the press point.
        if (touchSelectHero != null)
        {
            if (!m_bMoveLineShow)
            {
                if (Vector3.Distance(Input.mousePosition, touchStartPos) >= 5f)
                {
                    m_bMoveLineShow = true;
                    m_bMoveLinePos = touchSelectHero.get_Pos();
                    // Time switches to the user control state unless it is stopped or a three-lane
                    // battle is running.
                    if (Time.timeScale != 0.0f && battleState != BattleState.ThreeBattle)
                    {
                        TimeManager.instance.set_TimeState(TimeState.UserControl);
                    }
                    UnitManager.instance.setMonsetSelect(true);
                }
            }
        }

        if (m_bMoveLineShow)
        {
            // If the selection has disappeared mid-drag, the line is dropped and the time state
            // restored.
            if (touchSelectHero == null)
            {
                m_bMoveLineShow = false;
                UnitManager.instance.setMonsetSelect(false);
                UIManager.instance.m_pGameUI.set_selectMonster(false, null);
                TimeManager.instance.set_TimeState((GameData.bSpeedUp) ? TimeState.SpeedUp : TimeState.Normal);
                return;
            }

            GameObject monObj = CameraManager.instance.check_TouchUnit(TeamType.Max);
            ComponentController monCon = UnitManager.instance.get_CompareMonsterChar(monObj);
            if (monCon == null)
            {
                Vector3 vMoveLinePos = CameraManager.instance.getTouchGroundPos();
                NavMeshHit hit;
                if (vMoveLinePos != Vector3.zero && NavMesh.SamplePosition(vMoveLinePos, out hit, 100f, 1))
                {
                    m_bMoveLinePos = hit.position;
                }
            }
            UIManager.instance.m_pGameUI.set_selectMonster(true, monCon);
            touchSelectHero.show_TouchMoveLineRenderer(m_bMoveLinePos, monCon);
        }
    }

    /// <summary>
    /// A monster held for a second triggers TouchUp by itself, issuing the hold attack without
    /// waiting for release, except during the stage index 65 tutorial.
    /// </summary>
    void TouchUpdateCheckAllAtk()
    {
        if (touchDownSelectMon != null && touchDownTime >= 1.0f && touchDownSelectMon.check_UnitLive() && touchDownSelectMon.tagetCheckOn())
        {
            if (TutoManager.instance.IsPlay && GameData.SelectStage != null)
            {
                if (GameData.SelectStage.stageIndex == 65)
                {
                    return;
                }
            }
            TouchUp();
        }
    }

    /// <summary>
    /// Shows the monsters again and creates the boss effect prefab. The state stays in BossEffect
    /// until endBossEffect is called.
    /// </summary>
    public void startBossEffect()
    {
        UnitManager.instance.hideMonsterTeam(false);
        UnityEngine.Object.Instantiate(Resources.Load("Effect/BossEffect"));
    }

    /// <summary>
    /// Releases the boss spawn camera and continues to the cartoon check. Daily stages also resume
    /// their units here.
    /// </summary>
    public void endBossEffect()
    {
        CameraManager.instance.releaseBossSpwanEffect();
        set_BattleState(BattleState.Cartoon);
        if (GameData.SelectStage.dungeonType == DungeonType.Daily)
        {
            UnitManager.instance.resume_Unit(null);
        }
    }

    /// <summary>
    /// Shows the world's cartoon only on Normal raid-boss stages; other stages go straight to the
    /// story check.
    /// </summary>
    void set_Cartoon()
    {
        if (GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.Normal && isRaidBossBattle)//보스 스테이지일 때만 카툰 재생
        {
            string str = "UI_RH/" + TextData.TextureAssetPath(MoneyType.CartoonTex, GameData.SelectStage.worldNum);
            GameObject pPrefab = UnityEngine.Object.Instantiate(Resources.Load(str), new Vector3(-2000, 0, -500), Quaternion.identity) as GameObject;
            m_CartoonStory = pPrefab.GetComponent<CartoonStory>();
            m_CartoonStory.init(GameData.SelectStage.worldNum);
        }
        else
        {
            set_BattleState(BattleState.Story);
        }
    }

    /// <summary>
    /// Plays the round's intro story only for a stage with no stars yet. A stage with stars, or a
    /// story key that starts no tutorial, goes to Start at once. When a story does play, the Story
    /// update enters Start after the tutorial ends.
    /// </summary>
    void CheckStoryPlay()
    {
        //비보이면 스킵될수도 있는 경우
        int star = UserMain.instance.get_StageStarNum(GameData.SelectStage.stageIndex);
        if (star > 0)
        {
            if(battleState != BattleState.StgBossBattle)    //보스 스테이지에서 스킵되면 다음 바로 넘어 가버림..
                set_BattleState(BattleState.Start);
            return;
        }
        // Example key: stage index 12 with a round value of 1 gives 12_1_S. EndCheckStoryPlay uses
        // the same form with E.
        string key = GameData.SelectStage.stageIndex + "_" + (int)battleRound + "_" + "S";
        TutoManager.instance.TutoStoryStartCheck(key);
        if (!TutoManager.instance.IsPlay)
        {
            set_BattleState(BattleState.Start);
            return;
        }

        // Runs TutoManager.BattleStart when the story tutorial finishes.
        TutoManager.instance.TutoEndDel = delegate()
        {
            TutoManager.instance.BattleStart();
        };

    }

    //이동중 전투중지
    void EndCheckStoryPlay()
    {
        int star = UserMain.instance.get_StageStarNum(GameData.SelectStage.stageIndex);
        if (star > 0)
        {
            return;
        }

        // Uses round minus one because set_Win has already advanced the round when WaitResult
        // starts.
        string key = GameData.SelectStage.stageIndex + "_" + ((int)battleRound - 1) + "_" + "E";
        TutoManager.instance.TutoStoryStartCheck(key);
    }

    /// <summary>
    /// Saves and releases the current UI, shows the loading screen and hands the Evdafen battle
    /// start to the main state machine.
    /// </summary>
    public void EvdafenBattleRun()
    {
        UIManager.instance.save_UI();
        UIManager.instance.showLoading(true);
        UIManager.instance.hide_BotBtn(true);
        UIManager.instance.release_AllUI();
        Main.instance.set_State(MainState.LoadEvdafenBattle);
    }

    /// <summary>
    /// Casts the selected tap skill between the enemy and the heroes. It starts at monster slot 13,
    /// or at the raid boss, and lands 40% of the way toward hero slot 0 for tap index 1, or 50% for
    /// other indexes, at the hero slot's height.
    /// </summary>
    public void runTapSpSkill()
    {
        TapSpSkillTableData tstd = TableDataManager.instance.get_TapSpSkillTableData(GameData.battleTapSkillIDX);
        if (tstd != null)
        {
            string preFabPath = "TapSkill/Tap_" + tstd.TapIdx;
            Vector3 startPos = CastleManager.instance.getMonsterStartPos(m_BattleRound, 13);
            if (isRaidBossBattle)
            {
                startPos = m_pRaidBossCon.get_Pos();
            }
            Vector3 vecPos = CastleManager.instance.getHeroStartPos(m_BattleRound, 0);
            Vector3 targetPos = Vector3.Lerp(startPos, vecPos, (tstd.TapIdx == 1) ? 0.4f : 0.5f);
            targetPos.y = vecPos.y;
            List<UnitSkillData> sd = new List<UnitSkillData>();
            sd.Add(new UnitSkillData(tstd.TapIdx, TapManager.instance.getSkillLv(3)));
            UnitSkillCmdData uscd = new UnitSkillCmdData(null, sd, null, false, false);
            uscd.m_bHeroSkill = true;
            SkillManager.instance.makeLinkSkill(preFabPath, targetPos, uscd, Quaternion.identity);
            // Sound for tap index n is the nth entry from TapSkill_01; index 3 plays TapSkill_01 +
            // 2.
            SoundManager.instance.playFxSound((SoundIndex)(SoundIndex.TapSkill_01 + (tstd.TapIdx - 1)));
        }
    }

    public void set_InGameBossInfoUI(InGameBossInfoUI _pInfoUI)
    { m_pInGameBossInfoUI = _pInfoUI; }

    public void setRaidBossShildHpBar(bool isOn, int _nMaxHp)
    {
        if (m_pInGameBossInfoUI != null)
            m_pInGameBossInfoUI.setShildHpBar(isOn, _nMaxHp);
    }
    
    public void upDateRaidBossShieldHp(int nNow)
    {
        if (m_pInGameBossInfoUI != null)
            m_pInGameBossInfoUI.set_ShieldGaugeValue(nNow);
    }

    /// <summary>
    /// Called when the socket server starts the game. A raid waiting for load moves to
    /// InitRealRaidBattle, and a three-lane battle waiting for load enters ThreeBattle. The return
    /// value is false only when a three-lane battle against an AI opponent starts.
    /// </summary>
    public bool reciveSocketGameStart()
    {
        if (battleState == BattleState.WaitRealRaidLoadCom)
        {
            RaidManager.instance.roomState = RoomState.GAME_PLAY;
            set_BattleState(BattleState.InitRealRaidBattle);
        }
        else if(battleState == BattleState.WaitThreeBattleLoadCom)
        {
            set_BattleState(BattleState.ThreeBattle);
            return !ThreeBattleManager.instance.aiEnemy;    //true로 리턴..
        }
        return true;
    }

    #region RaidReward
    /// <summary>
    /// Raid players set before loading; set_loadBattleUnitAssetID and make_RealRaidTeam read them.
    /// </summary>
    RaidUserData[] raidUserArr { get { return m_RaidUserData; } set { m_RaidUserData = value; } }
    public void set_RealRaidUnit(RaidUserData[] userArr)
    {
        raidUserArr = userArr;
    }
    
    /// <summary>
    /// Enters the raid win or lose state according to RaidManager's result; any other result only
    /// logs an error.
    /// </summary>
    public void set_RaidBattleEnd()
    {
        if (RaidManager.instance.result == RaidResult.WIN)
        {
            instance.set_BattleState(BattleState.RealRaidWin);
        }
        else if (RaidManager.instance.result == RaidResult.LOSE)
        {
            instance.set_BattleState(BattleState.RealRaidLose);
        }
        else
        {
            Debug.LogError("set_RaidBattleEnd result is None");
        }
    }
    /// <summary>
    /// Sets live heroes to their win pose and forces every monster not already dying or destroyed
    /// to 0 HP and death, then slows time.
    /// </summary>
    void set_RealRaidWin()
    {
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; ++i)
        {
            ComponentController pCon = UnitManager.instance.heroUnitList[i];
            if (pCon.check_UnitLive())
                pCon.set_AIState(AIState.WIN);
        }
        for (int i = 0; i < UnitManager.instance.monUnitList.Count; ++i)
        {
            ComponentController pCon = UnitManager.instance.monUnitList[i];
            if (pCon.check_UnitLive())
            {
                pCon.set_AIState(AIState.DIE);
                pCon.set_Hp(0);
                pCon.set_UnitDie();
            }
            else if (pCon.get_AIState() != AIState.DIE && pCon.get_AIState() != AIState.DESTROY)
            {
                pCon.set_AIState(AIState.DIE);
                pCon.set_Hp(0);
                pCon.set_UnitDie();
            }
        }

        TimeManager.instance.set_TimeState(TimeState.Slow);
    }
    void set_RealRaidLose()
    {
    }

    void update_RealRaidInit()
    {
        if(!CastleManager.instance.isPlayAni)
        {
            UIManager.instance.loadingCancle();
            set_BattleState(BattleState.RealRaidBattle);
            CameraManager.instance.set_RealRaidCamera(true);
        }
    }

    /// <summary>
    /// Opens the result once no monster is in its death animation.
    /// </summary>
    void update_RealRaidWin()
    {
        UnitManager.instance.Update_Hero();
        UnitManager.instance.Update_Monster();
        bool wait = true;
        for (int i = 0; i < UnitManager.instance.monUnitList.Count; ++i)
        {
            ComponentController pCon = UnitManager.instance.monUnitList[i];
            if (pCon.get_AniState() == AniState.DIE)
            {
                wait = false;
            }
        }
        if (wait)
        {
            set_RaidResultUI();
        }
    }
    /// <summary>
    /// Opens the result once no hero is in its death animation.
    /// </summary>
    void update_RealRaidLose()
    {
        //Lose인 경우 HeroUnit이 이김.
        UnitManager.instance.Update_Hero();
        UnitManager.instance.Update_Monster();
        bool wait = true;
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; ++i)
        {
            ComponentController pCon = UnitManager.instance.heroUnitList[i];
            if (pCon.get_AniState() == AniState.DIE)
            {
                wait = false;
            }
        }
        if (wait)
        {
            set_RaidResultUI();
        }
    }
    /// <summary>
    /// Leaves the socket room, restores normal time, opens the matching result UI and parks the
    /// battle in RealRaidResult, which has no per-frame update.
    /// </summary>
    void set_RaidResultUI()
    {
        NetSockets.instance.SendRoomOut();
        TimeManager.instance.set_TimeState(TimeState.Normal);
        if (battleState == BattleState.RealRaidWin)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RealRaidWinUI);
        }
        else if (battleState == BattleState.RealRaidLose)
        {
            UIManager.instance.addUIMenu(UI_InfoType.RealRaidLoseUI);
        }
        instance.set_BattleState(BattleState.RealRaidResult);
    }

    #endregion

    /// <summary>
    /// Skips the raid intro. It releases any cartoon, ends monster animations, moves the camera to
    /// the raid view and snaps heroes to their target positions. It then enters GuildRaid from
    /// MoveRaidBattle, or Story from any other state.
    /// </summary>
    public void skip_BossRaid()//m_BattleState == BattleState.MoveRaidBattle || m_BattleState == BattleState.Cartoon
    {
        if (m_CartoonStory != null)
        {
            m_CartoonStory.Release();
            m_CartoonStory = null;
        }

        for (int i = 0; i < UnitManager.instance.monUnitList.Count; ++i)
        {
            UnitManager.instance.monUnitList[i].set_EndAni();
            UnitManager.instance.monUnitList[i].set_AIState(AIState.IDLE);
        }
        CameraManager.instance.setRaidBattleView();
        for (int i = 0; i < UnitManager.instance.heroUnitList.Count; ++i)
        {
            UnitManager.instance.heroUnitList[i].get_transform.position = UnitManager.instance.heroUnitList[i].get_TargetPos();
        }
        SoundManager.instance.EffectSoundRelease();
        if (battleState == BattleState.MoveRaidBattle)
        {
            set_BattleState(BattleState.GuildRaid);
        }
        else
        {
            set_BattleState(BattleState.Story);
        }
    }
}
