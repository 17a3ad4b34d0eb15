/*
 * Connects a unit's model to its HP gauge UI and to skill events. On first call, initHp creates a
 * gauge prefab under hpBarTransform and sets it up for the team and attack type; the HP and shield
 * methods then forward values to that HpGaugeCon. Skill events go to a delegate set by
 * setEventDel, and Update turns the bar to face the main camera while it is shown.
 */
using UnityEngine;

public class UnitEventHandler : MonoBehaviour {
	
    public Transform hpBarTransform	= null;
	public Transform damageEffTrans;
	public Transform centerEffTrans;
	public Transform groundTrans;
	public Transform DamageTextTrans;
	
	private OnSkillEventDel eventDel = null;
	private bool			m_bHpHide = false;
	private HpGaugeCon		m_HpGaugeCon = null;

	public void setEventDel(OnSkillEventDel del)
	{
		eventDel = del;
	}
	
	public void addSkillEvent(UnitSkillCmdData pData, int _nSkIdx)
	{
		if(eventDel != null)
		{
			eventDel(pData, _nSkIdx);
		}
	}
	
	/// <summary>
	/// Must run before init_BuffIconCon, upDateHp, setShildHpBar and upDateShieldHp, because they
	/// use m_HpGaugeCon without a null check.
	/// </summary>
	public void initHp(bool bHero, AttackType _attackType, int _maxHp)
	{
		make_HpGauge();

		TeamType _teamType = (bHero) ? TeamType.Hero : TeamType.Monster;
		
		m_HpGaugeCon.set_HpGauge(_teamType, _attackType, _maxHp);
	}
	
	
	public void init_BuffIconCon(ComponentController _con)
	{
		m_HpGaugeCon.set_BuffIconUICon(_con);		
	}
	
	public void upDateHp(int nNow)
	{
		m_HpGaugeCon.set_GaugeValue(nNow);
	}

	public void setShildHpBar(bool isOn, int _nMaxHp)
	{
		m_HpGaugeCon.setShildHpBar(isOn, _nMaxHp);
	}
	
	public void upDateShieldHp(int nNow)
	{
		m_HpGaugeCon.set_ShieldGaugeValue(nNow);
	}
	
	/// <summary>
	/// The flag is stored even when no gauge exists yet, so make_HpGauge applies it when it creates
	/// the gauge.
	/// </summary>
	public void hpHide(bool bHide)
	{
		if(m_bHpHide != bHide)
		{
			if(m_HpGaugeCon != null)
			{				   
				m_HpGaugeCon.gameObject.SetActive(!bHide); //hp바 껏다 켜기
			}
			m_bHpHide = bHide;
		}
	}
	
	//Hp 게이지 만들기.
	private void make_HpGauge()
	{
		// A second initHp reuses the existing gauge and shows it again.
		if(m_HpGaugeCon != null)
		{
			hpHide(false);
			return;
		}
		
		GameObject hpGauge = Instantiate(Resources.Load("UI_RH/InGameUI/UnitHpGauge")) as GameObject;
		
		hpGauge.transform.parent = hpBarTransform;
		hpGauge.transform.localScale = Vector3.one;
		hpGauge.transform.localPosition = Vector3.zero;
		hpGauge.transform.localRotation = Quaternion.identity;
		
		m_HpGaugeCon = hpGauge.GetComponent<HpGaugeCon>();
		hpGauge.SetActive(!m_bHpHide);
	}
	
	void Awake()
	{
		Component[] _objs;
		
		// Replaces any inspector value with the first component, on this object or its children,
		// whose name matches TextData.Damage_Eff; if none matches, the field keeps its assigned
		// value.
		_objs = this.transform.GetComponentsInChildren(typeof(Component));
		
		for (int i = 0; i < _objs.Length; i++) {
			if(_objs[i].name == TextData.Damage_Eff)
			{
				damageEffTrans = _objs[i].transform;
				break;
			}
		}
		
		if(hpBarTransform == null)
		{
			m_bHpHide = true;
		}
	}
	
	void Update()
	{
		if(CameraManager.instance == null)
		{
			return;
		}
		
		//체력바 및 몬스터 이름 항상 카메라 바라봄
		if (m_bHpHide == false && hpBarTransform != null)
		{
			hpBarTransform.rotation = CameraManager.instance.mainCameraRot;
		}
	}
}
