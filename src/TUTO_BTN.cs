/// <summary>
/// Touch indexes of tutorial buttons (TutoManager.BtnAdd); they must match the "Text" numbers of
/// the TOUCH_BTN steps in the tutorial JSON.
/// </summary>
public static class TUTO_BTN
{
    // 유닛 상세
    public const int UNIT_UPGRADE = 46;
    public const int UNIT_STAT = 47;
    public const int UNIT_SKILL = 48;
    public const int UNIT_ITEM = 49;
    public const int UNIT_EVOLUTION = 51;

    // 자유 도전 영웅 선택
    public const int FCSelHero_Unit1 = 71;
    public const int FCSelHero_Unit2 = 72;
    public const int FCSelHero_BackBtn = 73;

    // 자유 도전 보스 리셋
    public const int FCBoss_ResetBtn = 75;
    public const int FCBoss_ChangeBtn = 76;
}
