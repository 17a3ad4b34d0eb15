/// <summary>
/// Evdafen buff kinds: None = 0 through GetHero, followed by Max.
/// </summary>
public enum EvdafenBuffType
{
    None = 0,
    FreePass,
    RecoverHp,
    Revival,
    RecoverCoolTime,
    GetHero,
    Max
}
