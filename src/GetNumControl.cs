/*
 * Shows a floating yellow count label that pops, springs upward and fades. set_GetNum activates
 * and positions the object, resets it through Init and starts the PunchScale and TransAni
 * animations. LateUpdate then fades the text after 0.4 seconds and hides the object at one second,
 * so the same object can be reused by calling set_GetNum again.
 */
using UnityEngine;


public class GetNumControl : MonoBehaviour
{
	public tk2dTextMesh m_GetNumText; 

	private bool	m_bRun = false;
	private Vector3 m_pos;

	private float	m_fRunTime = 0f;


	private Transform 	m_Trans;
	private bool		m_bInit;
	
	private Vector3 movePos;
	private Vector3 startPos;
	
	private Color m_OriColor;
	private Color m_AlphaColor;
	
	private void Init()
	{
		if(m_bInit == false)
		{
			m_Trans = transform;
			m_bInit = true;
		}
		m_Trans.localScale = Vector3.one;
		
		m_bRun = true;
		m_fRunTime = 0f;
	}
	
	void LateUpdate()
	{
		if(m_bRun)
		{
			m_fRunTime += Time.deltaTime;
			
			if(m_fRunTime >= 0.4f)
			{
				// The lerp factor is elapsed time minus 0.4, so at 0.7 seconds it is 0.3, and it
				// reaches only 0.6 when the object is hidden.
				m_GetNumText.color = Color.Lerp(m_OriColor, m_AlphaColor, m_fRunTime - 0.4f);
			}
			if(m_fRunTime >= 1f)
			{
				gameObject.SetActive(false);
			}
		}
		
		
	}

	public void set_GetNum(Vector3 _pos, int _getCount)
	{	
		gameObject.SetActive(true);

		transform.position = _pos;
		Init();

		m_Trans.localScale = Vector3.one;
		
		m_OriColor = Color.yellow;
		m_AlphaColor = new Color(m_OriColor.a, m_OriColor.g, m_OriColor.b, 0f);
		m_GetNumText.color = m_OriColor;
		
		m_GetNumText.text = string.Format(TextData.StatInfoText[4], _getCount);
		m_pos = m_Trans.position + new Vector3(0f, 21f, -1f);
		m_pos.x += Random.Range(-2f, 2f);
		m_pos.y += Random.Range(-1f, 1f);
		m_Trans.position = m_pos;

		PunchScale.Do(gameObject, m_Trans.localScale * 1.5f, 0.5f);

		TransAni.position(((Transform)m_Trans).gameObject).set(m_pos + DefineClass.gDamageUpPos, 0.5f, new EasingFunction(TransType.spring), 0.5f);
	}
}
