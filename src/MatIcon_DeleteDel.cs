/*
 * Callback receiving UpgradeUnitMatTableData and its index for material icon deletion.
 */
using UnityEngine;

public delegate void MatIcon_DeleteDel(UpgradeUnitMatTableData _data, int _idx);
