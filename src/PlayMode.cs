/*
 * Three play modes; once, at zero, is the default value.
 */
using UnityEngine;

public enum PlayMode
{
    once,
    Loop,
    DelayWithLoop,
}
