/*
 * A callback that receives an on flag and a Unit_SkillObj.
 */
using UnityEngine;

public delegate void SkillIcon_ClickDel(bool _on, Unit_SkillObj _obj);
