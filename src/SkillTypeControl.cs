/*
 * Base skill trigger for a unit. It holds the skill's attack data, its cooldown and a per-cast
 * timeline. Subclasses supply the rule in isAvailableSkill and usually the cooldown countdown in
 * Update. run_Skill sets the cooldown to skillDelay and enters RunSkill. From then on, each base
 * Update advances SkillFrameTime and fires, once each, the ready effect, any extra ready effects,
 * the skill sound and the skill itself through the owner's use_Skill. reset_Skill returns to Wait,
 * clears those once-only flags, and on cancel releases the live skill.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTypeControl
{

    protected int m_nSkillID;
    protected ComponentController m_pCon;
    protected AttackData m_pSkillAtkData;

    /// <summary>
    /// Seconds since run_Skill. Update compares it against the effect and skill times below.
    /// </summary>
    protected float SkillFrameTime;
    protected float ReadyEffectFrameTime;

    /// <summary>
    /// Once-per-cast flags. reset_Skill clears them so the next run fires each step again.
    /// </summary>
    protected bool bUseSkill = false;
    protected bool bUseReadyEffect = false;
    /// <summary>
    /// When bUseFx is true, the sound step in Update is skipped for the current cast.
    /// </summary>
    protected bool bUseFx = false;

    protected float makeSkillEffectTime;
    protected float makeReadyEffectTime;
    /// <summary>
    /// For each extra ready effect, its trigger time in seconds and whether it has already fired.
    /// Both arrays exist only when m_bAddReadyEff is true.
    /// </summary>
    protected float []addReadyEffectTime;
    protected bool []useAddReadyEffect;

    /// <summary>
    /// Cooldown length and time remaining. run_Skill copies the length into the remaining time, and
    /// subclasses count it down.
    /// </summary>
    protected float skillDelay = 0;
    protected float SkillDelayTime = 0;

    protected SkillComponent.SkillState state;

    protected BaseSkillControl m_pSkillCont;

    protected bool m_bAddReadyEff;

    /// <summary>
    /// Skill ID used to find the sound slot. The latest addSkillID, upgradeSkillMainSkill or
    /// useFxSkillID setter sets it.
    /// </summary>
    int m_nUseFxSkillID;

    /// <summary>
    /// Skill data passed to use_Skill. The first entry is the one upgradeSkillMainSkill changes.
    /// </summary>
    List<UnitSkillData> m_aUnitSkillDataList = new List<UnitSkillData>();

    public SkillTypeControl()
    {

    }

	public SkillTypeControl (
        int nSkillID
        , ComponentController _pCon
        , AttackData _pAtkData
        ) 
	{
        m_nSkillID = nSkillID;
        m_nUseFxSkillID = nSkillID;
        m_pCon = _pCon;
        m_pSkillAtkData = _pAtkData;
        // Frame counts become seconds at 0.0333 each, so attack frame 30 fires at about 1.0
        // second.
        makeSkillEffectTime = m_pSkillAtkData.attackFrame * 0.0333f;
        makeReadyEffectTime = m_pSkillAtkData.readyEffectFrame * 0.0333f;

        // Extra ready effects are used only when the data has a non-null, non-empty frame array.
        m_bAddReadyEff = m_pSkillAtkData.m_pAddReadyEffect != null && m_pSkillAtkData.m_pAddReadyEffect.readyEffectFrame != null && m_pSkillAtkData.m_pAddReadyEffect.readyEffectFrame.Length > 0;
        if(m_bAddReadyEff)
        {
            addReadyEffectTime = new float[m_pSkillAtkData.m_pAddReadyEffect.readyEffectFrame.Length];
            useAddReadyEffect = new bool[addReadyEffectTime.Length];
            for(int i = 0; i < addReadyEffectTime.Length; i++)
            {
                addReadyEffectTime[i] = m_pSkillAtkData.m_pAddReadyEffect.readyEffectFrame[i] * 0.0333f;
            }
        }

        // Registers the primary skill at the owner's current level as the first list entry, which
        // upgradeSkillMainSkill depends on.
        addSkillID(nSkillID, _pCon.get_UnitData().getSkillLv(nSkillID));
        state = SkillComponent.SkillState.Wait;
        check_UseFX();
        SkillCommandType cmd = TableDataManager.instance.get_SkillTableData(nSkillID).cmdType;
        // For summon skills, the summoned unit's asset is queued for download when this object is
        // built. The unit ID comes from skill value (0, 1).
        if (cmd == SkillCommandType.Summon || cmd == SkillCommandType.Summon_Various || cmd == SkillCommandType.Summon_RaidMap)
        {
            int nMonUnitID = (int)TableDataManager.instance.get_SkillTableData(nSkillID).get_SkillValue(0, 1);
            int nAssetID = TableDataManager.instance.get_UnitTable(nMonUnitID).assetID;
            UnitPoolManager.instance.addDownloadUnitAsset(nAssetID);
        }

	}

    public int useFxSkillID
    {
        set{m_nUseFxSkillID = value;}
    }

    void check_UseFX()
    {
        bUseFx = m_pCon.get_TeamType() == TeamType.Monster;

        if (m_pCon.isRaidBoss || m_pCon.get_UnitTable().monGroupType == MonGroupType.WorldBoss)
        {
            bUseFx = false;
        }

        bUseFx = m_pSkillAtkData.FxFrame.Length < 1;
    }

    public int skillID
    {
        get { return m_nSkillID; }
    }

    public virtual void addSkillID(int _nSkillID, int _nSkillLv)
    {
        m_nUseFxSkillID = _nSkillID;
        m_aUnitSkillDataList.Add(new UnitSkillData(_nSkillID, _nSkillLv));
    }

    /// <summary>
    /// Switches the first registered skill, and sound lookups, to an upgraded main skill. This
    /// needs at least one entry, which the constructor adds.
    /// </summary>
    public void upgradeSkillMainSkill(int _nSkillID, int _nSkillLv)
    {
        m_nUseFxSkillID = _nSkillID;
        m_aUnitSkillDataList[0].setMainUpData(_nSkillID, _nSkillLv);
    }

    public virtual void Update()
    {
        if (state == SkillComponent.SkillState.RunSkill) {
            

            SkillFrameTime += Time.deltaTime;
            
            // Each step below is checked every frame but fires only once, because its flag is set
            // right after. Several steps can fire in the same frame if their times have all
            // passed.
            if (bUseReadyEffect == false && check_ReadyFrame(SkillFrameTime)) {
                EffectManager.instance.makeUnitReadyEffect(
                    m_pCon
                    , m_pCon.get_transform
                    , m_pSkillAtkData.readyEffectType
                    , m_pSkillAtkData.readyEffectName
                    , m_pSkillAtkData.readyEffectPos
                );
                bUseReadyEffect = true;
            }

            if (m_bAddReadyEff)
            {
                for (int i = 0; i < addReadyEffectTime.Length; i++)
                {
                    if (check_AddReadyFrame(i, SkillFrameTime))
                    {
                        EffectManager.instance.makeUnitReadyEffect(
                            m_pCon
                            , m_pCon.get_transform
                            , m_pSkillAtkData.m_pAddReadyEffect.readyEffectType[i]
                            , m_pSkillAtkData.m_pAddReadyEffect.readyEffectName[i]
                            , m_pSkillAtkData.m_pAddReadyEffect.readyEffectPos[i]
                        );
                    }
                }
            }




            if (bUseFx == false && check_FxFrame(SkillFrameTime)) { 
                // The sound comes from the unit table's skill slot for m_nUseFxSkillID and plays
                // at volume 0.8.
                int nSkIdx = m_pCon.get_UnitTable().getSkSlotIdx(m_nUseFxSkillID);
                if (m_pCon.isRaidBoss)
                {
                    SoundManager.instance.playUnitFxSound( m_pCon.get_UnitTable().SkillSnd(nSkIdx), 0.8f);
                }
                else
                {
                    SoundManager.instance.playUnitFxSound( m_pCon.get_UnitTable().SkillSnd(nSkIdx), 0.8f);                    
                }
                bUseFx = true;
            }
            // The skill fires at the attack frame. The returned control is kept so that a cancel
            // can release it.
            if (bUseSkill == false && check_SkillFrame(SkillFrameTime))
            {
                //사용
                
                m_pSkillCont = m_pCon.use_Skill(m_pSkillAtkData, m_aUnitSkillDataList, false);
                bUseSkill = true;

            }
        }
    }

    public virtual void initRound_Skill()
    {
        reset_Skill(true);

    }
    public virtual void reset_Skill(bool isCancel)
    {
        state = SkillComponent.SkillState.Wait;
        SkillFrameTime = 0f;

        bUseReadyEffect = false;
        bUseSkill = false;
        check_UseFX();

        if (m_bAddReadyEff)
        {
            for (int i = 0; i < useAddReadyEffect.Length; i++)
            {
                useAddReadyEffect[i] = false;
            }
        }

        // Only a cancel releases the skill spawned by this cast. A normal reset leaves it running
        // while the trigger goes back to Wait.
        if (isCancel)
        {
            if (m_pSkillCont != null && !m_pSkillCont.isDestroy)
            {
                m_pSkillCont.Release();
            }
            m_pSkillCont = null;

        }

    }

    public virtual void run_Skill(bool _bGuildBattleChange)
    {
        // The cooldown restarts here as the cast begins, so any subclass countdown starts from the
        // full value.
        SkillDelayTime = skillDelay;

        state = SkillComponent.SkillState.RunSkill;
    }

    /// <summary>
    /// The base rule never fires. Each subclass supplies its own condition.
    /// </summary>
    public virtual bool isAvailableSkill()
    {
        return false;
    }

    public virtual void addSkillCoolTime(float _nTime)
    {
        
    }

    public float coolTimeGaugeValue
    {
        // Fraction of the cooldown remaining: 1 just after a cast, 0 when ready. For example, 3 of
        // 10 seconds left gives 0.3.
        get { return Mathf.Clamp(SkillDelayTime / skillDelay , 0.0f, 1.0f); }
    }

    /// <summary>
    /// Passing true returns the full cooldown, and false returns the time left.
    /// </summary>
    public float get_SkillCoolTime(bool bMax)
    {
        return bMax ? skillDelay : SkillDelayTime;
    }

    public AttackData get_SkillAttackData()
    {
        return m_pSkillAtkData;
    }


    protected bool check_FxFrame(float _nAttackFrameTime)
    {
        if(m_pSkillAtkData == null)
        {
            return false;
        }
        if (m_pSkillAtkData.FxFrame == null)
        {
            return false;
        }
        if (m_pSkillAtkData.FxFrame.Length <= 0)
        {
            return false;
        }
        // Only the first FX frame is used, and it is compared directly with the elapsed seconds.
        return m_pSkillAtkData.FxFrame[0] <= _nAttackFrameTime;
    }

    protected bool check_SkillFrame(float _nAttackFrameTime)
    {
        return makeSkillEffectTime <= _nAttackFrameTime;
    }

    protected bool check_ReadyFrame(float _nAttackFrameTime)
    {
        return makeReadyEffectTime <= _nAttackFrameTime;
    }

    protected bool check_AddReadyFrame(int _nIndex, float _nAttackFrameTime)
    {
        if (!useAddReadyEffect[_nIndex])
        {
            // This latches true the first time the trigger time is reached, so it returns true
            // once per cast until reset_Skill clears it.
            useAddReadyEffect[_nIndex] = (addReadyEffectTime[_nIndex] <= _nAttackFrameTime);
            return useAddReadyEffect[_nIndex];
        }
        return false;
    }

}
