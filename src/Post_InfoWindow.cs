/*
 * Shows one post and claims its attachments from the server. set_Post picks the body text and
 * sizes the scroll area. It then either lays out icons for attached items and units, or, for a
 * post with no attachments, sends the claim at once and shows a delete button. Claim replies are
 * applied to UserMain category by category, received units are queued and shown one popup at a
 * time, and the read delegate is told Yes. Release frees every icon this popup created before
 * closing.
 */
using UnityEngine;
using System.Collections.Generic;


public class Post_InfoWindow : PopupControl 
{
    const float TERM = 100;

    private PostData m_PostData;

    public GameObject m_Window;

    public TextReSize m_TitleText;
    public TextLabel m_ContentText;

    public tk2dUIScrollableArea m_Scroll;
    public GameObject m_ScrollListBotMask;
    public GameObject m_AddedItem;
    public Transform m_ItemTr;
    public TextMesh m_BorderText;

    public tk2dUIItem m_Btn_OK;
    public tk2dUIItem m_Btn_Back;
    public tk2dUIItem m_Btn_Delete;
    public tk2dSprite m_Sp_OK;

    public tk2dUIItem m_Mask;

    public tk2dUIItem m_TopButton;
    public tk2dUIItem m_BotButton;

    List<Item_IconObj> m_ItemList = new List<Item_IconObj>();
    List<Unit_IconObj> m_unitIconList = new List<Unit_IconObj>();

    float START_Y;

    PopupResultDelegate m_ReadDel;

    /// <summary>
    /// Queue of unit popups still to show. GetUnitListIDX points at the next entry and only grows,
    /// since the list is never cleared.
    /// </summary>
    List<List<object>> GetUnitList = new List<List<object>>();
    int GetUnitListIDX = 0;

    void Start()
    {
        m_Btn_OK.OnClick += OutEvent;

        m_Mask.OnClick += OutEvent;

        m_TopButton.OnClick += OutEvent;
        m_BotButton.OnClick += OutEvent;

        m_Btn_Back.OnClick += OutEvent;
        m_Btn_Delete.OnClick += DeletePost;
    }

    public override void initPopUp(PopupData _popData)
    {
        base.initPopUp(_popData);
        set_Post((PostData)m_pPopupData.popupObj, m_pPopupData.del);
    }

    private void set_Post(PostData _data, PopupResultDelegate _del)
    {
        m_PostData = _data;
        m_ReadDel = _del;

        m_TitleText.text = m_PostData.tableData.title;

        // An empty pstTxt falls back to content. A pstPasIDX of 11 or 28 passes pstTxt through
        // get_ReplaceGuildRewardText. Any other value shows pstTxt as it is.
        if (string.IsNullOrEmpty(m_PostData.pstTxt))
        {
            m_ContentText.text = m_PostData.content;
        }
        else if (m_PostData.pstPasIDX == 11 || m_PostData.pstPasIDX == 28)
        {
            m_ContentText.text = m_PostData.get_ReplaceGuildRewardText(m_PostData.pstPasIDX, m_PostData.pstTxt);
        }
        else
        {
            m_ContentText.text = m_PostData.pstTxt;
        }

        // Content length is the laid-out text height plus 20 of padding, so it has to be set after
        // the text.
        m_Scroll.ContentLength = m_ContentText.GetHeightSize() + 20;

        if (m_PostData.bHaveItem)
        {  
            m_AddedItem.SetActive(true);

            m_BorderText.text = TextData.PostUIText[2];

            // With attachments, the text area shrinks to 230 to leave room for the icon row. The
            // bottom mask sits 20 below the end of the visible area: -250 here, against -410 for
            // the 390 area used without attachments.
            m_Scroll.VisibleAreaLength = 230;
            m_ScrollListBotMask.transform.localPosition = new Vector3(0, -250, -10);
            m_Sp_OK.SetSprite(TextData.getSpriteName(TextData.ButtonText, 71));

            // itemType, itemIDX and itemNum are read in parallel, so the other two must be at
            // least as long as itemType. None slots are skipped. Mon slots become unit icons, with
            // the count passed as the evolution value. Every other type becomes an item icon.
            for (int i = 0; i < m_PostData.itemType.Length; i++)
            {
                if (m_PostData.itemType[i] == MoneyType.None)
                {
                    continue;
                }
                else if (m_PostData.itemType[i] == MoneyType.Mon)
                {
                    make_UnitIcon(m_PostData.itemIDX[i], (int)m_PostData.itemNum[i]);
                    continue;
                }

                make_ItemIcon(m_PostData.itemType[i], m_PostData.itemIDX[i], m_PostData.itemNum[i]);
            }

            Vector3 v_pos = new Vector3(0, -20, 0);
            // Centers the row on x = 0 with TERM spacing, units first and items after. With three
            // icons, START_Y is -50 * 2 = -100, giving x = -100, 0 and 100; a single icon gives
            // START_Y = 0.
            START_Y = -50 * (m_ItemList.Count + m_unitIconList.Count - 1);

            int textCount = 0;
            for (int i = 0; i < m_unitIconList.Count; i++)
            {
                v_pos.x = START_Y + (TERM * textCount);
                m_unitIconList[i].transform.localPosition = v_pos;
                textCount++;
            }

            for (int i = 0; i < m_ItemList.Count; i++)
            {
                v_pos.x = START_Y + (TERM * textCount);
                m_ItemList[i].transform.localPosition = v_pos;
                textCount++;
            }

            // With attachments, the OK button also claims them, on top of the OutEvent handler
            // added in Start.
            m_Btn_OK.OnClick += GetAddedItem;
        }
        else
        {
            m_AddedItem.SetActive(false);

            m_Scroll.VisibleAreaLength = 390;
            m_ScrollListBotMask.transform.localPosition = new Vector3(0, -410, -10);

            m_Sp_OK.SetSprite(TextData.getSpriteName(TextData.ButtonText, 57));

            // A post without attachments is claimed as soon as it is opened, so the reply still
            // runs ReceiveGetAddedItem and reports Yes to the read delegate.
            GetAddedItem();
           
            m_Btn_Delete.gameObject.SetActive(true);
            // Places the OK button at the opposite x of the delete button so the two sit mirrored
            // around the center.
            m_Btn_OK.transform.localPosition = new Vector3(-m_Btn_Delete.transform.localPosition.x, m_Btn_OK.transform.localPosition.y, m_Btn_OK.transform.localPosition.z);
        }

        AnimateScale.Do(m_Window, EZAnimation.ANIM_MODE.FromTo, DefineClass.g0_1Vector, Vector3.one,
            new EZAnimation.Interpolator(EZAnimation.spring), 0.3f, 0, null, null);
    }

