/// <summary>
/// Buff and debuff kinds, most in Up and Down pairs per stat from Buff_AdUp = 1; None is 0,
/// Buff_MaxHpUp, Buff_LifeSteal and Buff_ReduceDmg are unpaired, and End follows last.
/// </summary>
public enum BuffSkillType
{
    None = 0,
    Buff_AdUp,
    Debuff_AdDown,
    Buff_ApUp,
    Debuff_ApDown,
    Buff_AdDefenseUp,
    Debuff_AdDefenseDown,
    Buff_ApDefenseUp,
    Debuff_ApDefenseDown,
    Buff_AttackSpeedUp,
    Debuff_AttackSpeedDown,
    Buff_CriUp,
    Debuff_CriDown,
    Buff_AdAvoidUp,
    Debuff_AdAvoidDown,
    Buff_ApAvoidUp,
    Debuff_ApAvoidDown,
    Buff_MoveSpeedUp,
    Debuff_MoveSpeedDown,
    Buff_ReduceAdDefUp,
    Debuff_ReduceAdDefDown,
    Buff_ReduceApDefUp,
    Debuff_ReduceApDefDown,
    Buff_MaxHpUp,
    Buff_LifeSteal,
    Buff_ReduceDmg,
    End
}
