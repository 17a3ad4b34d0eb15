/*
 * Plays a staggered punch-scale pop on each clear-text sprite in turn, 0.3 s apart. It also sets
 * time back to normal.
 */
using UnityEngine;

public class ResultTextEffect : MonoBehaviour 
{
	private const float TEXTGAP_TIME = 0.3f;
	private const float TEXTANI_TIME = 0.5f;
	
	public tk2dSprite[] m_ClearText;
	
	private int m_nTextCount = 0;

	void Start () 
	{
		TimeManager.instance.set_TimeState(TimeState.Normal);
		
		for (int i = 0; i < m_ClearText.Length; i++)
		{
			PunchScale.Do(m_ClearText[i].gameObject,Vector3.one,TEXTANI_TIME,TEXTGAP_TIME * i,startDel,endDel);
		}
	}
	
	/// <summary>
	/// The counter moves through the sprites in array order, so it depends on the animations
	/// starting in the staggered order set in Start.
	/// </summary>
	void startDel(EZAnimation anim)
	{
		m_ClearText[m_nTextCount++].gameObject.SetActive(true);
	}
	
	void endDel(EZAnimation anim)
	{
		m_ClearText[m_nTextCount-1].gameObject.transform.localScale = Vector3.one;
	}
}