    private void make_ItemIcon(MoneyType _type, int _idx, long _num)
    {
        Item_IconObj _item = UIManager.instance.MakeItemIconObj(m_ItemTr, Vector3.zero);
        _item.transform.localScale = Vector3.one;

        _item.set_IconData(_type, _idx);
        _item.set_HaveNum(_num);

        m_ItemList.Add(_item);
    }

    private void make_UnitIcon(int _nTableID, int nEvolution)
    {
        Unit_IconObj _item = UIManager.instance.MakeUnitIconObj(m_ItemTr, DefineClass.gUIZFrontPos);
        _item.set_GetPopUpUnit(new UnitData(_nTableID, 1, nEvolution, true));
        _item.transform.localScale = DefineClass.g0_8Vectro;

        m_unitIconList.Add(_item);
    }

    void DeletePost()
    {
        // Same request as GetAddedItem but with 1 as the last argument. Its reply closes the popup
        // and reports Yes with true, where a claim reports null.
        NetManager.instance.GetAddedItem(
            m_PostData.postIDX,
            m_PostData.cTime.Month,
            ReceiveDeletePost, 1);
    }

    void ReceiveDeletePost(Dictionary<string, object> data)
    {
        OutEvent();
        m_ReadDel.Invoke(PopResult.Yes, true);
    }

    void GetAddedItem()
    {
        NetManager.instance.GetAddedItem(
            m_PostData.postIDX,
            m_PostData.cTime.Month,
            ReceiveGetAddedItem, 0);
    }

