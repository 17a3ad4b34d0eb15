public enum DamageEffType
{
    Normal      = 0,          // 일반 공격
    Nor_Fire    = 1,          // 화염
    Nor_Ice     = 2,          // 얼음
    Nor_Lighting= 3,          // 번개
    Nor_Tree    = 4,          // 식물
    Nor_Water   = 5,          // 물
    Nor_Dark    = 6,          // 어둠
    Nor_Light   = 7,          // 빛

    /// <summary>
    /// End is 8, one past Nor_Light.
    /// </summary>
    End
}
