using UnityEngine;
/// <summary>
/// Unit Display effect type
/// </summary>
public enum StateTextType
{
    /// <summary>
    /// Values are explicit and not contiguous; 3 to 5 and several others are never named.
    /// </summary>
    None = 0,
    Blind = 1,//실명
    Silence = 2,//침묵
    Charm = 6,//매혹
    Slow = 7,//둔화
    Angry = 8,//분노상태
    Avoid = 9,//회피
    Miss = 10,//빗나감
    Unbeatable = 11,//무적상태
    Resist = 12,//저항
    Shield = 13,//보호막
    Revival = 15,//부활
    Berserk = 16,//광폭
    Invisibility = 18,//투명
    Buff = 22,//버프
    /// <summary>
    /// NorAtkChange, Reduce_CoolTime and Add_CoolTime have no comment but still use fixed values;
    /// End at 30 lies above every used value.
    /// </summary>
    NorAtkChange = 26,
    Reduce_CoolTime = 28,
    Add_CoolTime = 29,
    End = 30
}
