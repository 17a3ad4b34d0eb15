/*
 * Drives a unit's overhead HP bar and an optional shield bar. set_HpGauge picks the job icon and
 * team gauge sprite and fills the bar, and set_GaugeValue sets the fill to current over max HP.
 * While setShildHpBar has the shield on, HP values are still stored but the HP bar is not redrawn.
 */
using UnityEngine;

public class HpGaugeCon : MonoBehaviour 
{

	private static string m_sHpGaugeName ="HpGauge_";

	public JobIcon m_JobIcon;
	public tk2dUIProgressBar m_HpProgressBar;
	public tk2dUIProgressBar m_ShieldProgressBar;
	public tk2dClippedSprite m_GaugeClippedSp;
	public BuffIconUICon m_BuffIconUICon;
	public GameObject m_pStgBossIconObj;
	

	private float m_nMaxHp;
	private float m_nCurrentHp;
	private float m_nMaxShieldHp;
	private float m_nNowShieldHp;
	private bool m_bShieldHp;

	public void set_HpGauge(TeamType _team, AttackType _attackType, int _maxHp)
	{
		// AttackType.Max means no job icon, so the gauge sprite is rescaled and shifted to take
		// that space.
		if (_attackType != AttackType.Max) {
			m_JobIcon.set_JobIcon (_team, _attackType);
		} else {
			m_GaugeClippedSp.scale = new Vector3(0.77f, 0.5f, 1f);
			m_GaugeClippedSp.transform.localPosition = new Vector3(0.02f, 0f, 0f);
		}
		
		m_JobIcon.gameObject.SetActive(_attackType != AttackType.Max);
		
		// The sprite name is the prefix plus the team's integer value, so team 1 gives
		// "HpGauge_1".
		m_GaugeClippedSp.SetSprite (m_sHpGaugeName + (int)_team);
		
		m_nMaxHp = m_nCurrentHp = _maxHp;	
		m_bShieldHp = false;
		
		set_GaugeValue((int)m_nMaxHp);
		
	}
	
	public void set_BuffIconUICon(ComponentController _con)
	{
		m_BuffIconUICon.set_BuffIconUICon(_con);

		m_pStgBossIconObj.gameObject.SetActive(_con.get_UnitTable().monGroupType == MonGroupType.StgBoss);
		if(_con.get_UnitTable().monGroupType == MonGroupType.WorldBoss)
		{
			m_pStgBossIconObj.gameObject.SetActive(true);
		}
	}

	public void set_GaugeValue(int _nowHp)
	{
		if(_nowHp < 0)	_nowHp = 0;

		m_nCurrentHp = _nowHp;
		
		if(m_bShieldHp == false)
		{
			// With max 1200 and current 300 the fill is 0.25; negative HP is clamped to 0 first.
			m_HpProgressBar.Value = m_nCurrentHp / m_nMaxHp;
			m_HpProgressBar.gameObject.SetActive(true);
		}
	}

	public void set_ShieldGaugeValue(int _nowShield)
	{
		if(_nowShield < 0)	_nowShield = 0;
		
		m_nNowShieldHp = _nowShield;
		m_ShieldProgressBar.Value = m_nNowShieldHp / m_nMaxShieldHp;
	}


	void Update () 
	{	
	}


	public void setShildHpBar(bool isOn, int _nMaxHp)
	{
		if(isOn)
		{
			startShildHp(_nMaxHp);
		}
		else
		{
			endShieldHpBar();
		}
	}

	void startShildHp(int _nMaxHp)
	{
		m_ShieldProgressBar.gameObject.SetActive(true);		
		
		m_nMaxShieldHp = m_nNowShieldHp = _nMaxHp;
		
		set_ShieldGaugeValue(_nMaxHp);
		
		m_bShieldHp = true;
		
	}
	
	void endShieldHpBar()
	{
		m_bShieldHp = false;
		m_ShieldProgressBar.gameObject.SetActive(false);
	}


}
