/*
 * Orbits the transform around a target while on, turning by the pointer's movement each
 * LateUpdate. It stores the local pose when orbiting starts, and set_MoveOriPos turns orbiting off
 * and eases back to that pose over the given time.
 */
using UnityEngine;

/// <summary>
/// 화면을 끌어 카메라를 대상 주위로 돌린다. 끝나면 원래 자리(set_MoveOriPos)로 천천히 돌아간다.
/// </summary>
public class CameraTouchOrbit : MonoBehaviour
{
	public float xSpeed = 0.2f;
	public float yMinLimit = -10f;
	public float yMaxLimit = 60f;

	bool m_bOn = false;
	Vector3 m_Target;
	Vector3 m_LastMouse;
	float m_fYaw = 0f;
	float m_fPitch = 0f;

	Vector3 m_OriLocalPos;
	Quaternion m_OriLocalRot;
	bool m_bOriSet = false;
	float m_fBackTime = 0f;
	float m_fBackRunTime = 0f;

	public void setTarget(bool _bOn, Vector3 _target)
	{
		if (_bOn && !m_bOn)
		{
			m_OriLocalPos = transform.localPosition;
			m_OriLocalRot = transform.localRotation;
			m_bOriSet = true;
			m_fYaw = 0f;
			m_fPitch = 0f;
			// Starting from the current pointer keeps the first frame from jumping by movement
			// made before the drag.
			m_LastMouse = Input.mousePosition;
		}
		m_bOn = _bOn;
		m_Target = _target;
	}

	/// <summary>
	/// 돌려 놓은 카메라를 _fTime 초 동안 원래 자리로 돌린다.
	/// </summary>
	public void set_MoveOriPos(float _fTime)
	{
		m_bOn = false;
		if (!m_bOriSet) return;
		m_fBackTime = _fTime;
		m_fBackRunTime = 0f;
	}

	void LateUpdate()
	{
		if (m_bOn)
		{
			Vector3 mouse = Input.mousePosition;
			Vector3 delta = mouse - m_LastMouse;
			m_LastMouse = mouse;
			if (delta == Vector3.zero) return;
			m_fYaw = delta.x * xSpeed;
			// Pitch is a running total clamped to the limits, and only its change is applied, so
			// dragging past a limit stops the tilt.
			float fPitch = Mathf.Clamp(m_fPitch - delta.y * xSpeed, yMinLimit, yMaxLimit);
			float fPitchDelta = fPitch - m_fPitch;
			m_fPitch = fPitch;
			transform.RotateAround(m_Target, Vector3.up, m_fYaw);
			transform.RotateAround(m_Target, transform.rotation * Vector3.right, fPitchDelta);
			return;
		}

		if (m_fBackTime > 0f)
		{
			m_fBackRunTime += Time.deltaTime;
			// Lerping from the current pose while t rises to 1 eases in and lands exactly on the
			// stored pose at _fTime.
			float t = Mathf.Clamp01(m_fBackRunTime / m_fBackTime);
			transform.localPosition = Vector3.Lerp(transform.localPosition, m_OriLocalPos, t);
			transform.localRotation = Quaternion.Slerp(transform.localRotation, m_OriLocalRot, t);
			if (t >= 1f)
			{
				m_fBackTime = 0f;
				m_bOriSet = false;
			}
		}
	}
}
