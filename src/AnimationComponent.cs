/*
 * Drives a unit's legacy Animation through a state machine keyed by AniState. init finds the
 * Animation in the owner's children, records each clip's length by clip name, and gives every
 * state a speed of 1. set_Animation maps a state to a clip name through TextData.Unit_AniName,
 * substitutes a fallback state when that clip is missing, plays or cross-fades it, and applies the
 * stored speed. Update advances a timer that restarts on each state change and sends one-shot
 * states back to IDLE once playback stops. For raid bosses it also spawns scheduled effect prefabs
 * during SPAWN, and pauseUnit saves and zeroes the current clip speed so it can be restored later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnimationComponent : ComponentBase {
	protected Animation					ani;
	private	AniState					m_AniState;

    /// <summary>
    /// Seconds since the last state change. set_Animation resets it to 0 and Update advances it;
    /// the spawn-effect schedule is compared against it.
    /// </summary>
    protected float						aniPlayTime;
    protected static string				aniName;

    protected bool						m_bAniLock;
    private	GameObject					m_pUnitRender;
    private	RaidBossData				m_pRaidBossData;
	private	bool						m_bSpwanEffOn;
    /// <summary>
    /// Spawn-effect trigger times in seconds. They are compared with aniPlayTime, and
    /// m_nEffectRunIndex points at the next one due.
    /// </summary>
    private float[]						m_nSpwanEffectTime;
    private	int							m_nEffectRunIndex;

    /// <summary>
    /// Speed and clip name saved by pauseUnit(true) and restored by pauseUnit(false). A null name
    /// means nothing was paused.
    /// </summary>
    private	float						m_nPauseAniSpeed;

    private string						m_PauseAniName;

    /// <summary>
    /// Clip lengths keyed by clip name, filled once in init. isExistAni also uses it to test
    /// whether a state's clip exists.
    /// </summary>
    private Dictionary<string, float>	m_AniPlayTimeDic = new Dictionary<string, float>();
    /// <summary>
    /// Per-state speeds. They are kept even when no clip exists, so set_Animation can apply them
    /// whenever that state plays.
    /// </summary>
    protected Dictionary<AniState, float>	m_AniPlaySpeedDic = new Dictionary<AniState, float>();

    public AnimationComponent( ComponentController _con )
        : base( _con ) {
        aniPlayTime = 0f;
		m_AniState = AniState.None;
	}
	
	public AniState aniState { 
		get
		{
			return m_AniState;
		} 
		set
		{
			m_AniState = value;
		}
	}

	public override void init()	
	{
		GameObject owner = controller.get_Obj();
		
		ani = owner.GetComponentInChildren<Animation>();
        ani.cullingType = AnimationCullingType.AlwaysAnimate;
        m_pUnitRender = ani.gameObject;
		
		// Dictionary.Add throws if two clips share a name, so each clip name must be unique on the
		// model.
		foreach(AnimationState state in ani)
		{
			m_AniPlayTimeDic.Add(state.clip.name, state.length);
		}

		// Covers every AniState value from 0 up to, but not including, End, so later indexing of
		// m_AniPlaySpeedDic by those states cannot miss.
		for(AniState i = 0; i < AniState.End; ++i)
		{
			m_AniPlaySpeedDic[i] = 1.0f;
		}

        comType = ComponentType.AniComponent;

        m_pRaidBossData = owner.GetComponent<RaidBossData>();
        if (m_pRaidBossData != null) {
            m_bSpwanEffOn = m_pRaidBossData.AppearanceEventOn;

            int count = m_pRaidBossData.AppearanceEventTime.Length;
            m_nSpwanEffectTime = new float[count];
            m_nEffectRunIndex = 0;

            for (int i = 0; i < count; ++i)
            {
                // Each configured value is scaled by 0.0333, so 30 becomes 0.999 seconds on the
                // aniPlayTime scale.
                m_nSpwanEffectTime[i] = m_pRaidBossData.AppearanceEventTime[i] * 0.0333f;
            }
        }
    }

    public override void InitRound() { }

	public override void destroy()	
	{
        // While a replacement object is active, the unit's own render object is hidden, so it is
        // shown again here.
        if (m_bAniLock) {
            set_UnitChange(null);
        }
	}

    bool isExistAni(string name)
	{
		return m_AniPlayTimeDic.ContainsKey(name);
	}

    public float get_AniPlayCnt() {
        return aniPlayTime;
    }

	public float get_AniPlayTime(AniState aniState)
	{
		// Returns 0 for a state whose clip is not on the model, rather than throwing on the
		// dictionary lookup.
		if(!isExistAni(TextData.Unit_AniName[(int)aniState])) return 0f;
		
		return m_AniPlayTimeDic[TextData.Unit_AniName[(int)aniState]];
	}

	public void set_AniSpeed(AniState aniState, float speed)
	{
		// The speed is stored before the null and clip checks, so it still takes effect the next
		// time set_Animation plays this state.
		m_AniPlaySpeedDic[aniState] = speed;

        if (ani == null)
        { return; }

        if (ani.GetClip(TextData.Unit_AniName[(int)aniState]) == null) { return; }
		ani[TextData.Unit_AniName[(int)aniState]].speed = speed;
	}
	
    public override void Update()
    {
        aniPlayTime += Time.deltaTime;

        switch( aniState)
        {
            // When the SPAWN clip ends, the unit moves to IDLE. Raid bosses also check the effect
            // schedule on every frame of this case.
            case AniState.SPAWN:
                if (ani.isPlaying == false)
                {
                    set_Animation(AniState.IDLE);
                }
                if (controller.isRaidBoss)
                {
                    updateSpwanEffect();
                }
                break;

            case AniState.ATTACK:
            case AniState.HIT:
            case AniState.WIN:
            case AniState.ATTACK2:
            case AniState.MainSkill:
            case AniState.AtkSkill1:
            case AniState.AtkSkill2:
            case AniState.AtkSkill3:
            case AniState.AtkSkill4:
            case AniState.AtkSkill5:
            case AniState.AtkSkill6:
            case AniState.NATK_WIDE:
            case AniState.Revival:
            case AniState.BossCasting:
                {
                    if (ani.isPlaying == false) {
                        set_Animation(AniState.IDLE);
                    }
                }
                break;

            case AniState.KnockDown:
                if (ani.isPlaying == false) {
                    set_Animation(AniState.IDLE);
                }
                break;
            // DESTROY only records the state in set_Animation and plays nothing, so a dead unit
            // stops changing state here.
            case AniState.DIE:
                if (ani.isPlaying == false)
                {
                    set_Animation(AniState.DESTROY);
                }
                break;
        }
    }

    public override AniState get_AniState() { return m_AniState; }

    public float get_AniSpeed(AniState _aniState)
    {
        return m_AniPlaySpeedDic[_aniState];
    }

    public void set_EndAni()
    {
        // Moves the current clip's time far ahead, and Sample applies that pose at once instead of
        // waiting for the next frame.
        ani[TextData.Unit_AniName[(int)aniState]].time = 300;
        ani.Sample();
    }

    public override void set_Animation( AniState state )
	{
        // A request for the current state is ignored, except HIT, which restarts the hit clip. The
        // check runs before any fallback is applied.
        if (state != AniState.HIT && aniState == state) { return; }
		
		if(state == AniState.DESTROY)
		{
			aniState = state;
			return;
		}
		
		// When the clip is missing, Move falls back to RUN and Revival, SPAWN and HIT fall back to
		// IDLE; any other state leaves everything unchanged. For example, a HIT request on a model
		// with no hit clip cross-fades IDLE again and resets aniPlayTime to 0.
		if(!isExistAni(TextData.Unit_AniName[(int)state]))
		{
			if(state == AniState.Move)
				state = AniState.RUN;
			else if((state == AniState.Revival) || (state == AniState.SPAWN) || (state == AniState.HIT))
				state = AniState.IDLE;
			else
				return;
		}
		
		aniState		= state;		
		// Once is the default here, and the switch below changes looping states to Loop.
		ani.wrapMode	= WrapMode.Once;
		aniPlayTime		= 0.0f;		
        aniName			= TextData.Unit_AniName[(int)aniState];

        // These states start immediately with Play, while all others blend in with CrossFade.
        if (aniState == AniState.HIT || 
            aniState == AniState.KnockDown || 
            aniState == AniState.DIE || 
            aniState == AniState.SPAWN)
        { ani.Play(aniName); }
        else
        { ani.CrossFade(aniName); }
        ani[TextData.Unit_AniName[(int)aniState]].speed = m_AniPlaySpeedDic[aniState];

		switch(state)
		{
		case AniState.IDLE:
			ani.wrapMode = WrapMode.Loop;

            // Entering IDLE resets the spawn-effect index to the first scheduled entry.
            m_nEffectRunIndex = 0;
			break;
			
		case AniState.RUN:
		case AniState.Move:
		case AniState.RevivalWait:
			ani.wrapMode = WrapMode.Loop;
			break;
			
		case AniState.SPAWN:
				break;
				
		case AniState.ATTACK:
        case AniState.ATTACK2:
        case AniState.NATK_WIDE:
			break;
					
		case AniState.DIE:
        case AniState.Revival:
			break;
			
		case AniState.HIT:			
			break;

		case AniState.WIN:
			// WIN loops only while the controller's AI is also in WIN; otherwise it plays once and
			// Update returns the unit to IDLE.
			if( controller.get_AIState() == AIState.WIN )
			{
				ani.wrapMode = WrapMode.Loop;
			}			
			break;

		case AniState.MainSkill:
		case AniState.AtkSkill1:
		case AniState.AtkSkill2:
		case AniState.AtkSkill3:
		case AniState.AtkSkill4:
		case AniState.AtkSkill5:
		case AniState.AtkSkill6:
				break;

        case AniState.KnockDown:
            break;		

		default :
			break;		
		}
	}

    public override void pauseUnit( bool bPause ) {
        if (ani == null) { return; }

        if( bPause )
        {
            m_PauseAniName = null;
            // None and End are excluded because they are not playable entries, and nothing is
            // saved when the state has no clip.
            if (aniState != AniState.None && 
                aniState != AniState.End &&
                ani.GetClip(TextData.Unit_AniName[(int)aniState]) != null)
            {
                m_nPauseAniSpeed = ani[TextData.Unit_AniName[(int)aniState]].speed;
                m_PauseAniName = TextData.Unit_AniName[(int)aniState];
                ani[m_PauseAniName].speed = 0f;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(m_PauseAniName))
            { return; }
            
            // Under the Zhonya or Petrifying AI states the clip stays frozen at speed 0 even after
            // the pause ends.
            if (controller.get_AIState() != AIState.Zhonya && controller.get_AIState() != AIState.Petrifying)
            {
                ani[ m_PauseAniName].speed = m_nPauseAniSpeed;
            }
        }
    }

    public void set_UnitChange(GameObject _pObj)
    {
        // Any non-null object locks the unit and hides its own render object; only the null check
        // matters, not the object itself. Passing null reverses both.
        m_bAniLock = _pObj != null;
        m_pUnitRender.SetActive(_pObj == null);
    }

    /// <summary>
    /// Fires at most one effect per frame, loading "Effect/" plus the configured name at the
    /// matching position. For example, with times of 0.333 and 0.999, the first effect spawns once
    /// aniPlayTime reaches 0.333 and the second at 0.999, after which spawning is switched off.
    /// </summary>
    void updateSpwanEffect()
    {
        if (m_bSpwanEffOn)
        {
            if (m_nSpwanEffectTime[m_nEffectRunIndex] <= aniPlayTime)
            {
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Effect/" + m_pRaidBossData.AppearanceEventName[m_nEffectRunIndex]), m_pRaidBossData.AppearancePos[m_nEffectRunIndex], Quaternion.identity);
                ++m_nEffectRunIndex;
                if (m_nEffectRunIndex >= m_nSpwanEffectTime.Length)
                {
                    m_bSpwanEffOn = false;
                    return;
                }
            }
        }
    }
}
