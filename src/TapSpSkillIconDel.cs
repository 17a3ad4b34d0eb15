/*
 * A callback that is handed one TapSpSkillTableData entry.
 */
using UnityEngine;

public delegate void TapSpSkillIconDel(TapSpSkillTableData _pData);
