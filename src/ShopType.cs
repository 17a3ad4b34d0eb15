using UnityEngine;
/// <summary>
/// shop type.</summary>
public enum ShopType
{
    /// <summary>
    /// None is zero and NormalShop is 1; 2 and 3 are unused.
    /// </summary>
    None,
    NormalShop = 1, //일반 행동력, 체력회복, 행동력
    /// <summary>
    /// Members after GuildShop count on from 4, so EvdafenShop is 5 up to VIPShop at 13.
    /// </summary>
    GuildShop=4,      //길드
    EvdafenShop,       //엘바
    RankShop,       //AD
    SoStnShop,      //정수상점
    GoGsShop,       //돈으로 구매
    WtBellShop,     //은벨로 구매
    SkP,            //스킬 포인트
    RsElCnt,        //엘바리셋
    RsRkCnt,        //아레나리셋
    VIPSpecialShop, // VIP대기면
    VIPShop,
    /// <summary>
    /// Fixed at 16, leaving 14 and 15 unused.
    /// </summary>
    GuildBattleResetMoney=16,
}
