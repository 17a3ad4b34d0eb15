/*
 * Runs a world boss's single skill on its cooldown. The constructor reads the skill's frames,
 * level and cooldown, and initRound_Skill arms the countdown. Update fires the skill when the
 * countdown crosses zero while the unit is alive.
 */
using UnityEngine;

/// <summary>
/// 보스전용 스킬 컴포넌트
/// 보스는 쿨타임이 1개의 스킬을 사용하기 때문에 
/// 불리언 체크가 필요없다.
/// </summary>

public class WorldBossSkillTypeCont : SkillTypeControl 
{
    private float m_fBossSkillDelay = 0f;
    public WorldBossSkillTypeCont(int nSkillID, ComponentController _pCon, AttackData _pAtkData)
    {
        m_nSkillID = nSkillID;
        m_pCon = _pCon;
        m_pSkillAtkData	= _pAtkData;

        // Frame counts are turned into time with the same 0.0333 factor used by AttackData and
        // SpawnComponent.
        makeSkillEffectTime = m_pSkillAtkData.attackFrame * 0.0333f;
        makeReadyEffectTime = m_pSkillAtkData.readyEffectFrame * 0.0333f;

        addSkillID(nSkillID, _pCon.get_UnitData().getSkillLv(nSkillID));
        
        state = SkillComponent.SkillState.Wait;
        
        // For a Summon skill, skill value (0, 1) is read as the unit number, and that number times
        // 10 is queued for download ahead of use.
        if(TableDataManager.instance.get_SkillTableData(nSkillID).cmdType == SkillCommandType.Summon)
        {
            int nUnitNo = (int)TableDataManager.instance.get_SkillTableData(nSkillID).get_SkillValue(0, 1);
            UnitPoolManager.instance.addDownloadUnitAsset(nUnitNo*10);
        }

        skillDelay = m_fBossSkillDelay = TableDataManager.instance.get_SkillTableData(nSkillID).coolTime;
    }

    public override void initRound_Skill()
    {
        SkillDelayTime = m_fBossSkillDelay;
    }

    public override bool isAvailableSkill()
    {
        if(SkillDelayTime <= 0)
        {
            return true;
        }
        return false;
    }

    public override void Update()
    {
        base.Update();

        if(SkillDelayTime > 0)
        {
            SkillDelayTime -= Time.deltaTime;
            
            // Fires only on the frame the timer drops below zero, then pins it at 0, so
            // isAvailableSkill reports true and the countdown stops until SkillDelayTime is set
            // again. If the unit is not alive at that moment, the timer stays negative and the
            // skill does not fire.
            if(SkillDelayTime < 0 && m_pCon != null && m_pCon.check_UnitLive())
            {
                SkillDelayTime = 0;
                //스킬 발동 시작//
                reset_Skill(false);
                run_Skill(false);
            }
        }
    }
}
