/*
 * Callback for an in-game skill icon with an on flag and ComponentController.
 */
using UnityEngine;

public delegate void InGameSkillIcon_EvtDel(bool _on, ComponentController con);
