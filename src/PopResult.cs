/*
 * Popup answers; Max equals 3, the count of results before it.
 */
using UnityEngine;

public enum PopResult
{
    OK,
    Yes,
    No,
    Max,
}
