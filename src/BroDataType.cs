/// <summary>
/// Bro list categories: RecommendBro = 0, MyBro and BroHistory.
/// </summary>
public enum BroDataType
{
    RecommendBro = 0,
    MyBro,
    BroHistory
}
