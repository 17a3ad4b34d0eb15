using UnityEngine;

//TableDataManager.instance.get_MonsterTable(idnex);  를 해야하는데 table 넘버가 index아 id 둘중 어떤놈이 필요한지 클래스만 보고 알수가 없어서
//table 넘버체크라도 할수 있게 합칩니다...
public class ItemIconData
{
    /// <summary>
    /// A single type pairs with the table number, so callers can tell which table lookup m_nTableID
    /// belongs to.
    /// </summary>
    MoneyType m_Type;
    int m_nTableID = 0; //table 넘버..

    int m_nSelectCount = 0;

    int m_nEvolNum = 0;

    //일반 아이템
    public ItemIconData(MoneyType _type, int _tableID, int _count)
    {
        m_Type = _type;
        m_nTableID = _tableID;
        m_nSelectCount = _count;
    }

    //유닛 + 진화 데이터 테이블
    public ItemIconData(int _tableID, MoneyType _type, int _evolNum)
    {
        m_Type = _type;
        m_nTableID = _tableID;
        m_nEvolNum = _evolNum;
    }

    public MoneyType type
    {
        get { return m_Type; }
    }

    public int tableID
    {
        get { return m_nTableID; }
    }

    public int count
    {
        get { return m_nSelectCount; }
    }

    public int evol
    {
        get { return m_nEvolNum; }
    }

    public void CountReset()
    {
        m_nSelectCount = 0;
    }

    public void CountPlus()
    {
        m_nSelectCount++;
    }

    public void CountMinus()
    {
        // This has no lower bound, so the count can go below zero.
        m_nSelectCount--;
    }
}
