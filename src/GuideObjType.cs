/// <summary>
/// UnitUpgrade is 0, so an unset field selects it.
/// </summary>
public enum GuideObjType
{
    UnitUpgrade = 0,   // 유닛 합성
    TouchControl,      // 스킬 조작
    SkillLvUp,         // 스킬 레벨
    UnitLvUp,          // 유닛 레벨
    EquipUpgrade,      // 장비 성급

}
