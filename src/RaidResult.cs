using UnityEngine;
/// <summary>
/// Raid results.</summary>
public enum RaidResult
{
    /// <summary>
    /// NONE is zero, so an unset result is neither WIN nor LOSE.
    /// </summary>
    NONE,
    WIN,
    LOSE,
}
