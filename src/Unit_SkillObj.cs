/*
 * Drives one skill slot of the selected unit's upgrade panel: name, level, level-up price, an open
 * or locked state, and two upgrade buttons, one for a single level and one for as many levels as
 * points allow. Slot data is looked up through GameData.SelectedUnit. set_SkillData does the first
 * fill, and refresh reloads only when the selected unit has changed. set_Data recomputes the
 * texts, the price, the button state and the bulk count. A tap checks points and gold, may ask for
 * confirmation and sends the request; the server reply then updates points, the skill level and
 * this tile.
 */
using UnityEngine;
using System.Collections.Generic;

// This script can only be used in Tk2dPrefabObject! // 이 스크립트는 Tk2dPrefabObject에서만 사용됩니다!
public class Unit_SkillObj : MonoBehaviour
{
    /// <summary>
    /// Table ID of the unit whose skill is shown; refresh compares it with the selected unit to
    /// decide whether to reload.
    /// </summary>
    int m_nUnitIndex;
    public SkillTableData m_Data;
    public int m_nSkillLv = 0;
    int m_nSkillUpPrice;
    public int m_nSkillSlotIndex;

    public tk2dSpriteFromTexture m_SkillIcon;
    public static Vector3 skillIconScale = new Vector3(1.3f, 1.3f, 1);

    public TextLabel m_SkillName;
    public TextMesh m_SkillLevel;
    public TextMesh m_SkillPrice;

    public GameObject m_SkillUpPriceObj;
    public tk2dUIItem m_Btn_SkillUp;
    public tk2dSlicedSprite m_Sp_SkillUp;

    public bool m_bSkillLock = false;

    public tk2dUIItem m_Btn_SkillMaxUp;
    public tk2dSlicedSprite m_Sp_SkillMaxUp;
    int m_nMaxSkillUpCount = 0;
    int m_nMaxSkillUpPrice = 0;
    /// <summary>
    /// Level count of the pending request, kept so the popup callback and the server reply use the
    /// same value.
    /// </summary>
    int m_nUseSkPo;

    public tk2dUIItem m_Btn_SkillInfo;
    public tk2dUIItem m_Btn_SkillTitle;

    SkillIcon_ClickDel m_IconDel;
    SkillUpBtn_ClickDel m_SkillUpDel;
    public GameObject m_Mask;

    public TextLabel m_DisableText;
    string m_sIconAssetName;

    GameObject m_GlowEffect;


    void Start()
    {
        m_Btn_SkillUp.OnDownUIItem += Touch_Down;
        m_Btn_SkillUp.OnReleaseUIItem += Touch_Release;
        m_Btn_SkillMaxUp.OnDownUIItem += Touch_Down;
        m_Btn_SkillMaxUp.OnReleaseUIItem += Touch_Release;
        m_Btn_SkillInfo.OnDown += SkillInfo;
        m_Btn_SkillTitle.OnDown += SkillIconDown;
        m_Btn_SkillTitle.OnRelease += SkillIconRelease;
    }

    void OnDestroy()
    {
        if (m_SkillIcon != null)
        {
            m_SkillIcon.Clear();
            m_SkillIcon = null;
        }
    }

    public void Release()
    {
        if(m_sIconAssetName != null)
        {
            AssetManager.instance.ReleaseAsset(m_sIconAssetName);
        }
    }

    public void refresh()
    {
        if (m_nUnitIndex != GameData.SelectedUnit.unitTableID)
        {
            Release();
            m_nUnitIndex = GameData.SelectedUnit.unitTableID;
            m_Data = TableDataManager.instance.get_SkillTableData(GameData.SelectedUnit.unitTableData.aSkill[m_nSkillSlotIndex]);
            m_sIconAssetName = AssetManager.instance.LoadSkillTex(m_Data.idx, skillTextureCompDel);
            set_Data();
        }

        // Runs even when nothing was reloaded, so the lock follows the unit's current level.
        set_SkillLock(false);
    }

