/*
 * Holds raid boss data set in the inspector: camera and damage text anchors, appearance event
 * arrays and a texture, with no logic.
 */
using UnityEngine;

public class RaidBossData : MonoBehaviour {

	public Transform CameraTrans;
	public Transform DamageTextTrans;
	
	public bool AppearanceEventOn = false;
	public int[] AppearanceEventTime;
	public string[] AppearanceEventName;
	public Vector3[] AppearancePos;
	public Texture JinTexture;
}
