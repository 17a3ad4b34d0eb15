/*
 * Fills one member row in the sub-leader selection list with a unit icon or placeholder text,
 * name, level, power with VIP level, and time since last login. The set button passes this row to
 * the delegate given in set_Data. The owner can then mark the row with check_Active and read
 * bCheck and guildUserData. Release frees the unit icon created in set_Data.
 */
using System;
using UnityEngine;

public class GuildSubLeaderSetListItem : MonoBehaviour {
    public Transform m_UnitIconTr;
    public TextReSize m_UserName;
    public TextMesh m_UserLv;
    public TextReSize m_BattlePointVip;
    public TextReSize m_LastLoginTime;
    public TextMesh m_NullUnitText;
    public GameObject m_CheckObj;
    public tk2dUIItem m_SetBtn;

    private GuildUserData m_UserData;
    private Unit_IconObj m_UnitIcon;
    private SubLeaderSetDel m_Del;
    private bool m_bCheck;

    public bool bCheck {
        get { return m_bCheck; }
    }

    public GuildUserData guildUserData {
        get { return m_UserData; }
    }

    private void Start() {
        m_SetBtn.OnClick += Set;
    }

    public void set_Data(GuildUserData _data, SubLeaderSetDel _del) {
        m_UserData = _data;
        m_Del = _del;

        // An icon is created only for a unit with a nonzero table id; otherwise the placeholder
        // text is shown.
        if (_data.guildUnitData.unitData != null && _data.guildUnitData.unitData.unitTableID != 0) {
            m_UnitIcon = UIManager.instance.MakeUnitIconObj(m_UnitIconTr, Vector3.zero);
            m_UnitIcon.set_UnitData(_data.guildUnitData.unitData);
            m_NullUnitText.gameObject.SetActive(false);
        } else {
            m_NullUnitText.gameObject.SetActive(true);
            m_NullUnitText.text = TextData.GuildUIText[15];
        }

        m_UserName.text = string.Format(TextData.StatInfoText[8], TextData.GlovalText[44], _data.userNick);

        // Power falls back to 0 when there is no unit data.
        int power = _data.guildUnitData != null && _data.guildUnitData.unitData != null ? _data.guildUnitData.unitData.power : 0;
        m_BattlePointVip.text = TextData.FormatText(TextData.StatInfoText[9], power, TextData.FormatText(TextData.GuildUIText[18], m_UserData.userVIPLv));
        m_UserLv.text = _data.userLv.ToString();
        m_LastLoginTime.text = string.Format(TextData.StatInfoText[8], TextData.GuildUIText[35], LastLoginTimeText());
    }

    /// <summary>
    /// Shows only the largest whole unit: 1 day 5 hours gives 1 with the day text, 3 h 40 min gives
    /// 3 with the hour text, and under an hour gives minutes. A login time later than Now falls to
    /// the minutes branch with a negative count.
    /// </summary>
    private string LastLoginTimeText() {
        TimeSpan elapsed = TimeManager.instance.Now - m_UserData.lastLoginTime;

        string amountText;
        if (elapsed.Days >= 1) {
            amountText = string.Format(TextData.StatInfoText[7], elapsed.Days, TextData.TimeText[8]);
        } else if (elapsed.Hours >= 1) {
            amountText = string.Format(TextData.StatInfoText[7], elapsed.Hours, TextData.TimeText[9]);
        } else {
            amountText = string.Format(TextData.StatInfoText[7], elapsed.Minutes, TextData.TimeText[10]);
        }

        return string.Format(TextData.StatInfoText[0], amountText, TextData.TimeText[12]);
    }

    /// <summary>
    /// With no delegate the button does nothing.
    /// </summary>
    private void Set() {
        if (m_Del != null) {
            m_Del(this);
        }
    }

    /// <summary>
    /// Keeps the flag and the visible check mark in step.
    /// </summary>
    public void check_Active(bool _bActive) {
        m_bCheck = _bActive;
        m_CheckObj.SetActive(_bActive);
    }

    public void Release() {
        if (m_UnitIcon != null) {
            m_UnitIcon.Release();
        }
    }
}
