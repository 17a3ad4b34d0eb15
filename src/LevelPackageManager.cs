/*
 * Offers level packages. Cash-store entries of the level package type are collected once and
 * cached. Bought packages and those whose level range excludes the player are dropped. Each call
 * to check_OpenLevelPackage then opens at most one package popup that has not been opened this run
 * and was not seen today.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPackageManager
{
    static LevelPackageManager m_pData = null;

    List<CashStoreData> m_LevelPackageStoreList = new List<CashStoreData>();

    LevelPackageManager()
    { }

    /// <summary>
    /// Indexed by package ID, so IDs must lie from 0 to 63. Nothing here clears an entry once it is
    /// set.
    /// </summary>
    public static bool[] OpenLevelPackage = new bool[64];

    public static LevelPackageManager instance
    {
        get 
        {
            if(m_pData == null)
            {
                m_pData = new LevelPackageManager();
            }

            return m_pData;
        }
    }

    /// <summary>
    /// Emptying the cache makes the next lookup rebuild it from the cash store table.
    /// </summary>
    public void init()
    {
        m_LevelPackageStoreList.Clear();
    }

    List<int> get_PossibleLevelPackage()
    {
        // The table is scanned only while the cache is empty.
        if (m_LevelPackageStoreList.Count <= 0)
        {
            // 레벨 패키지 데이터를 지니고 있습니다...
            Dictionary<int, CashStoreData>.Enumerator e = TableDataManager.instance.Dic_CashStoreTable.GetEnumerator();
            while(e.MoveNext())
            {
                if(e.Current.Value.itemType == MoneyType.LevelPackage)
                {
                    m_LevelPackageStoreList.Add(e.Current.Value);
                }
            }
        }

        List<int> returnLevelList = new List<int>();

        for(int i = 0; i < m_LevelPackageStoreList.Count; ++i)
        {
            int idx = m_LevelPackageStoreList[i].itemID;

            // Bought packages are skipped before the level table is looked up.
            if(isBuyLvPackage(idx))
                continue;

            LevelPackageTableData levelPackByID = TableDataManager.instance.get_LevelPackage(idx);
            if(levelPackByID == null)
                continue;

            // Both level bounds are inclusive. With a range of 10 to 20, players at level 10 and
            // level 20 both qualify.
            if (levelPackByID.minOpenUserLv <= UserMain.instance.playerLv &&
                UserMain.instance.playerLv <= levelPackByID.maxOpenUserLv)
            {
                // Returns buyItIdx from the level table, not the store itemID.
                returnLevelList.Add(levelPackByID.buyItIdx);
            }
        }

        return returnLevelList;
    }

    public bool check_OpenLevelPackage()
    {
        // 기 구매 레벨팩은 제외....
        List<int> iDList = get_PossibleLevelPackage();
        
        if(iDList.Count <= 0)
        {
            return false;
        }

        for(int i = 0; i < iDList.Count; ++i)
        {
            int ID = iDList[i];

            // Packages already opened this run are skipped before the daily check.
            if (OpenLevelPackage[ID] == true)
                continue;

            // 오늘 본사람이면 패스
            if (UserMain.instance.check_SameTodayValue(UserMain.instance.get_SaveLevelPackageName(ID)))
                continue;

            // The flag is set before opening the menu, and the early return limits each call to a
            // single popup.
            OpenLevelPackage[ID] = true;
            // ID 1 maps to LevelPackageUI1, so the enum values must be consecutive in ID order.
            UIManager.instance.addUIMenu((UI_InfoType)((int)UI_InfoType.LevelPackageUI1 + ID - 1));
            return true;
        }

        return false;
    }


    // 한번만 구매 비트처리
    public bool isBuyLvPackage(int _itemID)
    {
        // Each package owns one bit of lvPkgBuyValue, and the shift binds before the &. For item 3
        // the mask is 8, and a value of 10 (binary 1010) gives 8, so that package counts as
        // bought.
        if((1 << _itemID & UserMain.instance.lvPkgBuyValue) != 0)
        {
            return true;
        }

        return false;
    }
}
