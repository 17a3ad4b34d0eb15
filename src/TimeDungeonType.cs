using UnityEngine;

/// <summary>
/// baal dungeon type.</summary>
public enum TimeDungeonType
{
    /// <summary>
    /// Values 0 to 5 are explicit; Max at 6 is the count.
    /// </summary>
    Arena = 0,
    Wizard = 1,
    Muhsin = 2,
    Namah = 3,
    Monster = 4,
    Devil = 5,
    Max = 6,
}
