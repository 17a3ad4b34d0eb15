/*
 * Five AI kinds with implicit values; None at zero is the default.
 */
using UnityEngine;

public enum RaidAIType
{
    None,
    My,
    View,
    Mon,
    HeroAI,
}
