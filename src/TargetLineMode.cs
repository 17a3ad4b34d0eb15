/*
 * Five line modes with implicit values; None at zero is the default.
 */
using UnityEngine;

public enum TargetLineMode
{
    None,
    Target,
    Move,
    Select,
    MoveLine,
}
