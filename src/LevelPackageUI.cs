/*
 * Shows one level package offer sold through in-app payment and runs its purchase. BringIn derives
 * the package number from the UI info type and loads the package and cash store tables. init
 * builds the reward icons, both prices and the buy button state, and starts an asynchronous load
 * of a background texture. A purchase goes from TouchBuyBtn through the platform payment and
 * paymentResultDel to a server call. buyCashResult then applies user data and package rewards,
 * queues VIP popups and closes the window, and backPopUp releases the texture, the asset and the
 * reward items.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPackageUI : UIBase {

    // Resource
    public tk2dUIItem m_BuyBtn;
    public tk2dUIItem m_BackBtn;
    public tk2dUIItem m_NotTodayBtn;
    public TextReSize m_todayNotShowText;
    public tk2dSprite m_TitleTextImg;
    public TextLabel m_InfoText;
    public TextMesh m_GLvPointText;
    public Transform m_GetItemTr;
    public GameObject m_CheckIcon;
    public TextReSize m_OriPriceText;
    public TextReSize m_SalePriceText;
    public tk2dSpriteFromTexture m_UnitBackImg;

    private int m_nPackageNum;
    private string m_sImgName;
    private LevelPackageTableData m_LevelPackageTable;
    private CashStoreData m_CashStoreData;
    private Vector3 m_vListItemPos = Vector3.zero;
    private float m_fListGap = 112f;
    private List<LevelPackageListItem> m_LevelPackageItemList = new List<LevelPackageListItem>();

    public LevelPackageUI() : base() { 
    }

    public override void BringIn() {
        base.BringIn();
        if (!m_bInit) {
            m_bInit = true;
            // Info type 112 gives package 1 and 113 gives package 2; this number keys the tables,
            // the title sprite, the texture and the not-today save key.
            m_nPackageNum = (int)m_uiInfoType - 112 + 1;
            m_LevelPackageTable = TableDataManager.instance.get_LevelPackage(m_nPackageNum);
            m_CashStoreData = TableDataManager.instance.get_CashStoreData(MoneyType.LevelPackage, m_nPackageNum);

            m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;
            m_BuyBtn.OnClick += TouchBuyBtn;
            m_NotTodayBtn.OnClick += TouchTodayNotShoBtn;

            init();
        }
    }

    public override void backPopUp() {
        base.backPopUp();
        Release();
    }

    void init() {
        // The title sprite index follows the package: package 1 uses 315.
        int textIndex = 314 + m_nPackageNum;
        m_TitleTextImg.SetSprite(TextData.FormatText(TextData.ImageText, textIndex));
        m_GLvPointText.text = m_CashStoreData.vipPoint.ToString();
        m_InfoText.text = TextData.FormatText(TextData.PopUpText[55], m_LevelPackageTable.maxOpenUserLv);
        m_todayNotShowText.text = TextData.GlovalText[32];

        int showIndex = 0;
        // Rewards whose itemIconType is 0 are skipped and take no slot, since showIndex only
        // advances for shown items.
        for (int i = 0; i < m_LevelPackageTable.getItemList.Count; i++) {
            GetItemData getItem = m_LevelPackageTable.getItemList[i];
            if((int)getItem.itemIconType == 0)
                continue;
            GameObject obj = Instantiate(Resources.Load("UI_RH/ListItem/LevelPackageListItem")) as GameObject;
            LevelPackageListItem item = obj.GetComponent<LevelPackageListItem>();
            item.set_ItemData(getItem);
            item.transform.parent = m_GetItemTr;
            // Icons run leftward from the anchor: slots 0, 1 and 2 sit at x 0, -112 and -224.
            item.transform.localPosition = get_ItemIconPos(showIndex++);
            item.transform.localScale = Vector3.one;

            m_LevelPackageItemList.Add(item);
        }

        List<object> ret = PlatformNativeExtension.Instance.getProductPrice(m_CashStoreData.productID);
        if (ret != null) {
            // ret[2] is divided by one million, and the template at index 43 is used when a
            // fraction remains.
            float conPrice = (float)System.Convert.ToInt64(ret[2]) / 1000000f;
            int text_index = 0;
            if (conPrice - (int)conPrice > 0)
                text_index = 43;
            // The original price is the platform price times VmCh: a price of 10 with VmCh 3 shows
            // 30 next to the sale price of 10.
            m_OriPriceText.text = string.Format(TextData.StatInfoText[text_index], string.Format("{0:#,0}", conPrice * m_LevelPackageTable.VmCh), ret[1].ToString());
            m_SalePriceText.text = string.Format(TextData.StatInfoText[text_index], string.Format("{0:#,0}", conPrice), ret[1].ToString());
        }
        else {
            // Without platform data both prices come from cashNum, the original at ten times it:
            // 500 shows 5000 against 500.
            m_OriPriceText.text = TextData.FormatText(TextData.ShopUIText[7], m_CashStoreData.cashNum * 10);
            m_SalePriceText.text = TextData.FormatText(TextData.ShopUIText[7], m_CashStoreData.cashNum);
        }

        set_BuyBtnState();

        // Hidden until loadLevelPackageEndDel receives the texture; the returned name is kept so
        // Release can free the asset.
        m_UnitBackImg.gameObject.SetActive(false);
        m_sImgName = AssetManager.instance.LoadLevelPackageTex(m_nPackageNum, loadLevelPackageEndDel);
    }

    void set_BuyBtnState() {
        // The button stays usable only while LevelPackageManager reports this package as not
        // bought; otherwise the check icon shows.
        if (LevelPackageManager.instance.isBuyLvPackage(m_nPackageNum) == false) {
            // 활성화
            m_BuyBtn.enabled = true;
            m_CheckIcon.SetActive(false);
        }
        else {
            // 비활성화
            m_BuyBtn.enabled = false;
            m_CheckIcon.SetActive(true);
        }
    }

    Vector3 get_ItemIconPos(int _index) {
        // Reuses one vector and changes only x per index; callers get a copy, since Vector3 is a
        // struct.
        m_vListItemPos.x = (float)_index * -m_fListGap;
        return m_vListItemPos;
    }

    void loadLevelPackageEndDel(string _name) {
        // Builds the sprite from the loaded texture, centred on its own transform, then shows it.
        m_UnitBackImg.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_name), tk2dBaseSprite.Anchor.MiddleCenter, m_UnitBackImg.transform);
        m_UnitBackImg.gameObject.SetActive(true);
    }

    void TouchBuyBtn() {
        if (GameData.InAppOn == false) {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[39]);
            return;
        }

        // Passes Yes straight to the result handler, so no confirmation dialog comes first.
        paymentPopUpResultDel(PopResult.Yes, null);
    }
    void paymentPopUpResultDel(PopResult _result, object _param) {
        if (_result != PopResult.Yes)
            return;

        // Ignored while a payment is pending or when no cash store entry exists; otherwise the
        // indicator and disabled input last until paymentResultDel.
        if (PlatformManager.instance.isPaymentWait == false && m_CashStoreData != null) {
            SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

            UIManager.instance.showNetConnecting(true);
            tk2dUIManager.Instance.inputEnabled = false;

            PlatformManager.instance.payment(m_CashStoreData.productID, UserMain.instance.make_Payload(0, (int)m_CashStoreData.itemType, m_CashStoreData.itemID), paymentResultDel);
        }
    }
    void paymentResultDel(bool sucess, string param) {
        UIManager.instance.showNetConnecting(false);
        // Input comes back on both outcomes; only a success sends the first two JSON array entries
        // to the server.
        tk2dUIManager.Instance.inputEnabled = true;

        if (sucess) {
            
            List<object> list = (List<object>)MiniJSON.Json.Deserialize(param);
            NetManager.instance.SendBuyCash(0, list[0].ToString(), list[1].ToString(), buyCashResult);
        }
    }
    void buyCashResult(Dictionary<string, object> _data) {
        // 소비형 상품 소비 시키기
        GoogleIAB.consumeProduct(m_CashStoreData.productID);

        // 유저 정보 갱신
        int srcVIPLv = UserMain.instance.VIPLv;
        UserMain.instance.set_UserData(_data, true);
        // Package rewards are applied after set_UserData and before the VIP level is read again.
        update_LevelPackage(_data);
        int curVIPLv = UserMain.instance.VIPLv;
        // One popup is queued per VIP level gained, highest first: going from 1 to 3 queues 3,
        // then 2.
        if (curVIPLv > srcVIPLv) {
            for (int i = curVIPLv; i > srcVIPLv; i--) {
                PopupData newPopData = new PopupData(string.Empty);
                newPopData.set_Object((object)i);
                PopUpManager.instance.addPopDialog(PopUpUI.VipLevelUpPopup, newPopData);
            }
        }

        // 안내 메시지 true
        PopUpManager.instance.addTimePopDialog(TextData.PopUpText[64]);

        // 상단 정보 갱신
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);

        // Closes the window instead of refreshing the buy button.
        UIManager.instance.TouchBackUIBtn();

        ThirdPartyManager.instance.payment(m_CashStoreData.productID);
    }
    /// <summary>
    /// Each optional key holds a list of [index, count] pairs, which are passed to updateSeverPoint
    /// under that key's money type; an absent key is skipped.
    /// </summary>
    void update_LevelPackage(Dictionary<string, object> data) {
        // 교육장 티켓
        if (data.ContainsKey(JsonKey.SoStn)) {
            List<object> List = JsonDecode.toList(JsonKey.SoStn, data);
            for (int i = 0; i < List.Count; i++) {
                List<object> mission = (List<object>)List[i];
                int stnIdx = System.Convert.ToInt32(mission[0]);
                int stnNum = System.Convert.ToInt32(mission[1]);
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, stnIdx, stnNum);
            }
        }

        // 장비 상급 재료
        if (data.ContainsKey(JsonKey.PmtMtrLst)) {
            List<object> List = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int i = 0; i < List.Count; i++) {
                List<object> mission = (List<object>)List[i];
                int upMiIdx = System.Convert.ToInt32(mission[0]);
                int upMiNum = System.Convert.ToInt32(mission[1]);
                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, upMiIdx, upMiNum);
            }
        }

        // 장비 강화 재료
        if (data.ContainsKey(JsonKey.UpMtrLst)) {
            List<object> List = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int i = 0; i < List.Count; i++) {
                List<object> mission = (List<object>)List[i];
                int upMiIdx = System.Convert.ToInt32(mission[0]);
                int upMiNum = System.Convert.ToInt32(mission[1]);
                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, upMiIdx, upMiNum);
            }
        }

        // 기타 아이템
        if (data.ContainsKey(JsonKey.EtcItLst)) {
            List<object> List = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int i = 0; i < List.Count; i++) {
                List<object> mission = (List<object>)List[i];
                int etcIdx = System.Convert.ToInt32(mission[0]);
                int etcNum = System.Convert.ToInt32(mission[1]);
                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, etcIdx, etcNum);
            }
        }

        // 기타 재화
        if (data.ContainsKey(JsonKey.Goods)) {
            List<object> List = JsonDecode.toList(JsonKey.Goods, data);
            for (int i = 0; i < List.Count; i++) {
                List<object> mission = (List<object>)List[i];
                // Goods pairs are [money type, amount] and use the overload without an item index.
                MoneyType moneyType = (MoneyType)System.Convert.ToInt32(mission[0]); ;
                long num = System.Convert.ToInt64(mission[1]);
                UserMain.instance.updateSeverPoint(moneyType, num);
            }
        }
    }

    void TouchTodayNotShoBtn() {
        // Saves today's value under a key for this package number, then closes the window.
        PlayerPrefs.SetInt(UserMain.instance.get_SaveLevelPackageName(m_nPackageNum), TimeManager.instance.TodayValue);
        UIManager.instance.TouchBackUIBtn();
    }

    void Release() {
        if (m_UnitBackImg != null)
            m_UnitBackImg.Clear();

        // The asset is released only if init got a name back from the texture load.
        if (!string.IsNullOrEmpty(m_sImgName))
            AssetManager.instance.ReleaseAsset(m_sImgName);

        if (m_LevelPackageItemList != null) {
            for (int i = 0; i < m_LevelPackageItemList.Count; i++) {
                if (m_LevelPackageItemList[i] != null)
                    m_LevelPackageItemList[i].Release();
            }
        }
    }
}
