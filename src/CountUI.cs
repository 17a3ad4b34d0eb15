/*
 * Spawns the start effect and plays the start sound when it begins. Update adds up frame time, and
 * once one second (m_EndCout) has passed, release destroys the effect and this game object.
 */
using UnityEngine;

public class CountUI : MonoBehaviour {
	private const int m_EndCout = 1;							// 끝나는 시간 - 초 단위
	
	private int m_nCurrentCount;								// 카운트 다운 시간
	
	private GameObject m_StartEffect;							// 시작 이펙트
	
	private float m_fRunTime;
	
	void Start () {
		m_fRunTime = 0f;
		
		m_StartEffect = GameObject.Instantiate(Resources.Load("Effect/UI/Ranking_Start")) as GameObject;
		SoundManager.instance.playFxSound(SoundIndex.Start_Logo);
	}
	
	///////////////////////////////////////////////
	// release
	
	void release () {
		if(m_StartEffect != null)
			Destroy(m_StartEffect);
		
		Destroy(gameObject);
	}
	
	///////////////////////////////////////////////
	// Update
	
	void Update () {
		m_fRunTime += Time.deltaTime;
		
		if(m_fRunTime >= m_EndCout) {
			release();
		}
	}
}
