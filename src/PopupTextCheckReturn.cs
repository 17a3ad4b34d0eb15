/*
 * A callback that carries the bool result of a text check.
 */
using UnityEngine;

public delegate void PopupTextCheckReturn(bool _check);
