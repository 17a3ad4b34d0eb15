/*
 * Seven guide kinds with implicit values from 0 to 6.
 */
using UnityEngine;

public enum NavitaionGuideType
{
    UnitEvolution,
    UnitUpgrade,
    EquipUpgrade,
    UnitLvUp,
    UnitSkillLvUp,
    GetMissionReward,
    HaveTapSkPoint,
}
