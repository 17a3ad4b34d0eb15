/*
 * Runs the unit detail screen. It shows the selected unit's 3D model, name, level, power,
 * equipment slots, upgrade-material slots and evolution progress, and it sends the upgrade,
 * evolution and equip-all-materials requests to the server. BringIn subscribes the button handlers
 * on its first call, rebuilds the icons and the tab when GameData.SelectedUnit differs from
 * m_UnitData, and then refreshValue re-syncs the display. Each server reply changes m_UnitData,
 * reuses the same set_ and refresh_ helpers, and plays effects. m_PreUnitStatData is captured
 * before every change so the stat differences can float up as scrolling text. Models load
 * asynchronously, and unitLoadComDel ignores any load whose name no longer matches
 * m_UnitAssetName.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_UnitMain : UIBase
{
	/// <summary>
	/// Each value indexes m_aTab, m_aBtn_Tab, m_aSp_Tab and m_aSp_TabText. Select_Tab casts a
	/// button's array position straight to this enum, so the inspector array order must match these
	/// values.
	/// </summary>
	enum UnitMainTabType : int
	{
		UnitStat = 0,
		UnitSkill,
		UnitPolishing,
		UnitCombie,
	};
	/// <summary>
	/// Reset to UnitStat whenever BringIn loads a different unit. setNextUnit keeps the current tab
	/// when stepping between units.
	/// </summary>
	private UnitMainTabType m_CurrentTab;

	[Header("-- Stat")][Space(5)]
	public tk2dUIItem m_PreUnitButton;
	public tk2dUIItem m_NextUnitButton;
	public UnitData m_UnitData;
	/// <summary>
	/// Stat snapshot taken before a change. get_StatList compares the current stats against it to
	/// build the lines passed to OptionTextScrollDel. refreshValue overwrites it on every call.
	/// </summary>
	private UnitStatData m_PreUnitStatData;

	/// <summary>
	/// One panel per tab. set_Tab keeps only the panel at m_CurrentTab active.
	/// </summary>
	public UI_UnitMainBase[] m_aTab = new UI_UnitMainBase[4];

	public TextLabel m_UnitName;
	public tk2dTextMesh m_unitLv;
	public tk2dSprite m_UnitPlusNum;
	public tk2dSprite m_UnitNameBack;
	public tk2dSprite m_UnitType;
	public Transform m_UnitMainBack;

	public tk2dUIItem[] m_aEquipment;
	public Transform[] m_aEquipTrBack;
	public tk2dSprite[] m_aEquipNullBack;
	public tk2dSprite[] m_aSp_Arrow;
	public List<Equipment_IconObj> m_EquipList;
	/// <summary>
	/// Per-slot effect objects spawned by set_EquipArrow. They are destroyed before any respawn or
	/// lock, so each slot holds at most one of each kind.
	/// </summary>
	private GameObject[] m_aEquipIconEffect = new GameObject[6];
	private GameObject[] m_aEquipGlowEffect = new GameObject[6];

	//유닛
	private GameObject m_UnitObj;
	/// <summary>
	/// Name of the model most recently requested. It is used to release the asset and to let
	/// unitLoadComDel drop callbacks for older requests.
	/// </summary>
	private string m_UnitAssetName;
	public Transform m_UnitTr;

	public tk2dUIItem m_TouchArea;
	public tk2dUIItem m_TouchUnitInfo;
	public tk2dUIItem m_TouchBoard;

	//진화할 때 자신의 주변에서 돌아가는 장식들
	public Transform m_uiStarEffTrans;
	public UnitStarGroundEffect m_unitStarGround;
	/// <summary>
	/// Created on the first set_UnitData call and reused afterwards. Later calls only update its
	/// star count.
	/// </summary>
	private UnitStarEffUI m_pUnitStarEff;

	public TextMesh m_bpText;
	/// <summary>
	/// Set true on touch down and cleared by touch_Update once the input counts as a drag. A
	/// release opens the big model popup only if it is still true.
	/// </summary>
	private bool m_bPopUp = false;
	/// <summary>
	/// Set just before set_UnitData after an upgrade or evolution so the next model that loads
	/// plays its pose animation. unitLoadComDel clears it.
	/// </summary>
	private bool _playPose = false;



	[Space(10)]
	[Header("-- Upgrade")]
	[Space(5)]
	public tk2dUIItem m_Btn_Upgrade;
	public tk2dUITweenItem m_Btn_UpgradeTw;
	public tk2dSlicedSprite m_Sp_Upgrade;
	public tk2dSprite m_Sp_UpgradeText;

	public tk2dUIItem[] m_aMaterial;
	public Transform[] m_aMatBack;
	public tk2dSprite[] m_aSp_MatPlus;
	public TextReSize[] m_aTxt_Equip;
	public List<Material_IconObj> m_MatList;
	private GameObject[] m_aMatIconEffect = new GameObject[6];
	private GameObject[] m_aMatGlowEffect = new GameObject[6];
	/// <summary>
	/// Texture IDs whose assets ReleaseMatList frees through TextData.TextureAssetPath.
	/// </summary>
	public List<int> m_MatNullBackTex;

	//Upgrade
	private bool m_bUnitUpgradeOn = false;



	[Space(10)]
	[Header("-- Evolution")]
	[Space(5)]
	public tk2dUIItem m_Btn_Evolution;
	public tk2dUITweenItem m_Btn_EvolutionTw;
	public tk2dSlicedSprite m_Sp_Evolution;
	public tk2dSprite m_Sp_EvolutionText;
	public tk2dUIProgressBar m_SoStoneBar;
	public tk2dUIItem m_Btn_Navigation;

	//Stat Info
	public tk2dSlicedSprite m_SoStoneBack;
	public TextMesh m_HaveSoStone;
	public GameObject m_EvolutionEnableEffect;


	[Space(10)]
	[Header("-- Tab Button")]
	public tk2dUIItem[] m_aBtn_Tab;
	public tk2dSlicedSprite[] m_aSp_Tab;
	public tk2dSprite[] m_aSp_TabText;

	public tk2dUIItem m_goInvenBtn;

	/// <summary>
	/// setNextUnit sets this so the following refreshValue passes false for _bRunEquipEff.
	/// refreshValue clears it right after use.
	/// </summary>
	private bool m_bTapRefresh = false;

	public tk2dUIItem m_Btn_AllEquip;
	/// <summary>
	/// Working copy of owned material counts, keyed by table ID. check_AllEquip and check_MatDepth
	/// draw it down as they assign materials, so one owned item is never counted for two slots.
	/// </summary>
	private Dictionary<int, int> allUseMatDic = new Dictionary<int, int>();
	/// <summary>
	/// Zero-based material slot indices that the equip-all chain will send, in send order.
	/// </summary>
	private List<int> allEquipSlotList = new List<int>();
	/// <summary>
	/// Gold total for combining the missing materials, as computed by the last check_AllEquip. The
	/// AllEquip popup shows it and AllEquipPopResult checks it against the player's gold.
	/// </summary>
	private int m_userAllPirce = 0;
	/// <summary>
	/// Position in allEquipSlotList of the next equip request.
	/// </summary>
	private int m_nNetSendIndex = 0;

	/// <summary>
	/// Slot animated by UpgradeEquipEffect, or -1 when no slot opened. EquipSlotArrow saves that
	/// slot's arrow visibility so EffectEndDel can restore it.
	/// </summary>
	private int OpenEquipSlot = 0;
	private bool EquipSlotArrow = false;
	private int m_nNormalFontSize = 25;
	private int m_nSmallFontSize = 20;
	/// <summary>
	/// Scroll texts from the last OptionTextScrollDel run. The next run destroys them before
	/// spawning new ones.
	/// </summary>
	private List<AutoScrollText> m_ScrollTextList = new List<AutoScrollText>();

	public UnitData unitdata
	{
		get{ return m_UnitData; }
	}

	public override void BringIn()
	{
		base.BringIn();

		// Subscriptions happen only while m_bInit is false, so repeated BringIn calls don't stack
		// duplicate handlers on the same buttons.
		if (m_bInit == false)
		{
			m_bInit = true;
			m_PreUnitButton.OnClickUIItem += setNextUnit;
			m_NextUnitButton.OnClickUIItem += setNextUnit;
			for (int i = 0; i < m_aBtn_Tab.Length; i = i + 1) {
				m_aBtn_Tab [i].OnClickUIItem += Select_Tab;
			}

			for (int i = 0; i < m_aMaterial.Length; i = i + 1) {
				m_aMaterial [i].OnClickUIItem += pop_MaterialWindow;
			}
			for (int i = 0; i < m_aEquipment.Length; i = i + 1) {
				m_aEquipment [i].OnClickUIItem += pop_EquipmentWindow;
			}

			m_Btn_Navigation.OnClick += Navigation;

			m_TouchArea.OnDown += touch_Down;
			m_TouchArea.OnRelease += touch_Up;

			m_Btn_Upgrade.OnClick += Upgrade;

			//Evolution
			m_Btn_Evolution.OnClick += Evolution;

			m_TouchUnitInfo.OnClick += Touch_UnitBigPop;

			m_TouchBoard.OnClick += Touch_UnitBoard;

			//전체 장비착용
			m_Btn_AllEquip.OnClick += AllEquip;

			m_goInvenBtn.OnClick += GoInvenUI;


			TutoManager.instance.BtnAdd (TUTO_BTN.UNIT_UPGRADE, m_Btn_Upgrade.gameObject); //재료상단
			TutoManager.instance.BtnAdd (TUTO_BTN.UNIT_STAT, m_aBtn_Tab [(int)UnitMainTabType.UnitSkill].gameObject);
			TutoManager.instance.BtnAdd (TUTO_BTN.UNIT_SKILL, m_aBtn_Tab [(int)UnitMainTabType.UnitPolishing].gameObject);
			TutoManager.instance.BtnAdd (TUTO_BTN.UNIT_ITEM, m_aBtn_Tab [(int)UnitMainTabType.UnitCombie].gameObject);
			TutoManager.instance.BtnAdd (TUTO_BTN.UNIT_EVOLUTION, m_Btn_Evolution.gameObject); //진화
		}

		// The top bar and bottom buttons are set on every show, before the early return below.
		UIManager.instance.SetTopUserKind (TopUIType.GoBell_Gold_WtBell);
		UIManager.instance.hide_BotBtn (true);

		// Icons and the tab are rebuilt when the selected unit changed or none are built yet;
		// otherwise the existing icons are just refreshed below.
		if (m_UnitData != GameData.SelectedUnit || m_MatList.Count == 0)
		{
            // Returning here skips set_SoStoneBar and refreshValue, which both dereference
            // m_UnitData.
            if (GameData.SelectedUnit == null) {
                return;
            }
			m_UnitData = GameData.SelectedUnit;
			m_CurrentTab = UnitMainTabType.UnitStat;

			set_UnitData();
			set_EquipmentIcon();
			set_MaterialIcon();
			set_Tab();
		}

		// The evolution bar and the full refresh run on every show, not only when the unit
		// changed.
		set_SoStoneBar();

		refreshValue();
	}

	//Tap:0
	public override void refreshValue()
	{

		// The snapshot is taken first, so any stat difference the refresh below builds is measured
		// against the state at this call.
		base.refreshValue();
		m_PreUnitStatData = m_UnitData.get_UnitStatData();
		m_UnitData.check_ActiveAction();
		refresh_EquipmentIcon();
		
		// After a unit switch, m_bTapRefresh is true and equipment effects are not run. The stat
		// text argument is always requested here.
		refresh_MaterialIcon (!m_bTapRefresh, true);
		m_aTab[(int)m_CurrentTab].Refresh();
		m_bTapRefresh = false;
		//Unit Data Setting
		if (m_UnitObj != null)
		{
			// When the loaded model's name differs from the unit's assetID, the old model is
			// destroyed and released and a new load is started. The callback ignores any result
			// whose name has since changed.
			if (m_UnitAssetName != m_UnitData.assetID.ToString ())
			{
				//유닛애니매이션 재실행되므로...
				Destroy(m_UnitObj);
				AssetManager.instance.ReleaseAsset(m_UnitAssetName);
				m_UnitAssetName = GameData.SelectedUnit.assetID.ToString();
				AssetManager.instance.LoadUnit(m_UnitAssetName, unitLoadComDel);

			}
		}
		
		m_unitLv.text = TextData.FormatText(TextData.StatInfoText[16],m_UnitData.level);
		m_UnitName.textMesh.fontSize = m_nNormalFontSize;
		m_UnitName.text = m_UnitData.unitTableData.getSkinList()[m_UnitData.useSkinNo].m_skinName;
		// If splitting on TextSize.charNewLine yields more than one piece, the name wraps, so it
		// is assigned again at the smaller font size.
		string[] names = m_UnitName.text.Split(TextSize.charNewLine);//유닛 이름이 너무 길면 다음 줄로 넘어감.
		if (names.Length > 1)
		{
			m_UnitName.textMesh.fontSize = m_nSmallFontSize;
			m_UnitName.text = m_UnitData.unitTableData.getSkinList()[m_UnitData.useSkinNo].m_skinName;
		}

		// The plus sprite sits right of the name's centre. For example, a label 120 units wide
		// places it at x = 60 + 17 = 77.
		m_UnitPlusNum.transform.localPosition = new Vector3(m_UnitName.GetWidthSize() / 2f +17f, -3f, 1f);
		m_bpText.text = m_UnitData.power.ToString ();
		m_TouchUnitInfo.gameObject.SetActive (GameData.SelectedUnit.unitTableData.getSkinList ().Count > 1);

		// check_AllEquip also rebuilds allEquipSlotList and m_userAllPirce, which the equip-all
		// flow uses later.
		bool _bEquipEnable = check_AllEquip();
		m_Btn_AllEquip.gameObject.SetActive(_bEquipEnable);
	}

	/// <summary>
	/// Tears down the model, its asset, all icons and the tab contents. Because m_MatList ends up
	/// empty, the next BringIn takes the rebuild branch even for the same unit.
	/// </summary>
	public override void backPopUp()
	{
		base.backPopUp();
		Destroy(m_UnitObj);
		AssetManager.instance.ReleaseAsset(m_UnitAssetName);
		ReleaseEquipList();
		ReleaseMatList();

		for (int i = 0; i < m_aTab.Length; i = i + 1) {
			m_aTab[i].Release();
		}
	}

	/// <summary>
	/// Each icon is released and destroyed, walking from the end, before the list is cleared.
	/// </summary>
	private void ReleaseEquipList()
	{
		for (int i = m_EquipList.Count - 1 ; i >= 0 ; i--)
		{
			m_EquipList[i].Release();
			Destroy(m_EquipList[i].gameObject);
		}
		
		m_EquipList.Clear();
	}
	
	/// <summary>
	/// Material icons are destroyed first, then every texture asset recorded in m_MatNullBackTex is
	/// released.
	/// </summary>
	private void ReleaseMatList()
	{
		for (int i = m_MatList.Count - 1 ; i >= 0 ; i--)
		{
			m_MatList[i].Release();
			Destroy(m_MatList[i].gameObject);
		}
		
		m_MatList.Clear();
		
		for (int i = m_MatNullBackTex.Count - 1 ; i >= 0 ; i--)
		{
			AssetManager.instance.ReleaseAsset(TextData.TextureAssetPath(MoneyType.PmtMtr, m_MatNullBackTex[i]));
			
		}
		m_MatNullBackTex.Clear();
	}



	/// <summary>
	/// Saves the selected unit's table ID, the current tab and the skill tab's scroll position,
	/// then queues the form under m_uiInfoType for Load_UI.
	/// </summary>
	public override void Save_UI()
	{
		List<int> _unitidlist = new List<int> ();
		_unitidlist.Add (GameData.SelectedUnit.unitTableID);
		Vector3 _scrollPos = m_aTab[(int)UnitMainTabType.UnitSkill].gameObject.GetComponent<UI_UnitSkill>().m_ScrollTr.localPosition;
        m_SaveFormData = new UISaveForm(m_uiInfoType, (int)m_CurrentTab, SortType.Max, null, _unitidlist, _scrollPos, null);
        GameData.UISaveQueue.Add(m_uiInfoType, m_SaveFormData);
	}

	public override void Load_UI()
	{

		// Restores the unit from the first saved ID.
		GameData.SelectedUnit = UserMain.instance.get_UnitData (m_SaveFormData.IndexList [0]);

		Transform m_skillTr = m_aTab[(int)UnitMainTabType.UnitSkill].gameObject.GetComponent<UI_UnitSkill>().m_ScrollTr;

        // With m_UnitData already equal to SelectedUnit, BringIn rebuilds the icons and the tab
        // only when m_MatList is empty, for example after backPopUp.
        m_UnitData = GameData.SelectedUnit;

        BringIn();

		// The saved scroll position is applied after BringIn has run.
		m_skillTr.localPosition = m_SaveFormData.ScrollPos;


	}

	private void Update()
	{
		return;
	}
	private void ReciveMonPower(Dictionary<string, object> _pData)
	{

		return;
	}
	
	/// <summary>
	/// The previous button steps back by one unit; any other button steps forward.
	/// </summary>
	private void setNextUnit(tk2dUIItem _Btn)//Tap 0
	{
		//전처리
		bool _bNext = true;
		
		if (_Btn == m_PreUnitButton)
		{
			_bNext = false;
		}
		else if (_Btn == m_NextUnitButton)
		{
			_bNext = true;
		}
		
		// The current model is dropped before the selection changes.
		Destroy(m_UnitObj);
		if (string.IsNullOrEmpty(m_UnitAssetName) == false)
		{
			AssetManager.instance.ReleaseAsset(m_UnitAssetName);
		}
		// Clearing the name stops set_UnitData from destroying and releasing the same asset a
		// second time.
		m_UnitAssetName = null;
		
		//전체보유 유닛 기준으로 이전,다음 캐릭터 선택
		GameData.SelectedUnit = getNextUnitData(_bNext ? 1 : -1);
		// Only the unit data, evolution bar and tab are rebuilt here. The existing equipment and
		// material icons are reused and updated by refreshValue's refresh_ methods.
		m_UnitData = GameData.SelectedUnit;
		
		set_UnitData();
		set_SoStoneBar();

		m_aTab[(int)m_CurrentTab].Refresh();

		m_bTapRefresh = true;
		refreshValue();
	}

	//nNext : 이동값.  1:다음 , -1:이전
	private UnitData getNextUnitData(int nNext)
	{
		// Starts at 0 when the current unit is not found in GameData.m_aUnitList.
		int _idx = 0;

		//현재 유닛 인덱스 찾기
		for (int i = 0; i < GameData.m_aUnitList.Count; i = i + 1) 
		{
			if (GameData.m_aUnitList[i].m_Data == m_UnitData) 
			{
				_idx = i;
				break;
			}
		}

		//보유 유닛만
		while (true) 
		{
			// Steps with wrap-around and skips entries the player doesn't own. For example, with 5
			// entries, index 4 and nNext = 1, the next index tried is 0. If the current unit is
			// the only owned one, the loop comes back to it.
			_idx = _idx + nNext;
			if (_idx < 0) {
				_idx = GameData.m_aUnitList.Count-1;
			} else if (_idx >= GameData.m_aUnitList.Count) {
				_idx = 0;
			}
			
			if (GameData.m_aUnitList [_idx].m_bIsHave) {
				break;
			}
		}
		return GameData.m_aUnitList [_idx].m_Data;
	}

	//Tap : 0
	private void set_UnitData()
	{
			// upgradeNum 3, 5, 7 or 10 gives plus sprite 1, and 8 or 11 gives plus sprite 2. Any
			// other value leaves _idx at 0, which hides the plus sprite.
			int _idx = 0;

			//이름버튼에서 
		switch ( m_UnitData.upgradeNum ) 
		{
			case 3 :
				_idx = 1;
				break;
			case 5 :
				_idx = 1;
				break;
			case 7 :
				_idx = 1;
				break;
			case 10 :
				_idx = 1;
				break;
			case 8 :
				_idx = 2;
				break;
			case 11 :
				_idx = 2;
				break;
		}
		
		m_UnitPlusNum.gameObject.SetActive (_idx > 0);	
		if (_idx > 0)
		{
			m_UnitPlusNum.SetSprite(TextData.getSpriteName(TextData.PlusNum, _idx));
			m_UnitName.transform.localPosition = new Vector3(5f, 1f, -2f);
			m_UnitPlusNum.transform.localPosition = new Vector3(m_UnitName.GetWidthSize() / 2f +17f, -3f, 1f);
		}
		
		//직업정보 출력
		TextData.commonStringBuilder.Length = 0;
		// The shared builder is cleared first because other code also appends to it.
		TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)m_UnitData.unitTableData.attackType);
		m_UnitType.SetSprite(TextData.commonStringBuilder.ToString());
			
		// upgradeNum values are grouped onto five name-back colours. Case 12 and any unlisted
		// value keep the colour from the previous unit.
		switch(m_UnitData.upgradeNum)
		{
			case 1 :
				m_UnitNameBack.color = new Color(0.74509805f, 0.7921569f, 1f);
				break;
			
			case 2 :
			case 3 :
				m_UnitNameBack.color = new Color(0.13333334f, 0.6313726f, 0f);
				break;
			
			case 4 :
			case 5 :
				m_UnitNameBack.color = new Color(0.06666667f, 0.76862746f, 1f);
				break;
			
			case 6 :
			case 7 :
			case 8 :
				m_UnitNameBack.color = new Color(0.6509804f, 0.2784314f, 1f);
				break;
			
			case 9 :
			case 10 :
			case 11 :
				m_UnitNameBack.color = new Color(1f, 0.87058824f, 0f);
				break;
			
			case 12 :
				break;
		}

		//유닛 모델링
		if (m_UnitAssetName != null) {
			//유닛애니매이션 재실행되므로...
			Destroy(m_UnitObj);
			AssetManager.instance.ReleaseAsset(m_UnitAssetName);
		}
		// A model load is always started here, and unitLoadComDel plays the pose animation if
		// _playPose is set.
		m_UnitAssetName = GameData.SelectedUnit.assetID.ToString();
		AssetManager.instance.LoadUnit(m_UnitAssetName, unitLoadComDel);

		if (m_pUnitStarEff == null) {
			m_pUnitStarEff = EffectManager.instance.addUIOneShotEffect("UI_StarTrans", m_uiStarEffTrans, Vector3.zero).GetComponent<UnitStarEffUI>();
		}
		m_pUnitStarEff.SetStar (m_UnitData.evolutionNum);
		m_unitStarGround.SetStar (m_UnitData.evolutionNum);

		m_bpText.text = m_UnitData.power.ToString ();
		m_TouchUnitInfo.gameObject.SetActive (m_UnitData.unitTableData.getSkinList ().Count > 1);
		
		bool _bEquipEnable = check_AllEquip();
		m_Btn_AllEquip.gameObject.SetActive(_bEquipEnable);
	}

	//Tap : 0
	private void set_EquipmentIcon()
	{
		// A slot whose equipment type is unlocked at the current upgradeNum gets an icon and its
		// arrow; a locked slot shows the "Equip_lock_" sprite for its index.
		for (int i = 0; i < m_UnitData.equipmentArr.Length; i++)
		{
			if (m_UnitData.check_UnLockEquipment(m_UnitData.equipmentArr[i].table.equipmentType, m_UnitData.upgradeNum))
			{
				make_EquipmentIcon(i);
				set_EquipArrow(i);
			}
			else
			{
				m_aSp_Arrow[i].gameObject.SetActive(false);
				m_aEquipNullBack[i].SetSprite("Equip_lock_" + i);
				m_aEquipNullBack[i].gameObject.SetActive(true);
			}
		}
		
		
	}

	/// <summary>
	/// Updates the existing icons in place. An icon is created only for an unlocked slot at or
	/// beyond m_EquipList.Count. Locked slots hide their icon, arrow and effects.
	/// </summary>
	private void refresh_EquipmentIcon()
	{
		for (int i = 0; i < m_UnitData.equipmentArr.Length; i++)
		{
			if (m_UnitData.check_UnLockEquipment(m_UnitData.equipmentArr[i].table.equipmentType, m_UnitData.upgradeNum))
			{
				if (i < m_EquipList.Count)
				{
					m_EquipList[i].gameObject.SetActive(true);
					m_EquipList[i].refresh_EquipData(m_UnitData.equipmentArr[i]);
					m_EquipList[i].set_ReinforceIcon(true);
				}
				else
				{
					make_EquipmentIcon(i);
				}

				set_EquipArrow(i);
			}
			else
			{
				if (i < m_EquipList.Count)
				{
					m_EquipList[i].gameObject.SetActive(false);
				}

				m_aSp_Arrow[i].gameObject.SetActive(false);
				m_aEquipNullBack[i].gameObject.SetActive(true);

				if (m_aEquipIconEffect[i] != null) {
					Destroy (m_aEquipIconEffect [i]);
				}
				if (m_aEquipGlowEffect[i] != null) {
					Destroy (m_aEquipGlowEffect[i]);
				}
			}
		}
		
		
		// Equipment options are recalculated before the power text and the stat tab are updated,
		// so both show the new values.
		m_UnitData.reset_UnitData();//장비 옵션 계산
		
		m_bpText.text = m_UnitData.power.ToString ();
		if (m_CurrentTab == UnitMainTabType.UnitStat)
		{
			m_aTab[(int)UnitMainTabType.UnitStat].Refresh();
		}
	}

	//승급 배치 화면표시.(별무늬/다음장비 연결표시)
	private void set_EquipArrow(int _slot)
	{
		// The arrow state depends on the next equipment in the upgrade chain. A nextTableID of 0
		// leaves _tableData null.
		EquipmentTableData _tableData = null;
		if (m_UnitData.equipmentArr[_slot].table.nextTableID != 0)
		{
			_tableData = TableDataManager.instance.get_EquipmentTableData(m_UnitData.equipmentArr[_slot].table.nextTableID);
		}
		if (m_aEquipIconEffect[_slot] != null) {
			Destroy (m_aEquipIconEffect [_slot]);
		}
		if (m_aEquipGlowEffect [_slot] != null) {
			Destroy (m_aEquipGlowEffect [_slot]);
		}
		//강화 가능
		bool _enable = _tableData == null ? false : _tableData.check_MakeNoCombine();
		// check_MakeNoCombine on the next equipment decides between the active style and the
		// fallback style below.
		m_aSp_Arrow[_slot].gameObject.SetActive(_enable);
		m_aSp_Arrow[_slot].SetSprite(TextData.FormatText(TextData.CommonIcon, _enable ? 22 : 134));
		if (_enable)
		{
			// Pulsing is removed in the active style; the bobbing MovePosition is used instead.
			addEquipArrowMoveScale(_slot, false);

			//레벨 도달여부 확인
			bool _bLevelEnable = m_UnitData.level >= _tableData.needLevel;
			// The sprite is replaced based on whether the unit level reaches the next equipment's
			// needLevel.
			m_aSp_Arrow[_slot].SetSprite(TextData.getSpriteName(TextData.CommonIcon, _bLevelEnable ? 22 : 23));
			m_aSp_Arrow[_slot].transform.localPosition = new Vector3(-25f, -30f, -15f);
			if (m_aSp_Arrow[_slot].GetComponent<MovePosition>() == null)
			{
				m_aSp_Arrow[_slot].gameObject.AddComponent<MovePosition>().set_Pos(new Vector3(-25f, -30f, -15f), new Vector3(-25f, -10f, -15f), 1f);
			}

			//레벨 도달, 화살표 올라감
			if (_bLevelEnable) {
				// The line and glow effects appear only when the level requirement is met.
				m_aEquipIconEffect [_slot] = EffectManager.instance.addUIOneShotEffect ("UI_Line_3", m_aEquipTrBack [_slot], new Vector3 (0f, 0f, -15f));
				m_aEquipGlowEffect[_slot] = EffectManager.instance.addUIOneShotEffect ("UI_glow_01", m_aEquipTrBack[_slot], new Vector3 (0f, 0f, -15f));
			}
		}
		// 강화 불가능
		else 
		{
			// Fallback style: the bobbing component is removed first so the arrow stays still.
			if (m_aSp_Arrow[_slot].GetComponent<MovePosition>() != null)
			{
				Destroy(m_aSp_Arrow[_slot].GetComponent<MovePosition>());
			}


			// Stays false when the level isn't reached, no next table exists, or no upgrade
			// material has a drop stage. In each of these cases the arrow is hidden.
			bool _stageCheck = false;
			//다음 장비 재료가 있으면....
			//레벨체크
			if (_tableData != null && m_UnitData.level >= _tableData.needLevel) 
			{
				EquipmentMatTableData _matTableData = null;

				for (int i = 0; i < _tableData.aUpgradeMat.Length; i++) 
				{
					if (_tableData.aUpgradeMat[i] != null)
					{
						_matTableData = TableDataManager.instance.get_EquipmentMatTableData(_tableData.aUpgradeMat[i].matID);
						if (_matTableData != null && _matTableData.dropStageList != null && _matTableData.dropStageList.Count > 0 ) 
						{
							// Only the first drop stage of each material is checked. The first
							// material whose stage isn't entered ends the method with the arrow
							// still hidden by the SetActive call above.
							_stageCheck = UserMain.instance.check_EnterStage(_matTableData.dropStageList[0]);
							if (_stageCheck == false)
							{
								addEquipArrowMoveScale(_slot, _stageCheck);
								return;
							}
						}
					}
				}
			}
			// Reached only when every checked stage is entered or none was checked. With at least
			// one entered stage, the arrow is shown at y = 25 and pulses.
			m_aSp_Arrow[_slot].gameObject.SetActive(_stageCheck);
			if (_stageCheck)
			{
				m_aSp_Arrow[_slot].transform.localPosition = new Vector3(-25f, 25f, -15f);
			}
			addEquipArrowMoveScale(_slot, _stageCheck);
		}
		
	}
	
	/// <summary>
	/// Resets the scale to 1 first so a removed pulse doesn't leave the arrow at a mid-animation
	/// size. The AddComponent call is guarded, so the arrow has at most one MoveScale.
	/// </summary>
	private void addEquipArrowMoveScale(int _slot, bool bAdd)
	{
		m_aSp_Arrow[_slot].transform.localScale = Vector3.one;
		if (bAdd == false)
		{
			//비활성인 스타일로 변경
			if (m_aSp_Arrow[_slot].GetComponent<MoveScale>() != null)
			{
				Destroy(m_aSp_Arrow[_slot].GetComponent<MoveScale>());
			}
		}
		else
		{
			if (m_aSp_Arrow[_slot].GetComponent<MoveScale>() == null)
			{
				m_aSp_Arrow[_slot].gameObject.AddComponent<MoveScale>().set_Scale(1f, 1.1f, 0.5f);
			}
		}
	}

	//Tap : 0
	private void make_EquipmentIcon(int _idx)
	{
		// The prefab is loaded from Resources on every call, and the icon is parented under the
		// slot's background transform.
		GameObject EquipObj = Instantiate(Resources.Load("UI_RH/ListItem/Equipment_IconObj")) as GameObject;
		Equipment_IconObj _Icon = EquipObj.GetComponent<Equipment_IconObj>();

		_Icon.transform.parent = m_aEquipTrBack[_idx];
		_Icon.transform.localScale = Vector3.one;
		_Icon.transform.localPosition = new Vector3(0.2f, 1, -10f);
		
		EquipmentData _data = m_UnitData.equipmentArr[_idx];
		
		_Icon.set_EquipData(_data, _idx, 1f, null, false, true);
		// The icon's collider is disabled; taps on the slot are handled by the matching
		// m_aEquipment item.
		_Icon.m_Collider.collider.enabled = false;

		m_EquipList.Add(_Icon);

	}

	/// <summary>
	/// Matches the pressed item to its slot index. An unlocked slot opens the info window; a locked
	/// slot shows a timed message built from DefineClass.UnLock_EquipUPGRADE for that slot.
	/// </summary>
	private void pop_EquipmentWindow(tk2dUIItem _Btn)//Tap 0
	{
		for (int i = 0; i <m_aEquipment.Length; i++)
		{
			if (_Btn == m_aEquipment[i])
			{
				if (m_UnitData.check_UnLockEquipment(m_UnitData.equipmentArr[i].table.equipmentType, m_UnitData.upgradeNum))
				{
					makeEquipInfoWindow(m_UnitData.equipmentArr[i]);
				}
				else
				{
					PopUpManager.instance.addTimePopDialog(string.Format(TextData.UnitUIText[24], TextData.UI_Red2(TextData.UnitUpgradeName[DefineClass.UnLock_EquipUPGRADE[i]]), TextData.UI_Red2(TextData.EquipTypeText[i])));
				}
			}
		}
	}
	
	/// <summary>
	/// The info window reads the equipment from GameData.SelectedEquip, so it is set before the
	/// menu opens.
	/// </summary>
	private void makeEquipInfoWindow(EquipmentData _pData)
	{
		GameData.SelectedEquip = _pData;
		UIManager.instance.addUIMenu(UI_InfoType.Equipment_InfoWindow);
	}

	/// <summary>
	/// Creates one icon per material slot, in slot order, so m_MatList[i] matches slot i. The
	/// refresh and effect code depend on that ordering. Any None or HAVE slot turns
	/// m_bUnitUpgradeOn off.
	/// </summary>
	public void set_MaterialIcon()
	{

		m_bUnitUpgradeOn = true;

		for (int i = 0; i < m_UnitData.upgradeUnitMat.Length; i++)
		{
			switch(m_UnitData.upgradeUnitMat[i].state)
			{
			case UpgradeMatState.None :
				make_MatIcon(i, false);
				m_aSp_MatPlus[i].gameObject.SetActive(false);
				m_aTxt_Equip[i].gameObject.SetActive(true);
				m_aTxt_Equip[i].text = TextData.GlovalText[47];
				
				m_bUnitUpgradeOn = false;
				
				break;
			case UpgradeMatState.HAVE :
				make_MatIcon(i, false);
				m_aSp_MatPlus[i].gameObject.SetActive(true);
				m_aTxt_Equip[i].gameObject.SetActive(true);
				
				set_UpgradeMatState_HAVE(i);
				m_bUnitUpgradeOn = false;
				
				break;
			case UpgradeMatState.SET :
				m_aSp_MatPlus[i].gameObject.SetActive(false);
				m_aTxt_Equip[i].gameObject.SetActive(false);
				make_MatIcon(i, true);
				
				m_aMatGlowEffect[i] = EffectManager.instance.addUIOneShotEffect("UI_glow_03", m_aMatBack[i], new Vector3(0,0,-10f));

				break;
			}
		}

		// The upgrade button also requires upgradeNum to be below
		// DefineClass.MAX_UNIT_UPGRADE_NUM.
		m_Btn_Upgrade.gameObject.SetActive(m_bUnitUpgradeOn && m_UnitData.upgradeNum < DefineClass.MAX_UNIT_UPGRADE_NUM);

	}
	/// <summary>
	/// Chooses the plus sprite and status text for a slot the player can fill. The green line
	/// effect is shown only when the unit level reaches the material's limitLevel. If the material
	/// is neither owned nor makeable, the text keeps its previous value.
	/// </summary>
	private void set_UpgradeMatState_HAVE(int _nIdx)
	{
		int _iconIdx = (int)CommonIcon.PLUS_YELLOW;

		// If level is at or above limitLevel, the slot uses PLUS_YELLOW with green text. Otherwise
		// it uses PLUS_RED, and owned stock shows yellow text.
		if (m_UnitData.upgradeUnitMat[_nIdx].table.limitLevel <= m_UnitData.level )
		{
			if (UserMain.instance.get_UpgradeUnitMatCount(m_UnitData.upgradeUnitMat[_nIdx].tableID ) > 0) {
				m_aTxt_Equip [_nIdx].text = TextData.UI_Green (TextData.UnitUIText [10]);
			} else if (UserMain.instance.check_MakeUpgradeUnitMat (m_UnitData.upgradeUnitMat [_nIdx].tableID)) {
				m_aTxt_Equip [_nIdx].text = TextData.UI_Green (TextData.UnitUIText [14]);
			}

			m_aMatIconEffect[_nIdx] = EffectManager.instance.addUIOneShotEffect("UI_Line_2", m_aMatBack[_nIdx], new Vector3(0,0,-10f));
		}
		else 
		{
			_iconIdx = (int)CommonIcon.PLUS_RED;
			if (UserMain.instance.get_UpgradeUnitMatCount (m_UnitData.upgradeUnitMat [_nIdx].tableID) > 0) 
			{
				m_aTxt_Equip[_nIdx].text = TextData.UI_Yellow(TextData.UnitUIText[11]);
			} 
			else if (UserMain.instance.check_MakeUpgradeUnitMat (m_UnitData.upgradeUnitMat [_nIdx].tableID)) 
			{
				m_aTxt_Equip[_nIdx].text = TextData.UI_Green(TextData.UnitUIText[14]);
			}
		}

		m_aSp_MatPlus[_nIdx].SetSprite(TextData.getSpriteName (TextData.CommonIcon, _iconIdx));
	}

	/// <summary>
	/// Runs the same state logic as set_MaterialIcon on the existing icons. Effects from the last
	/// pass are destroyed first, so each slot shows at most one line and one glow.
	/// </summary>
	private void refresh_MaterialIcon(bool _bRunEquipEff, bool _bOptionTextEff)
	{
		m_bUnitUpgradeOn = true;

		UpgradeMatState _eMatState = UpgradeMatState.None;

		for(int i = 0; i < m_UnitData.upgradeUnitMat.Length; i++)
		{
			//지금까지 등록했던 파티클 정보 제거
			if (m_aMatIconEffect[i] != null) {
				Destroy(m_aMatIconEffect[i]);	
			}
			if (m_aMatGlowEffect[i] != null) {
				Destroy (m_aMatGlowEffect[i]);
			}
			_eMatState = m_UnitData.upgradeUnitMat[i].state;
			


			// The plus sprite shows only for HAVE, and the status text shows for every state
			// except SET.
			m_aSp_MatPlus[i].gameObject.SetActive(_eMatState == UpgradeMatState.HAVE);
			m_aTxt_Equip[i].gameObject.SetActive(_eMatState != UpgradeMatState.SET);

			switch(_eMatState)
			{
			case UpgradeMatState.None :
				m_bUnitUpgradeOn = false;
				m_aTxt_Equip[i].text = TextData.GlovalText[47];
				break;
			case UpgradeMatState.HAVE :
				set_UpgradeMatState_HAVE(i);
				m_bUnitUpgradeOn = false;
				break;
			case UpgradeMatState.SET :
				m_aMatGlowEffect[i] = EffectManager.instance.addUIOneShotEffect("UI_glow_03", m_aMatBack[i], new Vector3(0,0,-10f));
				break;
			}
			if (_bOptionTextEff) 
			{
				// OptionTextScrollDel is an iterator, so this only builds the enumerator. Its body
				// runs only if refresh_MaterialData starts it. The stat list is computed now, from
				// m_PreUnitStatData as it is at this point.
				m_MatList [i].refresh_MaterialData (m_UnitData.upgradeUnitMat [i].table, _eMatState == UpgradeMatState.SET, _bRunEquipEff, OptionTextScrollDel(m_UnitData.get_UnitStatData().get_StatList(m_PreUnitStatData)));
			} 
			else 
			{
				m_MatList [i].refresh_MaterialData (m_UnitData.upgradeUnitMat [i].table, _eMatState == UpgradeMatState.SET, _bRunEquipEff, null);
			}
		}


		// Recomputes the button after all slots are checked, then recalculates options and power
		// like refresh_EquipmentIcon.
		m_Btn_Upgrade.gameObject.SetActive(m_bUnitUpgradeOn && m_UnitData.upgradeNum < DefineClass.MAX_UNIT_UPGRADE_NUM);
		
		m_UnitData.reset_UnitData();//장비 옵션 계산
		m_bpText.text = m_UnitData.power.ToString ();
		if (m_CurrentTab == UnitMainTabType.UnitStat)
		{
			m_aTab[(int)UnitMainTabType.UnitStat].Refresh();
		}
	}

	/// <summary>
	/// Coroutine that first destroys the previous scroll texts, then spawns one rising text per
	/// stat line, 0.35 s apart. For example, three lines appear at 0, 0.35 and 0.70 s.
	/// </summary>
	IEnumerator OptionTextScrollDel(List<string> _statList)
	{
		for (int i = 0; i < m_ScrollTextList.Count; i++) {
			if (m_ScrollTextList[i] != null) {
				Destroy(m_ScrollTextList[i].gameObject);
			}
		}
		m_ScrollTextList.Clear();

		for (int i = 0; i < _statList.Count; i++) {
			m_ScrollTextList.Add(EffectManager.instance.AutoScrollText(m_UnitMainBack,
			                                                          new Vector3(0,-200f, -300f),
			                                                          _statList[i],
			                                                          25,
			                                                          new Color(0.5411765f, 1.0f, 0.0f),
			                                                          new Color(0.5411765f, 1.0f, 0.0f),
			                                                          EasyFontTextMesh.TEXT_ANCHOR.MiddleCenter,
			                                                          true,
			                                                          0.5f,
			                                                          Color.black,
			                                                          0.0f,
			                                                          100f,
			                                                          1f,
			                                                          true));

			// The wait follows every line, including the last.
			yield return new WaitForSeconds(0.35f);
		}
	}

	/// <summary>
	/// Mirrors make_EquipmentIcon for material slots. _isEquip marks the slot as already filled.
	/// </summary>
	private void make_MatIcon(int _idx, bool _isEquip)//Tap 0
	{
		GameObject NewObj = Instantiate(Resources.Load("UI_RH/ListItem/Material_IconObj")) as GameObject;
		Transform _tr = NewObj.transform;
		
		_tr.parent = m_aMatBack[_idx];
		_tr.localScale = Vector3.one;
		_tr.localPosition = Vector3.zero;

		Material_IconObj _MatIcon = NewObj.GetComponent<Material_IconObj>();
		
		_MatIcon.set_MaterialData(m_UnitData.upgradeUnitMat[_idx].table, _idx, 1f, _isEquip);
		_MatIcon.m_Collider.collider.enabled = false;

		m_MatList.Add(_MatIcon);
	}

	/// <summary>
	/// The loop stops at the first match.
	/// </summary>
	private void pop_MaterialWindow(tk2dUIItem _Btn)//Tap 0
	{
		for (int i = 0; i <m_aMaterial.Length; i++)
		{
			if (_Btn == m_aMaterial[i])
			{
				makeMatInfoWindow(m_UnitData.upgradeUnitMat[i], i);
				break;
			}
		}
	}
	
	/// <summary>
	/// The material info window reads both GameData fields, so they are set before addUIMenu.
	/// </summary>
	private void makeMatInfoWindow(UpgradeUnitMatData _pData, int _slotIDX)
	{
		GameData.SelectedMat = _pData;
		GameData.SelectedMatSlotIndex = _slotIDX;
		UIManager.instance.addUIMenu(UI_InfoType.Material_InfoWindow);
	}
	
	/// <summary>
	/// Checks run in order: max upgrade, all materials SET, and enough gold (skipped during the
	/// tutorial). The tutorial free flag sends the request at once; otherwise a confirmation popup
	/// shows the gold cost.
	/// </summary>
	private void Upgrade()
	{
		if (m_UnitData.upgradeNum >= DefineClass.MAX_UNIT_UPGRADE_NUM)
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.UnitUIText[23], TextData.UnitUIText[7], TextData.UnitUIText[4]));
			return;
		}
		if (m_bUnitUpgradeOn == false)
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.UnitUIText[20], TextData.UnitUIText[6]));
			return;
		}
		
		// The cost comes from the recipe for the unit's growType at its current upgradeNum.
		UpgradeUnitMatRecipeTableData _pRecipeData = TableDataManager.instance.get_UpgradeUnitMatRecipeTableData(m_UnitData.unitTableData.growType, m_UnitData.upgradeNum);
		int _nGold = _pRecipeData.goldNum;

		if (TutoManager.instance.IsPlay == false) 
		{
			if (UserMain.instance.checkPlayerPoint (MoneyType.Gold, _nGold) == false) {
				return;
			}
		}

		// ReceiveUpgradeUnit sets TUTO_MONPMT_FREE, so a later upgrade during the tutorial skips
		// the confirmation.
		if (TutoManager.instance.IsPlay == true && TutoManager.instance.Get_TutoFlagCheck(TutoBitFlag.TUTO_MONPMT_FREE)) 
		{
			UpgradeUnitPopResult(PopResult.Yes, null);
			return;
		}

		PopupData _pData = new PopupData(PopupType.Choise, TextData.UnitUIText[4] + " " + TextData.UnitUIText[7], string.Format(TextData.UnitUIText[25], TextData.UnitUIText[7], _nGold)
		                                , UpgradeUnitPopResult);
		PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, _pData);
	}
	
	/// <summary>
	/// The server request is sent only on Yes.
	/// </summary>
	private void UpgradeUnitPopResult(PopResult _result, object _param)
	{
		if (_result == PopResult.Yes)
		{
			NetManager.instance.SendUpgradeUnit(m_UnitData.unitTableID, ReceiveUpgradeUnit);
		}
	}
	
	private void ReceiveUpgradeUnit(Dictionary<string, object> _pData)
	{

		//튜토일때 UPGRADE는 무료로 처리한다.
		TutoManager.instance.Set_TutoFlag (TutoBitFlag.TUTO_MONPMT_FREE);
		//해당 재화 사용
		long _nPoint = System.Convert.ToInt64(_pData[JsonKey.Gold]);
		// Gold comes from the server's returned value, not a local subtraction.
		UserMain.instance.updateSeverPoint(MoneyType.Gold, _nPoint);

		// The server's new upgrade value drives setUpgradeUnit, the effects and the slot-unlock
		// animation.
		int _nRare = System.Convert.ToInt32(_pData[JsonKey.PmtPare]);
		// The snapshot must precede setUpgradeUnit so the scrolled stat lines show the upgrade's
		// gain.
		m_PreUnitStatData = m_UnitData.get_UnitStatData();
		m_UnitData.setUpgradeUnit(_nRare);
		
		//진화효과
		UnitUpgradeEffect(_nRare);
		
		// Set before set_UnitData so the model that set_UnitData loads plays the pose.
		_playPose = true;
		//진화 수행
		set_UnitData();
		// Runs before UpgradeEquipEffect so that a slot unlocked by this upgrade has an icon to
		// animate.
		refresh_EquipmentIcon();

		UpgradeEquipEffect(_nRare);

		m_aTab[(int)m_CurrentTab].Refresh();
		
		SoundManager.instance.playFxSound(SoundIndex.Hero_upgrade);

		GameData.SelectedUnit = m_UnitData; //튜토
	}

	/// <summary>
	/// Clones every material icon at its slot and flies the clone toward the unit while it shrinks.
	/// The clones are made before refresh_MaterialIcon redraws the icons for the new material set.
	/// </summary>
	public void UnitUpgradeEffect(int _nRare)
	{
		float totalDelay = 0.5f;
		float effDelay = 0.2f;
		for (int i = 0; i < m_MatList.Count; i++) 
		{
			// Each clone starts 10 units in front of its slot background, in world space, and is
			// then parented to m_UnitMainBack.
			GameObject obj = Instantiate(m_MatList[i].gameObject,new Vector3(m_aMatBack[i].position.x,m_aMatBack[i].position.y,m_aMatBack[i].position.z - 10f), Quaternion.identity) as GameObject;
			obj.transform.parent = m_UnitMainBack;
			Vector3 targetVec = new Vector3(0, 0,-500f);

			AnimatePosition.Do(obj, 
			                   EZAnimation.ANIM_MODE.FromTo,
				                targetVec,
				                EZAnimation.expIn, 
				                totalDelay,
				                effDelay, 
			                   null, null);

			AnimateScale.Do(obj,
			                EZAnimation.ANIM_MODE.FromTo,
			                new Vector3(0.3f,0.3f,1f),
			                EZAnimation.linear,
			                totalDelay,
			                effDelay,
			                null,null);

			// Each clone is destroyed when its own animation ends, at totalDelay + effDelay. With
			// three icons, that is 0.7, 0.9 and 1.1 s.
			Destroy(obj, totalDelay + effDelay);

			effDelay += 0.2f;
		}

		// The promotion effect appears 0.5 s after the fly-in starts.
		StartCoroutine(EvolUnitEffect(0.5f));

		// Stat text is requested here too; the coroutine below also scrolls the same difference
		// list.
		refresh_MaterialIcon (true, true);

		StartCoroutine(OptionTextScrollDel(m_UnitData.get_UnitStatData().get_StatList(m_PreUnitStatData)));

	}

	private void UpgradeEffect(EZAnimation _anim)
	{

		EvolUnitEffect();
	}
	
	/// <summary>
	/// Sets the evolution bar, its text and the ready effect from the unit's pieces and the next
	/// evolution level's needPieceNum.
	/// </summary>
	private void set_SoStoneBar()//Tap 0.?
	{
		//최대 빛의 조각 체크
		float _maxNum = 0;
		
		// At max evolution, _maxNum stays 0.
		if (m_UnitData.evolutionNum < DefineClass.MAX_UNIT_EVOLUTION_NUM) {
			_maxNum = TableDataManager.instance.get_UnitEvolutionTableData(m_UnitData.evolutionNum + 1).needPieceNum;
		}
		
		//Evolution 경험치 바.
		if (m_UnitData.piece != 0)
		{
			// A zero _maxNum fills the bar; otherwise it is a ratio. For example, 30 pieces
			// against 50 needed gives 0.6.
			m_SoStoneBar.slicedSpriteBar.gameObject.SetActive(true);
			m_SoStoneBar.Value = _maxNum == 0 ? 1 : (m_UnitData.piece / _maxNum );
		}
		else
		{
			m_SoStoneBar.slicedSpriteBar.gameObject.SetActive(false);
		}


		// At max evolution the effect stays off even though any piece count is at least 0.
		m_EvolutionEnableEffect.gameObject.SetActive(m_UnitData.piece >= _maxNum && m_UnitData.evolutionNum < DefineClass.MAX_UNIT_EVOLUTION_NUM);

		
		// Max level formats the piece count with TextData.MAXStr. Otherwise it shows the count
		// over the amount needed.
		if (m_UnitData.evolutionNum >= DefineClass.MAX_UNIT_EVOLUTION_NUM)
		{
			m_HaveSoStone.text = string.Format(TextData.StatInfoText[11], m_UnitData.piece, TextData.MAXStr );
		}
		else 
		{
			m_HaveSoStone.text = string.Format(TextData.StatInfoText[9],m_UnitData.piece, _maxNum);
		}
	}

	/// <summary>
	/// Dismiss_UI runs before the inventory opens, so NowUiBase returns the inventory when the
	/// guide link is called.
	/// </summary>
	private void GoInvenUI()
	{
		UIManager.instance.Dismiss_UI ();
		UIManager.instance.addUIMenu (UI_InfoType.Inventory_Main);

		UI_Inventory _inven = UIManager.instance.NowUiBase ().GetComponent<UI_Inventory> ();
		//인벤토리 열고 나면 가이드 들어가게 조치
		_inven.UnitLvUpGuideLink ();

	}



	/// <summary>
	/// Checks run in order: max evolution, enough pieces, and then gold with a confirmation popup.
	/// During the tutorial the popup and the gold check are skipped.
	/// </summary>
	private void Evolution()
	{
		if (m_UnitData.evolutionNum >= DefineClass.MAX_UNIT_EVOLUTION_NUM)
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.UnitUIText[23],TextData.UnitUIText[8],TextData.UnitUIText[4]));
			return;
		}
		
		// The piece requirement comes from the next evolution level's table entry.
		if (m_UnitData.piece < TableDataManager.instance.get_UnitEvolutionTableData(m_UnitData.evolutionNum + 1).needPieceNum)
		{
			pop_EvolutionAlert();
			return;
		}

		if (TutoManager.instance.IsPlay == false) 
		{
			int _nGold = TableDataManager.instance.get_UnitEvolutionTableData (m_UnitData.evolutionNum + 1).needGold;

			if (UserMain.instance.checkPlayerPoint (MoneyType.Gold, _nGold) == false) 
			{
				return;
			}

			PopupData _Popup = new PopupData (PopupType.Choise, TextData.UnitUIText [4] + " " + TextData.UnitUIText [8],string.Format(TextData.UnitUIText [25], TextData.UnitUIText [8], _nGold), EvolutionUnitPopResult);
			PopUpManager.instance.addPopDialog (PopUpUI.NormalPop, _Popup);
		} 
		else 
		{
			EvolutionUnitPopResult(PopResult.Yes,null);
		}
	}

	
	private void pop_EvolutionAlert()
	{
		if (m_UnitData.evolutionNum < DefineClass.MAX_UNIT_EVOLUTION_NUM)
		{
			PopUpManager.instance.addTimePopDialog(TextData.UnitUIText[21]);
		}
		else
		{
			PopUpManager.instance.addTimePopDialog(string.Format(TextData.UnitUIText[23], TextData.UnitUIText[8], TextData.UnitUIText[4]));
		}
	}
	
	/// <summary>
	/// Gold is checked again when Yes is pressed, unless the tutorial is playing.
	/// </summary>
	private void EvolutionUnitPopResult(PopResult _result, object _param)
	{
		if (_result == PopResult.Yes)
		{
			if (TutoManager.instance.IsPlay == true || UserMain.instance.checkPlayerPoint(MoneyType.Gold, TableDataManager.instance.get_UnitEvolutionTableData(m_UnitData.evolutionNum + 1).needGold))
			{
				NetManager.instance.SendEvolutionUnit(m_UnitData.unitTableID, ReciveEvolutionUnit);
			}
		}
	}
	
	/// <summary>
	/// Applies the server's gold, evolution index and piece count. It then rebuilds the unit
	/// display, bar and equipment, and starts the effects and the stat scroll.
	/// </summary>
	private void ReciveEvolutionUnit(Dictionary<string, object> _data)
	{
		long _nPoint = System.Convert.ToInt64(_data[JsonKey.Gold]);
		UserMain.instance.updateSeverPoint(MoneyType.Gold, _nPoint);
		
		int _evoluIdx = System.Convert.ToInt32(_data[JsonKey.EvIdx]);
		int _nSoStn = System.Convert.ToInt32(_data[JsonKey.SoStn]);
		
		// The snapshot is taken before setEvolutionUnit so the scrolled stat lines show the
		// evolution's gain.
		m_PreUnitStatData = m_UnitData.get_UnitStatData();

		m_UnitData.setEvolutionUnit(_evoluIdx, _nSoStn);
		
		_playPose = true;
		set_UnitData();

		set_SoStoneBar();

		refresh_EquipmentIcon();


		StartCoroutine(EvolUnitEffect(0.5f));

		StartCoroutine(OptionTextScrollDel(m_UnitData.get_UnitStatData().get_StatList(m_PreUnitStatData)));

		SoundManager.instance.playFxSound(SoundIndex.Gacha_result);

		// Reports the evolution with the unit's table ID and the new evolution index.
		ThirdPartyManager.instance.sendUnitEvolution (m_UnitData.unitTableID, _evoluIdx);
	}

	/// <summary>
	/// Delayed form of the promotion effect, placed at the same offset as the immediate overload
	/// below.
	/// </summary>
	IEnumerator EvolUnitEffect(float _delay)
	{
		yield return new WaitForSeconds(_delay);

		EffectManager.instance.addUIOneShotEffect("promotion_00", m_UnitMainBack, new Vector3(0,95f, -274f));
	}

	private void EvolUnitEffect()
	{
		EffectManager.instance.addUIOneShotEffect("promotion_00", m_UnitMainBack, new Vector3(0,95f, -274f));
	}



	/// <summary>
	/// Finds the equipment slot whose unlock value in DefineClass.UnLock_EquipUPGRADE equals the
	/// new upgrade value. If several match, the last one wins; if none match, nothing animates.
	/// </summary>
	private void UpgradeEquipEffect(int _nUpgrade)
	{
		OpenEquipSlot = -1;
		for (int i = 0; i < m_aEquipment.Length; i++) {
			if (DefineClass.UnLock_EquipUPGRADE [i] == _nUpgrade) {
				OpenEquipSlot = i;
			}
		}

		if (OpenEquipSlot < 0) {
			return;
		}

		// Uses m_EquipList at the slot index, relying on refresh_EquipmentIcon having created that
		// slot's icon first.
		GameObject obj = m_EquipList[OpenEquipSlot].gameObject;
		// The arrow is hidden during the spin, and its earlier state is restored by EffectEndDel.
		EquipSlotArrow = m_aSp_Arrow[OpenEquipSlot].gameObject.activeSelf;
		m_aSp_Arrow [OpenEquipSlot].gameObject.SetActive (false);

		EffectManager.instance.addUIOneShotEffect("promotion_01", m_aEquipTrBack[OpenEquipSlot], new Vector3(0, 0, -250f));

		// Spins the icon 720 degrees over 1 s. EffectEndDel runs when the spin finishes.
		AnimateRotationEuler.Do (obj,
		                         EZAnimation.ANIM_MODE.FromTo,
		                         new Vector3(0f, 720f, 0f),
		                         EZAnimation.spring,
		                         1f,
		                         0f,
		                         null,
		                         EffectEndDel);

		AnimateScale.Do(obj,
		                EZAnimation.ANIM_MODE.FromTo,
		                new Vector3(1.3f,1.3f,0f),
			                EZAnimation.spring,
		                0.5f,
		                0f,
		                null,
		                null);

		AnimatePosition.Do(obj, 
		                   EZAnimation.ANIM_MODE.FromTo,
		                   new Vector3(0,20f, -10f),
		                   EZAnimation.spring, 
		                   0.5f,
		                   0f, 
		                   null, null);

		// These two calls start after a 0.5 s delay, when the first scale and position steps end.
		// They bring the icon back to scale 1 and z = -10 at the slot origin.
		AnimateScale.Do(obj,
		                EZAnimation.ANIM_MODE.FromTo,
		                Vector3.one,
		                EZAnimation.spring,
		                0.5f,
		                0.5f,
		                null,null);
		
		AnimatePosition.Do(obj, 
		                   EZAnimation.ANIM_MODE.FromTo,
		                   new Vector3(0,0f, -10f),
		                   EZAnimation.spring, 
		                   0.5f,
		                   0.5f, 
		                   null, null);

	}

	/// <summary>
	/// Relies on OpenEquipSlot still holding the slot set by UpgradeEquipEffect.
	/// </summary>
	private void EffectEndDel(EZAnimation _anim)
	{
		m_aSp_Arrow [OpenEquipSlot].gameObject.SetActive (EquipSlotArrow);
	}

	private void Navigation()
	{
		UIManager.instance.addUIMenu(UI_InfoType.SoStone_NaviWindow);
	}

	/// <summary>
	/// Pressing the tab that is already selected does nothing.
	/// </summary>
	private void Select_Tab(tk2dUIItem _Btn)
	{
		for (int i = 0; i < m_aBtn_Tab.Length; i = i + 1) 
		{
			if (_Btn == m_aBtn_Tab[i] && (int)m_CurrentTab != i)
			{
				m_CurrentTab = (UnitMainTabType)i;
				set_Tab();
				break;
			}
		}
	}
	
	/// <summary>
	/// Updates every tab's sprite and text colour, activates only the selected panel, and then
	/// initializes it.
	/// </summary>
	private void set_Tab()
	{
		bool _bSelect = false;
		for (int i = 0; i < m_aTab.Length; i = i + 1) 
		{
			_bSelect = i == (int)m_CurrentTab;
			m_aSp_Tab[i].SetSprite(_bSelect ? TextData.CommonButton_nOn : TextData.CommonButton_nOff);
			m_aSp_TabText[i].color = _bSelect ? Color.white : Color.gray;
			m_aTab[i].gameObject.SetActive(_bSelect);
		}
		m_aTab[(int)m_CurrentTab].Initialize();

	}

	/// <summary>
	/// Callback for AssetManager.LoadUnit.
	/// </summary>
	private void unitLoadComDel(string _name)
	{
		// A load for a name that is no longer requested returns here and leaves _playPose as it
		// was.
		if (_name != m_UnitAssetName)
			return;

		if (m_UnitObj != null)
			Destroy(m_UnitObj);

		// The model is built under m_UnitTr, turned 180 degrees about Y, on the GUI layer.
		m_UnitObj = UnitManager.instance.make_GUIUnit(_name, Vector3.zero, new Vector3(0, 180f, 0), m_UnitTr, TextData.GUILayer, false);

		if (m_UnitObj != null)
		{
			//모션을 가진 애니매이터로 관할
			Animation _anim = m_UnitObj.GetComponentInChildren<Animation>();

			// With _playPose set, the pose plays first and TextData.Unit_AniName[1] is queued
			// after it. Otherwise only the queued clip runs.
			if (_anim != null) 
			{
					//애니매이션 있으면 플레이.
					if (_playPose) { //강화일때 해당 모션 플레이후 대기로
						_anim.CrossFade(TextData.Unit_AniName[7]);
					} 
					_anim.CrossFadeQueued (TextData.Unit_AniName[1]);
			}
		}
		
		// Cleared after any accepted load, so the pose plays at most once per upgrade or
		// evolution.
		_playPose = false;
	}
	
	/// <summary>
	/// Subscribes touch_Update only for the length of the press and treats the press as a tap until
	/// movement proves otherwise.
	/// </summary>
	private void touch_Down()
	{
		//마우스 휘일링 추가 대응
		UIManager.instance.touchMoveTime = 0f;
		tk2dUIManager.Instance.OnInputUpdate += touch_Update;
		
		m_bPopUp = true;
	}
	
	/// <summary>
	/// Unsubscribes first so rotation stops, then opens the model popup only if the press stayed a
	/// tap.
	/// </summary>
	private void touch_Up()
	{
		tk2dUIManager.Instance.OnInputUpdate -= touch_Update;
		if(m_bPopUp)
		{
			Touch_UnitBigPop();
		}
	}
	
	private void Touch_UnitBigPop()
	{
		PopUpManager.instance.addPopDialog(PopUpUI.Unit3DModelPop,new PopupData(string.Empty));
	}
	
	private void Touch_UnitBoard()
	{

        UnitBoardMain.instance.nTableID = GameData.SelectedUnit.unitTableID;
		NetManager.instance.Send_UnitBoardList (UnitBoardMain.instance.nTableID, UnitBoardMain.instance.reciveBoardData);

	}

	/// <summary>
	/// Horizontal input both rotates the model and, once it counts as a drag, cancels the tap.
	/// </summary>
	private void touch_Update()
	{
		float _fTouchX = 0f;
		float _fTouchY = 0f;
		
		// With touch, the X delta rotates the model on every frame. _fTouchY becomes non-zero only
		// after more than 0.2 s of accumulated Moved phases, so brief jitter still counts as a
		// tap.
		if ( Input.touchCount > 0 )//컴퓨터에서 인식 못함 
		{
			_fTouchX = -(Input.touches[0].deltaPosition.x);
			_fTouchY = 0f;
			//마우스처럼 취급
			if (Input.touches[0].phase == TouchPhase.Moved)
			{
				UIManager.instance.touchMoveTime += Time.deltaTime;
				if (UIManager.instance.touchMoveTime > 0.2f)
				{
					_fTouchY = -(Input.touches[0].deltaPosition.x);
				}
			}
			else
			{
				UIManager.instance.touchMoveTime = 0f;
			}
		}
		else
		{
			// With a mouse, both values come from the same axis, so any horizontal mouse motion
			// cancels the tap.
			_fTouchX = -(Input.GetAxis(TextData.MouseX));
			_fTouchY = _fTouchX;
			
		}
		
		if (_fTouchX != 0f)
		{
			if (m_UnitTr != null) {
				// Rotation is 10 degrees per unit of input. For example, a delta of 3 turns the
				// model -30 degrees about Y.
				m_UnitTr.rotation = m_UnitTr.rotation * Quaternion.AngleAxis(_fTouchX * 10f, Vector3.up);
			}					
		}
		
		if (_fTouchY != 0f)
		{
			m_bPopUp = false;
		}
	}

	/// <summary>
	/// Decides which HAVE slots, at a level that meets limitLevel, the equip-all button can fill.
	/// An owned copy is used first. Otherwise a makeable material is accepted if its ingredients
	/// can be covered, and its combine cost is added to m_userAllPirce. Returns true when at least
	/// one slot qualifies.
	/// </summary>
	private bool check_AllEquip()
	{
		allUseMatDic.Clear();
		allEquipSlotList.Clear();
		m_userAllPirce = 0;
		for (int i = 0; i < GameData.SelectedUnit.upgradeUnitMat.Length; i++)
		{
			UpgradeUnitMatData _data = GameData.SelectedUnit.upgradeUnitMat[i];
			if (_data.state == UpgradeMatState.HAVE)
			{
				if (GameData.SelectedUnit.level >= _data.table.limitLevel)
				{
					int _itemID = _data.tableID;
					// Owned counts are seeded once per material. For example, two slots needing
					// the same material with 1 owned: the first slot takes it (1 to 0), and the
					// second must be combinable.
					if (!allUseMatDic.ContainsKey(_itemID))
					{
						allUseMatDic.Add(_itemID, UserMain.instance.get_UpgradeUnitMatCount(_itemID));
					}
					if (allUseMatDic[_itemID] > 0)
					{
						allUseMatDic[_itemID]--;
						allEquipSlotList.Add(i);
					}
					//조합가능차수체크
					else if (TableDataManager.instance.get_UpgradeUnitMatTableData(_itemID).bMake)
					{
						//하위 차수에 필요한 재료 모두 구성 가능한가?
						if (check_MatDepth(GameData.SelectedUnit.upgradeUnitMat[i].table))
						{
							allEquipSlotList.Add(i);
							// The cost starts at the slot material's own upgrade cost, and the
							// cost of making missing ingredients is added to it.
							m_userAllPirce += calc_MatCombineDepth(GameData.SelectedUnit.upgradeUnitMat[i].table, GameData.SelectedUnit.upgradeUnitMat[i].table.get_UpgradeCost());
						}
					}
					
				}
			}
		}

		if (allEquipSlotList.Count >= 1) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// All-or-nothing check of a recipe's ingredients against allUseMatDic. Counts are deducted
	/// only if every ingredient is available, so a failed check reserves nothing.
	/// </summary>
	private bool check_MatDepth(UpgradeUnitMatTableData _data)
	{
		Dictionary<int, int> _needItemDic = new Dictionary<int, int>();
		for (int i = 0; i < _data.aMatID.Length; i++)
		{
			if (_data.aMatID[i] != 0)
			{
				UserMain.instance._check_makeUpgradeUnitMat(_needItemDic, _data.aMatID[i], _data.aMatNum[i]);
			}
		}
		
		var _enumerator = _needItemDic.GetEnumerator();
		int _tableID = 0;
		int _value = 0;
		
		Dictionary<int, int> _takeItemDic = new Dictionary<int, int>();
		bool _enable = true;
		// The first pass only compares counts. Entries missing from allUseMatDic are seeded from
		// the owned count.
		while(_enumerator.MoveNext())
		{
			_tableID = _enumerator.Current.Key;
			_value = _enumerator.Current.Value;
			if (!allUseMatDic.ContainsKey(_tableID))
			{
				allUseMatDic.Add(_tableID, UserMain.instance.get_UpgradeUnitMatCount(_tableID));
			}
			if (allUseMatDic[_tableID] < _value)
			{
				_enable = false;
				break;
			}
		}
		
		//	사용처리
		if (_enable)
		{
			// The second pass deducts the reserved amounts from the working copy.
			_enumerator = _needItemDic.GetEnumerator();
			while(_enumerator.MoveNext())
			{
				_tableID = _enumerator.Current.Key;
				_value = _enumerator.Current.Value;
				allUseMatDic[_tableID] -= _value;
			}
		}

		return _enable;

	}
	private void _add_DicCount(Dictionary<int, int> _needItemDic, int _tableID, int _needNum)
	{
		if (_needItemDic.ContainsKey(_tableID))
		{
			_needItemDic[_tableID] += _needNum;
		}
		else
		{
			_needItemDic.Add(_tableID, _needNum);
		}
	}

	/// <summary>
	/// Shows the gold total computed by the last check_AllEquip.
	/// </summary>
	private void AllEquip()
	{
		PopupData _pData = new PopupData(PopupType.Choise,string.Empty
		                                     ,TextData.FormatText(TextData.PopUpText[21],m_userAllPirce)
		                               ,AllEquipPopResult);
		PopUpManager.instance.addPopDialog (PopUpUI.NormalPop, _pData);
	}
	
	/// <summary>
	/// On confirmation with enough gold, the index is reset and the stats are snapshotted once for
	/// the whole chain.
	/// </summary>
	private void AllEquipPopResult(PopResult _result, object _param)
	{
		if (_result == PopResult.Yes && UserMain.instance.checkPlayerPoint(MoneyType.Gold, m_userAllPirce))
		{
			m_nNetSendIndex = 0;
			m_PreUnitStatData = m_UnitData.get_UnitStatData( );
			sendAllEquip();
		}
	}

	/// <summary>
	/// Sends one equip request at a time. Each reply calls this again, until every queued slot has
	/// been sent.
	/// </summary>
	private void sendAllEquip()
	{
		if (m_nNetSendIndex < allEquipSlotList.Count)
		{
			// Slots are sent one-based, and ReciveAllEquipMaterial subtracts 1 to get back the
			// array index.
			NetManager.instance.Send_EquipMaterial(GameData.SelectedUnit.unitTableID, allEquipSlotList[m_nNetSendIndex] + 1, ReciveAllEquipMaterial);
			m_nNetSendIndex++;
		}
		else
		{
			// The stat list is computed before refreshValue overwrites m_PreUnitStatData, so the
			// scroll shows the whole chain's gain.
			StartCoroutine(OptionTextScrollDel(m_UnitData.get_UnitStatData().get_StatList(m_PreUnitStatData)));
			UIManager.instance.BotUiCont.check_UnitAlarm();
			bool _bEquipEnable = check_AllEquip();
			m_Btn_AllEquip.gameObject.SetActive(_bEquipEnable);
			refreshValue();
		}

	}
	
	/// <summary>
	/// Adds gold for every ingredient whose required count exceeds the owned count, then recurses
	/// into that ingredient's recipe. For example, needing 3 owned 1 at a cost of 100 adds 200.
	/// Owned counts are read from UserMain, not from allUseMatDic.
	/// </summary>
	private int calc_MatCombineDepth(UpgradeUnitMatTableData _data, int _gold)
	{
		int _makeNum = 0;
		int _ownNum = 0;
		for (int i = 0; i < _data.aMatID.Length; i++)
		{
			_makeNum = _data.aMatNum[i];
			_ownNum = UserMain.instance.get_UpgradeUnitMatCount(_data.aMatID[i]);
			if (_data.aMatID[i] != 0 && _makeNum > _ownNum)
			{
				UpgradeUnitMatTableData _makeData = TableDataManager.instance.get_UpgradeUnitMatTableData(_data.aMatID[i]);
				_gold += _makeData.get_UpgradeCost() * (_makeNum - _ownNum);
				_gold = calc_MatCombineDepth(_makeData, _gold);
			}
		}
		
		return _gold;
	}	
	
	private void ReciveAllEquipMaterial(Dictionary<string, object> _data)
	{
		// The server's one-based slot index is converted back to an array index.
		int _idx = System.Convert.ToInt32(_data[JsonKey.PmtMtrSlotIdx]) - 1;
		// Gold is updated only if the reply carries it.
		if (_data.ContainsKey(JsonKey.Gold))
		{
			UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _data));
		}
		
		List<object> _updateList = JsonDecode.toList(JsonKey.PmtMtrLst, _data);
		for (int i = 0; i < _updateList.Count; i++)
		{
			Dictionary<string, object> _updateData = (Dictionary<string, object>)_updateList[i];
			int _unitTableNum = System.Convert.ToInt32(_updateData[JsonKey.PmtMtrIdx]);
			int _matCount = System.Convert.ToInt32(_updateData[JsonKey.PmtMtrCnt]);
			UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, _unitTableNum, (long)_matCount);
		}
		
		// The slot is marked SET locally so the refresh below shows it as filled.
		m_UnitData.upgradeUnitMat[_idx].state = UpgradeMatState.SET;

		SoundManager.instance.playFxSound(SoundIndex.equip);

		// Stat text is passed as null here; the combined difference is shown once when the chain
		// ends.
		refresh_MaterialIcon(true, false);

		// Sends the next queued slot, or finishes the chain.
		sendAllEquip();
		
	}


}
