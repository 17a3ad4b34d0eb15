/// <summary>
/// Holds two kinds of shop table rows, both built from positional value lists. CashStoreData reads
/// a cash store item and packs its item type and ID into one index. ShopTableData reads a shop's
/// open requirements, reset timing, a ten-step reset table and five monster indices. It then
/// returns the reset value for a given reset count and says whether the shop is open for the
/// current player.
/// </summary>
public class CashStoreData
{
    private int m_nCashStoreIndex;
    private MoneyType m_ItemType;
    private int m_nItemID;
    private int m_nItemCount;
    private int m_nEventBonus;
    private int m_nVipPoint;
    private int m_nCashNum;
    private string m_productID;

    public CashStoreData(System.Collections.Generic.List<object> values)
    {
        int cnt = 0;
        m_ItemType      = (MoneyType)(System.Convert.ToInt32(values[cnt++]));
        m_nItemID       = System.Convert.ToInt32(values[cnt++]);
        m_nItemCount    = System.Convert.ToInt32(values[cnt++]);
        m_nEventBonus   = System.Convert.ToInt32(values[cnt++]);
        m_nVipPoint     = System.Convert.ToInt32(values[cnt++]);
        m_nCashNum      = System.Convert.ToInt32(values[cnt++]);
        m_productID     = System.Convert.ToString(values[cnt++]);
        // Packs the type above ten bits of ID: type 2 with ID 5 gives (2 << 10) + 5 = 2053.
        // Indices stay distinct while IDs stay within 0 to 1023.
        m_nCashStoreIndex = ((int)itemType << 10) + itemID;        
    }

    public int cashStoreIndex
    {
        get { return m_nCashStoreIndex; }
    }

    public MoneyType itemType
    {
        get { return m_ItemType; }
    }

    public int itemID
    {
        get { return m_nItemID; }
    }

    public int itemCount
    {
        get { return m_nItemCount; }
    }

    public int eventBonus
    {
        get { return m_nEventBonus; }
    }

    public int vipPoint
    {
        get { return m_nVipPoint; }
    }

    public int cashNum
    {
        get { return m_nCashNum; }
    }

    public string productID
    {
        get { return m_productID; }
    }

    /// <summary>
    /// 상품명
    /// </summary>
    public string itemName
    {
        get
        {
            // MonthPay items use a fixed name. Every other type formats the count together with
            // the point name indexed by the item type's int value.
            if(itemType == MoneyType.MonthPay)
            {
                return TextData.CashShopText[0];
            }
            return string.Format(TextData.StatInfoText[0], itemCount, TextData.UserPointText[(int)itemType]);
        }
    }
}

public class ShopTableData
{
    private int m_ShopIndex;

    private int m_OpenVIPLv;
    private int m_OpenTeamLv;

    private int m_ResetBaseTime;
    private int m_ResetTerm;

    private MoneyType m_ResetItemType;
    private int[] m_ResetNum = new int[10];

    private int[] m_MonIdx = new int[5];

    /// <summary>
    /// Consumes exactly 21 values: six scalar columns, ten reset values, then five monster indices.
    /// </summary>
    public ShopTableData(System.Collections.Generic.List<object> values)
    {
        int cnt = 0;
        m_ShopIndex = System.Convert.ToInt32(values[cnt++]);
        m_OpenVIPLv = System.Convert.ToInt32(values[cnt++]);
        m_OpenTeamLv = System.Convert.ToInt32(values[cnt++]);
        m_ResetBaseTime = System.Convert.ToInt32(values[cnt++]);
        m_ResetTerm = System.Convert.ToInt32(values[cnt++]);
        m_ResetItemType = (MoneyType)(System.Convert.ToInt32(values[cnt++]));

        for (int i = 0; i < m_ResetNum.Length; i++)
        {
            m_ResetNum[i] = System.Convert.ToInt32(values[cnt++]);
        }

        for (int i = 0; i < m_MonIdx.Length; i++)
        {
            m_MonIdx[i] = System.Convert.ToInt32(values[cnt++]);
        }
    }

    public int shopIDX
    {
        get { return m_ShopIndex; }
    }

    public int openVIPLv
    {
        get { return m_OpenVIPLv; }
    }

    public int openTeamLv
    {
        get { return m_OpenTeamLv; }
    }

    public MoneyType resetType
    {
        get { return m_ResetItemType; }
    }

    public int[] monIDX
    {
        get { return m_MonIdx; }
    }    

    public int baseTime
    {
        get { return m_ResetBaseTime; }
    }

    public int resetTerm
    {
        get { return m_ResetTerm; }
    }

    /// <summary>
    /// Maps the reset count to one of ten tiers: 0-1 uses entry 0, 2-4 entry 1, 5-8 entry 2, 9-13
    /// entry 3, 14-19 entry 4, 20-29 entry 5, 30-49 entry 6, 50-99 entry 7, 100-199 entry 8, and
    /// 200 or more entry 9. For example, 7 resets return entry 2, and negative counts fall into the
    /// first tier.
    /// </summary>
    public int get_ResetNum(int _resetCnt)
    {
        if (_resetCnt < 2)
        {
            return m_ResetNum[0];
        }
        else if (_resetCnt < 5)
        {
            return m_ResetNum[1];
        }
        else if (_resetCnt < 9)
        {
            return m_ResetNum[2];
        }
        else if (_resetCnt < 14)
        {
            return m_ResetNum[3];
        }
        else if (_resetCnt < 20)
        {
            return m_ResetNum[4];
        }
        else if (_resetCnt < 30)
        {
            return m_ResetNum[5];
        }
        else if (_resetCnt < 50)
        {
            return m_ResetNum[6];
        }
        else if (_resetCnt < 100)
        {
            return m_ResetNum[7];
        }
        else if (_resetCnt < 200)
        {
            return m_ResetNum[8];
        }
        else
        {
            return m_ResetNum[9];
        }
    }

    public bool check_ShopOpen()
    {
        // Reads the player's level and VIP level on each call, so the answer follows the current
        // player. VIP shops are always open, and guild, Evdafen and Rank shops need the team
        // level. SoStn opens when either the VIP or the team level is met, and any other index is
        // open.
        ShopType type = (ShopType)m_ShopIndex;

        switch(type)
        {
            case ShopType.VIPSpecialShop:
            case ShopType.VIPShop:             
                return true;

            case ShopType.GuildShop:                
                if(check_ShopOpenLv())
                {
                    return true;
                }
                return false;

            case ShopType.EvdafenShop:
            case ShopType.RankShop:                
                if(check_ShopOpenLv())
                {
                    return true;
                }
                return false;           

            case ShopType.SoStnShop:
                if (check_ShopOpenVIPLv() || check_ShopOpenLv())
                {
                    return true;
                }
                return false;
            
            default:
                return true;
        }
    }

    private bool check_ShopOpenLv()
    {
        // Inclusive: a player exactly at openTeamLv qualifies.
        return UserMain.instance.playerLv >= openTeamLv;
    }

    private bool check_ShopOpenVIPLv()
    {
        return UserMain.instance.VIPLv >= openVIPLv;
    }
}
