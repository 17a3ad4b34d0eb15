/// <summary>
/// Boss raid button states: None, Change, Select and NeedBattlePoint.
/// </summary>
public enum BossRaidBtnState
{
    None = 0,
    Change,
    Select,
    NeedBattlePoint
}
