/*
 * Six platform actions with implicit values; Init at zero is the default.
 */
using UnityEngine;

public enum PlatformAction
{
    Init,
    LogIn,
    LogOut,
    GuestLogin,
    Binding,
    ChkConsume
}
