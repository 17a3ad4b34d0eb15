/*
 * Drives one unit card in the exp item window. A tap, a press-and-hold, or the max-up button each
 * spend exp items on the unit locally. The level, bar and use count update at once, and the total
 * count goes to the server when input ends. While input is held, the window freezes every card
 * through the delegates. The server reply overwrites the local level and exp and unfreezes the
 * cards. Update animates the exp bar across level-ups and fades the use count text.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UseExpItemUnit_CardObj : MonoBehaviour
{
    public tk2dUIItem m_UnitCardObj;
    public tk2dUIItem m_ExpMaxUpBtn;
    private int m_nEtcItIDX = 0;
    private int m_nCurrentLv = 0;
    private int m_nCurrentExp = 0;
    /// <summary>
    /// Exp that one use of the selected item adds, read from the item table in set_UnitData.
    /// </summary>
    private int m_nEtcItExp = 0;

    public UnitData m_Data;
    private Unit_IconObj m_UnitIcon;
    public Transform m_UnitIconTr;
    public TextMesh m_UnitName;
    public tk2dSprite m_UnitNameBack;
    public tk2dSprite m_UnitType;
    public TextMesh m_UnitLevel;
    public tk2dUIProgressBar m_ExpBar;
    public TextMesh m_ExpMaxText;
    public tk2dTextMesh m_UseItemCntText;
    private voidDel m_UpdateDel;
    private voidDel m_FreezingDel;
    private voidDel m_UnFreezingDel;
    public GameObject m_Mask;
    public UnitTableData m_TableData;

    float RunTime = 0;
    float RunSpeed = 0;
    /// <summary>
    /// Levels still to animate plus the final bar fraction. For example, one level-up ending at 30
    /// percent gives 1.3.
    /// </summary>
    float TargetExp = 0;
    float PreExp = 0;
    float CurrentExp = 0;
    bool UpdateFlag = false;
    bool HideTextFlag = false;
    Color m_aniColor;

    bool bTouch = false;
    Vector3 touchStartPos;

    int m_UseItemCnt = 0;
    /// <summary>
    /// Uses made in the current touch or max-up run. This is the count sent to the server, separate
    /// from m_UseItemCnt, which keeps counting for the text.
    /// </summary>
    int nContinueUseCnt = 0;
    bool bContinueUseCntUpdate = false;
    DateTime m_Time;
    DateTime m_DelayTime;
    int m_Delay;
    /// <summary>
    /// Stops the hold loop and the max-up loop. It is set when the unit hits its cap or the items
    /// run out.
    /// </summary>
    bool bUpdate_Break = false;

    private void Update()
    {
        if (UpdateFlag)
        {
            // With RunSpeed 2, RunTime reaches 1 in half a second, so each use animates over about
            // that long.
            RunTime += Time.deltaTime * RunSpeed;
            CurrentExp = Mathf.Lerp(PreExp, TargetExp, RunTime);
            m_ExpBar.Value = CurrentExp;

            // When the bar passes full it wraps to empty, and one level is taken off the target.
            // From a 0.6 start toward 1.3, the bar fills, resets, then runs from 0 toward 0.3 with
            // the same RunTime.
            if (CurrentExp >= 1F)
            {
                m_ExpBar.Value = 0F;
                PreExp = 0F;
                TargetExp--;
            }
            else if (CurrentExp < 0.01F)
                m_ExpBar.slicedSpriteBar.gameObject.SetActive(false);
            else
                m_ExpBar.slicedSpriteBar.gameObject.SetActive(true);
        }

        if (RunTime >= 1)
        {
            UpdateFlag = false;
        }

        if (HideTextFlag)
        {
            // Alpha drops 0.5 per second, so the yellow count text fades out over about two
            // seconds.
            m_aniColor.a -= Time.deltaTime * (1F / 2);
            m_UseItemCntText.color = m_aniColor;

            if (m_aniColor.a == 0)
            {
                HideTextFlag = false;
            }
        }
    }

    /// <summary>
    /// The three delegates belong to the owning window. The update delegate runs once per item use,
    /// and the freeze and unfreeze delegates act on all cards.
    /// </summary>
    public void set_UnitData(UnitData _data, voidDel _updateDel, voidDel _freezingDel, voidDel _unFreezingDel)
    {
        m_Data = _data;
        m_TableData = m_Data.unitTableData;
        m_UpdateDel = _updateDel;
        m_FreezingDel = _freezingDel;
        m_UnFreezingDel = _unFreezingDel;

        m_nEtcItIDX = GameData.SelectedItemIDX;
        m_nEtcItExp = TableDataManager.instance.get_EtcItemTableData(m_nEtcItIDX).val;
        m_nCurrentLv = m_Data.level;
        m_nCurrentExp = m_Data.exp;
        RunSpeed = 2F;

        set_UnitCard();
    }

    void set_UnitCard()
    {
        make_UnitIcon();

        m_UnitName.text = m_Data.unitTableData.name;

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.JobTypeIcon, (int)m_Data.unitTableData.attackType);
        m_UnitType.SetSprite(TextData.commonStringBuilder.ToString());

        TextData.commonStringBuilder.Length = 0;
        TextData.commonStringBuilder.AppendFormat(TextData.StatInfoText[16], m_nCurrentLv);
        m_UnitLevel.text = TextData.commonStringBuilder.ToString();

        // Name back colour groups upgrade numbers in bands: 1, 2 to 3, 4 to 5, 6 to 8, and 9 to
        // 11. Upgrade 12 and any other value leave the colour unchanged.
        switch (m_Data.upgradeNum)
        {
            case 1:
                m_UnitNameBack.color = new Color(191F / 255, 192F / 255, 215F / 255);

                break;
            case 2:
            case 3:
                m_UnitNameBack.color = new Color(70F / 255, 199F / 255, 38F / 255);
                break;
            case 4:
            case 5:
                m_UnitNameBack.color = new Color(71F / 255, 184F / 255, 1F);
                break;
            case 6:
            case 7:
            case 8:
                m_UnitNameBack.color = new Color(185F / 255, 94F / 255, 1F);
                break;
            case 9:
            case 10:
            case 11:
                m_UnitNameBack.color = new Color(1F, 200F / 255, 31F / 255);
                break;
            case 12:
                break;
        }

        float p = TableDataManager.instance.get_ExpTableData(m_Data.level).get_UnitExpPer(m_Data.exp);
        // Bars under one percent hide the fill sprite instead of drawing a sliver.
        if (p >= 0.01f)
        {
            m_ExpBar.Value = p;
        }
        else
            m_ExpBar.slicedSpriteBar.gameObject.SetActive(false);

        set_Event(true, false);
    }

    void make_UnitIcon()
    {
        if (m_UnitIcon != null)
            return;

        m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, DefineClass.gUIZFrontPos);
        m_UnitIcon.set_UnitData(m_Data);
        m_UnitIcon.hide_Level(true);
        m_UnitIcon.collider.enabled = false;
    }

    /// <summary>
    /// With _init, the input handlers are attached. With _release (items exhausted), input is
    /// swapped for the out-of-items alert and any running loop stops. Otherwise the card is checked
    /// for its level cap and, if capped, masked and switched to the exp max alert.
    /// </summary>
    public void set_Event(bool _init, bool _release)
    {
        if (_init)
        {
            m_UnitCardObj.OnDown += Touch_Down;
            m_UnitCardObj.OnRelease += Touch_Release;
            m_ExpMaxUpBtn.OnClick += increse_UnitExpMaxUp;
        }

        if (_release)
        {
            m_UnitCardObj.OnDown -= Touch_Down;
            m_UnitCardObj.OnRelease -= Touch_Release;
            m_UnitCardObj.OnClick -= pop_ExpMaxAlert;
            m_ExpMaxUpBtn.OnClick -= increse_UnitExpMaxUp;
            bUpdate_Break = true;
            m_UnitCardObj.OnClick += pop_HaveCountLackAlert;
            m_ExpMaxUpBtn.OnClick += pop_HaveCountLackAlert;
        }
        else
        {
            // Capped means above the global max level, above the player level, or at the player
            // level with exp at least one below that level's unitExp.
            if (m_nCurrentLv > DefineClass.MAX_UNITLEVEL || m_nCurrentLv > UserMain.instance.playerLv || (m_nCurrentLv == UserMain.instance.playerLv && m_nCurrentExp >= TableDataManager.instance.get_ExpTableData(m_nCurrentLv).unitExp - 1))
            {
                m_UnitCardObj.OnDown -= Touch_Down;
                m_UnitCardObj.OnRelease -= Touch_Release;
                m_UnitCardObj.OnClick -= pop_HaveCountLackAlert;
                m_ExpMaxUpBtn.OnClick -= increse_UnitExpMaxUp;

                bUpdate_Break = true;
                bContinueUseCntUpdate = false;
                m_Mask.SetActive(true);
                m_ExpMaxText.text = TextData.InventoryText[3];

                m_UnitCardObj.OnClick += pop_ExpMaxAlert;
                m_ExpMaxUpBtn.OnClick += pop_ExpMaxAlert;
            }
        }

    }

    /// <summary>
    /// Applies one item use locally. The loop compares the running exp against each next level's
    /// unitExp and raises the level while it stays below the player level. At the player level, exp
    /// is clamped to one under the threshold. Example: exp 950 plus 100 against a threshold of 1000
    /// at level 5 gives level 6, if the player is above 6.
    /// </summary>
    void increase_UnitExp()
    {
        m_UseItemCnt++;
        m_nCurrentExp += m_nEtcItExp;
        PreExp = m_ExpBar.Value;
        TargetExp = 0;
        RunTime = 0;
        while (m_nCurrentExp >= TableDataManager.instance.get_ExpTableData(m_nCurrentLv).unitExp)
        {
            if (m_nCurrentLv < UserMain.instance.playerLv)
            {
                m_nCurrentLv++;
                m_UnitLevel.text = string.Format(TextData.StatInfoText[16], m_nCurrentLv);
                TargetExp++;
            }
            else
            {
                m_nCurrentExp = TableDataManager.instance.get_ExpTableData(m_nCurrentLv).unitExp - 1;
                break;
            }
        }

        TargetExp += TableDataManager.instance.get_ExpTableData(m_nCurrentLv).get_UnitExpPer(m_nCurrentExp);
        UpdateFlag = true;
        // Rechecks the cap after each use. Reaching it sets bUpdate_Break, which ends the hold and
        // max-up loops.
        set_Event(false, false);
        // The window lowers its item count on each use and, at zero, releases every card, which
        // also sets bUpdate_Break.
        m_UpdateDel.Invoke();
    }

    /// <summary>
    /// Spends items one at a time until the cap or the out-of-items release breaks the loop, then
    /// sends the whole count in one request.
    /// </summary>
    private void increse_UnitExpMaxUp()
    {
        if (m_nCurrentLv >= UserMain.instance.playerLv)
        {
            PopUpManager.instance.addTimePopDialog(TextData.PopUpText[9]);
            return;
        }

        nContinueUseCnt = 0;
        bContinueUseCntUpdate = true;
        while (bUpdate_Break != true)
        {
            if (m_nCurrentLv >= UserMain.instance.playerLv)
                break;

            // Counting stops once set_Event reports the cap. The use that reached the cap has
            // already been counted.
            if (bContinueUseCntUpdate)
                nContinueUseCnt++;

            increase_UnitExp();
        }

        set_UseItemCount();
        HideTextFlag = true;
        UseExpItem();
    }

    void Touch_Down()
    {
        // Shows an error popup and stops when the selected item type is not EtcIt and the index
        // shifted right by four is nonzero.
        if (GameData.SelectedItemType != MoneyType.EtcIt && m_nEtcItIDX >> 4 != 0)
        {
            PopUpManager.instance.addTimePopDialog("Item Type Error");
            return;
        }

        if (UserMain.instance.get_EtcItemCount(m_nEtcItIDX) <= 0)
        {
            PopUpManager.instance.addTimePopDialog(TextData.InventoryText[5]);
            return;
        }

        // Freezes every card and starts the hold timers. The start position is kept so that a drag
        // can cancel the hold.
        bTouch = true;
        nContinueUseCnt = 0;
        m_FreezingDel.Invoke();
        m_Time = DateTime.Now;
        m_DelayTime = DateTime.Now;
        m_Delay = 200;
        bUpdate_Break = false;
        touchStartPos = Input.mousePosition;

        tk2dUIManager.Instance.OnInputUpdate += Touch_Update;
    }

    /// <summary>
    /// Registered on tk2d's input update while a touch is held. A vertical move of 20 or more
    /// cancels the hold, which keeps scrolling from spending items.
    /// </summary>
    void Touch_Update()
    {
        if (bUpdate_Break)
        {
            Touch_Release();
        }
        else
        {
            if (bTouch)
            {
                float dis = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);
                if (dis >= 20F) bTouch = false;
            }

            TimeSpan ts = DateTime.Now - m_Time;
            // Repeats start only after a full second of holding. The delay starts at 200 and is
            // divided by the elapsed whole seconds, with a floor of 50, so holding longer spends
            // items faster.
            if (ts.Seconds >= 1 && bTouch)
            {
                m_Delay /= ts.Seconds;
                if (m_Delay < 50)
                    m_Delay = 50;

                TimeSpan ts_m = DateTime.Now - m_DelayTime;
                if (ts_m.Milliseconds > m_Delay)
                {
                    m_DelayTime = DateTime.Now;
                    increase_UnitExp();
                    set_UseItemCount();

                    nContinueUseCnt++;
                }
            }
        }
    }

    void Touch_Release()
    {
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Update;

        // A plain tap (no repeats, not dragged) spends exactly one item on release.
        if (nContinueUseCnt == 0 && bTouch)
        {
            increase_UnitExp();
            set_UseItemCount();

            nContinueUseCnt++;
        }

        HideTextFlag = true;

        UseExpItem();
    }

    void UseExpItem()
    {
        // With no uses in this run, nothing is sent, and the cards are unfrozen here instead of in
        // the server callback.
        if (nContinueUseCnt != 0)
        {	
	        NetManager.instance.Send_UseEtcIt(0, m_nEtcItIDX, nContinueUseCnt, m_Data.unitTableID, 0, recieve_UseExpItem);
        }
        else
        {
            m_UnFreezingDel.Invoke();
        }
    }

    /// <summary>
    /// The server's level and exp replace the locally predicted values, and the item count is set
    /// from the reply before the cards unfreeze.
    /// </summary>
    void recieve_UseExpItem(Dictionary<string, object> _pData)
    {
        int nTarGrd = JsonDecode.toInt(JsonKey.TarGrd, _pData);
        int nTarExp = JsonDecode.toInt(JsonKey.TarExp, _pData);
        int nEtcItIdx = JsonDecode.toInt(JsonKey.EtcItIdx, _pData);
        int nEtcItCnt = JsonDecode.toInt(JsonKey.EtcItCnt, _pData);
        m_Data.setUpdateExp(nTarGrd, nTarExp);
        m_nCurrentLv = m_Data.level;
        m_nCurrentExp = m_Data.exp;
        UserMain.instance.updateSeverPoint(MoneyType.EtcIt, nEtcItIdx, nEtcItCnt);
        //다 처리되고 Freezing 해제
        m_UnFreezingDel.Invoke();
    }

    void set_UseItemCount()
    {
        m_UseItemCntText.gameObject.SetActive(true);
        m_UseItemCntText.text = string.Format(TextData.StatInfoText[6], m_UseItemCnt);
        m_aniColor = Color.yellow;
        m_UseItemCntText.color = m_aniColor;
    }

    void pop_ExpMaxAlert()
    {
        PopUpManager.instance.addTimePopDialog(TextData.InventoryText[3]);
    }

    void pop_HaveCountLackAlert()
    {
        PopUpManager.instance.addTimePopDialog(TextData.InventoryText[5]);
    }

    public void Freeze()
    {
        m_UnitCardObj.enabled = false;
        m_ExpMaxUpBtn.enabled = false;
    }

    public void UnFreeze()
    {
        m_UnitCardObj.enabled = true;
        m_ExpMaxUpBtn.enabled = true;
    }

    public void Release()
    {
        m_UnitIcon.Release();
    }
}
