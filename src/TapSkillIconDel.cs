/*
 * A callback that is handed the TapSkillIconUI object involved.
 */
using UnityEngine;

public delegate void TapSkillIconDel(TapSkillIconUI _obj);
