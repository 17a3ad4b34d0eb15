/*
 * A callback that receives the chosen PopResult plus an untyped object parameter.
 */
using UnityEngine;

public delegate void PopupResultDelegate(PopResult _result, object _param);
