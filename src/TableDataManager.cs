/*
 * Collects the rows of the server's reference tables into dictionaries and lists held by one
 * lazily made instance, and answers lookups on them. Each table reply goes through loadData, which
 * hands every row to loadRow; the table id picks the row class and the store, keyed rows replace
 * an earlier row with the same key, and list tables append. updateTableData must run once after
 * every table has arrived, because it links rows across tables and derives the ranges and totals
 * that several lookups read. Lookups return null, or a new empty list, for keys never loaded, and
 * releaseTableData empties every store so the next load starts from nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds every table the game server sends at the title and answers the lookups on them.
///
/// Reply shape (GetReferenceDB), the same for every table; the rows sit under "Data" like the
/// game server's other lists, one row a list of column values in the order the row class reads:
///   one table (TableId in the request):  Data = {"TableId": 20, "Data": [[col0, col1, ...], ...]}
///   a batch (TableLst "1,2,3,4,5"):       Data = {"1": {"TableId": 1, "Data": [...]}, "2": {...}, ...}
/// The title asks for ItemEnchent (20) alone first, then 1 to 45 in batches of five, and calls
/// updateTableData when the table with id 45 has come, so 45 is the last entry of the last batch.
/// Ids that TableIndex does not name are answered with no rows and skipped here.
/// </summary>
public class TableDataManager
{
	/// <summary>
	/// Made on the first use of instance and kept from then on; releaseTableData clears its stores
	/// but keeps the object.
	/// </summary>
	private static TableDataManager m_pMain = null;
	public static TableDataManager instance
	{
		get
		{
			if (m_pMain == null)
			{
				m_pMain = new TableDataManager();
			}

			return m_pMain;
		}
	}

	/// <summary>
	/// Private, so instance is the only way to reach the object and every caller shares the same
	/// stores.
	/// </summary>
	private TableDataManager() {}

	#region Tables
	private Dictionary<int, UnitTableData> m_DicUnitTable = new Dictionary<int, UnitTableData>();
	/// <summary>
	/// Skin rows are kept here and attached to their units only in updateTableData, once every unit
	/// row is in.
	/// </summary>
	private List<UnitSkinTableData> m_UnitSkinList = new List<UnitSkinTableData>();
	private Dictionary<int, SkillTableData> m_DicSkillTable = new Dictionary<int, SkillTableData>();
	private Dictionary<int, int> m_DicSkillUpPrice = new Dictionary<int, int>();
	private Dictionary<int, GrowTableData> m_DicGrowTable = new Dictionary<int, GrowTableData>();
	private Dictionary<int, UpgradeGrowTableData> m_DicUpgradeGrowTable = new Dictionary<int, UpgradeGrowTableData>();
	private Dictionary<int, UnitEvolutionTableData> m_DicUnitEvolutionTable = new Dictionary<int, UnitEvolutionTableData>();
	private Dictionary<int, UnitPolishingTableData> m_DicUnitPolishingTable = new Dictionary<int, UnitPolishingTableData>();
	private Dictionary<int, PartyCombieTableData> m_DicPartyCombieTable = new Dictionary<int, PartyCombieTableData>();
	private Dictionary<StatType, BattlePointData> m_DicBattlePoint = new Dictionary<StatType, BattlePointData>();
	private Dictionary<int, ExpTableData> m_DicExpTable = new Dictionary<int, ExpTableData>();
	private Dictionary<int, VIPTableData> m_DicVIPTable = new Dictionary<int, VIPTableData>();
	/// <summary>
	/// Highest vipLv seen among the VIP rows; stays 0 when the VIP table brings no rows.
	/// </summary>
	private int m_nMaxVIPLv = 0;

	private Dictionary<int, WorldTableData> m_DicWorldTable = new Dictionary<int, WorldTableData>();
	private Dictionary<int, StageTableData> m_DicStageTable = new Dictionary<int, StageTableData>();
	/// <summary>
	/// Every stage index in rising order, rebuilt by updateTableData; get_NextBossStage walks it.
	/// </summary>
	private List<int> m_StageIndexList = new List<int>();
	/// <summary>
	/// World index (a stage index with its low six bits cleared) to that world's stage indices in
	/// rising order, filled by updateTableData.
	/// </summary>
	private Dictionary<int, List<int>> m_DicWorldStageList = new Dictionary<int, List<int>>();
	private Dictionary<int, StageExtraRewardTable> m_DicStageExtraReward = new Dictionary<int, StageExtraRewardTable>();
	private List<AchieveTableData> m_AchieveTableList = new List<AchieveTableData>();

	private Dictionary<ShopType, ShopTableData> m_DicShopTable = new Dictionary<ShopType, ShopTableData>();
	private Dictionary<int, CashStoreData> m_DicCashStoreTable = new Dictionary<int, CashStoreData>();
	private Dictionary<int, LevelPackageTableData> m_DicLevelPackage = new Dictionary<int, LevelPackageTableData>();

	private Dictionary<int, UpgradeUnitMatGradeTableData> m_DicUpgradeUnitMatGrade = new Dictionary<int, UpgradeUnitMatGradeTableData>();
	private Dictionary<int, UpgradeUnitMatTableData> m_DicUpgradeUnitMat = new Dictionary<int, UpgradeUnitMatTableData>();
	private Dictionary<int, UpgradeUnitMatRecipeTableData> m_DicUpgradeUnitMatRecipe = new Dictionary<int, UpgradeUnitMatRecipeTableData>();
	private Dictionary<int, EquipmentTableData> m_DicEquipmentTable = new Dictionary<int, EquipmentTableData>();
	private Dictionary<int, EquipmentMatTableData> m_DicEquipmentMatTable = new Dictionary<int, EquipmentMatTableData>();
	private Dictionary<int, EquipmentEvolutionTableData> m_DicEquipmentEvolution = new Dictionary<int, EquipmentEvolutionTableData>();
	private Dictionary<int, EtcItemTableData> m_DicEtcItemTable = new Dictionary<int, EtcItemTableData>();

	private Dictionary<int, TapTableData> m_DicTapTable = new Dictionary<int, TapTableData>();
	private Dictionary<int, TapSpSkillTableData> m_DicTapLimitSkTable = new Dictionary<int, TapSpSkillTableData>();

	private Dictionary<int, MissionTableData> m_DicMissionTable = new Dictionary<int, MissionTableData>();
	/// <summary>
	/// Missions grouped by type, holding the same row objects as m_DicMissionTable, so each mission
	/// sits in both.
	/// </summary>
	private Dictionary<MissionType, Dictionary<int, MissionTableData>> m_DicMissionTypeTable = new Dictionary<MissionType, Dictionary<int, MissionTableData>>();
	private Dictionary<int, MissionCodeTable> m_DicMissionCode = new Dictionary<int, MissionCodeTable>();

	private List<UserBattleTableData> m_UserBattleRankerList = new List<UserBattleTableData>();
	private Dictionary<int, GuildRaidTableData> m_DicGuildRaidTable = new Dictionary<int, GuildRaidTableData>();
	private List<GuildBattleRewardData> m_GuildBattleRewardList = new List<GuildBattleRewardData>();
	private Dictionary<int, RealRaidTableData> m_DicRealRaidTable = new Dictionary<int, RealRaidTableData>();
	/// <summary>
	/// Only the last RealRaid row of type 2 is kept here; those rows never enter
	/// m_DicRealRaidTable.
	/// </summary>
	private RealRaidTableData m_pRealPVPTableData = null;
	private Dictionary<TownType, List<TownLimitTableData>> m_DicTownLimit = new Dictionary<TownType, List<TownLimitTableData>>();
	private Dictionary<int, BroRewardTableData> m_DicBroReward = new Dictionary<int, BroRewardTableData>();
	private Dictionary<int, string> m_DicBorderTable = new Dictionary<int, string>();

	/// <summary>
	/// Null until the first getUnitSkillViewData call; releaseTableData sets it back to null so the
	/// local list is read again.
	/// </summary>
	private Dictionary<int, SkillViewData> m_DicSkillViewData = null;
	#endregion

	public Dictionary<int, UnitTableData> Dic_UnitTable { get { return m_DicUnitTable; } }
	public Dictionary<int, int> Dic_SkillUpPrice { get { return m_DicSkillUpPrice; } }
	public Dictionary<int, PartyCombieTableData> Dic_PartyCombieTableData { get { return m_DicPartyCombieTable; } }
	public Dictionary<int, CashStoreData> Dic_CashStoreTable { get { return m_DicCashStoreTable; } }
	public Dictionary<int, TapTableData> Dic_TapTableData { get { return m_DicTapTable; } }
	public Dictionary<int, TapSpSkillTableData> Dic_TapLimitSkTableData { get { return m_DicTapLimitSkTable; } }
	public List<UserBattleTableData> Lst_UserBattleRankerTable { get { return m_UserBattleRankerList; } }
	public Dictionary<int, GuildRaidTableData> Dic_GuildRaidTableData { get { return m_DicGuildRaidTable; } }
	public Dictionary<int, BroRewardTableData> Dic_BroRewardTableData { get { return m_DicBroReward; } }
	public Dictionary<int, string> Dic_BorderTable { get { return m_DicBorderTable; } }

	/// <summary>
	/// The real-time PvP row of the raid table (type 2); null when the table has none.
	/// </summary>
	public RealRaidTableData pRealPVPTableData { get { return m_pRealPVPTableData; } }

	public int MaxVIPLv { get { return m_nMaxVIPLv; } }

	#region Load
	/// <summary>
	/// Turns one table reply into its rows. Rows are read in the order they come.
	/// </summary>
	public void loadData(int tableID, Dictionary<string, object> data)
	{
		// A reply without a Data entry throws KeyNotFoundException, and rows that are not lists
		// throw InvalidCastException, which stops this table part way with its earlier rows
		// already stored.
		List<object> rows = (List<object>)data[JsonKey.Data];

		for (int i = 0; i < rows.Count; i++)
		{
			// Every row goes through the same switch, so a table id with no case below has its
			// rows read and nothing stored.
			loadRow((TableIndex)tableID, (List<object>)rows[i]);
		}
	}

	private void loadRow(TableIndex _index, List<object> _row)
	{
		switch (_index)
		{
			case TableIndex.Unit:
				{
					UnitTableData pData = new UnitTableData(_row);
					// Keyed stores use the indexer rather than Add: a later row with the same key
					// replaces the earlier one instead of throwing.
					m_DicUnitTable[pData.tableID] = pData;
				}
				break;
			case TableIndex.UnitSkin:
				m_UnitSkinList.Add(new UnitSkinTableData(_row));
				break;
			case TableIndex.Skill:
				{
					SkillTableData pData = new SkillTableData(_row);
					// No column gives it: at 100 a skill rises while its level stays below the unit's.
					pData.maxSkillLv = 100;
					m_DicSkillTable[pData.idx] = pData;
				}
				break;
			case TableIndex.SkillUpPrice:
				// Column 0 is the key and column 1 the value, both converted with Convert.ToInt32.
				m_DicSkillUpPrice[Convert.ToInt32(_row[0])] = Convert.ToInt32(_row[1]);
				break;
			case TableIndex.Grow:
				{
					GrowTableData pData = new GrowTableData(_row);
					m_DicGrowTable[pData.growID] = pData;
				}
				break;
			case TableIndex.UpgradeGrow:
				{
					UpgradeGrowTableData pData = new UpgradeGrowTableData(_row);
					m_DicUpgradeGrowTable[pData.upgradeGrowID] = pData;
				}
				break;
			case TableIndex.UnitEvolution:
				{
					UnitEvolutionTableData pData = new UnitEvolutionTableData(_row);
					m_DicUnitEvolutionTable[pData.evolutionNum] = pData;
				}
				break;
			case TableIndex.UnitPolishing:
				{
					UnitPolishingTableData pData = new UnitPolishingTableData(_row);
					// Two columns make the key, packed by get_PolishingKey: grow 3 and star 5 give
					// 773.
					m_DicUnitPolishingTable[get_PolishingKey(pData.growIDX, pData.starNum)] = pData;
				}
				break;
			case TableIndex.PartyCombie:
				{
					PartyCombieTableData pData = new PartyCombieTableData(_row);
					m_DicPartyCombieTable[pData.idx] = pData;
				}
				break;
			case TableIndex.BattlePoint:
				{
					BattlePointData pData = new BattlePointData(_row);
					m_DicBattlePoint[pData.statType] = pData;
				}
				break;
			case TableIndex.Exp:
				{
					ExpTableData pData = new ExpTableData(_row);
					m_DicExpTable[pData.level] = pData;
				}
				break;
			case TableIndex.VIP:
				{
					VIPTableData pData = new VIPTableData(_row);
					m_DicVIPTable[pData.vipLv] = pData;
					// Tracks the top VIP level while rows load, so MaxVIPLv needs no later pass
					// over the table.
					if (m_nMaxVIPLv < pData.vipLv)
						m_nMaxVIPLv = pData.vipLv;
				}
				break;
			case TableIndex.World:
				add_WorldTableData(_row);
				break;
			case TableIndex.Stage:
				{
					StageTableData pData = new StageTableData(_row);
					m_DicStageTable[pData.stageIndex] = pData;
				}
				break;
			case TableIndex.StageExtraReward:
				{
					StageExtraRewardTable pData = new StageExtraRewardTable(_row);
					m_DicStageExtraReward[pData.stageIndex] = pData;
				}
				break;
			case TableIndex.Achieve:
				m_AchieveTableList.Add(new AchieveTableData(_row));
				break;
			case TableIndex.Shop:
				{
					ShopTableData pData = new ShopTableData(_row);
					// Keyed by the row's shopIDX cast to ShopType, so get_ShopTableData finds a
					// shop by its enum value.
					m_DicShopTable[(ShopType)pData.shopIDX] = pData;
				}
				break;
			case TableIndex.CashStore:
				{
					CashStoreData pData = new CashStoreData(_row);
					m_DicCashStoreTable[pData.cashStoreIndex] = pData;
				}
				break;
			case TableIndex.LevelPackage:
				{
					LevelPackageTableData pData = new LevelPackageTableData(_row);
					m_DicLevelPackage[pData.buyItIdx] = pData;
				}
				break;
			case TableIndex.ItemEnchent:
				{
					UpgradeUnitMatGradeTableData pData = new UpgradeUnitMatGradeTableData(_row);
					m_DicUpgradeUnitMatGrade[pData.gradeNum] = pData;
				}
				break;
			case TableIndex.UpgradeUnitMat:
				{
					UpgradeUnitMatTableData pData = new UpgradeUnitMatTableData(_row);
					m_DicUpgradeUnitMat[pData.tableID] = pData;
				}
				break;
			case TableIndex.UpgradeUnitMatRecipe:
				{
					UpgradeUnitMatRecipeTableData pData = new UpgradeUnitMatRecipeTableData(_row);
					m_DicUpgradeUnitMatRecipe[pData.matRecipeIndex] = pData;
				}
				break;
			case TableIndex.Equipment:
				{
					EquipmentTableData pData = new EquipmentTableData(_row);
					m_DicEquipmentTable[pData.tableID] = pData;
				}
				break;
			case TableIndex.EquipmentMat:
				{
					EquipmentMatTableData pData = new EquipmentMatTableData(_row);
					m_DicEquipmentMatTable[pData.tableID] = pData;
				}
				break;
			case TableIndex.EquipmentEvolution:
				{
					EquipmentEvolutionTableData pData = new EquipmentEvolutionTableData(_row);
					m_DicEquipmentEvolution[pData.gradeNum] = pData;
				}
				break;
			case TableIndex.EtcItem:
				{
					EtcItemTableData pData = new EtcItemTableData(_row);
					m_DicEtcItemTable[pData.idx] = pData;
				}
				break;
			case TableIndex.Tap:
				{
					TapTableData pData = new TapTableData(_row);
					m_DicTapTable[pData.TapIdx] = pData;
				}
				break;
			case TableIndex.TapSpSkill:
				{
					TapSpSkillTableData pData = new TapSpSkillTableData(_row);
					m_DicTapLimitSkTable[pData.TapIdx] = pData;
				}
				break;
			case TableIndex.Mission:
				{
					MissionTableData pData = new MissionTableData(_row);
					m_DicMissionTable[pData.idx] = pData;
					// The mission is stored twice: by idx for get_MissionTableData, and by type
					// and then idx for get_MissionTableDic.
					if (!m_DicMissionTypeTable.ContainsKey(pData.type))
						m_DicMissionTypeTable.Add(pData.type, new Dictionary<int, MissionTableData>());
					m_DicMissionTypeTable[pData.type][pData.idx] = pData;
				}
				break;
			case TableIndex.MissionCode:
				{
					MissionCodeTable pData = new MissionCodeTable(_row);
					m_DicMissionCode[pData.code] = pData;
				}
				break;
			case TableIndex.UserBattle:
				m_UserBattleRankerList.Add(new UserBattleTableData(_row));
				break;
			case TableIndex.GuildRaid:
				// Stage rows and reward rows of one stage index (column 0) share one
				// GuildRaidTableData, made by whichever of them arrives first.
				get_GuildRaidTable(Convert.ToInt32(_row[0])).set_StageData(_row);
				break;
			case TableIndex.GuildRaidReward:
				// Reward rows come in rising rank order for each stage, as get_RewardData expects.
				get_GuildRaidTable(Convert.ToInt32(_row[0])).set_StageRewardData(_row);
				break;
			case TableIndex.GuildBattleReward:
				m_GuildBattleRewardList.Add(new GuildBattleRewardData(_row));
				break;
			case TableIndex.RealRaid:
				{
					RealRaidTableData pData = new RealRaidTableData(_row);
					// A type 2 row is the PvP row and leaves the raid dictionary untouched; every
					// other type is keyed by its index.
					if (pData.type == 2)
						m_pRealPVPTableData = pData;
					else
						m_DicRealRaidTable[pData.index] = pData;
				}
				break;
			case TableIndex.TownLimit:
				{
					TownLimitTableData pData = new TownLimitTableData(_row);
					if (!m_DicTownLimit.ContainsKey(pData.townType))
						m_DicTownLimit.Add(pData.townType, new List<TownLimitTableData>());
					m_DicTownLimit[pData.townType].Add(pData);
				}
				break;
			case TableIndex.BroReward:
				{
					BroRewardTableData pData = new BroRewardTableData(_row);
					m_DicBroReward[pData.level] = pData;
				}
				break;
			case TableIndex.Border:
				m_DicBorderTable[Convert.ToInt32(_row[0])] = Convert.ToString(_row[1]);
				break;
		}
	}

	/// <summary>
	/// Returns the stage's entry, first adding an empty one for a stage index not seen yet, so the
	/// two guild raid tables can arrive in either order.
	/// </summary>
	private GuildRaidTableData get_GuildRaidTable(int _stgIdx)
	{
		if (!m_DicGuildRaidTable.ContainsKey(_stgIdx))
			m_DicGuildRaidTable.Add(_stgIdx, new GuildRaidTableData(_stgIdx));
		return m_DicGuildRaidTable[_stgIdx];
	}

	/// <summary>
	/// Runs once every table has come: links the tables to each other (where a unit or material
	/// drops and is sold, what a material makes, a unit's skins, the heroes of a grow type) and
	/// fills the running totals that rows read from the row before.
	/// </summary>
	public void updateTableData()
	{
		// 스킨
		for (int i = 0; i < m_UnitSkinList.Count; i++)
		{
			// A skin whose unit is not in the unit table is dropped without notice.
			UnitTableData pUnit = get_UnitTable(m_UnitSkinList[i].m_nUnitTableID);
			if (pUnit != null)
				pUnit.addSkinData(m_UnitSkinList[i]);
		}

		// 성장 타입별 영웅
		foreach (UnitTableData pUnit in m_DicUnitTable.Values)
		{
			GrowTableData pGrow = get_GrowTableData(pUnit.growType);
			// The Contains check keeps a unit from being listed twice under its grow type when
			// this method runs again.
			if (pGrow != null && !pGrow.heroList.Contains(pUnit.tableID))
				pGrow.heroList.Add(pUnit.tableID);
		}

		// 상점 판매 영웅
		foreach (ShopTableData pShop in m_DicShopTable.Values)
		{
			for (int i = 0; i < pShop.monIDX.Length; i++)
			{
				UnitTableData pUnit = get_UnitTable(pShop.monIDX[i]);
				if (pUnit != null && !pUnit.sellShopList.Contains((ShopType)pShop.shopIDX))
					pUnit.sellShopList.Add((ShopType)pShop.shopIDX);
			}
		}

		// 스테이지 순서, 월드별 스테이지, 드랍 스테이지
		m_StageIndexList.Clear();
		// Stage keys are copied and sorted so stages are visited in index order; the dungeon type
		// holds the top bits and the world the next six, so this groups stages by dungeon, then
		// world, then stage number.
		m_StageIndexList.AddRange(m_DicStageTable.Keys);
		m_StageIndexList.Sort();
		m_DicWorldStageList.Clear();
		for (int i = 0; i < m_StageIndexList.Count; i++)
		{
			StageTableData pStage = m_DicStageTable[m_StageIndexList[i]];

			// Clearing the low six bits gives the world index, the same packing as
			// StageData.worldIndex: stage 4227 (dungeon 1, world 2, stage 3) maps to 4224.
			int nWorldIndex = (pStage.stageIndex >> 6) << 6;
			if (!m_DicWorldStageList.ContainsKey(nWorldIndex))
				m_DicWorldStageList.Add(nWorldIndex, new List<int>());
			m_DicWorldStageList[nWorldIndex].Add(pStage.stageIndex);

			// Drop stages are added without a Contains check, unlike the other links here, so a
			// second call before releaseTableData lists each drop stage again; visited in index
			// order, each list comes out sorted by stage.
			for (int j = 0; j < pStage.aUnitPiece.Length; j++)
			{
				UnitTableData pUnit = get_UnitTable(pStage.aUnitPiece[j]);
				if (pUnit != null)
					pUnit.dropStageList.Add(pStage.stageData);
			}
			for (int j = 0; j < pStage.aUpgradeUnitMat.Length; j++)
			{
				UpgradeUnitMatTableData pMat = get_UpgradeUnitMatTableData(pStage.aUpgradeUnitMat[j]);
				if (pMat != null)
					pMat.dropStageList.Add(pStage.stageData);
			}
			for (int j = 0; j < pStage.aEquipmentMat.Length; j++)
			{
				EquipmentMatTableData pMat = get_EquipmentMatTableData(pStage.aEquipmentMat[j]);
				if (pMat != null)
					pMat.dropStageList.Add(pStage.stageData);
			}
		}

		// 상위 재료, 레시피
		foreach (UpgradeUnitMatTableData pMat in m_DicUpgradeUnitMat.Values)
		{
			// Reverses the material lists: each lower material records every higher material that
			// uses it.
			for (int i = 0; i < pMat.aMatID.Length; i++)
			{
				UpgradeUnitMatTableData pLow = get_UpgradeUnitMatTableData(pMat.aMatID[i]);
				if (pLow != null && !pLow.highMatList.Contains(pMat.tableID))
					pLow.highMatList.Add(pMat.tableID);
			}
		}
		foreach (UpgradeUnitMatRecipeTableData pRecipe in m_DicUpgradeUnitMatRecipe.Values)
		{
			for (int i = 0; i < pRecipe.aMatID.Length; i++)
			{
				UpgradeUnitMatTableData pMat = get_UpgradeUnitMatTableData(pRecipe.aMatID[i]);
				if (pMat != null && !pMat.recipeList.Contains(pRecipe.matRecipeIndex))
					pMat.recipeList.Add(pRecipe.matRecipeIndex);
			}
		}
		foreach (EquipmentTableData pEquip in m_DicEquipmentTable.Values)
		{
			for (int i = 0; i < pEquip.aUpgradeMat.Length; i++)
			{
				// Null slots of aUpgradeMat are skipped.
				if (pEquip.aUpgradeMat[i] == null)
					continue;
				EquipmentMatTableData pMat = get_EquipmentMatTableData(pEquip.aUpgradeMat[i].matID);
				if (pMat != null && !pMat.highEquipmentList.Contains(pEquip.tableID))
					pMat.highEquipmentList.Add(pEquip.tableID);
			}
		}

		// 레벨별 경험치 구간
		List<int> levelList = new List<int>(m_DicExpTable.Keys);
		// Levels are sorted so each row gets the team and unit exp of the next lower level
		// present, and the lowest level gets 0; with levels 1 and 2 and a teamExp of 100 at level
		// 1, level 2 gets a before value of 100.
		levelList.Sort();
		int nBeforeTeamExp = 0;
		int nBeforeUnitExp = 0;
		for (int i = 0; i < levelList.Count; i++)
		{
			ExpTableData pExp = m_DicExpTable[levelList[i]];
			pExp.set_BeforeTeamExp(nBeforeTeamExp);
			pExp.set_BeforeUnitExp(nBeforeUnitExp);
			nBeforeTeamExp = pExp.teamExp;
			nBeforeUnitExp = pExp.unitExp;
		}

		// 랭크 구간: 다음 구간의 시작 순위 - 1 까지
		m_UserBattleRankerList.Sort((a, b) => a.StarkRk.CompareTo(b.StarkRk));
		// With tiers starting at ranks 1, 11 and 51, FinRk becomes 10 and 50; the loop stops one
		// short, so the last tier keeps the FinRk its row was read with.
		for (int i = 0; i < m_UserBattleRankerList.Count - 1; i++)
		{
			m_UserBattleRankerList[i].FinRk = m_UserBattleRankerList[i + 1].StarkRk - 1;
		}

		// 승급 능력치 누적: 같은 직업/영웅/공격 타입 안에서 승급 순서대로
		List<int> upgradeGrowList = new List<int>(m_DicUpgradeGrowTable.Keys);
		upgradeGrowList.Sort();
		// Upgrade grow keys pack the grow type above four bits (see get_UpgradeGrowTableData), so
		// id >> 4 is the group; sorted keys put each group's upgrades together in rising order,
		// and the stat array restarts at zero whenever the group changes.
		int[] preStat = new int[4];
		int nPreGroup = -1;
		for (int i = 0; i < upgradeGrowList.Count; i++)
		{
			UpgradeGrowTableData pData = m_DicUpgradeGrowTable[upgradeGrowList[i]];
			if ((pData.upgradeGrowID >> 4) != nPreGroup)
			{
				nPreGroup = pData.upgradeGrowID >> 4;
				preStat = new int[4];
			}
			// The array is passed by ref, so whatever one row leaves in it is what the next row of
			// the same group receives.
			pData.add_PreData(ref preStat);
		}

		// 타운 제한은 레벨 순서
		foreach (List<TownLimitTableData> pList in m_DicTownLimit.Values)
		{
			// get_TownLimitTableData depends on this rising level order.
			pList.Sort((a, b) => a.userLevel.CompareTo(b.userLevel));
		}
	}

	/// <summary>
	/// Adds a world that the table lacks, from a row of the table or of the dungeon list.
	/// </summary>
	public void add_WorldTableData(List<object> _row)
	{
		WorldTableData pData = new WorldTableData(_row);
		// Keyed by worldIndex through the indexer, so a row for a world already present replaces
		// the stored one.
		m_DicWorldTable[pData.worldIndex] = pData;
	}

	/// <summary>
	/// Sound names of a unit from the sound lists: IDX is the unit's table ID. Raid bosses take all
	/// six skill sounds, other units their attack, skill, die and hit sounds.
	/// </summary>
	public void loadUnitSound(Dictionary<string, object> data)
	{
		UnitTableData pData = get_UnitTable(JsonDecode.toInt(JsonKey.IDX, data));
		if (pData == null)
			return;

		// Both raid boss group types take the boss sound set; every other group type takes the
		// normal set.
		if (pData.monGroupType == MonGroupType.RaidBoss || pData.monGroupType == MonGroupType.RealRaidBoss)
			pData.addBossSoundData(data);
		else
			pData.addSoundData(data);
	}

	/// <summary>
	/// One voice of a unit's main skill: IDX is the unit's table ID, ID the skill and Name the sound.
	/// </summary>
	public void loadUnitVoice(Dictionary<string, object> data)
	{
		UnitTableData pData = get_UnitTable(JsonDecode.toInt(JsonKey.IDX, data));
		if (pData == null)
			return;

		pData.addVoiceData(JsonDecode.toInt(JsonKey.ID, data), JsonDecode.toString(JsonKey.Name, data));
	}

	/// <summary>
	/// Empties every table, so the next title loads them again.
	/// </summary>
	public void releaseTableData()
	{
		// Clears in place, so a dictionary or list handed out earlier through a Dic_ property or
		// getter is emptied as well; the PvP row and the skill view cache are reset to null
		// instead.
		m_DicUnitTable.Clear();
		m_UnitSkinList.Clear();
		m_DicSkillTable.Clear();
		m_DicSkillUpPrice.Clear();
		m_DicGrowTable.Clear();
		m_DicUpgradeGrowTable.Clear();
		m_DicUnitEvolutionTable.Clear();
		m_DicUnitPolishingTable.Clear();
		m_DicPartyCombieTable.Clear();
		m_DicBattlePoint.Clear();
		m_DicExpTable.Clear();
		m_DicVIPTable.Clear();
		m_nMaxVIPLv = 0;

		m_DicWorldTable.Clear();
		m_DicStageTable.Clear();
		m_StageIndexList.Clear();
		m_DicWorldStageList.Clear();
		m_DicStageExtraReward.Clear();
		m_AchieveTableList.Clear();

		m_DicShopTable.Clear();
		m_DicCashStoreTable.Clear();
		m_DicLevelPackage.Clear();

		m_DicUpgradeUnitMatGrade.Clear();
		m_DicUpgradeUnitMat.Clear();
		m_DicUpgradeUnitMatRecipe.Clear();
		m_DicEquipmentTable.Clear();
		m_DicEquipmentMatTable.Clear();
		m_DicEquipmentEvolution.Clear();
		m_DicEtcItemTable.Clear();

		m_DicTapTable.Clear();
		m_DicTapLimitSkTable.Clear();

		m_DicMissionTable.Clear();
		m_DicMissionTypeTable.Clear();
		m_DicMissionCode.Clear();

		m_UserBattleRankerList.Clear();
		m_DicGuildRaidTable.Clear();
		m_GuildBattleRewardList.Clear();
		m_DicRealRaidTable.Clear();
		m_pRealPVPTableData = null;
		m_DicTownLimit.Clear();
		m_DicBroReward.Clear();
		m_DicBorderTable.Clear();

		m_DicSkillViewData = null;
	}
	#endregion

	#region Unit
	public UnitTableData get_UnitTable(int _tableID)
	{
		if (m_DicUnitTable.ContainsKey(_tableID))
			return m_DicUnitTable[_tableID];
		return null;
	}

	public SkillTableData get_SkillTableData(int _skillIdx)
	{
		if (m_DicSkillTable.ContainsKey(_skillIdx))
			return m_DicSkillTable[_skillIdx];
		return null;
	}

	/// <summary>
	/// How the skill's preview plays, from the local list UnitSkillView (IDX, Type, hero and monster
	/// counts), read the first time one is asked for; null for a skill the list lacks.
	/// </summary>
	public SkillViewData getUnitSkillViewData(int _skillIdx)
	{
		if (m_DicSkillViewData == null)
		{
			// The cache is set before the text is read, so when the text is missing or parses to
			// null the empty dictionary stays and the file is not read again until
			// releaseTableData.
			m_DicSkillViewData = new Dictionary<int, SkillViewData>();
			string sText = ResourceManager.instance.LoadLocalText("UnitSkillView");
			List<object> jList = sText == null ? null : (List<object>)MiniJSON.Json.Deserialize(sText);
			if (jList != null)
			{
				for (int i = 0; i < jList.Count; i++)
				{
					SkillViewData pData = new SkillViewData((Dictionary<string, object>)jList[i]);
					m_DicSkillViewData[pData.idx] = pData;
				}
			}
		}

		if (m_DicSkillViewData.ContainsKey(_skillIdx))
			return m_DicSkillViewData[_skillIdx];
		return null;
	}

	public GrowTableData get_GrowTableData(int _growID)
	{
		if (m_DicGrowTable.ContainsKey(_growID))
			return m_DicGrowTable[_growID];
		return null;
	}

	public UpgradeGrowTableData get_UpgradeGrowTableData(int _growType, int _upgradeNum)
	{
		// The grow type is shifted by four and the upgrade number added: grow type 2 and upgrade 3
		// give 35; an upgrade number of 16 or more would reach into the next grow type's keys.
		int nKey = (_growType << 4) + _upgradeNum;
		if (m_DicUpgradeGrowTable.ContainsKey(nKey))
			return m_DicUpgradeGrowTable[nKey];
		return null;
	}

	public UnitEvolutionTableData get_UnitEvolutionTableData(int _evolutionNum)
	{
		if (m_DicUnitEvolutionTable.ContainsKey(_evolutionNum))
			return m_DicUnitEvolutionTable[_evolutionNum];
		return null;
	}

	private int get_PolishingKey(int _growIDX, int _starNum)
	{
		// The star number takes the low eight bits: grow 3 and star 5 give 3 * 256 + 5 = 773.
		return (_growIDX << 8) + _starNum;
	}

	public UnitPolishingTableData get_unitPolishingData(int _growIDX, int _starNum)
	{
		int nKey = get_PolishingKey(_growIDX, _starNum);
		if (m_DicUnitPolishingTable.ContainsKey(nKey))
			return m_DicUnitPolishingTable[nKey];
		return null;
	}

	public PartyCombieTableData get_PartyCombieData(int _idx)
	{
		if (m_DicPartyCombieTable.ContainsKey(_idx))
			return m_DicPartyCombieTable[_idx];
		return null;
	}

	public ExpTableData get_ExpTableData(int _level)
	{
		if (m_DicExpTable.ContainsKey(_level))
			return m_DicExpTable[_level];
		return null;
	}

	public VIPTableData get_VIPTableData(int _vipLv)
	{
		if (m_DicVIPTable.ContainsKey(_vipLv))
			return m_DicVIPTable[_vipLv];
		return null;
	}
	#endregion

	#region World, Stage
	public Dictionary<int, WorldTableData> get_WorldTableDic()
	{
		return m_DicWorldTable;
	}

	public WorldTableData get_WorldTableData(int _worldIndex)
	{
		if (m_DicWorldTable.ContainsKey(_worldIndex))
			return m_DicWorldTable[_worldIndex];
		return null;
	}

	public WorldTableData get_WorldTableData(DungeonType _dungeonType, int _worldNum)
	{
		// Packs the same way as StageData.worldIndex: dungeon 1 and world 2 give 4096 + 128 =
		// 4224.
		return get_WorldTableData(((int)_dungeonType << 12) + (_worldNum << 6));
	}

	public StageTableData get_StageTableData(int _stageIndex)
	{
		if (m_DicStageTable.ContainsKey(_stageIndex))
			return m_DicStageTable[_stageIndex];
		return null;
	}

	/// <summary>
	/// Stage indices of a world in rising order; an empty list for a world the table lacks.
	/// </summary>
	public List<int> get_WorldStageList(DungeonType _dungeonType, int _worldNum)
	{
		int nWorldIndex = ((int)_dungeonType << 12) + (_worldNum << 6);
		// For a known world the stored list itself is returned, so a caller that changes it
		// changes what later calls see; only a miss gets a fresh empty list.
		if (m_DicWorldStageList.ContainsKey(nWorldIndex))
			return m_DicWorldStageList[nWorldIndex];
		return new List<int>();
	}

	/// <summary>
	/// The first boss stage after the given one in the same dungeon; the given stage when no boss
	/// follows it.
	/// </summary>
	public StageData get_NextBossStage(StageData _stageData)
	{
		// Walks the sorted index list and skips stages at or before the given one; because the
		// dungeon type sits in the top bits, the first stage of another dungeon ends the search.
		for (int i = 0; i < m_StageIndexList.Count; i++)
		{
			int nIndex = m_StageIndexList[i];
			if (nIndex <= _stageData.stageIndex)
				continue;

			StageTableData pStage = m_DicStageTable[nIndex];
			if (pStage.dungeonType != _stageData.dungeonType)
				break;

			if (pStage.stageType == StageType.Boss)
				return new StageData(nIndex);
		}
		return _stageData;
	}

	/// <summary>
	/// The first stage of the special world of this kind for the player's level: the world with the
	/// highest enter level that the level reaches. Null when none does.
	/// </summary>
	public StageTableData get_SpStageTableData(DungeonType _dungeonType, SpDungeonType _spType, int _playerLv)
	{
		WorldTableData pWorld = null;
		foreach (WorldTableData pData in m_DicWorldTable.Values)
		{
			if (pData.dungeonType != _dungeonType || pData.spType != _spType || pData.enterLevel > _playerLv)
				continue;

			// Keeps the qualifying world with the highest enterLevel, and on a tie the one met
			// first stays; enter levels 10, 30 and 50 with player level 40 pick the world at 30.
			if (pWorld == null || pWorld.enterLevel < pData.enterLevel)
				pWorld = pData;
		}

		if (pWorld == null)
			return null;

		List<int> stageList = get_WorldStageList(pWorld.dungeonType, pWorld.worldNum);
		if (stageList.Count == 0)
			return null;

		// The world's stage list is sorted, so index 0 is its lowest stage index.
		return get_StageTableData(stageList[0]);
	}

	public StageExtraRewardTable get_StageExtraReward(int _stageIndex)
	{
		if (m_DicStageExtraReward.ContainsKey(_stageIndex))
			return m_DicStageExtraReward[_stageIndex];
		return null;
	}

	/// <summary>
	/// Star rewards of a world; the achievement type of a world is its dungeon type.
	/// </summary>
	public List<AchieveTableData> get_AchieveTableData(DungeonType _dungeonType, int _worldNum)
	{
		List<AchieveTableData> pList = new List<AchieveTableData>();
		for (int i = 0; i < m_AchieveTableList.Count; i++)
		{
			// The two enums are compared as numbers, so an achievement type matches the dungeon
			// type with the same value.
			if (m_AchieveTableList[i].achieveType == (AchieveType)_dungeonType && m_AchieveTableList[i].worldNum == _worldNum)
				pList.Add(m_AchieveTableList[i]);
		}
		return pList;
	}

	/// <summary>
	/// The star count of the world's last star reward, the most a world's stars are counted to.
	/// </summary>
	public int get_MaxClearWorldStar(DungeonType _dungeonType, int _worldNum)
	{
		int nMax = 0;
		List<AchieveTableData> pList = get_AchieveTableData(_dungeonType, _worldNum);
		for (int i = 0; i < pList.Count; i++)
		{
			// 0 when the world has no star rewards.
			if (nMax < pList[i].achieveCnt)
				nMax = pList[i].achieveCnt;
		}
		return nMax;
	}
	#endregion

	#region Shop
	public ShopTableData get_ShopTableData(ShopType _shopType)
	{
		if (m_DicShopTable.ContainsKey(_shopType))
			return m_DicShopTable[_shopType];
		return null;
	}

	/// <summary>
	/// The dungeon map's market opens with the normal shop.
	/// </summary>
	public int getDungeonShopOpenLv()
	{
		ShopTableData pData = get_ShopTableData(ShopType.NormalShop);
		if (pData != null)
			return pData.openTeamLv;
		// 0 when no normal shop row was loaded.
		return 0;
	}

	public CashStoreData get_CashStoreData(MoneyType _itemType, int _itemID)
	{
		// The item type is shifted by ten and the item id added: type 3 and id 7 give 3079; rows
		// are stored by their cashStoreIndex, so a row is found only where that index equals this
		// packing.
		int nKey = ((int)_itemType << 10) + _itemID;
		if (m_DicCashStoreTable.ContainsKey(nKey))
			return m_DicCashStoreTable[nKey];
		return null;
	}

	public LevelPackageTableData get_LevelPackage(int _buyItIdx)
	{
		if (m_DicLevelPackage.ContainsKey(_buyItIdx))
			return m_DicLevelPackage[_buyItIdx];
		return null;
	}
	#endregion

	#region Item
	public UpgradeUnitMatGradeTableData get_UpgradeUnitMatGradeTableData(int _gradeNum)
	{
		if (m_DicUpgradeUnitMatGrade.ContainsKey(_gradeNum))
			return m_DicUpgradeUnitMatGrade[_gradeNum];
		return null;
	}

	public UpgradeUnitMatTableData get_UpgradeUnitMatTableData(int _tableID)
	{
		if (m_DicUpgradeUnitMat.ContainsKey(_tableID))
			return m_DicUpgradeUnitMat[_tableID];
		return null;
	}

	public UpgradeUnitMatRecipeTableData get_UpgradeUnitMatRecipeTableData(int _matRecipeIndex)
	{
		if (m_DicUpgradeUnitMatRecipe.ContainsKey(_matRecipeIndex))
			return m_DicUpgradeUnitMatRecipe[_matRecipeIndex];
		return null;
	}

	public UpgradeUnitMatRecipeTableData get_UpgradeUnitMatRecipeTableData(int _growType, int _upgradeNum)
	{
		// Recipe keys shift the grow type by five, not four as the upgrade grow keys do: grow type
		// 2 and upgrade 3 give 67.
		return get_UpgradeUnitMatRecipeTableData((_growType << 5) + _upgradeNum);
	}

	public EquipmentTableData get_EquipmentTableData(int _tableID)
	{
		if (m_DicEquipmentTable.ContainsKey(_tableID))
			return m_DicEquipmentTable[_tableID];
		return null;
	}

	public EquipmentMatTableData get_EquipmentMatTableData(int _tableID)
	{
		if (m_DicEquipmentMatTable.ContainsKey(_tableID))
			return m_DicEquipmentMatTable[_tableID];
		return null;
	}

	public EquipmentEvolutionTableData get_EquipmentEvolutionTableData(int _gradeNum)
	{
		if (m_DicEquipmentEvolution.ContainsKey(_gradeNum))
			return m_DicEquipmentEvolution[_gradeNum];
		return null;
	}

	public EtcItemTableData get_EtcItemTableData(int _idx)
	{
		if (m_DicEtcItemTable.ContainsKey(_idx))
			return m_DicEtcItemTable[_idx];
		return null;
	}
	#endregion

	#region Tap
	public TapTableData get_TapSkillTableData(int _tapIdx)
	{
		if (m_DicTapTable.ContainsKey(_tapIdx))
			return m_DicTapTable[_tapIdx];
		return null;
	}

	public TapSpSkillTableData get_TapSpSkillTableData(int _tapIdx)
	{
		if (m_DicTapLimitSkTable.ContainsKey(_tapIdx))
			return m_DicTapLimitSkTable[_tapIdx];
		return null;
	}
	#endregion

	#region Mission
	public Dictionary<int, MissionTableData> get_MissionTableDic(MissionType _type)
	{
		if (m_DicMissionTypeTable.ContainsKey(_type))
			return m_DicMissionTypeTable[_type];
		// Returns null rather than an empty dictionary for a type with no missions, so callers
		// must check.
		return null;
	}

	public MissionTableData get_MissionTableData(int _idx)
	{
		if (m_DicMissionTable.ContainsKey(_idx))
			return m_DicMissionTable[_idx];
		return null;
	}

	public MissionCodeTable get_MissionCodeTable(int _code)
	{
		if (m_DicMissionCode.ContainsKey(_code))
			return m_DicMissionCode[_code];
		return null;
	}
	#endregion

	#region Battle, Raid, Town
	/// <summary>
	/// The reward tier the rank falls in (start rank to the next tier's start - 1); null for a rank
	/// before the first tier, such as 0 for no rank.
	/// </summary>
	public UserBattleTableData getUserBattleTable(int _rank)
	{
		for (int i = 0; i < m_UserBattleRankerList.Count; i++)
		{
			// Linear scan over the tiers, which updateTableData sorted; a rank below the first
			// tier's start, or past the last tier's FinRk, returns null.
			if (m_UserBattleRankerList[i].StarkRk <= _rank && _rank <= m_UserBattleRankerList[i].FinRk)
				return m_UserBattleRankerList[i];
		}
		return null;
	}

	public GuildRaidTableData get_GuildRaidTableData(int _stgIdx)
	{
		if (m_DicGuildRaidTable.ContainsKey(_stgIdx))
			return m_DicGuildRaidTable[_stgIdx];
		return null;
	}

	public List<GuildBattleRewardData> get_GuildBattleRewardList()
	{
		return m_GuildBattleRewardList;
	}

	public Dictionary<int, RealRaidTableData> get_RealRaidTableDic()
	{
		return m_DicRealRaidTable;
	}

	public RealRaidTableData get_RealRaidTableData(int _index)
	{
		if (m_DicRealRaidTable.ContainsKey(_index))
			return m_DicRealRaidTable[_index];
		return null;
	}

	/// <summary>
	/// Limit rows of a town type in rising level order; an empty list for a type the table lacks.
	/// </summary>
	public List<TownLimitTableData> get_LimitTableList(TownType _townType)
	{
		if (m_DicTownLimit.ContainsKey(_townType))
			return m_DicTownLimit[_townType];
		return new List<TownLimitTableData>();
	}

	/// <summary>
	/// The highest row the level reaches; below every row, the first row, whose level then shows
	/// what is still locked. Null for a type the table lacks.
	/// </summary>
	public TownLimitTableData get_TownLimitTableData(TownType _townType, int _userLevel)
	{
		List<TownLimitTableData> pList = get_LimitTableList(_townType);
		if (pList.Count == 0)
			return null;

		// Starts at the lowest row and moves to each later row the level reaches, ending on the
		// highest such row: rows at 5, 10 and 20 give the row at 10 for level 12 and the row at 5
		// for level 3.
		TownLimitTableData pData = pList[0];
		for (int i = 1; i < pList.Count; i++)
		{
			if (pList[i].userLevel <= _userLevel)
				pData = pList[i];
		}
		return pData;
	}
	#endregion
}
