/*
 * Shakes this object's local position at random for a given time, with strength fading linearly to
 * zero, then returns it to where it was when shaking began.
 */
using UnityEngine;

/// <summary>
/// 카메라 흔들기 : 시간 동안 세기만큼 무작위로 흔들고, 점점 약해지며 원래 자리로 돌아온다.
/// </summary>
public class CameraShake : MonoBehaviour
{
	float m_fShakeTime = 0f;
	float m_fMaxTime = 0f;
	float m_fAmount = 0f;
	Vector3 m_OriPos;
	bool m_bShake = false;

	public void Shake(float _fTime, float _fAmount)
	{
		// A shake started during another keeps the first resting position, so an offset spot never
		// becomes home.
		if (!m_bShake)
			m_OriPos = transform.localPosition;
		m_fShakeTime = _fTime;
		m_fMaxTime = _fTime;
		m_fAmount = _fAmount;
		m_bShake = _fTime > 0f;
	}

	void LateUpdate()
	{
		if (!m_bShake) return;
		m_fShakeTime -= Time.deltaTime;
		if (m_fShakeTime <= 0f)
		{
			m_bShake = false;
			transform.localPosition = m_OriPos;
			return;
		}
		// E.g. amount 2, time 1, 0.25 s left gives radius 0.5.
		float fPower = m_fAmount * (m_fShakeTime / m_fMaxTime);
		transform.localPosition = m_OriPos + Random.insideUnitSphere * fPower;
	}
}
