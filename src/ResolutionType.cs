/*
 * Four aspect ratio choices with explicit values from 0 to 3.
 */
using UnityEngine;
/// <summary>
/// resolution type.</summary>
public enum ResolutionType
{
    Resolution16_10 = 0,
    Resolution16_9 = 1,
    Resolution3_2 = 2,
    Resolution4_3 = 3,
}
