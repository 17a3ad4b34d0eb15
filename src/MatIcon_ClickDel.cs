/*
 * Callback receiving the UpgradeUnitMatTableData of a clicked material icon.
 */
using UnityEngine;

public delegate void MatIcon_ClickDel(UpgradeUnitMatTableData _data);
