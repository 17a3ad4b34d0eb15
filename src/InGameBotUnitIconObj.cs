/*
 * Mirrors one hero's state on a bottom-bar icon. set_InGameUnitIcon binds a unit controller, loads
 * the unit and skill images asynchronously, and starts a loop that reads the controller's skill
 * cooldown every 0.1 s to drive the fill gauge, countdown text and ready flag. A tap tries to run
 * the main skill. A press held 0.1 s sends true to the info delegate, and release sends false.
 * set_Die and set_ReadySkill share m_bDie and m_bReadySkill, so a dead icon cannot show as ready.
 */
using UnityEngine;
using System.Collections;

public class InGameBotUnitIconObj : MonoBehaviour 
{
	public tk2dSprite	m_UnitIcon;
	public tk2dSpriteFromTexture m_SkillIcon;
	public tk2dSprite m_DieImg;
	// UI
	public tk2dUIItem m_SkillBtn;
	public SkillCondiFailUI m_CondiFailUI;
	public GameObject m_ReadyImgObj;
	public BuffIconUICon m_BuffIconUICon;
	public tk2dTextMesh	m_coolTiemText;

	public tk2dTextMesh m_KillCount;
	public GameObject m_KillInfoObj;

	/// <summary>
	/// The unit this icon mirrors. It must be bound by set_InGameUnitIcon before the cooldown loop
	/// or the button handlers read it.
	/// </summary>
	ComponentController m_pComponentCon;
	bool m_bDie;
	bool m_bReadySkill = true;
	/// <summary>
	/// Last gauge value pushed to the UI. A poll updates the UI only when the controller's value
	/// differs from this.
	/// </summary>
	float m_nSkillCoolGauge;

	 string m_sImgName;

	/// <summary>
	/// Integer tenth of the unit's assetID, used as the sprite name. For example, assetID 1234
	/// gives sprite "123".
	/// </summary>
	private int iconSpriteID;

	string m_sSkImgName;

	public GameObject m_gaugeBack;
	public UnityEngine.UI.Image m_gauge;
	
	public Transform m_selectMoveTrans;
	bool m_bSelect;
	Vector3 m_backPos;

	public ParticleSize m_particelSize;
	
	public ComponentController con
	{
		get { return m_pComponentCon; }
	}

	Vector3 magnitude = new Vector3(0.3f, 0.3f, 0.3f);
	InGameSkillIcon_EvtDel m_skInfoDel;

	void Start()
	{
		m_SkillBtn.OnClick += skillBtnUI;
		m_SkillBtn.OnDown += skillBtnDown;
		m_SkillBtn.OnRelease += skillBtnRelease;

		Vector3 pos = this.transform.position;
		// Moves the gauge to the icon's world position, then offsets it by -1 on local z.
		m_gauge.rectTransform.position = pos;
		m_gauge.rectTransform.localPosition += new Vector3(0,0,-1f);
	}

