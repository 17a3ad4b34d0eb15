using UnityEngine;

/// <summary>
/// 삼국 대전에서 죽은 유닛 아이콘 위의 부활 카운트다운. 유닛이 다시 살아나면 지워진다.
/// </summary>
public class PvpRevivalIcon : MonoBehaviour
{
	public TextMesh m_CountText;

	ComponentController m_pCon;
	float m_fTime;
	int m_nShowSec = -1;

	public void setUnit(ComponentController _con, float _fTime)
	{
		m_pCon = _con;
		m_fTime = _fTime;
		update_Text();
	}

	void Update()
	{
		m_fTime -= Time.deltaTime;
		if (m_fTime <= 0f || (m_pCon != null && m_pCon.check_UnitLive()))
		{
			Destroy(gameObject);
			return;
		}
		update_Text();
	}

	void update_Text()
	{
		int nSec = Mathf.Max(0, (int)m_fTime);
		if (nSec == m_nShowSec) return;
		m_nShowSec = nSec;
		if (m_CountText != null)
			m_CountText.text = nSec.ToString();
	}
}
