/// <summary>
/// One step of a random choice (double-or-nothing) result: its state, the item at stake and the
/// multiplier of that step.
/// </summary>
public class RandomChoiceData
{
    RandomChoiceState m_State;
    GetItemData m_ItemData;
    int m_nMultipleNum;

    public RandomChoiceData(RandomChoiceState _state, GetItemData _itemData, int _multipleNum)
    {
        m_State = _state;
        m_ItemData = _itemData;
        m_nMultipleNum = _multipleNum;
    }

    public RandomChoiceState state { get { return m_State; } }
    public GetItemData itemData { get { return m_ItemData; } }
    public int multipleNum { get { return m_nMultipleNum; } }
}
