/*
 * A callback that receives an on flag and a Unit_SkillIconObj.
 */
using UnityEngine;

public delegate void SkillIconObj_ClickDel(bool _on, Unit_SkillIconObj _obj);
