/*
 * Runs a double-or-nothing color guess on a stage bonus reward as a small state machine.
 * set_ResultGamble stores the bonus and callback and enters Init, which builds the cards and
 * chains straight into InitAni. Update moves on after timed states: 1 s to WaitChoice, 2 s after a
 * win or a loss. A win adds to the history and either loops back or, on the third win, collects; a
 * loss or a collect tap sends the color trail to the server. End shrinks the panel and hands the
 * caller either null or the server's result item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Result_Gamble : MonoBehaviour
{
    enum UIState
    {
        Init,
        InitAni,
        WaitChoice,
        OpenCardAni,
        SuccessAni,
        FailAni,
        SendGamble,
        End
    }

    public GetItemDataDel m_GetItemDataDel;

    public GameObject m_BackEffect;
    public TextMesh m_GambleInfoText;
    public tk2dUIItem m_BlueColorBtn;
    public tk2dUIItem m_RedColorBtn;
    public tk2dUIItem m_ComBtn;
    public Transform m_RandomColorTr;
    public Transform m_HistoryCardTr;
    public Transform[] m_RewardCardTr;

    private string m_sColorHistory;
    /// <summary>
    /// Number of picks made in this session; reset to 0 on a loss or a failed reply, which makes
    /// end_Del report no reward.
    /// </summary>
    private int m_nGambleNum;
    private GetItemData m_BonusItemData;
    private ColorCard m_GambleCard;
    private List<ColorCard> m_ColorCardList = new List<ColorCard>();
    private RandomChoiceListItem[] m_RewardCard;
    private UIState m_UIState;
    /// <summary>
    /// The history shows at most 6 cards, each 5 units nearer the camera than the one before it.
    /// </summary>
    private int MAX_HISTORY = 6;
    private float HISTORY_ZGAP = -5.0f;
    private GambleData m_GambleData;
    private float m_fRunTime;
    private GameObject m_ResultObj;

    
    private UIState uiState
    {
        get { return m_UIState; }
        set { m_UIState = value; }
    }

    private float runTime
    {
        get { return m_fRunTime; }
        set { m_fRunTime = value; }
    }
    
    private GambleData gambleData
    {
        get { return m_GambleData; }
        set { m_GambleData = value; }
    }
    
    private void set_UIState(UIState _uiState)
    {
        // The timer resets on every state change, so Update's 1 s and 2 s waits count from
        // entering the state.
        m_fRunTime = 0.0f;
        uiState = _uiState;
        switch (uiState) {
            case UIState.Init: {
                set_Init();
                break;
            }
            case UIState.InitAni: {
                set_InitAni();
                break;
            }
            case UIState.End: {
                set_End();
                break;
            }
            case UIState.WaitChoice: {
                set_WaitChoice();
                break;
            }
            case UIState.SuccessAni: {
                SoundManager.instance.playFxSound(SoundIndex.successSound);
            }
                break;
            case UIState.FailAni: {
                SoundManager.instance.playFxSound(SoundIndex.failSound);
            }
                break;
        }
    }

    private void add_ColorHistory(CardColor _color)
    {
        // A full row reuses the oldest card as the newest one instead of creating a new object, so
        // at most 6 history cards ever exist.
        if (m_ColorCardList.Count >= MAX_HISTORY)    {
            ColorCard tempCard = m_ColorCardList[0]; 
            m_ColorCardList.RemoveAt(0);            
            tempCard.set_CardColor(_color);
            // A new or reused card starts at z = 5*-5 = -25 before being animated into its slot.
            tempCard.transform.localPosition = new Vector3(0.0f, 0.0f, (MAX_HISTORY - 1) * HISTORY_ZGAP);
            m_ColorCardList.Add(tempCard);
        }
        else {
            GameObject cardObj = (GameObject)Instantiate(Resources.Load("UI_RH/ResultUI/GambleUI/ColorCard"));
            ColorCard tempCard = cardObj.GetComponent<ColorCard>();
            tempCard.set_CardColor(_color);
            tempCard.gameObject.transform.parent = m_HistoryCardTr;
            tempCard.gameObject.transform.localScale = Vector3.one;
            tempCard.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, (MAX_HISTORY - 1) * HISTORY_ZGAP);
            m_ColorCardList.Add(tempCard);
        }
        for (int i = 0; i < m_ColorCardList.Count; i++) {
            // The newest card (last in the list) moves to x = 0 and older cards step right by 28.
            // With 6 cards, index 0 goes to (140, 0, 0) and index 5 to (0, 0, -25).
            TransAni.position(m_ColorCardList[i].gameObject).set(new Vector3((m_ColorCardList.Count - 1 - i) * 28, 0.0f, i * HISTORY_ZGAP), 0.5f);
        }
    }
    
    private void Start()
    {
        m_BlueColorBtn.OnClick += BlueColorBtnUI;
        m_RedColorBtn.OnClick += RedColorBtnUI;
        m_ComBtn.OnClick += ComBtnUI;
        m_GambleInfoText.text = TextData.StageUIText[23];
    }
    
    private void set_Init()
    {
        // The setup is read from GameData here, not from the caller of set_ResultGamble.
        m_GambleData = GameData.GambleData;

        if (gambleData.colorHistoryList.Count > 0) {
            UnityEngine.Object colorCardObj = Resources.Load("UI_RH/ResultUI/GambleUI/ColorCard");

            if (MAX_HISTORY < gambleData.colorHistoryList.Count) {
                // Keeps only the 6 most recent colors by removing from the front, e.g. 9 entries
                // lose the first 3. This changes the list held by GameData.GambleData.
                gambleData.colorHistoryList.RemoveRange(0, gambleData.colorHistoryList.Count - MAX_HISTORY);
            }
            
            for (int i = 0; i < gambleData.colorHistoryList.Count; i++) {
                GameObject cardObj = (GameObject)Instantiate(colorCardObj);
                ColorCard tempCard = cardObj.GetComponent<ColorCard>();
                tempCard.set_CardColor(gambleData.colorHistoryList[i]);
                tempCard.gameObject.transform.parent = m_HistoryCardTr;
                tempCard.gameObject.transform.localScale = Vector3.one;
                // Cards start stacked at z = -i and animate into the same layout add_ColorHistory
                // uses, over 0.7 s.
                tempCard.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, -i);
                TransAni.position(tempCard.gameObject).set(new Vector3((gambleData.colorHistoryList.Count - 1 - i) * 28, 0.0f, i * HISTORY_ZGAP), 0.7f);
                m_ColorCardList.Add(tempCard);
            }
        }

        GameObject gambleCardObj = (GameObject)Instantiate(Resources.Load("UI_RH/ResultUI/GambleUI/ColorCard"));
        gambleCardObj.transform.parent = m_RandomColorTr;
        gambleCardObj.transform.localPosition = Vector3.zero;
        gambleCardObj.transform.localScale = Vector3.one;
        m_GambleCard = gambleCardObj.GetComponent<ColorCard>();

        UnityEngine.Object rewardObj = Resources.Load("UI_RH/ResultUI/RandomChoiceListItem");
        m_RewardCard = new RandomChoiceListItem[2];
        for (int i = 0; i < 2; i++) {
            m_RewardCard[i] = ((GameObject)Instantiate(rewardObj)).GetComponent<RandomChoiceListItem>();
            m_RewardCard[i].transform.parent = m_RewardCardTr[i];
            m_RewardCard[i].transform.localScale = Vector3.one;
            m_RewardCard[i].transform.localPosition = Vector3.zero;
            // Requires m_BonusItemData, which set_ResultGamble assigns before entering Init.
            m_RewardCard[i].set_IconData(RandomChoiceState.None, m_BonusItemData.itemIconType, m_BonusItemData.itemID,
                                         (int)m_BonusItemData.itemCount, null);
            // Before any win the two reward cards show multipliers 1 and 2.
            m_RewardCard[i].set_MultipleNum(i+1);
        }
        
        // The collect button stays hidden until at least one win.
        set_ActiveBtn(false);

        set_UIState(UIState.InitAni);
    }

    private void set_InitAni()
    {
        // Turns the gamble card to 180 degrees around Y over 1 s, the same span Update waits
        // before allowing a choice.
        TransAni.Rotate(m_GambleCard.gameObject).set(new Vector3(0.0f, 180.0f, 0.0f), 1.0f);
    }

    public void set_ResultGamble(GetItemData _bonusItemData, GetItemDataDel _getItemDel)
    {
        m_GetItemDataDel = _getItemDel;
        m_BonusItemData = _bonusItemData;
        set_UIState(UIState.Init);
    }

    /// <summary>
    /// Taps count only in WaitChoice, so presses during animations or while the request is pending
    /// are dropped.
    /// </summary>
    private bool check_BtnEvent()
    {
        switch (uiState) {
            case UIState.WaitChoice: {
                return true;
            }
        }
        return false;
    }
    
    private void BlueColorBtnUI()
    {
        if (check_BtnEvent() == false) {
            return;
        }
        
        set_SelectEvent(CardColor.Blue);
    }

    private void RedColorBtnUI()
    {
        if (check_BtnEvent() == false) {
            return;
        }
        
        set_SelectEvent(CardColor.Red);
    }

    private void set_SelectEvent(CardColor _selectColor)
    {
        set_UIState(UIState.OpenCardAni);
        // The outcome is fixed, not random: the pick wins while maxGambleNum >= 2^picks. With
        // maxGambleNum 4 the first two picks win (4 >= 2, 4 >= 4) and the third loses (4 < 8);
        // with 1 the first pick loses.
        m_nGambleNum++;
        if (GameData.GambleData.maxGambleNum >= Mathf.Pow(2f, (float)m_nGambleNum)) {
            set_GambleCard(_selectColor, _selectColor == CardColor.Blue ? CardColor.Blue : CardColor.Red);
        }
        else {
            // On a loss the shown card takes the other color, so it never matches the pick.
            set_GambleCard(_selectColor, _selectColor == CardColor.Blue ? CardColor.Red : CardColor.Blue);    
        }
    }

    private void set_GambleCard(CardColor _selectColor, CardColor _color)
    {
        m_GambleCard.set_CardColor(_color);
        if (m_sColorHistory == null) {
            // The trail records shown colors, joined by underscores, e.g. blue then red gives
            // "B_R".
            m_sColorHistory = _color == CardColor.Blue ? "B" : "R";            
        }
        else {
            m_sColorHistory += _color == CardColor.Blue ? "_B" : "_R";            
        }
        // Rotates back to 0 degrees after the new color is set.
        TransAni.Rotate(m_GambleCard.gameObject).set(new Vector3(0.0f, 0.0f, 0.0f), 1.0f);
        
        // 성공했다.
        if (_selectColor == _color) {
            set_Success();
        }
        else {
            set_Fail();
        }
    }

    private void set_Success()
    {
        set_UIState(UIState.SuccessAni);

        EffectManager.instance.addUIOneShotEffect("crapshoot_00", m_RandomColorTr, Vector3.zero);
        
        m_ResultObj = (GameObject) Instantiate(Resources.Load("UI_RH/ResultUI/GambleUI/WinUIEffect"));
        m_ResultObj.transform.parent = m_RandomColorTr;
        m_ResultObj.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);

        for (int i = 0; i < 2; i++) {
            // After n wins, card i shows 2^(n+i) capped at 8: one win gives 2 and 4, two wins give
            // 4 and 8, three give 8 and 8.
            int multipleNum = (int)Mathf.Pow(2f, m_nGambleNum + i);
            multipleNum = multipleNum > 8 ? 8 : multipleNum;
            m_RewardCard[i].set_MultipleNum(multipleNum);
            EffectManager.instance.addUIOneShotEffect("mix_01",m_RewardCard[i].transform, new Vector3(0.0f, 0.0f, -10.0f));
            EffectManager.instance.addUIOneShotEffect("mix_02",m_RewardCard[i].transform, new Vector3(0.0f, 0.0f, -10.0f));
        }
    }

    private void set_Fail()
    {
        set_UIState(UIState.FailAni);

        EffectManager.instance.addUIOneShotEffect("crapshoot_01", m_RandomColorTr, Vector3.zero);
        
        m_ResultObj = (GameObject) Instantiate(Resources.Load("UI_RH/ResultUI/GambleUI/LoseUIEffect"));
        m_ResultObj.transform.parent = m_RandomColorTr;
        m_ResultObj.transform.localPosition = new Vector3(0.0f, 0.0f, -20.0f);
        // A loss is reported with a multiplier of 0 and no reply handler, and the panel closes
        // after the fail animation.
        NetManager.instance.Send_RdCho(GameData.SelectStage.stageIndex, 0, m_sColorHistory, null);
    }
    
    private void ComBtnUI()
    {
        if (check_BtnEvent() == false) {
            return;
        }
        
        send_GambleCom();
    }

    private void send_GambleCom()
    {
        set_UIState(UIState.SendGamble);
        // Sends 2^n as the multiplier, e.g. 2 wins send 4, with the color trail. Receive_RdCho
        // then ends the panel.
        NetManager.instance.Send_RdCho(GameData.SelectStage.stageIndex, (int)Mathf.Pow(2f, (float)m_nGambleNum), m_sColorHistory, Receive_RdCho);
    }

    private void Receive_RdCho(Dictionary<string, object> _data)
    {
        try {
            // Each reward key found below overwrites resultItemData, so only the last one in this
            // order remains: gold, etc items, upgrade materials, PmtMtr, SoStn, ClrTk.
            Dictionary<string, object> userInfo = (Dictionary<string, object>)_data[JsonKey.UserInfo];
            int listCnt = 0;
            if (userInfo.ContainsKey(JsonKey.Gold))            {
                long val = JsonDecode.toLong(JsonKey.Gold, userInfo);
                gambleData.resultItemData = new GetItemData(MoneyType.Gold,  0, val);
                listCnt++;
            }
            if (userInfo.ContainsKey(JsonKey.EtcItLst)) {
                List<System.Object> lst = JsonDecode.toList(JsonKey.EtcItLst, userInfo);

                for (int i = 0; i < lst.Count; i++) {
                    // Each list entry is a two-element list of id then count.
                    List<System.Object> idCount = (List<System.Object>) lst[i];
                    int id = Convert.ToInt32(idCount[0]);
                    int count = Convert.ToInt32(idCount[1]);
                    gambleData.resultItemData = new GetItemData(MoneyType.EtcIt,  id, count);
                    listCnt++;
                }
            }
            if (userInfo.ContainsKey(JsonKey.UpMtrLst)) {
                List<System.Object> lst = JsonDecode.toList(JsonKey.UpMtrLst, userInfo);

                for (int i = 0; i < lst.Count; i++) {
                    List<System.Object> idCount = (List<System.Object>) lst[i];
                    int id = Convert.ToInt32(idCount[0]);
                    int count = Convert.ToInt32(idCount[1]);
                    gambleData.resultItemData = new GetItemData(MoneyType.UpMtr,  id, count);
                    listCnt++;
                }
            }
            if (userInfo.ContainsKey(JsonKey.PmtMtrLst)) {
                List<System.Object> lst = JsonDecode.toList(JsonKey.PmtMtrLst, userInfo);

                for (int i = 0; i < lst.Count; i++) {
                    List<System.Object> idCount = (List<System.Object>) lst[i];
                    int id = Convert.ToInt32(idCount[0]);
                    int count = Convert.ToInt32(idCount[1]);
                    gambleData.resultItemData = new GetItemData(MoneyType.PmtMtr,  id, count);
                    listCnt++;
                }
            }
            if (userInfo.ContainsKey(JsonKey.SoStn)) {
                List<System.Object> lst = JsonDecode.toList(JsonKey.SoStn, userInfo);

                for (int i = 0; i < lst.Count; i++) {
                    List<System.Object> idCount = (List<System.Object>) lst[i];
                    int id = Convert.ToInt32(idCount[0]);
                    int count = Convert.ToInt32(idCount[1]);
                    gambleData.resultItemData = new GetItemData(MoneyType.SoStn,  id, count);
                    listCnt++;
                }
            }
            if (userInfo.ContainsKey(JsonKey.ClrTk)) {
                int val = JsonDecode.toInt(JsonKey.ClrTk, userInfo);
                gambleData.resultItemData = new GetItemData(MoneyType.ClrTk,  0, val);
                listCnt++;
            }
        }
        catch {
            // Any missing key or bad cast lands here; zeroing the count makes end_Del pass null,
            // and the panel still closes.
            m_nGambleNum = 0;
        }

        set_UIState(UIState.End);
    }
    
    private void Update()
    {
        runTime += Time.deltaTime;
        if (uiState == UIState.InitAni) {
            if (runTime >= 1.0f) {
                set_UIState(UIState.WaitChoice);
            }
        }
        else if (uiState == UIState.SuccessAni) {
            if (runTime >= 2.0f) {
                Destroy(m_ResultObj);
                add_ColorHistory(m_GambleCard.cardColor);
                // The third win collects automatically, sending 2^3 = 8 as the multiplier.
                if (3 <= m_nGambleNum) {
                    send_GambleCom();    
                }
                else {
                    set_UIState(UIState.InitAni); 
                }
                
            }
        }
        else if (uiState == UIState.FailAni) {
            if (runTime >= 2.0f) {
                Destroy(m_ResultObj);
                // Zeroing the count makes end_Del report no reward.
                m_nGambleNum = 0;
                set_UIState(UIState.End);
            }
        }
    }

    // 오토재전
    private void set_WaitChoice()
    {
        // Auto retry makes a random first pick and collects right after any win.
        if (GameData.bAutoRetry) {
            if (m_nGambleNum <= 0) {
                // Random.Range on ints excludes the upper bound, giving 1 to 99: 49 values pick
                // red and 50 pick blue.
                if (UnityEngine.Random.Range(1, 100) < 50) {
                    RedColorBtnUI();
                }
                else {
                    BlueColorBtnUI();
                }
            }
            else {
                ComBtnUI();
            }
        }
        else {
            // In manual play the collect button appears only once there is a win to collect.
            if (m_nGambleNum > 0) {
                set_ActiveBtn(true);
            }
        }
    }
    private void set_End()
    {
        m_BackEffect.SetActive(false);
        // Shrinks the panel to zero over 0.3 s, then runs end_Del.
        TransAni.Scale(gameObject).set(Vector3.zero, 0.3f, 0.0f, TransType.easeInOutSine, null, null, end_Del);
    }

    private void end_Del(Trans tr)
    {
        Release();
        // Unity destroys the object at the end of the frame, so the callback below still runs.
        Destroy(gameObject);
        
        // Reports null after a loss, a failed reply or zero picks, otherwise the item decoded in
        // Receive_RdCho.
        if (m_nGambleNum == 0) {
            m_GetItemDataDel(null);
        }
        else {
            m_GetItemDataDel(gambleData.resultItemData);
        }
    }

    private void Release()
    {
        if (m_RewardCard != null) {
            for (int i = 0; i < m_RewardCard.Length; i++) {
                m_RewardCard[i].Release();
            }    
        }
    }

    private void set_ActiveBtn(bool _bActive)
    {
        m_ComBtn.gameObject.SetActive(_bActive);
    }
}
