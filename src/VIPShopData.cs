using System;
using System.Collections.Generic;

/// <summary>
/// One item of the VIP shops. ShopIdx is also the VIP level needed to buy it. The items it gives
/// sit under the keys "1", "2", ... as {ItTp, ItIdx, ItNum}; empty slots (type or count 0) are
/// skipped.
/// </summary>
public class VIPShopData
{
    public ShopType ShopType;
    public int ShopIdx;
    public int ItTp;        // 구매 재화
    public int ItNum;       // 구매 가격
    public int VwCh;        // 원가 (표시용)
    public int BuyFlg;      // 1.구매 가능 / 0.구매 완료
    public List<GetItemData> GetItemList = new List<GetItemData>();

    public VIPShopData(ShopType _type, Dictionary<string, object> _data)
    {
        ShopType = _type;
        ShopIdx = JsonDecode.toInt(JsonKey.ShopIdx, _data);
        ItTp = JsonDecode.toInt(JsonKey.ItTp, _data);
        ItNum = JsonDecode.toInt(JsonKey.ItNum, _data);
        JsonDecode.CheckDecode(ref VwCh, JsonKey.VwCh, _data);
        JsonDecode.CheckDecode(ref BuyFlg, JsonKey.Buyflg, _data);

        for (int i = 1; _data.ContainsKey(i.ToString()); i++)
        {
            Dictionary<string, object> _obj = (Dictionary<string, object>)_data[i.ToString()];
            int nType = JsonDecode.toInt(JsonKey.ItTp, _obj);
            int nIDX = JsonDecode.toInt(JsonKey.ItIdx, _obj);
            int nNum = JsonDecode.toInt(JsonKey.ItNum, _obj);

            if (nType == 0 || nNum == 0) continue;

            GetItemList.Add(new GetItemData((MoneyType)nType, nIDX, nNum));
        }
    }

    public void set_Buy()
    {
        BuyFlg = 0;
    }
}
