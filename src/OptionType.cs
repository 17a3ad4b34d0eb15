/*
 * Two option groups: SystemOption is 0 and NotificationOption is 1.
 */
using UnityEngine;

public enum OptionType
{
    SystemOption,
    NotificationOption
}
