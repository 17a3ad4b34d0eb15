/// <summary>
/// Timer-gated skill trigger. The constructor reads the cooldown for the unit's current skill level
/// and starts it full, so the skill is not ready at spawn. Update counts it down each frame, and
/// isAvailableSkill reports true at zero or below.
/// </summary>
public class CoolTimeSkillTypeCont : SkillTypeControl
{
    public CoolTimeSkillTypeCont(
        int nSkillID
        , ComponentController _pCon
        , AttackData _pAtkData
        ) 
        : base(
            nSkillID
            , _pCon
            , _pAtkData
            )
    {
        SkillTableData data = TableDataManager.instance.get_SkillTableData(nSkillID);
        skillDelay = data.get_coolTime(_pCon.get_UnitData().getSkillLv(nSkillID));
        SkillDelayTime = skillDelay;
    }



    public override bool isAvailableSkill()
    {
        return SkillDelayTime <= 0.0f;
    }

    public override void Update()
    {
        base.Update();
        SkillDelayTime -= UnityEngine.Time.deltaTime;
    }
}
