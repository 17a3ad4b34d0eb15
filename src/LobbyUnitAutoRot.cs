/*
 * Pins the object's world rotation every frame to a half turn about the vertical axis.
 */
using UnityEngine;

public class LobbyUnitAutoRot : MonoBehaviour {
	Quaternion m_BaseRot = new Quaternion(0, 1, 0, 0);

	Transform m_Trans;

	void Start() {
		m_Trans = transform;
	}

	void Update() {
		if(m_Trans.rotation != m_BaseRot) {
			m_Trans.rotation = m_BaseRot;
		}
	}
}
