/*
 * Shows the level event offer bought with in-game goods and handles its purchase. set_Data picks
 * the priced or bought look from GwFlg. A tap checks VIP level and goods, then asks for
 * confirmation. The server reply marks the shared event data as bought and calls the stored update
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEventBanner : MonoBehaviour {

    // 갱신 델리게이트
    private EventListUpdateDel m_UpdateDel;

    // 필요 정보
    private int m_NeedGoodsType;
    private int m_nNeedGoodsNum;
    
    // Resource
    public tk2dSpriteFromTexture m_BannerImg;
    public tk2dUIItem m_BuyBtn;
    public tk2dSlicedSprite m_BuyBtnSprite;
    public tk2dSprite m_GoodsTypeIcon;
    public TextMesh m_GoodsNumText;
    public GameObject m_PriceObj;
    public GameObject m_CheckObj;

    void Start() {
        m_BuyBtn.OnClick += BuyLevelEvent;
    }
    void OnDestroy() {
        if (m_BannerImg != null)
            m_BannerImg.Clear();
    }

    public void set_Data(LevelEventData _data, EventListUpdateDel _del) {
        m_UpdateDel = _del;
        m_NeedGoodsType = _data.ItTp;
        m_nNeedGoodsNum = _data.ItNum;
        // GwFlg 0 shows the price and a live button; the goods icon and count are set only in this
        // branch.
        if (_data.GwFlg == 0) {
            m_BuyBtn.enabled = true;
            m_BuyBtnSprite.SetSprite(TextData.CommonButton_02_off);
            m_PriceObj.SetActive(true);
            m_CheckObj.SetActive(false);
            m_GoodsTypeIcon.SetSprite(TextData.UserPointSpriteName[m_NeedGoodsType]);
            m_GoodsNumText.text = m_nNeedGoodsNum.ToString();
        }
        else {
            m_BuyBtn.enabled = false;
            m_BuyBtnSprite.SetSprite(TextData.CommonButton_Disable);
            m_PriceObj.SetActive(false);
            m_CheckObj.SetActive(true);
        }
    }

    void BuyLevelEvent() {
        if (UserMain.instance.VIPLv == 0)
        {
            PopUpManager.instance.addAlertPopDialog(TextData.PopUpText[96]);
            return;
        }

        // When checkPlayerPoint returns false, this method opens no confirmation.
        if (UserMain.instance.checkPlayerPoint((MoneyType)m_NeedGoodsType, m_nNeedGoodsNum)) {
            PopupData p = new PopupData(PopupType.Choise, string.Empty, string.Format(TextData.PopUpText[33], m_nNeedGoodsNum), BuyLevelPopUpReceive);
            PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, p);
        }
    }

    void BuyLevelPopUpReceive(PopResult _result, object _param) {
        if(_result == PopResult.Yes)
            NetManager.instance.SendBuyLevelEvent(BuyLevelEventReceive);
    }

    void BuyLevelEventReceive(Dictionary<string, object> data) {
        long lastGoBell = JsonDecode.toLong(JsonKey.GoBell, data);
        UserMain.instance.updateSeverPoint(MoneyType.GoBell, lastGoBell);

        // Setting the shared flag keeps set_Data and other readers of GwFlg in step with the
        // bought look applied below.
        EventManager.instance.levelEventData.GwFlg = 1;

        m_BuyBtn.enabled = false;
        m_BuyBtnSprite.SetSprite(TextData.CommonButton_Disable);
        m_PriceObj.SetActive(false);
        m_CheckObj.SetActive(true);

        // Lets the owning list refresh after the purchase.
        m_UpdateDel.Invoke();
    }
}
