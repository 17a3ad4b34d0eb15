/*
 * Runs one scale, position or rotation tween on a GameObject. set stores the target, duration,
 * delay, easing and callbacks, then registers the instance with TransManager, which calls update
 * every frame until it returns false. The start value is captured when the delay ends, not when
 * set is called, so a delayed tween starts from wherever the object is by then. Calling set again,
 * even from the end callback, restarts this same instance instead of creating a new one.
 */
using UnityEngine;

/// <summary>
/// 한 오브젝트의 크기, 위치 또는 회전 트윈 하나. set 으로 목표를 주면 TransManager 가 매 프레임 진행한다.
/// 시작값은 대기시간이 끝나 실제로 움직이기 시작할 때의 값이다.
/// </summary>
public class Trans
{
	public enum TransKind
	{
		Scale,
		Position,
		Rotation,
	}

	private GameObject m_Obj;
	private TransKind m_Kind;
	/// <summary>
	/// Chooses local or world position and rotation; scale always uses localScale, whatever this
	/// flag is.
	/// </summary>
	private bool m_bLocal;

	private Vector3 m_From;
	private Vector3 m_To;
	private float m_fTime;
	private float m_fDelay;
	/// <summary>
	/// Seconds since set, delay included; the eased part runs from m_fDelay to m_fDelay plus
	/// m_fTime.
	/// </summary>
	private float m_fRunTime;
	private EasingFunction m_Ease;

	private TransDel m_StartDel;
	private TransDel m_UpdateDel;
	private TransDel m_EndDel;

	private bool m_bRun;
	/// <summary>
	/// Set once the delay has passed and m_From has been captured; Init clears it so that each set
	/// captures a fresh start.
	/// </summary>
	private bool m_bStart;

	public Trans(GameObject _obj, TransKind _kind, bool _bLocal)
	{
		m_Obj = _obj;
		m_Kind = _kind;
		m_bLocal = _bLocal;
	}

	public GameObject Obj
	{
		get { return m_Obj; }
	}

	// 진행 중인 트윈을 멈추고 비운다.
	public void Init()
	{
		m_bRun = false;
		m_bStart = false;
		m_fRunTime = 0f;
		m_StartDel = null;
		m_UpdateDel = null;
		m_EndDel = null;
	}

	public void set(Vector3 _to, float _time)
	{
		set(_to, _time, 0f, new EasingFunction(TransType.linear), null, null, null);
	}

	public void set(Vector3 _to, float _time, TransDel _endDel)
	{
		set(_to, _time, 0f, new EasingFunction(TransType.linear), null, null, _endDel);
	}

	public void set(Vector3 _to, float _time, EasingFunction _ease)
	{
		set(_to, _time, 0f, _ease, null, null, null);
	}

	public void set(Vector3 _to, float _time, EasingFunction _ease, float _delay)
	{
		set(_to, _time, _delay, _ease, null, null, null);
	}

	public void set(Vector3 _to, float _time, float _delay, EasingFunction _ease)
	{
		set(_to, _time, _delay, _ease, null, null, null);
	}

	public void set(Vector3 _to, float _time, float _delay, EasingFunction _ease, TransDel _startDel, TransDel _updateDel, TransDel _endDel)
	{
		Init();
		m_To = _to;
		m_fTime = _time;
		m_fDelay = _delay;
		m_Ease = (_ease != null) ? _ease : new EasingFunction(TransType.linear);
		m_StartDel = _startDel;
		m_UpdateDel = _updateDel;
		m_EndDel = _endDel;
		m_bRun = true;

		// addTrans ignores an instance that is already in its run list, so calling set on a
		// running tween only replaces its values.
		TransManager.instance.addTrans(this);
	}

	/// <summary>
	/// TransManager 가 매 프레임 부른다. 끝났거나 오브젝트가 없어졌으면 false.
	/// </summary>
	public bool update(float _deltaTime)
	{
		if (!m_bRun) return false;

		if (m_Obj == null)
		{
			m_bRun = false;
			return false;
		}

		m_fRunTime += _deltaTime;
		if (m_fRunTime < m_fDelay) return true;

		if (!m_bStart)
		{
			m_bStart = true;
			m_From = get_Value();
			// From 350 toward a target of 10, DeltaAngle gives 20, so m_To becomes 370 and the
			// object turns 20 degrees instead of 340.
			if (m_Kind == TransKind.Rotation)
			{
				// 가까운 방향으로 돈다.
				m_To = new Vector3(m_From.x + Mathf.DeltaAngle(m_From.x, m_To.x),
				                   m_From.y + Mathf.DeltaAngle(m_From.y, m_To.y),
				                   m_From.z + Mathf.DeltaAngle(m_From.z, m_To.z));
			}
			if (m_StartDel != null) m_StartDel(this);
		}

		// A zero or negative time jumps straight to the end. With time 2 and delay 0.5, a run time
		// of 1.5 gives a rate of 0.5.
		float fRate = (m_fTime > 0f) ? Mathf.Clamp01((m_fRunTime - m_fDelay) / m_fTime) : 1f;
		if (fRate >= 1f)
		{
			set_Value(m_To);
		}
		else
		{
			set_Value(new Vector3(m_Ease(m_From.x, m_To.x, fRate), m_Ease(m_From.y, m_To.y, fRate), m_Ease(m_From.z, m_To.z, fRate)));
		}

		if (m_UpdateDel != null) m_UpdateDel(this);

		if (fRate >= 1f)
		{
			m_bRun = false;
			// The callback is cleared before it is called, so a set made inside it keeps its own
			// end callback, and m_bRun afterward tells whether such a set happened.
			TransDel endDel = m_EndDel;
			m_EndDel = null;
			if (endDel != null) endDel(this);
			// 완료 콜백에서 새 트윈을 걸었으면 계속 돈다.
			return m_bRun;
		}
		return true;
	}

	Vector3 get_Value()
	{
		Transform tr = m_Obj.transform;
		switch (m_Kind)
		{
			case TransKind.Scale:		return tr.localScale;
			case TransKind.Position:	return m_bLocal ? tr.localPosition : tr.position;
			// Any kind other than Scale or Position is treated as rotation and read as Euler
			// angles.
			default:					return m_bLocal ? tr.localEulerAngles : tr.eulerAngles;
		}
	}

	void set_Value(Vector3 _value)
	{
		Transform tr = m_Obj.transform;
		switch (m_Kind)
		{
			case TransKind.Scale:
				tr.localScale = _value;
				break;
			case TransKind.Position:
				if (m_bLocal) tr.localPosition = _value;
				else tr.position = _value;
				break;
			default:
				if (m_bLocal) tr.localEulerAngles = _value;
				else tr.eulerAngles = _value;
				break;
		}
	}
}
