/// <summary>
/// Crowd-control kinds for AI; None is 0, followed by AngryBlind, Stun, FearTraite and Debuff.
/// </summary>
public enum AICCType
{
    None = 0,
    AngryBlind,
    Stun,
    FearTraite,
    Debuff
}
