/*
 * Draws, from an owner unit, either a line to a target unit or point or a selection mark. The
 * set_LineRender overloads fix the mode, target and end point and restart the show timer. Update
 * hides a line after SHOW_TIME or when its owner or target dies, while a Select mark lasts until
 * the owner dies. update_Line repositions the line every frame.
 */
using UnityEngine;

/// <summary>
/// 유닛 발밑에서 타겟(유닛 또는 위치)까지 이어지는 선. 컨트롤로 공격/이동을 지정할 때와 선택된 히어로 표시에 쓴다.
/// </summary>
public class TargetUnitLine : MonoBehaviour
{
	public Transform m_LineTr;
	public GameObject m_SelectObj;

	TargetLineMode m_Mode = TargetLineMode.None;
	ComponentController m_Owner;
	ComponentController m_Target;
	Vector3 m_TargetPos;
	Color m_Color = Color.white;

	//선을 보여주는 시간
	const float SHOW_TIME = 1.0f;
	float m_fShowTime = 0f;

	public TargetLineMode mode { get { return m_Mode; } }

	public void set_LineRender(TargetLineMode _mode, ComponentController _owner)
	{
		set_LineRender(_mode, _owner, null, Color.white);
	}

	public void set_LineRender(TargetLineMode _mode, ComponentController _owner, Vector3 _pos)
	{
		m_TargetPos = _pos;
		// No target unit is passed, so the line ends at the stored m_TargetPos.
		set_LineRender(_mode, _owner, null, Color.green);
	}

	public void set_LineRender(TargetLineMode _mode, ComponentController _owner, Vector3 _pos, ComponentController _target)
	{
		m_TargetPos = _pos;
		set_LineRender(_mode, _owner, _target, Color.green);
	}

	public void set_LineRender(TargetLineMode _mode, ComponentController _owner, ComponentController _target, Color _color)
	{
		m_Owner = _owner;
		m_Target = _target;
		m_Color = _color;
		// Target mode without a target falls back to None, so nothing is shown.
		m_Mode = (_mode == TargetLineMode.Target && _target == null) ? TargetLineMode.None : _mode;
		m_fShowTime = SHOW_TIME;

		if (m_LineTr != null)
			m_LineTr.gameObject.SetActive(m_Mode != TargetLineMode.None && m_Mode != TargetLineMode.Select);
		if (m_SelectObj != null)
			m_SelectObj.SetActive(m_Mode == TargetLineMode.Select);
		update_Line();
	}

	void Update()
	{
		if (m_Mode == TargetLineMode.None) return;

		if (m_Owner == null || !m_Owner.check_UnitLive())
		{
			// Passing m_Owner keeps the owner; mode None stops the per-frame updates.
			set_LineRender(TargetLineMode.None, m_Owner);
			return;
		}
		// 선택 표시는 해제될 때까지, 선은 잠시만 보인다.
		if (m_Mode != TargetLineMode.Select)
		{
			m_fShowTime -= Time.deltaTime;
			// The line also goes when its target dies, even with time left on the timer.
			if (m_fShowTime <= 0f || (m_Target != null && !m_Target.check_UnitLive()))
			{
				set_LineRender(TargetLineMode.None, m_Owner);
				return;
			}
		}
		update_Line();
	}

	void update_Line()
	{
		if (m_Owner == null) return;
		Vector3 startPos = m_Owner.get_Pos();
		transform.position = startPos;
		if (m_LineTr == null) return;
		// 선 오브젝트는 길이 1 짜리를 z 방향으로 늘려서 쓴다.
		Vector3 endPos = (m_Target != null) ? m_Target.get_Pos() : m_TargetPos;
		// For an owner at (0,0,0) and an end at (0,0,4), the line is centered at (0,0,2), faces
		// the end and gets z scale 4.
		m_LineTr.position = (startPos + endPos) * 0.5f;
		// LookAt is skipped when both points coincide, since there is no direction; the length
		// then scales to 0.
		if (endPos != startPos)
			m_LineTr.LookAt(endPos);
		m_LineTr.localScale = new Vector3(1f, 1f, Vector3.Distance(startPos, endPos));
	}
}