    // 스킬 정보 초기화
    public void set_SkillData(int _idx, bool _open, SkillIcon_ClickDel _del, SkillUpBtn_ClickDel _del2)
    {
        m_nUnitIndex = GameData.SelectedUnit.unitTableID;
        m_Data = TableDataManager.instance.get_SkillTableData(GameData.SelectedUnit.unitTableData.aSkill[_idx]);
        m_nSkillSlotIndex = _idx;
        m_sIconAssetName = AssetManager.instance.LoadSkillTex(m_Data.idx, skillTextureCompDel);
        m_IconDel = _del;
        m_SkillUpDel = _del2;
        check_SkillOpen(_open, false);
    }

    public void check_SkillOpen(bool _open, bool _skillEffect)
    {
        // Any earlier glow is destroyed first so reopening does not stack glows, and a closed slot
        // ends up with none.
        if (m_GlowEffect != null)
        {
            GameObject.Destroy(m_GlowEffect);
        }

        m_DisableText.gameObject.SetActive(!_open);

        m_Btn_SkillUp.gameObject.SetActive(_open);
        m_Btn_SkillMaxUp.gameObject.SetActive(_open);

        if (_open)
        {
            if(_skillEffect == true)
				EffectManager.instance.addUIOneShotEffect("UI_Skill", this.transform, new Vector3(0f, 0f, -20.0f));
			m_GlowEffect = EffectManager.instance.addUIOneShotEffect("UI_glow_01", m_SkillIcon.transform, new Vector3(0, 0, -10f));
        }

        m_Btn_SkillInfo.gameObject.SetActive(m_Data.isSkillView);

        set_Data();

        m_Mask.SetActive(!_open);
    }

    private void set_Data()
    {
        m_nSkillLv = (int)GameData.SelectedUnit.skillLevelArr[m_nSkillSlotIndex];

		// Font 21 is the default; a name that splits into three or more lines is shown at 15.
		m_SkillName.textMesh.fontSize = 21;
		m_SkillName.text = null;
		m_SkillName.text = m_Data.skillName;
		var temp = m_SkillName.text.Split(TextSize.charNewLine);
		if(temp.Length >= 3)
		{
			m_SkillName.textMesh.fontSize = 15;
			m_SkillName.text = m_Data.skillName;
		}

        m_SkillLevel.text = string.Format(TextData.StatInfoText[16], m_nSkillLv);
        m_nSkillUpPrice = calc_SkillLvUpPrice(m_nSkillLv);
        m_SkillPrice.text = m_nSkillUpPrice.ToString();
        m_DisableText.text = string.Format(TextData.UnitUIText[26], DefineClass.SKILL_OPEN_LV[m_nSkillSlotIndex]);

        // 스킬 버튼 상태
        set_SkillObjState(check_SkillLvUp(m_nSkillLv));
        // 스킬 대량 강화
        calc_SkillMaxUp();
    }

    public void set_SkillObjState(bool _open)
    {
        // Both buttons are enabled only when a level-up is possible and the player level is at
        // least 5.
        if (_open == true && UserMain.instance.playerLv >= 5)
        {
            m_Btn_SkillUp.enabled = true;
            m_Sp_SkillUp.SetSprite(TextData.CommonButton_02_off);
            m_Btn_SkillMaxUp.enabled = true;
            m_Sp_SkillMaxUp.SetSprite(TextData.CommonButton_02_off);
        }
        else
        {
            m_Btn_SkillUp.enabled = false;
            m_Sp_SkillUp.SetSprite(TextData.CommonButton_Disable);
            m_Btn_SkillMaxUp.enabled = false;
            m_Sp_SkillMaxUp.SetSprite(TextData.CommonButton_Disable);
        }
    }

    bool check_SkillLvUp(int _skillLv)
    {
        int unitLv = UserMain.instance.get_UnitData(m_nUnitIndex).level;
        // A level-up needs the unit level to exceed skill level plus (100 - maxSkillLv), and the
        // skill level must be under the slot's cap. With maxSkillLv 100 and skill level 10, the
        // unit must be level 11 or higher.
        int up = (_skillLv + (100 - m_Data.maxSkillLv));
        return unitLv > up && _skillLv < DefineClass.MaxSkillLevel[m_nSkillSlotIndex];
    }

