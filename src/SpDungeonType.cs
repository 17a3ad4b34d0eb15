using UnityEngine;

/// <summary>
/// special dungeon type.</summary>
public enum SpDungeonType
{
    /// <summary>
    /// Values are set explicitly from 0 to 3.
    /// </summary>
    SpStory = 0,
    SpDaily = 1,
    SpWeek = 2,
    SpMonth = 3,
}
