using UnityEngine;

/// <summary>
/// Ranking main tab type.</summary>
public enum RankingTabType
{
    /// <summary>
    /// Values from zero follow the main tab order.
    /// </summary>
    RankBattle,
    Power,
    Guild,
}
