/*
 * Six ranking sub-tabs with implicit values from 0 to 5.
 */
using UnityEngine;

public enum RankingSmallTabType
{
    RealTimeRanking,
    TOP100,
    AllPower,
    PartyPower,
    GuildPower,
    GuildBattle,
}
