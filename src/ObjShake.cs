/*
 * Repeats a rotation shake on the z axis every m_shakeDelay seconds. It starts in Start and
 * reschedules itself with Invoke.
 */
using UnityEngine;

public class ObjShake : MonoBehaviour {
	public float		m_shakeAngle;		// 흔들리는 각도
	public int			m_shakeCnt;
	public float		m_shakeDelay;		// 흔들리는 시간
	public float		m_shakeRunTime;	// 한방향으로 움직이는 시간

	private Transform	m_Trans;

	void Start()
	{
		m_Trans = transform;
		runShakeAni();
	}

    public void set_Shake(float _angle, int _cnt, float _delay, float _runTime)
    {
        m_shakeAngle = _angle;
        m_shakeCnt = _cnt;
        m_shakeDelay = _delay;
        m_shakeRunTime = _runTime;
    }

	void runShakeAni ()
	{
		// Reset first so each burst starts from the resting rotation; values from set_Shake apply
		// from the next burst.
		m_Trans.localRotation = Quaternion.identity;
		ShakeRotation.Do(gameObject, new Vector3(0f, 0f, m_shakeAngle), m_shakeCnt, m_shakeRunTime, 0, null, null);

		Invoke("runShakeAni", m_shakeDelay);
	}
}
