/*
 * Parallel arrays set in the inspector that describe extra ready effects; SpawnComponent reads
 * them by a shared index.
 */
using UnityEngine;

public class AddReadyEff : MonoBehaviour 
{
	public string[] readyEffectName;
	public float[] readyEffectFrame;
	public ReadyEffectType[] readyEffectType;
	public Transform[] readyEffectPos;
}
