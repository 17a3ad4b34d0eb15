/*
 * Flag bits start at 2, leaving bit 0 unused; for example, Notice|Choise equals 6.
 */
using UnityEngine;

[System.FlagsAttribute]
public enum PopupType
{
    None            = 0,

    Notice          = 1 << 1, 
    Choise          = 1 << 2,
    ImageTitle      = 1 << 3,
    PointShow       = 1 << 4,
    GetPointShow    = 1 << 5,
    TopBGShow       = 1 << 6,
}
