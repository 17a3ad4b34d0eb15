/*
 * A parameterless callback that takes no arguments and returns nothing.
 */
using UnityEngine;

public delegate void PartyIcon_ClickDel();