    public void set_SkillLock(bool _lock)
    {
        // An explicit lock wins; otherwise the lock follows whether a level-up is possible.
        m_bSkillLock = _lock || !check_SkillLvUp(m_nSkillLv);
    }

    int calc_SkillLvUpPrice(int _skillLv)
    {
        // For each table entry, every index below up that is at or past the entry's key adds the
        // entry's value once. With entries {0:10, 5:20} and up 7, key 0 adds 7 × 10 and key 5 adds
        // 2 × 20, giving 110.
        int up = (_skillLv + (100 - m_Data.maxSkillLv));
        int price = 0;
        Dictionary<int, int>.Enumerator dicItr = TableDataManager.instance.Dic_SkillUpPrice.GetEnumerator();
        while (dicItr.MoveNext())
        {
            for (int i = 0; i < up; i++)
            {
                if (i >= dicItr.Current.Key)
                {
                    price += dicItr.Current.Value;
                }
            }
        }

        return price;
    }

    public void calc_SkillMaxUp()
    {
        int nLv = 0;
        int nPrice = 0;
        int buf = 0;

        // Tries one extra level per skill point held. Both conditions in check_SkillLvUp grow
        // stricter as the level rises, so the passing levels form a run starting at the current
        // level and nLv counts them. With 5 points, skill level 10, maxSkillLv 100, unit level 13
        // and a high enough cap, levels 10 to 12 pass, giving 3.
        for (int i = 0; i < UserMain.instance.playerPoint(MoneyType.SkPo); i++)
        {
            buf = m_nSkillLv + i;
            if (check_SkillLvUp(buf))
            {
                nLv = i + 1;
                nPrice += calc_SkillLvUpPrice(buf);
            }
        }

        m_nMaxSkillUpCount = nLv;
        m_nMaxSkillUpPrice = nPrice;
    }

    private void skillTextureCompDel(string _name)
    {
        if (m_SkillIcon != null)
        {
            m_SkillIcon.Clear();
            // Clears the previous sprite before building the new one from the loaded texture, then
            // applies the shared icon scale.
            m_SkillIcon.Create(tk2dSpriteCollectionSize.ForTk2dCamera(), AssetManager.instance.getAssetTexture(_name), tk2dBaseSprite.Anchor.MiddleCenter, this.transform);
            m_SkillIcon.transform.localScale = skillIconScale;
        }
    }

    public void SkillLvUp(int _useSkillPo, int _skillUpPrice)
    {
        // 스킬 포인트와 골드 확인
        if (UserMain.instance.checkPlayerPoint(MoneyType.SkPo, _useSkillPo))
        {
            // Skill points are always checked; the gold check is skipped while the tutorial runs.
            if(TutoManager.instance.IsPlay || UserMain.instance.checkPlayerPoint(MoneyType.Gold, _skillUpPrice))
            {
                m_nUseSkPo = _useSkillPo;
                // An upgrade of more than one level first asks for confirmation and shows the gold
                // cost; a single level is sent right away.
                if (m_nUseSkPo > 1)
                {
                    PopUpManager.instance.addPopDialog(PopUpUI.NormalPop, new PopupData(PopupType.Choise, null, TextData.FormatText(TextData.GlovalText[11], _skillUpPrice), skillLvUpPopResult));
                }
                else
                {
                    // 스킬 레벨업 전송
                    NetManager.instance.Send_SkillLvUp(m_nUnitIndex, m_nSkillSlotIndex, m_nUseSkPo, receive_SkillLvUpResult);
                }
            }
        }
    }

    void skillLvUpPopResult(PopResult res, object o)
    {
        if (res == PopResult.Yes)
        {
            // 스킬 레벨업 전송
            NetManager.instance.Send_SkillLvUp(m_nUnitIndex, m_nSkillSlotIndex, m_nUseSkPo, receive_SkillLvUpResult);
        }
    }

