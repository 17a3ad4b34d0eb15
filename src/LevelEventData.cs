using System;
using System.Collections.Generic;

/// <summary>
/// The player's level (grow) event, from the GwEvt part of the user data: whether it was bought,
/// its price, and the last level mission whose reward was taken.
/// </summary>
public class LevelEventData
{
    public int GwFlg;       // 구매 여부 0.미구매 / 1.구매
    public int ItTp;        // 구매 재화 종류
    public int ItNum;       // 구매 가격
    public int RwdIDX;      // 마지막으로 보상 받은 미션 idx

    public LevelEventData(Dictionary<string, object> _data)
    {
        JsonDecode.CheckDecode(ref GwFlg, JsonKey.UserGwFlg, _data);
        JsonDecode.CheckDecode(ref ItTp, JsonKey.ItTp, _data);
        JsonDecode.CheckDecode(ref ItNum, JsonKey.ItNum, _data);
        JsonDecode.CheckDecode(ref RwdIDX, JsonKey.RwdMsnIdx, _data);
    }
}
