/*
 * A callback that is handed one DamageData instance.
 */
using UnityEngine;

public delegate void OnDotUpdateEvent(DamageData _pData);
