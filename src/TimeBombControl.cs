using UnityEngine;

/// <summary>
/// 시간 폭탄 이펙트 위에 남은 초를 보여준다.
/// </summary>
public class TimeBombControl : MonoBehaviour
{
	public TextMesh m_TimeText;

	float m_fTime;
	public float time { get { return m_fTime; } }

	public void setTime(float _fTime)
	{
		m_fTime = _fTime;
		if (m_TimeText != null)
			m_TimeText.text = ((int)_fTime).ToString();
	}
}
