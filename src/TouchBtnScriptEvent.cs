/*
 * Bit-valued touch events; OnReleaseUIItem's 15 equals 1|2|4|8 combined.
 */
using UnityEngine;

/// <summary>
/// clickup list.</summary>
public enum TouchBtnScriptEvent
{
    ALL,
    OnClick = 1,
    OnDown = 2,
    OnRelease = 4,
    OnClickUIItem = 8,
    OnReleaseUIItem = 15,
}
