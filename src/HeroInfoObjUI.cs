/*
 * Builds and drives two rows of hero icons for a battle: bottom icons under m_HeroIconObjTr[2] and
 * left icons under m_lefrHeroIconTr. set_HeroIcon or add_HeroIcon fills a controller list and two
 * icon lists, with the bottom and left lists kept index-aligned. In a real raid, a null bottom
 * entry stands in for a unit that gets no bottom icon. Later battle calls find icons by controller
 * to update HP, death, cooldowns, selection, skill-condition failure and raid damage rank, and
 * remove_HeroIcon destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInfoObjUI : MonoBehaviour 
{

	public Transform[] m_HeroIconObjTr;
	public Transform m_lefrHeroIconTr;
	public tk2dSlicedSprite m_SkillInfoBack;
	public TextMesh m_SkillInfoName;
	public TextLabel m_SkillInfoSub;
	
	public List<ComponentController> heroConList	{ get{ return m_HeroConList; } }
	public List<InGameBotUnitIconObj> heroIconObjList	{ get{ return m_HeroIconObjList; } }
	public List<InGameLeftUnitIconObj> leftHeroIconObjList	{ get{ return m_LeftHeroIconObjList; } }
	private List<ComponentController> m_HeroConList = new List<ComponentController>();
	private List<InGameBotUnitIconObj> m_HeroIconObjList = new List<InGameBotUnitIconObj>();
	private List<InGameLeftUnitIconObj> m_LeftHeroIconObjList = new List<InGameLeftUnitIconObj>();
	
	public Vector3 testPos = new Vector3(40f, 160f, -150f);	

	private Vector3 unitIconPos;
	private Vector3 leftUnitIconPos;
	
	
	/// <summary>
	/// Stops at the first left icon whose unit's netUnitKey equals _raidIndex. The cast assumes the
	/// icons were built in a real-raid battle, where they come from the InGameRealRaidRightUnitIcon
	/// prefab.
	/// </summary>
	public void set_DamageRank(int _raidIndex, int _rank, int _damagePer)
	{
		for(int i=0; i<m_LeftHeroIconObjList.Count; i++)
		{
			if(m_LeftHeroIconObjList[i] != null && m_LeftHeroIconObjList[i].con != null)
			{
				if(m_LeftHeroIconObjList[i].con.netUnitKey == _raidIndex)
				{
					((InGameRealRaidRightUnitIcon)m_LeftHeroIconObjList[i]).set_DamageRank(_damagePer, _rank);
					break;
				}
			}
		}
	}	
	
	public void set_HeroIcon(List<ComponentController> _heroConList, bool _isInputOn)
	{
		// In a real raid the local player's unit goes first, then every other unit in input order;
		// otherwise all non-tower units are added.
		if(BattleManager.instance.battleState == BattleState.InitRealRaidBattle)
		{
			for(int i=0; i<_heroConList.Count; i++)
			{
				if(_heroConList[i].netUnitKey == RaidManager.instance.MyUnitIndex)
				{
					m_HeroConList.Add(_heroConList[i]);
					break;
				}
			}
			for(int j=0; j<_heroConList.Count; j++)
			{
				if(_heroConList[j].netUnitKey != RaidManager.instance.MyUnitIndex)
				{
					m_HeroConList.Add (_heroConList[j]);
				}
			}
		}
		else
		{
			for(int i=0; i<_heroConList.Count; i++)
			{
				if(!_heroConList[i].isTowerUnit)
				{
					m_HeroConList.Add (_heroConList[i]);
				}
			}
		}

		bool isTimeTower = false;
		WorldTableData pWorldTable = null;
		// The tribe debuff applies only with input on, outside the Evdafen battle states, in a
		// TimeTower stage whose world tribe is not None.
		if(_isInputOn && 
			Main.instance.mainState != MainState.EvdafenBattle && Main.instance.mainState != MainState.LoadEvdafenBattle &&
			GameData.SelectStage != null && GameData.SelectStage.dungeonType == DungeonType.TimeTower)
		{
			pWorldTable = TableDataManager.instance.get_WorldTableData(GameData.SelectStage.worldIndex);
			isTimeTower = pWorldTable.tribeType != TribeType.None;
		}

		Object objLoad = Resources.Load("UI_RH/InGameUI/InGameBotUnitIconObj");
		Object objLeftLoad = Resources.Load(BattleManager.instance.battleState == BattleState.InitRealRaidBattle?  "UI_RH/InGameUI/InGameRealRaidRightUnitIconObj" : "UI_RH/InGameUI/InGameLeftUnitIconObj");
		GameObject unitObj;
		// Walks the controllers from last to first but positions each icon by its index i, so the
		// on-screen order follows the controller list while the icon lists hold it reversed.
		for(int i= m_HeroConList.Count -1; i >= 0 ; i--)
		{
			bool isCreate = true;
			if(BattleManager.instance.battleState == BattleState.InitRealRaidBattle && m_HeroConList[i].get_RaidAIType() != RaidAIType.My)
			{
				isCreate = false;
			}

			InGameBotUnitIconObj unitIconObjSc = null;
			if(isCreate)
			{
				unitObj = (GameObject)Instantiate(objLoad) as GameObject;
				unitObj.name += i;
				unitObj.transform.parent = m_HeroIconObjTr[2];
				unitObj.transform.localScale = DefineClass.g0_8Vectro;
				unitObj.transform.localPosition = get_IconLocalPos(i);
				unitIconObjSc = unitObj.GetComponent<InGameBotUnitIconObj>();
				unitIconObjSc.set_InGameUnitIcon(m_HeroConList[i] ,showSkillInfo, _isInputOn);
			}

			// A null is added when no bottom icon was created, so the bottom and left lists give
			// the same unit the same index; update_Hp and set_selectHero rely on this.
			m_HeroIconObjList.Add(unitIconObjSc);
			
			unitObj = (GameObject)Instantiate(objLeftLoad) as GameObject;
			unitObj.name += i;
			unitObj.transform.parent = m_lefrHeroIconTr;
			unitObj.transform.localScale = DefineClass.g0_8Vectro;
			unitObj.transform.localPosition = get_LeftIconLocalPos(i);
			
			InGameLeftUnitIconObj unitLeftIconObjSc ;
			if(BattleManager.instance.battleState == BattleState.InitRealRaidBattle)
			{
				var leftIconObj = unitObj.GetComponent<InGameRealRaidRightUnitIcon>();
				leftIconObj.set_Init(RaidManager.instance.RoomUser[m_HeroConList[i].netUnitKey].NickName, i+1);
				unitLeftIconObjSc = leftIconObj as InGameLeftUnitIconObj;
				
			}
			else
			{
				unitLeftIconObjSc = unitObj.GetComponent<InGameLeftUnitIconObj>();
			}

			unitLeftIconObjSc.set_InGameUnitIcon(m_HeroConList[i], _isInputOn);


			if(isTimeTower)
			{
				// The debuff shows when the unit's tribe differs from the world's tribe.
				unitLeftIconObjSc.showTribeDebuff(pWorldTable.tribeType != m_HeroConList[i].get_UnitTable().tribeType);
			}
			else
			{
				//타임타나 아니면 그냥 껏 
				unitLeftIconObjSc.showTribeDebuff(false);
			}

			m_LeftHeroIconObjList.Add(unitLeftIconObjSc);
		}
	}


	/// <summary>
	/// Appends one unit without real-raid handling. It always uses the plain left-icon prefab and
	/// places both icons at the slot of the new last controller, so with three controllers the
	/// bottom icon sits at x = -200.
	/// </summary>
	public void add_HeroIcon(ComponentController _heroCon, bool _isInputOn)
	{
		m_HeroConList.Add(_heroCon);
		
		Object objLoad = Resources.Load ("UI_RH/InGameUI/InGameBotUnitIconObj");
		Object objLeftLoad = Resources.Load ("UI_RH/InGameUI/InGameLeftUnitIconObj");



		GameObject unitObj = (GameObject)Instantiate(objLoad) as GameObject;
		unitObj.transform.parent = m_HeroIconObjTr[2];
		unitObj.transform.localScale = DefineClass.g0_8Vectro;
		unitObj.transform.localPosition = get_IconLocalPos(m_HeroConList.Count - 1);
		
		var unitIconObjSc = unitObj.GetComponent<InGameBotUnitIconObj>();
		unitIconObjSc.set_InGameUnitIcon(_heroCon, showSkillInfo, _isInputOn);
		
		m_HeroIconObjList.Add(unitIconObjSc);
		
		
		unitObj = (GameObject)Instantiate(objLeftLoad) as GameObject;
		unitObj.transform.parent = m_lefrHeroIconTr;
		unitObj.transform.localScale = DefineClass.g0_8Vectro;
		unitObj.transform.localPosition = get_LeftIconLocalPos(m_HeroConList.Count - 1);
		
		var unitLeftIconObjSc = unitObj.GetComponent<InGameLeftUnitIconObj>();
		unitLeftIconObjSc.set_InGameUnitIcon(_heroCon, _isInputOn);
		
		m_LeftHeroIconObjList.Add(unitLeftIconObjSc);
		
	}
	
	/// <summary>
	/// Null bottom entries are skipped, while every left entry is released and destroyed. Afterward
	/// the controller and left-icon lists are null, so this must be the last icon call on this
	/// instance.
	/// </summary>
	public void remove_HeroIcon()
	{
		for(int i = 0; i < m_HeroIconObjList.Count; ++i )
		{
			if(m_HeroIconObjList[i] != null)
			{
				m_HeroIconObjList[i].Release();
				
				Destroy(m_HeroIconObjList[i].gameObject);
			}
		}

		for(int i=0; i<m_LeftHeroIconObjList.Count; i++)
		{
			m_LeftHeroIconObjList[i].Release();
			Destroy (m_LeftHeroIconObjList[i].gameObject);
		}
		
		
		m_HeroIconObjList.Clear();
		m_HeroConList = null;
		
		m_LeftHeroIconObjList.Clear();
		m_LeftHeroIconObjList = null;
	}

	public void update_Hp(float _hp, ComponentController _con)
	{
		for(int i=0; i<m_LeftHeroIconObjList.Count; i++)
		{
			if(m_LeftHeroIconObjList[i].con == _con)
			{
				// The left icon reports whether HP reached zero, and the bottom icon at the same
				// index takes that as its death state; every match is updated, not only the first.
				bool isHpZero = m_LeftHeroIconObjList[i].update_Hp(_hp);
				if(m_HeroIconObjList[i] != null)
				{
					m_HeroIconObjList[i].set_Die(isHpZero);
				}
			}
		}
	}
	

	public void skillCoolTimeEvent(ComponentController _pCon)
	{
		for(int i=0; i<m_HeroIconObjList.Count; i++)
		{
			if(m_HeroIconObjList[i] == null)
			{
				continue;
			}
			if(m_HeroIconObjList[i].con == _pCon)
			{
				m_HeroIconObjList[i].skillCoolTimeEvent();
			}
		}
	}

    /// <summary>
    /// Only x is written to the reused field, so y and z stay zero; index 2 gives x = -200.
    /// </summary>
    private Vector3 get_IconLocalPos(int _index)
    {
        unitIconPos.x = (_index*-100);
        return unitIconPos;
    }


    private Vector3 get_LeftIconLocalPos(int _index)
    {
		// In a real raid, rows are 72 apart with an extra 16 below the first row: index 1 gives y
		// = -88 and index 2 gives -160. Otherwise rows are 70 apart.
		if(BattleManager.instance.battleState == BattleState.InitRealRaidBattle)
		{
			leftUnitIconPos.y = (_index * -72);

			if(_index != 0)
			{
				leftUnitIconPos.y -= 16f;
			}
		}
		else
		{
        	leftUnitIconPos.y = (_index*-70);
		}

        return leftUnitIconPos;
    }

	public Vector3 get_UnitIconPos(ComponentController _pCon)
	{
		for(int i=0; i<m_HeroIconObjList.Count; i++)
		{
			// Skips the null entries left for other players in a real raid.
			if(m_HeroIconObjList[i] != null && m_HeroIconObjList[i].con == _pCon)
			{
				return m_HeroIconObjList[i].transform.position;
			}
		}

		return m_HeroIconObjTr[2].position;		
	}

	public void set_SkillCondiFailActive(bool _bActive, ComponentController _con)
	{
		for(int i=0; i<m_HeroIconObjList.Count; i++)
		{
			if(m_HeroIconObjList[i] == null)
			{
				continue;
			}
			if(m_HeroIconObjList[i].con == _con)
			{
				m_HeroIconObjList[i].active_Condifail(_bActive);
				break;
			}
		}
	}
	
	public void set_selectHero(ComponentController _pCon)
	{
		for(int i=0; i<m_HeroIconObjList.Count; i++)
		{
			if(m_HeroIconObjList[i] != null)
			{
				m_HeroIconObjList[i].set_selectHero(_pCon);
			}
			// Left icons are read without a null check and by the bottom list's index, so both
			// lists must have the same length.
			m_LeftHeroIconObjList[i].set_selectHero(_pCon);
		}
	}

	private void showSkillInfo(bool _on, ComponentController con)
	{
		if(m_SkillInfoBack != null)
		{
            m_SkillInfoBack.gameObject.SetActive(_on);


			if(_on)
			{
				// The tooltip describes the unit's first skill at the first entry of its skill
				// level array. The back plate is 400 wide and 80 taller than the text, and it sits
				// at the unit's bottom icon offset by testPos.
				var skillT = TableDataManager.instance.get_SkillTableData(con.get_UnitTable().aSkill[0]);
				
				var skillLevel = (int)con.get_UnitData().skillLevelArr[0];
				m_SkillInfoName.text = string.Format(TextData.StatInfoText[2], skillT.skillName, skillLevel);
				m_SkillInfoSub.text = skillT.get_InfoText(skillLevel, 0);
				m_SkillInfoBack.dimensions = new Vector2(400, m_SkillInfoSub.GetHeightSize() + 80);
				
				m_SkillInfoBack.transform.position = get_UnitIconPos(con) + testPos;
			}
		}
	}

}
