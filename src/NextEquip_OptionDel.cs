/*
 * A callback that receives a single on or off flag.
 */
using UnityEngine;

public delegate void NextEquip_OptionDel(bool _isOn);