	IEnumerator updateCoolTime()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			
			// A dead icon keeps its last gauge and text, because updates are skipped while m_bDie
			// is set.
			if(false == m_bDie && m_nSkillCoolGauge != m_pComponentCon.get_SkillCoolTimeGaugeValue())
			{
				m_nSkillCoolGauge = m_pComponentCon.get_SkillCoolTimeGaugeValue();
				m_gauge.fillAmount = m_nSkillCoolGauge;
				// Shows the remaining cooldown truncated, plus one. 2.3 s shows "3", 0.4 s shows
				// "1", and exactly 2.0 s shows "3".
				m_coolTiemText.text = ( 1 + (int)m_pComponentCon.get_SkillCoolTime(false)).ToString();

				// The ready state flips only on crossing: an empty gauge readies a not-ready icon,
				// and a refilling gauge un-readies a ready one.
				if ( m_nSkillCoolGauge <= 0f && !m_bReadySkill )
					set_ReadySkill(true);
				else if (m_nSkillCoolGauge > 0f && m_bReadySkill )
					set_ReadySkill(false);
			}
		}
	}

	public void set_InGameUnitIcon(ComponentController _unitCon, 
	                               InGameSkillIcon_EvtDel skInfoDel, 
	                               bool _isInputOn)
	{
		m_pComponentCon = _unitCon;
		m_skInfoDel = skInfoDel;

		m_SkillBtn.collider.enabled = _isInputOn;
		// m_bSelect is still false until set_selectHero changes it, so a fresh icon gets the 0.8
		// particle size.
		m_particelSize.SetSize(m_bSelect? 1f : 0.8f);
		m_BuffIconUICon.set_BuffIconUICon(con);

		m_UnitIcon.gameObject.SetActive(false);
		iconSpriteID = con.get_UnitTable().assetID / 10;
		m_sImgName = AssetManager.instance.LoadSpriteCollection( MoneyType.Mon, imageLoadComDel);

		// Acts only if the icon was dead, which happens when a dead icon is rebound to a
		// replacement unit.
		set_Die(false);

		m_SkillIcon.gameObject.SetActive (false);
		m_sSkImgName = AssetManager.instance.LoadSkillTex(m_pComponentCon.get_UnitTable().aSkill[0], skillImageLoadComDel);

		TutoManager.instance.BtnAdd(9000 + ((int)con.get_UnitTable().tableID), m_SkillBtn.gameObject);
		// In this battle state the icon is readied at once if the gauge is already empty.
		// Otherwise the polling loop decides.
		if (BattleManager.instance.battleState == BattleState.InitEvdafenBattle)
		{
			if (m_pComponentCon.get_SkillCoolTimeGaugeValue() <= 0f)
			{
				set_ReadySkill(true);
			}
		}
		// Polling starts only after the controller is bound, because each tick reads it.
		StartCoroutine(updateCoolTime());
	}
	
	private void imageLoadComDel(string _imgName)
	{
		m_UnitIcon.gameObject.SetActive(true);
		AssetManager.instance.setAssetSprite(_imgName, m_UnitIcon, iconSpriteID.ToString());
		m_UnitIcon.transform.localScale = DefineClass.gUnitIconCirCleScale;
	}
	private void skillImageLoadComDel(string _imgName)
	{
		m_SkillIcon.gameObject.SetActive(true);
		m_SkillIcon.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_imgName), tk2dBaseSprite.Anchor.MiddleCenter, transform);
		m_SkillIcon.transform.localScale = DefineClass.gJJumOVector;
	}
	
	public void set_Die(bool _bDie)
	{
		if (m_bDie != _bDie)
		{
			m_bDie = _bDie;
			m_DieImg.gameObject.SetActive(m_bDie);
			if(m_KillInfoObj != null)
			{
				m_KillInfoObj.SetActive(false);
			}
			// Death clears readiness. Revival asks for ready, which passes because m_bDie was
			// cleared just above.
			set_ReadySkill( !m_bDie );
			// In ThreeBattle a revival countdown icon is attached under the death image with
			// ThreeBattleRevival_COOL + 1.
			if ( m_bDie && BattleManager.instance.battleState == BattleState.ThreeBattle )
			{
				GameObject obj = Instantiate( Resources.Load("UI_RH/InGameUI/PvpRevivalIcon") ) as GameObject;
				obj.transform.parent = m_DieImg.transform;
				obj.transform.localPosition = DefineClass.gUIZFrontPos;
				obj.GetComponent<PvpRevivalIcon>().setUnit( m_pComponentCon, DefineClass.ThreeBattleRevival_COOL+1);
			}
		}
	}

	public void skillCoolTimeEvent()
	{
		if ( gameObject == null )
			return;
		
		// Snaps to 0.8 scale, then punches by 0.3 for 0.5 s.
		gameObject.transform.localScale = DefineClass.g0_8Vectro;
		PunchScale.Do(gameObject, magnitude, 0.5f, 0, null, null );
		EffectManager.instance.addUIOneShotEffect("star_ui_Eff", transform, new Vector3(0, 0, -5) );
		SoundManager.instance.playFxSound(SoundIndex.skillGaugeEffectSound);
	}

	public void Release()
	{
		// Each name is cleared after release, so a second Release call frees nothing again.
		if (string.IsNullOrEmpty(m_sImgName) == false)
		{
			AssetManager.instance.ReleaseAsset(m_sImgName);
			m_sImgName = null;
		}
		if (string.IsNullOrEmpty(m_sSkImgName) == false)
		{
			AssetManager.instance.ReleaseAsset(m_sSkImgName);
			m_sSkImgName = null;
		}
	}

	float m_nSkBtnDownTime;
	void skillBtnDown()
	{
		if (m_skInfoDel != null)
		{
			// Touch_Update counts this down on every input update and calls the delegate once,
			// when it crosses zero. The > 0 guard stops further calls.
			m_nSkBtnDownTime = 0.1f;
			tk2dUIManager.Instance.OnInputUpdate += Touch_Update;
		}
	}

	void Touch_Update()
	{
		if (m_nSkBtnDownTime > 0f)
		{
			m_nSkBtnDownTime -= Time.deltaTime;
			if (m_nSkBtnDownTime <= 0f)
			{
				m_skInfoDel(true, m_pComponentCon);
			}
		}
	}

	void skillBtnRelease()
	{
		if (m_skInfoDel != null)
		{
			tk2dUIManager.Instance.OnInputUpdate -= Touch_Update;
			// Release always sends false, even when the hold never reached the threshold.
			m_skInfoDel(false, m_pComponentCon);
		}
	}

	public void skillBtnUI()
	{	
		// Taps are ignored during tutorial step 42.
		if ( TutoManager.instance.IsPlay )
			if ( TutoManager.instance.TutoNowData.DelUpdateIndex == 42 )
				return;

		if( BattleManager.instance.isBattleState() )
		{
			if (m_bReadySkill)
			{
				if ( BattleManager.instance.battleState == BattleState.RealRaidBattle )
				{
					// In raid battles only the player's own unit responds.
					if ( con.netUnitKey != RaidManager.instance.MyUnitIndex )
						return;
				}
				// Because of short-circuiting, the condition check runs only when the skill did
				// not run. The failure UI appears only when both return false.
				if (m_pComponentCon.run_MainSkill(false) == false
					&& m_pComponentCon.check_SkillCondi() == false)
				{
					active_Condifail(true);
				}
			}

		}
	}

	public void active_Condifail(bool bActive)
	{
		m_CondiFailUI.active_SkillCondi(bActive);
	}
	
	public void set_ReadySkill(bool _bReady)
	{
		// Readiness cannot be set while dead. Clearing it always applies.
		if ( _bReady && m_bDie )
			return;
		
		m_bReadySkill = _bReady;
		m_ReadyImgObj.SetActive( m_bReadySkill );
		// The ready image and the gauge background are always shown opposite to each other.
		m_gaugeBack.SetActive( !m_bReadySkill );
	}
	
	public void set_KillCount(int killCount)
	{
		m_KillInfoObj.SetActive(true);
		m_KillInfoObj.transform.localScale = Vector3.one;
		m_KillCount.text = killCount.ToString();
		PunchScale.Do(m_KillInfoObj, Vector3.one, 1.0f, 0, null, null);
	}
	

	public void set_selectHero(ComponentController _pCon)
	{
		// Passing null, or any other controller, deselects this icon.
		bool _bSelect = ( _pCon == con ) ? true : false ;

		if ( m_bSelect != _bSelect )
		{
			m_bSelect = _bSelect;
			
			// Only y changes: selected icons rise by 10, others sit at 0.
			m_backPos.y = ( m_bSelect == true ) ? 10 : 0;
			m_selectMoveTrans.localPosition = m_backPos;
			m_particelSize.SetSize(m_bSelect? 1f : 0.8f);
			TransAni.Scale(gameObject).set(m_bSelect ? Vector3.one : DefineClass.g0_8Vectro, 0.1f);
		}
	}

	
}
