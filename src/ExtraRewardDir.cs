/*
 * Directions for an extra reward: None = 0, Top, Right, Bottom, Left.
 */
using UnityEngine;

public enum ExtraRewardDir
{
	None = 0,
	Top,
	Right,
	Bottom,
	Left,
}
