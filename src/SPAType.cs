/*
 * Nine kinds with implicit values; None at zero is the default.
 */
using UnityEngine;

public enum SPAType
{
    None,
    Dash,
    BackDash,
    Teleport,
    Bounds,
    TelStartPos,
    TargetDash,
    AngelaDash,
    DashReturn,
}