    void ReceiveGetAddedItem(Dictionary<string, object> data)
    {
        SoundManager.instance.playFxSound(SoundIndex.Star_result);

        MoneyType type = MoneyType.None;
        int tableIdx = 0;
        long addNum = 0;

        // Each category arrives as a list of [table index, count] pairs and is applied through
        // updateSeverPoint. A missing key skips that category.
        if (data.ContainsKey(JsonKey.SoStn))
        {
            List<object> UnitPieceArr = JsonDecode.toList(JsonKey.SoStn, data);
            for (int i = 0; i < UnitPieceArr.Count; i++)
            {
                var UnitPiece = (List<object>)UnitPieceArr[i];
                tableIdx = System.Convert.ToInt32(UnitPiece[0]);
                addNum = System.Convert.ToInt32(UnitPiece[1]);
                UserMain.instance.updateSeverPoint(MoneyType.SoStn, tableIdx, addNum);
            }
        }

        if (data.ContainsKey(JsonKey.PmtMtrLst))
        {
            List<object> UpgradeUnitArr = JsonDecode.toList(JsonKey.PmtMtrLst, data);
            for (int i = 0; i < UpgradeUnitArr.Count; i++)
            {
                var UpgradeUnit = (List<object>)UpgradeUnitArr[i];
                tableIdx = System.Convert.ToInt32(UpgradeUnit[0]);
                addNum = System.Convert.ToInt32(UpgradeUnit[1]);
                UserMain.instance.updateSeverPoint(MoneyType.PmtMtr, tableIdx, addNum);
            }
        }

        if (data.ContainsKey(JsonKey.UpMtrLst))
        {
            List<object> EquipmentArr = JsonDecode.toList(JsonKey.UpMtrLst, data);
            for (int i = 0; i < EquipmentArr.Count; i++)
            {
                var Equipment = (List<object>)EquipmentArr[i];
                tableIdx = System.Convert.ToInt32(Equipment[0]);
                addNum = System.Convert.ToInt32(Equipment[1]);
                UserMain.instance.updateSeverPoint(MoneyType.UpMtr, tableIdx, addNum);
            }
        }

        if (data.ContainsKey(JsonKey.EtcItLst))
        {
            List<object> EtcItemArr = JsonDecode.toList(JsonKey.EtcItLst, data);
            for (int i = 0; i < EtcItemArr.Count; i++)
            {
                var EtcItem = (List<object>)EtcItemArr[i];
                tableIdx = System.Convert.ToInt32(EtcItem[0]);
                addNum = System.Convert.ToInt32(EtcItem[1]);
                UserMain.instance.updateSeverPoint(MoneyType.EtcIt, tableIdx, addNum);
            }
        }

        if (data.ContainsKey(JsonKey.Goods))
        {//골드, 스타, 닥스턴, 코인
            List<object> goodsArr = JsonDecode.toList(JsonKey.Goods, data);
            for (int i = 0; i < goodsArr.Count; i++)
            {
                var goods = (List<object>)goodsArr[i];
                // Goods entries carry the money type itself in their first slot and a 64-bit
                // amount, and they use the overload without a table index.
                type = (MoneyType)System.Convert.ToInt32(goods[0]);
                addNum = System.Convert.ToInt64(goods[1]);
                UserMain.instance.updateSeverPoint(type, addNum);
            }
        }

        if (data.ContainsKey(JsonKey.MonLst))
        {//몬스터
            List<object> unitArr = JsonDecode.toList(JsonKey.MonLst, data);
            for (int i = 0; i < unitArr.Count; i++)
            {
                var unitData = (List<object>)unitArr[i];
                UserMain.instance.set_NewUnit(System.Convert.ToInt32(unitData[0]), System.Convert.ToInt32(unitData[1]));
                // Appends a 0 to the server's entry before it is queued for the unit popup.
                // SoStnLog entries below are queued without it.
                unitData.Add(0);
                GetUnitList.Add(unitData);

                // Each unit table index is added to GameData.GetGatchaNewUnit only once.
                if (!GameData.GetGatchaNewUnit.Contains(System.Convert.ToInt32(unitData[0])))
                    GameData.GetGatchaNewUnit.Add(System.Convert.ToInt32(unitData[0]));
            }
        }

        if (data.ContainsKey(JsonKey.SoStnLog))
        {
            List<object> unitArr = JsonDecode.toList(JsonKey.SoStnLog, data);
            for (int i = 0; i < unitArr.Count; i++)
            {
                GetUnitList.Add((List<object>)unitArr[i]);
            }
        }

        // Starts the popup chain. Each unit popup's end delegate calls GetUnitPopup again, so
        // queued units appear one after another until the index reaches the list's count.
        GetUnitPopup();

        m_ReadDel.Invoke(PopResult.Yes, null);
    }

    void GetUnitPopup()
    {
        if (GetUnitListIDX < GetUnitList.Count)
        {
            SoundManager.instance.playFxSound(SoundIndex.Gacha_result);
            List<object> unitData = GetUnitList[GetUnitListIDX];
            PopupData _popupData = new PopupData(string.Empty, GetUnitPopEndDel);
            _popupData.set_Object(unitData);
            PopUpManager.instance.addPopDialog(PopUpUI.GetUnitPopUp, _popupData);
            GetUnitListIDX++;
        }
    }

    void GetUnitPopEndDel(PopResult _result, object _param)
    {
        GetUnitPopup();
    }

    void OutEvent()
    {
        Release();
    }

    public override void Release()
    {
        // Frees every item and unit icon made in set_Post before the base release. The underlying
        // UI is brought back in afterwards.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            m_ItemList[i].Release();
        }

        for (int i = 0; i < m_unitIconList.Count; i++)
        {
            m_unitIconList[i].Release();
        }

        base.Release();
        UIManager.instance.BringIn_UI();
    }
}
