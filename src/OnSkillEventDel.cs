/*
 * A callback that receives a UnitSkillCmdData and an int index.
 */
using UnityEngine;

public delegate void OnSkillEventDel(UnitSkillCmdData cmd, int _nSkIdx);
