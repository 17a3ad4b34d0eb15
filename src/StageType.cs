using UnityEngine;

/// <summary>
/// stage type.</summary>
public enum StageType
{
    /// <summary>
    /// Normal is zero, so Boss is 1.
    /// </summary>
    Normal = 0,
    Boss,
}