    // 스킬 레벨업 응답
    private void receive_SkillLvUpResult(Dictionary<string, object> _pData)
    {
        // The point totals and the new skill level come from the server reply, and set_Data then
        // runs on the updated level so the price, buttons and bulk count match it.
        m_SkillUpDel(m_nSkillSlotIndex, m_Data.get_SkillUpText(m_nUseSkPo));
        EffectManager.instance.addUIOneShotEffect("mix_00", null, m_SkillIcon.transform.position + new Vector3(0, 0, -50));
        // 스킬 포인트랑 골드 삭감
        UserMain.instance.updateSeverPoint(MoneyType.SkPo, JsonDecode.toInt(JsonKey.SkPo, _pData));
        UserMain.instance.updateSeverPoint(MoneyType.Gold, JsonDecode.toLong(JsonKey.Gold, _pData));

        // 스킬 레벨 적용
        GameData.SelectedUnit.set_UnitSkillLevel(m_nSkillSlotIndex, JsonDecode.toInt(JsonKey.SkLv, _pData));
        
        // 데이터 갱신
        set_Data();
        // 메뉴 컨트롤러 갱신
        UIManager.instance.refreshMenuControl();

        SoundManager.instance.playFxSound(SoundIndex.Skill_levup);
    }

    void SkillInfo()
    {
        GameData.SelectedSkillIDX = GameData.SelectedUnit.unitTableData.aSkill[m_nSkillSlotIndex];
        UIManager.instance.Dismiss_AllUI();
        UIManager.instance.addUIMenu(UI_InfoType.Skill_InfoWindow);
    }

    void SkillIconDown()
    {
        m_IconDel(true, this);
    }

    void SkillIconRelease()
    {
        m_IconDel(false, null);
    }

    #region TOUCH
    Vector3 touchStartPos;
    bool bTouch = false;
    /// <summary>
    /// 1 means the single-level button and 2 the bulk button; an upgrade runs only when the press
    /// and the release were on the same button.
    /// </summary>
    int downButtonType;
    int releaseButtonType;

    void Touch_Down(tk2dUIItem _btn)
    {
        if(_btn == m_Btn_SkillUp)
        {
            downButtonType = 1;
        }
        else if(_btn == m_Btn_SkillMaxUp)
        {
            downButtonType = 2;
        }

        bTouch = true;
        touchStartPos = Input.mousePosition;
        tk2dUIManager.Instance.OnInputUpdate += Touch_Move;
    }

    void Touch_Move()
    {
        if (bTouch == true)
        {
            float yLen = Mathf.Abs(touchStartPos.y - Input.mousePosition.y);
            // Vertical travel of 20 pixels or more turns the press into a drag, which does not
            // upgrade.
            if (yLen >= 20.0f)
            {
                bTouch = false;
            }
        }
    }

    void Touch_Release(tk2dUIItem _btn)
    {
        tk2dUIManager.Instance.OnInputUpdate -= Touch_Move;

        if (_btn == m_Btn_SkillUp)
        {
            releaseButtonType = 1;
        }
        else if (_btn == m_Btn_SkillMaxUp)
        {
            releaseButtonType = 2;
        }

        // During the tutorial, any release counts as a single-level tap on an unlocked slot.
        if (TutoManager.instance.IsPlay)
        {
            bTouch = true;
            m_bSkillLock = false;
            downButtonType = 1;
            releaseButtonType = 1;
        }

        if (bTouch == true && m_bSkillLock == false)
        {
            if (downButtonType == 1 && releaseButtonType == 1)
            {
                SkillLvUp(1, m_nSkillUpPrice);
            }
            else if (downButtonType == 2 && releaseButtonType == 2)
            {
                // If no bulk level is possible, the bulk button falls back to a single level at
                // the normal price.
                if (m_nMaxSkillUpCount <= 0)
                {
                    SkillLvUp(1, m_nSkillUpPrice);
                }
                else
                {
                    SkillLvUp(m_nMaxSkillUpCount, m_nMaxSkillUpPrice);
                }
            }
        }
    }
    #endregion
}
