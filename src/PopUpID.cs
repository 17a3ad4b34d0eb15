/// <summary>
/// TextData.PopUpText 의 인덱스.
/// </summary>
public enum PopUpID
{
    PointShortage   = 3,    // {0} 이(가) {1} 부족합니다.
    GoBellShortage  = 6,    // 고벨이 {0} 부족합니다. 상점으로 이동하시겠습니까?
    ServerOpenTime  = 24,   // 서버 오픈까지 {0}
}
