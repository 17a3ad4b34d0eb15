using UnityEngine;
using System;
using System.Collections.Generic;
#if UNITY_IPHONE && !UNITY_EDITOR
using UnityEngine.iOS;
#endif
using MiniJSON;

// 패키지 Event UI
public class PackageEventUI : UIBase {
    public tk2dUIItem m_BuyBtn;
    public tk2dUIItem m_BackBtn;
    public TextMesh m_titleText;
    public TextLabel m_PackageInfo;
    public TextLabel m_BuyInfo;
    public Transform m_Tr;
    public TextMesh m_oriPriceText;
    public TextMesh m_buyPriceText;
    public GameObject m_CheckIcon;

    PackageEventData m_pPackageEventData;
    CashStoreData m_pCashStoreData;
    private Vector3 m_ListItemPos = Vector3.zero;

    List<Item_IconObj> m_ItemList = new List<Item_IconObj>();

    // today not show btn
    public tk2dUIItem m_todayNotShowBtn;
    public TextReSize m_todayNotShowText;

    public override void BringIn() {
        base.BringIn();

        if( false == m_bInit) {
            m_bInit = true;
            
            m_BackBtn.OnClick += UIManager.instance.TouchBackUIBtn;
            m_BuyBtn.OnClick += TouchBuyBtn;

            m_todayNotShowBtn.OnClick += TouchTodayNotShoBtn;

            m_pPackageEventData = (m_uiInfoType == UI_InfoType.PackageUI1) ? EventManager.instance.packageEventList[0] : EventManager.instance.packageEventList[1];

            m_todayNotShowText.text = TextData.GlovalText[32];

            init();
        }
    }

    private void init() {
        set_BuyBtnState();

        m_titleText.text = TextData.FormatText(TextData.StatInfoText[0], TextData.EventUIText[10], ((int)m_uiInfoType - (int)UI_InfoType.PackageUI1) + 1);
        m_PackageInfo.text = TextData.EventUIText[15];
        m_BuyInfo.text = TextData.GlovalText[16];

        m_pCashStoreData = TableDataManager.instance.get_CashStoreData(MoneyType.PackageCash, m_pPackageEventData.nBuyItIdx);
        List<object> localP = PlatformNativeExtension.Instance.getProductPrice(m_pCashStoreData.productID);
        if(null != localP) {
            float v = System.Convert.ToInt64(localP[2]) / 1000000f;
            int zeroIdx = 0;
            if(v - (int)v > 0) zeroIdx = 43;
            m_oriPriceText.text = string.Format(TextData.StatInfoText[zeroIdx], string.Format("{0:#,0}", v * m_pPackageEventData.nVwCh), localP[1].ToString());
            m_oriPriceText.characterSize = (m_oriPriceText.text.Length > 11) ? 8 : 10;
            m_buyPriceText.characterSize = (m_oriPriceText.text.Length > 11) ? 8 : 10;
            m_buyPriceText.text = string.Format(TextData.StatInfoText[zeroIdx], string.Format("{0:#,0}", v), localP[1].ToString());
        }
        else {
            m_oriPriceText.text = string.Format(TextData.ShopUIText[7], m_pCashStoreData.cashNum * m_pPackageEventData.nVwCh);
            m_buyPriceText.text = string.Format(TextData.ShopUIText[7], m_pCashStoreData.cashNum);
        }

        if(0 == m_ItemList.Count) {
            for(int i=0; i<m_pPackageEventData.rewardItemList.Count; ++i) {
                make_ItemIconObj(m_pPackageEventData.rewardItemList[i], i);
            }
        }
    }

    private void make_ItemIconObj(EventRewardData _data, int _idx) {
        Item_IconObj icon = UIManager.instance.MakeItemIconObj(m_Tr, get_Position(_idx));
        icon.transform.localScale = Vector3.one;
        icon.set_IconData((MoneyType)_data.ItTp, _data.ItIdx);
        icon.set_HaveNum(_data.ItNum);
        m_ItemList.Add(icon);
    }

    private Vector3 get_Position(int _idx) {
        m_ListItemPos.x = (float)_idx * 95.0f;
        return m_ListItemPos;
    }

    void set_BuyBtnState() {
        if( KEventComSta.Run == m_pPackageEventData.comSta) {
            m_BuyBtn.enabled=true;
            m_CheckIcon.SetActive(false);
        }
        else {
            m_BuyBtn.enabled=false;
            m_CheckIcon.SetActive(true);
        }
    }

    void TouchBuyBtn() {
        if(!GameData.InAppOn) {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[39]);
            return;
        }

		paymentPopUpResultDel(PopResult.Yes, null);
    }

    void paymentPopUpResultDel(PopResult _result, object _param) {
        if( PopResult.Yes != _result) return;

		if(!PlatformManager.instance.isPaymentWait && m_pCashStoreData != null) {
            SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

            UIManager.instance.showNetConnecting(true);
            tk2dUIManager.Instance.inputEnabled = false;

			PlatformManager.instance.payment(m_pCashStoreData.productID, UserMain.instance.make_Payload(m_pPackageEventData.nIDX, (int)m_pCashStoreData.itemType, m_pCashStoreData.itemID ), paymentResultDel);
		}
	}

	void paymentResultDel(bool sucess, string param) {
        UIManager.instance.showNetConnecting(false);
        tk2dUIManager.Instance.inputEnabled = true;

		if(sucess) {
			List<object> jsonResult = (List<object>)Json.Deserialize(param);
            
			NetManager.instance.SendBuyCash(m_pPackageEventData.nIDX, jsonResult[0].ToString(), jsonResult[1].ToString(), buyCashResult);
		}
	}

    void buyCashResult(Dictionary<string, object> _data) {
		GoogleIAB.consumeProduct(m_pCashStoreData.productID);

		m_pPackageEventData.updateEventState(KEventComSta.RewardCom);

        int prevVIPLv = UserMain.instance.VIPLv;

        UserMain.instance.set_UserData(_data, true);
        int curVILPLv = UserMain.instance.VIPLv;

        if(curVILPLv > prevVIPLv) {
            for(int i=curVILPLv; i>prevVIPLv; --i) {
                PopupData popData = new PopupData(string.Empty);
                popData.set_Object(i);
                PopUpManager.instance.addPopDialog(PopUpUI.VipLevelUpPopup, popData);
            }
        }

		PopUpManager.instance.addTimePopDialog(TextData.PopUpText[64]);
        UIManager.instance.updatePlayerInfo(TopUIControl.UpdateUserInfo.All);
        UIManager.instance.TouchBackUIBtn();
	
		ThirdPartyManager.instance.payment(m_pCashStoreData.productID);
    }

    // backBtn.
    public override void backPopUp() {
        base.backPopUp();
        _Release();
    }

    void _Release() {
        for(int i = 0; i < m_ItemList.Count; i++) {
            m_ItemList[i].Release();
        }
    }

    void TouchTodayNotShoBtn() {
        EventManager.instance.PackageEventOpenSave(m_pPackageEventData.saveKey(), true);

        UIManager.instance.TouchBackUIBtn();
    }
}
