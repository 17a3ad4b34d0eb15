/*
 * Declares an empty MonoBehaviour whose only use is as an attachable component type.
 */
using UnityEngine;

public class UnitViewTest : MonoBehaviour {
	
}
