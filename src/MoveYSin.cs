using UnityEngine;

/// <summary>
/// 처음 자리에서 위아래로 사인 곡선을 그리며 흔들린다. Frequency 의 부호가 방향을 바꾼다.
/// </summary>
public class MoveYSin : MonoBehaviour
{
	public float Frequency = 5f;
	public float Amplitude = 3f;

	private Vector3 m_BasePos;
	private float m_fTime;

	void Start()
	{
		m_BasePos = transform.localPosition;
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		transform.localPosition = m_BasePos + new Vector3(0f, Mathf.Sin(m_fTime * Frequency) * Amplitude, 0f);
	}
}
