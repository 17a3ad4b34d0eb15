/*
 * Keeps a stack of open popups on one lazily created object that persists across scenes.
 * open_PopUp loads a prefab named after the PopUpUI value and fetches the script chosen by
 * get_PopupClass. It stacks the new popup in front of the previous one and hides that one, unless
 * the new popup is a timed notice. removePopUp, reached through PopupControl.Release, pops a popup
 * and shows the one below it again. The shared backdrop is moved after every change so it sits
 * just behind the top popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 팝업 목록 관리. 팝업은 "UI_RH/PopUp/" + PopUpUI 이름의 프리팹으로 만들고, 새 팝업이 열리면
/// 아래 팝업은 Dismiss, 위 팝업이 닫히면 다시 BringIn 한다. (시간 팝업은 아래를 가리지 않는다)
/// </summary>
public class PopUpManager : MonoBehaviour
{
    private static PopUpManager m_instance = null;
    public static PopUpManager instance
    {
        get
        {
            // Created on first access and parented under Main. init runs here so the backdrop
            // exists before any popup can be opened, because set_BackImg dereferences it.
            if (m_instance == null)
            {
                GameObject go = new GameObject("PopUpManager");
                go.transform.parent = Main.instance.transform;
                DontDestroyOnLoad(go);

                m_instance = (PopUpManager)go.AddComponent(typeof(PopUpManager));
                m_instance.init();
            }
            return m_instance;
        }
    }

    const string POPUP_PATH = "UI_RH/PopUp/";

    /// <summary>
    /// 팝업이 하나 쌓일 때마다 앞으로 당기는 z 거리.
    /// </summary>
    const float POPUP_GAP = 50f;

    /// <summary>
    /// 배경 이미지는 맨 위 팝업보다 이만큼 뒤에 둔다.
    /// </summary>
    const float BACK_GAP = 10f;

    /// <summary>
    /// 팝업 뒤를 가리는 배경. 팝업이 있을 때만 켜진다.
    /// </summary>
    public GameObject m_backImg;

    /// <summary>
    /// 보상 팝업(RewardPopUp)에 보여줄 아이템.
    /// </summary>
    public List<GetItemData> rewardItemList = new List<GetItemData>();

    /// <summary>
    /// Stack of open popups, bottom first. The last element is the top one, and a popup's index
    /// when it opens also sets its depth.
    /// </summary>
    private List<PopupControl> m_PopupList = new List<PopupControl>();

    void init()
    {
        // The backdrop starts hidden, at the depth it takes for a single popup: the PopUp depth
        // plus BACK_GAP.
        m_backImg = Instantiate(Resources.Load(POPUP_PATH + "PopupBackImg")) as GameObject;
        m_backImg.SetActive(false);
        m_backImg.transform.parent = transform;
        m_backImg.transform.localPosition = new Vector3(0f, 0f, (int)UIManager.UI_DEPTH.PopUp + BACK_GAP);
    }

    #region 팝업 추가
    public void addPopDialog(PopUpUI _popUi, PopupData _popupData = null)
    {
        open_PopUp(_popUi, _popupData, true);
    }

    /// <summary>
    /// 2초 뒤 스스로 닫히는 알림. _bBackImg 가 true 면 뒤 배경을 켠다.
    /// </summary>
    public void addTimePopDialog(string _infoText, bool _bBackImg = false)
    {
        PopupData _popData = new PopupData(_infoText);
        // The backdrop flag reaches the popup in popupObj. Passing false to open_PopUp leaves the
        // popup below visible, so the notice shows on top of it.
        _popData.set_Object(_bBackImg);
        _popData.set_Object2(false);

        open_PopUp(PopUpUI.TimePop, _popData, false);
    }

    public void addAlertPopDialog(string _infoText)
    {
        addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, string.Empty, _infoText));
    }

    /// <summary>
    /// 서버가 보낸 결과 코드 메시지.
    /// </summary>
    public void addNetResultCodePopUp(string _msg)
    {
        addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, string.Empty, _msg));
    }

    /// <summary>
    /// 통신 오류. 확인하면 다시 로그인한다.
    /// </summary>
    public void addNetworkAlertPopDialog(string _msg)
    {
        addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Notice, string.Empty, _msg, Main.instance.NetErrorReLogin));
    }

    /// <summary>
    /// 재화가 _nNeedPoint 만큼 모자랄 때 구매 방법을 연다.
    /// </summary>
    public void addPointBuyPopDialog(MoneyType _type, int _nNeedPoint)
    {
        // Gold and WtBell open their charge popups. SkPo goes through the VIP and purchase-count
        // checks of SkPoBuyBtnEvent, and GoBell asks whether to go to the shop. Any other type
        // only shows a timed notice naming the point type and the missing amount _nNeedPoint.
        switch (_type)
        {
            case MoneyType.Gold:
                addPopDialog(PopUpUI.ChargeGoldPopUp);
                break;
            case MoneyType.WtBell:
                addPopDialog(PopUpUI.ChargeWtBellPopUp);
                break;
            case MoneyType.SkPo:
                SkPoBuyBtnEvent();
                break;
            case MoneyType.GoBell:
                addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null,
                    string.Format(TextData.PopUpText[(int)PopUpID.GoBellShortage], _nNeedPoint), GoBellShopPopResult));
                break;
            default:
                addTimePopDialog(string.Format(TextData.PopUpText[(int)PopUpID.PointShortage], TextData.UserPointText[(int)_type], _nNeedPoint));
                break;
        }
    }

    private void GoBellShopPopResult(PopResult _result, object _param)
    {
        // Only Yes acts. With in-app purchases off, a timed notice is shown instead. If the cash
        // shop is already the current UI, it jumps to its GoBell section; otherwise every UI is
        // dismissed and the cash shop is opened fresh.
        if (_result != PopResult.Yes) return;

        if (!GameData.InAppOn)
        {
            addTimePopDialog(TextData.PopUpText[39]);
        }
        else if (UIManager.instance.NowUiBase() != null && UIManager.instance.NowUiBase().uiInfoType == UI_InfoType.CashShopUI)
        {
            UIManager.instance.NowUiBase().GetComponent<CashShopUI>().goToGoBellShop();
        }
        else
        {
            UIManager.instance.Dismiss_AllUI();
            UIManager.instance.addUIMenu(UI_InfoType.CashShopUI);
        }
    }

    private void open_PopUp(PopUpUI _popUi, PopupData _popupData, bool _bDismissPre)
    {
        // A missing PopupData is replaced by an empty one, so every popup receives an object from
        // initPopUp.
        if (_popupData == null)
            _popupData = new PopupData(string.Empty);

        // Only the current top is hidden, and only when the caller asks for it; timed notices pass
        // false.
        if (_bDismissPre && m_PopupList.Count > 0)
            m_PopupList[m_PopupList.Count - 1].Dismiss();

        GameObject obj = Instantiate(Resources.Load(POPUP_PATH + _popUi.ToString())) as GameObject;
        obj.transform.parent = transform;
        // Each popup sits POPUP_GAP nearer than the one below. With D the PopUp depth, the first
        // is at z D, the second at D - 50 and the third at D - 100.
        obj.transform.localPosition = new Vector3(0f, 0f, (int)UIManager.UI_DEPTH.PopUp - m_PopupList.Count * POPUP_GAP);
        obj.transform.localScale = Vector3.one;

        // get_PopupClass only picks which component to fetch. The prefab must already carry that
        // component for popupID to be set and initPopUp to be reached.
        PopupControl popup = obj.GetComponent(get_PopupClass(_popUi)) as PopupControl;
        popup.popupID = _popUi;
        // The popup is pushed and the backdrop moved before initPopUp. So during its own
        // initialisation the popup is already getLastPopUp, and get_PopNum counts it.
        m_PopupList.Add(popup);
        set_BackImg();

        popup.initPopUp(_popupData);
    }

    /// <summary>
    /// 팝업 종류별 스크립트. 스크립트가 없는 팝업은 일반 글 팝업(EvdafenTextPopControl)으로 연다.
    /// </summary>
    private System.Type get_PopupClass(PopUpUI _popUi)
    {
        // Several values share one script: both charge popups use ChargePopUp, both story popups
        // use StoryPopUp, and the reward and post-item popups use RewardPopControl. Anything not
        // listed, NormalPop included, falls to the default text popup script.
        switch (_popUi)
        {
            case PopUpUI.InputPopup:
            case PopUpUI.MemberJoinPop:
            case PopUpUI.RealRaidInvitePopUp:       return typeof(RealRaidInvitePopUp);
            case PopUpUI.AgreePop:                  return typeof(AgreePopControl);
            case PopUpUI.TimePop:                   return typeof(TimePopControl);
            case PopUpUI.UpgradeSuccessPop:         return typeof(UpgradeSuccessPopControl);
            case PopUpUI.Unit3DModelPop:            return typeof(Unit3DModelPopControl);
            case PopUpUI.TeamLevelUpPop:            return typeof(TeamLevelUpPopControl);
            case PopUpUI.RankBestPopUp:             return typeof(RankBestPopControl);
            case PopUpUI.GuildBattleCoinInfoPopup:  return typeof(GuildBattleCoinInfoPopup);
            case PopUpUI.RewardPopUp:
            case PopUpUI.PostGetItemPop:            return typeof(RewardPopControl);
            case PopUpUI.ClearStarAchievePopUp:     return typeof(ClearStarAchievePopControl);
            case PopUpUI.VIPGuidePop:               return typeof(VIPGuidePopControl);
            case PopUpUI.TownAttackResultPopUp:     return typeof(TownAttackResultPopControl);
            case PopUpUI.ChargeGoldPopUp:
            case PopUpUI.ChargeWtBellPopUp:         return typeof(ChargePopUp);
            case PopUpUI.CouponPop:                 return typeof(CouponPopControl);
            case PopUpUI.LanguagePop:               return typeof(LanguagePopControl);
            case PopUpUI.VipLevelUpPopup:           return typeof(VipLevelUpPopup);
            case PopUpUI.VIPBenefitGuide2:          return typeof(VIPBenefitGuide2);
            case PopUpUI.DailyEvent:                return typeof(DailyEvent);
            case PopUpUI.GetUnitPopUp:              return typeof(GetUnitPopUp);
            case PopUpUI.Post_InfoWindow:           return typeof(Post_InfoWindow);
            case PopUpUI.Post_BroInviteWindow:      return typeof(Post_BroInviteWindow);
            case PopUpUI.UnitCombieBookPopup:       return typeof(UnitCombieBookPopup);
            case PopUpUI.UnitPartyCombieBookPopup:  return typeof(UnitPartyCombieBookPopup);
            case PopUpUI.SpMissionListPopUp:        return typeof(SpMissionListPopUp);
            case PopUpUI.TownAtkLstPopup:           return typeof(TownAtkLstPopup);
            case PopUpUI.TownLopListPopup:          return typeof(UI_TownDefenceList);
            case PopUpUI.UnitPopup:                 return typeof(UnitPopup);
            case PopUpUI.UnitBoardStarPop:          return typeof(UnitBoardStarPop);
            case PopUpUI.UpEventPopUp:              return typeof(UpEventPopUp);
            case PopUpUI.WorldStoryPopUp:
            case PopUpUI.HeroStoryPopUp:            return typeof(StoryPopUp);
            case PopUpUI.ThreeBattleOverTimePop:    return typeof(ThreeBattleOverTimePop);
            case PopUpUI.MoviePlayerPop:            return typeof(MoviePlayer);
            case PopUpUI.StageExtraRewardPopup:     return typeof(StageExtraRewardPopControl);
            case PopUpUI.GamePausePopup:            return typeof(GamePausePopup);
            case PopUpUI.GameGuidePopUp:            return typeof(GameGuidePopUp);
            case PopUpUI.NewMenuOpenPopup:          return typeof(NewMenuOpenPopup);
            case PopUpUI.MissionComPopup:           return typeof(MissionComPopup);
            default:                                return typeof(EvdafenTextPopControl);
        }
    }
    #endregion

    #region 팝업 제거
    /// <summary>
    /// PopupControl.Release 에서 부른다. 맨 위 팝업이 닫히면 그 아래 팝업을 다시 보여준다.
    /// </summary>
    public void removePopUp(PopupControl _popup)
    {
        // A popup not in the stack, such as one already removed, is ignored, so a repeated Release
        // changes nothing here.
        int index = m_PopupList.IndexOf(_popup);
        if (index < 0) return;

        m_PopupList.RemoveAt(index);
        set_BackImg();

        // After removal, index equals Count only when the removed popup was the top. Example: with
        // three popups, removing index 2 leaves Count 2, so index 1 is brought back. Removing
        // index 1 leaves 1 < 2, and the top stays as it is.
        if (index == m_PopupList.Count && m_PopupList.Count > 0)
            m_PopupList[m_PopupList.Count - 1].BringIn();
    }

    public void releaseAllPopUp()
    {
        // The copy is needed because each Release calls removePopUp, which changes m_PopupList
        // during the walk. Going from the top down, each removal brings the next popup in just
        // before it is released itself. Entries whose objects were already destroyed compare equal
        // to null and are only dropped from the list.
        List<PopupControl> _list = new List<PopupControl>(m_PopupList);
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            if (_list[i] != null)
                _list[i].Release();
            else
                m_PopupList.Remove(_list[i]);
        }
        // Covers the case where only null entries were dropped, since Remove alone does not update
        // the backdrop.
        set_BackImg();
    }

    private void set_BackImg()
    {
        // The backdrop goes BACK_GAP behind the top popup, inside the POPUP_GAP space before the
        // next lower one. With popups at D and D - 50, it sits at D - 40.
        m_backImg.SetActive(m_PopupList.Count > 0);
        if (m_PopupList.Count > 0)
        {
            m_backImg.transform.localPosition = m_PopupList[m_PopupList.Count - 1].transform.localPosition + new Vector3(0f, 0f, BACK_GAP);
        }
    }
    #endregion

    public int get_PopNum()
    {
        return m_PopupList.Count;
    }

    public PopupControl getLastPopUp()
    {
        // Returns null on an empty stack instead of indexing past it.
        if (m_PopupList.Count == 0) return null;
        return m_PopupList[m_PopupList.Count - 1];
    }

    /// <summary>
    /// 팀 레벨이 _nLimitLv 이상이면 true. 아니면 KeepOutText[_nKeepOutIndex] 안내를 띄운다.
    /// </summary>
    public bool checkMenuEnter(int _nLimitLv, int _nKeepOutIndex)
    {
        // Example: with _nLimitLv 10 and player level 8, the KeepOutText entry is formatted with
        // 10 and shown as a timed notice, and false is returned. Level 10 or higher returns true
        // with no popup.
        if (UserMain.instance.playerLv >= _nLimitLv)
            return true;

        addTimePopDialog(string.Format(TextData.KeepOutText[_nKeepOutIndex], _nLimitLv));
        return false;
    }

    public bool checkMenuEnter(int _nLimitLv, UIButtonBar _keepOut)
    {
        // The UIButtonBar value is used directly as the KeepOutText index.
        return checkMenuEnter(_nLimitLv, (int)_keepOut);
    }

    #region 스킬포인트 구매
    /// <summary>
    /// 스킬 포인트 구매. VIP 레벨과 오늘 구매 횟수를 확인하고 고벨로 산다.
    /// </summary>
    public void SkPoBuyBtnEvent()
    {
        ShopTableData _shopData = TableDataManager.instance.get_ShopTableData(ShopType.SkP);
        VIPTableData _vipData = TableDataManager.instance.get_VIPTableData(UserMain.instance.VIPLv);
        // Purchases still allowed at this VIP level. Example: a VIP cap of 5 with 3 already bought
        // leaves 2, which the confirmation text shows with the current price.
        int _nLeftCnt = _vipData.buySkPoCnt - UserMain.instance.BuySkPoCnt;

        // The VIP level is checked first, so a user below openVIPLv gets the VIP guide rather than
        // the purchase-count message.
        if (UserMain.instance.VIPLv < _shopData.openVIPLv)
        {
            addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[7], _shopData.openVIPLv)));
        }
        else if (_nLeftCnt <= 0)
        {
            addPopDialog(PopUpUI.VIPGuidePop, new PopupData(string.Format(TextData.PopUpText[8], TextData.UserPointText[(int)MoneyType.SkPo], _vipData.buySkPoCnt)));
        }
        else
        {
            addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null,
                string.Format(TextData.PopUpText[90], TextData.UserPointText[(int)MoneyType.SkPo], get_SkPoPrice(), _nLeftCnt), SkPoBuyPopResult));
        }
    }

    private int get_SkPoPrice()
    {
        // The shop table is given the current purchase count, so the price can change as
        // BuySkPoCnt grows.
        return TableDataManager.instance.get_ShopTableData(ShopType.SkP).get_ResetNum(UserMain.instance.BuySkPoCnt);
    }

    private void SkPoBuyPopResult(PopResult _result, object _param)
    {
        if (_result != PopResult.Yes) return;

        // The price is read again when the user answers. The request is sent only when
        // checkPlayerPoint accepts that GoBell amount.
        if (UserMain.instance.checkPlayerPoint(MoneyType.GoBell, get_SkPoPrice()))
        {
            NetManager.instance.SendBuySkPo(receive_BuySkPo);
        }
    }

    private void receive_BuySkPo(Dictionary<string, object> _pData)
    {
        SoundManager.instance.playFxSound(SoundIndex.Menu_buy);

        // The server's SkPo and GoBell totals replace the local values. The purchase count is
        // raised only here on the client, which moves both the next price and the remaining count;
        // menus are then refreshed.
        UserMain.instance.updateSeverPoint(MoneyType.SkPo, JsonDecode.toInt(JsonKey.SkPo, _pData));
        UserMain.instance.updateSeverPoint(MoneyType.GoBell, JsonDecode.toInt(JsonKey.GoBell, _pData));
        UserMain.instance.BuySkPoCnt++;

        UIManager.instance.refreshMenuControl();
    }
    #endregion
}
