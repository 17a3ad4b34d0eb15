/// <summary>
/// Parses one raid table row from a positional value list. It reads type, entry level, world
/// number, week and hour values, user experience and five reward entries, and derives a packed
/// index from level and world.
/// </summary>
public class RealRaidTableData
{
    private int m_nRealType;

    private int m_nIndex;

    private int m_nWorldNum;
    private int m_nEnterUserLevel;

    private int m_nWeekValue;
    private int m_nHourValue;

    private int m_nUserExp;

    private System.Collections.Generic.List<ItemIconData> m_GetItemList = new System.Collections.Generic.List<ItemIconData>();

    public RealRaidTableData(System.Collections.Generic.List<object> _values)        
    {
        int cnt = 0;
        
        // A first value below 3 is read as the type column. Otherwise the row has no type column,
        // the type is fixed at 1 and the first value is the entry level. Both layouts consume 21
        // values, because the second skips one column after the experience value.
        if (System.Convert.ToInt32(_values[0]) < 3)
        {
            m_nRealType                     = System.Convert.ToInt32(_values[cnt++]);                                           
            m_nEnterUserLevel = System.Convert.ToInt32(_values[cnt++]);
            m_nWorldNum = System.Convert.ToInt32(_values[cnt++]);            
            // Reads through the properties, so it must come after the level and world assignments.
            // Level 5 and world 3 give (5 << 4) + 3 = 83; indices stay distinct while world
            // numbers stay within 0 to 15.
            m_nIndex = (enterUserLevel << 4) + worldNum;
            m_nWeekValue = System.Convert.ToInt32(_values[cnt++]);
            m_nHourValue = System.Convert.ToInt32(_values[cnt++]);
            m_nUserExp = System.Convert.ToInt32(_values[cnt++]);

            // Each reward takes three columns: money type, count and drop ratio.
            for (int i = 0; i < 5; i++)
            {
                int nMoneyTypeValue = System.Convert.ToInt32(_values[cnt++]);
                int nCount = System.Convert.ToInt32(_values[cnt++]);
                int nDropRatio = System.Convert.ToInt32(_values[cnt++]);

                m_GetItemList.Add(new ItemIconData((MoneyType)nMoneyTypeValue, nCount, nDropRatio));
            }
        }
        else
        {
            m_nRealType = 1;                                                
            m_nEnterUserLevel = System.Convert.ToInt32(_values[cnt++]);
            m_nWorldNum = System.Convert.ToInt32(_values[cnt++]);            
            m_nIndex = (enterUserLevel << 4) + worldNum;
            m_nWeekValue = System.Convert.ToInt32(_values[cnt++]);
            m_nHourValue = System.Convert.ToInt32(_values[cnt++]);
            m_nUserExp = System.Convert.ToInt32(_values[cnt++]);
            cnt++;

            for (int i = 0; i < 5; i++)
            {
                int nMoneyTypeValue = System.Convert.ToInt32(_values[cnt++]);
                int nCount = System.Convert.ToInt32(_values[cnt++]);
                int nDropRatio = System.Convert.ToInt32(_values[cnt++]);

                m_GetItemList.Add(new ItemIconData((MoneyType)nMoneyTypeValue, nCount, nDropRatio));
            }
        }
    }

    public int type
    {
        get { return m_nRealType; }
    }

    public int index
    {
        get { return m_nIndex; }
    }

    public int worldNum
    {
        get { return m_nWorldNum; }
    }
    public int enterUserLevel
    {
        get { return m_nEnterUserLevel; }
    }

    public int weekValue
    {
        get { return m_nWeekValue; }
    }

    public int hourValue
    {
        get { return m_nHourValue; }
    }

    public int userExp
    {
        get { return m_nUserExp; }
    }

    public System.Collections.Generic.List<ItemIconData> getItemList
    {
        get { return m_GetItemList; }
    }

}
