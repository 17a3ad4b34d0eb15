/*
 * Two sides with implicit values: Blue is 0 and Red is 1.
 */
using UnityEngine;

public enum TeamZone
{
    Blue,
    Red
}
