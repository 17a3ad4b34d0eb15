/*
 * Runs the guild boss raid entry screen, where the party and a tap skill are picked before the
 * raid starts. BringIn builds the screen once and afterwards only refreshes the tap slots and the
 * remaining entry count. Unit list icons call set_InOutPartyUnit and party icons call
 * set_OutPartyUnit; both end in set_PartyData, which moves the party into fixed slots and rebuilds
 * partyUnitTableList, the combo icons and total power. The start button checks the party and the
 * entry count, then sends the raid start request, and the reply switches the game to the raid
 * battle load state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_BossRaidEnterRH: UIBase
{
	private int			m_nStageIndex;
	private GuildRaidData	m_pRaidData;
	public tk2dSprite	m_bossIcon;
	private string		m_sImgName;
	/// <summary>
	/// Sprite ID of the loaded boss icon (boss asset ID divided by 10); set_StageData reloads the
	/// icon only when the new ID differs from this one.
	/// </summary>
	private int			iconSpriteID;
	/// <summary>
	/// Entries left for the raid, copied from GuildRaidData.RaidEnterCnt; StageStartUI blocks the
	/// start when it is zero or less.
	/// </summary>
	private int			m_nLeftCount;

	private StageTableData	m_StageData;
	public TextMesh			m_StageTitle;
	public TextMesh			m_EnterCountText;

	private TapEquipWindow_RH	m_TapEquipWindow_RH;
	public GameObject			m_pTapEquipObj;
	public Transform			m_tapEquipWinTrans;
	/// <summary>
	/// Tap skill index read at the first BringIn; StageStart writes GameData.battleTapSkillIDX to
	/// PlayerPrefs only if it differs from this.
	/// </summary>
	private int					m_nStartSelectTapSkillIDX;

	// job btn
	public tk2dUIItem[]		m_aTypeBtn;
	public tk2dSlicedSprite[] m_aSp_TypeBtn;
	public tk2dSprite[]		m_aSP_TypeText;

	// rarity
	public List<Unit_IconObj>	m_aUnitList;
	public GameObject			m_UnitIconPrefab;

	// Position
	public Transform	m_List;
	public tk2dUIScrollableArea m_Scroll;

	/// <summary>
	/// Unit list grid: x = START_X + column * TERM and y = START_Y - row * TERM, with five columns
	/// per row.
	/// </summary>
	private float	START_X	= -240f;
	private float	START_Y	= 130f;
	private float	TERM	= 119f;

	// select
	private JobType		m_CurrentType;
	/// <summary>
	/// Party icons currently placed; set_PartyData sorts this list and reparents each icon under
	/// its m_aPartyTr slot.
	/// </summary>
	public List<Unit_IconObj>	m_aPartyList;

	// position
	private int[,]		UnitPartyPositionIndex = new int[5, 5]{	{0,0,0,0,0}, 
		{1,0,0,0,0},
		{1,0,2,0,0}, 
		{2,1,3,0,0}, 
		{2,1,3,0,4}, 
	};
	public TextMesh		m_PartyPowerTitle;
	public TextMesh		m_PartyPower;
	public Transform[]	m_aPartyTr;

	/// <summary>
	/// Party table IDs in slot order (list index = m_aPartyTr slot), rebuilt by set_PartyData and
	/// handed to GameData and UserMain when the stage starts.
	/// </summary>
	public List<int>	m_PartyUnitTableList;
	public List<int>	partyUnitTableList
	{
		get { return m_PartyUnitTableList; }
		set { m_PartyUnitTableList = value; }
	}

	// team combie
	public tk2dSprite[]	m_aCombieIcon;

	//========================
	// button go battle
	public tk2dUIItem	m_StageStart;
	public tk2dUIItem	m_BtnOut;
	
	public int	stageIndex
	{
		get
		{
			return m_nStageIndex;
		}
		set
		{
			m_nStageIndex = value;
		}
	}

	public tk2dUIItem	m_unitCombieBtn;
	public tk2dUIItem	m_combieInfoBtn;
	public Transform	m_combieInfoTrans;
	private PartyCombieInfo	m_combieInfoObj;

	void Start()
	{
		for(int i = 0; i < m_aTypeBtn.Length; ++i)
		{
			m_aTypeBtn[i].OnClickUIItem += click_TypeBtn;
		}
		m_StageStart.OnClick		+= StageStartUI;
		m_unitCombieBtn.OnClick		+= TouchUnitCombie;
		m_combieInfoBtn.OnDown		+= TouchDownCombieInfo;
		m_combieInfoBtn.OnUp		+= TouchUpCombieInfo;

		m_BtnOut.OnClick			+= TouchBtnOutUI;
		reset_CombieBtn();
	}

	void reset_CombieBtn()
	{
		// The combo buttons are shown only while the party has at least one member.
		m_unitCombieBtn.gameObject.SetActive(m_aPartyList.Count > 0);
		m_combieInfoBtn.gameObject.SetActive(m_aPartyList.Count > 0);
	}

	/// <summary>
	/// Callback from the tap equip window; the chosen index goes straight into
	/// GameData.battleTapSkillIDX, which StageStart later compares with m_nStartSelectTapSkillIDX.
	/// </summary>
	public void TapSlotChangeDel(int _nIDX)
	{
		GameData.battleTapSkillIDX = _nIDX;
	}

	Vector3	m_typeBtnPos;

	public override void	BringIn()
	{
		base.BringIn();
		
		UIManager.instance.hide_TopUI(false);
		
		// Raid data is read again on every BringIn, so the entry count follows the latest
		// GuildManager state.
		m_pRaidData = GuildManager.instance.guildRaidData;
		
		if(!m_bInit)
		{
			m_bInit = true;
			
			// The list starts with the show-all filter.
			m_CurrentType = JobType.Max;
			
			// set tap equip
			if(m_TapEquipWindow_RH == null)
			{
				GameObject tapEquipWin = Instantiate(m_pTapEquipObj) as GameObject;
				tapEquipWin.transform.parent = m_tapEquipWinTrans;
				tapEquipWin.transform.localPosition = Vector3.zero;
				
				m_TapEquipWindow_RH = tapEquipWin.GetComponent<TapEquipWindow_RH>();
			}
			m_TapEquipWindow_RH.set_TapEquipWindow(true, GameData.battleTapSkillIDX, TapSlotChangeDel);
			m_TapEquipWindow_RH.updateSlotListItem();
			m_nStartSelectTapSkillIDX = GameData.battleTapSkillIDX;

			// Order matters: set_StageData sets stageIndex and m_StageData, which load_PartyData
			// uses, and set_UnitList must fill m_aUnitList before load_PartyData marks selected
			// icons or fills a tutorial party from it.
			set_StageData();
			set_UnitList();
			set_TypeBtn();
			
			load_PartyData();
			set_PartyData();
		}
		else
		{
			// Later BringIns keep the built lists and party and refresh only the tap slots.
			m_TapEquipWindow_RH.updateSlotListItem();
		}
		
		set_LimitEnterText();
	}
	
	/// <summary>
	/// Reads the entry count again, so both the label and the start check follow the latest raid
	/// data; refreshValue calls this too.
	/// </summary>
	void	set_LimitEnterText()
	{
		// get leftCount
		m_nLeftCount = m_pRaidData.RaidEnterCnt;
		
		m_EnterCountText.text = TextData.FormatText( TextData.StatInfoText[9], m_nLeftCount, DefineClass.MAX_BossRaidNUM );
	}

	public override void	refreshValue()
	{
		base.refreshValue();
		
		set_LimitEnterText();
	}

	/// <summary>
	/// Releases the boss icon asset, the combo info panel and every unit and party icon, walking
	/// each list from its end.
	/// </summary>
	public override void    backPopUp()
	{
		base.backPopUp();
		
		// sprite release
		if(!string.IsNullOrEmpty(m_sImgName))
		{
			AssetManager.instance.ReleaseAsset(m_sImgName);
		}
		
		if(m_combieInfoObj != null)
		{
			m_combieInfoObj.Release();
		}

		// releaseList
		for(int i = m_aUnitList.Count - 1; i >= 0; --i)
		{
			m_aUnitList[i].Release();
		}
		
		for(int i = m_aPartyList.Count - 1; i >= 0; --i)
		{
			m_aPartyList[i].Release();
		}
	}
	
	void	set_StageData()
	{
		// The stage comes from GameData.SelectStage; its index also keys the guild raid table that
		// names the boss.
		stageIndex	= GameData.SelectStage.stageIndex;
		m_StageData	= TableDataManager.instance.get_StageTableData(stageIndex);

		m_StageTitle.text = m_StageData.stageName;
		
		// get leftCount
		m_nLeftCount = m_pRaidData.RaidEnterCnt;
		
		m_EnterCountText.text = TextData.FormatText( TextData.StatInfoText[9], m_nLeftCount, DefineClass.MAX_BossRaidNUM );
		
		// boss icon
		GuildRaidTableData	raidTableData = TableDataManager.instance.get_GuildRaidTableData(m_StageData.stageIndex);
		UnitTableData unitData		= TableDataManager.instance.get_UnitTable(raidTableData.BossMonIdx);
		
		// Integer division, e.g. asset ID 1234 gives sprite ID 123.
		int	nImgID = unitData.assetID / 10;
		
		// Only a changed ID triggers a reload, so reopening with the same boss keeps the loaded
		// collection.
		if(nImgID != iconSpriteID)
		{
			iconSpriteID = nImgID;
			// sprite release
			if(!string.IsNullOrEmpty(m_sImgName))
			{
				AssetManager.instance.ReleaseAsset(m_sImgName);
			}
			
			// set icon
			m_bossIcon.gameObject.SetActive(false);

			// The returned name is kept so backPopUp and the next reload can release this asset.
			m_sImgName		= AssetManager.instance.LoadBossIconSpriteCollection(new assetLoadCompleteDel(imageLoadComDel));
		}
	}
	
	/// <summary>
	/// Load callback: shows the icon and sets the sprite named by the string form of iconSpriteID
	/// from the loaded collection.
	/// </summary>
	void	imageLoadComDel(string _imgName)
	{
		m_bossIcon.gameObject.SetActive(true);
		
		AssetManager.instance.setAssetSprite(_imgName, m_bossIcon, iconSpriteID.ToString());
	}
	
	// --------------------------------------------------------------------
	// unit list
	// --------------------------------------------------------------------
	Vector3		get_Position( MoneyType _type, int _cnt ) {
		
		float	a;	// start position
		float	b;	// distance
		
		if(_type == MoneyType.Mon) {	a = -160.0f;	b = 85.0f;	}
		else {	a = -155.0f;	b = 95.0f;	}
		
		// Positions step linearly from the start, e.g. MoneyType.Mon with _cnt 2 gives x = -160 +
		// 85 * 2 = 10.
		float	x = a + b * _cnt;
		
		return	new Vector3(x, 0.0f, -10.0f);
	}

	/// <summary>
	/// Makes an icon for each owned unit, skipping null entries and units with upgradeNum 0, then
	/// lays the list out.
	/// </summary>
	void	set_UnitList()
	{
		Dictionary<int,UnitData>.Enumerator iter = UserMain.instance.get_UnitDataDic.GetEnumerator();
		while ( iter.MoveNext() )
		{
			if( iter.Current.Value == null ) continue;

			if(iter.Current.Value.upgradeNum == 0)	continue;

			make_UnitIcon( iter.Current.Value );
		}

		//정렬
		sort_UnitList();
	}
	
	void	make_UnitIcon( UnitData _data )
	{
		// Icons go under m_List; their tap callback set_InOutPartyUnit adds the unit to the party
		// or removes it.
		GameObject	IconObj		= Instantiate(m_UnitIconPrefab) as GameObject;
		Transform	tr			= IconObj.transform;
		tr.parent				= m_List;
		tr.localScale			= Vector3.one;
		
		Unit_IconObj	BtnObj	= IconObj.GetComponent<Unit_IconObj>();
		BtnObj.set_UnitData(_data, set_InOutPartyUnit);
		
		m_aUnitList.Add(BtnObj);
	}
	
	/// <summary>
	/// Button i shows the On sprite when i equals (int)m_CurrentType; the list is laid out again
	/// afterwards so the filter takes effect.
	/// </summary>
	void	set_TypeBtn()
	{
		bool bSelect	= false;
		string	sSpriteData	= null;
		string	spriteName	= null;
		for(int i = 0; i < m_aTypeBtn.Length; ++i)
		{
			bSelect		= i == (int)m_CurrentType;
			spriteName	= bSelect ? TextData.CommonButton_eOn : TextData.CommonButton_eOff;
			sSpriteData	= TextData.getSpriteName(TextData.ButtonText_JobTypeOn, i);

			m_aSp_TypeBtn[i].SetSprite(spriteName);
			m_aSP_TypeText[i].SetSprite(sSpriteData);
		}
		sort_UnitList();
	}

	void click_TypeBtn(tk2dUIItem _typeBtn)
	{
		// Buttons 0 to 2 map to Tanker, Dealer and Supporter; button 3 and any other item map to
		// JobType.Max, the show-all filter.
		JobType getType = JobType.Max;
		if(_typeBtn == m_aTypeBtn[0])	getType = JobType.Tanker;
		else if(_typeBtn == m_aTypeBtn[1])	getType = JobType.Dealer;
		else if(_typeBtn == m_aTypeBtn[2])	getType = JobType.Supporter;
		else if(_typeBtn == m_aTypeBtn[3])	getType = JobType.Max;
		
		// Clicking the active filter again redraws nothing.
		if(getType == m_CurrentType)	return;
		
		m_CurrentType = getType;
		
		set_TypeBtn();
	}


	//==================================================

	int			get_EliteResetGobell(int _nStgIDX)
	{
		// Returns what the RsElCnt shop table gives through get_ResetNum for the user's reset
		// count on that stage.
		return TableDataManager.instance.get_ShopTableData(ShopType.RsElCnt).get_ResetNum( UserMain.instance.EliteStgResetCnt(_nStgIDX) );
	}
	
	
	/// <summary>
	/// Checks run in order: empty party, no entries left, then a confirmation popup when the player
	/// owns at least five units, no tutorial is playing and the party has fewer than five members.
	/// </summary>
	void	StageStartUI()
	{
		// check empty
		if(partyUnitTableList.Count <= 0)
		{
			PopUpManager.instance.addTimePopDialog( TextData.StageUIText[8] );
			return;
		}

		// check stage enter count
		if(m_nLeftCount <= 0)
		{
			PopUpManager.instance.addTimePopDialog( TextData.StageUIText[26] );
			return;
		}

		// set up
		if(UserMain.instance.get_UnitCount() >= 5 && !TutoManager.instance.IsPlay && partyUnitTableList.Count < 5)
		{
			// Choice popup; receiveStartResult starts the stage only on Yes.
			PopupData	_data = new PopupData(PopupType.Choise, string.Empty, TextData.StageUIText[44], receiveStartResult);
			PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _data);
		}
		else
		{
			StageStart();
		}
	}
	
	void	receiveStartResult(PopResult _res, System.Object _param)
	{
		if( _res == PopResult.Yes )
		{
			StageStart();
		}
	}
	
	void	StageStart()
	{
		// convert table
		int[]	pTableID = new int[partyUnitTableList.Count];
		for(int i = 0; i < partyUnitTableList.Count; ++i)
		{
			pTableID[i]	= partyUnitTableList[i];
		}
		
		// The tap slot goes to PlayerPrefs under the user's save key only when it changed since
		// the first BringIn.
		if(m_nStartSelectTapSkillIDX != GameData.battleTapSkillIDX)
		{
			PlayerPrefs.SetInt(UserMain.instance.SaveTapSlotName, GameData.battleTapSkillIDX);
		}
		// The slot-ordered party goes to GameData for the battle and to UserMain under this
		// dungeon type and stage, which is where load_PartyData reads it back.
		GameData.battlePartyList              = partyUnitTableList;
		
		// set stage info
		UserMain.instance.set_PartyInfo(m_StageData.dungeonType, m_StageData.stageIndex, partyUnitTableList);
		
		// send stage start info
		NetManager.instance.Send_GuildRaidStart(m_StageData.stageIndex, receive_StageStart);
	}
	
	/// <summary>
	/// Server reply to the raid start: stores the new entry count and boss HP, calls save_UI before
	/// release_AllUI, loads the boss stage data and switches Main to LoadRaidBattle.
	/// </summary>
	void    receive_StageStart(Dictionary<string, System.Object> _pData)
	{
		// set stage info
		GuildManager.instance.set_GuildRaidData(	JsonDecode.toInt(JsonKey.RaidEnterCnt, _pData),
		                                       	JsonDecode.toInt(JsonKey.BossHp, _pData));
		
		// save
		UIManager.instance.save_UI();
		
		// load data
		Dictionary<string, System.Object> pStgData = JsonDecode.toDic(JsonKey.RaidBoss, _pData);
		// The boss stage data comes from the RaidBoss object of the same reply.
		StageManager.instance.load_BossStageData(pStgData);
		
		UIManager.instance.showLoading(true);
		UIManager.instance.hide_BotBtn(true);
		
		// Release UI
		UIManager.instance.release_AllUI();
		
		// state change
		Main.instance.set_State(MainState.LoadRaidBattle);
		
		//third party
		ThirdPartyManager.instance.setDungeonBattlestart(m_StageData);
	}
	
	/// <summary>
	/// Restores the saved party for this dungeon type and stage and drops table IDs the user no
	/// longer owns; walking backward keeps RemoveAt from skipping entries.
	/// </summary>
	void	load_PartyData()
	{
		partyUnitTableList 	= UserMain.instance.get_PartyInfo(m_StageData.dungeonType, m_StageData.stageIndex);
		
		for(int i = partyUnitTableList.Count - 1; i >= 0; --i)
		{
			if(UserMain.instance.get_UnitData( partyUnitTableList[i] ) == null)
			{
				partyUnitTableList.RemoveAt(i);
			}
		}
		
		// tutorial setting
		if(TutoManager.instance.IsPlay && stageIndex != 65)
		{
			// In a tutorial on any stage other than 65, a party holding no IDs or only zero IDs is
			// replaced by the first five icons of the sorted unit list, or fewer if fewer exist.
			bool	bEmpty = true;
			for(int i = 0; i < partyUnitTableList.Count; ++i)
			{
				if(partyUnitTableList[i] != 0)
				{
					bEmpty = false;
					break;
				}
			}
			
			if(bEmpty)
			{
				partyUnitTableList.Clear();
				
				for(int i = 0; i < 5; ++i)
				{
					if(i < m_aUnitList.Count)
					{
						partyUnitTableList.Add(m_aUnitList[i].tableID);
					}
				}
			}
		}
		
		// set Icon
		for(int i = 0; i < partyUnitTableList.Count; ++i)
		{
			// Party icon i goes under slot m_aPartyTr[i] for now; set_PartyData then moves it to
			// its final slot.
			make_PartyIcon( UserMain.instance.get_UnitData( partyUnitTableList[i] ), m_aPartyTr[i] );
		}
		// check select
		for(int i = 0; i < m_aUnitList.Count; ++i)
		{
			// Matching unit list icons are marked selected, so tapping one of them removes that
			// unit.
			if(partyUnitTableList.Contains(m_aUnitList[i].tableID))
				m_aUnitList[i].set_CheckSelect(true);
		}
	}
	
	void	set_PartyData()
	{
		// The Index comparer fixes the order in which each party size fills its slots.
		m_aPartyList.Sort( new UnitIconCompare(SortType.Index).Compare );
		
		// clear
		partyUnitTableList.Clear();
		// Slot-indexed buffer of table IDs; it becomes partyUnitTableList once every icon is
		// placed.
		int[]	nTableID = new int[m_aPartyList.Count];
		
		List<int>	combieList = new List<int>();
		
		int			idx = 0;
		
		int			nPower = 0;
		
		for(int i = 0 ; i < m_aPartyList.Count; ++i)
		{
			// UnitPartyPositionIndex[size - 1, i] gives the slot for the i-th sorted icon. With
			// three members the row is {1,0,2}: icon 0 goes to slot 1, icon 1 to slot 0 and icon 2
			// to slot 2, so partyUnitTableList becomes [icon 1, icon 0, icon 2].
			idx = UnitPartyPositionIndex[m_aPartyList.Count - 1, i];
			
			// set new parent
			Transform	tr		= m_aPartyList[i].transform;
			tr.parent			= m_aPartyTr[idx].transform;
			tr.localScale		= Vector3.one;
			tr.localPosition	= DefineClass.gUIZFrontPos;
			
			nTableID[idx]		= m_aPartyList[i].m_Data.unitTableID;
			
			// The combo list follows the sorted order, not the slot order.
			combieList.Add(m_aPartyList[i].m_Data.unitTableID);
		}
		
		reset_CombieBtn();
		UserMain.instance.setPartyCombieData(combieList);
		
		bool bPunch = false;
		for(int i = 0; i < m_aCombieIcon.Length; ++i)
		{
			// bPunch is true only for an icon that was hidden and now becomes visible, so only
			// newly formed combos get the punch-scale animation.
			bPunch = i < UserMain.instance.partyCombieList.Count && !m_aCombieIcon[i].gameObject.activeSelf;
			m_aCombieIcon[i].gameObject.SetActive(i < UserMain.instance.partyCombieList.Count);
			
			if(i < UserMain.instance.partyCombieList.Count)
			{
				// The icon sprite is chosen by the combo's statType.
				m_aCombieIcon[i].SetSprite(TextData.getSpriteName(TextData.CombieIcon, (int)(TableDataManager.instance.get_PartyCombieData(UserMain.instance.partyCombieList[i]).statType)));
				
				if(bPunch)
				{
					PunchScale.Do(m_aCombieIcon[i].gameObject, DefineClass.gJJumOVector, 0.5f, 0f);
				}
			}
		}
		
		for(int i = 0; i < nTableID.Length; ++i)
		{
			partyUnitTableList.Add(nTableID[i]);
			// Power sums each unit's power plus its combo battle point, e.g. units with 1000 + 50
			// and 800 + 0 give 1850.
			nPower += (UserMain.instance.get_UnitData(nTableID[i]).power + UserMain.instance.get_UnitData(nTableID[i]).get_UnitCombieBattlePoint());
		}
		
		m_PartyPowerTitle.text  = TextData.StageUIText[3];
		m_PartyPower.text		= nPower.ToString();
	}

	/// <summary>
	/// Tap callback of the unit list icons. The unit to add or remove is read from
	/// GameData.SelectedUnit, not from _obj; an added unit goes to the next free slot
	/// m_aPartyTr[count], and a sixth unit is refused with a popup.
	/// </summary>
	public void	set_InOutPartyUnit( Unit_IconObj _obj )
	{
		// out party
		if(_obj.m_bIsSelect)		{	set_OutPartyUnit();							}
		// in party
		else if(m_aPartyList.Count < 5)
		{
			_obj.set_CheckSelect(!_obj.m_bIsSelect);
			make_PartyIcon( GameData.SelectedUnit, m_aPartyTr[m_aPartyList.Count] );
		}
		// party is full
		else
		{
			PopUpManager.instance.addTimePopDialog( TextData.StageUIText[4] );
		}
		
		// set party value
		set_PartyData();
	}

	/// <summary>
	/// Also given to party icons as their callback. Finds the party icon with the selected unit's
	/// table ID, clears the matching unit list mark, then releases, destroys and removes that icon;
	/// break ends the loop right after the list changes.
	/// </summary>
	void	set_OutPartyUnit()
	{
		for(int i = 0; i < m_aPartyList.Count; ++i)
		{
			if(m_aPartyList[i].m_Data.unitTableID == GameData.SelectedUnit.unitTableID)
			{
				for(int j = 0; j < m_aUnitList.Count; ++j)
				{
					if(m_aPartyList[i].m_Data.unitTableID == m_aUnitList[j].m_Data.unitTableID)
					{
						// check select
						m_aUnitList[j].set_CheckSelect(false);
					}
				}
				
				m_aPartyList[i].Release();
				Destroy(m_aPartyList[i].gameObject);
				m_aPartyList.Remove(m_aPartyList[i]);
				break;
			}
		}
		
		set_PartyData();
	}

	void	make_PartyIcon( UnitData _data, Transform _tr )
	{
		// Created at the origin, then parented under the slot; tapping the new icon removes the
		// unit through set_OutPartyUnit.
		GameObject		obj		= Instantiate(m_UnitIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Unit_IconObj	comp	= obj.GetComponent<Unit_IconObj>();

		comp.transform.parent		= _tr;
		comp.transform.localScale	= Vector3.one;
		comp.set_UnitData( _data, set_OutPartyUnit);

		m_aPartyList.Add(comp);
	}
	
	void	sort_UnitList()
	{
		// Every icon is first hidden and parked at x = -500, so icons filtered out stay hidden
		// after the layout.
		for(int i = m_aUnitList.Count - 1; i >= 0; --i)
		{
			m_aUnitList[i].transform.localPosition	= new Vector3(-500f, 0f, 0f);
			m_aUnitList[i].gameObject.SetActive(false);
		}
		
		m_aUnitList.Sort(new UnitIconCompare(SortType.Power).Compare);
		
		int	nX = 0;
		int nY = 0;
		for(int i = 0; i < m_aUnitList.Count; ++i)
		{
			if(m_aUnitList[i].m_Data.unitTableData.jobType == m_CurrentType || m_CurrentType == JobType.Max)
			{
				// Wraps after five columns, e.g. the 7th visible icon lands at column 1, row 1: x
				// = -240 + 119 = -121, y = 130 - 119 = 11.
				if(nX >= 5)	{	nX = 0;	nY++;	}
				
				m_aUnitList[i].transform.localPosition	= get_Position(nX++, nY);
				m_aUnitList[i].gameObject.SetActive(true);
			}
		}
		
		// Scroll length grows with the row count: two rows give 2 * 95.2 + 15 = 205.4; with no
		// visible icon nY stays 0 and the length is one row's, 110.2.
		m_Scroll.ContentLength = (nY + 1) * (TERM * 0.8f) + 15.0f;
	}
	
	Vector3 get_Position( int _wid, int _line )
	{
		float	x = START_X + _wid * TERM;
		float	y = START_Y - _line * TERM;
		return new Vector3(x, y, -10f);
	}
	
	void	TouchUnitCombie()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.UnitPartyCombieBookPopup, null);
	}

	void	TouchDownCombieInfo()
	{
		// The info panel is loaded from Resources on the first press and kept; it is visible only
		// while the button is held, since TouchUpCombieInfo hides it.
		if(m_combieInfoObj == null)
		{
			GameObject obj	= Instantiate(Resources.Load("UI_RH/UnitUI/PartyCombieInfo")) as GameObject;
			
			obj.transform.parent 		=	m_combieInfoTrans;
			obj.transform.localPosition	=	Vector3.zero;
			
			m_combieInfoObj	= obj.GetComponent<PartyCombieInfo>();
		}
		m_combieInfoObj.gameObject.SetActive(true);
	}

	void	TouchUpCombieInfo()
	{
		m_combieInfoObj.gameObject.SetActive(false);
	}

	void	TouchBtnOutUI()
	{
		// Releases this UI through UIManager and brings in the next one.
		UIManager.instance.release_UI();
		UIManager.instance.BringIn_UI();
	}

}
