/*
 * Shows the raid boss panel. Update polls the monster list each frame until it finds a RaidBoss,
 * and initUI then binds it and loads its icon asynchronously. Outside guild raids, initUI also
 * registers the panel with BattleManager, and OnDestroy clears that and releases the icon asset.
 * After binding, Update pushes the boss's HP into the bar each frame unless a shield is active.
 */
using UnityEngine;

public class InGameBossInfoUI : MonoBehaviour 
{
	public tk2dSprite m_bossIcon;
	public tk2dUIProgressBar m_bossHpbar;
	public tk2dUIProgressBar m_bossShieldbar;
	public tk2dTextMesh m_bossTotalDmg;


	private bool m_bInit  = false;

	private float m_nMaxHp;
	private float m_nCurrentHp;

	private ComponentController m_pCon;

	private string m_sImgName;

	private int m_nTotalDmg;

	private GuildRaidData m_pRaidData;

	private float m_nMaxShieldHp;
	private float m_nNowShieldHp;
	private bool m_bShieldHp;

	void OnDestroy()
	{
		BattleManager.instance.set_InGameBossInfoUI(null);

		if(!string.IsNullOrEmpty(m_sImgName) && AssetManager.instance != null)
		{
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
	}

	
	void Update () 
	{
		if(m_bInit == false)
		{
			m_bossIcon.gameObject.SetActive(false);

			if(UnitManager.instance.monUnitList.Count > 0)
			{
				for(int i=0; i<UnitManager.instance.monUnitList.Count; ++i)
				{
					if(UnitManager.instance.monUnitList[i].get_UnitTable().monGroupType == MonGroupType.RaidBoss)
					{
						initUI(UnitManager.instance.monUnitList[i]);
						break;
					}
				}
			}		
		}
		else
		{
			if(m_bShieldHp == false && m_pCon != null && BattleManager.instance.isBattleState())
			{
				set_GaugeValue(m_pCon.get_UnitData(StatType.Hp));
			}
		}
	}

	void initUI(ComponentController _pCon)
	{
		m_bInit = true;

		m_pCon = _pCon;

		m_nTotalDmg = 0;

		m_pRaidData = GuildManager.instance.guildRaidData;

		if(Main.instance.mainState == MainState.GuildRaid)
		{
			// In a guild raid, max and current HP come from the guild raid data rather than the
			// unit's stats.
			m_nMaxHp = GuildManager.instance.guildRaidData.raidTable.BossMaxHP;
			set_GaugeValue(GuildManager.instance.guildRaidData.BossHp);
		}
		else
		{
			m_nMaxHp = _pCon.get_UnitData(StatType.MaxHp);
			set_GaugeValue(m_nMaxHp);

			BattleManager.instance.set_InGameBossInfoUI(this);
		}


		m_sImgName = AssetManager.instance.LoadBossIconSpriteCollection(imageLoadComDel);
	}

	void set_GaugeValue(float _nowHp)
	{
		if(_nowHp < 0)	_nowHp = 0;
		
		if(m_nCurrentHp != _nowHp)
		{
			m_nCurrentHp = _nowHp;
			m_bossHpbar.Value = m_nCurrentHp / m_nMaxHp;
		}

		if(m_bossTotalDmg != null)
		{
			// Total damage is the raid data's boss HP minus current HP, so 50000 - 42000 gives
			// 8000; the bar and text are rewritten only when their values change.
			if(m_nTotalDmg != m_pRaidData.BossHp - (int)_nowHp)
			{
				m_nTotalDmg = m_pRaidData.BossHp - (int)_nowHp;
				m_bossTotalDmg.text = m_nTotalDmg.ToString();
			}
		}
	}

	private void imageLoadComDel(string _imgName)
	{
		m_bossIcon.gameObject.SetActive(true);

		// The sprite name is the asset ID divided by ten with integer division, so 1234 gives
		// "123".
		AssetManager.instance.setAssetSprite(_imgName, m_bossIcon, (m_pCon.get_UnitTable().assetID/10).ToString());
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
	
	public void set_ShieldGaugeValue(int _nowShield)
	{
		if(m_bShieldHp)
		{
			if(_nowShield < 0)	_nowShield = 0;
			
			m_nNowShieldHp = _nowShield;
			m_bossShieldbar.Value = m_nNowShieldHp / m_nMaxShieldHp;
		}
	}

	void startShildHp(int _nMaxHp)
	{
		m_bossShieldbar.gameObject.SetActive(true);		
		
		m_nMaxShieldHp = m_nNowShieldHp = _nMaxHp;
		
		// The flag is set before the first value because set_ShieldGaugeValue ignores values while
		// no shield is active.
		m_bShieldHp = true;		
		
		set_ShieldGaugeValue((int)m_nMaxShieldHp);
	}
	
	void endShieldHpBar()
	{
		m_bossShieldbar.gameObject.SetActive(false);
		m_bShieldHp = false;
	}
}
