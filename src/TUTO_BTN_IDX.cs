/// <summary>
/// Touch indexes of the rank battle buttons for the tutorial.
/// </summary>
public enum TUTO_BTN_IDX
{
    Ranking_Target_Refresh = 57,
}
