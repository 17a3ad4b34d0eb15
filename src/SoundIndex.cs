using UnityEngine;

/// <summary>
/// sound index.</summary>
public enum SoundIndex
{
    /// <summary>
    /// Values run on from NONE at zero up to Tap_3 at 42 and the tap skill sounds after it, then jump explicitly to 99.
    /// </summary>
    NONE,
    BGM_Main,
    BGM_Title,    
    LocalBGM,
    BGM_Map,
    BGM_Battle,
    BGM_PVP,
    BGM_RaidBoss,

    Menu_button,
    Menu_buy,
    Menu_sell,

    Skill_levup,
    equip,
    Hero_upgrade,

    Gacha_start,
    Gacha_result,
    Gacha_hero,

    In_count,
    In_ing,
    in_fail,
    in_success,
    Star_result,
    SoldOut,
    StgStart1,
    Critical,
    Hit,
    Lskill_shining,
    dropSound,
    successSound,
    failSound,
    levelupSound,
    repairSound,
    skillGaugeEffectSound,

    Start_Logo,
    Stage_G_Start,
    Company_Tap,
    Tap_1,
    Tap_2,
    Tap_3,
    TapSkill_01,
    TapSkill_02,
    TapSkill_03,
    TapSkill_04,
    TapSkill_05,
    TapSkill_06,
    /// <summary>
    /// MenuFX is fixed at 99 and members after it continue from there, so menu_button_1 and
    /// EndMenuFX stay at 100 and 101 even if earlier members change.
    /// </summary>
    MenuFX=99,
    menu_button_1=100,
    EndMenuFX=101
}
