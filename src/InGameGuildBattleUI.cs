/*
 * Guild-battle version of the in-game UI. It builds up to five active hero icons, each with a
 * bottom icon and a left-column icon, plus a row of backup heroes and a row of monsters. When a
 * unit dies, set_GuildBattleUnitDie rebinds the active hero icons to the replacement, removes the
 * replacement's backup icon and slides the rest over. A dead monster's icon shrinks out, is
 * destroyed, and the row closes up. Kill notices queue in two parallel lists, and Update, every
 * 0.5 s, plays the head pair only while no notice animation is running.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InGameGuildBattleUI : InGameUI
{
	public tk2dTextMesh		m_LeftTimeText;

	public Transform m_BackUpUnitTr;
	List<ComponentController> m_BackupHeroConList = new List<ComponentController>();
	List<InGameBackupUnitIconObj> m_BackupHeroIconObjList = new List<InGameBackupUnitIconObj>();
	/// <summary>
	/// Horizontal spacing of backup icons, read by get_BackUpIconLocalPos.
	/// </summary>
	float m_fUnitGap = 45;
	float unitGap { get { return m_fUnitGap; } }
	/// <summary>
	/// Duration of each slide when a row closes up.
	/// </summary>
	float m_fResetIconPosTime = 0.2f;

	public Transform m_MonUnitTr;
	List<ComponentController> m_MonConList = new List<ComponentController>();
	List<InGameBackupUnitIconObj> m_MonIconObjList = new List<InGameBackupUnitIconObj>();
	/// <summary>
	/// Spacing of monster icons, which run leftward from the origin.
	/// </summary>
	float m_fMonUnitGap = 40;
	float monUnitGap { get { return m_fMonUnitGap; }}

	public Transform m_AttackHeroTr;
	public Transform m_DeathMonTr;
	public tk2dTextMesh m_KillCount;
	public GameObject m_KillInfoObj;
	/// <summary>
	/// True from the start of a kill notice until its shrink finishes. While it is set, Update
	/// starts no new notice.
	/// </summary>
	bool m_bKillInfoAni;
	/// <summary>
	/// Paired with m_WaitAttackMonList by index. Both get entries in set_GuildBattleKillInfo and
	/// lose their heads in killObjSmallEndDel, and the head pair is the notice on screen.
	/// </summary>
	List<ComponentController> m_WaitKillMonList = new List<ComponentController>();
	List<ComponentController> m_WaitAttackMonList = new List<ComponentController>();
	/// <summary>
	/// Created on the first kill notice and reused for later ones.
	/// </summary>
	InGameUnitIcon m_AttackHeroIcon;
	InGameUnitIcon m_DeathMonIcon;


	List<ComponentController> backupHeroConList { get { return m_BackupHeroConList; } }
	List<InGameBackupUnitIconObj> backupHeroIconObjList { get { return m_BackupHeroIconObjList; } }

	List<ComponentController> monConList { get { return m_MonConList; } }
	List<InGameBackupUnitIconObj> monIconObjList { get { return m_MonIconObjList; } }

	public override void set_GuildBattleUnitDie(ComponentController _dieCon, ComponentController _changeCon, bool _bHero)
	{
		if (_bHero == true)
		{
			// Active icons are matched by the dead controller itself. Only the first match is
			// rebound, with a null info delegate, so long press does nothing.
			for (int i = 0; i < m_HeroInfoObjUI.heroIconObjList.Count; i++)
			{
				if (m_HeroInfoObjUI.heroIconObjList[i].con == _dieCon)
				{
					m_HeroInfoObjUI.heroIconObjList[i].set_InGameUnitIcon(_changeCon, null,true);
					m_HeroInfoObjUI.heroIconObjList[i].set_Die(false);
					m_HeroInfoObjUI.heroIconObjList[i].set_ReadySkill(false);
					m_HeroInfoObjUI.heroIconObjList[i].active_Condifail(false);
					m_HeroInfoObjUI.update_Hp(_changeCon.get_UnitData().maxHp, _changeCon);

					// Shrinks to zero in 0.3 s. ChangeInGameIconEndDel then restores it at 0.8
					// scale.
					TransAni.Scale(m_HeroInfoObjUI.heroIconObjList[i].gameObject).set(Vector3.zero, 0.3f, 0f, 
					                                                                  new EasingFunction(TransType.linear), 
					                                                                  null, null, ChangeInGameIconEndDel);

					EffectManager.instance.addUIOneShotEffect(
						"GuildBattleDieUnitIcon", m_HeroInfoObjUI.heroIconObjList[i].transform.parent, 
						new Vector3(0,0,-5));
					
					break;
				}
			}

			// No break here, so every left-column entry bound to the dead unit is rebound.
			for (int i = 0; i < m_HeroInfoObjUI.leftHeroIconObjList.Count; i++)
			{
				if (m_HeroInfoObjUI.leftHeroIconObjList[i].con == _dieCon)
				{
					m_HeroInfoObjUI.leftHeroIconObjList[i].Release();
					m_HeroInfoObjUI.leftHeroIconObjList[i].set_InGameUnitIcon(_changeCon,true);
					m_HeroInfoObjUI.leftHeroIconObjList[i].set_Die(false);
					m_HeroInfoObjUI.leftHeroIconObjList[i].set_selectHero(null);
					m_HeroInfoObjUI.leftHeroIconObjList[i].update_Hp(_changeCon.get_UnitData().maxHp);

					// The result is a copy of a shared field, so setting z here leaves the field
					// unchanged.
					Vector3 leftPos = get_LeftIconLocalPos(i);
					leftPos.z = -5;

					EffectManager.instance.addUIOneShotEffect(
						"GuildBattleDieLeftUnitIcon", m_HeroInfoObjUI.leftHeroIconObjList[i].transform.parent, 
						leftPos);
				}
			}

			for (int i = 0; i < m_BackupHeroIconObjList.Count; i++)
			{
				// The replacement came from the backup row, so its backup icon is found by its
				// tableID. After removal, reset_BackupUnitIconPos slides the remaining icons: with
				// four icons, removing index 1 moves the last two to x 45 and 90.
				if (m_BackupHeroIconObjList[i].tableID == _changeCon.get_UnitTable().tableID)
				{
					EffectManager.instance.addUIOneShotEffect(
						"GuildBattleDieBackUpUnitIcon", m_BackupHeroIconObjList[i].transform.parent, 
						new Vector3(0,0,-5));
					m_BackupHeroIconObjList[i].bMoveChange = true;
					m_BackupHeroIconObjList[i].Release();
					UnityEngine.Object.Destroy(m_BackupHeroIconObjList[i].gameObject);
					m_BackupHeroIconObjList.RemoveAt(i);

					reset_BackupUnitIconPos();
					break;
				}
			}
		}
		else
		{

			for (int i = 0; i < m_MonIconObjList.Count; i++)
			{
				if (monIconObjList[i].tableID == _dieCon.get_UnitTable().tableID)
				{
					// Flagging the icon keeps reset_MonUnitIconPos from moving it while it
					// shrinks. enemyIconEndDel removes it when the shrink ends.
					m_MonIconObjList[i].bMoveChange = true;
						
					TransAni.Scale(m_MonIconObjList[i].gameObject).set(Vector3.zero, 0.3f, 0f, 
					                                                                  new EasingFunction(TransType.linear), 
					                                                                  null, null, enemyIconEndDel);
					break;
				}
			}
		}
	}

	void enemyIconEndDel(Trans _tr)
	{
		// Looks for the animated object by identity first, then by tableID through its
		// InGameBackupUnitIconObj component.
		bool _bEnd = false;
		for (int i = 0; i < m_MonIconObjList.Count; i++)
		{
			if (_tr.Obj == m_MonIconObjList[i].gameObject)
			{
				m_MonIconObjList[i].Release();
				UnityEngine.Object.Destroy(m_MonIconObjList[i].gameObject);
				m_MonIconObjList.RemoveAt(i);
				_bEnd = true;
				break;
			}
		}

		if (_bEnd == false)
		{
			InGameBackupUnitIconObj _iconObj = _tr.Obj.GetComponent<InGameBackupUnitIconObj>();
			if (_iconObj != null)
			{
				for (int i = 0; i < monIconObjList.Count; i++)
				{
					if (monIconObjList[i].tableID == _iconObj.tableID)
					{
						monIconObjList[i].Release();
						UnityEngine.Object.Destroy(monIconObjList[i].gameObject);
						monIconObjList.RemoveAt(i);
						_bEnd = true;
						break;
					}
				}
			}
		}

		// Closes up the monster row whether or not an icon was removed.
		reset_MonUnitIconPos();
	}

	void reset_BackupUnitIconPos()
	{
		for (int iLoop = 0; iLoop < m_BackupHeroIconObjList.Count; iLoop++)
		{
			if (false == m_BackupHeroIconObjList[iLoop].bMoveChange)
			{
				// Each slide is delayed by 0.05 s per index. For example, index 2 starts after 0.1
				// s and takes 0.2 s.
				TransAni.position( m_BackupHeroIconObjList[iLoop].gameObject ).set(get_BackUpIconLocalPos(iLoop), m_fResetIconPosTime, 
				                                                                   0.05f*iLoop,
				                                                                   new EasingFunction(TransType.linear), null, null, null);
			}
			else
			{
				// An icon still flagged is left in place.
				Debug.LogWarning("BackupHeroIcon Move Change!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!-----------------------------------");
			}
		}
	}

	void reset_MonUnitIconPos()
	{
		for (int iLoop = 0; iLoop < m_MonIconObjList.Count; iLoop++)
		{
			if (false == m_MonIconObjList[iLoop].bMoveChange)
			{
				TransAni.position( m_MonIconObjList[iLoop].gameObject ).set(get_MonIconLocalPos(iLoop), m_fResetIconPosTime, 
				                                                            0.05f*iLoop,
				                                                            new EasingFunction(TransType.linear), null, null, null);
			}
		}
	}

	void ChangeInGameIconMoveEndDel(Trans _tr)
	{
		InGameBackupUnitIconObj _iconObj = _tr.Obj.GetComponent<InGameBackupUnitIconObj>();
		if (_iconObj == null)
		{
			Debug.LogError("Not Get InGameBackupUnitIconObj");
		}
		
		for (int i = 0; i < m_BackupHeroIconObjList.Count; i++)
		{
			if (_tr.Obj == m_BackupHeroIconObjList[i].gameObject)
			{
				m_BackupHeroIconObjList[i].Release();
				UnityEngine.Object.Destroy(m_BackupHeroIconObjList[i].gameObject);
				m_BackupHeroIconObjList.RemoveAt(i);
				break;
			}
		}
		
		reset_BackupUnitIconPos();
	}

	void ChangeInGameIconEndDel(Trans _tr)
	{
		_tr.Obj.gameObject.SetActive(true);
		// 0.8 matches the scale the bottom icons were created with.
		_tr.Obj.transform.localScale = DefineClass.g0_8Vectro;
	}


	void ChangeInGameIconLeftEndDel(Trans _tr)
	{
		_tr.Obj.gameObject.SetActive(true);
	}


	public override void set_GuildBattleKillInfo(ComponentController _killUnit, ComponentController _attackUnit)
	{
		base.set_GuildBattleKillInfo(_killUnit, _attackUnit);
		// Queued here and shown later by Update, one at a time.
		m_WaitKillMonList.Add(_killUnit);
		m_WaitAttackMonList.Add(_attackUnit);
	}

	void run_GuildBattleKillInfo(ComponentController _killUnit, ComponentController _attackUnit)
	{
		// Returns before the flag or the queues are touched when either unit is null.
		if (_killUnit == null || _attackUnit == null)
		{
			return;
		}
		
		m_bKillInfoAni = true;
		if (m_DeathMonIcon == null || m_AttackHeroIcon == null)
		{
			UnityEngine.Object Obj = Resources.Load("UI_RH/InGameUI/InGameUnitIcon");	
			GameObject deathUnitIconObj = Instantiate(Obj) as GameObject;
			m_DeathMonIcon = deathUnitIconObj.GetComponent<InGameUnitIcon>();
			m_DeathMonIcon.transform.parent = m_DeathMonTr;
			m_DeathMonIcon.transform.localPosition = Vector3.zero;
			m_DeathMonIcon.transform.localScale = Vector3.one;
			
			GameObject attackUnitIconObj = Instantiate(Obj) as GameObject;
			m_AttackHeroIcon = attackUnitIconObj.GetComponent<InGameUnitIcon>();
			m_AttackHeroIcon.transform.parent = m_AttackHeroTr;
			m_AttackHeroIcon.transform.localPosition = Vector3.zero;
			m_AttackHeroIcon.transform.localScale = Vector3.one;
		}
		
		// The previous images are released before the new unit is set.
		m_DeathMonIcon.Release();
		m_DeathMonIcon.set_UnitIcon(_killUnit.get_UnitTable().tableID, _killUnit.get_UnitData().upgradeNum);
		
		m_AttackHeroIcon.Release();
		m_AttackHeroIcon.set_UnitIcon(_attackUnit.get_UnitTable().tableID, _attackUnit.get_UnitData().upgradeNum);

		m_KillCount.text = _killUnit.guildBattleHeroTeamKillCount.ToString();
		
		m_KillInfoObj.SetActive(true);
		// Starts at zero scale and springs to full size in 0.1 s. killObjBigEndDel then holds the
		// notice and shrinks it.
		m_KillInfoObj.transform.localScale = Vector3.zero;
		SoundManager.instance.playFxSound(SoundIndex.SoldOut);

		EffectManager.instance.addUIOneShotEffect("GuildBattleKillEffect", m_KillInfoObj.transform, new Vector3(0,0,-10));
		
		TransAni.Scale(m_KillInfoObj).set(Vector3.one, 0.1f, 0f, new EasingFunction(TransType.spring), 
		                                  null, null, killObjBigEndDel);
	}

	void killObjBigEndDel(Trans _tr)
	{
		float _delayTime = 1;
		// The head entry is the notice on screen, so Count > 1 means more are waiting. With three
		// queued, the hold drops from 1 s to 0.2 s.
		if (m_WaitKillMonList.Count > 1)
		{
			_delayTime = 0.2f;
		}
		
		TransAni.Scale(m_KillInfoObj).set(Vector3.zero, 0.2f, _delayTime, new EasingFunction(TransType.easeInCirc), 
		                                  null, null, killObjSmallEndDel);
	}
	
	void killObjSmallEndDel(Trans _tr)
	{
		m_KillInfoObj.SetActive(false);
		// Dequeues only after the shrink finishes. Clearing the flag lets the next Update tick
		// start the next notice.
		m_WaitAttackMonList.RemoveAt(0);
		m_WaitKillMonList.RemoveAt(0);
		m_bKillInfoAni = false;
	}

	public override void set_MonUnitIcon(List<ComponentController> _monConList)
	{
		for (int iLoop = 0; iLoop < _monConList.Count; iLoop++)
		{
			m_MonConList.Add(_monConList[iLoop]);
			
			GameObject _parentTr = m_MonUnitTr.gameObject;
			
			UnityEngine.Object obj = Resources.Load("UI_RH/InGameUI/InGameMonUnitIconObj");
			GameObject unitIconObj = Instantiate(obj) as GameObject;
			unitIconObj.name += iLoop;
			unitIconObj.transform.parent = _parentTr.transform;
			unitIconObj.transform.localScale = Vector3.one;
			// Positions use the index within this call. For example, index 2 sits at (-80, 0,
			// -10).
			unitIconObj.transform.localPosition = get_MonIconLocalPos(iLoop);
			
			InGameBackupUnitIconObj script = unitIconObj.GetComponent<InGameBackupUnitIconObj>();
			script.set_InGameBackupUnitIcon(_monConList[iLoop]);
			
			monIconObjList.Add(script);
			
			
		}
	}
	Vector3 unitIconPos;
	Vector3 leftUnitIconPos;
	Vector3 get_IconLocalPos(int _index)
	{
		// Reuses a field whose y and z stay zero. Index 3 gives x -300.
		unitIconPos.x = _index * -100;
		return unitIconPos;
	}


	
	Vector3 get_LeftIconLocalPos(int _index)
	{
		// The left column steps down 70 per slot on y.
		leftUnitIconPos.y = _index * -70;
		return leftUnitIconPos;
	}

	public override void set_HeroUnitIcon( List<ComponentController> _conList)
	{
		// At most five active heroes. With seven, indices 0 to 4 are active and 5 and 6 become
		// backup slots 0 and 1.
		int _heroCountMax = (_conList.Count > 5) ? 5 : _conList.Count;
		
		for (int iLoop = 0; iLoop < _heroCountMax; iLoop++)
		{
			m_HeroInfoObjUI.heroConList.Add(_conList[iLoop]);
			
			// Every active bottom icon hangs under the third entry of m_HeroIconObjTr.
			Transform _parentTr = m_HeroInfoObjUI.m_HeroIconObjTr[2];
			
			UnityEngine.Object obj = Resources.Load("UI_RH/InGameUI/InGameBotUnitIconObj");
			GameObject unitIconObj = Instantiate(obj) as GameObject;
			unitIconObj.name += iLoop;
			unitIconObj.transform.parent = _parentTr.transform;
			unitIconObj.transform.localScale = DefineClass.g0_8Vectro;
			unitIconObj.transform.localPosition = get_IconLocalPos(iLoop);
			
			InGameBotUnitIconObj script = unitIconObj.GetComponent<InGameBotUnitIconObj>();
			// A null info delegate, so long press does nothing on these icons.
			script.set_InGameUnitIcon(m_HeroInfoObjUI.heroConList[iLoop],
			                          null,
			                          true);
			
			m_HeroInfoObjUI.heroIconObjList.Add(script);


			unitIconObj = Instantiate(Resources.Load("UI_RH/InGameUI/InGameLeftUnitIconObj")) as GameObject;
			unitIconObj.name += iLoop;
			unitIconObj.transform.parent = m_HeroInfoObjUI.m_lefrHeroIconTr;
			unitIconObj.transform.localScale = DefineClass.g0_8Vectro;
			unitIconObj.transform.localPosition = get_LeftIconLocalPos(iLoop);
			
			InGameLeftUnitIconObj leftscript = unitIconObj.GetComponent<InGameLeftUnitIconObj>();
			leftscript.set_InGameUnitIcon(_conList[iLoop],true);
			m_HeroInfoObjUI.leftHeroIconObjList.Add(leftscript);
		}
		
		for (int iLoop = _heroCountMax; iLoop < _conList.Count; iLoop++)
		{
			m_BackupHeroConList.Add(_conList[iLoop]);
			
			GameObject _parentTr = m_BackUpUnitTr.gameObject;
			
			UnityEngine.Object obj = Resources.Load("UI_RH/InGameUI/InGameBackupUnitIconObj");
			GameObject unitIconObj = Instantiate(obj) as GameObject;
			unitIconObj.name += iLoop;
			unitIconObj.transform.parent = _parentTr.transform;
			unitIconObj.transform.localScale = Vector3.one;
			// Offsets the index so the first backup hero sits at slot 0, x 0.
			unitIconObj.transform.localPosition = get_BackUpIconLocalPos(iLoop - _heroCountMax);
			
			
			InGameBackupUnitIconObj script = unitIconObj.GetComponent<InGameBackupUnitIconObj>();
			script.set_InGameBackupUnitIcon(_conList[iLoop]);
			backupHeroIconObjList.Add(script);
		
			
		}
	}

	float m_nUpdate;
	public override void Update()
	{
		// Runs at most every 0.5 s, and base.Update is called only on these ticks.
		m_nUpdate -= Time.deltaTime;
		if (m_nUpdate <= 0)
		{
			m_nUpdate = 0.5f;
			// Truncated seconds split into minutes and seconds. For example, 125 gives 2 and 5,
			// each passed to NumFrontAddZero with width 2.
			int _min = (int)BattleManager.instance.roundPlayTime;
			m_LeftTimeText.text = string.Format(TextData.StatInfoText[12], UtilMain.NumFrontAddZero(2, _min/60), UtilMain.NumFrontAddZero(2, _min%60));

			if ( m_bKillInfoAni == false )
			{
				if (m_WaitKillMonList.Count > 0 && m_WaitAttackMonList.Count > 0)
				{
					run_GuildBattleKillInfo(m_WaitKillMonList[0], m_WaitAttackMonList[0]);
				}
			}
			base.Update();
		}
	}

	Vector3 get_BackUpIconLocalPos(int _index)
	{
		// Each slot steps 45 on x and -5 on z. Index 2 gives (90, 0, -10).
		return new Vector3(_index * unitGap, 0, -(_index * 5));
	}

	Vector3 get_MonIconLocalPos(int _index)
	{
		return new Vector3(_index * -monUnitGap, 0, -_index * 5);
	}




	void Awake() 
	{	
		// Registers itself with the game UI as soon as it is created.
		UIManager.instance.m_pGameUI.set_InGameUI(this);
	}
}
