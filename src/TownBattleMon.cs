/*
 * Declares the states a town battle monster and a town battle room move through, and the battle
 * outcome, each beginning at None.
 */
using UnityEngine;

public enum TownBattleMonState
{
    None,
    WaitStart,
    IdleRight,
    IdleLeft,
    WaitSummon,
    Summon,
    EndSummon,
    Battle,
    EndBattle,
}

public enum TownBattleResult
{
    None,
    Lose,
    Win,
}
public enum TownBattleRoomState
{
    None,

    Init,
    WaitStart,
    MakeHero,
    Battle,
    Win,
    Lose,
    End,
}
