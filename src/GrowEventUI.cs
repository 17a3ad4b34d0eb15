/*
 * Shows a one-time in-app purchase offer alongside a list of level missions, and runs its purchase
 * flow. BringIn builds the screen once through init. init reads the shared level event data and
 * the cash store entry, creates one list item per matching mission and composes the price text. A
 * purchase goes from TouchBuyBtn through the platform payment and paymentResultDel to a server
 * call whose reply reaches buyCashResult. That reply sets the shared GwFlg to 1 and refreshes the
 * list items and the buy button, which all read that flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowEventUI : UIBase {
    // Resource
    public tk2dUIItem m_BuyBtn;
    public GameObject m_CheckIcon;
    public tk2dUIItem m_BackBtn;
    public TextLabel m_GrowItemInfo;
    public TextLabel m_BuyInfo;
    public tk2dSpriteFromTexture m_DecoImg;
    public GrowEventTopObj m_TopObj;
    public tk2dUIScrollableArea m_ScrollArea;
    public Transform m_Tr;
    public TextReSize m_TodayNotShowText;
    public tk2dUIItem m_TodayNotShowBtn;
    // ===============================================
    private CashStoreData m_pCashStoreData = null;
    private List<GrowEventListItem> m_GrowEventList = new List<GrowEventListItem>();
    private float START_Y = 6f;
    private float GAP_Y = 100f;
    private Vector3 m_ListItemPos = Vector3.zero;
    // ===============================================
    public GrowEventUI()
        : base()
    {

    }
    public override void BringIn()
    {
        base.BringIn();

        // m_bInit keeps the click handlers from being subscribed again, and the list from being
        // built twice, when the window is brought in again.
        if (!m_bInit) {
            m_bInit = true;

            m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;
            m_BuyBtn.OnClick += TouchBuyBtn;
            m_TodayNotShowBtn.OnClick += TouchTodayNotShowBtn;

            m_TodayNotShowText.text = TextData.GlovalText[32];

            init();
        }
    }

    private void TouchTodayNotShowBtn()
    {
        // Sets the OpenGrowPackage flag and records today's value under the key from
        // get_GrowPackageSaveName before closing the window.
        GameData.OpenGrowPackage = true;
        PlayerPrefs.SetInt(UserMain.instance.get_GrowPackageSaveName(), TimeManager.instance.TodayValue);
        UIManager.instance.TouchBackUIBtn();
    }
    private void init() {
        set_BuyBtnState();

        m_BuyInfo.text = TextData.FormatText(TextData.EventUIText[11], DefineClass.GROWEVENT_MAXLEVEL);

        LevelEventData data = EventManager.instance.levelEventData;
        if (data == null) {
            // 데이터가 없음
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[31]);
            // Returning here leaves the list empty and m_pCashStoreData null, so
            // paymentPopUpResultDel will not start a payment.
            return;
        }

        // inapp 아이템
        m_pCashStoreData = TableDataManager.instance.get_CashStoreData(MoneyType.GrowPay, 1);

        // 정보 텍스트
        m_TopObj.set_Data(m_pCashStoreData.itemType, m_pCashStoreData.itemCount, m_pCashStoreData.vipPoint);

        // The total shown starts with the purchased item count and adds each listed mission's
        // reward, e.g. 100 plus rewards 50 and 30 gives 180.
        int giveBellCount = m_pCashStoreData.itemCount;

        // 레벨에 따른 미션"일반"형 리스트
        Dictionary<int, MissionTableData> dic = TableDataManager.instance.get_MissionTableDic(MissionType.DailyEvent);
        // 리스트 아이템 만들기
        GameObject obj;
        Object oriObject = Resources.Load("UI_RH/ListItem/GrowEventListItem");
        if (dic != null && dic.Count > 0) {
            Dictionary<int, MissionTableData>.Enumerator it = dic.GetEnumerator();
            int index = 0;
            while (it.MoveNext()) {
                // Only missions with mainCategory 8 become list items; index counts only those, so
                // skipped entries leave no gaps.
                if (it.Current.Value.mainCategory == 8) {
                    MissionTableData mission = it.Current.Value;
                    giveBellCount += mission.rewardNum;
                    obj = Instantiate(oriObject) as GameObject;
                    obj.transform.parent = m_Tr;
                    // Items step downward from START_Y: index 0 sits at y 6, index 1 at -94, index
                    // 2 at -194.
                    m_ListItemPos.y = START_Y + index * -GAP_Y;
                    obj.transform.localPosition = m_ListItemPos;
                    obj.transform.localScale = Vector3.one;
                    GrowEventListItem item = obj.GetComponent<GrowEventListItem>();
                    item.set_Data(mission, update_List);
                    m_GrowEventList.Add(item);
                    index++;
                }
            } // while end
        } // if end

        // One extra row plus 15 of padding: three items give 100 * 4 + 15 = 415.
        m_ScrollArea.ContentLength = GAP_Y * (m_GrowEventList.Count + 1) + 15f;
        // 안내 메시지
        List<object> ret = PlatformNativeExtension.Instance.getProductPrice(m_pCashStoreData.productID);
        string priceStr = string.Empty;
        if (ret != null) {
            // ret[2] is divided by one million, so 1200000000 becomes 1200 and is printed with
            // thousands separators next to ret[1]; if a fraction remains, the template at index 43
            // is used instead of index 0.
            float conPrice = (float)System.Convert.ToInt64(ret[2]) / 1000000f;
            int text_index = 0;
            if (conPrice - (int)conPrice > 0)
                text_index = 43;
            priceStr = string.Format(TextData.StatInfoText[text_index], string.Format("{0:#,0}", conPrice), ret[1].ToString());
        }
        else {
            priceStr = TextData.FormatText(TextData.ShopUIText[7], UtilMain.NumAddComma(m_pCashStoreData.cashNum));
        }

        m_GrowItemInfo.text = TextData.FormatText(TextData.EventUIText[12], UtilMain.NumAddComma(giveBellCount), priceStr);
    }

    private void set_BuyBtnState() {
        LevelEventData data = EventManager.instance.levelEventData;
        if (data == null)
            return;

        // GwFlg 0 means not yet bought, so the button is live and the check is hidden; any other
        // value disables the button and shows the check.
        if (data.GwFlg == 0) {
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

    private void TouchBuyBtn() {
        if (m_pCashStoreData == null)
            Debug.LogError("1111111111111");

        if (GameData.InAppOn == false) {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[39]);
            return;
        }

        // Calls the result handler directly with Yes, so no confirmation dialog appears before
        // payment.
        paymentPopUpResultDel(PopResult.Yes, null);
    }

    private void paymentPopUpResultDel(PopResult _result, object _param) {
        if (_result != PopResult.Yes)
            return;

        // Skipped while another payment is pending; the connecting indicator and disabled input
        // stay on until paymentResultDel runs.
        if (PlatformManager.instance.isPaymentWait == false && m_pCashStoreData != null) {
            SoundManager.instance.playFxSound(SoundIndex.Menu_buy);
            UIManager.instance.showNetConnecting(true);
            tk2dUIManager.Instance.inputEnabled = false;
            PlatformManager.instance.payment(m_pCashStoreData.productID, UserMain.instance.make_Payload(0, (int)m_pCashStoreData.itemType, m_pCashStoreData.itemID), paymentResultDel);
        }
    }

    private void paymentResultDel(bool sucess, string param) {
        UIManager.instance.showNetConnecting(false);
        tk2dUIManager.Instance.inputEnabled = true;

        if (sucess)
        {

            // On success param is a JSON array whose first two elements are sent to the server;
            // buyCashResult runs on its reply, and input is restored on either outcome.
            List<object> list = (List<object>)MiniJSON.Json.Deserialize(param);
            NetManager.instance.SendBuyCash(0, list[0].ToString(), list[1].ToString(), buyCashResult);
        }
    }

    private void buyCashResult(Dictionary<string, object> _data) {
        // 소비형 상품 소비 시키기
        GoogleIAB.consumeProduct(m_pCashStoreData.productID);

        // 유저 정보 갱신
        int srcVIPLv = UserMain.instance.VIPLv;
        // VIP level is read before and after set_UserData, and each level gained queues one popup,
        // highest first: going from 2 to 5 queues 5, 4, then 3.
        UserMain.instance.set_UserData(_data, true);
        int curVIPLv = UserMain.instance.VIPLv;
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


        // 버튼 수정
        EventManager.instance.levelEventData.GwFlg = 1;
        // 리스트 아이템 업데이트
        update_List();
        // GwFlg was set to 1 just above, and both update_List and this call read it, so the list
        // items and the button switch to their bought state.
        set_BuyBtnState();

        SoundManager.instance.playFxSound(SoundIndex.Skill_levup);

        ThirdPartyManager.instance.payment(m_pCashStoreData.productID);
    }

    /// <summary>
    /// Passed to every list item as its update callback in init, so a change in one item refreshes
    /// all of them.
    /// </summary>
    private void update_List() {
        for (int i = 0; i < m_GrowEventList.Count; i++) {
            m_GrowEventList[i].Refresh();
        }
    }

    public override void backPopUp() {
        base.backPopUp();
        // Releases the list items and the deco image after the base back handling.
        _Release();
    }
    private void _Release() {
        for (int i = 0; i < m_GrowEventList.Count; i++) {
            m_GrowEventList[i].Release();
        }
        m_DecoImg.Clear();
    }
}
