/*
 * A callback that receives text and a PopupTextCheckReturn callback for returning the bool result.
 */
using UnityEngine;

public delegate void PopupTextCheckDelegate(string _text, PopupTextCheckReturn _result);
