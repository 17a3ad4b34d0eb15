/*
 * Moves one dropped item through a small state machine that Update advances each frame.
 * set_ItemDropPos places the item and starts Drop, an arc from the start point to a scattered end
 * point. When the arc finishes the item sits in Wait until move_UIIcon starts MoveUI. MoveUI waits
 * out an optional delay, slides the item to the UI position, and then hands it to
 * InGameItemManager. Release and ItemDestory put the item in End.
 */
using UnityEngine;

/// <summary>
/// 몬스터가 죽을 때 떨어지는 보물 상자. 튀어 올랐다 떨어진 뒤 기다리다가,
/// 모두 줍기(move_UIIcon)가 되면 UI 아이콘 쪽으로 날아가 획득된다.
/// </summary>
public class InGameItemControl : MonoBehaviour
{
	public enum State
	{
		None,
		Drop,
		Wait,
		MoveUI,
		End,
	}

	State m_State = State.None;
	GetItemData m_ItemData;
	Vector3 m_StartPos;
	Vector3 m_EndPos;
	Vector3 m_UIPos;
	float m_fDropTime;
	float m_fRunTime;
	float m_fDelayTime;

	//튀어 오르는 높이
	const float DROP_HEIGHT = 15f;
	//UI 로 날아가는 시간
	const float MOVE_UI_TIME = 0.5f;

	public State state { get { return m_State; } }
	public GetItemData itemData { get { return m_ItemData; } }

	public State get_State()
	{
		return m_State;
	}

	public void set_ItemDropPos(GameObject _obj, Vector3 _startPos, Vector3 _endPos, Vector3 _unitPos, float _dropTime, Transform _parent, GetItemData _itemData)
	{
		m_ItemData = _itemData;
		_obj.transform.parent = _parent;
		m_StartPos = _unitPos + _startPos;
		// The landing point is shifted by a random amount from -5 to 5 on x and z; y is left as
		// given.
		m_EndPos = _unitPos + _endPos + new Vector3(Random.Range(-5f, 5f), 0f, Random.Range(-5f, 5f));
		// A drop time of zero or less falls back to 0.5 seconds, so the division in Update never
		// divides by zero.
		m_fDropTime = (_dropTime > 0f) ? _dropTime : 0.5f;
		m_fRunTime = 0f;
		_obj.transform.position = m_StartPos;
		m_State = State.Drop;
	}

	public void move_UIIcon(float _delay, Vector3 _uiPos)
	{
		m_fDelayTime = _delay;
		m_UIPos = _uiPos;
		// The flight starts from the item's current position, even if it is still in the middle of
		// its drop arc.
		m_StartPos = transform.position;
		m_fRunTime = 0f;
		m_State = State.MoveUI;
	}

	void Update()
	{
		switch (m_State)
		{
			case State.Drop:
				{
					m_fRunTime += Time.deltaTime;
					float t = Mathf.Clamp01(m_fRunTime / m_fDropTime);
					Vector3 pos = Vector3.Lerp(m_StartPos, m_EndPos, t);
					// sin(t·π) is 0 at both ends and 1 at t = 0.5, so at halfway the item is 15
					// units above the straight line.
					pos.y += Mathf.Sin(t * Mathf.PI) * DROP_HEIGHT;
					transform.position = pos;
					if (t >= 1f)
						m_State = State.Wait;
				}
				break;
			case State.MoveUI:
				{
					if (m_fDelayTime > 0f)
					{
						m_fDelayTime -= Time.deltaTime;
						// This break leaves the whole switch, so m_fRunTime does not grow while
						// the delay counts down.
						break;
					}
					m_fRunTime += Time.deltaTime;
					float t = Mathf.Clamp01(m_fRunTime / MOVE_UI_TIME);
					transform.position = Vector3.Lerp(m_StartPos, m_UIPos, t);
					if (t >= 1f)
					{
						// The state becomes End before the manager is called, so any later Update
						// frames do nothing.
						m_State = State.End;
						InGameItemManager.instance.set_RemoveAndGetItem(this);
					}
				}
				break;
		}
	}

	public void Release()
	{
		m_State = State.End;
		m_ItemData = null;
	}

	public void ItemDestory()
	{
		Release();
		Destroy(gameObject);
	}
}
