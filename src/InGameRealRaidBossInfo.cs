/*
 * Shows the real-raid boss as an instantiated monster icon above an HP bar with current and max
 * text. Update searches the monster list each frame until it finds the RealRaidBoss; after init,
 * every frame refreshes the bar from the boss's live HP. OnDestroy releases the icon it created.
 */
using UnityEngine;

public class InGameRealRaidBossInfo : MonoBehaviour
{
	public tk2dUIProgressBar m_progressbar;
	public tk2dTextMesh m_progressText;
	public Transform m_BossIconTr;

	private FreeCompanyMonIcon m_BossIcon;

	private bool m_bInit;

	private float m_nMaxHp;
	private float m_nCurrentHp;

	private ComponentController m_pCon;

	void OnDestroy()
	{
		if(m_BossIcon != null)
		{
			m_BossIcon.Release();
		}
	}

	void init_RealRaidBossInfo(ComponentController _pCon)
	{
		m_bInit = true;
		m_pCon = _pCon;

		// FreeCompanyMonIcon
		GameObject goIcon = Instantiate(Resources.Load("UI_RH/ListItem/FreeCompanyMonIcon")) as GameObject;
		m_BossIcon = goIcon.GetComponent<FreeCompanyMonIcon>();
		m_BossIcon.transform.parent = m_BossIconTr;
		m_BossIcon.transform.localPosition = Vector3.zero;
		m_BossIcon.transform.localScale = Vector3.one;

		// The icon always shows level 5, whatever the boss's data.
		int monLevel = 5;
		m_BossIcon.set_UnitData((m_pCon.get_UnitTable().assetID / 10), monLevel);
		m_BossIcon.set_ActiveBossMark(false);

		// 체력 갱신
		m_nMaxHp = m_pCon.get_UnitData(StatType.MaxHp);
		m_progressbar.Value = 1.0f;
		m_progressText.text = string.Format(TextData.StatInfoText[11], m_nMaxHp, m_nMaxHp);

		set_GaugeValue(m_nMaxHp);
	}
	// Update is called once per frame
	void Update()
	{
		if (!m_bInit)
		{
			for (int i = 0; i < UnitManager.instance.monUnitList.Count; i++)
			{
				if (UnitManager.instance.monUnitList[i].get_UnitTable().monGroupType == MonGroupType.RealRaidBoss)
				{
					init_RealRaidBossInfo(UnitManager.instance.monUnitList[i]);
					break;
				}
			}
		}
		else
		{
			if (m_pCon != null)
				set_GaugeValue(m_pCon.get_UnitData(StatType.Hp));

		}
	}


	void set_GaugeValue(float _nowHp)
	{
		// The bar is current over max HP, so 3000 of 12000 shows 0.25.
		m_progressbar.Value = _nowHp / m_nMaxHp;
		m_progressText.text = string.Format(TextData.StatInfoText[11], _nowHp, m_nMaxHp);
	}


}
