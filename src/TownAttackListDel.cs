/*
 * A callback that is handed one TownAttackData entry.
 */
using UnityEngine;

public delegate void TownAttackListDel(TownAttackData _data);
